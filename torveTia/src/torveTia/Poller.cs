/*
 * Runs timer callbacks on a given synchronization context and gives asynchronous method calls a
 * shared completion handler that only logs errors. SimpleSyncTimer starts stopped and ticks every
 * period once Enabled is set to true. Each tick uses context.Send to raise Tick on the context's
 * thread. MethodCompletion.SilentWatcher traces the error of a finished MethodInvocation to its
 * target service's log and rethrows nothing.
 */
using System;
using System.Threading;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace torveTia
{
    internal class SimpleSyncTimer<T> : IDisposable
    {
        public event Action<T> Tick;

        private Timer _timer;
        private readonly int _period;
        private bool _running;
        /// <summary>
        /// Set while Tick handlers run, so a callback that reaches the context while an earlier
        /// Tick is still running returns without raising Tick again.
        /// </summary>
        private bool _inCallBack;

        public SimpleSyncTimer(SynchronizationContext context, int period, T state)
        {
            _period = period;
            // Due time and period are both Infinite, so the timer does not fire until Enabled is
            // set to true.
            _timer = new Timer(
                delegate(object s)
                    {
                        // Send blocks the timer thread until the delegate has run on the context's
                        // thread; the constructor's state arrives as o and is cast back to T.
                        context.Send(
                            delegate(object o)
                                {
                                    // Checking _running drops callbacks that were already on their
                                    // way when Enabled was set to false or Dispose ran.
                                    if (_inCallBack || !_running)
                                    {
                                        return;
                                    }
                                    _inCallBack = true;
                                    if (Tick != null)
                                    {
                                        Tick((T)o);
                                    }
                                    _inCallBack = false;
                                },
                            state);
                    },
                state,
                Timeout.Infinite,
                Timeout.Infinite);
        }

        public bool Enabled
        {
            get { return _running; }
            set
            {
                // The setter does nothing after Dispose or when the value is unchanged, so setting
                // true twice does not restart the period.
                if ((_timer != null) && (value != _running))
                    {
                        if (value)
                        {
                            // The first tick comes one full period after enabling: with period
                            // 1000 it fires at 1 s, 2 s, 3 s and so on.
                            _timer.Change(_period, _period);
                        }
                        else
                        {
                            _timer.Change(Timeout.Infinite, Timeout.Infinite);
                        }
                        _running = value;
                    }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
                // Clearing _running with _timer set to null makes Enabled read false and its
                // setter a no-op from then on.
                _running = false;
            }
        }

        #endregion
    }

    /// <summary>
    /// This will never do a silent crash, assuming the Log config is reasonable.
    /// </summary>
    static internal class MethodCompletion
    {
        public static readonly MethodInvocationReturnHandler SilentWatcher;

        /// <summary>
        /// The handler is built once per process in the static constructor and shared by every
        /// caller that passes SilentWatcher as a completion callback.
        /// </summary>
        static MethodCompletion()
        {
            MethodInvocationReturnHandler fn = delegate(MethodInvocation mi)
                                                   {
                                                       if (mi.Error != null)
                                                       {
                                                           mi.Target.Service.Log.Trace(mi.Error);
                                                       }
                                                   };
            SilentWatcher = fn;
        }
    }
}
