using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// The building in a zone, or the beacon by the aliens' base on levels without zone capture.
    /// Control points build it: toward +100 the aliens' beacon rises, toward -100 the cavemen's
    /// fire. An Elder base is the elder's hut; LandMine and Stun bases also fight the cavemen
    /// while the aliens lead the zone.
    /// </summary>
    public class BaseArea
    {
        #region Fields

        Base type;

        Animation fireSprite;
        Animation beaconSprite;
        Texture2D hutTexture;
        Texture2D mineTexture;
        Texture2D turretTexture;
        Texture2D boltTexture;
        Texture2D pixelTexture;

        /// <summary>
        /// From -1 (fire fully built) to 1 (beacon fully built).
        /// </summary>
        float progress;

        float turretTimer;
        float mineTimer;
        bool armed;
        float explosionTimer;

        List<Bolt> bolts = new List<Bolt>();

        /// <summary>
        /// A stun bolt on its way to a caveman.
        /// </summary>
        class Bolt
        {
            public Vector2 Position;
            public Soldier Target;
        }

        const float turretRange = 420f;
        const float turretInterval = 2.5f;
        const float boltSpeed = 500f;
        const int boltDamage = 8;
        const float stunTime = 1.5f;

        const float mineTrigger = 60f;
        const float mineBlast = 130f;
        const int mineDamage = 35;
        const float mineRearm = 5f;

        #endregion

        #region Properties

        /// <summary>
        /// Foot of the building in the world.
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// What the base holds.
        /// </summary>
        public Base Type
        {
            get { return type; }
        }

        #endregion

        #region Initialization

        public BaseArea(Base type, Vector2 position)
        {
            this.type = type;
            Position = position;
        }

        public void LoadContent(ContentManager content)
        {
            fireSprite = new Animation(new Vector2(40, 78), 0f, 1f, 0f);
            fireSprite.Load(content, "Textures/Bases/fire", 4, 8);
            beaconSprite = new Animation(new Vector2(40, 118), 0f, 1f, 0f);
            beaconSprite.Load(content, "Textures/Bases/beacon", 4, 6);
            pixelTexture = content.Load<Texture2D>("Textures/Icons/HealthBarWhite");

            switch (type)
            {
                case Base.Elder:
                    hutTexture = content.Load<Texture2D>("Textures/Bases/elder_hut");
                    break;
                case Base.LandMine:
                    mineTexture = content.Load<Texture2D>("Textures/Bases/landmine");
                    break;
                case Base.Stun:
                    turretTexture = content.Load<Texture2D>("Textures/Bases/stun_turret");
                    boltTexture = content.Load<Texture2D>("Textures/Bases/stun_bolt");
                    break;
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Builds the beacon or the fire to match controlPoints and animates it. Every caller
        /// passes null as the last argument.
        /// </summary>
        public void Update(GameTime gameTime, int controlPoints, object unused)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            progress = MathHelper.Clamp(controlPoints / 100f, -1f, 1f);

            if (fireSprite != null)
            {
                fireSprite.UpdateFrame(elapsed);
                beaconSprite.UpdateFrame(elapsed);
            }
        }

        /// <summary>
        /// Lets a Stun or LandMine base fight while the aliens lead the zone (controlPoints above
        /// 0). The stun turret shoots the nearest caveman in range inside bounds every few seconds;
        /// the bolt hurts and stuns him. The mine goes off when a caveman steps near it, hurts every
        /// caveman around it and arms again after a while.
        /// </summary>
        public void UpdateTurret(GameTime gameTime, int controlPoints, List<Soldier> cavemen, Rectangle bounds)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            bool active = controlPoints > 0;

            switch (type)
            {
                case Base.Stun:
                    UpdateBolts(elapsed);
                    if (turretTimer > 0)
                    {
                        turretTimer -= elapsed;
                    }
                    if (active && turretTimer <= 0)
                    {
                        Soldier target = null;
                        float nearest = turretRange;
                        foreach (Soldier soldier in cavemen)
                        {
                            float distance = Vector2.Distance(soldier.Position, Position);
                            if (soldier.State != SoldierState.Dead && soldier.State != SoldierState.Hidden &&
                                bounds.Contains((int)soldier.Position.X, (int)soldier.Position.Y) &&
                                distance <= nearest)
                            {
                                nearest = distance;
                                target = soldier;
                            }
                        }
                        if (target != null)
                        {
                            Bolt bolt = new Bolt();
                            bolt.Position = new Vector2(Position.X, Position.Y - 40);
                            bolt.Target = target;
                            bolts.Add(bolt);
                            turretTimer = turretInterval;
                        }
                    }
                    break;

                case Base.LandMine:
                    if (explosionTimer > 0)
                    {
                        explosionTimer -= elapsed;
                    }
                    if (!armed)
                    {
                        mineTimer -= elapsed;
                        if (mineTimer <= 0)
                        {
                            armed = true;
                        }
                    }
                    if (active && armed)
                    {
                        bool triggered = false;
                        foreach (Soldier soldier in cavemen)
                        {
                            if (soldier.State != SoldierState.Dead && soldier.State != SoldierState.Hidden &&
                                Vector2.Distance(soldier.Position, Position) <= mineTrigger)
                            {
                                triggered = true;
                                break;
                            }
                        }
                        if (triggered)
                        {
                            foreach (Soldier soldier in cavemen)
                            {
                                if (Vector2.Distance(soldier.Position, Position) <= mineBlast)
                                {
                                    soldier.TakeDamage(mineDamage, null);
                                }
                            }
                            armed = false;
                            mineTimer = mineRearm;
                            explosionTimer = 0.5f;
                        }
                    }
                    break;
            }
        }

        void UpdateBolts(float elapsed)
        {
            for (int i = bolts.Count - 1; i >= 0; i--)
            {
                Bolt bolt = bolts[i];
                Vector2 aim = new Vector2(bolt.Target.Position.X, bolt.Target.Position.Y - bolt.Target.FrameSize / 2);
                Vector2 offset = aim - bolt.Position;
                float distance = offset.Length();
                float step = boltSpeed * elapsed;

                if (distance <= step)
                {
                    bolt.Target.TakeDamage(boltDamage, null);
                    bolt.Target.Stun(stunTime);
                    bolts.RemoveAt(i);
                }
                else
                {
                    bolt.Position += offset / distance * step;
                }
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the building as far as it is built; with showProgress a bar under it shows how
        /// far the zone leans to either side.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, bool showProgress)
        {
            float depth = 1f / (Position.Y + 2);

            switch (type)
            {
                case Base.Elder:
                    spriteBatch.Draw(hutTexture, Position, null, Color.White, 0f,
                                     new Vector2(hutTexture.Width / 2, hutTexture.Height), 1f, SpriteEffects.None, depth);
                    break;
                case Base.LandMine:
                    Color mineColor = armed && progress > 0 ? Color.White : Color.Gray;
                    if (explosionTimer > 0)
                    {
                        mineColor = Color.OrangeRed;
                    }
                    spriteBatch.Draw(mineTexture, Position, null, mineColor, 0f,
                                     new Vector2(mineTexture.Width / 2, mineTexture.Height / 2), 1f, SpriteEffects.None, depth);
                    break;
                case Base.Stun:
                    spriteBatch.Draw(turretTexture, Position, null, progress > 0 ? Color.White : Color.Gray, 0f,
                                     new Vector2(turretTexture.Width / 2, turretTexture.Height), 1f, SpriteEffects.None, depth);
                    foreach (Bolt bolt in bolts)
                    {
                        spriteBatch.Draw(boltTexture, bolt.Position, null, Color.White, 0f,
                                         new Vector2(boltTexture.Width / 2, boltTexture.Height / 2), 1f, SpriteEffects.None, 0.0002f);
                    }
                    break;
            }

            // The beacon and the fire grow from nothing to full size as the zone is taken.
            if (progress > 0)
            {
                beaconSprite.Depth = depth * 0.99f;
                beaconSprite.DrawFrame(spriteBatch, Position, SpriteEffects.None, progress);
            }
            else if (progress < 0)
            {
                fireSprite.Depth = depth * 0.99f;
                fireSprite.DrawFrame(spriteBatch, Position, SpriteEffects.None, -progress);
            }

            if (showProgress && pixelTexture != null)
            {
                Rectangle bar = new Rectangle((int)Position.X - 30, (int)Position.Y + 6, 60, 5);
                spriteBatch.Draw(pixelTexture, bar, null, Color.Black * 0.6f, 0f, Vector2.Zero, SpriteEffects.None, depth * 0.98f);
                int width = (int)(Math.Abs(progress) * bar.Width);
                Rectangle fill = new Rectangle(bar.X, bar.Y, width, bar.Height);
                spriteBatch.Draw(pixelTexture, fill, null, progress < 0 ? Color.Orange : Color.LimeGreen, 0f,
                                 Vector2.Zero, SpriteEffects.None, depth * 0.97f);
            }
        }

        #endregion
    }
}
