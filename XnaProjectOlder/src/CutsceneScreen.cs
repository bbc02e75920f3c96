/*
 * Plays a run of cutscene scenes, from minID up to maxID, through a DisplayIntroSystem, then hands
 * control to the screen chosen by nextState. LoadContent loads the scene data and, for sequences
 * starting at scene 0 or 10, sets up audio banks. The first Update starts the clock for the first
 * scene with Init. Each later Update moves currentID on when the running scene ends, while
 * HandleInput can skip ahead and mark lastID so the next Update restarts the clock for the new
 * scene. The cue held in myCue is shared by LoadContent, PlayHuggyCutscene and HandleInput, which
 * start and stop it at fixed scene ids.
 */
#region Using Statements
using System;
using System.Threading;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CutscenesLibrary;
#endregion

namespace XnaProject
{
    internal class CutsceneScreen : GameScreen
    {
        #region Private Attributes
        protected ContentManager content;
        protected SpriteBatch batch;
        private bool allowSkip = true;
        /// <summary>
        /// Decides in NextState where control goes after the last scene; constructors that take no
        /// Play leave it at the enum's default value.
        /// </summary>
        private Play nextState;
        private TimeSpan timeRemaining = TimeSpan.Zero;
        private SpriteFont font;
        DisplayIntroSystem cutSceneSystem = new DisplayIntroSystem();
        XnaLibrary.SongEnum musicAsset = XnaLibrary.SongEnum.MainMenu;
        /// <summary>
        /// Scene now shown; it runs from minID up to maxID, and any value above maxID means the
        /// sequence is done.
        /// </summary>
        int currentID;
        /// <summary>
        /// Passed to LevelScreen by LoadLevel; only the (int) and (Play, int) constructors set it,
        /// so it stays 0 otherwise.
        /// </summary>
        int id;
        int minID;
        int maxID;
        /// <summary>
        /// Set by HandleInput to the scene it skipped to; Update compares it with currentID and
        /// puts it back to -1 once the new scene is started.
        /// </summary>
        int lastID = -1;
        /// <summary>
        /// False until the first Update calls Init; NextState clears it again for Play.Cutscene so
        /// the replay restarts its clock.
        /// </summary>
        bool startTimeRecorded;
        XnaLibrary.Hud hud;
        Cue myCue;
        /// <summary>
        /// Keeps PlayHuggyCutscene from restarting the scene 11 cue on every frame, and tells
        /// HandleInput that cue has been started and can be stopped.
        /// </summary>
        bool playCue = false;
        #endregion

        #region Public Methods

        public ContentManager Content
        {
            get { return content; }
        }

        public CutsceneScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Plays the single scene id; minID, maxID and currentID are all set to id.
        /// </summary>
        public CutsceneScreen(int id)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.id = id;
            this.currentID = id;
            this.minID = id;
            this.maxID = id;
            startTimeRecorded = false;
        }

        public CutsceneScreen(Play nextState)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.nextState = nextState;

