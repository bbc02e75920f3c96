/*
 * Plays the skirmish and two-player versus modes from lobby to results through the shared game
 * fixture, and checks their parts directly: the stage switches, the star store grid, and how a
 * battle's outcome and results are decided. The constructor turns the trial off and fixes the
 * stage options and zone templates every test relies on. Dispose restores the title screen and the
 * trial, so other test classes find the game as it started. Show replaces the whole screen stack
 * for each test, and Battle and Match expose the battle screens' state and run their outcome check
 * on demand. Continue, RunClock and PointAt do what a player does when waiting on a load, playing
 * out the clock or moving the mouse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The skirmish against the computer and the two-player versus mode: the lobbies, the stage
    /// choice, the star store, the battle's outcome and the results. Both modes are locked in
    /// the trial, so the tests run with the game unlocked.
    /// </summary>
    [Collection("Game")]
    public class VersusTests : IDisposable
    {
        readonly GameFixture game;

        public VersusTests(GameFixture game)
        {
            this.game = game;
            Guide.SimulateTrialMode = false;
            // Reset for every test, because tests change these statics and the battle screens read
            // them, as the two-minute clock test shows.
            VersusOptions.Time = 3;
            VersusOptions.Stars = 10;
            VersusOptions.FileName = "XmlLevels/m01";
            // The lobbies load the zone templates that every battle reads.
            Session.Zones = game.Game.Content.Load<List<ZoneTemplate>>("Xml/Zones");
        }

        /// <summary>
        /// Leaves the game at its title screen, as it started, and in the trial.
        /// </summary>
        public void Dispose()
        {
            // A fresh title screen replaces whatever stack the test left behind.
            Show(new BackgroundScreen());
            Guide.SimulateTrialMode = true;
        }

        #region Jobs

        [Fact]
        public void SkirmishIsPlayedFromTheLobbyToTheResultsAndBack()
        {
            ChooseStorage();
            game.Select(Show(new MainMenuScreen(), new BackgroundScreen()), "Single Player");
            game.Select(game.WaitFor<SinglePlayerMenuScreen>(), "Skirmish");

            // B goes back to the single-player menu below, not to a new main menu on top.
            SingleVersusMenuScreen lobby = game.WaitFor<SingleVersusMenuScreen>();
            game.Press(lobby, Buttons.B);
            Assert.True(lobby.IsExiting);
            game.Select(game.WaitFor<SinglePlayerMenuScreen>(), "Skirmish");
            Assert.Single(game.ScreenManager.GetScreens().OfType<MainMenuScreen>());

            game.Press(game.WaitFor<SingleVersusMenuScreen>(), Buttons.Start);
            VersusStageMenuScreen stage = game.WaitFor<VersusStageMenuScreen>();
            // Two left-shoulder presses on the time row take the clock from 3 minutes to 1, which
            // keeps the later RunClock loop short.
            PointAt(stage, TimeRow);
            game.Press(stage, Buttons.LeftShoulder);
            game.Press(stage, Buttons.LeftShoulder);
            game.Tick(1);
            Assert.Equal(1, VersusOptions.Time);

            game.Press(stage, Buttons.Start);
            // The computer is ready at once; Start waits only for player one's X.
            VersusStoreScreen store = game.WaitFor<VersusStoreScreen>();
            game.Press(store, Buttons.Start);
            Assert.False(store.IsExiting);
            game.Press(store, Buttons.X);
            game.Press(store, Buttons.Start);

            SkirmishAIScreen battle = Continue<SkirmishAIScreen>();
            game.Press(battle, Buttons.A);
            SkirmishResultsScreen results = RunClock(battle);
            // The outcome of a battle nobody plays is not fixed here, so the test only requires
            // both texts to be filled in.
            Assert.NotEqual("", Peek.Field<string>(results, "result"));
            Assert.NotEqual("", Peek.Field<string>(results, "menuTitle"));

            // A shows every row first, then B leaves the results for the lobby the battle started
            // from.
            game.Press(results, Buttons.A);
            game.Press(results, Buttons.B);
            game.WaitFor<SingleVersusMenuScreen>();
            // The main menu is still further down the stack.
            Assert.NotNull(game.Top<MainMenuScreen>());
        }

        [Fact]
        public void TwoPlayersJoinReadyUpAndPlayAVersusMatch()
        {
            ChooseStorage();
            game.Select(Show(new MainMenuScreen(), new BackgroundScreen()), "Multiplayer");
            VersusPlayerMenuScreen lobby = game.WaitFor<VersusPlayerMenuScreen>();

            // B goes back to the main menu below, not to a new one on top.
            game.Press(lobby, Buttons.B);
            Assert.True(lobby.IsExiting);
            game.Select(game.WaitFor<MainMenuScreen>(), "Multiplayer");
            Assert.Single(game.ScreenManager.GetScreens().OfType<MainMenuScreen>());
            lobby = game.WaitFor<VersusPlayerMenuScreen>();

            // Nobody has joined yet, so Start stays on the lobby.
            game.Press(lobby, Buttons.Start);
            Assert.Null(game.Top<VersusStageMenuScreen>());

            // Pad two joins with A, after which the same Start moves on to the stage screen.
            game.Press(lobby, PlayerIndex.Two, Buttons.A);
            game.Press(lobby, Buttons.Start);
            VersusStageMenuScreen stage = game.WaitFor<VersusStageMenuScreen>();
            game.Press(stage, Buttons.Start);

            VersusStoreScreen store = game.WaitFor<VersusStoreScreen>();
            // Each player marks themselves ready with X on their own pad before Start.
            game.Press(store, Buttons.X);
            game.Press(store, PlayerIndex.Two, Buttons.X);
            game.Press(store, Buttons.Start);

            SkirmishHumanScreen match = Continue<SkirmishHumanScreen>();
            // The second pad is index 1, and the match gives that index to player two's commander.
            Assert.Equal(1, Peek.Field<Commander>(match, "p2").ControllingPlayer);
            game.Press(match, Buttons.A);
            SkirmishResultsScreen results = RunClock(match);

            game.Press(results, Buttons.A);
            game.Press(results, Buttons.B);
            game.WaitFor<VersusPlayerMenuScreen>();
        }

        [Fact]
        public void StoreSpendsStarsOnTheArmyTheBattleIsFoughtWith()
        {
            game.Press(Show(new SingleVersusMenuScreen()), Buttons.Start);
            game.Press(game.WaitFor<VersusStageMenuScreen>(), Buttons.Start);
            VersusStoreScreen store = game.WaitFor<VersusStoreScreen>();
            GridScreen cavemen = Peek.Field<GridScreen>(store, "storeCave");

            // The first grid item: two A presses spend two of the ten stars and raise soldier
            // health to 2.
            PointAt(store, cavemen.GetPosition(0, 0));
            game.Press(store, Buttons.A);
            game.Press(store, Buttons.A);
            Assert.Equal(8, cavemen.Stars);
            Assert.Equal(2, cavemen.Army.Soldier.Health);

            game.Press(store, Buttons.X);
            game.Press(store, Buttons.Start);
            SkirmishAIScreen battle = Continue<SkirmishAIScreen>();
            // The battle fights with the same ArmyData object the grid filled, not an equal one.
            Assert.Same(cavemen.Army, Peek.Field<ArmyData>(battle, "p1Army"));
        }

        [Fact]
        public void ResultsRevealThenPlayTheSameBattleAgain()
        {
            // An empty computer side ends the battle at once, so the results show without running
            // the clock.
            Battle battle = LoadBattle(new ArmyData());
            battle.Computer.Soldiers.Clear();
            battle.Decide(false);
            SkirmishResultsScreen results = game.Top<SkirmishResultsScreen>();

            // For the first five seconds B does nothing and A only shows every row.
            game.Press(results, Buttons.B);
            game.Press(results, Buttons.A);
            Assert.False(results.IsExiting);

            // The second A plays the same battle again: the same screen object goes back to its
            // intro with all eight computer soldiers restored.
            game.Press(results, Buttons.A);
            Assert.Same(battle, Continue<SkirmishAIScreen>());
            Assert.Equal(GameState.Intro, battle.State);
            Assert.Equal(8, battle.Computer.Soldiers.Count);
        }

        [Fact]
        public void SkirmishPauseResumesAndReturnsToTheLobby()
        {
            ChooseStorage();
            Battle battle = LoadBattle(new ArmyData());
            game.Press(battle, Buttons.Start);
            SkirmishPauseScreen pause = game.Top<SkirmishPauseScreen>();
            game.Select(pause, "Resume Game");
            // Resume closes this pause screen, and the next Start opens a new one, which must not
            // be exiting.
            Assert.True(pause.IsExiting);

            game.Press(battle, Buttons.Start);
            pause = game.Top<SkirmishPauseScreen>();
            Assert.False(pause.IsExiting);
            game.Select(pause, "Controls");
            game.Press(game.Top<ControlsScreen>(), Buttons.Back);
            Assert.Null(game.Top<ControlsScreen>());

            game.Select(pause, "Return to Menu");
            // Confirming with A leaves the battle for the skirmish lobby.
            game.Press(game.Top<ExitBoxScreen>(), Buttons.A);
            game.WaitFor<SingleVersusMenuScreen>();
        }

        #endregion

        #region Stage options

        [Fact]
        public void StageSwitchesSetTimeStarsAndArenaWithinTheirEnds()
        {
            // These are emptied first, so the values seen after one tick come from the stage
            // screen itself.
            VersusOptions.Time = 0;
            VersusOptions.Stars = 0;
            VersusOptions.FileName = "";
            VersusStageMenuScreen stage = Show(new VersusStageMenuScreen(false), new SingleVersusMenuScreen());
            game.Tick(1);
            Assert.Equal(3, VersusOptions.Time);
            Assert.Equal(10, VersusOptions.Stars);
            Assert.Equal("XmlLevels/m01", VersusOptions.FileName);

            PointAt(stage, TimeRow);
            // Four presses up from 3 stop at 5, the top of the time switch. Three presses down
            // from 10 stop at 0, the bottom of the stars switch.
            for (int i = 0; i < 4; i++)
                game.Press(stage, Buttons.RightShoulder);
            PointAt(stage, StarsRow);
            for (int i = 0; i < 3; i++)
                game.Press(stage, Buttons.LeftShoulder);
            game.Tick(1);
            Assert.Equal(5, VersusOptions.Time);
            Assert.Equal(0, VersusOptions.Stars);
            // A with the pointer 150 pixels right of the stars row changes stars from 0 to 5.
            PointAt(stage, StarsRow + new Vector2(150, 0));
            game.Press(stage, Buttons.A);
            game.Tick(1);
            Assert.Equal(5, VersusOptions.Stars);

            PointAt(stage, ArenaRow);
            // One step right moves the arena from m01 to m02.
            game.Press(stage, Buttons.RightShoulder);
            game.Tick(1);
            Assert.Equal("XmlLevels/m02", VersusOptions.FileName);

            // Random picked its arena when the screen loaded and keeps it.
            for (int i = 0; i < 4; i++)
                game.Press(stage, Buttons.RightShoulder);
            game.Tick(1);
            string random = VersusOptions.FileName;
            Assert.Matches("^XmlLevels/m0[1-4]$", random);
            // Ten more frames must not pick a different arena.
            game.Tick(10);
            Assert.Equal(random, VersusOptions.FileName);

            game.Press(stage, Buttons.Back);
            Assert.True(stage.IsExiting);
        }

        [Fact]
        public void SwitchBuiltWithoutOptionsTakesThemLaterAndSwitchesWhereItWasMoved()
        {
            // Built with no options; the list is assigned afterwards, and the switch is moved down
            // 100 from y 300 to 400, where the cursor sits.
            OptionSwitch option = new OptionSwitch(game.Game.Content, 0, new Vector2(640, 300));
            option.Options = new List<string> { "One", "Two" };
            option.SetPositionOffset(100);

            InputManager input = new InputManager();
            input.LastGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, new Buttons[0]);
            // Right shoulder is up on the last frame and down on this one, so it counts as a fresh
            // press and steps from the first option to the second.
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.RightShoulder);
            option.HandleInput(input, new Cursor(game.Game.Content, new Vector2(640, 400)));
            Assert.Equal("Two", option.CurrentOption);
        }

        #endregion

        #region Star store

        [Fact]
        public void GridBuysALevelForAStarUpToTheLimitAndRefundsOne()
        {
            // The grid starts with 4 stars, the count the refunds below bring it back to.
            GridScreen grid = new GridScreen(3, 5, new Point(180, 250), new Point(20, 15), 4, 0, Vector2.Zero, "Xml/StoreCavemen");
            grid.LoadContent(game.Game.Content);
            // The second item, "Reinforcements Speed Upgrade", has a limit of 3 and a price of 80.
            Cursor cursor = new Cursor(game.Game.Content, grid.GetPosition(1, 0));

            // Each A buys one level for a star until the limit of 3: speed ends at 3, stars at 4 -
            // 3 = 1, and the fourth press buys nothing.
            for (int i = 0; i < 4; i++)
                PressOn(grid, cursor, Buttons.A);
            Assert.Equal(3, grid.Army.Ship[0].Speed);
            Assert.Equal(1, grid.Stars);

            // Four B presses refund the three levels, back to speed 0 and 4 stars; the fourth has
            // nothing to refund.
            for (int i = 0; i < 4; i++)
                PressOn(grid, cursor, Buttons.B);
            Assert.Equal(0, grid.Army.Ship[0].Speed);
            Assert.Equal(4, grid.Stars);

            grid.Stars = 0;
            // With no stars left, A buys nothing and the count stays at 0.
            PressOn(grid, cursor, Buttons.A);
            Assert.Equal(0, grid.Army.Ship[0].Speed);
            Assert.Equal(0, grid.Stars);
        }

        [Fact]
        public void StartNeedsBothSidesReadyAndAReadyGridIsFrozen()
        {
            // Pad two joins, so the store needs both sides ready before Start.
            VersusPlayerMenuScreen lobby = Show(new VersusPlayerMenuScreen());
            game.Press(lobby, PlayerIndex.Two, Buttons.A);
            game.Press(lobby, Buttons.Start);
            game.Press(game.WaitFor<VersusStageMenuScreen>(), Buttons.Start);
            VersusStoreScreen store = game.WaitFor<VersusStoreScreen>();
            GridScreen cavemen = Peek.Field<GridScreen>(store, "storeCave");

            // Player one is marked ready first, so A on the grid buys nothing and the ten stars
            // stay.
            game.Press(store, Buttons.X);
            PointAt(store, cavemen.GetPosition(0, 0));
            game.Press(store, Buttons.A);
            Assert.Equal(10, cavemen.Stars);
            // Start with only one side ready leaves the store open.
            game.Press(store, Buttons.Start);
            Assert.False(store.IsExiting);

            // X takes the mark back, and a grid that is not ready buys again.
            game.Press(store, Buttons.X);
            game.Press(store, Buttons.A);
            Assert.Equal(9, cavemen.Stars);

            // Now pad two is ready and player one is not, so Start still does nothing until player
            // one's X readies both.
            game.Press(store, PlayerIndex.Two, Buttons.X);
            game.Press(store, Buttons.Start);
            Assert.False(store.IsExiting);

            game.Press(store, Buttons.X);
            game.Press(store, Buttons.Start);
            Continue<SkirmishHumanScreen>();
        }

        #endregion

        #region Outcome and scoring

        [Fact]
        public void ComputerFightsWithThePlayersArmyTwoSoldiersAZone()
        {
            // A battle with a plain army gives each side's base maximum health for comparison.
            Battle plain = LoadBattle(new ArmyData());
            int caveman = plain.Player.Soldiers[0].MaxHealth;
            int alien = plain.Computer.Soldiers[0].MaxHealth;

            ArmyData army = new ArmyData();
            // Three levels of soldier health. The computer's soldiers must gain the same extra
            // health as the player's, so the two differences are equal.
            army.Soldier.Health = 3;
            VersusOptions.Time = 2;
            Battle battle = LoadBattle(army);

            // Eight soldiers a side: two for each of the arena's four zones.
            Assert.Equal(8, battle.Player.StartingSoldierCount);
            Assert.Equal(8, battle.Computer.StartingSoldierCount);
            Assert.True(battle.Player.Soldiers[0].MaxHealth > caveman);
            Assert.Equal(battle.Player.Soldiers[0].MaxHealth - caveman, battle.Computer.Soldiers[0].MaxHealth - alien);
            Assert.Equal(TimeSpan.FromMinutes(2), battle.TimeRemaining);
        }

        [Fact]
        public void WipeOutAndFullControlEndTheSkirmishAndTheLaterCheckWins()
        {
            Battle battle = LoadBattle(new ArmyData());

            battle.Player.Soldiers.Clear();
            battle.Decide(false);
            Assert.Equal(GameState.P2Won, battle.State);
            Assert.Equal("The Aliens Have Defeated All Cavemen!", Result());

            // Both sides empty at the same check is a tie.
            battle.Computer.Soldiers.Clear();
            battle.Decide(false);
            Assert.Equal(GameState.Tie, battle.State);
            Assert.Equal("Tie!", Result());

            battle = LoadBattle(new ArmyData());
            battle.Computer.Soldiers.Clear();
            // The computer is empty but the aliens hold every zone. The full-control check comes
            // later, so its result is the one that stands.
            foreach (Zone zone in battle.Level.Zones)
                zone.HasControl[1] = true;
            battle.Decide(false);
            Assert.Equal(GameState.P2Won, battle.State);
            Assert.Equal("The Aliens Have Full Zone Control", Result());
            Assert.Equal("The Aliens Win!", Peek.Field<string>(game.Top<SkirmishResultsScreen>(), "menuTitle"));

            // With nothing decided and time left the battle goes on.
            battle = LoadBattle(new ArmyData());
            battle.Decide(false);
            Assert.Equal(GameState.Play, battle.State);
            Assert.Null(game.Top<SkirmishResultsScreen>());
        }

        [Fact]
        public void AtTimeOutZonePointsDecideThenSoldiersThenItIsATie()
        {
            Battle battle = LoadBattle(new ArmyData());

            // Cavemen have 60 zone points and aliens 40, so at time out the cavemen have more
            // control.
            battle.Level.Zones[0].ScorePoints[0] = 60;
            battle.Level.Zones[1].ScorePoints[1] = 40;
            battle.Decide(true);
            Assert.Equal(GameState.P1Won, battle.State);
            Assert.Equal("The Cavemen Have More Control", Result());
            Assert.Equal("The Cavemen Win!", Peek.Field<string>(game.Top<SkirmishResultsScreen>(), "menuTitle"));
            Assert.True(Peek.Field<bool>(game.Top<SkirmishResultsScreen>(), "cavemenWon"));

            // Points are now level at 60 each, and one alien fewer decides it on soldiers.
            battle.Level.Zones[1].ScorePoints[1] = 60;
            battle.Computer.Soldiers.RemoveAt(0);
            battle.Decide(true);
            Assert.Equal(GameState.P1Won, battle.State);
            Assert.Equal("There Are More Cavemen Left Standing", Result());

            // A later ending of the same battle shows its own headline, not the last one's.
            battle.Player.Soldiers.RemoveAt(0);
            // Soldiers are level as well, so nothing separates the sides.
            battle.Decide(true);
            Assert.Equal(GameState.Tie, battle.State);
            Assert.Equal("Same soldier count and same zone percentage captured!", Result());
            Assert.Equal("Looks like no one won", Peek.Field<string>(game.Top<SkirmishResultsScreen>(), "menuTitle"));
            Assert.False(Peek.Field<bool>(game.Top<SkirmishResultsScreen>(), "cavemenWon"));
        }

        [Fact]
        public void ResultsCountKillsFromTheStartAndZonePointsOutOfAHundredAZone()
        {
            Battle battle = LoadBattle(new ArmyData());
            // Three aliens and one caveman are removed, and the kills are counted against the
            // eight each side started with.
            battle.Computer.Soldiers.RemoveRange(0, 3);
            battle.Player.Soldiers.RemoveAt(0);
            // Cavemen hold 100 + 50 = 150 points and aliens 100, out of 100 for each of the four
            // zones: 150 / 400 = 37.5% and 100 / 400 = 25%.
            battle.Level.Zones[0].ScorePoints[0] = 100;
            battle.Level.Zones[1].ScorePoints[0] = 50;
            battle.Level.Zones[2].ScorePoints[1] = 100;
            battle.Decide(true);

            Assert.Equal(3, battle.Player.EnemiesDefeated);
            Assert.Equal(1, battle.Computer.EnemiesDefeated);
            SkirmishResultsScreen results = game.Top<SkirmishResultsScreen>();
            Assert.Equal(new[] { 3, 1 }, Peek.Field<int[]>(results, "enemiesDefeated"));
            Assert.Equal(new[] { 37.5f, 25f }, Peek.Field<float[]>(results, "zonePercent"));
        }

        [Fact]
        public void VersusMatchNamesTheWinnerOrADraw()
        {
            Match match = LoadMatch();
            // Player two's soldiers are cleared, so player one, the cavemen, wins.
            Peek.Field<Commander>(match, "p2").Soldiers.Clear();
            match.Decide(false);
            Assert.Equal("The Cavemen Have Defeated All Aliens!", Result());
            Assert.Equal("The Cavemen Win!", Peek.Field<string>(game.Top<SkirmishResultsScreen>(), "menuTitle"));

            match = LoadMatch();
            // A fresh match is level on soldiers and points, so time out is a draw, and the versus
            // title reads DRAW rather than the skirmish's tie title.
            match.Decide(true);
            Assert.Equal("Same soldier count and same zone percentage captured!", Result());
            Assert.Equal("DRAW", Peek.Field<string>(game.Top<SkirmishResultsScreen>(), "menuTitle"));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Pointer spots for the stage menu's arena, time and stars rows, fifty pixels apart.
        /// </summary>
        static readonly Vector2 ArenaRow = new Vector2(640, 470);
        static readonly Vector2 TimeRow = new Vector2(640, 520);
        static readonly Vector2 StarsRow = new Vector2(640, 570);

        /// <summary>
        /// The skirmish against the computer on the beach arena, with its battle state open to
        /// the tests.
        /// </summary>
        class Battle : SkirmishAIScreen
        {
            public Battle(ArmyData army)
                : base("XmlLevels/m01", army)
            {
            }

            /// <summary>
            /// Read-only views of the inherited battle state, for the assertions.
            /// </summary>
            public Level Level { get { return level; } }
            public Commander Player { get { return player; } }
            public CommanderAI Computer { get { return enemy; } }
            public GameState State { get { return gameState; } }

            /// <summary>
            /// Counts the soldiers and checks the outcome as a battle frame does, with the clock
            /// run out when timeUp.
            /// </summary>
            public void Decide(bool timeUp)
            {
                // Set back to Play first, so every Decide reaches a fresh outcome even after an
                // earlier call ended the battle.
                gameState = GameState.Play;
                if (timeUp)
                    timeRemaining = TimeSpan.Zero;
                // Counting comes first, as in a battle frame, so the outcome check sees the
                // current soldier lists.
                CalculateSoldiersRemaining();
                LevelCompleted();
            }
        }

        /// <summary>
        /// The two-player match on the beach arena, with player two on the second pad.
        /// </summary>
        class Match : SkirmishHumanScreen
        {
            /// <summary>
            /// Both sides get plain armies, and the last argument 1 is the second pad's index,
            /// which the versus test expects on p2.
            /// </summary>
            public Match()
                : base("XmlLevels/m01", new ArmyData(), new ArmyData(), 1)
            {
            }

            /// <summary>
            /// The same outcome check as Battle.Decide, on the two-player screen.
            /// </summary>
            public void Decide(bool timeUp)
            {
                gameState = GameState.Play;
                if (timeUp)
                    timeRemaining = TimeSpan.Zero;
                CalculateSoldiersRemaining();
                LevelCompleted();
            }
        }

        Battle LoadBattle(ArmyData army)
        {
            return Show(new Battle(army));
        }

        Match LoadMatch()
        {
            return Show(new Match());
        }

        /// <summary>
        /// Replaces every screen with screen on top of below, and runs frames until screen has
        /// loaded and takes input.
        /// </summary>
        T Show<T>(T screen, params GameScreen[] below) where T : GameScreen
        {
            // The screens below come first and screen comes last, so screen ends up on top.
            List<GameScreen> screens = new List<GameScreen>(below);
            screens.Add(screen);
            game.Load(screens.ToArray());
            // Runs up to 900 frames until screen is in the manager's list; a load that never
            // finishes fails the assertion.
            for (int frame = 0; frame < 900 && !game.ScreenManager.GetScreens().Contains(screen); frame++)
                game.Tick(1);
            Assert.Contains(screen, game.ScreenManager.GetScreens());
            return screen;
        }

        /// <summary>
        /// The title screen's part before the main menu is built: a storage device is chosen.
        /// </summary>
        void ChooseStorage()
        {
            SaveDevice device = Session.Instance.SaveDevice;
            // Only a device without valid storage is prompted, and one Update of the device
            // follows the prompt.
            if (device != null && !device.HasValidStorageDevice)
            {
                device.PromptForDevice();
                device.Update(new GameTime());
            }
        }

        /// <summary>
        /// The completion text of the results screen on top.
        /// </summary>
        string Result()
        {
            return Peek.Field<string>(game.Top<SkirmishResultsScreen>(), "result");
        }

        /// <summary>
        /// Waits until the slow load has put its screens behind the loading screen, then continues
        /// with A as the player does, and returns the loaded screen of type T, now running.
        /// </summary>
        T Continue<T>() where T : GameScreen
        {
            LoadingScreen loading = game.WaitFor<LoadingScreen>();
            // The same wait as the loading screen tests: up to 900 frames for canContinue.
            for (int frame = 0; frame < 900 && !Peek.Field<bool>(loading, "canContinue"); frame++)
                game.Tick(1);
            game.Press(loading, Buttons.A);
            T screen = game.Top<T>();
            Assert.False(screen.IsPaused);
            return screen;
        }

        /// <summary>
        /// Runs the battle a second a frame until its results show.
        /// </summary>
        SkirmishResultsScreen RunClock(LevelScreen battle)
        {
            TimeSpan total = TimeSpan.Zero;
            // At most 600 one-second frames, ten minutes of game time. The total time grows with
            // each frame, so every GameTime handed to the battle is consistent.
            for (int second = 0; second < 600 && game.Top<SkirmishResultsScreen>() == null; second++)
            {
                total += TimeSpan.FromSeconds(1);
                battle.Update(new GameTime(total, TimeSpan.FromSeconds(1)), false, false);
            }
            Assert.NotNull(game.Top<SkirmishResultsScreen>());
            return game.Top<SkirmishResultsScreen>();
        }

        /// <summary>
        /// Puts the menus' shared pointer at position as player one's mouse does: pushed into the
        /// top left corner, then moved by position.
        /// </summary>
        static void PointAt(GameScreen screen, Vector2 position)
        {
            // The first move goes far past the top left, so the pointer ends in the corner
            // wherever it was before. The second move then lands it exactly on position.
            MoveMouse(screen, -4000, -4000);
            MoveMouse(screen, (int)position.X, (int)position.Y);
        }

        static void MoveMouse(GameScreen screen, int x, int y)
        {
            InputManager input = new InputManager();
            input.CurrentMouseState = new MouseState(x, y, 0, ButtonState.Released, ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released);
            screen.HandleInput(input);
        }

        static void PressOn(GridScreen grid, Cursor cursor, Buttons button)
        {
            // The button is up on the last frame and down on this one, so the grid sees a fresh
            // press on every call.
            InputManager input = new InputManager();
            input.LastGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, new Buttons[0]);
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, button);
            grid.HandleInput(input, cursor);
        }

        #endregion
    }
}
