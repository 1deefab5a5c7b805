using System;
using System.Threading;
using System.Windows.Forms;
using VirtualInfrastructure;
using torveTia;

namespace pellaZa.Common
{
    /// <summary>
    /// Makes an asynchronous server call look blocking to a wizard page: the UI keeps handling
    /// messages while the call runs (so a Cancel click can clear WaitForCompletionEnabled), and
    /// the wait ends after at most the given number of seconds.
    /// </summary>
    internal class AsyncBlocker
    {
        /// <summary>
        /// Thrown when the wait was given up (WaitForCompletionEnabled cleared) before the call
        /// returned.
        /// </summary>
        public class InterruptedBeforeCompletionException : Exception
        {
            public InterruptedBeforeCompletionException() : base("The operation was cancelled.") { }
        }

        private readonly int mMaxSeconds;
        private volatile bool mWaitForCompletion = true;

        public AsyncBlocker(int maxSeconds)
        {
            mMaxSeconds = maxSeconds;
        }

        public bool WaitForCompletionEnabled
        {
            get { return mWaitForCompletion; }
            set { mWaitForCompletion = value; }
        }

        public Vmomi.Host.ConnectInfo QueryConnectionInfo(ServiceDetails service, string hostName, int port,
            string sslThumbprint, string userName, string password)
        {
            MethodInvocation done = null;
            service.ExtensionSI.QueryConnectionInfo(hostName, port, userName, password, sslThumbprint,
                delegate(MethodInvocation mi) { done = mi; });
            DateTime deadline = DateTime.Now.AddSeconds(mMaxSeconds);
            while (done == null)
            {
                if (!mWaitForCompletion)
                {
                    throw new InterruptedBeforeCompletionException();
                }
                if (DateTime.Now > deadline)
                {
                    throw new TimeoutException();
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            if (done.Error != null)
            {
                throw done.Error;
            }
            return (Vmomi.Host.ConnectInfo)done.ReturnValue;
        }
    }
}
