/*
 * Shows the post-match results as a popup over a darkened screen and leads to a rematch or back to
 * the menus. A constructor copies kills and zones captured from both commanders, plus zone
 * percentages when given. LoadContent loads the slab art and decides the winner from words in the
 * result text. Draw counts a five-second timer down, revealing one row per second, then enables
 * input and shows the A and B prompts; an early Confirm skips the wait. When the losers defeated
 * no one, the slab turns orange and sparkles play.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using XnaLibrary;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace XnaProject
{
	internal class SkirmishResultsScreen : MenuScreen
	{
		Vector2 headOrigin;
		Texture2D headCavemanTexture;
		Texture2D headAlienTexture;
		Texture2D backTexture;
		Texture2D goldTexture;

		Color fadeColor;

		SparkleEmitter sparkleEmitter;

		string result = "";
		bool cavemenWon;
		bool aliensWon;

		/// <summary>
		/// Index 0 comes from p1 and index 1 from p2; DrawResults puts index 0 under the caveman
		/// head and index 1 under the alien head.
		/// </summary>
		int[] enemiesDefeated = new int[2];
		int[] zonesCaptured = new int[2];
		/// <summary>
		/// Only the constructor taking zonePercent fills this; the other two leave both at 0, which
		/// shows as "0.0".
		/// </summary>
		float[] zonePercent = new float[2];

		Hud hud;

		/// <summary>
		/// Counted down in Draw, not Update; rows appear at 4, 3 and 2 seconds left and input opens
		/// at zero.
		/// </summary>
		TimeSpan time = TimeSpan.FromSeconds( 5 );
		bool allowInput = false;
		/// <summary>
		/// Gameplay screen handed in by the caller; LoadingScreen reloads it when the player
		/// confirms a rematch.
		/// </summary>
		private GameScreen screen;
		Vector2 backOrigin;
		Vector2 backPosition;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SkirmishResultsScreen( GameScreen screen, string text, string resultText, Commander p1, CommanderAI p2 )
			: base( text )
		{
			IsPopup = true;
			this.screen = screen;

			result = resultText;
			enemiesDefeated[0] = p1.EnemiesDefeated;
			enemiesDefeated[1] = p2.EnemiesDefeated;
			zonesCaptured[0] = p1.ZonesCaptured;
			zonesCaptured[1] = p2.ZonesCaptured;
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public SkirmishResultsScreen( GameScreen screen, string text, string resultText, Commander p1, Commander p2 )
			: base( text )
		{
			IsPopup = true;
			this.screen = screen;

			result = resultText;
			enemiesDefeated[0] = p1.EnemiesDefeated;
			enemiesDefeated[1] = p2.EnemiesDefeated;
			zonesCaptured[0] = p1.ZonesCaptured;
			zonesCaptured[1] = p2.ZonesCaptured;
		}

		private void DecideWinner()
		{
			// Plain substring tests: a result naming both sides sets both flags, and one naming
			// neither sets none, so no flawless-win styling appears.
			if ( result.Contains( "Aliens" ) )
				aliensWon = true;

			if ( result.Contains( "Cavemen" ) )
				cavemenWon = true;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public SkirmishResultsScreen( GameScreen screen, string text, string resultText, Commander p1, Commander p2, float[] zonePercent )
			: base( text )
		{
			IsPopup = true;
			this.screen = screen;

			result = resultText;
			enemiesDefeated[0] = p1.EnemiesDefeated;
			enemiesDefeated[1] = p2.EnemiesDefeated;
			zonesCaptured[0] = p1.ZonesCaptured;
			zonesCaptured[1] = p2.ZonesCaptured;
			this.zonePercent[0] = zonePercent[0];
			this.zonePercent[1] = zonePercent[1];
		}

		/// <summary>
		/// Called when the screen is activated.
		/// </summary>
		public override void LoadContent()
		{
			ContentManager content = ScreenManager.Game.Content;

			hud = new Hud( content );

			headCavemanTexture = AssetManager.GetTexture( "Textures/Hud/HeadCaveman" );
			headAlienTexture = AssetManager.GetTexture( "Textures/Hud/HeadAlien" );
			backTexture = AssetManager.GetTexture( "Textures/Hud/results_slab" );
			goldTexture = AssetManager.GetTexture( "Textures/Icons/PickUps/Gold" );

			// Only the Y of the head origin is used, so each head keeps its left edge on the
			// slot's X.
			headOrigin = new Vector2( 0.0f, Hud.GetTextureOrigin( headCavemanTexture ).Y );

			base.LoadContent();

			backOrigin = new Vector2( backTexture.Width / 2, backTexture.Height / 2 );

			// The slab sits 50 pixels above screen centre, e.g. (640, 360) gives (640, 310).
			backPosition = GameConstants.ScreenCenter;
			backPosition.Y -= 50;

			// The emitter gets 100 as its first count argument plus the slab's size and top-left
			// corner, so its area matches the slab.
			sparkleEmitter = new SparkleEmitter( content, 100, backTexture.Width, backTexture.Height, backPosition - backOrigin );

			// Relies on the constructor having already stored the result text.
			DecideWinner();

			SongManager.PlaySong( SongEnum.Victory, SongTransition.None );
		}

		/// <summary>
		/// Handles input.
		/// </summary>
		/// <param name="input">Player's inputs.</param>
		public override void HandleInput( InputManager input )
		{
			MenuScreen.cursor.HandleInput( input, Hud.Viewport.TitleSafeArea );

			if ( allowInput )
			{
				// Back rebuilds the menu stack from the background up to the versus menu; Confirm
				// reloads the stored gameplay screen and returns at once.
				if ( input.IsActionTriggered( Actions.Back, (int)ControllingPlayer ) )
				{
					LoadingScreen.Load( this.ScreenManager, false, ControllingPlayer,
						new BackgroundScreen(),
						new MainMenuScreen(),
						new VersusPlayerMenuScreen() );
				}

				if ( input.IsActionTriggered( Actions.Confirm, (int)ControllingPlayer ) )
				{
					LoadingScreen.Load( this.ScreenManager, true, ControllingPlayer, screen );
					return;
				}
			}
			else
			{
				// While the countdown runs, only player slot 0 can skip it; that sets the timer to
				// zero and opens input.
				if ( input.IsActionTriggered( Actions.Confirm, 0 ) )
				{
					time = TimeSpan.Zero;
					allowInput = true;
				}
			}
		}

		/// <summary>
		/// Left empty so the base back action does nothing here; Back is handled in HandleInput
		/// instead.
		/// </summary>
		protected override void OnBack( PlayerIndex playerIndex )
		{
		}

		public override void Draw( GameTime gameTime )
		{
			// Darken down any other screens that were drawn beneath the popup.
			ScreenManager.FadeBackBufferToBlack( TransitionAlpha * 2 / 3 );

			fadeColor = new Color( Color.White, TransitionAlpha );

			SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
			spriteBatch.Begin();

			DrawResults( spriteBatch );

			if ( ( enemiesDefeated[1] == 0 && cavemenWon ) || ( enemiesDefeated[0] == 0 && aliensWon ) )
			{
				sparkleEmitter.Position = backPosition;
				sparkleEmitter.Update( gameTime );
				sparkleEmitter.Draw( spriteBatch );
			}

			MenuScreen.cursor.Draw( spriteBatch );

			spriteBatch.End();

			base.Draw( gameTime );

			// Tied to drawn frames; once the timer reaches zero it stays there, input opens and
			// the prompts draw on every frame.
			time -= gameTime.ElapsedGameTime;
			if ( time <= TimeSpan.Zero )
			{
				time = TimeSpan.Zero;
				allowInput = true;

				DrawButton( Buttons.A, Position.BottomRight, "Play Again?" );
				DrawButton( Buttons.B, Position.BottomLeft, "Return to Menu" );
			}
		}

		private void DrawResults( SpriteBatch spriteBatch )
		{
			Color headColor = new Color( Color.White, TransitionAlpha );
			Color backColor = new Color( Color.White, TransitionAlpha );
			Color textColor = new Color( Color.Black, TransitionAlpha );

			// The slab turns orange and the labels white when the losing side defeated no one, the
			// same flawless win that Draw marks with sparkles.
			if ( ( enemiesDefeated[1] == 0 && cavemenWon ) || ( enemiesDefeated[0] == 0 && aliensWon ) )
			{
				backColor = new Color( Color.Orange, TransitionAlpha );
				textColor = new Color( Color.White, TransitionAlpha );
			}

			spriteBatch.Draw( backTexture, backPosition, null, backColor, 0.0f, backOrigin, 1, 0, 0 );

			Vector2 left = backPosition - backOrigin;

			Vector2 resultPosition = new Vector2( Hud.Area.Center.X, left.Y + 120 );
			Vector2 resultOrigin = Hud.GetTextOrigin( resultFont, result );
			spriteBatch.DrawString( resultFont, result, resultPosition, new Color( Color.DarkGreen, TransitionAlpha ), 0.0f, resultOrigin, 1, 0, 0 );

			// Rows start 100 pixels in and 60 apart. After the 385 shift, values land at left.X +
			// 485 for cavemen and left.X + 585 for aliens.
			Vector2[] slots = new Vector2[3];
			slots[0] = new Vector2( 100, 200 ) + left;
			slots[1] = new Vector2( 100, 260 ) + left;
			slots[2] = new Vector2( 100, 320 ) + left;

			// Row 0's label is an empty string, so that row shows only the two heads.
			if ( time <= TimeSpan.FromSeconds( 4 ) )
				spriteBatch.DrawString( resultFont, "", slots[0], textColor );

			if ( time <= TimeSpan.FromSeconds( 3 ) )
				spriteBatch.DrawString( resultFont, "Enemies Killed", slots[1], textColor );

			if ( time <= TimeSpan.FromSeconds( 2 ) )
				spriteBatch.DrawString( resultFont, "Zone % Conquered", slots[2], textColor );

			for ( int i = 0; i < slots.Length; i++ )
				slots[i].X += 385;

			if ( time <= TimeSpan.FromSeconds( 4 ) )
			{
				spriteBatch.Draw( headCavemanTexture, slots[0], null, headColor, 0, headOrigin, 1, 0, 0 );
				slots[0].X += 100;
				spriteBatch.Draw( headAlienTexture, slots[0], null, headColor, 0, headOrigin, 1, 0, 0 );
			}

			if ( time <= TimeSpan.FromSeconds( 3 ) )
			{
				spriteBatch.DrawString( resultFont, enemiesDefeated[0].ToString(), slots[1], textColor );
				slots[1].X += 100;
				spriteBatch.DrawString( resultFont, enemiesDefeated[1].ToString(), slots[1], textColor );
			}
			if ( time <= TimeSpan.FromSeconds( 2 ) )
			{
				// Formatted to one decimal, e.g. 42.857 becomes "42.9".
				spriteBatch.DrawString( resultFont, zonePercent[0].ToString( "0.0" ), slots[2], textColor );
				slots[2].X += 100;
				spriteBatch.DrawString( resultFont, zonePercent[1].ToString( "0.0" ), slots[2], textColor );
			}
		}
	}
}
