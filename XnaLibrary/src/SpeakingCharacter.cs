namespace XnaLibrary
{
    /// <summary>
    /// Who a Speaker shows.
    /// </summary>
    public enum SpeakingCharacter
    {
        Chieftain,
        Cornelious,
        Elder
    }
}
