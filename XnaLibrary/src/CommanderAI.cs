using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class CommanderAI : Commander
    {
        public CommanderAI() { }
        public Soldier ClonedSoldier { get; set; }
        public void HandleInput() { throw new NotImplementedException(); }
        public void Load(ContentManager p0, Level p1, int p2, ArmyData p3) { throw new NotImplementedException(); }
        public void Load(ContentManager p0, Level p1) { throw new NotImplementedException(); }
        public void RespawnSoldiers() { throw new NotImplementedException(); }
        public void UpdateAliens(GameTime p0, Level p1, bool p2, int p3) { throw new NotImplementedException(); }
    }
}
