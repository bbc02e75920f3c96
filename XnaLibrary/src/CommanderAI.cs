using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace XnaLibrary
{
    /// <summary>
    /// The aliens' commander, played by the computer. Every few seconds (sooner on harder levels)
    /// it looks over the zones: it sends soldiers where the cavemen are, or to zones it does not
    /// hold yet, sends its medic and supplies to zones whose aliens need them, and has its pick-up
    /// ship save badly hurt aliens from zones the cavemen overrun. On the Space levels its aliens
    /// walk to the zones instead.
    /// </summary>
    public class CommanderAI : Commander
    {
        #region Fields

        float thinkInterval = 2f;
        float thinkTimer;
        bool hasStarted;

        /// <summary>
        /// Soldiers the army had at the start; a horde comes back to this many.
        /// </summary>
        int armySize;

        #endregion

        #region Properties

        /// <summary>
        /// An alien ready to be copied, for soldiers that join the battle later.
        /// </summary>
        public Soldier ClonedSoldier { get; private set; }

        #endregion

        #region Initialization

        public CommanderAI()
        {
        }

        /// <summary>
        /// Leads the level's aliens.
        /// </summary>
        public void Load(ContentManager content, Level level)
        {
            Load(content, level, null, 1, level.Soldiers2.Count);
            LoadAI(content, null);
        }

        /// <summary>
        /// Leads soldierCount aliens upgraded by army (the skirmish).
        /// </summary>
        public void Load(ContentManager content, Level level, int soldierCount, ArmyData army)
        {
            Load(content, level, army, 1, soldierCount);
            LoadAI(content, army);
        }

        void LoadAI(ContentManager content, ArmyData army)
        {
            ClonedSoldier = new Soldier();
            ClonedSoldier.Type = SoldierType.Alien;
            ClonedSoldier.Load(content, 1, army);
            ClonedSoldier.Position = BasePosition;

            armySize = Soldiers.Count;
            hasStarted = false;
            thinkTimer = 0;

            switch (level.Difficulty)
            {
                case "Easy":
                    thinkInterval = 3f;
                    break;
                case "Hard":
                    thinkInterval = 1.2f;
                    break;
                default:
                    thinkInterval = 2f;
                    break;
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Updates the army and, once the battle has started, the time to the next decision.
        /// </summary>
        public override void Update(GameTime gameTime, Level level, bool started)
        {
            base.Update(gameTime, level, started);
            Tick(gameTime, started);
        }

        void Tick(GameTime gameTime, bool started)
        {
            if (started)
            {
                hasStarted = true;
                thinkTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }

        /// <summary>
        /// Brings the army back to its starting size, the new aliens at home.
        /// </summary>
        public void RespawnSoldiers()
        {
            for (int i = Soldiers.Count; i < armySize; i++)
            {
                Vector2 spot = GetHomeSpot(i);
                Soldier soldier = new Soldier(ClonedSoldier, spot, spot);
                soldier.State = SoldierState.Bored;
                Soldiers.Add(soldier);
            }
        }

        /// <summary>
        /// Levels 17 and 18, where the aliens have no path: every few seconds one alien at home
        /// walks straight to a zone that already has aliens in it, and joins it.
        /// </summary>
        public override void UpdateCavemen(GameTime gameTime, Level level, bool started)
        {
            base.UpdateCavemen(gameTime, level, started);
            if (pathNodes != null || !started)
            {
                return;
            }

            Tick(gameTime, started);
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = Soldiers.Count - 1; i >= 0; i--)
            {
                Soldier soldier = Soldiers[i];
                Zone zone = GetZone(soldier.ZoneTarget);
                if (zone == null || soldier.State == SoldierState.Dead)
                {
                    continue;
                }

                soldier.IsMoving = true;
                if (soldier.MoveTowards(zone.Position, elapsed))
                {
                    soldier.IsMoving = false;
                    soldier.ZoneTarget = -1;
                    if (zone.HasRoom(side, 0))
                    {
                        Soldiers.RemoveAt(i);
                        soldier.State = SoldierState.Idle;
                        soldier.ZoneSlot = -1;
                        zone.Soldiers[side].Add(soldier);
                    }
                }
            }

            if (thinkTimer > 0)
            {
                return;
            }
            thinkTimer = thinkInterval * 4;

            Zone target = null;
            int fewest = int.MaxValue;
            foreach (Zone zone in level.Zones)
            {
                int aliens = CountFighting(zone.Soldiers[side]);
                if (aliens > 0 && aliens < fewest && zone.HasRoom(side, CountHeadingTo(zone)))
                {
                    fewest = aliens;
                    target = zone;
                }
            }
            if (target == null)
            {
                return;
            }

            foreach (Soldier soldier in Soldiers)
            {
                if (soldier.State != SoldierState.Dead && soldier.ZoneTarget < 0)
                {
                    soldier.ZoneTarget = target.Id;
                    break;
                }
            }
        }

        /// <summary>
        /// Level 19: the aliens walk the path from the far end. Every few seconds a group, bigger
        /// the more aliens are left (activeAliens), sets off for the zone the cavemen threaten most.
        /// </summary>
        public void UpdateAliens(GameTime gameTime, Level level, bool started, int activeAliens)
        {
            base.UpdateCavemen(gameTime, level, started);
            Tick(gameTime, started);
            if (!started || pathNodes == null || thinkTimer > 0)
            {
                return;
            }
            thinkTimer = thinkInterval * 2;

            Zone target = ChooseZone();
            if (target == null || target.NodeID < 0)
            {
                return;
            }

            int group = Math.Max(1, activeAliens / (level.Zones.Count + 1));
            for (int i = 0; i < group; i++)
            {
                if (!SendWalkerTo(target, target.Position))
                {
                    break;
                }
            }
        }

        #endregion

        #region Decisions

        /// <summary>
        /// Makes the commander's decisions once the battle has started and the time since the last
        /// ones has passed.
        /// </summary>
        public void HandleInput()
        {
            if (!hasStarted || level == null || thinkTimer > 0)
            {
                return;
            }
            thinkTimer = thinkInterval;

            Reinforce();
            SendHelp();
            Retreat();
        }

        /// <summary>
        /// Fills the reinforcement ship for the zone that needs aliens most.
        /// </summary>
        void Reinforce()
        {
            if (Blue.State != ShipState.Idle || CountAtHome() == 0)
            {
                return;
            }

            Zone zone = ChooseZone();
            if (zone == null)
            {
                return;
            }

            int cavemen = CountFighting(zone.Soldiers[1 - side]);
            int aliens = CountFighting(zone.Soldiers[side]);
            int wanted = cavemen > 0 ? Math.Max(1, cavemen + 2 - aliens) : Math.Max(1, 2 - aliens);
            for (int i = 0; i < wanted; i++)
            {
                if (!SendReinforcement(zone))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The zone to send aliens to: first where both sides fight, then where the cavemen stand
        /// alone, then a zone the aliens do not hold yet, and a held zone with few guards last;
        /// nearer zones first among equals. Null when no zone has room.
        /// </summary>
        Zone ChooseZone()
        {
            Zone best = null;
            float bestScore = 0;

            foreach (Zone zone in level.Zones)
            {
                if (!zone.HasRoom(side, CountHeadingTo(zone)))
                {
                    continue;
                }

                int cavemen = CountFighting(zone.Soldiers[1 - side]);
                int aliens = CountFighting(zone.Soldiers[side]);
                float score;
                if (cavemen > 0 && aliens > 0)
                {
                    score = 100 + cavemen * 10 - aliens * 5;
                }
                else if (cavemen > 0)
                {
                    score = zone.HasControl[1 - side] ? 90 : 80;
                }
                else if (!zone.HasControl[side])
                {
                    score = 50 + (zone.MaximumPoints - Math.Abs(zone.ControlPoints)) / 10f - aliens * 10;
                }
                else
                {
                    score = aliens < 2 ? 10 - aliens * 5 : 0;
                }

                score -= Vector2.Distance(zone.Position, BasePosition) / 1000f;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = zone;
                }
            }
            return best;
        }

        /// <summary>
        /// Sends the medic to the first zone with badly hurt aliens and the supplies to the first
        /// zone whose aliens are running out of ammo.
        /// </summary>
        void SendHelp()
        {
            foreach (Zone zone in level.Zones)
            {
                if (zone.NeedsMedic(side) && SendMedic(zone))
                {
                    break;
                }
            }

            foreach (Zone zone in level.Zones)
            {
                int aliens = 0;
                int ammo = 0;
                int maxAmmo = 0;
                foreach (Soldier soldier in zone.Soldiers[side])
                {
                    if (soldier.State != SoldierState.Dead && soldier.State != SoldierState.Hidden)
                    {
                        aliens++;
                        ammo += soldier.Ammo;
                        maxAmmo += soldier.MaxAmmo;
                    }
                }
                if (aliens > 0 && ammo * 4 <= maxAmmo && SendSupplies(zone))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Where the cavemen outnumber the aliens two to one, the pick-up ship fetches an alien
        /// down to a third of his health.
        /// </summary>
        void Retreat()
        {
            foreach (Zone zone in level.Zones)
            {
                int cavemen = CountFighting(zone.Soldiers[1 - side]);
                int aliens = CountFighting(zone.Soldiers[side]);
                if (aliens == 0 || cavemen < aliens * 2)
                {
                    continue;
                }

                foreach (Soldier soldier in zone.Soldiers[side])
                {
                    if (soldier.State != SoldierState.Dead && soldier.Health * 3 < soldier.MaxHealth &&
                        !soldier.IsGettingPickedUp)
                    {
                        SendPickUp(zone, soldier);
                        return;
                    }
                }
            }
        }

        static int CountFighting(List<Soldier> soldiers)
        {
            int count = 0;
            foreach (Soldier soldier in soldiers)
            {
                if (soldier.State != SoldierState.Dead && soldier.State != SoldierState.Hidden)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Aliens already on their way to zone: in the reinforcement ship or walking.
        /// </summary>
        int CountHeadingTo(Zone zone)
        {
            int count = 0;
            foreach (Destination destination in Blue.Destinations)
            {
                if (destination.ZoneID == zone.Id)
                {
                    count++;
                }
            }
            foreach (Soldier soldier in Soldiers)
            {
                if (soldier.ZoneTarget == zone.Id)
                {
                    count++;
                }
            }
            return count;
        }

        #endregion
    }
}
