using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Ship
    {
        public int Capacity { get; set; }
        public List<Destination> Destinations { get; set; }
        public bool IsFull { get; set; }
        public int MaxCapacity { get; set; }
        public float MovementSpeed { get; set; }
        public PickUp PickUp { get; set; }
        public Vector2 Position { get; set; }
        public List<Soldier> Soldiers { get; set; }
        public Vector2 StartPosition { get; set; }
        public ShipState State { get; set; }
        public Vector2 TargetPosition { get; set; }
    }
}
