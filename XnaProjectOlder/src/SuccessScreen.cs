using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
	/// <summary>
	/// This popup appears after a won level. Its constructor writes the results into the session,
	/// and its Draw counts up the stats and the gold.
	/// </summary>
	class SuccessScreen : MenuScreen
	{
		#region Fields
		private string result = "";

		private Texture2D backTexture;
		private Texture2D goldTexture;

		private int level;

		private int goldReward;
		private int goldAmount;
		private int soldiersLeft;
		private int soldiersLost;
		private int alienKills;
		/// <summary>
		/// Field initialisers run before the constructor body, so this holds the gold from before
		/// Load adds the reward. The counter then climbs from here to goldAmount.
		/// </summary>
		private int previousGoldAmount = Session.Data.Gold; // Pull current gold amount to begin count adjustment
		/// <summary>
		/// Results are revealed as this counts down. The rows appear at 4, 3 and 2 seconds left,
		/// and the gold starts counting at 1 second left.
		/// </summary>
		private TimeSpan time = TimeSpan.FromSeconds(5);	// Time to display gold win

		private Color fadeColor;
		private Color rewardColor;

		private Vector2 textRewardPosition;

		// Session data
		private Commander player;
		private Hud hud;

		private bool allowInput = false; // Prevent accidental skipping of bonus gold count 

		// Cutscene params
		private Point cutscene = Point.Zero;
		/// <summary>
		/// If the cutscene stays Point.Zero, Confirm goes back to the session instead of to a
		/// cutscene.
		/// </summary>
		private SongEnum cutsceneSong = SongEnum.EndCutscene;

		// Win imagery
		private Texture2D starTexture;
		private SparkleEmitter sparkleEmitter;
		private bool goldTransition = false;
		private Vector2 backOrigin;
		private Vector2 backPosition;
		private float starRotation;
		#endregion

		#region Initialization
		/// <summary>
		/// Constructor fills in the menu contents.
		/// </summary>
		public SuccessScreen(string result, int level, int goldReward, Commander player)
			: base("You Win!")
		{
			Load(result, level, goldReward, player);
		}

		public SuccessScreen(string result, int level, int goldReward, Commander player, Point cutscene, SongEnum cutsceneSong)
			: base("You Win!")
		{
			this.cutscene = cutscene;
			this.cutsceneSong = cutsceneSong;

			Load(result, level, goldReward, player);
		}
		/// <summary>
		/// Loads the data and locates the reward.
		/// </summary>
		private void Load(string result, int level, int goldReward, Commander player)
		{
			this.IsPopup = true;
			this.result = result;
			this.level = level;
			this.goldReward = goldReward;
			this.player = player;

			alienKills = player.EnemyKillCount;
			soldiersLost = player.SoldiersLost;
			if (soldiersLost < 0)
				soldiersLost = 0;
			soldiersLeft = player.SoldiersLeft;

			// Update session data
			Session.Data.Gold += goldReward;
			// The level record is indexed by level, so the level must be a valid index into
			// Session.Data.Level.
			Session.Data.Level[level].completed = true;
			Session.Data.ActiveSoldiers += soldiersLeft;
			Session.Data.Level[level].survived = soldiersLeft;
			Session.Data.Level[level].died = soldiersLost;

			goldAmount = Session.Data.Gold;
		}

		/// <summary>
		/// Load graphics content for the menu.
		/// </summary>
		public override void LoadContent()
		{
			ContentManager content = ScreenManager.Game.Content;

			hud = new Hud(content);
			backTexture = AssetManager.GetTexture(@"Textures/Hud/results_slab");
			goldTexture = AssetManager.GetTexture(@"Textures/Icons/PickUps/Gold");
			starTexture = AssetManager.GetTexture(@"Textures/Icons/Star");

			backOrigin = new Vector2((float)(backTexture.Width / 2), (float)(backTexture.Height / 2));
			backPosition = (GameConstants.ScreenCenter);
			backPosition.Y -= 50;
			sparkleEmitter = new SparkleEmitter(content, 100, backTexture.Width, backTexture.Height, backPosition - backOrigin);
			base.LoadContent();

			SongManager.PlaySong(SongEnum.EndCutscene, SongTransition.Default);
		}
		#endregion

		#region Handle Input
		/// <summary>
		/// Before the timer runs out, only Back is handled. It jumps the timer to zero, which
		/// reveals all rows at once and unlocks Confirm and Check.
		/// </summary>
		public override void HandleInput(InputManager input)
		{
			MenuScreen.cursor.HandleInput(input, Hud.Viewport.TitleSafeArea);
			if (allowInput)
			{
				// Confirm
				if (input.IsActionTriggered(Actions.Confirm))
				{
					if (cutscene != Point.Zero)
					{
						// Store army for next stage
						int world = (int)Session.Data.CurrentStage + 1;
						// The stage index must stay below 6, the range that the army and gold
						// records are written for.
						if (world < 6)
						{
							Session.Data.ArmyRecords[world].Clone(Session.Data.Army);
							Session.Data.GoldAmounts[world] = Session.Data.Gold;
						}

						// Proceed with game
						if (level == 19)
						{
							// Change stage
							Session.Data.CurrentStage = World.Stage3;
							LoadingScreen.Load(this.ScreenManager, true, ControllingPlayer, new CutsceneScreen(Play.End, cutscene, cutsceneSong));
						}
						else
							LoadingScreen.Load(this.ScreenManager, true, ControllingPlayer, new CutsceneScreen(Play.Map, cutscene, cutsceneSong));
					}
					else
					{
						// When there is no cutscene, this is a quick load with no loading
						// animation, and it returns to the session.
						LoadingScreen.Load(this.ScreenManager, false, null, Session.Instance);
					}
				}

				// Check
				if (input.IsActionTriggered(Actions.Check))
				{
					ShopGameMenuEntrySelected();
				}
			}
			else
			{
				if (input.IsActionTriggered(Actions.Back))
				{
					time = TimeSpan.Zero;
					allowInput = true;
				}
			}
			// Bloom is switched off on every input pass while this screen handles input.
			ScreenManager.bloom.Visible = false;
		}

		/// <summary>
		/// Event handler for when the Ok menu entry is selected.
		/// </summary>
		void ShopGameMenuEntrySelected()
		{
			ScreenManager.AddScreen(new StoreScreen(cutscene, cutsceneSong), new PlayerIndex());
		}

		///<summary>
		/// Event handler for when the Quit Game menu entry is selected.
		///</summary>
		void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			// Create message box for confirmation if player merely wants to exit session
			ExitBoxScreen messageBox = new ExitBoxScreen("Are you sure you want to quit this game?");

			// Event handler stuff
			messageBox.Accepted += ConfirmQuitMessageBoxAccepted;

			// Add screen to queue then request exit
			ScreenManager.AddScreen(messageBox, ControllingPlayer);
		}
		void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
		{
			// Load the Main Menu screen
			LoadingScreen.Load(this.ScreenManager, false, null, Session.Instance);
		}
		
		/// <summary>
		/// When the user cancels the main menu, ask if
		/// they want to exit the sample.
		/// </summary>
		protected override void OnCancel(PlayerIndex playerIndex)
		{
			// Create message box for confirmation if player merely wants to exit session
			ExitBoxScreen messageBox = new ExitBoxScreen("Are you sure you want to quit this game?");

			// Event handler stuff
			messageBox.Accepted += ConfirmQuitMessageBoxAccepted;

			// Add screen to queue then request exit
			ScreenManager.AddScreen(messageBox, ControllingPlayer);
		}
		#endregion

		#region Draw
		public override void Draw(GameTime gameTime)
		{
			// TransitionAlpha is scaled by integer math, so fully on gives 255 * 2 / 3 = 170,
			// leaving the game partly visible behind the slab.
			ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
			fadeColor = new Color(Color.White, TransitionAlpha);

			SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
			spriteBatch.Begin();
			DrawResults(spriteBatch);
			DrawGoldAmount(spriteBatch, gameTime);

			if (soldiersLost == 0)
			{
				sparkleEmitter.Position = backPosition;
				sparkleEmitter.Update(gameTime);
				sparkleEmitter.Draw(spriteBatch);
			}
			// The timer advances in Draw, so it only runs while the screen is being drawn.
			this.time -= gameTime.ElapsedGameTime;
			
			// Draw cursor
			cursor.Draw(spriteBatch);
			
			spriteBatch.End();

			if (this.time <= TimeSpan.Zero)
			{
				this.time = TimeSpan.Zero;
				allowInput = true;
				if (IsActive)
				{
					DrawButton(Buttons.A, Position.BottomRight, "Enter Huggy's Hut");
					DrawButton(Buttons.Start, Position.BottomLeft, "Continue");
				}
			}
			base.Draw(gameTime);
		}

		private void DrawGoldAmount(SpriteBatch spriteBatch, GameTime gameTime)
		{
			Vector2 goldPosition = new Vector2(GameConstants.ScreenCenter.X - goldTexture.Width / 2, GameConstants.ScreenCenter.Y + 200);
			Vector2 goldTextPosition = new Vector2(goldPosition.X + goldTexture.Width + 10, goldPosition.Y + goldTexture.Height / 4);

			// Display gold reward			
			if (goldAmount > previousGoldAmount)
			{
				// The gold rises by one each drawn frame once 1 second or less is left. A reward
				// of 120 therefore takes 120 frames to count up.
				if (this.time <= TimeSpan.FromSeconds(1))
				{
					this.previousGoldAmount++;
				}

				textRewardPosition = goldTextPosition;
			}
			else if (!goldTransition)
			{
				// After the count finishes, the "+reward" text rises one pixel per frame until it
				// is 100 pixels up. At 20 pixels, the alpha is 10 / 20 = 0.5.
				textRewardPosition.Y--;
				float distance = goldTextPosition.Y - textRewardPosition.Y;
				float transparency =  10.0f / distance;
				
				if (textRewardPosition.Y < goldTextPosition.Y - 100)
				{
					goldTransition = true;
					textRewardPosition = goldTextPosition;
					rewardColor.A = 1;
				}

				rewardColor = new Color(Color.White, transparency);
				spriteBatch.DrawString(resultFont, "+" + goldReward.ToString(), textRewardPosition, rewardColor);
			}

			spriteBatch.Draw(goldTexture, goldPosition, fadeColor);
			hud.DrawShadowedString(spriteBatch, resultFont, previousGoldAmount.ToString(), goldTextPosition, fadeColor);
			
		}

		private void DrawResults(SpriteBatch spriteBatch)
		{
			Color color = new Color(Color.White, TransitionAlpha);
			Color resultColor = new Color(Color.Black, TransitionAlpha);
			// A level with no soldiers lost tints the slab orange and switches the text to white.
			// The same condition turns on the sparkles in Draw.
			if (soldiersLost == 0)
			{
				color = new Color(Color.Orange, TransitionAlpha);
				resultColor = new Color(Color.White, TransitionAlpha);
			}

			// Main background
			spriteBatch.Draw(backTexture, backPosition, null, color, 0, backOrigin, 1, SpriteEffects.None, 0.0f);

			Vector2 resultsPosition = (backPosition - backOrigin);
			Vector2 textPosition = new Vector2(Hud.Area.Center.X, resultsPosition.Y + 120);
			Vector2 textOrigin = Hud.GetTextOrigin(resultFont, result);

			// Draw result
			spriteBatch.DrawString(resultFont, result, textPosition, new Color(Color.DarkGreen, TransitionAlpha), 0, textOrigin, 1, SpriteEffects.None, 0);

			// Display result captions
			Vector2[] positions = new Vector2[3];
			positions[0] = new Vector2(100,200) + resultsPosition; // remaining soldiers
			positions[1] = new Vector2(100, 260) + resultsPosition; // lost soldiers
			positions[2] = new Vector2(100, 320) + resultsPosition; // enemy kills

			if (time <= TimeSpan.FromSeconds(4))
			{
				spriteBatch.DrawString(resultFont, "Cavemen Remaining", positions[0], resultColor);
			}
			if (time <= TimeSpan.FromSeconds(3))
			{
				spriteBatch.DrawString(resultFont, "Cavemen Lost", positions[1], resultColor);
			}
			if (time <= TimeSpan.FromSeconds(2))
			{
				spriteBatch.DrawString(resultFont, "Aliens Killed", positions[2], resultColor);
			}
			for (int i = 0; i < positions.Length; i++)
				positions[i].X += 485;

			// Display results
			if (time <= TimeSpan.FromSeconds(4))
			{
				spriteBatch.DrawString(resultFont, soldiersLeft.ToString(), positions[0], resultColor);	
			}
			if (time <= TimeSpan.FromSeconds(3))
			{
				spriteBatch.DrawString(resultFont, soldiersLost.ToString(), positions[1], resultColor); 
			}
			if (time <= TimeSpan.FromSeconds(2))
			{
				spriteBatch.DrawString(resultFont, alienKills.ToString(), positions[2], resultColor);
			}
		}
		#endregion
	}
}
