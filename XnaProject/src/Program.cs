using System;
using System.Runtime.CompilerServices;

using System.Collections.Generic;
using System.Xml.Serialization;

using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EasyStorage;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// This is the main class for the game.
    /// </summary>
    public class XnaProjectGame : Game
    {
        /// <summary>
        /// Static so other code can reach this awards component without a reference to the game.
        /// </summary>
        public static AwardsComponent AwardsComponent;                                                            // adds an awards manager we need the screenmanager to access

        GraphicsDeviceManager graphics;
        ScreenManager screenManager;                                                                            // this manages the screen ( loading screens, update & draw previously held in the game class

        public XnaProjectGame()
        {
            Content.RootDirectory = "Content";

            // A graphics device manager is required as a service in order to use EasyStorage
            graphics = new GraphicsDeviceManager(this);
            // Requests a 1280x720 back buffer.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // GamerServicesComponent allows us to show the Guide
            GamerServicesComponent gamer = new GamerServicesComponent(this);
            Components.Add(gamer);

            // Must run before the save device is attached, because that line stores the device on
            // Session.Instance, which is created here.
            GeneratePlayerData();

            // Create and attach a SaveDevice
            PlayerSaveDevice saveDevice = new PlayerSaveDevice("Cavemen VS Aliens", PlayerIndex.One);

            // The assignment both stores the device on the session and registers it as a game
            // component.
            Components.Add(Session.Instance.SaveDevice = saveDevice);

        }

        protected override void Initialize()
        {
            // These managers are set up before the screen manager and the first loading screen so
            // they are ready before any screen loads.
            SongManager.Initialise();
            AssetManager.Initialize(Content);
            Fonts.LoadContent(Content);

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            LoadingScreen.Load(screenManager, false, null, new SplashScreen());     // creates a new screen, loads it and then adds it to the screenmanager
            
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            Fonts.UnloadContent();

            AssetManager.UnloadContent();

            base.UnloadContent();
        }

        /// <summary>
        /// Replaces Session.Data as a whole. The as cast leaves it null if the document does not
        /// deserialize to PlayerData, and malformed XML makes Deserialize throw.
        /// </summary>
        public static void Load(StreamReader reader)
        {
            XmlSerializer xmlSerializer;                                                             // serializer to be used

            xmlSerializer = new XmlSerializer(typeof(PlayerData));                                  // creates a new serializer

            // Reads from the reader's BaseStream directly, bypassing the reader's own buffer.
            Session.Data = xmlSerializer.Deserialize(reader.BaseStream) as PlayerData;
        }

        public static void Save(StreamWriter writer)
        {
            XmlSerializer xmlSerializer;                                                            // serializer to be used

            // Copies each award's live Progress into AwardProgress so the file holds current
            // values. Awards.Awards must have at least AwardProgress.Count entries.
            for (int i = 0; i < Session.Data.AwardProgress.Count; ++i)
            {
                Session.Data.AwardProgress[i] = Session.Data.Awards.Awards[i].Progress;
            }

            xmlSerializer = new XmlSerializer(typeof(PlayerData));                                  // creates a new serializer

            // Serializes the player data and saves it in the stream as an xml file
            xmlSerializer.Serialize(writer.BaseStream, Session.Data);
        }

        /// <summary>
        /// Runs only when no session exists yet; an existing session and its data are left
        /// untouched.
        /// </summary>
        void GeneratePlayerData()
        {
            if (Session.Instance == null)
            {
                Session.Instance = new Session();

                Session.Data = new PlayerData();
                Session.Data.CurrentStage = World.Valley;

                // Two AwardsComponents are created: one held by the player data, one in the static
                // field. Both are added as game components.
                Components.Add(Session.Data.Awards = new AwardsComponent(this));                      // creates a component that keeps track of all the players data

                Components.Add(AwardsComponent = new AwardsComponent(this));

                // Add 12 award progress entries
                for (int i = 0; i != 12; i++)
                {
                    Session.Data.AwardProgress.Add(0);
                }

                // Fills the level list from Xml/Levels with every level starting from (false, 0,
                // 0). Each name gets the prefix, e.g. "Level1" becomes "XmlLevels/Level1".
                if (Session.Data.AccessedMap == false)
                {
                    string prefix = "XmlLevels/";

                    List<string> levelNames = Content.Load<List<string>>("Xml/Levels");

                    for (int i = 0; i < levelNames.Count; ++i)
                    {
                        string fullName = prefix + levelNames[i];

                        Session.Data.Level.Add(new LevelStatistics(false, 0, 0, fullName));
                    }
                }
            }
        }
        protected override void Update(GameTime gameTime)
        {
            // The real updating happens inside the screen manager component.
            base.Update(gameTime);

            SongManager.Update(gameTime);
            AudioManager.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clears to black every frame before the components draw.
            graphics.GraphicsDevice.Clear(Color.Black);
            // The real drawing happens inside the screen manager component.
            base.Draw(gameTime);
        }
    }

    static class Program
    {
        /// <summary>
        /// The main entry point for the game.
        /// </summary>
        static void Main()
        {
            using (XnaProjectGame game = new XnaProjectGame())
            {
                game.Run();
            }
        }

        public static string version = "VS version";
        public static bool debug = true;
    }
}
