using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Zone
    {
        public BaseArea BaseArea { get; set; }
        public Base BaseBuild { get; set; }
        public List<string> CannotBuild { get; set; }
        public int ControlPoints { get; set; }
        public void Draw(GameTime p0, SpriteBatch p1) { throw new NotImplementedException(); }
        public void DrawTutorial(GameTime p0, SpriteBatch p1, bool p2) { throw new NotImplementedException(); }
        public void GetNodeID(List<Vector2> p0) { throw new NotImplementedException(); }
        public bool HasAliens { get; set; }
        public bool[] HasControl { get; set; }
        public bool HasHumans { get; set; }
        public bool HasSoldier(int p0) { throw new NotImplementedException(); }
        public float HoldTime { get; set; }
        public int Id { get; set; }
        public void LoadContent(GraphicsDevice p0) { throw new NotImplementedException(); }
        public void LoadPositions(ContentManager p0, ZoneTemplate p1) { throw new NotImplementedException(); }
        public int MaxSoldierCount { get; set; }
        public int MaximumPoints { get; set; }
        public bool NeedsMedic(int p0) { throw new NotImplementedException(); }
        public Vector2 Position { get; set; }
        public int[] ScorePoints { get; set; }
        public List<Vector2>[] SoldierPositions { get; set; }
        public List<Soldier>[] Soldiers { get; set; }
        public string TextureGrassAsset { get; set; }
        public void Update(GameTime p0, Soldier p1) { throw new NotImplementedException(); }
        public void Update(GameTime p0, Soldier p1, int p2) { throw new NotImplementedException(); }
    }
}
