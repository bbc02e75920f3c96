// Stands in for Microsoft.Xna.Framework.GamerServices.Gamer (Xbox Live profiles), which MonoGame
// lacks.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A profile, known by its gamertag.
    /// </summary>
    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        readonly string gamertag;

        internal Gamer(string gamertag)
        {
            this.gamertag = gamertag;
        }

        /// <summary>
        /// The profile's name.
        /// </summary>
        public string Gamertag
        {
            get { return gamertag; }
        }

        /// <summary>
        /// The profiles signed in on this machine, by pad.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }
}
