using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The main menu: its entries, the trial lock, hover selection, the idle intro and leaving
    /// the game.
    /// </summary>
    [Collection("Game")]
    public class MainMenuTests
    {
        readonly GameFixture game;

        public MainMenuTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// The menu over its backdrop, as the game loads it once the title is done and the saved
        /// game has been read.
        /// </summary>
        internal static MainMenuScreen OpenMainMenu(GameFixture game)
        {
            Session.Instance.Loaded = true;
            game.Load(new BackgroundScreen(), new MainMenuScreen());
            // The screens that were up leave on the next frame.
            game.Tick(1);
            return game.WaitFor<MainMenuScreen>();
        }

        /// <summary>
        /// Player one's input for one frame in which the mouse moved by move and the buttons were
        /// pressed.
        /// </summary>
        internal static InputManager MouseInput(Vector2 move, params Buttons[] buttons)
        {
            InputManager input = new InputManager();
            input.LastGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, new Buttons[0]);
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            input.CurrentMouseState = new MouseState((int)move.X, (int)move.Y, 0, ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            return input;
        }

        /// <summary>
        /// Moves the menus' cursor onto point and presses the buttons there.
        /// </summary>
        static void PressAt(MenuScreen menu, Vector2 point, params Buttons[] buttons)
        {
            Cursor cursor = Peek.Field<Cursor>(menu, "cursor");
            menu.HandleInput(MouseInput(point - cursor.Position, buttons));
        }

        static Vector2 Middle(MenuEntry entry)
        {
            Rectangle r = entry.BoundingRectangle;
            return new Vector2(r.Center.X, r.Center.Y);
        }

        [Fact]
        public void ReturnToDashboardAsksBeforeLeaving()
        {
            MainMenuScreen menu = OpenMainMenu(game);

            game.Select(menu, "Return To Dashboard");
            ExitBoxScreen box = game.WaitFor<ExitBoxScreen>();
            Assert.Equal("Are you sure you want to exit this game?", Peek.Field<string>(box, "message"));

            // B on the box keeps the game running, back on the menu.
            game.Press(box, Buttons.B);
            game.Tick(30);
            Assert.Null(game.Top<ExitBoxScreen>());
            Assert.True(menu.IsActive);
        }

        [Fact]
        public void LockedEntryIsSelectableOnlyOutsideTheTrial()
        {
            int raised = 0;
            MenuEntry locked = new MenuEntry("Multiplayer", "Battle against a friend", "Buy to unlock");
            MenuEntry open = new MenuEntry("Single Player", "Play alone");
            locked.Selected += (s, e) => raised += 10;
            open.Selected += (s, e) => raised++;

            try
            {
                Assert.True(Guide.IsTrialMode);
                Assert.True(locked.UnAvailable);
                Assert.False(open.UnAvailable);
                locked.OnSelectEntry(PlayerIndex.One);
                open.OnSelectEntry(PlayerIndex.One);
                Assert.Equal(1, raised);

                Guide.SimulateTrialMode = false;
                locked.OnSelectEntry(PlayerIndex.One);
                Assert.Equal(11, raised);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void TrialMenuOffersUnlockWhichAsksToBuyAndTheFullGameDropsIt()
        {
            try
            {
                MainMenuScreen menu = OpenMainMenu(game);
                List<MenuEntry> entries = Peek.Field<List<MenuEntry>>(menu, "menuEntries");
                Assert.Equal(new[] { "Single Player", "Multiplayer", "Help and Options", "Unlock", "Return To Dashboard" },
                             entries.Select(e => e.Text));

                // Multiplayer is locked. Unlock and X ask to buy; a profile that may not buy is
                // told so in a message box, and the menu stays.
                game.Select(menu, "Multiplayer");
                TextWriter console = Console.Out;
                StringWriter messages = new StringWriter();
                Console.SetOut(messages);
                try
                {
                    game.Select(menu, "Unlock");
                    game.Press(menu, Buttons.X);
                }
                finally
                {
                    Console.SetOut(console);
                }
                Assert.Equal(2, messages.ToString().Split("Purchase Game").Length - 1);
                game.Tick(30);
                Assert.True(menu.IsActive);
                Assert.Null(game.Top<VersusPlayerMenuScreen>());

                // Once the game is bought the Unlock entry goes and Multiplayer opens.
                Guide.SimulateTrialMode = false;
                game.Tick(1);
                Assert.Equal(new[] { "Single Player", "Multiplayer", "Help and Options", "Return To Dashboard" },
                             entries.Select(e => e.Text));
                game.Select(menu, "Multiplayer");
                Assert.NotNull(game.Top<VersusPlayerMenuScreen>());
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void EntryUnderTheCursorIsTheOneAPicks()
        {
            MainMenuScreen menu = OpenMainMenu(game);
            MenuEntry help = menu.GetMenuEntry("Help and Options");

            // A with the cursor on no entry does nothing.
            PressAt(menu, new Vector2(100, 600), Buttons.A);
            Assert.Equal(-1, Peek.Field<int>(menu, "selectedEntry"));
            game.Tick(30);
            Assert.True(menu.IsActive);

            PressAt(menu, Middle(help), Buttons.A);
            Assert.Equal(2, Peek.Field<int>(menu, "selectedEntry"));
            Assert.NotNull(game.WaitFor<HelpAndOptionsScreen>());
        }

        [Fact]
        public void IdleMenuPlaysTheIntroOnceAndComesBack()
        {
            MainMenuScreen menu = OpenMainMenu(game);
            TimeSpan limit = TimeSpan.FromSeconds(60);

            // Time under a submenu does not count.
            Peek.Set(menu, "remainingTime", TimeSpan.FromSeconds(0.2));
            game.Select(menu, "Help and Options");
            HelpAndOptionsScreen help = game.WaitFor<HelpAndOptionsScreen>();
            game.Tick(30);
            Assert.Equal(TimeSpan.FromSeconds(0.2), Peek.Field<TimeSpan>(menu, "remainingTime"));
            Assert.Null(game.Top<CutsceneScreen>());

            // Any controller activity on the menu starts the minute again.
            Peek.Set(menu, "remainingTime", TimeSpan.FromSeconds(10));
            game.Press(help, Buttons.B);
            game.Tick(30);
            Assert.True(menu.IsActive);
            game.Press(menu, Buttons.LeftShoulder);
            Assert.Equal(limit, Peek.Field<TimeSpan>(menu, "remainingTime"));

            // When it runs out the intro plays, with the music paused, and then the menu is back.
            Peek.Set(menu, "remainingTime", TimeSpan.FromSeconds(0.1));
            CutsceneScreen intro = game.WaitFor<CutsceneScreen>();
            Assert.Equal(Play.Menu, Peek.Field<Play>(intro, "nextState"));
            Assert.Single(game.ScreenManager.GetScreens().OfType<LoadingScreen>());
            Assert.Null(game.Top<MainMenuScreen>());
            Assert.True(Peek.Static<bool>(typeof(SongManager), "paused"));

            game.Press(intro, Buttons.A);
            MainMenuScreen back = game.WaitFor<MainMenuScreen>();
            Assert.NotSame(menu, back);
            Assert.NotNull(game.Top<BackgroundScreen>());
            Assert.Null(game.Top<CutsceneScreen>());
        }

        [Fact]
        public void IntroThatMayNotBeSkippedPlaysOnPastAAndThenReturnsToTheMenu()
        {
            Session.Instance.Loaded = true;
            game.Load(new CutsceneScreen(Play.Menu, 1, 1, false));
            game.Tick(1);
            CutsceneScreen intro = game.WaitFor<CutsceneScreen>();

            game.Press(intro, Buttons.A);
            Assert.False(intro.IsExiting);
            game.WaitFor<MainMenuScreen>();
        }

        [Fact]
        public void CutsceneThatLeadsToItselfPlaysAgainFromItsFirstScene()
        {
            game.Load(new CutsceneScreen(Play.Cutscene, 6, 6));
            game.Tick(1);
            CutsceneScreen scene = game.WaitFor<CutsceneScreen>();
            for (int frame = 0; frame < 900 && Peek.Field<int>(scene, "currentID") == 6; frame++)
                game.Tick(1);

            game.Tick(2);
            Assert.Same(scene, game.ScreenManager.GetScreens().OfType<CutsceneScreen>().Single());
            Assert.Equal(6, Peek.Field<int>(scene, "currentID"));
            OpenMainMenu(game);
        }
    }
}
