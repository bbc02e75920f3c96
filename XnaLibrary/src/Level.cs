using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace XnaLibrary
{
    /// <summary>
    /// A battle level as the content pipeline loads it from "XmlLevels/NN". The members are read in
    /// the order they are declared here. The screens change a loaded level while it is played
    /// (pick-ups come and go, Time is overwritten by the skirmish options).
    /// </summary>
    public class Level
    {
        public Level()
        {
            ItemHunt = "";
            Zones = new List<Zone>();
            Soldiers1 = new List<Soldier>();
            Soldiers2 = new List<Soldier>();
            PickUps = new List<PickUp>();
            Sceneries = new List<Scenery>();
            PathNodes = new List<Vector2>();
        }

        #region Description

        /// <summary>
        /// Index of the level in "Xml/Levels" and in the saved level statistics.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Difficulty { get; set; }

        /// <summary>
        /// Marker position on the 2560x3072 campaign map.
        /// </summary>
        public Vector2 Position { get; set; }

        #endregion

        #region Rules

        /// <summary>
        /// Theme: "Beach", "Cave", "Desert", "Forest", "Mountains" or "Space".
        /// </summary>
        public string World { get; set; }

        public World Location { get; set; }

        /// <summary>
        /// "DefeatAll", "Domination", "Time", "Zones" or "Checkpoint".
        /// </summary>
        public string Rules { get; set; }

        /// <summary>
        /// "None", "Arnie" or "Cornelious".
        /// </summary>
        public string Protect { get; set; }

        /// <summary>
        /// Time limit in minutes; 0 means none.
        /// </summary>
        public double Time { get; set; }

        /// <summary>
        /// Aliens to kill to win; 0 means no kill target.
        /// </summary>
        public int KillCount { get; set; }

        /// <summary>
        /// True when the aliens come back as soon as all of them are gone.
        /// </summary>
        public bool Horde { get; set; }

        /// <summary>
        /// Name of the pick-up the level is won with; "" for none.
        /// </summary>
        public string ItemHunt { get; set; }

        /// <summary>
        /// Gold for winning the level.
        /// </summary>
        public int Reward { get; set; }

        /// <summary>
        /// First and last cutscene played after the level is won; (0, 0) for none.
        /// </summary>
        public Point Cutscene { get; set; }

        public SongEnum CutsceneMusicClip { get; set; }

        #endregion

        #region World

        /// <summary>
        /// Size of the level world in pixels.
        /// </summary>
        public Vector2 ScreenSize { get; set; }

        /// <summary>
        /// Home of the cavemen's soldiers and ships.
        /// </summary>
        public Vector2 PlayerBase { get; set; }

        /// <summary>
        /// Home of the aliens' soldiers and ships.
        /// </summary>
        public Vector2 EnemyBase { get; set; }

        public List<Zone> Zones { get; set; }

        /// <summary>
        /// The cavemen; the campaign uses them when it gives no soldier count of its own, and
        /// otherwise takes their types in order.
        /// </summary>
        public List<Soldier> Soldiers1 { get; set; }

        /// <summary>
        /// The aliens at their base.
        /// </summary>
        public List<Soldier> Soldiers2 { get; set; }

        public List<PickUp> PickUps { get; set; }

        public List<Scenery> Sceneries { get; set; }

        /// <summary>
        /// Path the cavemen walk on the Space levels, from their base to the end.
        /// </summary>
        public List<Vector2> PathNodes { get; set; }

        #endregion

        #region Cutscene

        [ContentSerializerIgnore]
        public bool HasCutscene
        {
            get { return Cutscene != Point.Zero; }
        }

        /// <summary>
        /// Replaces the cutscenes played after the level.
        /// </summary>
        public void SetCutscene(int first, int last)
        {
            Cutscene = new Point(first, last);
        }

        #endregion
    }
}
