using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// The mouse's way of giving orders. Holding the left button opens a wheel of four coloured
    /// parts around the cursor, one per ship: blue above (reinforcements), green to the right
    /// (medic), yellow below (supplies), red to the left (pick-up). Dragging onto a part selects
    /// it; on the blue part a counter climbs while the button stays down. Releasing the button
    /// gives the order for the zone the wheel was opened on, the blue one as many times as the
    /// counter shows.
    /// </summary>
    public class InputWheel
    {
        #region Fields

        Texture2D segmentTexture;
        int holdFrames;

        /// <summary>
        /// Distance of the parts from the wheel's centre, and how far the cursor must move from
        /// the centre to select one.
        /// </summary>
        const float radius = 56f;
        const float deadZone = 20f;

        /// <summary>
        /// Frames the blue part must stay selected for the counter to climb by one.
        /// </summary>
        const int countFrames = 30;

        static readonly Vector2[] Directions =
        {
            new Vector2(0, -1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0)
        };

        static readonly Color[] Colors = { Color.RoyalBlue, Color.LimeGreen, Color.Gold, Color.Red };

        #endregion

        #region Properties

        /// <summary>
        /// True while the left button is held.
        /// </summary>
        internal bool IsActive { get; private set; }

        /// <summary>
        /// Where the wheel was opened, in the world.
        /// </summary>
        internal Vector2 Position { get; private set; }

        /// <summary>
        /// Selected part, the index of its ship; -1 for none.
        /// </summary>
        internal int Segment { get; private set; }

        /// <summary>
        /// How many times the order is given on release.
        /// </summary>
        internal int Count { get; private set; }

        #endregion

        #region Methods

        internal void LoadContent(ContentManager content)
        {
            segmentTexture = content.Load<Texture2D>("Textures/Hud/WheelSegment");
        }

        internal void Open(Vector2 position)
        {
            IsActive = true;
            Position = position;
            Segment = -1;
            Count = 0;
            holdFrames = 0;
        }

        /// <summary>
        /// Selects the part the cursor points to; on the blue part the counter climbs up to limit.
        /// </summary>
        internal void Track(Vector2 cursor, int limit)
        {
            Vector2 offset = cursor - Position;
            int segment = -1;
            if (offset.Length() >= deadZone)
            {
                if (Math.Abs(offset.X) > Math.Abs(offset.Y))
                {
                    segment = offset.X > 0 ? 1 : 3;
                }
                else
                {
                    segment = offset.Y < 0 ? 0 : 2;
                }
            }

            if (segment != Segment)
            {
                Segment = segment;
                holdFrames = 0;
                Count = segment >= 0 ? 1 : 0;
            }
            else if (segment == 0)
            {
                holdFrames++;
                if (holdFrames % countFrames == 0 && Count < limit)
                {
                    Count++;
                }
            }
        }

        internal void Close()
        {
            IsActive = false;
        }

        /// <summary>
        /// Draws the four parts around the point the wheel was opened on, the selected one bright,
        /// and the counter beside the blue part.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (!IsActive || segmentTexture == null)
            {
                return;
            }

            Vector2 origin = new Vector2(segmentTexture.Width / 2, segmentTexture.Height / 2);
            for (int i = 0; i < Directions.Length; i++)
            {
                float alpha = i == Segment ? 1f : 0.45f;
                spriteBatch.Draw(segmentTexture, Position + Directions[i] * radius, null, Colors[i] * alpha, 0f, origin,
                                 i == Segment ? 1.2f : 1f, SpriteEffects.None, 0f);
            }

            if (Segment == 0)
            {
                string count = Count.ToString();
                Vector2 position = Position + Directions[0] * radius;
                Vector2 textOrigin = Fonts.HudFont.MeasureString(count) / 2;
                spriteBatch.DrawString(Fonts.HudFont, count, position, Color.White, 0f, textOrigin, 1f, SpriteEffects.None, 0f);
            }
        }

        #endregion
    }
}
