/*
 * Polls a set of properties through a property collector with asynchronous calls, one at a time.
 * The constructor wraps the single filter spec in an array. If the spec names any objects, it
 * subscribes to the service events of the first object's service and takes the collector from
 * ServiceDetails.ExtensionSC. RetrieveData starts RetrieveContents, and OnRetrieveContentComplete
 * logs errors or hands the content to FirePollEvent. Failure events from the service turn polling
 * off and remember whether it was on, and the next completed request turns it back on.
 * AddFilterPath and RemoveFilterPath edit the path set that later fetches send.
 */
using System;
using Vmomi.Core;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using VmomiSupport;

namespace torveTia
{
    /// <summary>
    /// Property Collector poller
    /// </summary>
    public class PropertyPoller_PCImpl : PropertyPoller_BaseImpl<PropertyCollector.ObjectContentArray>, PropertyCollectorPoller
    {
        /// <summary>
        /// Guards only the path-set edits in AddFilterPath and RemoveFilterPath.
        /// </summary>
        private object mLock = new object ();
        private readonly PropertyCollector.FilterSpecArray _filterSpecArray;
        private readonly PropertyCollector _pc;

        private ServiceDetails _serviceDetails;

        /// <summary>
        /// Handle of the running fetch; StopPolling uses it to suppress that fetch's completion.
        /// </summary>
        private MethodInvocation _outstandingRetrieval;
        private bool _wasEnabledBeforeDisconnected;

        public PropertyPoller_PCImpl(int interval, PropertyCollector.FilterSpec filterSpec , NotifyHandler<PropertyCollector.ObjectContentArray> handler, ServiceDetails serviceDetails, bool pollOnFirstEnable) : base(interval, handler, pollOnFirstEnable)
        {
            _filterSpecArray = new PropertyCollector.FilterSpecArray();
            _filterSpecArray.Append(filterSpec);

            _serviceDetails = serviceDetails;

            // With no objects in the spec, _pc stays null, RetrieveData returns at once and this
            // poller never fetches.
            if ((filterSpec != null) && ( ((ArrayObject)filterSpec.ObjectSet).Count > 0) )
            {
                // Only the first object's service is watched for connection events.
                ManagedObject target = filterSpec.ObjectSet[0].Obj;

                target.Service.EventListeners += OnServiceEvent;
                _pc = serviceDetails.ExtensionSC.PropertyCollector;
            }
        }

        #region PropertyPoller_BaseImp<PropertyCollector.ObjectContentArray> Members

        public override void Destroy()
        {
            if (_pc != null)
            {
                // _pc is non-null only when the constructor subscribed, so this unsubscribes under
                // the same condition.
                _filterSpecArray[0].ObjectSet[0].Obj.Service.EventListeners -= OnServiceEvent;
            }

            base.Destroy();
        }

        public override void RetrieveData()
        {
            if (_pc == null || _filterSpecArray == null)
            {
                return;
            }
            // Only one fetch runs at a time. The timer stays off until the completion handler,
            // FirePollEvent or a failed start turns it back on.
            _timer.Enabled = false;
            try
            {
                // Returns without waiting; the result or error arrives later in
                // OnRetrieveContentComplete.
                _outstandingRetrieval = _pc.RetrieveContents(_filterSpecArray, OnRetrieveContentComplete);
            }
            catch (Exception ex)
            {
                Logger.Log.Trace(ex);
                // If the call cannot even be started, the timer goes back to the enabled state so
                // the next tick retries.
                _timer.Enabled = _enabled;
            }
        }

        protected override void StopPolling()
        {
            if (_outstandingRetrieval != null)
            {
                // Turning off the return notification keeps the pending call from reaching
                // OnRetrieveContentComplete and FirePollEvent after polling was stopped.
                _outstandingRetrieval.ReturnNotificationEnabled = false;
                _outstandingRetrieval = null;
            }
        }

        #endregion

        #region PropertyCollectorPoller Members

        /// <summary>
        /// Paths go into the first property spec's path set as given, without a duplicate check;
        /// the next RetrieveContents sends the same array, so it picks them up.
        /// </summary>
        public void AddFilterPath(params PropertyPath[] newPropertyPath)
        {
            lock (mLock)
            {
                PropertyCollector.FilterSpec filterSpec = _filterSpecArray[0];
                foreach (PropertyPath path in newPropertyPath)
                {
                    filterSpec.PropSet[0].PathSet.Append(path);
                }
            }
        }

        /// <summary>
        /// Paths that are not in the set are ignored.
        /// </summary>
        public void RemoveFilterPath(params PropertyPath[] oldPropertyPath)
        {
            lock (mLock)
            {
                PropertyCollector.FilterSpec filterSpec = _filterSpecArray[0];
                PropertyPathArray
                    pathSet = filterSpec.PropSet[0].PathSet;
                foreach (PropertyPath path in oldPropertyPath)
                {
                    if (pathSet.Contains(path))
                    {
                        pathSet.Remove(path);
                    }
                }
            }
        }

        #endregion

        private void OnServiceEvent(ServiceEventArgs args)
        {
            // monitor the vcenter connection
            switch (args.EventType)
            {
            case ServiceEventType.RequestAborting:
            case ServiceEventType.RequestRetrying:
            case ServiceEventType.ConnectionLost:
                // Remembers whether polling was on so it can be restored. A second failure event
                // while already disabled keeps what the first one recorded.
                _wasEnabledBeforeDisconnected |= Enabled;
                // Disabling runs StopPolling, so a fetch already under way is not delivered.
                Enabled = false;
                break;
            case ServiceEventType.RequestCompleted:
                // A successful request restores the state saved by a failure event, once.
                if (_wasEnabledBeforeDisconnected)
                    Enabled = true;
                _wasEnabledBeforeDisconnected = false;
                break;
            }
        }

        private void OnRetrieveContentComplete(MethodInvocation mi)
        {
            // Cleared first so a later StopPolling does not touch an invocation that has already
            // finished.
            _outstandingRetrieval = null;

            if (mi.Error != null)
            {
                Logger.Log.Trace(mi.Error);
                // An error skips FirePollEvent, so _lastTick keeps its old value and the next tick
                // is not throttled by this attempt.
                _timer.Enabled = _enabled;
                return;
            }

            // The as cast yields null for any other return type, and FirePollEvent then passes
            // null to the handlers.
            PropertyCollector.ObjectContentArray returnValue = mi.ReturnValue as PropertyCollector.ObjectContentArray;

            FirePollEvent(returnValue);
        }
    }
}
