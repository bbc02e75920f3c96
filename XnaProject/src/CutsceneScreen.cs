using System;
using System.Collections.Generic;
using System.Threading;
using CutscenesLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using SongManager = XnaLibrary.SongManager;

namespace XnaProject
{
    /// <summary>
    /// Plays cutscene IDs minID..maxID one after another, then hands over to the screen chosen by
    /// nextState. Constructors that leave out the IDs start and end at scene 0.
    /// </summary>
    internal class CutsceneScreen: GameScreen
    {
        #region Fields

        protected ContentManager content;

        DisplayIntroSystem cutSceneSystem = new DisplayIntroSystem();

        bool allowSkip = true;

        protected SpriteBatch spriteBatch;
        Play nextState;
        TimeSpan timeRemaining = TimeSpan.Zero;
        SongEnum musicAsset = SongEnum.intro;
        SpriteFont font;

        int currentID;
        int id;
        int minID;
        int maxID;
        /// <summary>
        /// Starts at -1 so the restart check in Update never matches before it is set.
        /// </summary>
        int lastID = -1;
        /// <summary>
        /// The scene clock needs a GameTime, which constructors don't have, so it is started on the
        /// first Update instead.
        /// </summary>
        bool startTimeRecorded;
        private Cue myCue;
        /// <summary>
        /// Ensures the scene-11 cue starts only once, even though PlayHuggyCutscene runs every
        /// active frame.
        /// </summary>
        private bool playCue;
        #endregion

        public ContentManager Content
        {
            get
            {
                return content;
            }
        }

        #region Initialization

        /// <summary>
        /// default constructor
        /// </summary>
        public CutsceneScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">cutscene id</param>
        public CutsceneScreen(int id)
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
            this.id = id;
            currentID = id;
            minID = id;
            maxID = id;
            startTimeRecorded = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nextState">Next Play State</param>
        public CutsceneScreen(Play nextState)
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
            this.nextState = nextState;
            startTimeRecorded = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nextState">Next Play State</param>
        /// <param name="id">cutscene id</param>
        public CutsceneScreen(Play nextState, int id)
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
            this.nextState = nextState;
            this.id = id;
            currentID = id;
            minID = id;
            maxID = id;
            startTimeRecorded = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nextState">Next Play State</param>
        /// <param name="minID">first id</param>
        /// <param name="maxID">last id</param>
        public CutsceneScreen(Play nextState, int minID, int maxID)
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
            this.nextState = nextState;
            currentID = minID;
            this.minID = minID;
            this.maxID = maxID;
            startTimeRecorded = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nextState">Next Play State</param>
        /// <param name="cutscenes">min and max cutscene id</param>
        public CutsceneScreen(Play nextState, Point cutscenes)
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
            this.nextState = nextState;
            minID = cutscenes.X;
            maxID = cutscenes.Y;
            currentID = minID;
            startTimeRecorded = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nextState">Next Play State</param>
        /// <param name="cutscenes">min and max cutscene id</param>
        /// <param name="musicAsset">name of the music asset</param>
        public CutsceneScreen(Play nextState, Point cutscenes, SongEnum musicAsset)
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
            this.nextState = nextState;
            minID = cutscenes.X;
            maxID = cutscenes.Y;
            currentID = minID;
            this.musicAsset = musicAsset;
            // Music starts here, when the screen is built, not in LoadContent. When the range
            // begins at scene 0, the song is paused straight away and the intro cue from the sound
            // bank plays instead.
            SongManager.PlaySong(musicAsset);
            if (minID == 0)
            {
                SongManager.TogglePause();
            }
            startTimeRecorded = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nextState">Next Play State</param>
        /// <param name="minID">first id</param>
        /// <param name="maxID">last id</param>
        /// <param name="allowSkip">whether to allow skipping</param>
        public CutsceneScreen(Play nextState, int minID, int maxID, bool allowSkip)
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
            this.nextState = nextState;
            currentID = minID;
            this.minID = minID;
            this.maxID = maxID;
            this.allowSkip = allowSkip;
            startTimeRecorded = false;
        }

