namespace XnaProject.BloomPostprocess
{
    /// <summary>
    /// The values that control the bloom: how bright a pixel must be to glow, how far the glow
    /// spreads, and how strongly the glow and the scene are mixed back together.
    /// </summary>
    public class BloomSettings
    {
        #region Fields

        /// <summary>
        /// Brightness from 0 to 1 above which a pixel starts to glow.
        /// </summary>
        public readonly float BloomThreshold;

        /// <summary>
        /// How far the glow spreads, in pixels of the half-size glow image.
        /// </summary>
        public readonly float BlurAmount;

        /// <summary>
        /// How strongly the glow is added to the scene.
        /// </summary>
        public readonly float BloomIntensity;

        /// <summary>
        /// How strongly the scene itself is drawn under the glow.
        /// </summary>
        public readonly float BaseIntensity;

        #endregion

        public BloomSettings(float bloomThreshold, float blurAmount,
                             float bloomIntensity, float baseIntensity)
        {
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
        }

        /// <summary>
        /// The presets the screens choose from: 5 for menus and battles, 6 for the red-out when a
        /// battle's time runs out, 7 for the tutorial.
        /// </summary>
        public static BloomSettings[] PresetSettings =
        {
            //                Thresh  Blur Bloom  Base
            new BloomSettings(0.25f,  4,   1.25f, 1),
            new BloomSettings(0,      3,   1,     1),
            new BloomSettings(0.5f,   8,   2,     1),
            new BloomSettings(0.25f,  4,   2,     1),
            new BloomSettings(0,      2,   1,     0.1f),
            new BloomSettings(0.5f,   2,   1,     1),
            new BloomSettings(0,      8,   2,     0.6f),
            new BloomSettings(0.6f,   3,   0.75f, 1),
        };
    }
}
