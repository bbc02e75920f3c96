namespace XnaLibrary
{
    /// <summary>
    /// Where on the screen a Speaker stands.
    /// </summary>
    public enum SpeakingPosition
    {
        Center,
        Left,
        Right,
        TopLeft
    }
}
