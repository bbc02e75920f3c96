using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using XnaLibrary;

namespace XnaProject
{
	/// <summary>
	/// Shown in place of the outgoing screens while the next set is added. When loading is slow, a
	/// worker thread keeps drawing and presenting frames so the display does not freeze while the
	/// main thread is busy.
	/// </summary>
	class LoadingScreen : GameScreen
	{
		#region Fields

		const float logoScale = 0.4f;
		Animation animation;
		Vector2 animationPosition;
		string text;
		List<string> textList = new List<string>();
		Vector2 textPosition;
		Texture2D logoTexture;
		Vector2 logoPosition;

		bool loadingIsSlow;
		bool otherScreensAreGone;
		GameScreen[] screensToLoad;

		Thread backgroundThread;
		EventWaitHandle backgroundThreadExit;

		// We need to cache the GraphicsDevice property, because when the game
		// first starts loading, IsDisposed will be false, but then at some point
		// the GraphicsDevice will become null and trying to dereference it will
		// give a NullReferenceException, even though we had already checked that
		// IsDisposed wasn't true. Avoiding this by caching the value is ugly, but
		// it works, because the GraphicsDevice instance itself never actually
		// gets disposed, only the parent IGraphicsDeviceService is disposed.
		GraphicsDevice graphicsDevice;

		GameTime loadStartTime;
		TimeSpan loadAnimationTimer;

		#endregion

		#region Initialization

		private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
							  GameScreen[] screensToLoad)
		{
			// This flag sets both whether anything is drawn and whether the worker thread exists.
			// Quick loads, such as returning to the menus, never create a thread.
			this.loadingIsSlow = loadingIsSlow;
			this.screensToLoad = screensToLoad;

			TransitionOnTime = TimeSpan.FromSeconds(0.5);

			if (loadingIsSlow)
			{
				// Kick off a thread to draw the animation.
				this.backgroundThread = new Thread(BackgroundWorkerThread);
				// This is a manual reset event, so once Set it stays signalled and the worker loop
				// exits on its next wait.
				this.backgroundThreadExit = new ManualResetEvent(false);

				// The worker thread only uses this cached reference, never the screen manager's
				// property. See the note above the field.
				this.graphicsDevice = screenManager.GraphicsDevice;

				// We need to use the drawing service directly, rather than the more
				// obvious screenManager.SpriteBatch or this.ScreenManager.SpriteBatch,
				// because the normal SpriteBatch requires BeginDraw to already have
				// been called, and for this animation we don't want to mess with the
				// existing spritebatch state on the main thread.
				IServiceProvider services = screenManager.Game.Services;
			}
		}

