/*
 * Checks the loading screen that stands between screens, using the shared game fixture. One test
 * restarts the tutorial from its pause menu and follows the loading screen from its tip, through
 * the wait for its canContinue flag, to A handing over to a fresh lesson that was paused until
 * then. The other checks that LoadingScreenOld leaves only the screen it loaded.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The loading screen between screens: a tip, then Continue after a slow load.
    /// </summary>
    [Collection("Game")]
    public class LoadingScreenTests
    {
        readonly GameFixture game;

        public LoadingScreenTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Runs frames until the loading screen has loaded its screens.
        /// </summary>
        void WaitUntilLoaded(LoadingScreen loading)
        {
            // Runs up to 900 single frames and stops as soon as canContinue is set. The assertion
            // after the loop fails the test if the load never finishes.
            for (int frame = 0; frame < 900 && !Peek.Field<bool>(loading, "canContinue"); frame++)
                game.Tick(1);
            Assert.True(Peek.Field<bool>(loading, "canContinue"));
        }

        int IndexOf(GameScreen screen)
        {
            // Gives a screen's index in the manager's list, so a test can check which of two
            // screens sits below the other.
            return Array.IndexOf(game.ScreenManager.GetScreens(), screen);
        }

        [Fact]
        public void RestartingTheLessonShowsATipThenContinueAndStartsItAfresh()
        {
            TutorialScreen old = TutorialTests.OpenFromTheMenu(game);
            game.Press(old, Buttons.Start);
            game.Select(game.WaitFor<PauseTutorialScreen>(), "Restart");
            game.Press(game.WaitFor<ExitBoxScreen>(), Buttons.A);

            LoadingScreen loading = game.Top<LoadingScreen>();
            List<string> tips = game.Game.Content.Load<List<string>>("Xml/Tips");
            // The tip shown must be one of the strings in the tips list.
            Assert.Contains(Peek.Field<string>(loading, "text"), tips);

            // A does nothing until the screens are loaded.
            game.Press(loading, Buttons.A);
            game.Tick(1);
            Assert.Same(loading, game.Top<LoadingScreen>());
            WaitUntilLoaded(loading);

            // The new lesson waits behind the loading screen until A.
            TutorialScreen lesson = game.Top<TutorialScreen>();
            Assert.NotSame(old, lesson);
            Assert.True(IndexOf(lesson) < IndexOf(loading));
            // The new lesson sits below the loading screen and stays paused until A is pressed
            // there.
            Assert.True(lesson.IsPaused);
            game.Press(loading, Buttons.A);
            Assert.Null(game.Top<LoadingScreen>());
            Assert.Same(lesson, game.WaitFor<TutorialScreen>());
        }

        [Fact]
        public void OlderLoadingScreenHandsOverToTheScreensItLoads()
        {
            BackgroundScreen title = new BackgroundScreen();
            LoadingScreenOld.Load(game.ScreenManager, false, PlayerIndex.One, title);

            Assert.Same(title, game.WaitFor<BackgroundScreen>());
            Assert.Null(game.Top<LoadingScreenOld>());
        }
    }
}
