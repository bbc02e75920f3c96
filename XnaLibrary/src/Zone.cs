using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A patch of ground both sides fight over. Soldiers in a zone throw at the enemies in the same
    /// zone. A side alone in the zone pushes its control points toward its end: -MaximumPoints for
    /// the cavemen (their fire is built), +MaximumPoints for the aliens (their beacon is built).
    /// The data gives the zone's place, ground texture, base and any soldiers already in it; the
    /// places of the soldiers come from the zone's template.
    /// </summary>
    public class Zone
    {
        #region Fields

        Texture2D grassTexture;
        Texture2D pixelTexture;
        Texture2D rockTexture;
        Texture2D laserTexture;

        List<Projectile> projectiles = new List<Projectile>();

        float controlValue;
        bool controlLoaded;

        /// <summary>
        /// Set once the zone has given the cavemen Colin; cleared when they lose it.
        /// </summary>
        bool arnieBuilt;

        /// <summary>
        /// Control points a side adds each second, for one soldier and for each soldier more, and
        /// the most it adds however many soldiers stand in the zone.
        /// </summary>
        const float captureRate = 4f;
        const float captureRatePerSoldier = 2f;
        const float maxCaptureRate = 14f;

        #endregion

        #region Data

        /// <summary>
        /// Index of the zone in the level's zone list.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Centre of the zone in the world; ships drop their soldiers here.
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// Texture asset of the zone's ground; also picks the zone's template.
        /// </summary>
        public string TextureGrassAsset { get; set; }

        /// <summary>
        /// Control points at which a side holds the zone.
        /// </summary>
        public int MaximumPoints { get; set; }

        /// <summary>
        /// From -MaximumPoints (cavemen hold the zone) to MaximumPoints (aliens hold it).
        /// </summary>
        public int ControlPoints { get; set; }

        public Base BaseBuild { get; set; }

        /// <summary>
        /// What the zone may not build for the side that takes it; "Arnie" stops it from giving
        /// the cavemen a copy of Colin.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public List<string> CannotBuild { get; set; }

        /// <summary>
        /// Soldiers in the zone, indexed by side (0 cavemen, 1 aliens).
        /// </summary>
        [ContentSerializer(Optional = true)]
        public List<Soldier>[] Soldiers { get; set; }

        #endregion

        #region Properties

        [ContentSerializerIgnore]
        public BaseArea BaseArea { get; private set; }

        /// <summary>
        /// Places of each side's soldiers in the world, from the zone's template.
        /// </summary>
        [ContentSerializerIgnore]
        public List<Vector2>[] SoldierPositions { get; private set; }

        /// <summary>
        /// Per side, true while that side holds the zone.
        /// </summary>
        [ContentSerializerIgnore]
        public bool[] HasControl { get; private set; }

        /// <summary>
        /// Per side, how far the zone leans toward that side (0 to MaximumPoints).
        /// </summary>
        [ContentSerializerIgnore]
        public int[] ScorePoints { get; private set; }

        /// <summary>
        /// Seconds the cavemen have held the zone without losing it.
        /// </summary>
        [ContentSerializerIgnore]
        public float HoldTime { get; private set; }

        /// <summary>
        /// Path node the zone stands on; -1 on levels without a path.
        /// </summary>
        [ContentSerializerIgnore]
        public int NodeID { get; private set; }

        /// <summary>
        /// Most soldiers of one side the zone holds.
        /// </summary>
        [ContentSerializerIgnore]
        public int MaxSoldierCount
        {
            get { return Math.Min(SoldierPositions[0].Count, SoldierPositions[1].Count); }
        }

        [ContentSerializerIgnore]
        public bool HasHumans
        {
            get { return HasSoldier(0); }
        }

        [ContentSerializerIgnore]
        public bool HasAliens
        {
            get { return HasSoldier(1); }
        }

        /// <summary>
        /// The ground the zone covers; the cursor picks the zone inside it.
        /// </summary>
        [ContentSerializerIgnore]
        public Rectangle Bounds
        {
            get
            {
                int width = grassTexture != null ? grassTexture.Width : 400;
                int height = grassTexture != null ? grassTexture.Height : 260;
                return new Rectangle((int)Position.X - width / 2, (int)Position.Y - height / 2, width, height);
            }
        }

        #endregion

        #region Initialization

        public Zone()
        {
            MaximumPoints = 100;
            CannotBuild = new List<string>();
            Soldiers = new List<Soldier>[] { new List<Soldier>(), new List<Soldier>() };
            SoldierPositions = new List<Vector2>[] { new List<Vector2>(), new List<Vector2>() };
            HasControl = new bool[2];
            ScorePoints = new int[2];
            NodeID = -1;
        }

        /// <summary>
        /// Makes the plain texture the zone draws its control bar with, and takes over the control
        /// points of the data.
        /// </summary>
        public void LoadContent(GraphicsDevice graphicsDevice)
        {
            pixelTexture = new Texture2D(graphicsDevice, 1, 1);
            pixelTexture.SetData(new Color[] { Color.White });
            LoadControl();
        }

        /// <summary>
        /// Places the base and the soldiers' places from template around the zone's centre, loads
        /// the zone's textures and sets up the soldiers the data put in the zone. The elder of an
        /// Elder zone starts hidden in his hut.
        /// </summary>
        public void LoadPositions(ContentManager content, ZoneTemplate template)
        {
            SoldierPositions = new List<Vector2>[] { new List<Vector2>(), new List<Vector2>() };
            foreach (Vector2 place in template.CavemenPositions)
            {
                SoldierPositions[0].Add(Position + place);
            }
            foreach (Vector2 place in template.AlienPositions)
            {
                SoldierPositions[1].Add(Position + place);
            }

            BaseArea = new BaseArea(BaseBuild, Position + template.BaseOffset);

            if (content != null)
            {
                grassTexture = content.Load<Texture2D>(TextureGrassAsset);
                rockTexture = content.Load<Texture2D>("Textures/Battle/rock");
                laserTexture = content.Load<Texture2D>("Textures/Battle/laser");
                BaseArea.LoadContent(content);
            }

            for (int side = 0; side < 2; side++)
            {
                foreach (Soldier soldier in Soldiers[side])
                {
                    soldier.Load(content, side, null);
                    if (side == 0 && BaseBuild == Base.Elder && soldier.Type == SoldierType.Cornelious)
                    {
                        soldier.State = SoldierState.Hidden;
                        soldier.Position = BaseArea.Position;
                    }
                }
            }
            LoadControl();
        }

        void LoadControl()
        {
            if (!controlLoaded)
            {
                controlValue = MathHelper.Clamp(ControlPoints, -MaximumPoints, MaximumPoints);
                controlLoaded = true;
                UpdateControl();
            }
        }

        /// <summary>
        /// Finds the path node the zone stands on: the one nearest its centre.
        /// </summary>
        public void GetNodeID(List<Vector2> pathNodes)
        {
            float nearest = float.MaxValue;
            for (int i = 0; i < pathNodes.Count; i++)
            {
                float distance = Vector2.Distance(pathNodes[i], Position);
                if (distance < nearest)
                {
                    nearest = distance;
                    NodeID = i;
                }
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// True while side has a soldier in the zone who can fight.
        /// </summary>
        public bool HasSoldier(int side)
        {
            foreach (Soldier soldier in Soldiers[side])
            {
                if (IsFighting(soldier))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True while one of side's soldiers in the zone is down to half his health or less.
        /// </summary>
        public bool NeedsMedic(int side)
        {
            foreach (Soldier soldier in Soldiers[side])
            {
                if (IsFighting(soldier) && soldier.Health <= soldier.MaxHealth / 2)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True while side may send one more soldier here besides pending already on the way.
        /// </summary>
        internal bool HasRoom(int side, int pending)
        {
            return Soldiers[side].Count + pending < SoldierPositions[side].Count;
        }

        static bool IsFighting(Soldier soldier)
        {
            return soldier.State != SoldierState.Dead && soldier.State != SoldierState.Hidden;
        }

        #endregion

        #region Update

        /// <summary>
        /// One frame of the zone: soldiers walk to their places and throw at their enemies, the
        /// side alone in the zone gains control, and the base builds. Once while the cavemen hold
        /// the zone it gives them a copy of arnie (may be null), when it may build "Arnie".
        /// </summary>
        public void Update(GameTime gameTime, Soldier arnie)
        {
            UpdateZone(gameTime, arnie, true);
        }

        /// <summary>
        /// As Update; aliens on guard throw at full speed only while soldiersHeading cavemen are on
        /// their way to the zones, and half as often while none are.
        /// </summary>
        public void Update(GameTime gameTime, Soldier arnie, int soldiersHeading)
        {
            UpdateZone(gameTime, arnie, soldiersHeading > 0);
        }

        void UpdateZone(GameTime gameTime, Soldier arnie, bool onGuard)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            LoadControl();

            for (int side = 0; side < 2; side++)
            {
                for (int i = Soldiers[side].Count - 1; i >= 0; i--)
                {
                    Soldier soldier = Soldiers[side][i];
                    soldier.Side = side;
                    soldier.Update(elapsed);
                    if (soldier.IsRemovable)
                    {
                        soldier.ZoneSlot = -1;
                        Soldiers[side].RemoveAt(i);
                    }
                }
                AssignPlaces(side);
            }

            // The elder leaves his hut once the cavemen hold the zone.
            foreach (Soldier soldier in Soldiers[0])
            {
                if (soldier.State == SoldierState.Hidden)
                {
                    if (HasControl[0])
                    {
                        soldier.State = SoldierState.Idle;
                    }
                    else if (BaseArea != null)
                    {
                        soldier.Position = BaseArea.Position;
                    }
                }
            }

            MoveSoldiers(elapsed);
            Fight(elapsed, onGuard);
            UpdateProjectiles(elapsed);

            Capture(elapsed);
            UpdateControl();

            if (!HasControl[0])
            {
                arnieBuilt = false;
            }
            else if (!arnieBuilt)
            {
                arnieBuilt = BuildArnie(arnie);
            }

            HoldTime = HasControl[0] ? HoldTime + elapsed : 0f;

            if (BaseArea != null)
            {
                BaseArea.Update(gameTime, ControlPoints, null);
            }
        }

        /// <summary>
        /// Gives every soldier without a place the first free one, preferring a place he already
        /// stands on or walks to.
        /// </summary>
        void AssignPlaces(int side)
        {
            List<Vector2> places = SoldierPositions[side];
            bool[] taken = new bool[places.Count];

            foreach (Soldier soldier in Soldiers[side])
            {
                if (soldier.ZoneSlot >= 0 && soldier.ZoneSlot < places.Count && !taken[soldier.ZoneSlot])
                {
                    taken[soldier.ZoneSlot] = true;
                }
                else
                {
                    soldier.ZoneSlot = -1;
                }
            }

            foreach (Soldier soldier in Soldiers[side])
            {
                if (soldier.ZoneSlot >= 0)
                {
                    continue;
                }

                int free = -1;
                for (int i = 0; i < places.Count; i++)
                {
                    if (taken[i])
                    {
                        continue;
                    }
                    if (places[i] == soldier.Position || places[i] == soldier.TargetPosition)
                    {
                        free = i;
                        break;
                    }
                    if (free < 0)
                    {
                        free = i;
                    }
                }

                if (free >= 0)
                {
                    taken[free] = true;
                    soldier.ZoneSlot = free;
                    soldier.TargetPosition = places[free];
                }
            }
        }

        void MoveSoldiers(float elapsed)
        {
            for (int side = 0; side < 2; side++)
            {
                foreach (Soldier soldier in Soldiers[side])
                {
                    if (!IsFighting(soldier) || soldier.ZoneSlot < 0)
                    {
                        continue;
                    }

                    Vector2 place = SoldierPositions[side][soldier.ZoneSlot];
                    soldier.TargetPosition = place;
                    if (soldier.Position != place)
                    {
                        soldier.MoveTowards(place, elapsed);
                    }
                    if (soldier.Position == place && soldier.State == SoldierState.Idle)
                    {
                        soldier.State = SoldierState.AtBase;
                    }
                }
            }
        }

        /// <summary>
        /// Every soldier who is ready and has ammo throws at a random enemy in the zone.
        /// </summary>
        void Fight(float elapsed, bool onGuard)
        {
            for (int side = 0; side < 2; side++)
            {
                List<Soldier> enemies = new List<Soldier>();
                foreach (Soldier enemy in Soldiers[1 - side])
                {
                    if (IsFighting(enemy))
                    {
                        enemies.Add(enemy);
                    }
                }
                if (enemies.Count == 0)
                {
                    continue;
                }

                foreach (Soldier shooter in Soldiers[side])
                {
                    if (!IsFighting(shooter) || shooter.IsStunned || !shooter.CanFire || shooter.Ammo <= 0)
                    {
                        continue;
                    }

                    Soldier target = enemies[Helper.Random.Next(enemies.Count)];
                    shooter.Face(target.Position);
                    shooter.Fire();
                    if (side == 1 && !onGuard)
                    {
                        shooter.Delay(shooter.FireInterval);
                    }
                    projectiles.Add(new Projectile(shooter, target, side == 0 ? rockTexture : laserTexture));
                }
            }
        }

        void UpdateProjectiles(float elapsed)
        {
            for (int i = projectiles.Count - 1; i >= 0; i--)
            {
                Projectile projectile = projectiles[i];
                if (projectile.Update(elapsed))
                {
                    Soldier target = projectile.Target;
                    if (Soldiers[target.Side].Contains(target))
                    {
                        target.TakeDamage(projectile.Damage, projectile.Shooter);
                    }
                    projectiles.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// A side alone in the zone pushes the control points toward its end; a zone with both
        /// sides or none keeps its points.
        /// </summary>
        void Capture(float elapsed)
        {
            int cavemen = 0;
            int aliens = 0;
            foreach (Soldier soldier in Soldiers[0])
            {
                if (IsFighting(soldier))
                {
                    cavemen++;
                }
            }
            foreach (Soldier soldier in Soldiers[1])
            {
                if (IsFighting(soldier))
                {
                    aliens++;
                }
            }

            if (cavemen > 0 && aliens == 0)
            {
                controlValue -= GetCaptureRate(cavemen) * elapsed;
            }
            else if (aliens > 0 && cavemen == 0)
            {
                controlValue += GetCaptureRate(aliens) * elapsed;
            }
            controlValue = MathHelper.Clamp(controlValue, -MaximumPoints, MaximumPoints);
        }

        static float GetCaptureRate(int soldiers)
        {
            return Math.Min(captureRate + captureRatePerSoldier * (soldiers - 1), maxCaptureRate);
        }

        void UpdateControl()
        {
            ControlPoints = (int)controlValue;
            HasControl[0] = ControlPoints <= -MaximumPoints;
            HasControl[1] = ControlPoints >= MaximumPoints;
            ScorePoints[0] = Math.Max(0, -ControlPoints);
            ScorePoints[1] = Math.Max(0, ControlPoints);
        }

        /// <summary>
        /// Gives the cavemen a copy of arnie at the base, if the zone may build him; true if it
        /// did.
        /// </summary>
        bool BuildArnie(Soldier arnie)
        {
            if (arnie == null || CannotBuild.Contains("Arnie") || !HasRoom(0, 0))
            {
                return false;
            }

            Vector2 start = BaseArea != null ? BaseArea.Position : Position;
            Soldier copy = new Soldier(arnie, start, start);
            copy.Side = 0;
            Soldiers[0].Add(copy);
            return true;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the ground, the base, the soldiers, the flying rocks and shots and the control
        /// bar.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            DrawGround(spriteBatch);
            if (BaseArea != null)
            {
                BaseArea.Draw(spriteBatch, true);
            }
            DrawSoldiers(spriteBatch);
            DrawControlBar(spriteBatch);
        }

        /// <summary>
        /// Draws the zone for the tutorial: only the ground and the soldiers until full is set,
        /// then everything.
        /// </summary>
        public void DrawTutorial(GameTime gameTime, SpriteBatch spriteBatch, bool full)
        {
            if (full)
            {
                Draw(gameTime, spriteBatch);
            }
            else
            {
                DrawGround(spriteBatch);
                DrawSoldiers(spriteBatch);
            }
        }

        void DrawGround(SpriteBatch spriteBatch)
        {
            Vector2 origin = new Vector2(grassTexture.Width / 2, grassTexture.Height / 2);
            spriteBatch.Draw(grassTexture, Position, null, Color.White, 0f, origin, 1f, SpriteEffects.None, 0.95f);
        }

        void DrawSoldiers(SpriteBatch spriteBatch)
        {
            for (int side = 0; side < 2; side++)
            {
                foreach (Soldier soldier in Soldiers[side])
                {
                    soldier.Draw(spriteBatch);
                }
            }
            foreach (Projectile projectile in projectiles)
            {
                projectile.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// A bar over the zone: orange from the left as the cavemen lead it, green from the right
        /// as the aliens do.
        /// </summary>
        void DrawControlBar(SpriteBatch spriteBatch)
        {
            Rectangle bounds = Bounds;
            Rectangle bar = new Rectangle((int)Position.X - 60, bounds.Top - 14, 120, 8);
            Rectangle border = new Rectangle(bar.X - 1, bar.Y - 1, bar.Width + 2, bar.Height + 2);
            spriteBatch.Draw(pixelTexture, border, null, Color.Black, 0f, Vector2.Zero, SpriteEffects.None, 0.0004f);

            float lead = (float)Math.Abs(ControlPoints) / MaximumPoints;
            int width = (int)(bar.Width * lead);
            if (ControlPoints < 0)
            {
                Rectangle fill = new Rectangle(bar.X, bar.Y, width, bar.Height);
                spriteBatch.Draw(pixelTexture, fill, null, Color.Orange, 0f, Vector2.Zero, SpriteEffects.None, 0.0003f);
            }
            else if (ControlPoints > 0)
            {
                Rectangle fill = new Rectangle(bar.Right - width, bar.Y, width, bar.Height);
                spriteBatch.Draw(pixelTexture, fill, null, Color.LimeGreen, 0f, Vector2.Zero, SpriteEffects.None, 0.0003f);
            }
        }

        #endregion
    }
}
