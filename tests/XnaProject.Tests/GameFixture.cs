using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// One running game for the tests that drive its screens: started the way Program.Main starts
    /// it and advanced a frame at a time. Saves go to a temporary folder.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public XnaProjectGame Game { get; private set; }
        public ScreenManager ScreenManager { get; private set; }

        /// <summary>
        /// Whether the splash screen was on the stack while the game started.
        /// </summary>
        public bool SawSplash { get; private set; }

        /// <summary>
        /// The title screen the start ended on.
        /// </summary>
        internal BackgroundScreen Title { get; private set; }

        /// <summary>
        /// The folder the storage stand-in keeps its containers in: XDG_DATA_HOME, set before the
        /// first storage use.
        /// </summary>
        internal static readonly string SaveRoot = Path.Combine(Path.GetTempPath(), "XnaProjectTests-" + Guid.NewGuid().ToString("N"));

        static GameFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
        }

        public GameFixture()
        {
            Game = new XnaProjectGame();
            Game.RunOneFrame();
            ScreenManager = Game.Components.OfType<ScreenManager>().Single();

            for (int frame = 0; frame < 600 && Top<BackgroundScreen>() == null; frame++)
            {
                SawSplash |= ScreenManager.GetScreens().Any(s => s is SplashScreen);
                Game.RunOneFrame();
            }
            Title = Top<BackgroundScreen>();
        }

        public void Dispose()
        {
            Game.Dispose();
            if (Directory.Exists(SaveRoot))
                Directory.Delete(SaveRoot, true);
        }

        public void Tick(int frames)
        {
            for (int i = 0; i < frames; i++)
                Game.RunOneFrame();
        }

        /// <summary>
        /// Runs frames until a screen of type T is on the stack and fully on, and returns it.
        /// </summary>
        public T WaitFor<T>(int maxFrames = 900) where T : GameScreen
        {
            for (int frame = 0; frame < maxFrames; frame++)
            {
                T screen = Top<T>();
                if (screen != null && screen.ScreenState == ScreenState.Active)
                    return screen;
                Game.RunOneFrame();
            }
            throw new InvalidOperationException(typeof(T).Name + " did not appear; the stack is " +
                string.Join(", ", ScreenManager.GetScreens().Select(s => s.GetType().Name)));
        }

        /// <summary>
        /// The topmost screen of type T, or null.
        /// </summary>
        public T Top<T>() where T : GameScreen
        {
            return ScreenManager.GetScreens().OfType<T>().LastOrDefault();
        }

        /// <summary>
        /// Replaces every screen with the given ones, as the game's own fast loads do, with player
        /// one in control.
        /// </summary>
        public void Load(params GameScreen[] screens)
        {
            LoadingScreen.Load(ScreenManager, false, PlayerIndex.One, screens);
        }

        /// <summary>
        /// Gives screen one frame's input in which player one's pad pressed the buttons.
        /// </summary>
        public void Press(GameScreen screen, params Buttons[] buttons)
        {
            Press(screen, PlayerIndex.One, buttons);
        }

        /// <summary>
        /// Gives screen one frame's input in which the given player's pad pressed the buttons.
        /// </summary>
        public void Press(GameScreen screen, PlayerIndex player, params Buttons[] buttons)
        {
            InputManager input = new InputManager();
            input.LastGamePadStates[(int)player] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, new Buttons[0]);
            input.CurrentGamePadStates[(int)player] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            screen.HandleInput(input);
        }

        /// <summary>
        /// Chooses the menu entry with the given text as player one does.
        /// </summary>
        internal void Select(MenuScreen menu, string entryText)
        {
            MenuEntry entry = menu.GetMenuEntry(entryText);
            Assert.NotNull(entry);
            entry.OnSelectEntry(PlayerIndex.One);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
