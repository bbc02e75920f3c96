/*
 * Reads a DisplayIntroSystem from content without consuming any stream data, so the result is an
 * empty system with no scenes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace CutscenesLibrary
{
    public class DisplayEventCollectionContentReader : ContentTypeReader<DisplayIntroSystem>
    {
        protected override DisplayIntroSystem Read(ContentReader input, DisplayIntroSystem existingInstance)
        {
            return new DisplayIntroSystem();
        }
    }
}
