/*
 * Holds a sprite character's position, flip and tint, and draws its current animation, which
 * starts as the Idle clip of a SoldierAnimation loaded through the content manager. LoadContent
 * must run before Update or Draw, because both dereference CurrentSprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaLibrary;
using Microsoft.Xna.Framework.Content;

namespace XnaProject
{
    public class Character
    {        
        #region Constructors

        public Character()
        {
        }


        public Character(Vector2 position, SpriteEffects flip)
        {
            Position = position;
            Flip = flip;
        }

        #endregion

        #region Prperties
        
        public SoldierAnimation Animations { get; set; }

        public Animation CurrentSprite { get; set; }

        Vector2 position;

        public Vector2 Position
        {
            get { return position; }
            set { position.X = value.X; position.Y = value.Y; }
        }

        SpriteEffects flip;
        public SpriteEffects Flip
        {
            get { return flip; }
            set { flip = value; }
        }

        public Color Color = Color.White;

        #endregion

        public void LoadContent(ContentManager content, string assetName)
        {
            Animations = content.Load<SoldierAnimation>(assetName);
            CurrentSprite = Animations.Idle;
        }

        /// <summary>
        /// Only advances the current animation's frame timer by the elapsed time; position and flip
        /// are changed solely through the properties.
        /// </summary>
        public void Update(float elapsed)
        {            
            CurrentSprite.UpdateFrame(elapsed);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Depth is the reciprocal of Y plus half the texture height, so characters lower on
            // screen get smaller values. At Y 100 with a 64-pixel texture it is 1/132, about
            // 0.0076.
            CurrentSprite.Depth = 1f /(position.Y + (CurrentSprite.Texture.Height/2));
            CurrentSprite.DrawFrame(spriteBatch, position, flip, Color , Color.A, 1f);
        }

    }    
}
