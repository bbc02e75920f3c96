using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Commander
    {
        public Commander() { }
        public void AddPickUp(PickUp p0) { throw new NotImplementedException(); }
        public Vector2 BasePosition { get; set; }
        public Ship Blue { get; set; }
        public Soldier ClonedArnie { get; set; }
        public int ControllingPlayer { get; set; }
        public Cursor Cursor { get; set; }
        public void Draw(GameTime p0, SpriteBatch p1, List<Zone> p2) { throw new NotImplementedException(); }
        public void DrawCursor(SpriteBatch p0) { throw new NotImplementedException(); }
        public void DrawTutorial(GameTime p0, SpriteBatch p1, List<Zone> p2, bool[] p3) { throw new NotImplementedException(); }
        public void DrawWithoutShips(SpriteBatch p0) { throw new NotImplementedException(); }
        public void DrawZoneGlow(SpriteBatch p0, List<Zone> p1) { throw new NotImplementedException(); }
        public int EnemiesDefeated { get; set; }
        public int EnemyKillCount { get; set; }
        public void FindPath(Level p0, List<Vector2> p1, List<List<int>> p2) { throw new NotImplementedException(); }
        public bool FindPickUp(string p0) { throw new NotImplementedException(); }
        public void FollowPath(Level p0, List<Vector2> p1) { throw new NotImplementedException(); }
        public int Gold { get; set; }
        public void HandleInput(InputManager p0, Level p1, int p2) { throw new NotImplementedException(); }
        public void HandleInputCavemen(InputManager p0, Level p1, int p2) { throw new NotImplementedException(); }
        public void HandleInputTutorial(InputManager p0, List<Zone> p1, bool p2, bool p3, bool p4, bool p5) { throw new NotImplementedException(); }
        public bool HasSoldier { get; set; }
        public int HoveredZone { get; set; }
        public InputWheel InputWheel { get; set; }
        public bool Intersects(Rectangle p0) { throw new NotImplementedException(); }
        public void LoadCampaign(ContentManager p0, Level p1, int p2, ArmyData p3) { throw new NotImplementedException(); }
        public void LoadCampaign(ContentManager p0, Level p1, ArmyData p2) { throw new NotImplementedException(); }
        public void LoadMultiplayer(ContentManager p0, Level p1, ArmyData p2, int p3, int p4) { throw new NotImplementedException(); }
        public void LoadPathNodes(List<Vector2> p0) { throw new NotImplementedException(); }
        public int NrOfSoldiersHeadingTowardsAllZone() { throw new NotImplementedException(); }
        public int NrOfSoldiersOnNode(int p0) { throw new NotImplementedException(); }
        public Vector2 Position { get; set; }
        public Ship Red { get; set; }
        public float ScreenZoom { get; set; }
        public void SetBasePositions(Vector2[] p0) { throw new NotImplementedException(); }
        public void SetEnemyPosition(Vector2 p0) { throw new NotImplementedException(); }
        public void SetPosition(Vector2 p0) { throw new NotImplementedException(); }
        public void SetPosition(float p0, float p1) { throw new NotImplementedException(); }
        public Ship[] Ships { get; set; }
        public bool ShowEntireLevel { get; set; }
        public List<Soldier> Soldiers { get; set; }
        public int SoldiersHelped { get; set; }
        public int SoldiersLeft { get; set; }
        public int SoldiersLost { get; set; }
        public int StartingSoldierCount { get; set; }
        public void Update(GameTime p0, Level p1, bool p2) { throw new NotImplementedException(); }
        public void UpdateCavemen(GameTime p0, Level p1, bool p2) { throw new NotImplementedException(); }
        public Rectangle WorldBounds { get; set; }
        public int ZonesCaptured { get; set; }
    }
}
