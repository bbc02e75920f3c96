/*
 * DisplayEvent is one layer of a cutscene: a texture name, the texture itself, and a fade track
 * and a movement track of keyframes. Names that start with "font", in any letter case, are text
 * layers. For these the texture is built by FontSpecialEffects from fields in the name and is not
 * loaded as an asset. DisplayEventContentReader reads the name, then the fade track, then the
 * movement track, and then calls Load. Load only produces text textures, so image layers keep a
 * null texture until DelayedLoad loads them through a ContentManager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace CutscenesLibrary
{
    public class DisplayEvent
    {
		/// <summary>
		/// Kept out of content serialization; it is filled at run time by LoadFont or DelayedLoad.
		/// </summary>
		[ContentSerializerIgnore]
		public Texture2D _texture;

		public string textureName;
		public DisplayEventFade displayEventFade;
		public DisplayEventMovement displayEventMovement;

		Color internalFontColor = Color.DarkGray;
		Color externalFontColor = Color.White;

        public DisplayEvent(){}

        // Copy constructor
        public DisplayEvent(DisplayEvent original)
        {
            textureName = original.textureName;
            _texture = original._texture;
            // The movement and fade tracks are copied keyframe by keyframe, so editing the copy's
            // keyframes leaves the original layer unchanged; the texture object itself is shared
            // between the two.
            displayEventMovement = new DisplayEventMovement(original.displayEventMovement);
            displayEventFade = new DisplayEventFade(original.displayEventFade);
        }

		//Create texture data
        public void Load(ContentManager content)
        {
            // Only text layers get a texture here; image layers are left for DelayedLoad.
            if (textureName.ToLower().StartsWith("font"))
            {
                LoadFont();
            }
            else
            {
            }
        }

        
        public void LoadFont()
        {
            if (textureName.ToLower().StartsWith("font"))
            {
                // e.g. Font_XX_ZZ_YY_Hi_hello
                // XX = font
                // ZZ = inner colour
                // YY = outer colour

                int internalColourID = System.Int32.Parse(textureName.Substring(8, 2));
                // Parsing uses fixed character offsets, so each number must be exactly two digits.
                // For example "Font_20_02_30_Hi_there" gives font 20, inner colour 2, outer
                // colour 30 and the text "Hi there".
                int externalColourID = System.Int32.Parse(textureName.Substring(11, 2));
                // Characters 5 and 6 give the font number, 8 and 9 the inner colour and 11 and 12
                // the outer colour; a name shorter than 14 characters fails in Substring, and
                // non-digits fail in Parse.
                int fontID = System.Int32.Parse(textureName.Substring(5, 2));
                // Every underscore after character 14 becomes a space, so the displayed text
                // cannot contain an underscore.
                string text = textureName.Substring(14).Replace('_',' ');

                // A text layer's texture is generated each time this runs, and it replaces any
                // texture held before.
                _texture = FontSpecialEffects.Instance.ProduceOutlineFontTexture(text,fontID,internalColourID,externalColourID);
            }
        }

        /// <summary>
        /// Loads the texture stored in the _texture object
        /// </summary>
        /// <param name="content">Current content manager</param>
        public string DelayedLoad(ContentManager content)
        {
            // Returns the asset name only for image layers, so the caller can record what was
            // loaded; text layers return an empty string, which AddToContentList skips.
            if (textureName.ToLower().StartsWith("font"))
            {
                LoadFont();
            }
            else
            {
                _texture = content.Load<Texture2D>(textureName);
                return textureName;
            }
            return "";
        }

        public bool IsText()
        {
            // The same case-insensitive "font" prefix test that Load and DelayedLoad use.
            return textureName.ToLower().StartsWith("font");
        }
    }

    public class DisplayEventContentReader : ContentTypeReader<DisplayEvent>
    {
        protected override DisplayEvent Read(ContentReader input, DisplayEvent existingInstance)
        {
            DisplayEvent returnObject = new DisplayEvent();

            // The stream must hold the name, then the fade object, then the movement object, in
            // this order.
            returnObject.textureName = input.ReadString();
            returnObject.displayEventFade = input.ReadObject<DisplayEventFade>();
            returnObject.displayEventMovement = input.ReadObject<DisplayEventMovement>();
            // Text layers get their texture as soon as they are read; image layers stay null here.
            returnObject.Load(input.ContentManager);
            return returnObject;
        }
    }
}
