namespace XnaLibrary
{
    /// <summary>
    /// What a figure on the campaign map is doing: on its way somewhere, or standing at the
    /// place it was last sent to.
    /// </summary>
    public enum ObjectState
    {
        Moving,
        Standing
    }
}
