// Stands in for Microsoft.Xna.Framework.GamerServices.SignedInGamerCollection (Xbox Live profiles),
// which MonoGame lacks.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The signed-in profiles, one place per pad.
    /// </summary>
    public sealed class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        internal SignedInGamerCollection()
        {
        }

        /// <summary>
        /// The profile signed in on that pad, or null if none is.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        /// <summary>
        /// Signs the profile in on its pad.
        /// </summary>
        internal void Add(SignedInGamer gamer)
        {
            gamers[(int)gamer.PlayerIndex] = gamer;
        }
    }
}
