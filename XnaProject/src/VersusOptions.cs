/*
 * Holds static settings for a versus game: file name, time, multiplayer flag and stars.
 */
using Microsoft.Xna;

namespace XnaProject
{
    class VersusOptions
    {
        static public string FileName = "";
        static public double Time = 3;
        static public bool IsMultiplayer = false;
        static public int Stars = 10;
    }
}
