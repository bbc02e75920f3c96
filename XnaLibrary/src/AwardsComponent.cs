using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class AwardsComponent : GameComponent
    {
        public AwardsComponent(Game p0) : base(p0) { }
        public void AddAwardProgress(string p0, string p1, int p2) { throw new NotImplementedException(); }
        public List<Award> Awards { get; set; }
        public bool Display { get; set; }
        public string GamerTag { get; set; }
        public List<int> GetAwardProgress() { throw new NotImplementedException(); }
        public int GetAwardsUnlocked() { throw new NotImplementedException(); }
        public void UnlockAward(Award p0, string p1) { throw new NotImplementedException(); }
    }
}
