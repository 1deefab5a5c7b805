using System;
using System.Threading;
using VirtualInfrastructure;


namespace EvteTo.VimServices.Search {
   using EvteTo.VimServices.Query;
   /// <summary> This is a utility class to ping the query server peridically, thus helping
   /// Keep the session alive.  
   /// Summary:
   /// 1. It consumes the events of the server and uses those to 
   ///    determine the interval between the two ticks.
   /// 2. It registers itself to the events of the server.
   /// 
   /// </summary>
   internal class QueryServicePinger : IDisposable {
      /// <summary>
      /// Nine minutes, in milliseconds, as the delay before a ping; the timer is one-shot and
      /// rearmed by responses.
      /// </summary>
      const uint TICK_INTERVAL = 9 * 60 * 1000; //9 minutes.
      private Timer _timer;
      private QueryService _queryService;
      private bool _enabled;

      /// <summary>See class description.</summary>
      internal QueryServicePinger(QueryService querySvc) {
         this._queryService = querySvc;
         // Dispose removes the subscription, so the service keeps no reference to a disposed pinger.
         _queryService.EventListeners += OnQueryServiceEvent;
      }

      /// <summary>Enables or disables the pinger.</summary>
      public bool Enabled {
         set {
            if (this._enabled == value) {
               return;
            }
            this._enabled = value;
            if (this._enabled) {
               if (_timer == null) {
                  // Period Infinite makes this a single tick; only a later response rearms it.
                  _timer = new Timer(OnTick, null, TICK_INTERVAL, Timeout.Infinite);
               } else {
                  RestartTimer();
               }
            }
            else {
               StopTimer();
            }
         }
         get {
            return (this._enabled);
         }
      }

      //Event handling
      void OnQueryServiceEvent(ServiceEventArgs args) {
         if (args.EventType == ServiceEventType.ServerPinged && _enabled) {
            // Any response proves the session is alive, so the countdown starts over; a disabled
            // pinger stays stopped.
            RestartTimer();
         }
      }

      /// <summary>The tick of the timer triggers this.</summary>
      private void OnTick(object state) {
         try {
            this._queryService.PingServer();
         } catch (Exception e) {
            this._queryService.Diagnostics.Log.Trace(e);
         }
      }
      
      private void StopTimer() {
         if (_timer != null) {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
         }
      }

      private void RestartTimer() {
         if (_timer != null) {
            // The cast is safe because the interval fits in an int.
            _timer.Change((int)TICK_INTERVAL, Timeout.Infinite);
         }
      }

      public void Dispose() {
         _queryService.EventListeners -= OnQueryServiceEvent;
         if (_timer != null) {
            _timer.Dispose();
         }
      }
   }
} // namespace