        private void Init(GameTime gameTime)
        {
            cutSceneSystem.SetOffsetTime((float)gameTime.TotalGameTime.TotalSeconds);
            cutSceneSystem.SetCurrentScene(currentID);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            spriteBatch = ScreenManager.SpriteBatch;
            // Resetting the elapsed time lets the game skip catching up on the frames spent
            // loading content.
            Thread.Sleep(1);
            ScreenManager.Game.ResetElapsedTime();
            font = Fonts.BigFont;
            //Cutscene Manager
            cutSceneSystem._displayEventGroups = content.Load<List<DisplayEventGroup>>("CutSceneData");
            cutSceneSystem.debugFont = font;
            timeRemaining = TimeSpan.FromSeconds(10);
            // Scenes 0 and 10 each need their own sound bank. It must be loaded before Update asks
            // for the "Play_Intro" or "Huggie_Forest_Desert" cues.
            if (currentID == 0)
            {
                AudioManager.Initialize("Content\\Audio\\Intro\\Intro.xgs",
                                                   "Content\\Audio\\Intro\\Intro.xwb",
                                                   "Content\\Audio\\Intro\\Intro.xsb");
            }
            if (currentID == 10)
            {
                AudioManager.Initialize("Content\\Audio\\Huggie\\Huggie.xgs",
                                                   "Content\\Audio\\Huggie\\Huggie.xwb",
                                                   "Content\\Audio\\Huggie\\Huggie.xsb");
                // Only the sequence that starts at scene 10 switches playback to intro mode.
                SongManager.SetPlaybackMode(PlaybackMode.Intro);
            }
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        /// <summary>
        /// Advances the cutscenes and moves on to the next state once the
        /// last cutscene has finished.
        /// </summary>
        /// <param name="gameTime">An object with the complete game timing information.</param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)

        {

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (!startTimeRecorded)
            {
                // The intro cue starts only when the current scene is 0. HandleInput stops myCue
                // whenever minID is 0, so it relies on this cue having been created.
                if (currentID == 0)
                {
                    myCue = AudioManager.GetCue("Play_Intro");
                    myCue.Play();
                }
                startTimeRecorded = true;
                // Starts the first scene's timer at the current game time, so scene time counts
                // from the first frame rather than from game start.
                Init(gameTime);
            }
            if (IsActive)
            {
                float totalGameTime = (float)gameTime.TotalGameTime.TotalSeconds;
                // Once the ID has moved past the last scene, NextState is called on every active
                // frame until this screen gives up focus, or for Play.Cutscene until the scenes
                // start again.
                if (currentID > maxID)
                {
                    NextState();
                }
                else
                {
                    PlayHuggyCutscene();

                    // When lastID matches the current scene, that scene restarts from its
                    // beginning and the marker goes back to -1.
                    if (lastID == currentID)
                    {
                        lastID = -1;
                        cutSceneSystem.SetOffsetTime(totalGameTime);
                        cutSceneSystem.SetCurrentScene(currentID);
                    }
                    else if (!cutSceneSystem.IsSceneStillRunning(totalGameTime))
                    {
                        currentID++;
                        // Increments past maxID are deliberately left unscheduled; the next frame
                        // sees currentID > maxID and moves on.
                        if (currentID <= maxID)
                        {
                            cutSceneSystem.SetOffsetTime(totalGameTime);
                            cutSceneSystem.SetCurrentScene(currentID);
                        }
                    }
                }

                // Runs every active frame, during playback and hand-over alike.
                InputManager.ResetMousePosition();
            }
        }

        private void PlayHuggyCutscene()
        {
            // Scene 11 pauses the music, toggling it back from the pause made for scene 10's
            // sequence, and plays the forest/desert cue.
            if (currentID == 11 && !playCue)
            {
                SongManager.TogglePause();
                myCue = AudioManager.GetCue("Huggie_Forest_Desert");
                myCue.Play();
                playCue = true;
            }
        }

        /// <summary>
        /// Start Game
        /// </summary>
        void LoadLevel()
        {
            // The level is chosen by id, which only the single-id constructors set; otherwise it
            // is 0.
            LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new LevelScreen(id));
        }

        /// <summary>
        /// go to the next state
        /// </summary>
        void NextState()
        {
            switch (nextState)
            {
                case Play.Level:
                    LoadLevel();
                    return;
                case Play.Cutscene:
                    // Play.Cutscene takes this same screen instance off the manager and adds it
                    // again rather than creating a new one, and plays its scenes once more from
                    // minID.
                    ScreenManager.RemoveScreen(this);
                    currentID = minID;
                    startTimeRecorded = false;
                    ScreenManager.AddScreen(this, ControllingPlayer);
                    return;
                case Play.Map:
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer, Session.Instance);
                    break;
                case Play.Menu:
                    // The false flag and the lone BackgroundScreen go straight back to the menu
                    // background, with no loading indicator.
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new GameScreen[] { new BackgroundScreen(true) });
                    break;
                case Play.End:
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new CreditsScreen() });
                    break;
                case Play.Shop:
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new StoreScreen());
                    break;
            }
        }

        /// <summary>
        /// Responds to user input, skipping the cutscenes when requested.
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputManager input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Requires a controlling player; Value throws if none has been assigned.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            if (allowSkip && input.IsActionTriggered(Actions.SkipCutscene, playerIndex))
            {
                // A cue exists only after scene 0 or scene 11 has started; scene 11's starts on the
                // Update after the ID reaches 11. It has to be stopped before leaving, or the audio
                // carries on over the next screen.
                if(currentID == 11 && playCue)
                {
                    myCue.Stop(AudioStopOptions.Immediate);
                }

                if(minID == 0)
                {
                    myCue.Stop(AudioStopOptions.Immediate);
                }
                // Skipping uses the same hand-over as a normal finish, whatever scene is currently
                // playing.
                NextState();
            }
        }

        /// <summary>
        /// Draws the current cutscene.
        /// </summary>
        /// <param name="gameTime">An object with the complete game timing information.</param>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);
            spriteBatch.Begin();

            // The scene system picks the frame from absolute game time, measured against the
            // offset set when each scene began.
            cutSceneSystem.Draw(Content, spriteBatch, (float)gameTime.TotalGameTime.TotalSeconds, true);
            spriteBatch.End();

            if (allowSkip)
                DrawButton(Buttons.A, Position.BottomRight, "Skip");

            // Fades to black as TransitionAlpha drops, covering both the transition on and the
            // transition off.
            if (TransitionPosition > 0)
            {
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }
        }

    }
}
