// Stands in for Microsoft.Xna.Framework.GamerServices.Guide (the Xbox Live guide), which MonoGame
// lacks: the game stays a trial, sign-in gives local profiles, message boxes are printed to the
// standard output and close at once, and the storage device selector gives the one local device.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The guide: trial state, sign-in, message boxes and the storage device selector.
    /// </summary>
    public static class Guide
    {
        static bool simulateTrialMode = true;
        static readonly StorageDevice localDevice = new StorageDevice();

        #region Trial

        /// <summary>
        /// True while the game is unpaid. It follows SimulateTrialMode.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        /// <summary>
        /// Whether the game runs as a trial. True unless a test sets it.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        /// <summary>
        /// There is no marketplace on this machine: nothing is bought and the trial stays on.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        #endregion

        #region Sign-in

        /// <summary>
        /// Signs a local profile in on up to paneCount connected pads that have none: pads with a
        /// button pressed first, then the others, each in pad order. Local profiles are not Live
        /// profiles, so an online-only sign-in signs in nobody.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (onlineOnly)
                return;

            List<PlayerIndex> pressing = new List<PlayerIndex>();
            List<PlayerIndex> idle = new List<PlayerIndex>();

            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                GamePadState state = GamePad.GetState(i);

                if (!state.IsConnected || Gamer.SignedInGamers[i] != null)
                    continue;

                if (state.Buttons != new GamePadButtons())
                    pressing.Add(i);
                else
                    idle.Add(i);
            }

            pressing.AddRange(idle);

            for (int pane = 0; pane < paneCount && pane < pressing.Count; pane++)
                Gamer.SignedInGamers.Add(new SignedInGamer(pressing[pane]));
        }

        #endregion

        #region Message box

        /// <summary>
        /// There is no guide to show the box in: its title and text are written to the standard
        /// output, then it closes at once with no button chosen, and the callback runs before this
        /// returns.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback,
            object state)
        {
            Console.WriteLine(title + ": " + text);
            return Complete(null, callback, state);
        }

        /// <summary>
        /// The index of the button chosen, or null if the box closed without one.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((GuideAsyncResult)result).Result;
        }

        #endregion

        #region Storage device selector

        /// <summary>
        /// Chooses the one local storage device at once; the callback runs before this returns.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback,
            object state)
        {
            return Complete(localDevice, callback, state);
        }

        /// <summary>
        /// The storage device chosen.
        /// </summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((GuideAsyncResult)result).Result;
        }

        #endregion

        /// <summary>
        /// Completes a guide call with its result and runs its callback.
        /// </summary>
        static IAsyncResult Complete(object result, AsyncCallback callback, object state)
        {
            GuideAsyncResult asyncResult = new GuideAsyncResult(result, state);

            if (callback != null)
                callback(asyncResult);

            return asyncResult;
        }
    }
}
