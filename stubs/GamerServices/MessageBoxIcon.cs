// Stands in for Microsoft.Xna.Framework.GamerServices.MessageBoxIcon (Xbox Live guide), which
// MonoGame lacks.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The icon a guide message box shows.
    /// </summary>
    public enum MessageBoxIcon
    {
        Warning,
    }
}
