// Stands in for the asynchronous results of the Xbox Live guide (Microsoft.Xna.Framework.GamerServices),
// which MonoGame lacks: every guide call here completes at once.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A guide call that has already completed, holding what it gives back.
    /// </summary>
    internal sealed class GuideAsyncResult : IAsyncResult
    {
        readonly object result;
        readonly object asyncState;
        ManualResetEvent waitHandle;

        public GuideAsyncResult(object result, object asyncState)
        {
            this.result = result;
            this.asyncState = asyncState;
        }

        /// <summary>
        /// What the call gives back: the chosen button or the chosen storage device.
        /// </summary>
        public object Result
        {
            get { return result; }
        }

        public object AsyncState
        {
            get { return asyncState; }
        }

        /// <summary>
        /// Already signalled, since the call has completed.
        /// </summary>
        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (waitHandle == null)
                    waitHandle = new ManualResetEvent(true);

                return waitHandle;
            }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
    }
}
