using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class ArmyData
    {
        public ArmyData() { }
        public void Clone(ArmyData p0) { throw new NotImplementedException(); }
        public int Seeker { get; set; }
        public ShipData[] Ship { get; set; }
        public SoldierData Soldier { get; set; }
    }
}
