using System;
using System.IO;
using EasyStorage;
using Microsoft.Xna.Framework;
using XnaLibrary;
using XnaProject;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// Saving and loading the campaign through the game's own save device and serializer, and the
    /// awards the save carries.
    /// </summary>
    public class SaveDataTests : IDisposable
    {
        readonly string root = GameFixture.SaveRoot;

        public SaveDataTests()
        {
            Session.Instance = new Session();
            Session.Data = new PlayerData();
            Session.Data.Gamertag = "Player1";
            Session.Data.Awards = new AwardsComponent(null);
            for (int i = 0; i < 12; i++)
                Session.Data.AwardProgress.Add(0);
            for (int i = 0; i < 20; i++)
                Session.Data.Level.Add(new LevelStatistics(false, 0, 0, "XmlLevels/" + i.ToString("00")));
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        static PlayerSaveDevice SelectDevice()
        {
            PlayerSaveDevice device = new PlayerSaveDevice("Tests", PlayerIndex.One);
            device.PromptForDevice();
            device.Update(new GameTime());
            Assert.True(device.HasValidStorageDevice);
            return device;
        }

        [Fact]
        public void SavedProgressLoadsBackIntoTheSession()
        {
            PlayerSaveDevice device = SelectDevice();
            Session.Data.CurrentStage = World.forest;
            Session.Data.AccessedMap = true;
            Session.Data.AccessibleLevel = 7;
            Session.Data.Gold = 120;
            Session.Data.Group[1] = 9;
            Session.Data.Army.Ship[2].Loading = 3;
            Session.Data.Level[4].completed = true;
            Session.Data.Level[4].survived = 21;
            Session.Data.Awards.AddAwardProgress("Alien Assassin", "Player1", 17);

            Assert.True(device.Save(Session.Instance.FileName, XnaProjectGame.Save));
            Assert.True(File.Exists(Path.Combine(root, "Tests", "Player1.xml")));

            Session.Data = new PlayerData();
            Assert.True(device.FileExists("Player1.xml"));
            Assert.True(device.Load("Player1.xml", XnaProjectGame.Load));

            PlayerData loaded = Session.Data;
            Assert.Equal("Player1", loaded.Gamertag);
            Assert.Equal(World.forest, loaded.CurrentStage);
            Assert.True(loaded.AccessedMap);
            Assert.Equal(7, loaded.AccessibleLevel);
            Assert.Equal(120, loaded.Gold);
            Assert.Equal(9, loaded.Group[1]);
            Assert.Equal(3, loaded.Army.Ship[2].Loading);
            Assert.Equal(20, loaded.Level.Count);
            Assert.True(loaded.Level[4].completed);
            Assert.Equal(21, loaded.Level[4].survived);
            Assert.Equal("XmlLevels/04", loaded.Level[4].fileName);
            Assert.Equal(12, loaded.AwardProgress.Count);
            Assert.Equal(17, loaded.AwardProgress[1]);
            Assert.Null(loaded.Awards);
        }

        [Fact]
        public void AwardUnlocksAtItsTargetAndNotBefore()
        {
            AwardsComponent awards = Session.Data.Awards;
            Award kingOfTheHills = awards.Awards.Find(a => a.Name == "King of the Hills");

            awards.AddAwardProgress("King of the Hills", "Player1", kingOfTheHills.ProgressNeeded - 1);
            Assert.False(kingOfTheHills.IsUnlocked());
            Assert.Equal(0, awards.GetAwardsUnlocked());

            awards.AddAwardProgress("King of the Hills", "Player1", 1);
            Assert.True(kingOfTheHills.IsUnlocked());
            Assert.Equal(1, awards.GetAwardsUnlocked());
            Assert.Equal(kingOfTheHills.ProgressNeeded, awards.GetAwardProgress()[awards.Awards.IndexOf(kingOfTheHills)]);
        }
    }
}
