/*
 * Refreshes the inventory tree on a timer while the service is active. The constructor builds a
 * disarmed timer, reads the interval from the user option named by OptionId, and subscribes to
 * activation changes: Active starts the timer, Sleep stops it and Disposed releases it. A flag
 * keeps refreshes from overlapping.
 */
using Log = VirtualInfrastructure.Utils.Logger;

namespace torveTia.Refresh
{
   class TimedPoller
   {
      const int DEFAULT_REFRESH_SECs = 10;

      readonly ServiceDetailsImpl _service;
      readonly System.Threading.Timer _refreshTimer;
      bool _autoRefreshEnabled;
      readonly int _refreshIntervalMS;
      bool _refreshInProgress;


      public TimedPoller(ServiceDetailsImpl dorsalixService)
      {
         _service = dorsalixService;
         _refreshTimer = new System.Threading.Timer(RefreshTick, null,
            System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
         // Example: an option of 10 gives 10000 ms, while 0 or a negative value gives -1, which
         // System.Threading.Timer treats as Timeout.Infinite.
         int secs = CmdLineHelper.GetCmdLineInt(
            ((VmomiSupport.Service)_service.VCService).UserOptions, OptionId, DEFAULT_REFRESH_SECs);

         // A value of zero or less disables timed refresh
         _refreshIntervalMS = secs < 1 ? -1 : secs * 1000;

         _service.ActivationManager.RegisterService(OnActivationEvent);
      }


      void OnActivationEvent(ActivationState oldState, ActivationState newState)
      {
         switch (newState)
         {
            case ActivationState.Active:
               _autoRefreshEnabled = true;
               OnAutoRefreshChanged();
               break;

            case ActivationState.Sleep:
               _autoRefreshEnabled = false;
               OnAutoRefreshChanged();
               break;

            case ActivationState.Disposed:
               _autoRefreshEnabled = false;
               _refreshTimer.Dispose();
               break;
         }
      }


      RootNodeImpl RootNode
      {
         get { return _service.Inventory.Root; }
      }


      void OnAutoRefreshChanged()
      {
         if (_service.Inventory.IsDisposed)
            return;

         // A due time of 0 fires the first refresh at once on activation, and then it repeats
         // every interval.
         if (_autoRefreshEnabled)
            _refreshTimer.Change(0, _refreshIntervalMS);
         else
            _refreshTimer.Change(System.Threading.Timeout.Infinite,
                                 System.Threading.Timeout.Infinite);
      }


      const string OptionId = "xhmpoll";
      void RefreshTick(object unused /* state */)
      {
         // The timer callback runs on a pool thread, so posting moves the checks, the flag and the
         // refresh call onto the service's synchronization context.
         _service.SyncContext.Post(unused1 => /* state */
         {
            if (_refreshInProgress == true || 
                _service.IsConnected == false || 
                _service.Inventory.IsDisposed)
            {
               return;
            }

            try
            {
               _refreshInProgress = true;
               _service.Inventory.Root.AsyncRefresh(
                  delegate
                  {
                     if (_autoRefreshEnabled == true &&
                         _service.Inventory.IsDisposed == false)
                     {
                        // Resetting both the due time and the period counts the next interval from
                        // the end of this refresh, not from the previous tick.
                        _refreshTimer.Change(_refreshIntervalMS, _refreshIntervalMS);
                     }
                     _refreshInProgress = false;
                  });
            }
            catch (System.Exception x)
            {
               // Clearing the flag when AsyncRefresh throws lets later ticks try again, since
               // otherwise every tick would return early.
               _refreshInProgress = false;
               Log.Log.Trace("While auto refreshing the inventory", x);
            }
         }, null);
      }
   }
}
