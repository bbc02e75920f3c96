// Stands in for Microsoft.Xna.Framework.GamerServices.SignedInGamer (Xbox Live profiles), which
// MonoGame lacks: a local profile signed in on one pad.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A local profile signed in on a pad. Its gamertag names the pad ("Player1" for pad one).
    /// </summary>
    public sealed class SignedInGamer : Gamer
    {
        readonly PlayerIndex playerIndex;
        readonly bool isSignedInToLive;
        readonly GamerPrivileges privileges;

        internal SignedInGamer(PlayerIndex playerIndex)
            : base("Player" + ((int)playerIndex + 1))
        {
            this.playerIndex = playerIndex;

            // A local profile is not on Live, and buying content needs Live.
            isSignedInToLive = false;
            privileges = new GamerPrivileges(isSignedInToLive);
        }

        /// <summary>
        /// The pad the profile is signed in on.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        /// <summary>
        /// False: the profile is a local one.
        /// </summary>
        public bool IsSignedInToLive
        {
            get { return isSignedInToLive; }
        }

        /// <summary>
        /// What the profile may do.
        /// </summary>
        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }
    }
}
