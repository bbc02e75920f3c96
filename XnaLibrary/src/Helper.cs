using System;

namespace XnaLibrary
{
    /// <summary>
    /// Shared helpers for the game.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// One random number generator for the whole game, so values drawn in the same frame
        /// still differ.
        /// </summary>
        public static readonly Random Random = new Random();
    }
}
