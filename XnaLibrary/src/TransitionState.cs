namespace XnaLibrary
{
    /// <summary>
    /// What a Transition is doing. The screens were written against several names for the same
    /// state, so those names share a value.
    /// </summary>
    public enum TransitionState
    {
        /// <summary>
        /// Fading in (and rising into place) until fully shown, then staying shown. A transition
        /// loaded with a display time fades back out once it has been shown that long, and ends
        /// in TransitionOff.
        /// </summary>
        TransitionOn,
        FadeIn = TransitionOn,
        Normal = TransitionOn,

        /// <summary>
        /// Fading out and in again, over and over.
        /// </summary>
        TransitionLoop,

        /// <summary>
        /// Fading out until hidden, then staying hidden. A new transition starts here, hidden.
        /// </summary>
        TransitionOff,
        Off = TransitionOff,
        End = TransitionOff,
        Destructor = TransitionOff,

        /// <summary>
        /// Hidden at once.
        /// </summary>
        TransitionStop
    }
}
