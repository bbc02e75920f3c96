using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A caveman or an alien. The level data gives only its Type and, for some aliens, the PickUp
    /// it carries; its health, ammo, sprites and place are set up when a commander or a zone loads
    /// it. Soldiers fight inside zones, ride in ships and, on the Space levels, walk the path.
    /// </summary>
    public class Soldier
    {
        #region Fields

        static int lastId;
        static Texture2D barTexture;

        int health;
        int ammo;

        Animation standSprite;
        Animation walkSprite;
        Animation deathSprite;

        /// <summary>
        /// Health regained a second while healing at a held zone, and the part of a point not yet
        /// handed out.
        /// </summary>
        float refuelRate;
        float refuelHealth;

        float fireTimer;
        float deathTimer;
        float stunTimer;
        bool walking;
        SpriteEffects flip = SpriteEffects.None;

        /// <summary>
        /// Time the death animation plays before the soldier is removed.
        /// </summary>
        const float deathTime = 1f;

        #endregion

        #region Data

        public SoldierType Type { get; set; }

        /// <summary>
        /// Item the soldier carries and drops when he dies; null for none.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public PickUp PickUp { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Number unique to this soldier; ships find the soldier they carry or collect by it.
        /// </summary>
        [ContentSerializerIgnore]
        public int ID { get; private set; }

        /// <summary>
        /// Health, kept between 0 and MaxHealth.
        /// </summary>
        [ContentSerializerIgnore]
        public int Health
        {
            get { return health; }
            set { health = (int)MathHelper.Clamp(value, 0, MaxHealth); }
        }

        [ContentSerializerIgnore]
        public int MaxHealth { get; private set; }

        /// <summary>
        /// Rocks or shots left, kept between 0 and MaxAmmo.
        /// </summary>
        [ContentSerializerIgnore]
        public int Ammo
        {
            get { return ammo; }
            set { ammo = (int)MathHelper.Clamp(value, 0, MaxAmmo); }
        }

        [ContentSerializerIgnore]
        public int MaxAmmo { get; private set; }

        /// <summary>
        /// Enemies this soldier has killed.
        /// </summary>
        [ContentSerializerIgnore]
        public int KillCount { get; private set; }

        /// <summary>
        /// Whole health regained this update while healing at a held zone: the soldier's rate a
        /// second, the part of a point left over carried to the next update.
        /// </summary>
        [ContentSerializerIgnore]
        public int RefuelHealthRate { get; private set; }

        [ContentSerializerIgnore]
        public SoldierState State { get; set; }

        /// <summary>
        /// Position of the soldier's feet in the world.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 Position { get; set; }

        /// <summary>
        /// Where the soldier is walking to: his place in a zone, or the node he was sent to.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 TargetPosition { get; set; }

        /// <summary>
        /// Position of the next path node on the way to the target.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 NextPosition { get; set; }

        /// <summary>
        /// Path node the soldier last reached; the node count once he has walked past the end.
        /// </summary>
        [ContentSerializerIgnore]
        public int CurrentNodeID { get; set; }

        /// <summary>
        /// Path node the soldier is walking to.
        /// </summary>
        [ContentSerializerIgnore]
        public int NextNodeID { get; set; }

        /// <summary>
        /// True while the soldier walks between two path nodes.
        /// </summary>
        [ContentSerializerIgnore]
        public bool IsMoving { get; set; }

        /// <summary>
        /// True while the soldier is healing below full health.
        /// </summary>
        [ContentSerializerIgnore]
        public bool IsRefreshing { get; set; }

        /// <summary>
        /// True while a pick-up ship is on its way to collect the soldier.
        /// </summary>
        [ContentSerializerIgnore]
        public bool IsGettingPickedUp { get; set; }

        /// <summary>
        /// Draws the health bar with the soldier at all times (the character to protect).
        /// </summary>
        [ContentSerializerIgnore]
        public bool ShowHealthBar { get; set; }

        [ContentSerializerIgnore]
        public bool HasPickUp
        {
            get { return PickUp != null; }
        }

        [ContentSerializerIgnore]
        public bool IsDeadOrDying
        {
            get { return State == SoldierState.Dead; }
        }

        /// <summary>
        /// The area the soldier's sprite covers.
        /// </summary>
        [ContentSerializerIgnore]
        public Rectangle BoundingRect
        {
            get
            {
                return new Rectangle((int)Position.X - FrameSize / 2, (int)Position.Y - FrameSize,
                                     FrameSize, FrameSize);
            }
        }

        /// <summary>
        /// 0 for a caveman's side, 1 for an alien's.
        /// </summary>
        internal int Side { get; set; }

        internal int Damage { get; private set; }

        /// <summary>
        /// Seconds between two throws or shots.
        /// </summary>
        internal float FireInterval { get; private set; }

        /// <summary>
        /// Walking speed in pixels per second.
        /// </summary>
        internal float Speed { get; private set; }

        /// <summary>
        /// Index of the soldier's place in his zone; -1 while he has none.
        /// </summary>
        internal int ZoneSlot { get; set; }

        /// <summary>
        /// Path node the soldier was sent to.
        /// </summary>
        internal int TargetNodeID { get; set; }

        /// <summary>
        /// Zone the soldier walks to on a path level; -1 for none.
        /// </summary>
        internal int ZoneTarget { get; set; }

        /// <summary>
        /// Small offset from the path nodes so a group does not stand on one spot.
        /// </summary>
        internal Vector2 Spread { get; set; }

        internal bool IsStunned
        {
            get { return stunTimer > 0; }
        }

        internal bool CanFire
        {
            get { return fireTimer <= 0; }
        }

        /// <summary>
        /// True once the death animation has played.
        /// </summary>
        internal bool IsRemovable
        {
            get { return State == SoldierState.Dead && deathTimer <= 0; }
        }

        /// <summary>
        /// Width and height of one sprite frame.
        /// </summary>
        internal int FrameSize
        {
            get
            {
                switch (Type)
                {
                    case SoldierType.Arnie:
                        return 60;
                    case SoldierType.Cornelious:
                        return 80;
                    default:
                        return 40;
                }
            }
        }

        #endregion

        #region Initialization

        public Soldier()
        {
            ID = ++lastId;
            ZoneSlot = -1;
            ZoneTarget = -1;
        }

        /// <summary>
        /// A new soldier like soldier, standing at position and walking to targetPosition.
        /// </summary>
        public Soldier(Soldier soldier, Vector2 position, Vector2 targetPosition)
            : this()
        {
            CloneNew(soldier);
            Position = position;
            TargetPosition = targetPosition;
        }

        /// <summary>
        /// Becomes a fresh soldier of soldier's kind: same type, side, strength, sprites and
        /// carried item, full health and ammo, no kills, and a number of its own.
        /// </summary>
        public void CloneNew(Soldier soldier)
        {
            ID = ++lastId;
            Type = soldier.Type;
            Side = soldier.Side;
            PickUp = soldier.PickUp;
            MaxHealth = soldier.MaxHealth;
            MaxAmmo = soldier.MaxAmmo;
            Damage = soldier.Damage;
            FireInterval = soldier.FireInterval;
            Speed = soldier.Speed;
            refuelRate = soldier.refuelRate;
            Health = MaxHealth;
            Ammo = MaxAmmo;
            KillCount = 0;
            State = SoldierState.Idle;
            Position = soldier.Position;
            TargetPosition = soldier.Position;
            ZoneSlot = -1;
            ZoneTarget = -1;
            fireTimer = FireInterval;
            deathTimer = 0;
            stunTimer = 0;

            if (soldier.standSprite != null)
            {
                standSprite = new Animation(soldier.standSprite);
                walkSprite = new Animation(soldier.walkSprite);
                deathSprite = new Animation(soldier.deathSprite);
            }
        }

        /// <summary>
        /// Sets the soldier up for battle on side (0 cavemen, 1 aliens): the strength of his type
        /// raised by the army's upgrades (army may be null), full health and ammo, and his sprites.
        /// content may be null when the sprites are not needed.
        /// </summary>
        internal void Load(ContentManager content, int side, ArmyData army)
        {
            Side = side;
            string stand, walk, death;
            int standFrames, walkFrames;

            switch (Type)
            {
                case SoldierType.Alien:
                    MaxHealth = 80; MaxAmmo = 12; Damage = 10; FireInterval = 1.2f; Speed = 80f;
                    refuelRate = 5f;
                    stand = "Textures/Characters/alien_standing"; standFrames = 5;
                    walk = "Textures/Characters/alien_walk"; walkFrames = 8;
                    death = "Textures/Characters/alien_death";
                    break;
                case SoldierType.Arnie:
                    MaxHealth = 250; MaxAmmo = 20; Damage = 25; FireInterval = 0.8f; Speed = 100f;
                    refuelRate = 120f;
                    stand = "Textures/Characters/arnie_stand"; standFrames = 6;
                    walk = "Textures/Characters/arnie_walk"; walkFrames = 12;
                    death = "Textures/Characters/arnie_death";
                    break;
                case SoldierType.Cornelious:
                    MaxHealth = 150; MaxAmmo = 10; Damage = 15; FireInterval = 1f; Speed = 70f;
                    refuelRate = 60f;
                    stand = "Textures/Characters/cornelius_raise_staff"; standFrames = 4;
                    walk = "Textures/Characters/cornelius_raise_staff"; walkFrames = 4;
                    death = "Textures/Characters/cornelius_death";
                    break;
                default:
                    MaxHealth = 100; MaxAmmo = 10; Damage = 10; FireInterval = 1f; Speed = 90f;
                    refuelRate = 60f;
                    stand = "Textures/Characters/caveman_standing"; standFrames = 3;
                    walk = "Textures/Characters/caveman_walk"; walkFrames = 8;
                    death = "Textures/Characters/caveman_death";
                    break;
            }

            if (army != null && army.Soldier != null)
            {
                MaxHealth += army.Soldier.Health * 20;
                MaxAmmo += army.Soldier.Ammo * 4;
                Damage += army.Soldier.Meat * 2;
            }

            Health = MaxHealth;
            Ammo = MaxAmmo;
            KillCount = 0;
            fireTimer = FireInterval;
            deathTimer = 0;
            stunTimer = 0;
            if (State != SoldierState.Hidden)
            {
                State = SoldierState.Idle;
            }
            flip = side == 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;

            if (content != null)
            {
                Vector2 origin = new Vector2(FrameSize / 2, FrameSize - 2);
                standSprite = new Animation(origin, 0f, 1f, 0f);
                standSprite.Load(content, stand, standFrames, standFrames + 2);
                walkSprite = new Animation(origin, 0f, 1f, 0f);
                walkSprite.Load(content, walk, walkFrames, 12);
                deathSprite = new Animation(origin, 0f, 1f, 0f);
                deathSprite.Load(content, death, 10, 10);
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Advances the timers, the health due this update and the sprite of the current state.
        /// </summary>
        internal void Update(float elapsed)
        {
            refuelHealth += refuelRate * elapsed;
            RefuelHealthRate = (int)refuelHealth;
            refuelHealth -= RefuelHealthRate;

            if (fireTimer > 0)
            {
                fireTimer -= elapsed;
            }
            if (stunTimer > 0)
            {
                stunTimer -= elapsed;
            }
            if (State == SoldierState.Dead && deathTimer > 0)
            {
                deathTimer -= elapsed;
            }

            Animation sprite = CurrentSprite;
            if (sprite != null && !(State == SoldierState.Dead && deathTimer <= 0))
            {
                sprite.UpdateFrame(elapsed);
            }
            walking = false;
        }

        /// <summary>
        /// Walks toward target; true once the soldier stands on it. A stunned soldier stays put.
        /// </summary>
        internal bool MoveTowards(Vector2 target, float elapsed)
        {
            if (IsStunned || State == SoldierState.Dead)
            {
                return false;
            }

            Vector2 offset = target - Position;
            float distance = offset.Length();
            float step = Speed * elapsed;

            if (distance <= step)
            {
                Position = target;
                return true;
            }

            Position += offset / distance * step;
            walking = true;
            if (offset.X != 0)
            {
                flip = offset.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            }
            return false;
        }

        /// <summary>
        /// Turns the soldier toward a point, e.g. the enemy he throws at.
        /// </summary>
        internal void Face(Vector2 point)
        {
            if (point.X != Position.X)
            {
                flip = point.X < Position.X ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            }
        }

        /// <summary>
        /// Spends one ammo and starts waiting for the next throw.
        /// </summary>
        internal void Fire()
        {
            Ammo--;
            fireTimer = FireInterval;
        }

        /// <summary>
        /// Makes the next throw wait longer, e.g. for an alien that is not on guard.
        /// </summary>
        internal void Delay(float seconds)
        {
            fireTimer += seconds;
        }

        /// <summary>
        /// Takes a hit; at no health the soldier dies and attacker (may be null) counts a kill.
        /// </summary>
        internal void TakeDamage(int amount, Soldier attacker)
        {
            if (State == SoldierState.Dead || State == SoldierState.Hidden)
            {
                return;
            }

            Health -= amount;
            if (Health <= 0)
            {
                Die();
                if (attacker != null)
                {
                    attacker.KillCount++;
                }
            }
        }

        internal void Die()
        {
            State = SoldierState.Dead;
            deathTimer = deathTime;
            IsMoving = false;
            IsRefreshing = false;
            IsGettingPickedUp = false;
        }

        /// <summary>
        /// Stops the soldier from walking and throwing for a while.
        /// </summary>
        internal void Stun(float seconds)
        {
            stunTimer = Math.Max(stunTimer, seconds);
            fireTimer = Math.Max(fireTimer, seconds);
        }

        /// <summary>
        /// Fills health and ammo up to their maximums.
        /// </summary>
        public void Refuel()
        {
            Health = MaxHealth;
            Ammo = MaxAmmo;
        }

        #endregion

        #region Draw

        Animation CurrentSprite
        {
            get
            {
                if (State == SoldierState.Dead)
                {
                    return deathSprite;
                }
                if (walking || IsMoving)
                {
                    return walkSprite;
                }
                return standSprite;
            }
        }

        /// <summary>
        /// Draws the soldier, sorted by the height of his feet; a hidden soldier is not drawn.
        /// </summary>
        internal void Draw(SpriteBatch spriteBatch)
        {
            Animation sprite = CurrentSprite;
            if (State == SoldierState.Hidden || sprite == null)
            {
                return;
            }

            sprite.Depth = 1f / (Position.Y + 2);
            sprite.DrawFrame(spriteBatch, Position, flip, 1f);

            if (ShowHealthBar && State != SoldierState.Dead)
            {
                DrawHealthBar(spriteBatch);
            }
        }

        /// <summary>
        /// Draws a small health bar above the soldier's head.
        /// </summary>
        public void DrawHealthBar(SpriteBatch spriteBatch)
        {
            Rectangle bar = new Rectangle((int)Position.X - 18, (int)Position.Y - FrameSize - 8, 36, 5);
            DrawBar(spriteBatch, bar);
        }

        /// <summary>
        /// Draws a large health bar whose left end is centred on position (the HUD).
        /// </summary>
        public void DrawHealthBar(Vector2 position, SpriteBatch spriteBatch)
        {
            Rectangle bar = new Rectangle((int)position.X, (int)position.Y - 7, 150, 14);
            DrawBar(spriteBatch, bar);
        }

        void DrawBar(SpriteBatch spriteBatch, Rectangle bar)
        {
            if (barTexture == null || barTexture.IsDisposed)
            {
                barTexture = AssetManager.GetTexture("Textures/Icons/HealthBarWhite");
            }

            float ratio = MaxHealth > 0 ? (float)Health / MaxHealth : 0f;
            Color color;
            if (IsRefreshing)
            {
                color = Color.LightSkyBlue;
            }
            else if (ratio > 0.5f)
            {
                color = Color.LimeGreen;
            }
            else if (ratio > 0.25f)
            {
                color = Color.Yellow;
            }
            else
            {
                color = Color.Red;
            }

            Rectangle border = new Rectangle(bar.X - 1, bar.Y - 1, bar.Width + 2, bar.Height + 2);
            Rectangle fill = new Rectangle(bar.X, bar.Y, (int)(bar.Width * ratio), bar.Height);

            spriteBatch.Draw(barTexture, border, null, Color.Black, 0f, Vector2.Zero, SpriteEffects.None, 0.00006f);
            spriteBatch.Draw(barTexture, fill, null, color, 0f, Vector2.Zero, SpriteEffects.None, 0.00005f);
        }

        /// <summary>
        /// Draws texture (an arrow) bobbing over the soldier's head, faded to alpha (0 to 1); the
        /// level marks the soldiers a pick-up ship is coming for this way.
        /// </summary>
        public void DrawPickUp(SpriteBatch spriteBatch, GameTime gameTime, Texture2D texture, float alpha)
        {
            float bob = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 6) * 4;
            Vector2 position = new Vector2(Position.X, Position.Y - FrameSize - 12 + bob);
            Vector2 origin = new Vector2(texture.Width / 2, texture.Height);

            spriteBatch.Draw(texture, position, null, Color.White * MathHelper.Clamp(alpha, 0f, 1f), 0f, origin, 1f,
                             SpriteEffects.None, 0.0001f);
        }

        #endregion
    }
}
