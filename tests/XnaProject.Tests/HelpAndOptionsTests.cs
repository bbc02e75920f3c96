/*
 * Drives the Help and Options menu through the shared game fixture by selecting entries and
 * pressing buttons on each child screen it opens. One test walks the three entries and checks
 * which screens stay active underneath and where Back and B return. The other feeds the credits
 * screen chosen elapsed times and pad states to trace its scroll speed, its stick and trigger
 * boosts and the moment it exits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// Help and Options: its entries, the controls picture and the credits.
    /// </summary>
    [Collection("Game")]
    public class HelpAndOptionsTests
    {
        readonly GameFixture game;

        public HelpAndOptionsTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Goes through the main menu as a player does, so every test starts from the same stack:
        /// title, main menu, help.
        /// </summary>
        HelpAndOptionsScreen OpenHelp()
        {
            game.Select(MainMenuTests.OpenMainMenu(game), "Help and Options");
            return game.WaitFor<HelpAndOptionsScreen>();
        }

        [Fact]
        public void HelpShowsTheControlsAndTheCreditsAndGoesBackToTheMainMenu()
        {
            HelpAndOptionsScreen help = OpenHelp();
            Assert.Equal(new[] { "How To Play", "Controls", "Credits" },
                         Peek.Field<List<MenuEntry>>(help, "menuEntries").Select(e => e.Text));

            // The controls picture pops up over the menu and Back takes it away at once.
            game.Select(help, "Controls");
            ControlsScreen controls = game.WaitFor<ControlsScreen>();
            Assert.True(controls.IsPopup);
            // The help screen below stays Active rather than being covered, because the controls
            // screen is a popup.
            Assert.Equal(ScreenState.Active, help.ScreenState);
            game.Press(controls, Buttons.Back);
            Assert.Null(game.Top<ControlsScreen>());

            game.Select(help, "Credits");
            CreditsScreen credits = game.WaitFor<CreditsScreen>();
            game.Press(credits, Buttons.B);
            Assert.Same(help, game.WaitFor<HelpAndOptionsScreen>());
            Assert.Null(game.Top<CreditsScreen>());

            game.Press(help, Buttons.B);
            // Forty ticks give the exiting help screen time to leave the stack before the check.
            game.Tick(40);
            Assert.Null(game.Top<HelpAndOptionsScreen>());
            Assert.Equal(ScreenState.Active, game.Top<MainMenuScreen>().ScreenState);
        }

        [Fact]
        public void CreditsClimbFiftyPixelsASecondFasterWithStickAndTriggersAndLeaveOncePastTheTop()
        {
            HelpAndOptionsScreen help = OpenHelp();
            game.Select(help, "Credits");
            CreditsScreen credits = game.WaitFor<CreditsScreen>();
            float height = Peek.Field<Texture2D>(credits, "creditsTexture").Height;
            float start = Peek.Field<Vector2>(credits, "position").Y;

            // A single update covering one full second, so the whole expected 50-pixel climb
            // happens at once.
            credits.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1)), false, false);
            Assert.Equal(start - 50, Peek.Field<Vector2>(credits, "position").Y, 3);

            // Stick up moves them 2 more a frame, each trigger 1 more; stick down does nothing.
            InputManager input = new InputManager();
            // Stick Y of 1 and both triggers at 1: the 4 extra pixels are 2 for the stick plus 1
            // for each trigger, taking the position from start - 50 to start - 54.
            input.CurrentGamePadStates[0] = new GamePadState(new Vector2(0, 1), Vector2.Zero, 1, 1, new Buttons[0]);
            credits.HandleInput(input);
            Assert.Equal(start - 54, Peek.Field<Vector2>(credits, "position").Y, 3);
            input.CurrentGamePadStates[0] = new GamePadState(new Vector2(0, -1), Vector2.Zero, 0, 0, new Buttons[0]);
            credits.HandleInput(input);
            Assert.Equal(start - 54, Peek.Field<Vector2>(credits, "position").Y, 3);

            // Still on screen while any of the picture shows; gone once its bottom is past the top.
            float seconds = (start - 54 + height) / 50;
            credits.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds - 0.1)), false, false);
            Assert.False(credits.IsExiting);
            credits.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.2)), false, false);
            Assert.True(credits.IsExiting);
            Assert.Same(help, game.WaitFor<HelpAndOptionsScreen>());
        }
    }
}
