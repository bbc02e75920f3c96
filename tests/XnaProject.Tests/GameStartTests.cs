/*
 * Checks what the shared game fixture leaves after startup: the splash was seen, the title screen
 * has a controlling player, and the game is in trial mode.
 */
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The game started the way Program.Main starts it.
    /// </summary>
    [Collection("Game")]
    public class GameStartTests
    {
        readonly GameFixture game;

        public GameStartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StartShowsTheSplashThenTheTitleScreen()
        {
            Assert.True(game.SawSplash);
            BackgroundScreen title = game.Title;
            Assert.NotNull(title);
            Assert.NotNull(title.ControllingPlayer);
            // Trial mode holds here because VersusTests turns it off only for its own tests and
            // turns it back on in Dispose.
            Assert.True(Guide.IsTrialMode);
        }
    }
}
