/*
 * Base for pollers that fetch a ResultType on a fixed interval and push it to subscribers. The
 * System.Timers.Timer and the Enabled setter both call DoTick. DoTick turns away requests that
 * come within interval minus 500 ms of the last finished poll, and otherwise calls the subclass's
 * RetrieveData. The subclass calls FirePollEvent when data arrives. That runs the handlers, stamps
 * _lastTick and turns the timer back on if the poller is still enabled. Disabling calls the
 * subclass's StopPolling, and Destroy also drops all handlers.
 */
using System;
using System.Timers;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace torveTia
{
    public abstract class PropertyPoller_BaseImpl<ResultType> : IPropertyPoller<ResultType>
    {
        /// <summary>
        /// Protected so subclasses can switch it off while a fetch is running and back on when it
        /// ends.
        /// </summary>
        protected System.Timers.Timer _timer;
        /// <summary>
        /// Holds DateTime.MinValue unless set, so the first DoTick always passes the throttle
        /// unless the constructor stamps it.
        /// </summary>
        protected DateTime _lastTick;
        protected bool _enabled;

        private TimeSpan _minAllowedInterval;
        /// <summary>
        /// A static field in a generic class, so there is one counter for each ResultType, not one
        /// for all pollers.
        /// </summary>
        private static int NumOfPollers;

        private NotifyHandler<ResultType> _handler;

        public PropertyPoller_BaseImpl(int interval, NotifyHandler<ResultType> handler, bool pollOnFirstEnable)
        {
            string message;
            if (handler.Target != null)
            {
                message = string.Format("Created a PropertyPoller for {0};total poller count: {1}",
                                        handler.Target.GetType().Name,
                                        ++NumOfPollers);
            }
            else
            {
                message = string.Format("Created a PropertyPoller for a static class; total poller count: {0}",
                                        ++NumOfPollers);
            }
            Log.Trace(message, Log.TraceType.Poller);

            _handler += handler;

            InitTimer(interval);
            // Example: interval 3000 gives a minimum gap of 2500 ms; interval 300 gives 0, so no
            // tick is rejected.
            int minAllowedIntervalMs = Math.Max(0, interval - 500);
            _minAllowedInterval = new TimeSpan(0, 0, 0, 0, minAllowedIntervalMs);
            // With pollOnFirstEnable false, the constructor time counts as the last poll, so
            // enabling within the minimum gap is rejected and the first fetch comes from the
            // timer.
            if (!pollOnFirstEnable)
            {
                _lastTick = DateTime.Now;
            }
        }

        /// <summary>
        /// Subscribers join the delegate that already holds the constructor's handler; all of them
        /// get every result.
        /// </summary>
        public event NotifyHandler<ResultType> OnPoll
        {
            add
            {
                _handler += value;
            }
            remove
            {
                _handler -= value;
            }

        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                // _enabled is set before DoTick, so a FirePollEvent reached during that call sees
                // the new value when it restores the timer.
                _enabled = value;
                if (value) // enabling, performs an update now
                {
                    DoTick(PollingReason.PollerStartup);
                }
                else
                {
                    StopPolling();
                }
                // Runs after DoTick or StopPolling, so the timer ends up matching the new value
                // whatever they set it to.
                _timer.Enabled = value;
            }
        }

        public abstract void RetrieveData();
        protected abstract void StopPolling();

        public virtual void Destroy()
        {
            // Disabling first runs StopPolling while the handlers still exist; clearing _handler
            // afterwards makes later ticks stop the timer instead of fetching.
            Enabled = false;
            _handler = null;
            NumOfPollers--;
        }

        protected enum PollingReason
        {
            Timerfired,
            PollerStartup,
        }

        private void InitTimer(int interval)
        {
            _timer = new System.Timers.Timer(interval);
            _timer.Elapsed += OnTimerTick;
        }

        /// <summary>
        /// Example with interval 3000: last poll finished at 10:00:00.000; a tick at 10:00:02.400
        /// is 2.4 s later, under 2.5 s, so it is logged and dropped, while a tick at 10:00:02.600
        /// goes on to RetrieveData.
        /// </summary>
        private void DoTick(PollingReason reason)
        {
            DateTime now = DateTime.Now;
            if (now - _lastTick < _minAllowedInterval)
            {
                if (_handler != null && _handler.Target != null)
                {
                    Logger.Log.Trace("polling Requested sooner than the interval; reason: " + (reason == PollingReason.Timerfired ? "timer tick" : "polling restart") + (_handler != null ? ";target is " + _handler.Target.GetType().Name : ""), Log.TraceType.PollerReject);
                } else {
                    Logger.Log.Trace ("polling Requested sooner than the interval; reason: " + (reason == PollingReason.Timerfired ? "timer tick" : "polling restart") + (_handler != null ? ";target is a static class" : ""), Log.TraceType.PollerReject);
                }
                return;
            }
            // With no subscribers left, the timer is stopped rather than fetching data nobody
            // receives; _enabled is left unchanged.
            if (_handler != null)
            {
                RetrieveData();
            }
            else
            {
                _timer.Stop();
            }
        }

        /// <summary>
        /// With no SynchronizingObject set, Elapsed is raised on a thread-pool thread, so DoTick
        /// and RetrieveData run there on timer ticks.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            DoTick(PollingReason.Timerfired);
        }

        protected void FirePollEvent(ResultType result)
        {
            if (_handler != null)
            {
                // A throwing handler is logged, so later handlers in the delegate are skipped but
                // _lastTick and the timer are still updated.
                try
                {
                    _handler(result);
                }
                catch (Exception ex)
                {
                    Log.Trace(ex);
                }
            }

            // Stamped when a result is delivered, not when the fetch starts, so the throttle in
            // DoTick measures from the end of the previous poll.
            _lastTick = DateTime.Now;
            _timer.Enabled = _enabled;
        }
    }
}
