using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The tutorial: How To Play from the Help and Options menu, its stages, its pause menu and
    /// its return to the campaign map.
    /// </summary>
    [Collection("Game")]
    public class TutorialTests
    {
        readonly GameFixture game;

        public TutorialTests(GameFixture game)
        {
            this.game = game;
        }

        static int Stage(TutorialScreen tutorial)
        {
            return Peek.Field<int>(tutorial, "tutorialStage");
        }

        /// <summary>
        /// Runs frames, pressing the buttons every 30th frame, until the tutorial is past stage.
        /// </summary>
        void PlayUntilPast(TutorialScreen tutorial, int stage, params Buttons[] buttons)
        {
            for (int frame = 0; frame < 3000 && Stage(tutorial) <= stage; frame++)
            {
                if (buttons.Length > 0 && frame % 30 == 0)
                    game.Press(tutorial, buttons);
                game.Tick(1);
            }
            Assert.Equal(stage + 1, Stage(tutorial));
        }

        /// <summary>
        /// How To Play, chosen from Help and Options on the main menu.
        /// </summary>
        internal static TutorialScreen OpenFromTheMenu(GameFixture game)
        {
            game.Select(MainMenuTests.OpenMainMenu(game), "Help and Options");
            game.Select(game.WaitFor<HelpAndOptionsScreen>(), "How To Play");
            return game.WaitFor<TutorialScreen>();
        }

        [Fact]
        public void HowToPlayTeachesEveryStageAndEndsBackAtTheMainMenu()
        {
            TutorialScreen tutorial = OpenFromTheMenu(game);

            for (int stage = 0; stage < 4; stage++)
                PlayUntilPast(tutorial, stage, Buttons.A);
            // The cursor is moved down onto the zone, then A goes on.
            tutorial.HandleInput(MainMenuTests.MouseInput(new Vector2(0, 110), Buttons.A));
            Assert.Equal(5, Stage(tutorial));
            PlayUntilPast(tutorial, 5, Buttons.A);
            PlayUntilPast(tutorial, 6, Buttons.A);
            // X sends the three cavemen; the zone is captured; the aliens attack.
            PlayUntilPast(tutorial, 7, Buttons.X);
            PlayUntilPast(tutorial, 8);
            PlayUntilPast(tutorial, 9);
            // Y brings ammo until the aliens are beaten, A sends the medic.
            PlayUntilPast(tutorial, 10, Buttons.Y);
            PlayUntilPast(tutorial, 11, Buttons.A);
            PlayUntilPast(tutorial, 12, Buttons.A);
            // B picks every caveman up.
            PlayUntilPast(tutorial, 13, Buttons.B);
            for (int stage = 14; stage < 18; stage++)
                PlayUntilPast(tutorial, stage, Buttons.A);

            game.Press(tutorial, Buttons.A);
            game.WaitFor<MainMenuScreen>();
            Assert.NotNull(game.Top<BackgroundScreen>());
            Assert.Null(game.Top<TutorialScreen>());
        }

        [Fact]
        public void TalkWaitsForAMoveForTheCursorAndThreeCavemenForTheZone()
        {
            TutorialScreen tutorial = OpenFromTheMenu(game);
            Commander player = Peek.Field<Commander>(tutorial, "player");
            Level level = Peek.Field<Level>(tutorial, "level");

            game.Tick(30);
            Assert.Equal(0, Stage(tutorial));
            for (int stage = 0; stage < 4; stage++)
                PlayUntilPast(tutorial, stage, Buttons.A);

            // A alone does not pass the cursor lesson, and X sends nobody before its lesson.
            tutorial.HandleInput(MainMenuTests.MouseInput(Vector2.Zero, Buttons.A));
            Assert.Equal(4, Stage(tutorial));
            tutorial.HandleInput(MainMenuTests.MouseInput(new Vector2(0, 110), Buttons.X));
            Assert.Equal(4, Stage(tutorial));
            Assert.Empty(player.Blue.Destinations);
            Assert.False(Peek.Field<bool>(tutorial, "buttonX"));

            PlayUntilPast(tutorial, 4, Buttons.A);
            PlayUntilPast(tutorial, 5, Buttons.A);
            Assert.True(Peek.Field<bool>(tutorial, "buttonX"));
            Assert.False(Peek.Field<bool>(tutorial, "buttonY"));
            PlayUntilPast(tutorial, 6, Buttons.A);

            // One caveman in the zone is not enough; it takes all three. The blue
            // pterodactyl takes orders once it is back at its start.
            for (int frame = 0; frame < 900 && level.Zones[0].Soldiers[0].Count == 0; frame++)
            {
                if (player.Blue.Destinations.Count == 0 && player.Blue.Soldiers.Count == 0)
                    game.Press(tutorial, Buttons.X);
                game.Tick(1);
            }
            game.Tick(30);
            Assert.Single(level.Zones[0].Soldiers[0]);
            Assert.Equal(7, Stage(tutorial));
            Assert.False(Peek.Field<bool>(tutorial, "sendAlien"));
        }

        [Fact]
        public void PauseMenuResumesShowsTheControlsAndExitsToTheMainMenu()
        {
            TutorialScreen tutorial = OpenFromTheMenu(game);

            game.Press(tutorial, Buttons.Start);
            PauseTutorialScreen pause = game.WaitFor<PauseTutorialScreen>();
            Assert.Equal(new[] { "Resume Game", "Controls", "Restart", "Exit" },
                         Peek.Field<List<MenuEntry>>(pause, "menuEntries").ConvertAll(e => e.Text));
            game.Select(pause, "Controls");
            game.Press(game.WaitFor<ControlsScreen>(), Buttons.Back);
            Assert.Null(game.Top<ControlsScreen>());
            game.Select(pause, "Resume Game");
            game.Tick(40);
            Assert.Null(game.Top<PauseTutorialScreen>());
            Assert.True(tutorial.IsActive);

            game.Press(tutorial, Buttons.Start);
            game.Select(game.WaitFor<PauseTutorialScreen>(), "Exit");
            ExitBoxScreen box = game.WaitFor<ExitBoxScreen>();
            Assert.Equal("Are you sure you want to quit this game?", Peek.Field<string>(box, "message"));
            game.Press(box, Buttons.A);
            game.Tick(1);
            game.WaitFor<MainMenuScreen>();
            Assert.Null(game.Top<TutorialScreen>());
        }

        [Theory]
        [InlineData(0, 3)]
        [InlineData(7, 7)]
        public void FromTheMapTheLastLessonCompletesLevelZeroAndLoadsItsCutscene(int accessible, int accessibleAfter)
        {
            // The lesson opens the levels up to 3 and keeps later ones that are already open.
            Session.Data.AccessibleLevel = accessible;
            Session.Data.Level[0].completed = false;
            Session.Data.Level[0].survived = 0;
            game.Load(new TutorialScreen(true));
            game.Tick(1);
            TutorialScreen tutorial = game.WaitFor<TutorialScreen>();

            Peek.Set(tutorial, "tutorialStage", 18);
            game.Press(tutorial, Buttons.A);
            Assert.Equal(accessibleAfter, Session.Data.AccessibleLevel);
            Assert.True(Session.Data.Level[0].completed);
            Assert.Equal(3, Session.Data.Level[0].survived);

            // The level's cutscene is loaded behind a slow loading screen, then goes to the map.
            LoadingScreen loading = game.Top<LoadingScreen>();
            for (int frame = 0; frame < 900 && game.Top<CutsceneScreen>() == null; frame++)
                game.Tick(1);
            CutsceneScreen cutscene = game.Top<CutsceneScreen>();
            Assert.Equal(Play.Map, Peek.Field<Play>(cutscene, "nextState"));
            Assert.Equal(6, Peek.Field<int>(cutscene, "minID"));
            Assert.Equal(6, Peek.Field<int>(cutscene, "maxID"));
            Assert.Null(game.Top<TutorialScreen>());
            game.Press(loading, Buttons.A);
            Assert.Same(cutscene, game.WaitFor<CutsceneScreen>());
        }
    }
}
