using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Level
    {
        public Point Cutscene { get; set; }
        public SongEnum CutsceneMusicClip { get; set; }
        public string Description { get; set; }
        public string Difficulty { get; set; }
        public bool HasCutscene { get; set; }
        public bool Horde { get; set; }
        public int Id { get; set; }
        public string ItemHunt { get; set; }
        public int KillCount { get; set; }
        public World Location { get; set; }
        public string Name { get; set; }
        public List<Vector2> PathNodes { get; set; }
        public List<PickUp> PickUps { get; set; }
        public Vector2 Position { get; set; }
        public string Protect { get; set; }
        public int Reward { get; set; }
        public string Rules { get; set; }
        public List<Scenery> Sceneries { get; set; }
        public Vector2 ScreenSize { get; set; }
        public void SetCutscene(int p0, int p1) { throw new NotImplementedException(); }
        public List<Soldier> Soldiers1 { get; set; }
        public List<Soldier> Soldiers2 { get; set; }
        public double Time { get; set; }
        public string World { get; set; }
        public List<Zone> Zones { get; set; }
    }
}