            startTimeRecorded = false;
        }

        public CutsceneScreen(Play nextState, int id)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.nextState = nextState;
            this.id = id;
            this.currentID = id;
            this.minID = id;
            this.maxID = id;

            startTimeRecorded = false;
        }

        public CutsceneScreen(Play nextState, int minID, int maxID)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.nextState = nextState;
            this.currentID = minID;
            this.minID = minID;
            this.maxID = maxID;

            startTimeRecorded = false;
        }

        /// <summary>
        /// The Point packs the range, X being the first scene and Y the last; for example (3, 5)
        /// plays scenes 3, 4 and 5.
        /// </summary>
        public CutsceneScreen(Play nextState, Point cutscenes)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.nextState = nextState;

            this.minID = cutscenes.X;
            this.maxID = cutscenes.Y;
            this.currentID = minID;

            startTimeRecorded = false;
        }

        public CutsceneScreen(Play nextState, Point cutscenes, XnaLibrary.SongEnum musicAsset)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.nextState = nextState;

            this.minID = cutscenes.X;
            this.maxID = cutscenes.Y;
            this.currentID = minID;
            this.musicAsset = musicAsset;
            
            // The music starts here in the constructor, before the screen is added or its content
            // loaded.
            XnaLibrary.SongManager.PlaySong(musicAsset,XnaLibrary.SongTransition.FadeIn);

            // For a sequence starting at scene 0, TogglePause is called on the song just started,
            // the same toggle PlayHuggyCutscene calls when scene 11 is reached; scene 0's own
            // audio is the intro cue LoadContent plays.
            if (minID == 0)
            {
                XnaLibrary.SongManager.TogglePause();
            }

            startTimeRecorded = false;
        }

        /// <summary>
        /// Passing false hides the skip button in Draw and makes HandleInput ignore the skip
        /// action.
        /// </summary>
        public CutsceneScreen(Play nextState, int minID, int maxID, bool allowSkip)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.nextState = nextState;
            this.currentID = minID;
            this.minID = minID;
            this.maxID = maxID;
            this.allowSkip = allowSkip;

            startTimeRecorded = false;
        }

        /// <summary>
        /// Sets the current total game time as the scene's offset time and then selects currentID;
        /// Update calls this on its first pass and repeats the same pair of calls whenever it moves
        /// to a new scene.
        /// </summary>
        private void Init(GameTime gameTime)
        {
            cutSceneSystem.SetOffsetTime((float)gameTime.TotalGameTime.TotalSeconds);
            cutSceneSystem.SetCurrentScene(currentID);
        }

        #endregion

        #region LoadContent & UnloadContent

        /// <summary>
        /// Loads the MenuScreen content.
        /// </summary>
        public override void LoadContent()
        {
            // The manager is created only once per instance and reused if content is loaded again.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            batch = ScreenManager.SpriteBatch;

            Thread.Sleep(1);
            // ResetElapsedTime keeps the game from treating the time spent loading as a long frame
            // to catch up on.
            ScreenManager.Game.ResetElapsedTime();

            font = XnaLibrary.Fonts.BigFont;
            // Scene data for every id comes from the single CutSceneData asset.
            cutSceneSystem._displayEventGroups = content.Load<List<DisplayEventGroup>>("CutSceneData");
            cutSceneSystem.debugFont = font;

            hud = new XnaLibrary.Hud(content);

            timeRemaining = TimeSpan.FromSeconds(10);

            // Audio setup depends only on the starting scene: a sequence starting at 0 loads the
            // intro banks and plays their cue at once, and one starting at 10 loads the bank set
            // whose cue PlayHuggyCutscene plays at scene 11.
            if (currentID == 0)
            {
                //Load the audio from the file
                XnaLibrary.AudioManager.Initialize(@"Content\Audio\Intro\Intro.xgs", @"Content\Audio\Intro\Intro.xwb", @"Content\Audio\Intro\Intro.xsb");
                // myCue keeps this cue so HandleInput can stop it when a skip happens in a
                // sequence that starts at scene 0.
                myCue = XnaLibrary.AudioManager.GetCue("Play_Intro");
                myCue.Play();

            }

            if (currentID == 10)
            {
                //Load the audio from the file
                XnaLibrary.AudioManager.Initialize(@"Content\Audio\Huggie\Huggie.xgs", @"Content\Audio\Huggie\Huggie.xwb", @"Content\Audio\Huggie\Huggie.xsb");
                XnaLibrary.SongManager.SetPlaybackMode(XnaLibrary.PlaybackMode.Repeat);
            }
        }

        /// <summary>
        /// Unloads the MenuScreen content.
        /// </summary>
        public override void UnloadContent()
        {
            // content is created in LoadContent, so this relies on LoadContent having run first.
            content.Unload();
        }

        #endregion

        #region NextState & LoadLevel
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Deferred to the first Update because the scene clock needs a GameTime, which neither
            // the constructors nor LoadContent receive.
            if (!startTimeRecorded)
            {
                startTimeRecorded = true;
                Init(gameTime);
            }

            // Handle the scene to display.
            if (IsActive)
            {
                float time = (float)gameTime.TotalGameTime.TotalSeconds;
                // Once currentID passes maxID, every later Update goes to NextState until another
                // screen takes over, or for Play.Cutscene until the scenes start again.
                if (currentID <= maxID)
                {
                    // Called on every frame while scenes remain; the playCue flag lets its cue
                    // start only once.
                    PlayHuggyCutscene();
                    // A skip in HandleInput has already advanced currentID, so the new scene is
                    // started here at once with a fresh offset instead of waiting for the skipped
                    // scene's time to run out. Example: in 3..5, skipping scene 3 leaves currentID
                    // and lastID at 4, and this branch starts scene 4 at the current time.
                    if (lastID == currentID)
                    {
                        lastID = -1;
                        cutSceneSystem.SetOffsetTime(time);
                        cutSceneSystem.SetCurrentScene(currentID);
                    }
                    else if (!cutSceneSystem.IsSceneStillRunning(time))
                    {
                        // Example: in 10..12, the end of scene 12 makes currentID 13, so no scene
                        // is set and the next Update goes to NextState.
                        currentID++;

                        if (currentID <= maxID)
                        {
                            cutSceneSystem.SetOffsetTime(time);
                            cutSceneSystem.SetCurrentScene(currentID);
                        }
                    }
                }
                else
                {
                    NextState();
                }


                // Runs on every active frame, whether or not scenes remain.
                XnaLibrary.InputManager.ResetMousePosition();
            }
        }

        private void PlayHuggyCutscene()
        {             
            // Fires once, on the first frame scene 11 is current: it toggles the song's pause
            // state and plays a cue from the bank set LoadContent loads for sequences starting at
            // 10.
            if (currentID == 11 && !playCue)
            {
                XnaLibrary.SongManager.TogglePause();
                myCue = XnaLibrary.AudioManager.GetCue("Huggie_Forest_Desert");
                myCue.Play();
                playCue = true;
            }
        }

        private void LoadLevel()
        {
            LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new LevelScreen(id));
        }

        /// <summary>
        /// Called from Update after the last scene and from HandleInput on a skip; a nextState
        /// value not listed below leaves the screen as it is.
        /// </summary>
        private void NextState()
        {
            switch (nextState)
            {
                case Play.Level:
                    LoadLevel();
                    break;

                case Play.Cutscene:
                    // For Play.Cutscene this same screen instance is taken off the screen stack and
                    // pushed onto it again, and plays its scenes once more from minID.
                    ScreenManager.RemoveScreen(this);
                    currentID = minID;
                    // Clearing the flag makes the next Update call Init again, so scene minID
                    // starts on a fresh clock.
                    startTimeRecorded = false;
                    ScreenManager.AddScreen(this, ControllingPlayer);
                    break;

                case Play.Map:
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer, Session.Instance);
                    break;

                case Play.Menu:
                case Play.End:
                    // Menu and End both lead back to the main menu over a new background screen.
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen());
                    break;
                case Play.Shop:
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new StoreScreen());
                    break;
            }
        }

        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(XnaLibrary.InputManager input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // look up inputs for the active player profile
            int playerIndex = (int)ControllingPlayer.Value;

            // Both states come from arrays indexed by the controlling player, so ControllingPlayer
            // must have a value when input reaches this screen.
            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[playerIndex];

            // When skipping is allowed and the skip action is triggered, stop the sound and move
            // on to the next cutscene.
            if (allowSkip && input.IsActionTriggered(XnaLibrary.Actions.SkipCutscene, playerIndex))
            {
                if (currentID == 11 && playCue)
                {
                    // The cue at cutscene 11, once Update has started it, is stopped before the
                    // index moves on, so its audio does not run into the next scene.
                    myCue.Stop(AudioStopOptions.Immediate);
                }
                
                // Advancing here and setting lastID lets Update start the new scene on its next
                // pass rather than when the skipped one would have ended.
                currentID++;

                lastID = currentID;

                // Skipping past maxID leaves at once instead of waiting for Update.
                if (currentID > maxID)
                {
                    NextState();
                }
                // A sequence that started at scene 0 holds the intro cue in myCue, so every skip
                // in it stops that cue, even after the intro scene.
                if (minID == 0)
                {
                    myCue.Stop(AudioStopOptions.Immediate);
                }
                // A sequence that returns to the menu leaves on any skip, even when more scenes
                // are left. After the last scene, NextState above has already left.
                if (nextState == Play.Menu && currentID <= maxID)
                {
                    NextState();
                }
            }
        }

        #endregion

        #region Draw
        public override void Draw(GameTime gameTime)
        {
            // The target is cleared to black on every frame before the scene is drawn.
            this.ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);
            batch.Begin();
            // The scene system draws by total game time, the same clock its offset was set with,
            // and is handed this screen's content manager.
            cutSceneSystem.Draw(Content, batch, (float)gameTime.TotalGameTime.TotalSeconds, true);

            if (allowSkip)
            {
                // Shown only when skipping is allowed, matching the check in HandleInput.
                hud.DrawButtonA(batch, "Skip");
            }
 
            batch.End();
            
            // During a transition, the finished frame is darkened by 255 minus TransitionAlpha.
            if (TransitionPosition > 0)
            {
                this.ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }
        }
        #endregion
    }
}
