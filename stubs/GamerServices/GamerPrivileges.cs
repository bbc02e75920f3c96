// Stands in for Microsoft.Xna.Framework.GamerServices.GamerPrivileges (Xbox Live), which MonoGame
// lacks.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// What a signed-in profile is allowed to do.
    /// </summary>
    public sealed class GamerPrivileges
    {
        readonly bool allowPurchaseContent;

        internal GamerPrivileges(bool allowPurchaseContent)
        {
            this.allowPurchaseContent = allowPurchaseContent;
        }

        /// <summary>
        /// True if the profile may buy content from the marketplace.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return allowPurchaseContent; }
        }
    }
}
