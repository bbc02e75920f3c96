/*
 * Draws the title and main-menu backdrop and plays its timed intro. LoadContent refreshes shared
 * viewport values, loads textures, clouds, Transition objects and two crowds of 30 characters, and
 * picks Title or Menu mode from GameConstants.AccessedMenu, so only the first load shows the
 * title. In Title mode Update counts a one-minute timer down and, at fixed seconds, sets the
 * scenery, logo and prompt transitions to Entering. HandleInput switches to Menu on Confirm and
 * pushes MainMenuScreen. In Menu mode Update pins the scenery, hides the title parts and animates
 * the characters, which Draw adds in a second sprite batch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using System.Collections.Generic;

namespace XnaProject
{
	/// <summary>
	/// The background screen sits behind all the other menu screens.
	/// It draws a background image that remains fixed in place regardless
	/// of whatever transitions the screens on top of it may be doing.
	/// </summary>
	class BackgroundScreen : GameScreen
	{
		/// <summary>
		/// Created once in LoadContent and used for the clouds and characters; UnloadContent
		/// releases whatever was loaded through it.
		/// </summary>
		ContentManager content;
		/// <summary>
		/// Title countdown, reset to one minute in LoadContent; Update compares its Seconds
		/// component to fire each intro step.
		/// </summary>
		TimeSpan timer;

		Transition pressTransition;
		Transition toStartTransition;

		Vector2 textOrigin;
		Vector2 toStartOrigin;

		/// <summary>
		/// Chosen in LoadContent and switched to Menu by HandleInput; it decides which branches
		/// Update and Draw take.
		/// </summary>
		Screen screen;

		SpriteFont font;

		Texture2D backgroundTexture;
		Texture2D logoTexture;
		Texture2D buttonATexture;
		Texture2D mountain0Texture;
		Texture2D mountain1Texture;
		Texture2D mountain2Texture;
		Texture2D zone0Texture;
		Texture2D zone1Texture;

		Transition logo;
		Transition button;
		/// <summary>
		/// mountain3 and mountain4 reuse mountain2Texture at other offsets, so three layers share
		/// one image.
		/// </summary>
		Transition mountain0,  mountain1,  mountain2, mountain3, mountain4;

		Transition zone0;
		Transition zone1;

		List<PlayerData> playerDataFiles = new List<PlayerData>();
		PlayerData playerDataFile = new PlayerData();

		/// <summary>
		/// Index 0 holds cavemen and index 1 aliens, 30 each; Update indexes 30 entries per list,
		/// so it relies on LoadContent having filled both.
		/// </summary>
		List<Character>[] characters = new List<Character>[2];

		string pressText = "Press";
		string toStart = "to Start";

		List<Cloud> clouds = new List<Cloud>();

		enum Screen
		{
			Title,
			Menu
		}

		/// <summary>
		/// Static, so its value is shared by every BackgroundScreen instance; Update calls LoadData
		/// while it is false.
		/// </summary>
		static bool isLoaded;

		/// <summary>
		/// Constructor.
		/// </summary>
		public BackgroundScreen()
		{
			TransitionOnTime = TimeSpan.FromSeconds(0.5);
			TransitionOffTime = TimeSpan.FromSeconds(0.5);
		}

		/// <summary>
		/// Loads graphics content for this screen.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();

			// Reuses the existing manager if LoadContent runs again on the same instance.
			if ( content == null )
				content = new ContentManager( ScreenManager.Game.Services, "Content" );


			Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
			// Hud and GameConstants hold static values that other screens read, e.g.
			// SkirmishResultsScreen uses ScreenCenter and Hud.Area, so they are refreshed here
			// from the current viewport. A safe area at (64, 36) sized 1152x648 gives a centre of
			// (64 + 576, 36 + 324) = (640, 360).
			Hud.Area = viewport.TitleSafeArea;
			Hud.Viewport = ScreenManager.GraphicsDevice.Viewport;

			GameConstants.TitleSafeArea = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea;
			Rectangle rect = GameConstants.TitleSafeArea;
			GameConstants.ScreenCenter = new Vector2( rect.X + rect.Width / 2.0f, rect.Y + rect.Height / 2.0f );

			// AccessedMenu is set straight after this test, so the title intro plays only the
			// first time a BackgroundScreen loads; later loads, such as returning from a match,
			// start in Menu mode.
			if ( !GameConstants.AccessedMenu )
				screen = Screen.Title;
			else
				screen = Screen.Menu;

			GameConstants.AccessedMenu = true;

			font = Fonts.HudFont;


			logoTexture = AssetManager.GetTexture( "Textures/logo" );
			backgroundTexture = AssetManager.GetTexture( "Textures/Scenery/Mountains/background_old" );
			buttonATexture = AssetManager.GetTexture( "Textures/Icons/button_a" );
			mountain0Texture = AssetManager.GetTexture( "Textures/Scenery/Mountains/background_mountains" );
			mountain1Texture = AssetManager.GetTexture( "Textures/Scenery/Mountains/mountains_01" );
			mountain2Texture = AssetManager.GetTexture( "Textures/Scenery/Mountains/mountains_02" );
			zone0Texture = AssetManager.GetTexture( "Textures/Scenery/Mountains/01_big" );
			zone1Texture = AssetManager.GetTexture( "Textures/Scenery/Mountains/02_big" );

			// Five clouds, each loading its assets through this screen's own content manager.
			for ( int i = 0; i < 5; i++ )
			{
				Cloud cloud = new Cloud();
				cloud.LoadContent( content );
				clouds.Add( cloud );
			}

			// Fixed pixel positions, not derived from the viewport; (640, 360) is the centre only
			// of a 1280x720 frame.
			Vector2 texturePosition = new Vector2( 640, 360 );
			Vector2 buttonPosition = new Vector2( texturePosition.X, texturePosition.Y + 200 );
			logo = new Transition( 0.01f, logoTexture, texturePosition );
			button = new Transition( 0.01f, buttonATexture, buttonPosition );

			Vector2 positionPressText = buttonPosition;
			// "Press" ends 10 pixels left of the button's left edge: for a 64-pixel icon and a
			// 70-pixel string, X = 640 - (70 + 32 + 10) = 528.
			positionPressText.X -= font.MeasureString( pressText ).X + buttonATexture.Width / 2 + 10;
			pressTransition = new Transition( 0.01f, pressText, positionPressText );

			Vector2 positionToStartText = buttonPosition;
			// "to Start" begins 10 pixels right of the button's right edge, e.g. 640 + 32 + 10 =
			// 682 for a 64-pixel icon.
			positionToStartText.X += buttonATexture.Width / 2 + 10;
			toStartTransition = new Transition( 0.01f, toStart, positionToStartText );

			// Only Y is set, so the prompt strings are centred vertically on the button row and
			// keep their left edge at their position.
			textOrigin.Y = font.MeasureString( pressText ).Y / 2;

			mountain0 = new Transition( 0.01f, mountain0Texture, new Vector2( 0, 0 ) );
			mountain1 = new Transition( 0.001f, mountain1Texture, new Vector2( 0, 30 ) );
			mountain2 = new Transition( 0.001f, mountain2Texture, new Vector2( 0, 80 ) );
			mountain3 = new Transition( 0.001f, mountain2Texture, new Vector2( -130, 100 ) );
			mountain4 = new Transition( 0.001f, mountain2Texture, new Vector2( -280, 300 ) );

			zone0 = new Transition( 0.01f, zone0Texture, new Vector2( 416, 220 ) );
			zone1 = new Transition( 0.01f, zone1Texture, new Vector2( 0, 230 ) );

			// Starting at one full minute, Seconds reads 0 until the first frame subtracts time,
			// after which it counts down from 59.
			timer = TimeSpan.FromMinutes( 1 );

			// Runs during loading, so only a button already held at that moment changes the
			// controlling player.
			GeneratePlayerData();

			SongManager.SetPlaybackMode( PlaybackMode.LoopAll );
			SongManager.PlaySong( SongEnum.Title, SongTransition.None );

			// Only the Y of the rally points is used below. With an area height of 648 and
			// Center.Y of 360, y = 648 - 90 = 558, so characters spawn with Y between 308 and 408.
			Vector2[] rallyPoints = new Vector2[2];
			float x = Hud.Viewport.Width - Hud.Center.X / 2;
			x = Hud.Viewport.Width - Hud.Center.X / 2;
			float y = Hud.Area.Height - Hud.Center.Y / 4;
			rallyPoints[1] = new Vector2( x, y );

			x = Hud.Viewport.X + Hud.Center.X / 2;
			rallyPoints[0] = new Vector2( x, y );

			// Cavemen fill a band 100 to 300 pixels left of centre and aliens the mirrored band to
			// its right; both share one vertical band and neither is flipped.
			for ( int i = 0; i < characters.Length; i++ )
			{
				characters[i] = new List<Character>();
				for ( int j = 0; j < 30; j++ )
				{
					if ( i == 0 )
					{
						x = (float)Helper.Random.Next( (int)Hud.Center.X - 300, (int)Hud.Center.X - 100 );
						y = (float)Helper.Random.Next( (int)rallyPoints[i].Y - 250, (int)rallyPoints[i].Y - 150 );
						characters[i].Add( new Character( new Vector2( x, y ), SpriteEffects.None ) );
						characters[i][j].LoadContent( content, "Characters/Caveman" );
					}

					if ( i == 1 )
					{
						x = Helper.Random.Next( (int)Hud.Center.X + 100, (int)Hud.Center.X + 300 );
						y = Helper.Random.Next( (int)rallyPoints[i].Y - 250, (int)rallyPoints[i].Y - 150 );
						characters[i].Add( new Character( new Vector2( x, y ), SpriteEffects.None ) );
						characters[i][j].LoadContent( content, "Characters/Alien" );
					}
				}
			}
		}

		/// <summary>
		/// Unloads graphics content for this screen.
		/// </summary>
		public override void UnloadContent()
		{
			// Releases the cloud and character assets loaded through this manager; the textures
			// come from AssetManager, not from this manager.
			content.Unload();

		}

		/// <summary>
		/// Check to see if a player is controlling the game, even if the main menu
		/// is not open.
		/// </summary>
		private void GeneratePlayerData()
		{
			// Defaults to player one, then scans pads One to Four; the first with A or Start
			// pressed takes control and the scan stops.
			ControllingPlayer = PlayerIndex.One;
			for ( PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++ )
			{
				GamePadState state = GamePad.GetState( index );

				if ( state.Buttons.A == ButtonState.Pressed || state.Buttons.Start == ButtonState.Pressed )
				{
					this.ControllingPlayer = index;
					break;
				}
			}
		}

		/// <summary>
		/// Converts string to World.
		/// </summary>
		private World GetWorld( string world )
		{
			// Any unmatched name, including null, falls through to World.Cave.
			switch ( world )
			{
				case "Cave":
					return World.Cave;
				case "Beach":
					return World.Beach;
				case "Desert":
					return World.Desert;
				case "End":
					return World.End;
				case "Forest":
					return World.Forest;
				case "Mountains":
					return World.Mountains;
				case "Space":
					return World.Space;
				default:
					return World.Cave;
			}
		}

		/// <summary>
		/// Updates the background screen. Unlike most screens, this should not
		/// transition off even if it has been covered by another screen: it is
		/// supposed to be covered, after all! This overload forces the
		/// coveredByOtherScreen parameter to false in order to stop the base
		/// Update method wanting to transition off.
		/// </summary>
		public override void Update( GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen )
		{
			base.Update( gameTime, otherScreenHasFocus, false );

			if ( !isLoaded )
				LoadData();

			if ( screen == Screen.Title )
			{
				// Seconds is only the seconds component, so each check below holds for a whole
				// second of frames and re-sets its state on every frame in that span. Once the
				// timer drops below zero, Seconds is zero or negative and no step fires again.
				timer = timer.Subtract( gameTime.ElapsedGameTime );

				// Steps run 3 and 5 seconds in for the zones, 7, 9 and 11 for the mountains, 13
				// for the logo and 17 for the prompt.
				if ( timer.Seconds == 57 )
					zone0.CurrentTransition = TransitionState.Entering;

				if ( timer.Seconds == 55 )
					zone1.CurrentTransition = TransitionState.Entering;

				if ( timer.Seconds == 53 )
				{
					mountain0.CurrentTransition = TransitionState.Entering;
					mountain3.CurrentTransition = TransitionState.Entering;
				}

				if ( timer.Seconds == 51 )
				{
					mountain1.CurrentTransition = TransitionState.Entering;
					mountain4.CurrentTransition = TransitionState.Entering;
				}

				if ( timer.Seconds == 49 )
				{
					mountain2.CurrentTransition = TransitionState.Entering;
				}

				if ( timer.Seconds == 47 )
				{
					logo.CurrentTransition = TransitionState.Entering;
				}

				if ( timer.Seconds == 43 )
				{
					button.CurrentTransition = TransitionState.Entering;
					pressTransition.CurrentTransition = TransitionState.Entering;
					toStartTransition.CurrentTransition = TransitionState.Entering;
				}

				if ( screen == Screen.Menu )
				{
					button.CurrentTransition = TransitionState.Exiting;
					pressTransition.CurrentTransition = TransitionState.Exiting;
					toStartTransition.CurrentTransition = TransitionState.Exiting;
					logo.CurrentTransition = TransitionState.Exiting;
				}
			}

			// Runs every frame in Menu mode and overrides the intro states, so switching mid-intro
			// snaps the scenery into place and hides the logo and prompt at once.
			if ( screen == Screen.Menu )
			{
				zone0.CurrentTransition = TransitionState.Finished;
				zone1.CurrentTransition = TransitionState.Finished;
				mountain0.CurrentTransition = TransitionState.Finished;
				mountain3.CurrentTransition = TransitionState.Finished;
				mountain1.CurrentTransition = TransitionState.Finished;
				mountain4.CurrentTransition = TransitionState.Finished;
				mountain2.CurrentTransition = TransitionState.Finished;

				logo.CurrentTransition = TransitionState.Off;
				button.CurrentTransition = TransitionState.Off;
				pressTransition.CurrentTransition = TransitionState.Off;
				toStartTransition.CurrentTransition = TransitionState.Off;

				float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

				for ( int i = 0; i < characters.Length; i++ )
					for ( int j = 0; j < 30; j++ )
					{
						// Each character is reset to Idle every frame and advanced by a thirtieth
						// of the frame's seconds; at 60 fps that is about 0.0167 / 30 ≈ 0.00056.
						characters[i][j].CurrentSprite = characters[i][j].Animations.Idle;
						characters[i][j].Update( elapsed / 30f );
					}
			}

			// Clouds and every transition update in both modes, so the states set above take
			// effect here.
			foreach ( Cloud c in clouds )
				c.Update();

			logo.Update();
			button.Update();
			pressTransition.Update();
			toStartTransition.Update();
			zone0.Update();
			zone1.Update();
			mountain0.Update();
			mountain3.Update();
			mountain1.Update();
			mountain4.Update();
			mountain2.Update();
		}

		private void LoadData()
		{
		}

		private void LoadDataWindows()
		{
			Session.Data.Gamertag = "Rowan";

			Session.Data.Clone( playerDataFile );

			Session.Data.CurrentStage = GetWorld( playerDataFile.Stage );

			// Copies progress by index, so AwardProgress must hold at least as many entries as
			// Awards.
			for ( int i = 0; i < Session.Data.Awards.Awards.Count; i++ )
				Session.Data.Awards.Awards[i].Progress = Session.Data.AwardProgress[i];

			isLoaded = true;
		}

		/// <summary>
		/// Handles input.
		/// </summary>
		public override void HandleInput( InputManager input )
		{
			if ( input == null )
				throw new ArgumentNullException( "input" );

			// Look up inputs for any controlling player connected.
			int playerIndex = 0;

			// Only player slot 0 is read, whatever ControllingPlayer holds; a connected pad there
			// is recorded in GamePadWasConnected.
			KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
			GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];
			if ( gamePadState.IsConnected )
				input.GamePadWasConnected[playerIndex] = true;

			// Perform an action.
			if ( input.IsActionTriggered( Actions.Confirm, playerIndex ) )
			{
				// The next Update sees Menu, hides the title parts and starts showing the crowds.
				screen = Screen.Menu;
				this.ScreenManager.AddScreen( new MainMenuScreen(), null );
			}
		}

		/// <summary>
		/// Draws the background screen.
		/// </summary>
		public override void Draw( GameTime gameTime )
		{
			SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

			// FrontToBack sorts by ascending layer depth, so the background (default depth 0) goes
			// first, the mountains (0.2 to 0.5) and zones (0.9 and 0.91) next, and the logo and
			// button (1) last.
			spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.SaveState );

			double time = gameTime.TotalGameTime.TotalSeconds;
			// pulsate runs from 0 to 2, so the button's scale swings between 1.0 and 1.1 about
			// once every 1.05 seconds (2π / 6).
			float pulsate = (float)Math.Sin( time * 6 ) + 1;
			float scale = 1 + pulsate * 0.05f;

			spriteBatch.Draw( backgroundTexture, Vector2.Zero, Color.White );

			mountain0.Draw( spriteBatch, 0.2f, 1.1f, Vector2.Zero );
			mountain1.Draw( spriteBatch, 0.21f, 1.1f, Vector2.Zero );
			mountain2.Draw( spriteBatch, 0.3f, 1.1f, Vector2.Zero );

			mountain3.Draw( spriteBatch, 0.4f, 1.2f, Vector2.Zero );
			mountain4.Draw( spriteBatch, 0.5f, 1.3f, Vector2.Zero );

			foreach ( Cloud c in clouds )
				c.Draw( spriteBatch );

			zone0.Draw( spriteBatch, 0.9f, 1.0f, Vector2.Zero );
			zone1.Draw( spriteBatch, 0.91f, 1.0f, Vector2.Zero );

			Vector2 origin = new Vector2( logoTexture.Width / 2, logoTexture.Height / 2 );
			logo.Draw( spriteBatch, 1, 0.5f, origin );

			origin = new Vector2( buttonATexture.Width / 2, buttonATexture.Height / 2 );
			button.Draw( spriteBatch, 1.0f, scale, origin );

			pressTransition.DrawShadowedString( spriteBatch, font, Color.White, textOrigin );
			toStartTransition.DrawShadowedString( spriteBatch, font, Color.White, textOrigin );

			spriteBatch.End();

			// Characters get their own BackToFront batch, only in Menu mode, faded by
			// TransitionAlpha.
			if ( screen == Screen.Menu )
			{
				spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None, Matrix.Identity );

				for ( int i = 0; i < characters.Length; i++ )
				{
					foreach ( Character character in characters[i] )
					{
						// depth basead on the floor -> the lower the chara is in the screen, the closer the depth (required for SpriteBlendMode.BackToFront sorting)
						character.CurrentSprite.Depth = 1 / ( character.Position.Y + character.CurrentSprite.Texture.Height / 2 );

						// character
						character.CurrentSprite.DrawFrame( spriteBatch, character.Position, character.Flip, new Color( Color.White, TransitionAlpha ), TransitionAlpha, 1 );
					}
				}

				spriteBatch.End();
			}
		}
	}
}
