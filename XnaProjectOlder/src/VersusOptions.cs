/*
 * Static settings for versus games, with their starting defaults.
 */
namespace XnaProject
{
    class VersusOptions
    {
        public static string FileName = "";

        public static double Time = 3.0;

        public static bool IsMultiplayer = false;

        public static int Stars = 10;
    }
}
