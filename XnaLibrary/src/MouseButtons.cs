namespace XnaLibrary
{
    /// <summary>
    /// Mouse buttons that InputManager.IsMouseButtonPress can test.
    /// </summary>
    public enum MouseButtons
    {
        Left
    }
}
