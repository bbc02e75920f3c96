using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    /// <summary>
    /// One side of a battle as a player leads it. The commander's soldiers wait at home; its four
    /// ships carry them to the zones and back, heal them and bring them ammo. On the Space levels
    /// there are no ships and the soldiers walk the level's path instead. The player moves the
    /// cursor with the left stick (or the mouse) and orders with the buttons over a zone:
    /// X sends a soldier (held down, one after another), A the medic, Y the supplies, B the pick-up
    /// ship for a soldier or, over an item, for the item. On the Space levels X sends a soldier
    /// walking to the zone or path node under the cursor (past the end over the last node) and B
    /// calls one out of the zone. The left shoulder shows the whole level, the triggers zoom out.
    /// </summary>
    public class Commander
    {
        #region Fields

        /// <summary>
        /// Level being played; set when the commander loads and on every update.
        /// </summary>
        protected Level level;

        /// <summary>
        /// 0 for the cavemen, 1 for the aliens; the index of the side in the zones.
        /// </summary>
        protected int side;

        /// <summary>
        /// Path of the Space levels; null on levels with ships.
        /// </summary>
        protected List<Vector2> pathNodes;

        protected Vector2[] basePositions = new Vector2[2];
        protected Vector2 enemyPosition;

        List<PickUp> inventory = new List<PickUp>();

        bool useMouse;
        int holdX;
        int holdB;
        float ammoTimer;

        /// <summary>
        /// Medic ships healing over a zone right now.
        /// </summary>
        List<Ship> healing = new List<Ship>();

        Texture2D glowTexture;
        Texture2D[] buttonTextures;

        /// <summary>
        /// Offsets of the four ships' homes from the base, for the cavemen (left side of the level).
        /// </summary>
        static readonly Vector2[] ShipHomes =
        {
            new Vector2(-60, -150), new Vector2(30, -170), new Vector2(-100, -80), new Vector2(60, -90)
        };

        /// <summary>
        /// Seconds the medic stays over a zone healing.
        /// </summary>
        const float medicTime = 1.5f;
        const float supplyTime = 0.5f;

        /// <summary>
        /// Frames a button must be held before it repeats, and frames between repeats.
        /// </summary>
        const int repeatDelay = 20;
        const int repeatRate = 6;

        #endregion

        #region Properties

        /// <summary>
        /// Home of the commander's soldiers and ships.
        /// </summary>
        public Vector2 BasePosition { get; protected set; }

        /// <summary>
        /// The reinforcement ship.
        /// </summary>
        public Ship Blue
        {
            get { return Ships[0]; }
        }

        /// <summary>
        /// The pick-up ship.
        /// </summary>
        public Ship Red
        {
            get { return Ships[3]; }
        }

        /// <summary>
        /// A Colin ready to be copied; a zone the cavemen take may give them one.
        /// </summary>
        public Soldier ClonedArnie { get; protected set; }

        /// <summary>
        /// Game pad the commander reads.
        /// </summary>
        public int ControllingPlayer { get; set; }

        Cursor cursor;

        /// <summary>
        /// The pointer the player moves over the level. A struct, so it is changed through the field.
        /// </summary>
        public Cursor Cursor
        {
            get { return cursor; }
        }

        /// <summary>
        /// Enemies this side defeated, set when the battle ends.
        /// </summary>
        public int EnemiesDefeated { get; set; }

        /// <summary>
        /// Enemies killed so far, counted by the level screen.
        /// </summary>
        public int EnemyKillCount { get; set; }

        /// <summary>
        /// Gold of the items brought home this battle.
        /// </summary>
        public int Gold { get; protected set; }

        /// <summary>
        /// True while soldiers wait at home to be sent.
        /// </summary>
        public bool HasSoldier
        {
            get { return GetSoldierAtHome() != null; }
        }

        /// <summary>
        /// Id of the zone under the cursor; -1 for none.
        /// </summary>
        public int HoveredZone { get; protected set; }

        public InputWheel InputWheel { get; protected set; }

        /// <summary>
        /// The cursor's position; the camera follows it.
        /// </summary>
        public Vector2 Position
        {
            get { return Cursor.Texture != null ? Cursor.Position : BasePosition; }
        }

        /// <summary>
        /// Zoom of the camera; 0.5 while a trigger is held, 1 otherwise.
        /// </summary>
        public float ScreenZoom { get; protected set; }

        /// <summary>
        /// The four ships by role: 0 reinforcements, 1 medic, 2 supplies, 3 pick-up.
        /// </summary>
        public Ship[] Ships { get; protected set; }

        /// <summary>
        /// True while the left shoulder is held: the camera shows the whole level.
        /// </summary>
        public bool ShowEntireLevel { get; set; }

        /// <summary>
        /// Soldiers at home, or walking the path on the Space levels.
        /// </summary>
        public List<Soldier> Soldiers { get; protected set; }

        /// <summary>
        /// Soldiers the medic healed since the level screen last counted them.
        /// </summary>
        public int SoldiersHelped { get; set; }

        public int SoldiersLeft { get; set; }

        public int SoldiersLost { get; set; }

        /// <summary>
        /// Soldiers of this side at the start, at home and in the zones.
        /// </summary>
        public int StartingSoldierCount { get; set; }

        /// <summary>
        /// Area the cursor stays in.
        /// </summary>
        public Rectangle WorldBounds { get; set; }

        public int ZonesCaptured { get; set; }

        #endregion

        #region Initialization

        public Commander()
        {
            Ships = new Ship[4];
            for (int i = 0; i < Ships.Length; i++)
            {
                Ships[i] = new Ship(i, 0);
            }
            Soldiers = new List<Soldier>();
            InputWheel = new InputWheel();
            HoveredZone = -1;
            ScreenZoom = 1f;
        }

        /// <summary>
        /// Leads the cavemen with the level's own soldiers, upgraded by army.
        /// </summary>
        public void LoadCampaign(ContentManager content, Level level, ArmyData army)
        {
            LoadCampaign(content, level, level.Soldiers1.Count, army);
        }

        /// <summary>
        /// Leads the cavemen with soldierCount soldiers, upgraded by army. They take the types of
        /// the level's soldiers in order (Colin first on his levels), the rest are plain cavemen.
        /// </summary>
        public void LoadCampaign(ContentManager content, Level level, int soldierCount, ArmyData army)
        {
            Load(content, level, army, 0, soldierCount);
            cursor = new Cursor(content, new Vector2(640, 360));
            LoadPlayer(content);
        }

        /// <summary>
        /// Leads the aliens as the second player, on game pad controllingPlayer, with soldierCount
        /// soldiers upgraded by army.
        /// </summary>
        public void LoadMultiplayer(ContentManager content, Level level, ArmyData army, int soldierCount, int controllingPlayer)
        {
            ControllingPlayer = controllingPlayer;
            Load(content, level, army, 1, soldierCount);
            cursor = new Cursor(content, new Vector2(level.ScreenSize.X - 640, 360), "Textures/Icons/CursorAlien", Color.White);
            LoadPlayer(content);
        }

        /// <summary>
        /// Sets up side with soldierCount soldiers at its base, its ships at home and the
        /// counters. content may be null when nothing is drawn.
        /// </summary>
        protected void Load(ContentManager content, Level level, ArmyData army, int side, int soldierCount)
        {
            this.level = level;
            this.side = side;
            pathNodes = null;
            inventory.Clear();
            healing.Clear();
            InputWheel.Close();
            Gold = 0;
            EnemyKillCount = 0;
            SoldiersHelped = 0;

            BasePosition = side == 0 ? level.PlayerBase : level.EnemyBase;
            basePositions[side] = BasePosition;
            WorldBounds = new Rectangle(0, 0, (int)level.ScreenSize.X, (int)level.ScreenSize.Y);

            List<Soldier> types = side == 0 ? level.Soldiers1 : level.Soldiers2;
            Soldiers = new List<Soldier>();
            for (int i = 0; i < soldierCount; i++)
            {
                Soldier soldier = new Soldier();
                if (i < types.Count)
                {
                    soldier.Type = types[i].Type;
                    soldier.PickUp = types[i].PickUp;
                }
                else
                {
                    soldier.Type = side == 0 ? SoldierType.Caveman : SoldierType.Alien;
                }
                soldier.Load(content, side, army);
                soldier.Position = GetHomeSpot(i);
                soldier.State = SoldierState.Bored;
                Soldiers.Add(soldier);
            }

            Ships = new Ship[4];
            for (int i = 0; i < Ships.Length; i++)
            {
                Ships[i] = new Ship(i, side);
                ShipData data = army != null && army.Ship != null && i < army.Ship.Length ? army.Ship[i] : null;
                Vector2 home = ShipHomes[i];
                if (side == 1)
                {
                    home.X = -home.X;
                }
                Ships[i].Load(content, data, BasePosition + home);

                // In the tutorial the cavemen's ships come in from off screen as their lessons
                // begin.
                if (level.Location == World.Tutorial && side == 0)
                {
                    Ships[i].Position = new Vector2(-200, BasePosition.Y - 300 + 60 * i);
                }
            }

            if (side == 0)
            {
                ClonedArnie = new Soldier();
                ClonedArnie.Type = SoldierType.Arnie;
                ClonedArnie.Load(content, 0, army);
            }

            StartingSoldierCount = Soldiers.Count;
            foreach (Zone zone in level.Zones)
            {
                StartingSoldierCount += zone.Soldiers[side].Count;
            }
        }

        void LoadPlayer(ContentManager content)
        {
            cursor.Velocity = new Vector2(10f, 10f);
            useMouse = side == 0;
            if (content != null)
            {
                InputWheel.LoadContent(content);
                glowTexture = content.Load<Texture2D>("Textures/Zones/glow");
                buttonTextures = new Texture2D[]
                {
                    content.Load<Texture2D>("Textures/Icons/button_x"), content.Load<Texture2D>("Textures/Icons/button_a"),
                    content.Load<Texture2D>("Textures/Icons/button_y"), content.Load<Texture2D>("Textures/Icons/button_b")
                };
            }
        }

        /// <summary>
        /// Puts the soldiers on the first node of the path (the aliens on the last) to walk it.
        /// </summary>
        public void LoadPathNodes(List<Vector2> pathNodes)
        {
            this.pathNodes = pathNodes;
            int start = side == 0 ? 0 : pathNodes.Count - 1;

            for (int i = 0; i < Soldiers.Count; i++)
            {
                Soldier soldier = Soldiers[i];
                soldier.Spread = new Vector2((i % 5 - 2) * 18, (i / 5 % 4 - 1.5f) * 16);
                soldier.CurrentNodeID = start;
                soldier.NextNodeID = start;
                soldier.TargetNodeID = start;
                soldier.ZoneTarget = -1;
                soldier.IsMoving = false;
                soldier.Position = pathNodes[start] + soldier.Spread;
                soldier.NextPosition = soldier.Position;
                soldier.TargetPosition = soldier.Position;
                soldier.State = SoldierState.Idle;
            }
        }

        /// <summary>
        /// Takes the positions of both bases, the cavemen's first.
        /// </summary>
        public void SetBasePositions(Vector2[] positions)
        {
            basePositions[0] = positions[0];
            basePositions[1] = positions[1];
        }

        /// <summary>
        /// Takes the position of the enemy's end of the path; soldiers sent there walk past the
        /// end.
        /// </summary>
        public void SetEnemyPosition(Vector2 position)
        {
            enemyPosition = position;
        }

        #endregion

        #region Cursor

        /// <summary>
        /// Moves the cursor to position, kept inside WorldBounds.
        /// </summary>
        public void SetPosition(Vector2 position)
        {
            position.X = MathHelper.Clamp(position.X, WorldBounds.Left, WorldBounds.Right);
            position.Y = MathHelper.Clamp(position.Y, WorldBounds.Top, WorldBounds.Bottom);
            cursor.Position = position;
        }

        public void SetPosition(float x, float y)
        {
            SetPosition(new Vector2(x, y));
        }

        /// <summary>
        /// True while the cursor is inside rectangle.
        /// </summary>
        public bool Intersects(Rectangle rectangle)
        {
            return rectangle.Contains((int)Position.X, (int)Position.Y);
        }

        void MoveCursor(InputManager input)
        {
            Vector2 position = Cursor.Position;
            Vector2 stick = input.GetLeftThumbstick(ControllingPlayer);
            position.X += stick.X * Cursor.Velocity.X;
            position.Y -= stick.Y * Cursor.Velocity.Y;

            if (useMouse && input.CurrentMouseState != input.LastMouseState)
            {
                position.X += input.CurrentMouseState.X - input.LastMouseState.X;
                position.Y += input.CurrentMouseState.Y - input.LastMouseState.Y;
            }

            SetPosition(position);
        }

        /// <summary>
        /// The left shoulder shows the whole level; either trigger eases the zoom out to half.
        /// </summary>
        void HandleView(InputManager input)
        {
            GamePadState pad = input.CurrentGamePadStates[ControllingPlayer];
            ShowEntireLevel = pad.IsButtonDown(Buttons.LeftShoulder);

            float target = input.LeftTriggerValue(ControllingPlayer) > 0 || input.RightTriggerValue(ControllingPlayer) > 0
                               ? 0.5f : 1f;
            ScreenZoom = MathHelper.Lerp(ScreenZoom, target, 0.2f);
            if (Math.Abs(ScreenZoom - target) < 0.01f)
            {
                ScreenZoom = target;
            }
        }

        void UpdateHoveredZone(List<Zone> zones)
        {
            HoveredZone = -1;
            if (Cursor.Texture == null)
            {
                return;
            }
            foreach (Zone zone in zones)
            {
                if (Intersects(zone.Bounds))
                {
                    HoveredZone = zone.Id;
                    break;
                }
            }
        }

        protected Zone GetZone(int id)
        {
            if (level == null || id < 0 || id >= level.Zones.Count)
            {
                return null;
            }
            return level.Zones[id];
        }

        static Zone GetZoneAt(List<Zone> zones, Vector2 position)
        {
            foreach (Zone zone in zones)
            {
                if (zone.Bounds.Contains((int)position.X, (int)position.Y))
                {
                    return zone;
                }
            }
            return null;
        }

        #endregion

        #region Input

        /// <summary>
        /// Moves the cursor and, once countdownSeconds is down to 0, gives the ships' orders for
        /// the zone or item under the cursor.
        /// </summary>
        public void HandleInput(InputManager input, Level level, int countdownSeconds)
        {
            if (!MoveAndCountDown(input, level, countdownSeconds))
            {
                return;
            }

            Zone zone = GetZone(HoveredZone);
            PlayerIndex pad = (PlayerIndex)ControllingPlayer;

            if (IsRepeated(input, Buttons.X, ref holdX) && zone != null)
            {
                SendReinforcement(zone);
            }
            if (input.IsButtonPressed(pad, Buttons.A) && zone != null)
            {
                SendMedic(zone);
            }
            if (input.IsButtonPressed(pad, Buttons.Y) && zone != null)
            {
                SendSupplies(zone);
            }
            if (IsRepeated(input, Buttons.B, ref holdB))
            {
                PickUp item = GetItemAt(level.PickUps, Position);
                if (item != null)
                {
                    CollectItem(item);
                }
                else if (zone != null)
                {
                    SendPickUp(zone);
                }
            }

            HandleWheel(input, level.Zones, new bool[] { true, true, true, true });
        }

        /// <summary>
        /// Moves the cursor and the view over level; true once the countdown is over and orders
        /// may be given.
        /// </summary>
        bool MoveAndCountDown(InputManager input, Level level, int countdownSeconds)
        {
            this.level = level;
            MoveCursor(input);
            HandleView(input);
            UpdateHoveredZone(level.Zones);

            return countdownSeconds <= 0;
        }

        /// <summary>
        /// Input for the tutorial: as HandleInput, with each ship's button only once its lesson
        /// has allowed it.
        /// </summary>
        public void HandleInputTutorial(InputManager input, List<Zone> zones, bool buttonA, bool buttonB,
                                        bool buttonX, bool buttonY)
        {
            MoveCursor(input);
            HandleView(input);
            UpdateHoveredZone(zones);

            Zone zone = null;
            foreach (Zone candidate in zones)
            {
                if (candidate.Id == HoveredZone)
                {
                    zone = candidate;
                }
            }
            PlayerIndex pad = (PlayerIndex)ControllingPlayer;

            if (IsRepeated(input, Buttons.X, ref holdX) && buttonX && zone != null)
            {
                SendReinforcement(zone);
            }
            if (input.IsButtonPressed(pad, Buttons.A) && buttonA && zone != null)
            {
                SendMedic(zone);
            }
            if (input.IsButtonPressed(pad, Buttons.Y) && buttonY && zone != null)
            {
                SendSupplies(zone);
            }
            if (IsRepeated(input, Buttons.B, ref holdB) && buttonB && zone != null)
            {
                SendPickUp(zone);
            }

            HandleWheel(input, zones, new bool[] { buttonX, buttonA, buttonY, buttonB });
        }

        /// <summary>
        /// Input for the Space levels: X sends a soldier walking to the zone or node under the
        /// cursor, B calls one out of the zone.
        /// </summary>
        public void HandleInputCavemen(InputManager input, Level level, int countdownSeconds)
        {
            if (!MoveAndCountDown(input, level, countdownSeconds))
            {
                return;
            }

            Zone zone = GetZone(HoveredZone);
            if (IsRepeated(input, Buttons.X, ref holdX))
            {
                SendWalkerTo(zone, Position);
            }
            if (IsRepeated(input, Buttons.B, ref holdB) && zone != null)
            {
                CallOut(zone);
            }

            HandleWheel(input, level.Zones, new bool[] { true, false, false, true });
        }

        /// <summary>
        /// True on the frame button is pressed, then every few frames while it stays held.
        /// </summary>
        bool IsRepeated(InputManager input, Buttons button, ref int held)
        {
            if (input.IsButtonPressed((PlayerIndex)ControllingPlayer, button))
            {
                held = 0;
                return true;
            }
            if (input.CurrentGamePadStates[ControllingPlayer].IsButtonDown(button))
            {
                held++;
                return held > repeatDelay && held % repeatRate == 0;
            }
            held = 0;
            return false;
        }

        /// <summary>
        /// Opens, turns and releases the mouse's order wheel; enabled tells which ships it may
        /// order.
        /// </summary>
        void HandleWheel(InputManager input, List<Zone> zones, bool[] enabled)
        {
            if (!useMouse)
            {
                return;
            }

            bool down = input.CurrentMouseState.LeftButton == ButtonState.Pressed;
            bool wasDown = input.LastMouseState.LeftButton == ButtonState.Pressed;

            if (down && !wasDown)
            {
                InputWheel.Open(Position);
            }
            else if (down && InputWheel.IsActive)
            {
                int available = pathNodes != null ? Soldiers.Count : Math.Min(Blue.Capacity + GetUnassigned(Blue), CountAtHome() + GetUnassigned(Blue));
                InputWheel.Track(Position, Math.Max(1, available));
            }
            else if (!down && InputWheel.IsActive)
            {
                int segment = InputWheel.Segment;
                int count = InputWheel.Count;
                Vector2 at = InputWheel.Position;
                InputWheel.Close();

                if (segment < 0 || !enabled[segment])
                {
                    return;
                }

                Zone zone = GetZoneAt(zones, at);
                for (int i = 0; i < count; i++)
                {
                    if (pathNodes != null)
                    {
                        if (segment == 0)
                        {
                            SendWalkerTo(zone, at);
                        }
                        else if (zone != null)
                        {
                            CallOut(zone);
                        }
                    }
                    else if (zone != null)
                    {
                        switch (segment)
                        {
                            case 0:
                                SendReinforcement(zone);
                                break;
                            case 1:
                                SendMedic(zone);
                                break;
                            case 2:
                                SendSupplies(zone);
                                break;
                            case 3:
                                SendPickUp(zone);
                                break;
                        }
                    }
                }
            }
        }

        static PickUp GetItemAt(List<PickUp> pickUps, Vector2 position)
        {
            foreach (PickUp pickUp in pickUps)
            {
                if (Vector2.Distance(pickUp.Position, position) <= 30)
                {
                    return pickUp;
                }
            }
            return null;
        }

        #endregion

        #region Orders

        /// <summary>
        /// Sends one more soldier to zone with the reinforcement ship: a soldier it carries with no
        /// stop yet, or one boarding at home while the ship is there. False when the zone is full
        /// or no soldier can go.
        /// </summary>
        protected bool SendReinforcement(Zone zone)
        {
            Ship ship = Blue;
            int pending = 0;
            foreach (Destination destination in ship.Destinations)
            {
                if (destination.ZoneID == zone.Id)
                {
                    pending++;
                }
            }
            if (!zone.HasRoom(side, pending))
            {
                return false;
            }

            Soldier soldier = GetUnassignedSoldier(ship);
            if (soldier == null)
            {
                if (ship.State != ShipState.Idle || ship.Capacity <= 0)
                {
                    return false;
                }
                soldier = GetSoldierAtHome();
                if (soldier == null)
                {
                    return false;
                }
                Soldiers.Remove(soldier);
                soldier.State = SoldierState.Idle;
                ship.Soldiers.Add(soldier);
            }

            ship.AddDestination(new Destination(zone.Id, soldier.ID, zone.Position));
            return true;
        }

        /// <summary>
        /// Sends the medic to heal side's soldiers in zone, if it has a load left.
        /// </summary>
        protected bool SendMedic(Zone zone)
        {
            return SendLoad(Ships[1], zone);
        }

        /// <summary>
        /// Sends the supplies to refill the ammo of side's soldiers in zone, if it has a load left.
        /// </summary>
        protected bool SendSupplies(Zone zone)
        {
            return SendLoad(Ships[2], zone);
        }

        bool SendLoad(Ship ship, Zone zone)
        {
            if (ship.Capacity <= 0 || !zone.HasSoldier(side))
            {
                return false;
            }
            foreach (Destination destination in ship.Destinations)
            {
                if (destination.ZoneID == zone.Id)
                {
                    return false;
                }
            }

            ship.UseCharge();
            ship.AddDestination(new Destination(zone.Id, -1, zone.Position));
            return true;
        }

        /// <summary>
        /// Sends the pick-up ship for one of side's soldiers in zone that it is not already coming
        /// for.
        /// </summary>
        protected bool SendPickUp(Zone zone)
        {
            Ship ship = Red;
            if (ship.Capacity <= 0)
            {
                return false;
            }

            foreach (Soldier soldier in zone.Soldiers[side])
            {
                if (soldier.State == SoldierState.Dead || soldier.State == SoldierState.Hidden)
                {
                    continue;
                }

                bool wanted = false;
                foreach (Destination destination in ship.Destinations)
                {
                    if (destination.SoldierID == soldier.ID)
                    {
                        wanted = true;
                    }
                }
                if (!wanted)
                {
                    return SendPickUp(zone, soldier);
                }
            }
            return false;
        }

        /// <summary>
        /// Sends the pick-up ship for soldier, one of side's soldiers in zone.
        /// </summary>
        protected bool SendPickUp(Zone zone, Soldier soldier)
        {
            if (Red.Capacity <= 0)
            {
                return false;
            }
            Red.AddDestination(new Destination(zone.Id, soldier.ID, soldier.Position));
            soldier.IsGettingPickedUp = true;
            return true;
        }

        /// <summary>
        /// Sends the pick-up ship for an item lying in the level; the level loads it when the ship
        /// is over it.
        /// </summary>
        protected bool CollectItem(PickUp pickUp)
        {
            foreach (Destination destination in Red.Destinations)
            {
                if (destination.IsItem && destination.Position == pickUp.Position)
                {
                    return false;
                }
            }
            Red.AddDestination(new Destination(-1, -1, pickUp.Position));
            return true;
        }

        Soldier GetSoldierAtHome()
        {
            foreach (Soldier soldier in Soldiers)
            {
                if (soldier.State != SoldierState.Dead && soldier.State != SoldierState.Hidden)
                {
                    return soldier;
                }
            }
            return null;
        }

        protected int CountAtHome()
        {
            int count = 0;
            foreach (Soldier soldier in Soldiers)
            {
                if (soldier.State != SoldierState.Dead && soldier.State != SoldierState.Hidden)
                {
                    count++;
                }
            }
            return count;
        }

        static Soldier GetUnassignedSoldier(Ship ship)
        {
            foreach (Soldier soldier in ship.Soldiers)
            {
                bool assigned = false;
                foreach (Destination destination in ship.Destinations)
                {
                    if (destination.SoldierID == soldier.ID)
                    {
                        assigned = true;
                    }
                }
                if (!assigned)
                {
                    return soldier;
                }
            }
            return null;
        }

        static int GetUnassigned(Ship ship)
        {
            return Math.Max(0, ship.Soldiers.Count - ship.Destinations.Count);
        }

        #endregion

        #region Items

        /// <summary>
        /// Puts an item brought home into the inventory and adds its gold.
        /// </summary>
        public void AddPickUp(PickUp pickUp)
        {
            inventory.Add(pickUp);
            Gold += pickUp.GoldValue;
        }

        /// <summary>
        /// True once an item called name has been brought home.
        /// </summary>
        public bool FindPickUp(string name)
        {
            foreach (PickUp pickUp in inventory)
            {
                if (pickUp.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Update

        /// <summary>
        /// One frame: soldiers animate; once started is set the ships fly and act and the soldiers
        /// at home walk to their places and recover health and ammo.
        /// </summary>
        public virtual void Update(GameTime gameTime, Level level, bool started)
        {
            this.level = level;
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            UpdateHoveredZone(level.Zones);
            UpdateSoldiers(elapsed);

            if (!started)
            {
                return;
            }

            UpdateShips(elapsed);
            UpdateHome(elapsed);
        }

        /// <summary>
        /// Animates the soldiers, at home and carried, and removes those whose death has played.
        /// </summary>
        protected void UpdateSoldiers(float elapsed)
        {
            for (int i = Soldiers.Count - 1; i >= 0; i--)
            {
                Soldiers[i].Side = side;
                Soldiers[i].Update(elapsed);
                if (Soldiers[i].IsRemovable)
                {
                    Soldiers.RemoveAt(i);
                }
            }
            foreach (Ship ship in Ships)
            {
                for (int i = ship.Soldiers.Count - 1; i >= 0; i--)
                {
                    ship.Soldiers[i].Update(elapsed);
                    if (ship.Soldiers[i].IsRemovable)
                    {
                        ship.Soldiers.RemoveAt(i);
                    }
                }
            }
        }

        protected void UpdateShips(float elapsed)
        {
            foreach (Ship ship in Ships)
            {
                Destination destination = ship.Update(elapsed);
                if (destination != null && Arrive(ship, destination))
                {
                    ship.CompleteDestination();
                }
                if (ship.HasLanded)
                {
                    Unload(ship);
                }
            }
        }

        /// <summary>
        /// Does what ship came for at destination; true once it is done there.
        /// </summary>
        bool Arrive(Ship ship, Destination destination)
        {
            Zone zone = GetZone(destination.ZoneID);
            if (zone == null)
            {
                return true;
            }

            switch (ship.Index)
            {
                case 0:
                    Soldier passenger = ship.Soldiers.Find(s => s.ID == destination.SoldierID);
                    if (passenger != null && passenger.State != SoldierState.Dead && zone.HasRoom(side, 0))
                    {
                        ship.Soldiers.Remove(passenger);
                        passenger.Position = zone.Position;
                        passenger.TargetPosition = zone.Position;
                        passenger.State = SoldierState.Idle;
                        passenger.ZoneSlot = -1;
                        zone.Soldiers[side].Add(passenger);
                    }
                    return true;

                case 1:
                    bool firstFrame = !healing.Contains(ship);
                    if (firstFrame)
                    {
                        healing.Add(ship);
                    }
                    foreach (Soldier soldier in zone.Soldiers[side])
                    {
                        if (soldier.State == SoldierState.Dead || soldier.State == SoldierState.Hidden)
                        {
                            continue;
                        }
                        if (firstFrame && soldier.Health < soldier.MaxHealth)
                        {
                            SoldiersHelped++;
                        }
                        soldier.IsRefreshing = soldier.Health < soldier.MaxHealth;
                        soldier.Health += Math.Max(1, soldier.MaxHealth / 60);
                    }
                    if (ship.HoldTime >= medicTime)
                    {
                        healing.Remove(ship);
                        foreach (Soldier soldier in zone.Soldiers[side])
                        {
                            soldier.IsRefreshing = false;
                        }
                        return true;
                    }
                    return false;

                case 2:
                    foreach (Soldier soldier in zone.Soldiers[side])
                    {
                        if (soldier.State != SoldierState.Dead && soldier.State != SoldierState.Hidden)
                        {
                            soldier.Ammo = soldier.MaxAmmo;
                        }
                    }
                    return ship.HoldTime >= supplyTime;

                default:
                    Soldier soldierToCollect = zone.Soldiers[side].Find(s => s.ID == destination.SoldierID);
                    if (soldierToCollect != null && !ship.IsFull &&
                        soldierToCollect.State != SoldierState.Dead && soldierToCollect.State != SoldierState.Hidden)
                    {
                        zone.Soldiers[side].Remove(soldierToCollect);
                        soldierToCollect.ZoneSlot = -1;
                        soldierToCollect.IsGettingPickedUp = false;
                        soldierToCollect.State = SoldierState.Idle;
                        ship.Soldiers.Add(soldierToCollect);
                    }
                    return true;
            }
        }

        /// <summary>
        /// Soldiers a ship brings home get off: everyone from the pick-up ship, those without a stop
        /// from the reinforcement ship.
        /// </summary>
        void Unload(Ship ship)
        {
            for (int i = ship.Soldiers.Count - 1; i >= 0; i--)
            {
                Soldier soldier = ship.Soldiers[i];
                bool staying = ship.Destinations.Exists(d => d.SoldierID == soldier.ID);
                if (!staying && soldier.State != SoldierState.Dead)
                {
                    ship.Soldiers.RemoveAt(i);
                    soldier.Position = new Vector2(ship.Position.X, ship.Position.Y + 40);
                    soldier.State = SoldierState.Idle;
                    Soldiers.Add(soldier);
                }
            }
        }

        /// <summary>
        /// Soldiers at home walk to their places, then wait there; they regain at least a point of
        /// health each frame, however slowly a held zone heals them, and one ammo every half second.
        /// </summary>
        void UpdateHome(float elapsed)
        {
            if (pathNodes != null)
            {
                return;
            }

            ammoTimer += elapsed;
            bool addAmmo = ammoTimer >= 0.5f;
            if (addAmmo)
            {
                ammoTimer = 0;
            }

            for (int i = 0; i < Soldiers.Count; i++)
            {
                Soldier soldier = Soldiers[i];
                if (soldier.State == SoldierState.Dead || soldier.State == SoldierState.Hidden)
                {
                    continue;
                }

                Vector2 spot = GetHomeSpot(i);
                if (soldier.Position != spot && soldier.MoveTowards(spot, elapsed) && soldier.State == SoldierState.Idle)
                {
                    soldier.State = SoldierState.Bored;
                }

                soldier.IsRefreshing = soldier.Health < soldier.MaxHealth;
                soldier.Health += Math.Max(1, soldier.RefuelHealthRate);
                if (addAmmo)
                {
                    soldier.Ammo++;
                }
            }
        }

        /// <summary>
        /// Place of the index-th soldier at home: rows of six beside the base.
        /// </summary>
        protected Vector2 GetHomeSpot(int index)
        {
            float x = (index % 6) * 30 + 20;
            float y = (index / 6) * 26 + 40;
            if (side == 1)
            {
                x = -x;
            }
            return new Vector2(BasePosition.X + x, BasePosition.Y + y);
        }

        #endregion

        #region Path

        /// <summary>
        /// Sends one standing soldier walking: to zone if there is one (he joins it on arrival), or
        /// else to the path node nearest position; to the end of the path near the enemy's end.
        /// </summary>
        protected bool SendWalkerTo(Zone zone, Vector2 position)
        {
            if (pathNodes == null)
            {
                return false;
            }

            if (zone != null)
            {
                int pending = 0;
                foreach (Soldier soldier in Soldiers)
                {
                    if (soldier.ZoneTarget == zone.Id)
                    {
                        pending++;
                    }
                }
                if (zone.NodeID < 0 || !zone.HasRoom(side, pending))
                {
                    return false;
                }
                return SendWalker(zone.NodeID, zone.Id);
            }

            if (Vector2.Distance(position, enemyPosition) <= 150)
            {
                return SendWalker(pathNodes.Count, -1);
            }

            int node = -1;
            float nearest = 120f;
            for (int i = 0; i < pathNodes.Count; i++)
            {
                float distance = Vector2.Distance(pathNodes[i], position);
                if (distance <= nearest)
                {
                    nearest = distance;
                    node = i;
                }
            }
            if (node < 0)
            {
                return false;
            }
            return SendWalker(node == pathNodes.Count - 1 ? pathNodes.Count : node, -1);
        }

        /// <summary>
        /// Gives node (the node count for past the end) to the standing soldier nearest to it.
        /// </summary>
        protected bool SendWalker(int node, int zoneId)
        {
            Vector2 target = GetNodePosition(node);
            Soldier walker = null;
            float nearest = float.MaxValue;

            foreach (Soldier soldier in Soldiers)
            {
                if (soldier.State == SoldierState.Dead || soldier.IsMoving || soldier.CurrentNodeID == pathNodes.Count ||
                    soldier.TargetNodeID != soldier.CurrentNodeID || soldier.CurrentNodeID == node)
                {
                    continue;
                }
                float distance = Vector2.Distance(soldier.Position, target);
                if (distance < nearest)
                {
                    nearest = distance;
                    walker = soldier;
                }
            }

            if (walker == null)
            {
                // A soldier already standing on the zone's node walks straight in.
                if (zoneId >= 0)
                {
                    foreach (Soldier soldier in Soldiers)
                    {
                        if (soldier.State != SoldierState.Dead && !soldier.IsMoving && soldier.CurrentNodeID == node &&
                            soldier.ZoneTarget < 0)
                        {
                            soldier.ZoneTarget = zoneId;
                            return true;
                        }
                    }
                }
                return false;
            }

            walker.TargetNodeID = node;
            walker.ZoneTarget = zoneId;
            return true;
        }

        /// <summary>
        /// Calls one of side's soldiers out of zone; he stands on the zone's node.
        /// </summary>
        protected bool CallOut(Zone zone)
        {
            foreach (Soldier soldier in zone.Soldiers[side])
            {
                if (soldier.State == SoldierState.Dead || soldier.State == SoldierState.Hidden)
                {
                    continue;
                }

                zone.Soldiers[side].Remove(soldier);
                soldier.ZoneSlot = -1;
                soldier.State = SoldierState.Idle;
                soldier.CurrentNodeID = zone.NodeID;
                soldier.NextNodeID = zone.NodeID;
                soldier.TargetNodeID = zone.NodeID;
                soldier.ZoneTarget = -1;
                soldier.IsMoving = false;
                Soldiers.Add(soldier);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Position of a path node; the node count stands for a point just past the end.
        /// </summary>
        protected Vector2 GetNodePosition(int node)
        {
            if (node < pathNodes.Count)
            {
                return pathNodes[node];
            }

            Vector2 last = pathNodes[pathNodes.Count - 1];
            Vector2 direction = pathNodes.Count > 1 ? last - pathNodes[pathNodes.Count - 2] : Vector2.UnitX;
            if (direction != Vector2.Zero)
            {
                direction.Normalize();
            }
            return last + direction * 90;
        }

        /// <summary>
        /// Levels 17 and 18: a soldier standing on a node with somewhere to go steps to the
        /// neighbouring node toward it along the path.
        /// </summary>
        public void FollowPath(Level level, List<Vector2> pathNodes)
        {
            this.pathNodes = pathNodes;
            foreach (Soldier soldier in Soldiers)
            {
                if (soldier.State == SoldierState.Dead || soldier.IsMoving || soldier.TargetNodeID == soldier.CurrentNodeID)
                {
                    continue;
                }
                int next = soldier.CurrentNodeID + Math.Sign(soldier.TargetNodeID - soldier.CurrentNodeID);
                StartWalking(soldier, next);
            }
        }

        /// <summary>
        /// Level 19: a soldier standing on a node with somewhere to go steps to the neighbouring
        /// node on the shortest way to it through pathConnections (the neighbours of each node).
        /// A soldier with no way there stays.
        /// </summary>
        public void FindPath(Level level, List<Vector2> pathNodes, List<List<int>> pathConnections)
        {
            this.pathNodes = pathNodes;
            foreach (Soldier soldier in Soldiers)
            {
                if (soldier.State == SoldierState.Dead || soldier.IsMoving || soldier.TargetNodeID == soldier.CurrentNodeID)
                {
                    continue;
                }

                int goal = Math.Min(soldier.TargetNodeID, pathNodes.Count - 1);
                int next;
                if (soldier.CurrentNodeID == goal)
                {
                    next = soldier.TargetNodeID;
                }
                else
                {
                    next = GetNextStep(soldier.CurrentNodeID, goal, pathConnections);
                }

                if (next < 0)
                {
                    soldier.TargetNodeID = soldier.CurrentNodeID;
                    soldier.ZoneTarget = -1;
                }
                else
                {
                    StartWalking(soldier, next);
                }
            }
        }

        /// <summary>
        /// First node after start on a shortest way to goal; -1 when there is none.
        /// </summary>
        static int GetNextStep(int start, int goal, List<List<int>> connections)
        {
            if (start < 0 || start >= connections.Count)
            {
                return -1;
            }

            int[] previous = new int[connections.Count];
            for (int i = 0; i < previous.Length; i++)
            {
                previous[i] = -1;
            }
            previous[start] = start;

            Queue<int> queue = new Queue<int>();
            queue.Enqueue(start);
            while (queue.Count > 0)
            {
                int node = queue.Dequeue();
                if (node == goal)
                {
                    break;
                }
                foreach (int neighbour in connections[node])
                {
                    if (neighbour < previous.Length && previous[neighbour] < 0)
                    {
                        previous[neighbour] = node;
                        queue.Enqueue(neighbour);
                    }
                }
            }

            if (goal >= previous.Length || previous[goal] < 0)
            {
                return -1;
            }

            int step = goal;
            while (previous[step] != start)
            {
                step = previous[step];
            }
            return step;
        }

        void StartWalking(Soldier soldier, int next)
        {
            soldier.NextNodeID = next;
            soldier.NextPosition = GetNodePosition(next) + soldier.Spread;
            soldier.TargetPosition = GetNodePosition(soldier.TargetNodeID) + soldier.Spread;
            soldier.IsMoving = true;
        }

        /// <summary>
        /// One frame on the Space levels: soldiers animate; once started is set they walk to the
        /// nodes they were given and join the zone they were sent to.
        /// </summary>
        public virtual void UpdateCavemen(GameTime gameTime, Level level, bool started)
        {
            this.level = level;
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            UpdateHoveredZone(level.Zones);
            UpdateSoldiers(elapsed);

            if (started)
            {
                UpdatePath(elapsed);
            }
        }

        /// <summary>
        /// Walks the soldiers to their next nodes; a soldier who arrives at the node of the zone he
        /// was sent to joins it if it has room.
        /// </summary>
        protected void UpdatePath(float elapsed)
        {
            if (pathNodes == null)
            {
                return;
            }

            for (int i = Soldiers.Count - 1; i >= 0; i--)
            {
                Soldier soldier = Soldiers[i];
                if (soldier.State == SoldierState.Dead)
                {
                    continue;
                }

                if (soldier.IsMoving && soldier.MoveTowards(soldier.NextPosition, elapsed))
                {
                    soldier.IsMoving = false;
                    soldier.CurrentNodeID = soldier.NextNodeID;
                }

                if (!soldier.IsMoving && soldier.ZoneTarget >= 0 && soldier.CurrentNodeID == soldier.TargetNodeID)
                {
                    Zone zone = GetZone(soldier.ZoneTarget);
                    soldier.ZoneTarget = -1;
                    if (zone != null && zone.HasRoom(side, 0))
                    {
                        Soldiers.RemoveAt(i);
                        soldier.ZoneSlot = -1;
                        soldier.State = SoldierState.Idle;
                        zone.Soldiers[side].Add(soldier);
                    }
                }
            }
        }

        /// <summary>
        /// Soldiers standing on node (not walking); the node count gives those past the end.
        /// </summary>
        public int NrOfSoldiersOnNode(int node)
        {
            int count = 0;
            foreach (Soldier soldier in Soldiers)
            {
                if (soldier.State != SoldierState.Dead && !soldier.IsMoving && soldier.CurrentNodeID == node)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Soldiers on their way to a zone.
        /// </summary>
        public int NrOfSoldiersHeadingTowardsAllZone()
        {
            int count = 0;
            foreach (Soldier soldier in Soldiers)
            {
                if (soldier.State != SoldierState.Dead && soldier.ZoneTarget >= 0)
                {
                    count++;
                }
            }
            return count;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the soldiers at home and the ships with what they carry.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, List<Zone> zones)
        {
            DrawWithoutShips(spriteBatch);
            foreach (Ship ship in Ships)
            {
                ship.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Draws the soldiers at home, or on the path.
        /// </summary>
        public void DrawWithoutShips(SpriteBatch spriteBatch)
        {
            foreach (Soldier soldier in Soldiers)
            {
                soldier.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Draws as Draw, with the button that calls each ship over it once buttons (X, A, Y, B:
        /// the ships in order) allows it.
        /// </summary>
        public void DrawTutorial(GameTime gameTime, SpriteBatch spriteBatch, List<Zone> zones, bool[] buttons)
        {
            Draw(gameTime, spriteBatch, zones);
            if (buttonTextures == null)
            {
                return;
            }

            for (int i = 0; i < Ships.Length && i < buttons.Length; i++)
            {
                if (buttons[i] && Ships[i].State == ShipState.Idle)
                {
                    Texture2D texture = buttonTextures[i];
                    Vector2 position = new Vector2(Ships[i].Position.X, Ships[i].Position.Y - 50);
                    spriteBatch.Draw(texture, position, null, Color.White, 0f,
                                     new Vector2(texture.Width / 2, texture.Height), 0.75f, SpriteEffects.None, 0.00001f);
                }
            }
        }

        public void DrawCursor(SpriteBatch spriteBatch)
        {
            Cursor.Draw(spriteBatch);
        }

        /// <summary>
        /// Lights the ground under the zone the cursor is on.
        /// </summary>
        public void DrawZoneGlow(SpriteBatch spriteBatch, List<Zone> zones)
        {
            if (glowTexture == null)
            {
                return;
            }

            foreach (Zone zone in zones)
            {
                if (zone.Id == HoveredZone)
                {
                    Color color = side == 0 ? Color.Orange : Color.LimeGreen;
                    Vector2 origin = new Vector2(glowTexture.Width / 2, glowTexture.Height / 2);
                    spriteBatch.Draw(glowTexture, zone.Position, null, color * 0.5f, 0f, origin, 1f, SpriteEffects.None, 1f);
                }
            }
        }

        #endregion
    }
}
