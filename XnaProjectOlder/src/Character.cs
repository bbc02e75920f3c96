/*
 * Holds a drawable figure: a position, a flip and a tint, plus a set of animations loaded from
 * content. LoadContent must run before Update or Draw, because both use CurrentSprite, which it
 * sets to the idle animation. Update advances the current animation by the elapsed seconds, and
 * Draw sets the sprite's depth from the vertical position before drawing the frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XnaLibrary;

namespace XnaProject
{
    public class Character
    {
        public XnaLibrary.SoldierAnimation Animations { get; set; }
        public Animation CurrentSprite { get; set; }

        Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            set
            {
                position.X = value.X;
                position.Y = value.Y;
            }
        }

        SpriteEffects flip;
        public SpriteEffects Flip
        {
            get { return flip; }
            set { flip = value; }
        }

        public Color Color = Color.White;

        public Character()
        {
        }

        public Character(Vector2 position, SpriteEffects flip)
        {
            this.position = position;
            this.flip = flip;
        }

        public void LoadContent(ContentManager content, string assetName)
        {
            Animations = content.Load<XnaLibrary.SoldierAnimation>(assetName);
            CurrentSprite = Animations.Idle;
        }

        public void Update(float elapsed)
        {
            CurrentSprite.UpdateFrame(elapsed);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Depth shrinks as the figure sits lower on screen: with Y 300 and texture height 100,
            // the depth is 1 / (300 + 50) = 1/350.
            CurrentSprite.Depth = 1.0f / (position.Y + CurrentSprite.Texture.Height / 2);
            CurrentSprite.DrawFrame(spriteBatch, position, flip, Color, Color.A, 1.0f);
        }

    }
}
