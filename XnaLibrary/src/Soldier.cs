using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Soldier
    {
        public Soldier() { }
        public Soldier(Soldier p0, Vector2 p1, Vector2 p2) { }
        public int Ammo { get; set; }
        public Rectangle BoundingRect { get; set; }
        public void CloneNew(Soldier p0) { throw new NotImplementedException(); }
        public int CurrentNodeID { get; set; }
        public void DrawHealthBar(SpriteBatch p0) { throw new NotImplementedException(); }
        public void DrawHealthBar(Vector2 p0, SpriteBatch p1) { throw new NotImplementedException(); }
        public void DrawPickUp(SpriteBatch p0, GameTime p1, Texture2D p2, float p3) { throw new NotImplementedException(); }
        public bool HasPickUp { get; set; }
        public int Health { get; set; }
        public int ID { get; set; }
        public bool IsDeadOrDying { get; set; }
        public bool IsGettingPickedUp { get; set; }
        public bool IsMoving { get; set; }
        public bool IsRefreshing { get; set; }
        public int KillCount { get; set; }
        public int MaxAmmo { get; set; }
        public int MaxHealth { get; set; }
        public int NextNodeID { get; set; }
        public Vector2 NextPosition { get; set; }
        public PickUp PickUp { get; set; }
        public Vector2 Position { get; set; }
        public void Refuel() { throw new NotImplementedException(); }
        public int RefuelHealthRate { get; set; }
        public bool ShowHealthBar { get; set; }
        public SoldierState State { get; set; }
        public Vector2 TargetPosition { get; set; }
        public SoldierType Type { get; set; }
    }
}
