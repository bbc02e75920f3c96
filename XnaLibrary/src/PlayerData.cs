using System.Collections.Generic;
using System.Xml.Serialization;

namespace XnaLibrary
{
    /// <summary>
    /// The player's campaign progress: stage, unlocked levels, group sizes, banked soldiers, gold,
    /// army upgrades, per-level results and award progress. It is saved and loaded whole with an
    /// XmlSerializer, so every saved member is public and read/write.
    /// </summary>
    public class PlayerData
    {
        #region Constants

        /// <summary>
        /// The soldiers a stage hands out over its three battles.
        /// </summary>
        public const int soldiersPerStage = 30;

        /// <summary>
        /// Battles per stage before its boss, each with its own group.
        /// </summary>
        public const int groupCount = 3;

        /// <summary>
        /// One army and gold snapshot per stage, indexed by the stage's value.
        /// </summary>
        public const int stageCount = (int)World.World6 + 1;

        #endregion

        #region Properties

        public string Gamertag { get; set; }

        /// <summary>
        /// Not used by the game; a readable copy of the stage name.
        /// </summary>
        public string Stage { get; set; }

        public World CurrentStage { get; set; }

        /// <summary>
        /// True once the player has started an adventure.
        /// </summary>
        public bool AccessedMap { get; set; }

        /// <summary>
        /// The highest level id that may be entered from the map.
        /// </summary>
        public int AccessibleLevel { get; set; }

        public int Gold { get; set; }

        /// <summary>
        /// Soldiers still in the bank, waiting to be given to one of the stage's battles.
        /// </summary>
        public int BankedSoldiers { get; set; }

        /// <summary>
        /// The soldiers given to each of the stage's three battles.
        /// </summary>
        public int[] Group { get; set; }

        /// <summary>
        /// Soldiers that came back from won battles, added up over the campaign.
        /// </summary>
        public int ActiveSoldiers { get; set; }

        public ArmyData Army { get; set; }

        /// <summary>
        /// The army and gold as each stage began, so "Restart Stage" can put them back.
        /// </summary>
        public ArmyData[] ArmyRecords { get; set; }
        public int[] GoldAmounts { get; set; }

        public List<LevelStatistics> Level { get; set; }

        /// <summary>
        /// Each award's progress in the order of the awards component, copied in when saving.
        /// </summary>
        public List<int> AwardProgress { get; set; }

        /// <summary>
        /// The live awards; a game component, so it is not saved.
        /// </summary>
        [XmlIgnore]
        public AwardsComponent Awards { get; set; }

        #endregion

        #region Initialization

        public PlayerData()
        {
            Level = new List<LevelStatistics>();
            AwardProgress = new List<int>();
            Group = new int[groupCount];
            ResetProgress();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the campaign again for the same player: stage, levels, groups, bank, gold and
        /// army go back to their start. The level list and the awards are kept.
        /// </summary>
        public void Reset()
        {
            ResetProgress();

            foreach (LevelStatistics level in Level)
            {
                level.completed = false;
                level.survived = 0;
                level.died = 0;
            }
        }

        /// <summary>
        /// Starts the campaign again for the given player.
        /// </summary>
        public void Reset(string gamertag)
        {
            Reset();
            Gamertag = gamertag;
        }

        void ResetProgress()
        {
            CurrentStage = World.Start;
            AccessedMap = false;
            AccessibleLevel = 0;
            Gold = 0;
            BankedSoldiers = 0;
            ActiveSoldiers = 0;
            EmptyGroups();

            Army = new ArmyData();
            ArmyRecords = new ArmyData[stageCount];
            GoldAmounts = new int[stageCount];
            for (int i = 0; i < stageCount; i++)
            {
                ArmyRecords[i] = new ArmyData();
            }
        }

        public void EmptyGroups()
        {
            for (int i = 0; i < Group.Length; i++)
            {
                Group[i] = 0;
            }
        }

        /// <summary>
        /// Every group gets the stage's full count of soldiers.
        /// </summary>
        public void FillGroups()
        {
            for (int i = 0; i < Group.Length; i++)
            {
                Group[i] = soldiersPerStage;
            }
        }

        /// <summary>
        /// The bank gets the stage's full count of soldiers, to be shared out by the player.
        /// </summary>
        public void FillUpBank()
        {
            BankedSoldiers = soldiersPerStage;
        }

        public void EmptyBank()
        {
            BankedSoldiers = 0;
        }

        #endregion
    }
}
