using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using XnaProject;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The game started the way Program.Main starts it, one frame at a time.
    /// </summary>
    public class GameStartTests
    {
        [Fact]
        public void StartShowsTheSplashThenTheTitleScreen()
        {
            using (XnaProjectGame game = new XnaProjectGame())
            {
                game.RunOneFrame();
                ScreenManager screenManager = game.Components.OfType<ScreenManager>().Single();

                bool sawSplash = false;
                for (int frame = 0; frame < 600 && !screenManager.GetScreens().Any(s => s is BackgroundScreen); frame++)
                {
                    sawSplash |= screenManager.GetScreens().Any(s => s is SplashScreen);
                    game.RunOneFrame();
                }

                Assert.True(sawSplash);
                BackgroundScreen title = screenManager.GetScreens().OfType<BackgroundScreen>().Single();
                Assert.NotNull(title.ControllingPlayer);
                Assert.True(Guide.IsTrialMode);
            }
        }
    }
}
