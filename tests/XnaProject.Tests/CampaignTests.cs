/*
 * Drives the single-player campaign through the shared GameFixture and checks the results on the
 * static session data and on the screens' private fields. Each test first calls Campaign, which
 * replaces Session.Instance and Session.Data with a fresh state. It then shows a screen with Show,
 * Map or Through, feeds it button presses through the fixture or PointAt, and asserts on
 * PlayerData or on fields read with Peek. The tests are in the "Game" collection, so xUnit runs
 * them one at a time on one fixture, and static state they leave behind is seen by later tests.
 * The save test restores what it changes in a finally block for that reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using XnaProject.Components;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The single-player campaign: new adventure, the map's stages, the briefing, the results of
    /// a battle, Huggy's Hut and saving progress from the campaign pause menu.
    /// </summary>
    [Collection("Game")]
    public class CampaignTests
    {
        /// <summary>
        /// The fixture shared by every test in the collection: its game, screen manager and content
        /// stay alive from one test to the next.
        /// </summary>
        readonly GameFixture game;

        /// <summary>
        /// xUnit passes the collection's fixture in through this constructor.
        /// </summary>
        public CampaignTests(GameFixture game)
        {
            this.game = game;
        }

        #region Helpers

        /// <summary>
        /// A new session whose data stands at stage with levels 0 to lastWon won, each by
        /// survived cavemen (the tutorial by 3).
        /// </summary>
        PlayerData Campaign(World stage, int accessibleLevel, int lastWon, int survived)
        {
            // the battles take their zones from the list the map loads on its first visit
            if (Session.Zones == null)
                Session.Zones = game.Game.Content.Load<List<ZoneTemplate>>("Xml/Zones");
            // Replaces the static session and data outright, so any screen or marker still holding
            // the old Session.Instance is stale from here on; Zones alone is kept across tests and
            // loaded only once.
            Session.Instance = new Session();
            Session.Data = new PlayerData();
            PlayerData data = Session.Data;
            data.Gamertag = "Player1";
            data.Awards = new AwardsComponent(null);
            // Twelve award slots all at zero; the save test checks that a load brings back exactly
            // twelve.
            for (int i = 0; i < 12; i++)
                data.AwardProgress.Add(0);
            // Twenty levels: indices 0 to lastWon are completed with survived set to 3 for the
            // tutorial and to survived for the rest, later ones have 0, and died is always 0. For
            // example, lastWon 4 and survived 8 give levels 1 to 4 eight survivors each and level
            // 5 none; the file names are two-digit, so index 5 gives "XmlLevels/05". A lastWon of
            // -1 leaves every level unwon.
            for (int i = 0; i < 20; i++)
                data.Level.Add(new LevelStatistics(i <= lastWon, i > lastWon ? 0 : i == 0 ? 3 : survived, 0,
                    "XmlLevels/" + i.ToString("00")));
            // Marks the campaign as started; the intro test clears this again to get a new
            // adventure.
            data.AccessedMap = true;
            data.CurrentStage = stage;
            data.AccessibleLevel = accessibleLevel;
            return data;
        }

        /// <summary>
        /// Replaces every screen with screen and runs frames until it is active.
        /// </summary>
        T Show<T>(T screen) where T : GameScreen
        {
            // Load replaces the screens and one tick lets the new one be added; the loop then
            // waits up to 900 frames for its transition to end.
            game.Load(screen);
            game.Tick(1);
            for (int frame = 0; frame < 900; frame++)
            {
                // Checks both that the screen is active and that the manager still holds it, so a
                // screen that was added and then removed is not returned.
                if (screen.ScreenState == ScreenState.Active && game.ScreenManager.GetScreens().Contains(screen))
                    return screen;
                game.Tick(1);
            }
            // Failing here ends the test at the helper instead of letting later asserts run
            // against a screen that never opened.
            throw new InvalidOperationException(typeof(T).Name + " did not appear");
        }

        Session Map()
        {
            // The session is itself the map screen, so Campaign must run before this or the
            // previous test's session is shown.
            return Show(Session.Instance);
        }

        static Marker MarkerOf(Session map, int id)
        {
            // Markers are indexed by level number, as the tests pair marker 4 with level 4 and
            // marker 18 with level 18.
            return Peek.Field<Marker[]>(map, "markers")[id];
        }

        /// <summary>
        /// Puts the map cursor on a marker and presses A there.
        /// </summary>
        LevelDisplayScreen OpenMarker(Session map, int id)
        {
            // Sets the cursor exactly on the marker's position; Top returns null when A opened no
            // briefing, which the tests assert on.
            Peek.Field<MapCommander>(map, "player").CursorPosition = MarkerOf(map, id).Position;
            game.Press(map, Buttons.A);
            return game.Top<LevelDisplayScreen>();
        }

        /// <summary>
        /// Runs frames, pressing A on each loading screen, until a screen of type T is active.
        /// </summary>
        T Through<T>() where T : GameScreen
        {
            // The loading screen is checked first, so a T that sits under a loading screen is not
            // returned until A has been pressed on it.
            for (int frame = 0; frame < 1500; frame++)
            {
                LoadingScreen loading = game.Top<LoadingScreen>();
                T screen = game.Top<T>();
                if (loading != null)
                    game.Press(loading, Buttons.A);
                else if (screen != null && screen.ScreenState == ScreenState.Active)
                    return screen;
                game.Tick(1);
            }
            throw new InvalidOperationException(typeof(T).Name + " did not appear");
        }

        /// <summary>
        /// Moves the menu pointer onto a point with the mouse, as player one does, and presses
        /// the buttons there.
        /// </summary>
        static void PointAt(GameScreen screen, Point target, params Buttons[] buttons)
        {
            // The first pass gives the screen a mouse reading far outside it, away from every
            // entry, before the reading at the target.
            InputManager corner = new InputManager();
            corner.CurrentMouseState = new MouseState(-5000, -5000, 0, ButtonState.Released, ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released);
            screen.HandleInput(corner);

            InputManager input = new InputManager();
            // The previous pad state holds no buttons and the current one holds the requested
            // ones, so each counts as newly pressed on pad one in this single pass; the mouse
            // buttons stay released, so only the pad's buttons act.
            input.LastGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, new Buttons[0]);
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            input.CurrentMouseState = new MouseState(target.X, target.Y, 0, ButtonState.Released, ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released);
            screen.HandleInput(input);
        }

        void BuyItem(StoreScreen store, int entry)
        {
            // Clicks the centre of the entry's bounding rectangle.
            PointAt(store, store.GetEntry(entry).BoundingRectangle.Center, Buttons.A);
        }

        static int Award(string name)
        {
            // Single throws when no award or more than one has the name.
            return Session.Data.Awards.Awards.Single(a => a.Name == name).Progress;
        }

        static Commander Result(int left, int lost)
        {
            // A result carrying only the soldier counts that the results screen reads.
            Commander player = new Commander();
            player.SoldiersLeft = left;
            player.SoldiersLost = lost;
            return player;
        }

        #endregion

        #region Jobs

        [Fact]
        public void AdventureWithoutProgressPlaysTheIntroThenOpensTheMap()
        {
            // No level won and the map never reached: the menu treats this as a new adventure; the
            // gold of 75 is there to show that starting one clears it.
            PlayerData data = Campaign(World.Start, 0, -1, 0);
            data.AccessedMap = false;
            data.Gold = 75;

            SinglePlayerMenuScreen menu = Show(new SinglePlayerMenuScreen());
            Assert.Null(menu.GetMenuEntry("Continue"));
            game.Select(menu, "Adventure");

            CutsceneScreen intro = Through<CutsceneScreen>();
            // By the time the intro is active the gold is already back to 0.
            Assert.Equal(0, Session.Data.Gold);
            game.Press(intro, Buttons.A);
            Through<Session>();
            Assert.True(Session.Data.AccessedMap);
            Assert.Equal(World.Start, Session.Data.CurrentStage);

            // Once the map has been reached, Continue appears and choosing Adventure again asks
            // for confirmation instead of starting over.
            menu = Show(new SinglePlayerMenuScreen());
            Assert.NotNull(menu.GetMenuEntry("Continue"));
            game.Select(menu, "Adventure");
            Assert.NotNull(game.Top<ExitBoxScreen>());
        }

        [Fact]
        public void BeachBossWinOpensTheForestWhoseBankIsSharedBeforeEntry()
        {
            // Beach with the boss, level 4, won and 8 survivors per level; the loop runs up to 600
            // frames until the stage moves on, then 60 more before the new map screen is awaited.
            PlayerData data = Campaign(World.beach, 4, 4, 8);
            Session map = Map();
            for (int frame = 0; frame < 600 && data.CurrentStage != World.forest; frame++)
                game.Tick(1);
            game.Tick(60);
            map = game.WaitFor<Session>();

            // After the move the forest opens at level 7, all 30 cavemen sit in the bank and no
            // group holds any.
            Assert.Equal(7, data.AccessibleLevel);
            Assert.Equal(30, data.BankedSoldiers);
            Assert.Equal(new[] { 0, 0, 0 }, data.Group);

            // the elder's and the chieftain's lines come first
            for (int line = 0; line < 20; line++)
            {
                game.Press(map, Buttons.A);
                game.Tick(1);
            }

            // Marker 6 cannot be entered while its group is empty.
            LevelDisplayScreen popup = OpenMarker(map, 6);
            Assert.False(popup.CanProceed);
            game.ScreenManager.RemoveScreen(popup);

            // Ten X presses on each of markers 5, 6 and 7 move cavemen from the bank into
            // Group[0], [1] and [2]. From 30: the first two groups take 10 each, leaving 10, and
            // the third takes only 9, so one caveman stays in the bank.
            foreach (int id in new[] { 5, 6, 7 })
            {
                Peek.Field<MapCommander>(map, "player").CursorPosition = MarkerOf(map, id).Position;
                for (int i = 0; i < 10; i++)
                    game.Press(map, Buttons.X);
            }
            game.Press(map, Buttons.B);
            Assert.Equal(new[] { 10, 10, 9 }, data.Group);
            Assert.Equal(1, data.BankedSoldiers);
            Assert.Equal(9, MarkerOf(map, 7).NumSoldiers);

            game.Press(map, Buttons.X);
            // With its group filled, marker 5 can now be entered.
            Assert.True(OpenMarker(map, 5).CanProceed);
        }

        [Fact]
        public void WinningPaysTheRewardAndStartReturnsToTheMap()
        {
            // Level 2 is not yet won; the gold of 40 is there to check the addition.
            PlayerData data = Campaign(World.beach, 3, 1, 5);
            data.Gold = 40;

            SuccessScreen success = Show(new SuccessScreen("Well done", 2, 60, Result(8, 2), Point.Zero, SongEnum.None));
            // 40 plus the reward of 60 gives 100; level 2 records 8 survivors and 2 dead, and the
            // 8 left become the active soldiers.
            Assert.Equal(100, data.Gold);
            Assert.True(data.Level[2].completed);
            Assert.Equal(8, data.Level[2].survived);
            Assert.Equal(2, data.Level[2].died);
            Assert.Equal(8, data.ActiveSoldiers);

            // A then Start leave the results; level 2 has no cutscene, so the map comes back
            // directly.
            game.Press(success, Buttons.A);
            game.Press(success, Buttons.Start);
            game.WaitFor<Session>();
            Assert.Null(game.Top<CutsceneScreen>());
        }

        [Fact]
        public void LosingColinBringsTheEldersLinesBeforeTryAgainReloadsTheLevel()
        {
            Campaign(World.forest, 7, 4, 8);
            // The level is built but not shown; the failure screen keeps it, and Assert.Same below
            // proves Try Again reloads this very instance.
            LevelScreen level = new LevelScreen("XmlLevels/05", 10);
            FailureScreen failure = Show(new FailureScreen(new List<string> { "My only son!", "Why?" },
                "Nooooooo! Colin has died!", Fonts.BigFont, level));

            Speaker elder = Peek.Field<Speaker>(failure, "elder");
            // Two lines are given: after the first A the speaker is active, and after the second
            // it is done.
            game.Press(failure, Buttons.A);
            Assert.True(elder.IsActive);
            game.Press(failure, Buttons.A);
            Assert.False(elder.IsActive);

            game.Select(failure, "Try Again?");
            Assert.Same(level, Through<LevelScreen>());
        }

        [Fact]
        public void HutSellsWithinGoldAndLimitAtADoublingPrice()
        {
            PlayerData data = Campaign(World.beach, 3, 1, 5);
            // Prices 80 then 160 then 320: 250 − 80 = 170, 170 − 160 = 10, and the third purchase
            // at 320 is refused, leaving speed at 2.
            data.Gold = 250;
            StoreScreen store = Show(new StoreScreen(true));

            // entry 1 is Reinforcements Speed: 80, then 160, then 320; its limit is 3
            BuyItem(store, 1);
            Assert.Equal(170, data.Gold);
            BuyItem(store, 1);
            Assert.Equal(10, data.Gold);
            BuyItem(store, 1);
            Assert.Equal(10, data.Gold);
            Assert.Equal(2, data.Army.Ship[0].Speed);
            // After a frame the entry the player cannot afford is coloured red.
            game.Tick(1);
            Assert.Equal(Color.Red, store.GetEntry(1).color);

            // holding the right trigger brings no gold
            InputManager trigger = new InputManager();
            // Right trigger fully held on pad one, with no buttons.
            trigger.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 1, new Buttons[0]);
            store.HandleInput(trigger);
            Assert.Equal(10, data.Gold);

            // the hut draws every frame in the same batch: the device's list of graphics
            // resources does not grow with the frames
            List<WeakReference> resources = Peek.Field<List<WeakReference>>(game.Game.GraphicsDevice, "_resources");
            int resourcesBefore = resources.Count;
            game.Tick(30);
            Assert.True(resources.Count < resourcesBefore + 10);

            // With 1000 gold the third level costs 320, leaving 680; the fourth purchase is
            // refused at the limit of 3, so gold and speed stay there.
            data.Gold = 1000;
            BuyItem(store, 1);
            BuyItem(store, 1);
            Assert.Equal(680, data.Gold);
            Assert.Equal(3, data.Army.Ship[0].Speed);

            // B closes the hut and removes it from the manager.
            game.Press(store, Buttons.B);
            Assert.DoesNotContain(store, game.ScreenManager.GetScreens());
        }

        [Fact]
        public void SavedProgressFromThePauseMenuIsLoadedByTheNextMainMenu()
        {
            // The file the save is expected to write, under the fixture's save root in the folder
            // named for this test's save device.
            string file = Path.Combine(GameFixture.SaveRoot, "PauseMenuSave", "Player1.xml");
            // the tests' frames connect no controller, so nobody signs in; the profile that the
            // title screen signs in on pad one is put in place here
            SignedInGamer[] gamers = (SignedInGamer[])typeof(SignedInGamerCollection)
                .GetField("gamers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Gamer.SignedInGamers);
            SignedInGamer gamerBefore = gamers[0];
            try
            {
                // Distinctive values, each checked again after the load.
                PlayerData data = Campaign(World.forest, 7, 4, 9);
                data.Gold = 321;
                data.Group[1] = 9;
                data.Army.Ship[2].Loading = 3;
                data.Awards.AddAwardProgress("Alien Assassin", "Player1", 17);
                data.Awards.AddAwardProgress("Indestructible", "Player1", 1);
                // With trial mode simulated, as the fixture leaves it, the pause menu has no Save
                // Progress entry.
                Assert.Null(new PauseCampaignScreen().GetMenuEntry("Save Progress"));

                // A save device for pad one, given to the session so the pause menu saves through
                // it.
                PlayerSaveDevice device = new PlayerSaveDevice("PauseMenuSave", PlayerIndex.One);
                Session.Instance.SaveDevice = device;

                Guide.SimulateTrialMode = false;
                // With nobody signed in on pad one, choosing Save Progress writes nothing.
                gamers[0] = null;
                PauseCampaignScreen pause = Show(new PauseCampaignScreen());
                game.Select(pause, "Save Progress");
                Assert.False(File.Exists(file));

                // Creates a gamer for pad one through its non-public constructor.
                gamers[0] = (SignedInGamer)Activator.CreateInstance(typeof(SignedInGamer),
                    BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { PlayerIndex.One }, null);
                // with no storage device chosen the save fails: nothing is said to be saved, and
                // the device is asked for
                game.Select(pause, "Save Progress");
                Assert.Null(game.Top<OneButtonScreen>());
                Assert.False(File.Exists(file));
                // One update of the device after the failed save is what lets the third choice
                // write the file and show the confirmation.
                device.Update(new GameTime());

                game.Select(pause, "Save Progress");
                Assert.NotNull(game.Top<OneButtonScreen>());
                Assert.True(File.Exists(file));

                // the game makes the awards the load attaches when it starts with no session
                if (XnaProjectGame.AwardsComponent == null)
                    XnaProjectGame.AwardsComponent = new AwardsComponent(null);
                // A fresh data object with only the gamertag; constructing the main menu is enough
                // to load the saved file into Session.Data, as the asserts below show.
                Session.Data = new PlayerData();
                Session.Data.Gamertag = "Player1";
                new MainMenuScreen();
                PlayerData loaded = Session.Data;
                Assert.Equal("Player1", loaded.Gamertag);
                Assert.Equal(World.forest, loaded.CurrentStage);
                Assert.True(loaded.AccessedMap);
                Assert.Equal(7, loaded.AccessibleLevel);
                Assert.Equal(321, loaded.Gold);
                Assert.Equal(9, loaded.Group[1]);
                Assert.Equal(3, loaded.Army.Ship[2].Loading);
                Assert.Equal(20, loaded.Level.Count);
                Assert.True(loaded.Level[4].completed);
                Assert.Equal(9, loaded.Level[4].survived);
                Assert.Equal("XmlLevels/04", loaded.Level[4].fileName);
                Assert.Equal(12, loaded.AwardProgress.Count);
                Assert.Equal(17, Award("Alien Assassin"));
                // One step of progress is enough for this award to count as unlocked after the
                // load.
                Assert.True(Session.Data.Awards.Awards.Single(a => a.Name == "Indestructible").IsUnlocked());
                Assert.NotNull(new SinglePlayerMenuScreen().GetMenuEntry("Continue"));

                // awards unlocked again by the load are not announced; the next one to unlock is
                Assert.False(Session.Data.Awards.Display);
                Session.Data.Awards.AddAwardProgress("Lazy Hog", "Player1", 1);
                Assert.True(Session.Data.Awards.Display);
            }
            finally
            {
                // Puts back trial mode and pad one's gamer and deletes the save folder, so later
                // tests start without this save.
                Guide.SimulateTrialMode = true;
                gamers[0] = gamerBefore;
                if (Directory.Exists(Path.GetDirectoryName(file)))
                    Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        [Fact]
        public void OlderSaveScreenSaysSavedOnlyInSaveMode()
        {
            Campaign(World.beach, 3, 1, 5);
            // Load mode shows no message box; only Save mode puts an ExitBoxScreen on top.
            Show(new SaveLoadScreen(SaveLoadScreen.SaveLoadMode.Load));
            Assert.Null(game.Top<ExitBoxScreen>());

            Show(new SaveLoadScreen(SaveLoadScreen.SaveLoadMode.Save));
            Assert.NotNull(game.Top<ExitBoxScreen>());
        }

        #endregion

        #region Map rules

        [Fact]
        public void BossOpensWhenEveryEarlierLevelIsWonAndTakesTheirSurvivors()
        {
            // Levels 0 to 3 are set won and then level 2 is cleared, so the boss stays shut at
            // accessible level 3.
            PlayerData data = Campaign(World.beach, 3, 3, 7);
            data.Level[2].completed = false;
            Map();
            Assert.Equal(3, data.AccessibleLevel);

            data = Campaign(World.beach, 3, 3, 7);
            Session map = Map();
            // With levels 1 to 3 all won, the boss opens and its marker carries 7 × 3 = 21; the
            // tutorial's 3 survivors are not counted.
            Assert.Equal(4, data.AccessibleLevel);
            Assert.Equal(21, MarkerOf(map, 4).NumSoldiers);
            Assert.True(OpenMarker(map, 4).CanProceed);

            // Colin fought in each forest battle, so the forest boss counts him out again
            data = Campaign(World.forest, 7, 7, 11);
            map = Map();
            Assert.Equal(8, data.AccessibleLevel);
            Assert.Equal(30, MarkerOf(map, 8).NumSoldiers);
        }

        [Fact]
        public void MountainCarriesEachLevelsSurvivorsOnOneLevelAtATime()
        {
            // Level 13 won with 20 survivors: level 14 opens and its group takes those 20.
            PlayerData data = Campaign(World.MountainPeak, 13, 13, 20);
            Map();
            Assert.Equal(14, data.AccessibleLevel);
            Assert.Equal(20, data.Group[0]);

            // Winning level 16 moves the stage to the upper peak, opens level 17 and puts level
            // 16's 18 survivors in the group.
            data = Campaign(World.MountainPeak, 16, 16, 18);
            Map();
            Assert.Equal(World.MountainPeak2, data.CurrentStage);
            Assert.Equal(17, data.AccessibleLevel);
            Assert.Equal(18, data.Group[0]);

            // cavemen lost on the first peak are not taken off the upper peak's groups again
            data = Campaign(World.MountainPeak2, 18, 17, 15);
            // Four deaths recorded on level 14 still leave level 17's 15 survivors on marker 18
            // and as 15 cavemen drawn on the map.
            data.Level[14].died = 4;
            Session map = Map();
            Assert.Equal(18, data.AccessibleLevel);
            Assert.Equal(15, MarkerOf(map, 18).NumSoldiers);
            Assert.Equal(15, Peek.Field<List<MapSoldier>>(map, "soldiers").Count);
        }

        [Fact]
        public void MarkersPastTheAccessibleLevelDoNotOpen()
        {
            // Only the tutorial is won and level 3 is accessible, so marker 4 opens nothing.
            PlayerData data = Campaign(World.beach, 3, 0, 0);
            Session map = Map();
            Assert.Null(OpenMarker(map, 4));

            // the cursor has to touch the marker's area
            Marker three = MarkerOf(map, 3);
            // Six pixels right of the marker's position plus its offset lies outside the area that
            // opens the briefing.
            Peek.Field<MapCommander>(map, "player").CursorPosition = three.Position + Peek.Field<Vector2>(three, "offset") + new Vector2(6, 0);
            game.Press(map, Buttons.A);
            Assert.Null(game.Top<LevelDisplayScreen>());

            LevelDisplayScreen popup = OpenMarker(map, 3);
            Assert.True(popup.CanProceed);
            game.ScreenManager.RemoveScreen(popup);

            // the shoulder buttons stop at the accessible level
            for (int i = 0; i < 4; i++)
                game.Press(map, Buttons.RightShoulder);
            Assert.Equal(MarkerOf(map, 3).Position, Peek.Field<MapCommander>(map, "player").CursorPosition);
        }

        [Fact]
        public void LeftShoulderSwitchesTheWholeMapViewOnAndOff()
        {
            Campaign(World.beach, 3, 2, 5);
            Session map = Map();
            MapCommander player = Peek.Field<MapCommander>(map, "player");
            // The state is recorded first, so the test holds whichever way the view starts.
            bool before = player.ShowEntireLevel;

            game.Press(map, Buttons.LeftShoulder);
            game.Press(map);
            Assert.Equal(!before, player.ShowEntireLevel);
            game.Press(map, Buttons.LeftShoulder);
            Assert.Equal(before, player.ShowEntireLevel);
        }

        [Fact]
        public void RestartingThePreviousStageRewindsBothStages()
        {
            PlayerData data = Campaign(World.forest, 7, 6, 9);
            // Records kept for the beach stage: its starting gold and army, which restarting it
            // must put back.
            data.GoldAmounts[(int)World.beach] = 55;
            data.ArmyRecords[(int)World.beach].Soldier.Ammo = 2;
            data.Gold = 400;

            game.Select(Show(new PauseCampaignScreen()), "Restart beach");
            game.Press(game.Top<ExitBoxScreen>(), Buttons.A);
            game.WaitFor<Session>();

            // The restart returns to the beach at level 3 with the recorded gold and ammo, and
            // only the tutorial stays won.
            Assert.Equal(World.beach, data.CurrentStage);
            Assert.Equal(3, data.AccessibleLevel);
            Assert.Equal(55, data.Gold);
            Assert.Equal(2, data.Army.Soldier.Ammo);
            Assert.True(data.Level[0].completed);
            Assert.DoesNotContain(data.Level.Skip(1), l => l.completed);

            // the first stage has no earlier stage to restart, and its own restart empties it
            data = Campaign(World.Start, 0, 0, 0);
            data.Gold = 90;
            Assert.Null(new PauseCampaignScreen().GetMenuEntry("Restart Stage"));
            Session.RestartStage();
            Assert.Equal(0, data.Gold);
            Assert.False(data.Level[0].completed);

            // a later stage's own restart puts back the army and gold it began with, and its bank
            data = Campaign(World.desert, 12, 11, 10);
            data.ArmyRecords[(int)World.desert].Soldier.Health = 2;
            data.GoldAmounts[(int)World.desert] = 40;
            data.Army.Soldier.Health = 5;
            data.Gold = 300;
            game.Select(Show(new PauseCampaignScreen()), "Restart Stage");
            game.Press(game.Top<ExitBoxScreen>(), Buttons.A);
            game.WaitFor<Session>();
            Assert.Equal(2, data.Army.Soldier.Health);
            Assert.Equal(40, data.Gold);
            // The restart also refills the bank to 30 and keeps levels up to 8, from the earlier
            // stages, won while clearing 9 onwards.
            Assert.Equal(11, data.AccessibleLevel);
            Assert.Equal(30, data.BankedSoldiers);
            Assert.True(data.Level[8].completed);
            Assert.DoesNotContain(data.Level.Skip(9), l => l.completed);
        }

        [Fact]
        public void MapCountsGoldAndTheBankOnEveryVisit()
        {
            // Desert with levels to 8 won; six A presses end the spoken lines before the counters
            // are read.
            PlayerData data = Campaign(World.desert, 11, 8, 10);
            Session map = Map();
            // the counters stand still while the elder speaks
            for (int line = 0; line < 6; line++)
            {
                game.Press(map, Buttons.A);
                game.Tick(1);
            }
            Icon[] icons = Peek.Field<List<Icon>>(map, "icons").ToArray();
            Assert.Equal(new[] { IconType.Money, IconType.Soldier }, icons.Select(i => i.type));
            // The soldier counter shows the bank of 30.
            Assert.Equal(30, icons[1].value);

            // the screen's content is unloaded between visits; the counters draw from the new load
            Show(Session.Instance);
            Assert.All(Peek.Field<List<Icon>>(map, "icons"), i => Assert.False(i.sprite.Texture.IsDisposed));
        }

        [Fact]
        public void EndOfTheGameOnTheMapShowsTheEndScreenThenTheMenu()
        {
            // Every level won on the upper peak; with a save device set and Loaded true, loading
            // the map leads on to the end screen.
            Campaign(World.MountainPeak2, 19, 19, 10);
            Session.Instance.SaveDevice = new PlayerSaveDevice("CampaignTests", PlayerIndex.One);
            Session.Instance.Loaded = true;
            game.Load(Session.Instance);
            EndGameScreen end = Through<EndGameScreen>();
            // Reaching the end moves the stage to SpaceStage.
            Assert.Equal(World.SpaceStage, Session.Data.CurrentStage);

            game.Press(end, Buttons.A);
            game.Press(game.WaitFor<MainMenuScreen>(), Buttons.A);
            // Two more frames after leaving the main menu let it run on without throwing.
            game.Tick(2);
        }

        #endregion

        #region Briefing rules

        [Fact]
        public void BriefingLaunchesTheLevelsOwnScreen()
        {
            // No level won except level 3, set by hand.
            PlayerData data = Campaign(World.MountainPeak2, 19, -1, 0);
            data.Level[3].completed = true;

            // Builds a marker with 12 soldiers, shows its briefing, sets CanProceed only after it
            // is active, then presses A.
            Func<int, bool, LevelDisplayScreen> brief = (id, canProceed) =>
            {
                Marker marker = new Marker(id, "Name", "Description", "XmlLevels/" + id.ToString("00"), Vector2.Zero, Vector2.Zero);
                marker.NumSoldiers = 12;
                LevelDisplayScreen popup = Show(new LevelDisplayScreen(marker, 4, 2));
                popup.CanProceed = canProceed;
                game.Press(popup, Buttons.A);
                return popup;
            };

            // a won level, or one the map does not let the player enter, only shows its briefing
            Assert.False(brief(3, true).IsExiting);
            Assert.False(brief(6, false).IsExiting);

            // Each level number launches its own screen: 4 a LevelScreen, 0 the tutorial, 17 and
            // 19 their caveman screens.
            brief(4, true);
            Assert.IsType<LevelScreen>(Through<LevelScreen>());
            brief(0, true);
            Through<TutorialScreen>();
            brief(17, true);
            Through<LevelCavemenScreen>();
            brief(19, true);
            Through<LevelCavemenLastScreen>();
        }

        [Fact]
        public void BriefingShowsTheSurvivorRatioAndAPerfectWin()
        {
            // Levels to 6 won with 8 survivors; level 6 also has 2 dead.
            PlayerData data = Campaign(World.forest, 7, 6, 8);
            data.Level[6].died = 2;
            // The briefings are constructed but never shown; the fields read below are set by
            // then.
            Func<int, LevelDisplayScreen> brief = id => new LevelDisplayScreen(
                new Marker(id, "Name", "Description", "XmlLevels/" + id.ToString("00"), Vector2.Zero, Vector2.Zero), 6, 2);

            // Level 5 has no dead, so it is perfect; level 6's total is survived over survived
            // plus dead, 8/(8 + 2) = "8/10".
            Assert.True(Peek.Field<bool>(brief(5), "perfect"));
            Assert.False(Peek.Field<bool>(brief(6), "perfect"));
            Assert.Equal("8/10", Peek.Field<string>(brief(6), "total"));
            // Level 7 is not won, so not perfect.
            Assert.False(Peek.Field<bool>(brief(7), "perfect"));
            Assert.True(Peek.Field<bool>(brief(7), "colinActive"));
            Assert.False(Peek.Field<bool>(brief(9), "colinActive"));
            Assert.Equal(20, Peek.Field<int>(brief(19), "enemyCount"));
        }

        [Fact]
        public void OlderBriefingWritesTheAlienCountBelowTheWholeDescription()
        {
            Campaign(World.beach, 3, 0, 0);
            // A description long enough to wrap onto three lines or more.
            Marker marker = new Marker(1, "Name", "The aliens have landed on the beach and taken the three zones " +
                "by the water. Send your cavemen in by pterodactyl, take the zones back and hold them until " +
                "every alien has gone home, then come back to the village for your reward.",
                "XmlLevels/01", Vector2.Zero, Vector2.Zero);
            LevelInfoScreen info = Show(new LevelInfoScreen(marker, 5, 3, 8));

            List<string> lines = Peek.Field<List<string>>(info, "description");
            float lineHeight = Fonts.HudFont.MeasureString(lines[0]).Y;
            // The last line's bottom: with line height h and 5 between lines, three lines give
            // descPosition.Y + 2(h + 5) + h.
            float lastLineBottom = Peek.Field<Vector2>(info, "descPosition").Y + (lines.Count - 1) * (lineHeight + 5) + lineHeight;
            Assert.True(lines.Count >= 3);
            // The alien count must be placed below that bottom, not over the text.
            Assert.True(Peek.Field<Vector2>(info, "enemPosition").Y > lastLineBottom);
        }

        #endregion

        #region Results rules

        [Fact]
        public void StartAfterABossKeepsTheArmyForTheNextStageAndPlaysItsCutscene()
        {
            // Forest boss, level 8, not yet won; the meat level of 3 should be carried into the
            // desert's records.
            PlayerData data = Campaign(World.forest, 8, 7, 10);
            data.Army.Soldier.Meat = 3;
            SuccessScreen success = Show(new SuccessScreen("Well done", 8, 200, Result(27, 3), new Point(7, 7), SongEnum.ST3p));
            game.Press(success, Buttons.A);
            game.Press(success, Buttons.Start);

            // Leaving the results stores the army and the gold for the desert, so a later restart
            // of that stage starts from them.
            Assert.Equal(3, data.ArmyRecords[(int)World.desert].Soldier.Meat);
            Assert.Equal(data.Gold, data.GoldAmounts[(int)World.desert]);
            Through<CutsceneScreen>();

            // the last level's cutscene is the end of the game, followed by the credits
            data = Campaign(World.MountainPeak2, 19, 18, 10);
            // Level 19 is the last; leaving its results moves the stage to World6.
            success = Show(new SuccessScreen("Well done", 19, 500, Result(10, 0), new Point(25, 27), SongEnum.ST3p));
            game.Press(success, Buttons.A);
            game.Press(success, Buttons.Start);
            Assert.Equal(World.World6, data.CurrentStage);

            // After the last cutscene the credits run with the main menu beneath them.
            game.Press(Through<CutsceneScreen>(), Buttons.A);
            game.WaitFor<CreditsScreen>();
            Assert.NotNull(game.Top<MainMenuScreen>());
        }

        [Fact]
        public void WinningEarnsTheEndOfBattleAwards()
        {
            PlayerData data = Campaign(World.beach, 4, 3, 8);
            data.Gold = 300;
            // That combination of buttons on the battle ends it in a win, as the wait for the
            // results screen shows.
            game.Press(Show(new LevelScreen("XmlLevels/04", 25)), Buttons.LeftShoulder, Buttons.RightShoulder,
                Buttons.LeftTrigger, Buttons.RightTrigger, Buttons.RightStick);
            game.WaitFor<SuccessScreen>();

            foreach (string award in new[] { "Indestructible", "Pigs Might Fly", "Funny Money", "Green Peace", "Mellow Yellow" })
                Assert.Equal(1, Award(award));

            // the first beach battle counts both ships as used
            Campaign(World.beach, 3, 0, 0);
            game.Press(Show(new LevelScreen("XmlLevels/01", 5)), Buttons.LeftShoulder, Buttons.RightShoulder,
                Buttons.LeftTrigger, Buttons.RightTrigger, Buttons.RightStick);
            game.WaitFor<SuccessScreen>();
            Assert.Equal(1, Award("Indestructible"));
            Assert.Equal(0, Award("Green Peace"));
            Assert.Equal(0, Award("Mellow Yellow"));
        }

        [Fact]
        public void HuggysCutsceneAfterTheBeachBossPlaysThroughToTheMap()
        {
            Campaign(World.forest, 7, 4, 8);
            // The boss level's content supplies the cutscene and its music clip.
            Level boss = game.Game.Content.Load<Level>("XmlLevels/04");

            // the battle's sound bank is the one loaded when the results screen hands over
            AudioManager.Initialize(@"Content\Audio\Cavemen and Aliens\Cavemen_and_ Aliens.xgs",
                @"Content\Audio\Cavemen and Aliens\Cavemen_and_ Aliens.xwb", @"Content\Audio\Cavemen and Aliens\Cavemen_and_ Aliens.xsb");
            // Played through, the cutscene ends on the same session instance.
            Show(new CutsceneScreen(Play.Map, boss.Cutscene, boss.CutsceneMusicClip));
            Assert.Same(Session.Instance, Through<Session>());

            // A skip in the frame that moves on to Huggy's second scene, before its cue starts.
            CutsceneScreen huggy = Show(new CutsceneScreen(Play.Map, boss.Cutscene, boss.CutsceneMusicClip));
            // Waits up to 900 frames while the scene ID is still 10, so the A lands just after it
            // changes.
            for (int frame = 0; frame < 900 && Peek.Field<int>(huggy, "currentID") == 10; frame++)
                game.Tick(1);
            game.Press(huggy, Buttons.A);
            Assert.Same(Session.Instance, Through<Session>());
        }

        #endregion

        #region Store rules

        [Fact]
        public void EveryHutItemRaisesItsOwnArmyStat()
        {
            // Enough gold that no purchase is refused.
            PlayerData data = Campaign(World.beach, 3, 1, 5);
            data.Gold = 100000;
            StoreScreen store = Show(new StoreScreen(true));

            // Three caveman stats followed by three per ship; the fifteen expected values need
            // four ships.
            Func<ArmyData, int[]> stats = army => new[] { army.Soldier.Health, army.Soldier.Ammo, army.Soldier.Meat }
                .Concat(army.Ship.SelectMany(s => new[] { s.Speed, s.Capacity, s.Loading })).ToArray();

            // Entries 0 to 14 must each raise a different stat from 0 to 1.
            for (int entry = 0; entry < 15; entry++)
                BuyItem(store, entry);
            Assert.Equal(Enumerable.Repeat(1, 15), stats(data.Army));
        }

        [Fact]
        public void MaxingTheCavemanInTheHutEarnsTheTerminator()
        {
            PlayerData data = Campaign(World.beach, 3, 1, 5);
            data.Army.Soldier.Health = 5;
            data.Army.Soldier.Ammo = 5;
            data.Army.Soldier.Meat = 4;
            // Meat's fifth level costs 150 × 2⁴ = 2400, all the gold there is.
            data.Gold = 2400;
            StoreScreen store = Show(new StoreScreen(true));
            Assert.Equal(0, Award("The Terminator"));

            // Meat costs 150, doubled for each of the four levels bought
            BuyItem(store, 10);
            Assert.Equal(0, data.Gold);
            Assert.Equal(1, Award("The Terminator"));
            // Two more frames must not count the award a second time.
            game.Tick(2);
            Assert.Equal(1, Award("The Terminator"));
        }

        #endregion
    }
}
