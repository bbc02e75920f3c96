using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// Holds the twelve awards, adds progress to them by name and unlocks each one when its
    /// target is reached. Each award that unlocks is announced on screen for a few seconds.
    /// </summary>
    public class AwardsComponent : DrawableGameComponent
    {
        #region Fields

        /// <summary>
        /// How long an unlocked award stays on screen.
        /// </summary>
        static readonly TimeSpan NoticeTime = TimeSpan.FromSeconds(4);

        List<Award> awards = new List<Award>();

        /// <summary>
        /// Awards waiting to be shown, the first one being on screen.
        /// </summary>
        Queue<Award> notices = new Queue<Award>();
        TimeSpan noticeTimeLeft;

        SpriteBatch spriteBatch;

        #endregion

        #region Properties

        /// <summary>
        /// In the order the challenges screen shows them and the save keeps their progress.
        /// </summary>
        public List<Award> Awards
        {
            get { return awards; }
        }

        /// <summary>
        /// True while an unlocked award is being announced on screen. Setting it false drops the
        /// announcements still waiting, such as those of awards unlocked again when a save loads.
        /// </summary>
        public bool Display
        {
            get { return notices.Count > 0; }
            set
            {
                if (!value)
                    notices.Clear();
            }
        }

        /// <summary>
        /// The player the awards belong to, shown in the announcement.
        /// </summary>
        public string GamerTag { get; set; }

        #endregion

        #region Initialization

        public AwardsComponent(Game game)
            : base(game)
        {
            // Drawn over the screens.
            DrawOrder = 1000;

            awards.Add(new Award("Who Ya Gonna Call", "Clear away all the dust in the desert.", 1, "Textures/Icons/Awards/award00"));
            awards.Add(new Award("Alien Assassin", "Defeat 200 aliens.", 200, "Textures/Icons/Awards/award01"));
            awards.Add(new Award("A friend in need", "Heal 100 cavemen with the medic.", 100, "Textures/Icons/Awards/award02"));
            awards.Add(new Award("King of the Hills", "Capture 50 zones.", 50, "Textures/Icons/Awards/award03"));
            awards.Add(new Award("Lazy Hog", "Hold a zone for a whole minute.", 1, "Textures/Icons/Awards/award04"));
            awards.Add(new Award("Colin!", "Let Colin defeat 20 aliens in the forest.", 20, "Textures/Icons/Awards/award05"));
            awards.Add(new Award("Indestructible", "Win a battle without losing a caveman.", 1, "Textures/Icons/Awards/award06"));
            awards.Add(new Award("The Terminator", "Buy every health, ammo and meat upgrade.", 1, "Textures/Icons/Awards/award07"));
            awards.Add(new Award("Pigs Might Fly", "Finish a boss battle with almost the whole tribe.", 1, "Textures/Icons/Awards/award08"));
            awards.Add(new Award("Funny Money", "Save up 300 gold.", 1, "Textures/Icons/Awards/award09"));
            awards.Add(new Award("Green Peace", "Win a battle without the green medic.", 1, "Textures/Icons/Awards/award10"));
            awards.Add(new Award("Mellow Yellow", "Win a battle without the yellow supplies.", 1, "Textures/Icons/Awards/award11"));
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds progress to the named award and unlocks it once the progress reaches its target.
        /// An unlocked award takes no more progress; an unknown name is ignored.
        /// </summary>
        public void AddAwardProgress(string name, string gamertag, int amount)
        {
            Award award = awards.Find(a => a.Name == name);

            if (award == null || award.IsUnlocked())
                return;

            award.Progress += amount;

            if (award.Progress >= award.ProgressNeeded)
            {
                UnlockAward(award, gamertag);
            }
        }

        public void UnlockAward(Award award, string gamertag)
        {
            if (award.Unlock())
            {
                GamerTag = gamertag;
                notices.Enqueue(award);
            }
        }

        /// <summary>
        /// Each award's progress, in order.
        /// </summary>
        public List<int> GetAwardProgress()
        {
            return awards.ConvertAll(a => a.Progress);
        }

        public int GetAwardsUnlocked()
        {
            return awards.FindAll(a => a.IsUnlocked()).Count;
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            if (notices.Count == 0)
                return;

            if (noticeTimeLeft <= TimeSpan.Zero)
                noticeTimeLeft = NoticeTime;

            noticeTimeLeft -= gameTime.ElapsedGameTime;

            if (noticeTimeLeft <= TimeSpan.Zero)
                notices.Dequeue();
        }

        /// <summary>
        /// The award on show, at the top centre: its icon and "Award unlocked" with its name.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (notices.Count == 0 || spriteBatch == null)
                return;

            Award award = notices.Peek();
            string text = "Award unlocked: " + award.Name;
            if (!string.IsNullOrEmpty(GamerTag))
                text = GamerTag + " - " + text;

            SpriteFont font = Fonts.HudFont;
            Vector2 textSize = font.MeasureString(text);
            Texture2D icon = award.Texture;
            float iconScale = textSize.Y * 2 / icon.Height;

            Vector2 position = new Vector2(Hud.TopCenter.X, Hud.TopCenter.Y + 20);

            spriteBatch.Begin();
            spriteBatch.Draw(icon, position - new Vector2(textSize.X / 2 + icon.Width * iconScale + 10, textSize.Y / 2), null,
                             Color.White, 0, Vector2.Zero, iconScale, SpriteEffects.None, 0);
            Hud.DrawShadowedString(spriteBatch, font, Color.Gold, text, position);
            spriteBatch.End();
        }

        #endregion
    }
}
