/*
 * Plays real campaign levels in the running game and checks how battles are won and lost. Each
 * test gets a fresh Session with 20 level records and the zone templates, and opens one level
 * screen alone on the stack. Step drives that screen by running Update and then HandleInput with a
 * synthetic pad for player one. Private state is read and written through Peek and reflection.
 * StepUntil bounds every wait by a frame count, so a stuck battle fails an assertion instead of
 * looping forever.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// Battles on the campaign's own level data: the level screens are put on the running game's
    /// stack, then stepped a frame at a time with player one's pad.
    /// </summary>
    [Collection("Game")]
    public class BattleTests
    {
        /// <summary>
        /// One frame at 60 frames a second. Waits below are written as seconds times 60.
        /// </summary>
        static readonly TimeSpan Frame = TimeSpan.FromSeconds(1.0 / 60);

        readonly GameFixture game;
        readonly InputManager input = new InputManager();
        /// <summary>
        /// Game time summed across the whole test, so each GameTime handed to Update keeps rising.
        /// </summary>
        TimeSpan total;

        public BattleTests(GameFixture game)
        {
            this.game = game;

            Session.Instance = new Session();
            Session.Data = new PlayerData();
            Session.Data.Gamertag = "Player1";
            Session.Data.Awards = new AwardsComponent(game.Game);
            for (int i = 0; i < 20; i++)
                Session.Data.Level.Add(new LevelStatistics(false, 0, 0, "XmlLevels/" + i.ToString("00")));
            Session.Zones = game.Game.Content.Load<List<ZoneTemplate>>("Xml/Zones");
        }

        #region Helpers

        static Level LevelOf(GameScreen s) { return Peek.Field<Level>(s, "level"); }
        static Commander PlayerOf(GameScreen s) { return Peek.Field<Commander>(s, "player"); }
        static CommanderAI EnemyOf(GameScreen s) { return Peek.Field<CommanderAI>(s, "enemy"); }
        static GameState StateOf(GameScreen s) { return Peek.Field<GameState>(s, "gameState"); }

        static List<Soldier> Aliens(GameScreen s)
        {
            // ActiveAliens is not public, so it is called through reflection.
            return (List<Soldier>)s.GetType().GetMethod("ActiveAliens", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(s, null);
        }

        T Open<T>(T screen) where T : GameScreen
        {
            // Clears every screen first, so the new one is both on top and alone, which Won and
            // Lost rely on.
            foreach (GameScreen old in game.ScreenManager.GetScreens())
                game.ScreenManager.RemoveScreen(old);
            game.ScreenManager.AddScreen(screen, PlayerIndex.One);
            return screen;
        }

        /// <summary>
        /// Runs the screen for a number of frames with the given buttons pressed in the first.
        /// </summary>
        void Step(GameScreen screen, int frames, params Buttons[] pressed)
        {
            for (int i = 0; i < frames; i++)
            {
                Buttons[] down = i == 0 ? pressed : new Buttons[0];
                // The previous state is always empty. Buttons given for the first frame therefore
                // show as newly pressed, and as released on every later frame.
                input.LastGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, new Buttons[0]);
                input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, down);

                total += Frame;
                screen.Update(new GameTime(total, Frame), false, false);
                screen.HandleInput(input);
            }
        }

        /// <summary>
        /// Returns how many frames were stepped before done held, or 0 if it already held. It
        /// returns -1 if done still fails after limit frames, and limit if it holds only on the
        /// final check.
        /// </summary>
        int StepUntil(GameScreen screen, Func<bool> done, int limit)
        {
            for (int i = 0; i < limit; i++)
            {
                if (done())
                    return i;
                Step(screen, 1);
            }
            return done() ? limit : -1;
        }

        /// <summary>
        /// Leaves the intro with A and waits out the five second countdown.
        /// </summary>
        void Start(GameScreen screen)
        {
            Step(screen, 1, Buttons.A);
            // 300 frames at 1/60 s make the five seconds.
            Step(screen, 5 * 60);
        }

        static void KillAll(IEnumerable<Soldier> soldiers)
        {
            // Iterates a copy, so the loop is unaffected if damage changes the list.
            foreach (Soldier soldier in soldiers.ToList())
                soldier.TakeDamage(10000, null);
        }

        /// <summary>
        /// A result is read from the top screen only.
        /// </summary>
        bool Won { get { return game.Top<SuccessScreen>() != null; } }
        bool Lost { get { return game.Top<FailureScreen>() != null; } }

        #endregion

        [Fact]
        public void BeachBattleIsWonBySendingCavemenToTakeAZoneAndBeatingTheAliens()
        {
            LevelScreen screen = Open(new LevelScreen("XmlLevels/01", 5));
            Level level = LevelOf(screen);
            Commander player = PlayerOf(screen);
            Assert.Equal(GameState.Intro, StateOf(screen));

            Start(screen);
            Assert.Equal(GameState.Play, StateOf(screen));

            Zone zone = level.Zones[0];
            player.SetPosition(zone.Position);
            Step(screen, 1);
            // Each X press sends one soldier, so three presses leave three in player.Blue.
            Step(screen, 1, Buttons.X);
            Step(screen, 1, Buttons.X);
            Step(screen, 1, Buttons.X);
            Assert.Equal(3, player.Blue.Soldiers.Count);

            // Waits up to one minute of game time for side 0 to hold the zone, which must then
            // have full points.
            Assert.True(StepUntil(screen, () => zone.HasControl[0], 60 * 60) >= 0);
            Assert.Equal(zone.MaximumPoints, zone.ScorePoints[0]);

            // Aliens killed through KillAll are expected to add to EnemyKillCount like any other
            // kill.
            int kills = player.EnemyKillCount + Aliens(screen).Count;
            KillAll(Aliens(screen));
            EnemyOf(screen).Soldiers.Clear();
            Assert.True(StepUntil(screen, () => Won, 120) >= 0);
            Assert.False(Lost);
            Assert.Equal(kills, player.EnemyKillCount);
            // Record 1 matches XmlLevels/01, and survived matches the 5 given to the screen.
            Assert.True(Session.Data.Level[1].completed);
            Assert.Equal(5, Session.Data.Level[1].survived);
            Assert.True(Session.Data.Gold >= level.Reward);
        }

        [Fact]
        public void LosingEveryCavemanLosesEvenWhenTheAliensAreGoneToo()
        {
            LevelScreen screen = Open(new LevelScreen("XmlLevels/01", 5));
            Start(screen);

            KillAll(PlayerOf(screen).Soldiers);
            // Both sides are emptied, and losing every caveman must still decide the battle as a
            // loss.
            KillAll(Aliens(screen));
            PlayerOf(screen).Soldiers.Clear();
            EnemyOf(screen).Soldiers.Clear();
            StepUntil(screen, () => Won || Lost, 120);

            Assert.True(Lost);
            Assert.False(Won);
        }

        [Fact]
        public void ZonesLevelIsNotWonByKillsButATimeLevelIsWonWhenTimeRunsOut()
        {
            LevelScreen zones = Open(new LevelScreen("XmlLevels/02", 10));
            Assert.Equal("Zones", LevelOf(zones).Rules);
            Start(zones);
            KillAll(Aliens(zones));
            EnemyOf(zones).Soldiers.Clear();
            // 70 frames, just over a second, pass with no aliens left and no result, since a Zones
            // level is not decided by kills.
            Step(zones, 70);
            Assert.False(Won || Lost);

            LevelScreen timed = Open(new LevelScreen("XmlLevels/03", 10));
            Assert.Equal("Time", LevelOf(timed).Rules);
            Start(timed);
            // 0.05 s is three frames, so the timer runs out well within the 30-frame wait.
            Peek.Set(timed, "timeRemaining", TimeSpan.FromSeconds(0.05));
            Assert.True(StepUntil(timed, () => Won, 30) >= 0);
        }

        [Fact]
        public void ColinFallingLosesTheForestBattleOverAReachedKillTarget()
        {
            LevelScreen screen = Open(new LevelScreen("XmlLevels/07", 11));
            Level level = LevelOf(screen);
            Commander player = PlayerOf(screen);
            Assert.Equal("Arnie", level.Protect);
            Start(screen);

            // Colin goes into a zone and falls there; once he is gone the kill target is met.
            Soldier colin = player.Soldiers.First(s => s.Type == SoldierType.Arnie);
            player.Soldiers.Remove(colin);
            // The Arnie soldier is moved from the base list into zone 0's side 0 list, so he falls
            // inside the zone.
            level.Zones[0].Soldiers[0].Add(colin);
            Step(screen, 1);
            colin.TakeDamage(10000, null);
            StepUntil(screen, () => !level.Zones[0].Soldiers[0].Contains(colin) || Lost, 600);
            // The kill target is met only after the loss has had its chance to register, and Lost
            // must still win out.
            player.EnemyKillCount = level.KillCount;
            StepUntil(screen, () => Won || Lost, 120);

            Assert.True(Lost);
            Assert.False(Won);
        }

        [Fact]
        public void ColinFallingAtTheBaseLosesTheForestBattle()
        {
            LevelScreen screen = Open(new LevelScreen("XmlLevels/07", 11));
            Commander player = PlayerOf(screen);
            Start(screen);

            // Colin falls among the cavemen at the base, and the army's own update takes him away.
            Soldier colin = player.Soldiers.First(s => s.Type == SoldierType.Arnie);
            // Killed while still in the base list, where the army's own update must drop him.
            colin.TakeDamage(10000, null);
            StepUntil(screen, () => Won || Lost, 600);

            Assert.DoesNotContain(colin, player.Soldiers);
            Assert.True(Lost);
        }

        [Fact]
        public void KillCountFollowsTheDropInAliensAndAHordeComesBack()
        {
            LevelScreen screen = Open(new LevelScreen("XmlLevels/07", 11));
            Commander player = PlayerOf(screen);
            CommanderAI enemy = EnemyOf(screen);
            Assert.True(LevelOf(screen).Horde);
            Start(screen);

            // Two aliens are put in a zone and fall there.
            int kills = player.EnemyKillCount;
            // Two aliens are moved from the army into zone 0's side 1 list, so their deaths happen
            // inside the zone.
            List<Soldier> two = enemy.Soldiers.Take(2).ToList();
            foreach (Soldier alien in two)
            {
                enemy.Soldiers.Remove(alien);
                LevelOf(screen).Zones[0].Soldiers[1].Add(alien);
            }
            Step(screen, 1);
            KillAll(two);
            // The kill count must rise by exactly two, from the drop in aliens.
            StepUntil(screen, () => player.EnemyKillCount >= kills + 2, 600);
            Assert.Equal(kills + 2, player.EnemyKillCount);

            KillAll(Aliens(screen));
            enemy.Soldiers.Clear();
            // On a Horde level, new aliens must appear within two seconds of the army being
            // emptied, and the battle must not be won.
            Assert.True(StepUntil(screen, () => Aliens(screen).Count > 0, 120) >= 0);
            Assert.False(Won);
        }

        [Fact]
        public void WhiteShipFetchesTheHealthPickUpAndItHealsEveryCaveman()
        {
            LevelScreen screen = Open(new LevelScreen("XmlLevels/03", 10));
            Level level = LevelOf(screen);
            Commander player = PlayerOf(screen);
            Start(screen);

            foreach (Soldier caveman in player.Soldiers)
                caveman.Health = 10;
            PickUp health = level.PickUps.First(p => p.Name == "Health");
            player.SetPosition(health.Position);
            Step(screen, 1);
            // B at the pick-up's position starts the fetch.
            Step(screen, 1, Buttons.B);

            Assert.True(StepUntil(screen, () => player.FindPickUp("Health"), 60 * 60) >= 0);
            Assert.DoesNotContain(health, level.PickUps);
            Assert.All(player.Soldiers, c => Assert.Equal(c.MaxHealth, c.Health));
        }

        [Fact]
        public void ComputerSendsItsAliensIntoTheZones()
        {
            LevelScreen screen = Open(new LevelScreen("XmlLevels/01", 5));
            Level level = LevelOf(screen);
            // Counts the aliens already in zones before play. The test waits up to 30 s for this
            // count to rise.
            int inZones = level.Zones.Sum(z => z.Soldiers[1].Count);
            Start(screen);

            Assert.True(StepUntil(screen, () => level.Zones.Sum(z => z.Soldiers[1].Count) > inZones, 60 * 30) >= 0);
        }

        [Fact]
        public void LastLevelIsLostWhenEveryCavemanFalls()
        {
            LevelCavemenLastScreen screen = Open(new LevelCavemenLastScreen("XmlLevels/19", 30));
            Assert.Equal(GameState.Intro, StateOf(screen));
            Start(screen);
            // This screen uses GameState.Playing where LevelScreen uses Play.
            Assert.Equal(GameState.Playing, StateOf(screen));

            KillAll(PlayerOf(screen).Soldiers);
            PlayerOf(screen).Soldiers.Clear();
            StepUntil(screen, () => Won || Lost, 120);

            Assert.True(Lost);
            Assert.False(Won);
        }

        [Fact]
        public void LastLevelZoneHeldByAliensStillHealsThemButFallsToALargerGroup()
        {
            LevelCavemenLastScreen screen = Open(new LevelCavemenLastScreen("XmlLevels/19", 30));
            Zone zone = LevelOf(screen).Zones[0];
            Commander player = PlayerOf(screen);
            Start(screen);

            // The zone's three aliens take it, and it heals them while they hold it.
            Assert.True(StepUntil(screen, () => zone.HasControl[1], 60 * 30) >= 0);
            Soldier alien = zone.Soldiers[1][0];
            // The alien is wounded by 30, and one second in the held zone must then leave it with
            // more health.
            alien.Health -= 30;
            int wounded = alien.Health;
            Step(screen, 60);
            Assert.True(alien.Health > wounded);

            // Eight cavemen walk in from the first node, beat the aliens and take the zone.
            player.SetPosition(zone.Position);
            Step(screen, 1);
            // Eight X presses send eight cavemen into the zone. Taking it must also set the
            // screen's shake flag.
            for (int i = 0; i < 8; i++)
                Step(screen, 1, Buttons.X);
            Assert.True(StepUntil(screen, () => zone.HasControl[0], 60 * 90) >= 0);
            Assert.True(screen.shake);
        }

        [Fact]
        public void CavemenLevelsDrawEachSceneryOnce()
        {
            GraphicsDevice device = game.Game.GraphicsDevice;
            foreach (LevelScreen level in new LevelScreen[] { new LevelCavemenScreen("XmlLevels/17", 30), new LevelCavemenLastScreen("XmlLevels/19", 30) })
            {
                LevelScreen screen = Open(level);
                List<Scenery> sceneries = LevelOf(screen).Sceneries;
                // Counts the sprites one Draw call issues, through the device's metrics.
                Func<long> spritesDrawn = () =>
                {
                    long before = device.Metrics.SpriteCount;
                    screen.Draw(new GameTime(total, Frame));
                    return device.Metrics.SpriteCount - before;
                };
                Step(screen, 1);

                long withSceneries = spritesDrawn();
                List<Scenery> craters = sceneries.ToList();
                sceneries.Clear();
                long withoutSceneries = spritesDrawn();
                sceneries.AddRange(craters);
                // Drawing with and without the sceneries must differ by exactly one sprite per
                // scenery. The list is restored before the next level.
                Assert.Equal(craters.Count, withSceneries - withoutSceneries);
            }
        }

        [Fact]
        public void CavemenWalkingOffTheEndOfTheSpacePathWinOnce()
        {
            LevelCavemenScreen screen = Open(new LevelCavemenScreen("XmlLevels/17", 30));
            Level level = LevelOf(screen);
            Commander player = PlayerOf(screen);
            // Presses A up to ten times until the intro ends, then waits out the five-second
            // countdown.
            for (int i = 0; i < 10 && StateOf(screen) == GameState.Intro; i++)
                Step(screen, 1, Buttons.A);
            Step(screen, 5 * 60);

            // Places the commander at the last path node, so the 30 cavemen sent from there walk
            // off the end.
            player.SetPosition(level.PathNodes[level.PathNodes.Count - 1]);
            Step(screen, 1);
            for (int i = 0; i < 30; i++)
                Step(screen, 1, Buttons.X);
            // Long stuns keep the aliens from deciding the battle first.
            foreach (Soldier alien in EnemyOf(screen).Soldiers)
                alien.Stun(1000);

            Assert.True(StepUntil(screen, () => Won || Lost, 60 * 180) >= 0);
            Assert.True(Won);
            // Exactly one SuccessScreen shows that walking off the end wins only once.
            Assert.Single(game.ScreenManager.GetScreens().OfType<SuccessScreen>());
        }
    }
}
