using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A pterodactyl (or, for the aliens, a saucer) that flies between its side's base and the
    /// zones. Each commander has four, indexed by role: 0 reinforcements (drops soldiers in
    /// zones), 1 medic (heals a zone's soldiers), 2 supplies (refills their ammo), 3 pick-up
    /// (brings soldiers and items home). Orders add destinations; the ship leaves once loaded,
    /// visits them in order and flies home.
    /// </summary>
    public class Ship
    {
        #region Fields

        Animation sprite;
        Color tint = Color.White;

        /// <summary>
        /// Seconds the ship spends at home before it can leave again.
        /// </summary>
        float loadTime;
        float loadTimer;

        /// <summary>
        /// Seconds the ship waits after an order for more orders before it leaves.
        /// </summary>
        float orderTimer;
        const float orderWait = 0.6f;

        /// <summary>
        /// Medic and supplies: loads carried, one used per order.
        /// </summary>
        int charges;
        float chargeTimer;

        /// <summary>
        /// Seconds spent at the current destination.
        /// </summary>
        float holdTimer;

        Destination waitingFor;

        #endregion

        #region Properties

        /// <summary>
        /// Role of the ship, its index in Commander.Ships.
        /// </summary>
        internal int Index { get; private set; }

        /// <summary>
        /// 0 for the cavemen's ships, 1 for the aliens'.
        /// </summary>
        internal int Side { get; private set; }

        /// <summary>
        /// Soldiers the reinforcement and pick-up ships carry at once; loads the medic and the
        /// supplies carry.
        /// </summary>
        public int MaxCapacity { get; private set; }

        /// <summary>
        /// What can still be ordered: free seats of the reinforcement ship, loads left on the
        /// medic and the supplies, soldiers the pick-up ship can still be sent for.
        /// </summary>
        public int Capacity
        {
            get
            {
                switch (Index)
                {
                    case 1:
                    case 2:
                        return charges;
                    case 3:
                        int pending = 0;
                        foreach (Destination destination in Destinations)
                        {
                            if (destination.SoldierID != -1)
                            {
                                pending++;
                            }
                        }
                        return Math.Max(0, MaxCapacity - Soldiers.Count - pending);
                    default:
                        return Math.Max(0, MaxCapacity - Soldiers.Count);
                }
            }
        }

        /// <summary>
        /// True when the ship carries all the soldiers it can (medic and supplies: no loads left).
        /// </summary>
        public bool IsFull
        {
            get
            {
                if (Index == 1 || Index == 2)
                {
                    return charges <= 0;
                }
                return Soldiers.Count >= MaxCapacity;
            }
        }

        /// <summary>
        /// Flying speed, in pixels per frame at 60 frames a second.
        /// </summary>
        public float MovementSpeed { get; set; }

        public List<Destination> Destinations { get; private set; }

        public List<Soldier> Soldiers { get; private set; }

        /// <summary>
        /// Item the ship brings home; null for none.
        /// </summary>
        public PickUp PickUp { get; set; }

        public Vector2 Position { get; internal set; }

        /// <summary>
        /// The ship's home, where it loads and unloads.
        /// </summary>
        public Vector2 StartPosition { get; set; }

        /// <summary>
        /// Where the ship flies now.
        /// </summary>
        public Vector2 TargetPosition { get; set; }

        public ShipState State { get; set; }

        /// <summary>
        /// Set for the frame in which the ship lands at home.
        /// </summary>
        internal bool HasLanded { get; private set; }

        /// <summary>
        /// Seconds spent at the current destination.
        /// </summary>
        internal float HoldTime
        {
            get { return holdTimer; }
        }

        #endregion

        #region Initialization

        internal Ship(int index, int side)
        {
            Index = index;
            Side = side;
            Destinations = new List<Destination>();
            Soldiers = new List<Soldier>();
            MaxCapacity = 1;
            MovementSpeed = 4f;
            loadTime = 5f;
            State = ShipState.Idle;
        }

        /// <summary>
        /// Sets speed, capacity and loading time from the army's upgrades and puts the ship at
        /// home. content may be null when the ship is not drawn.
        /// </summary>
        internal void Load(ContentManager content, ShipData data, Vector2 startPosition)
        {
            int speed = data != null ? data.Speed : 0;
            int capacity = data != null ? data.Capacity : 0;
            int loading = data != null ? data.Loading : 0;

            MovementSpeed = 4f + speed * 0.75f;
            switch (Index)
            {
                case 0:
                case 3:
                    MaxCapacity = 3 + capacity;
                    break;
                default:
                    MaxCapacity = 1 + capacity;
                    break;
            }
            loadTime = Math.Max(1f, 5f - loading * 0.8f);
            charges = MaxCapacity;

            StartPosition = startPosition;
            Position = startPosition;
            TargetPosition = startPosition;
            State = ShipState.Idle;
            Destinations.Clear();
            Soldiers.Clear();
            PickUp = null;

            if (content != null)
            {
                string[] pterodactyls =
                {
                    "Textures/Characters/pterodactyl_blue", "Textures/Characters/pterodactyl_green",
                    "Textures/Characters/pterodactyl_yellow", "Textures/Characters/pterodactyl_red"
                };
                Color[] saucers = { Color.LightBlue, Color.LightGreen, Color.Yellow, Color.Salmon };

                if (Side == 0)
                {
                    sprite = new Animation(new Vector2(40, 30), 0f, 1f, 0f);
                    sprite.Load(content, pterodactyls[Index], 8, 12);
                }
                else
                {
                    sprite = new Animation(new Vector2(40, 25), 0f, 1f, 0f);
                    sprite.Load(content, "Textures/Characters/ufo", 4, 8);
                    tint = saucers[Index];
                }
            }
        }

        #endregion

        #region Orders

        /// <summary>
        /// Adds a stop to the round; the ship waits a moment for more orders before it leaves.
        /// </summary>
        internal void AddDestination(Destination destination)
        {
            Destinations.Add(destination);
            orderTimer = orderWait;
        }

        /// <summary>
        /// Uses one load of the medic or the supplies.
        /// </summary>
        internal void UseCharge()
        {
            charges--;
        }

        /// <summary>
        /// Done with the current stop: goes on to the next one, or home.
        /// </summary>
        internal void CompleteDestination()
        {
            if (Destinations.Count > 0)
            {
                Destinations.RemoveAt(0);
            }
            holdTimer = 0;
            waitingFor = null;
        }

        #endregion

        #region Update

        /// <summary>
        /// Flies the ship one frame. Returns the destination the ship is at, for its commander to
        /// act on; the ship stays there until the commander completes it. At an item the ship
        /// waits one frame for the level to load the item, then goes on.
        /// </summary>
        internal Destination Update(float elapsed)
        {
            HasLanded = false;
            Destination reached = null;

            if (sprite != null)
            {
                sprite.UpdateFrame(elapsed);
            }
            if (orderTimer > 0)
            {
                orderTimer -= elapsed;
            }

            switch (State)
            {
                case ShipState.Idle:
                    if (loadTimer > 0)
                    {
                        loadTimer -= elapsed;
                    }
                    Recharge(elapsed);
                    if (Destinations.Count > 0 && loadTimer <= 0 && (orderTimer <= 0 || Capacity == 0))
                    {
                        State = ShipState.Back;
                    }
                    break;

                case ShipState.Back:
                    if (Destinations.Count == 0)
                    {
                        State = ShipState.Returning;
                        TargetPosition = StartPosition;
                        break;
                    }

                    Destination destination = Destinations[0];
                    TargetPosition = destination.Position;
                    if (MoveTo(TargetPosition, elapsed))
                    {
                        if (destination.IsItem)
                        {
                            if (waitingFor == destination)
                            {
                                CompleteDestination();
                            }
                            else
                            {
                                waitingFor = destination;
                            }
                        }
                        else
                        {
                            holdTimer += elapsed;
                            reached = destination;
                        }
                    }
                    break;

                case ShipState.Returning:
                    if (MoveTo(TargetPosition, elapsed))
                    {
                        if (Position == StartPosition)
                        {
                            Land();
                        }
                        else
                        {
                            TargetPosition = StartPosition;
                        }
                    }
                    break;

                case ShipState.MoveToStart:
                    TargetPosition = StartPosition;
                    if (MoveTo(StartPosition, elapsed))
                    {
                        State = ShipState.Idle;
                    }
                    break;
            }

            if (PickUp != null)
            {
                PickUp.Position = Position;
                PickUp.TargetPosition = StartPosition;
            }

            for (int i = 0; i < Soldiers.Count; i++)
            {
                Soldiers[i].Position = new Vector2(Position.X - 12 * (Soldiers.Count - 1) + 24 * i, Position.Y + 40);
            }

            return reached;
        }

        void Land()
        {
            State = ShipState.Idle;
            loadTimer = loadTime;
            HasLanded = true;
        }

        /// <summary>
        /// The medic and the supplies take on one load every loading time while at home.
        /// </summary>
        void Recharge(float elapsed)
        {
            if ((Index == 1 || Index == 2) && charges < MaxCapacity)
            {
                chargeTimer += elapsed;
                if (chargeTimer >= loadTime)
                {
                    chargeTimer = 0;
                    charges++;
                }
            }
        }

        /// <summary>
        /// Flies toward target; true once the ship is on it.
        /// </summary>
        bool MoveTo(Vector2 target, float elapsed)
        {
            Vector2 offset = target - Position;
            float distance = offset.Length();
            float step = MovementSpeed * elapsed * 60f;

            if (distance <= step)
            {
                Position = target;
                return true;
            }

            Position += offset / distance * step;
            return false;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the ship over everything on the ground, with the soldiers it carries hanging
        /// below it.
        /// </summary>
        internal void Draw(SpriteBatch spriteBatch)
        {
            foreach (Soldier soldier in Soldiers)
            {
                soldier.Draw(spriteBatch);
            }

            if (sprite == null)
            {
                return;
            }

            SpriteEffects flip = TargetPosition.X < Position.X ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Depth = 0.00002f;
            if (Side == 0)
            {
                sprite.DrawFrame(spriteBatch, Position, flip, 1f);
            }
            else
            {
                sprite.DrawFrame(spriteBatch, Position, flip, tint, 255f, 1f);
            }

            if (PickUp != null)
            {
                spriteBatch.Draw(PickUp.Texture, new Vector2(Position.X, Position.Y + 30), null, Color.White, 0f,
                                 new Vector2(PickUp.Texture.Width / 2, 0), 0.6f, SpriteEffects.None, 0.00001f);
            }
        }

        #endregion
    }
}
