using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class PlayerData
    {
        public PlayerData() { }
        public bool AccessedMap { get; set; }
        public int AccessibleLevel { get; set; }
        public int ActiveSoldiers { get; set; }
        public ArmyData Army { get; set; }
        public ArmyData[] ArmyRecords { get; set; }
        public List<int> AwardProgress { get; set; }
        public AwardsComponent Awards { get; set; }
        public int BankedSoldiers { get; set; }
        public World CurrentStage { get; set; }
        public void EmptyBank() { throw new NotImplementedException(); }
        public void EmptyGroups() { throw new NotImplementedException(); }
        public void FillGroups() { throw new NotImplementedException(); }
        public void FillUpBank() { throw new NotImplementedException(); }
        public string Gamertag { get; set; }
        public int Gold { get; set; }
        public int[] GoldAmounts { get; set; }
        public int[] Group { get; set; }
        public List<LevelStatistics> Level { get; set; }
        public void Reset(string p0) { throw new NotImplementedException(); }
        public void Reset() { throw new NotImplementedException(); }
        public string Stage { get; set; }
    }
}
