// Stands in for the asynchronous results of the Xbox 360 Guide and storage calls: here every
// such call finishes at once, so its result is already complete when it is handed back.
using System;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// An IAsyncResult that is complete from the start. It carries the call's answer to the
    /// matching End method and has a real wait handle that is already signalled.
    /// </summary>
    internal class CompletedAsyncResult : IAsyncResult
    {
        object answer;
        object asyncState;
        ManualResetEvent waitHandle = new ManualResetEvent(true);

        CompletedAsyncResult(object answer, object asyncState)
        {
            this.answer = answer;
            this.asyncState = asyncState;
        }

        /// <summary>
        /// Makes the finished result for a call, then hands it to the callback (if any) before
        /// returning it, as a call that completes at once would.
        /// </summary>
        public static IAsyncResult Finish(object answer, AsyncCallback callback, object state)
        {
            CompletedAsyncResult result = new CompletedAsyncResult(answer, state);
            if (callback != null)
                callback(result);
            return result;
        }

        /// <summary>
        /// The answer of the call, read by its End method.
        /// </summary>
        public object Answer
        {
            get { return answer; }
        }

        public object AsyncState
        {
            get { return asyncState; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return waitHandle; }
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
