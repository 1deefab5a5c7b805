/*
 * Wraps a System.Threading.Timer that fires at most once per OneShot call. Each firing is posted
 * to a synchronization context, so Tick handlers run there with the state given at construction.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace torveTia
{
   /// <summary>
   /// A helper class that will post a signal into a specified synchronization context
   /// </summary>
   internal class SyncTimer<T> : IDisposable
   {
      private readonly Timer _timer;

      public SyncTimer(SynchronizationContext context, T state)
      {
         // Created with infinite due time and period, so it stays idle until OneShot. The handler
         // is read inside the posted delegate, so it sees subscriptions made after the timer was
         // armed.
         _timer = new Timer(ctx => context.Post(delegate
         {
            if (null != cb) cb(state);
         }, null), null, Timeout.Infinite, Timeout.Infinite);
      }

      private event Action<T> cb;

      public event Action<T> Tick
      {
         [MethodImpl(MethodImplOptions.Synchronized)]
         add { cb += value; }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove { cb -= value; }
      }

      /// <summary>
      /// A null interval leaves the timer as it is. A value replaces any pending due time, and the
      /// Infinite period keeps it from repeating.
      /// </summary>
      public void OneShot(TimeSpan? interval)
      {
         if (null != interval)
         {
            Logger.Log.Trace(String.Format("SCHEDULING timer for {0}", interval.Value));
            _timer.Change((long) interval.Value.TotalMilliseconds, Timeout.Infinite);
         }
      }

      /// <summary>
      /// A firing that already posted its delegate can still reach Tick after this.
      /// </summary>
      public void Dispose()
      {
         _timer.Dispose();
      }
   }
}