		/// <summary>
		/// Loads the background screen elements and prepare the animation.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();
			textList = ScreenManager.Game.Content.Load<List<string>>("Xml/Tips");
			// The tip list comes from the Xml/Tips content file and must not be empty.
			text = textList[Helper.Random.Next(textList.Count)];
			animation = GetRandomSprite(ScreenManager.Game.Content);
			logoTexture = AssetManager.GetTexture("Textures/logo");
			logoPosition = Hud.Center;
			animationPosition = Hud.BottomRight;
			// The dancer sits 30 pixels in from the bottom right corner, and the tip sits 100
			// pixels above the bottom centre.
			animationPosition.X -= 30;
			animationPosition.Y -= 30;
			textPosition = Hud.BottomCenter;
			textPosition.Y -= 100;
		}

		#endregion

		#region Update and Draw

		/// <summary>
		/// Starts the loading screen animation.
		/// </summary>
		public static void Load(ScreenManager screenManager, bool loadingIsSlow,
								PlayerIndex? controllingPlayer,
								params GameScreen[] screensToLoad)
		{
			// Tell all the current screens to transition off.
			foreach (GameScreen screen in screenManager.GetScreens())
				screen.ExitScreen();

			// Create and activate the loading screen.
			LoadingScreen loadingScreen = new LoadingScreen(screenManager,
															loadingIsSlow,
															screensToLoad);

			screenManager.AddScreen(loadingScreen, controllingPlayer);
		}


		/// <summary>
		/// Updates the loading screen.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus,
														bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			// If all the previous screens have finished transitioning
			// off, it is time to actually perform the load.
			if (otherScreensAreGone)
			{
				// The worker thread is started only once the old screens are gone. Its GameTime
				// values are measured from this frame.
				if (backgroundThread != null)
				{
					loadStartTime = gameTime;
					backgroundThread.Start();
				}

				// The loading screen removes itself first, so it no longer counts as an open
				// screen once the new screens are added.
				ScreenManager.RemoveScreen(this);

				foreach (GameScreen screen in screensToLoad)
				{
					// Null entries in the params list are skipped rather than added.
					if (screen != null)
					{
						ScreenManager.AddScreen(screen,
							ControllingPlayer);
					}
				}
				// Once the load has finished, we use ResetElapsedTime to tell
				// the game loop that this is not a normal frame.
				if (backgroundThread != null)
				{
					// The thread must have stopped before the main game loop resumes drawing, so
					// that both threads never use the graphics device at once.
					backgroundThreadExit.Set();
					backgroundThread.Join();
				}

				ScreenManager.Game.ResetElapsedTime();
			}
		}


		/// <summary>
		/// Draws the loading screen.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			// If we are the only active screen, that means all the previous screens
			// must have finished transitioning off. We check for this in the Draw
			// method, rather than in Update, because it isn't enough to just test
			// ScreenState == TransitionOff: we only want to perform the load
			// after the screen has completely finished transitioning off and
			// not started to transition on.
			if ((ScreenState == ScreenState.Active) &&
				(ScreenManager.GetScreens().Length == 1))
			{
				// This flag is set here and read in the next Update. The load therefore starts one
				// frame after this screen is the only one left and fully active.
				otherScreensAreGone = true;
			}

			// The gameplay screen takes a while to load, so we display a loading
			// message while that is going on, but the menus load very quickly, and
			// it would look silly if we flashed this up for just a fraction of a
			// second while returning from the game to the menus. This parameter
			// tells us how long the loading is going to take, so we know whether
			// to bother drawing the message.
			if (loadingIsSlow)
			{
				// This method also runs on the worker thread through DrawLoadAnimation, and it
				// draws the logo, the dancer and the tip with the same alpha.
				SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
				SpriteFont font = ScreenManager.Font;

				const string message = "Loading";

				// Center the text in the viewport.
				Viewport viewport = graphicsDevice.Viewport;
				Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
				Vector2 textSize = font.MeasureString(message);

				// Draw the text.
				Color color = new Color(255, 255, 255, TransitionAlpha);

				spriteBatch.Begin();
				spriteBatch.Draw(logoTexture, logoPosition, null, color, 0, Hud.GetTextureOrigin(logoTexture), logoScale, SpriteEffects.None, 1);
				animation.DrawFrame(spriteBatch, animationPosition, new Vector2(20, 20));
				Fonts.DrawCenteredText(spriteBatch, Fonts.HudFont, Fonts.BreakTextIntoLines(text, 50, 2), textPosition, color);
				spriteBatch.End();
			}
		}


		/// <summary>
		/// Worker thread draws the loading animation.
		/// </summary>
		private void BackgroundWorkerThread()
		{
			long lastTime = Stopwatch.GetTimestamp();

			// Keep animating until we are signalled to exit.
			while (!backgroundThreadExit.WaitOne(1000 / 30, false))
			{
				// Draw as many frames as we can in the available time.
				GameTime gameTime = GetGameTime(ref lastTime);

				DrawLoadAnimation(gameTime);
			}
		}
		/// <summary>
		/// Converts high resolution time stamps into GameTime instances.
		/// </summary>
		private GameTime GetGameTime(ref long lastTime)
		{
			// Get the current time.
			long time = Stopwatch.GetTimestamp();

			// Convert from stopwatch units into TimeSpan units.
			long deltaTicks = time - lastTime;

			lastTime = time;

			// This converts Stopwatch ticks to TimeSpan ticks. For example, with a Frequency of
			// 3,000,000 and a delta of 100,000, the result is 100,000 * 10,000,000 / 3,000,000 =
			// 333,333 ticks, about 33 ms.
			TimeSpan elapsedGameTime = TimeSpan.FromTicks(deltaTicks * TimeSpan.TicksPerSecond /
														  Stopwatch.Frequency);

			return new GameTime(loadStartTime.TotalRealTime + elapsedGameTime, elapsedGameTime,
								loadStartTime.TotalGameTime + elapsedGameTime, elapsedGameTime);
		}

		/// <summary>
		/// Draws the loading animation.
		/// </summary>
		private void DrawLoadAnimation(GameTime gameTime)
		{
			// Make sure we have a graphics device.
			if ((graphicsDevice == null) || graphicsDevice.IsDisposed)
				return;

			// Any failure nulls the cached device, so every later frame returns at the check
			// above. The loop itself keeps waiting until it is signalled.
			try
			{
				float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
				animation.UpdateFrame(elapsedTime);

				graphicsDevice.Clear(Color.Black);

				Draw(gameTime);

				graphicsDevice.Present();
			}
			catch
			{
				// If anything goes wrong ignore it and disable the loading animation.
				graphicsDevice = null;
			}
		}
		#endregion

		#region Private Methods
		///<summary>
		/// Returns a random sprite animation from the soldiers
		///</summary>
		private Animation GetRandomSprite(ContentManager content)
		{
			Animation animation = new Animation();

			// The upper bound of Next is exclusive.
			int sprite = Helper.Random.Next(0, 4);

			switch (sprite)
			{
				case 0:
					animation = content.Load<SoldierAnimation>(@"Characters/Caveman").Dance1;
					break;

				case 1:
					animation = content.Load<SoldierAnimation>(@"Characters/Caveman").Dance2;
					break;

				case 2:
					animation = content.Load<SoldierAnimation>(@"Characters/Alien").Dance1;
					break;

				case 3:
					animation = content.Load<SoldierAnimation>(@"Characters/Alien").Dance2;
					break;

				case 4:
					animation = content.Load<SoldierAnimation>(@"Characters/Elite").Dance2;
					break;

				default:
					animation = content.Load<SoldierAnimation>(@"Characters/Caveman").Dance1;
					break;
			}
			return animation;
		}
		#endregion
	}
}
