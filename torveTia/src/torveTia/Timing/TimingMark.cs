using System;

namespace torveTia.Timing
{
   /// <summary>
   /// Provide a mechanism for easy calculation of next time event, by examining 
   /// various next time events. Keeps track of the farthest found event.
   /// </summary>
   internal struct TimingMark
   {
      private readonly DateTime _now;
      private DateTime? _maxFound;

      private TimingMark(DateTime now)
      {
         _now = now;
         _maxFound = null;
      }

      public static TimingMark Create()
      {
         return new TimingMark(DateTime.UtcNow);
      }

      /// <summary>
      /// Returns true when dt is now or already past; a future dt is recorded so the latest one
      /// sets the delay, and null is ignored.
      /// </summary>
      public Boolean Pass(DateTime? dt)
      {
         if (null == dt) return false;
         if (dt.Value <= _now) return true;
         _maxFound = Max(_maxFound, dt);
         return false;
      }

      public TimeSpan? TimeToNext()
      {
         if (null == _maxFound)
            return null;

         var ts = _maxFound.Value - DateTime.UtcNow;
         // The current time is read again, so time used since Create counts; a past due time gives
         // zero.
         return (ts.Ticks < 0) ? TimeSpan.Zero : ts;
      }

      private static DateTime? Max(DateTime? x, DateTime? y)
      {
         if (null == x) return y;
         if (null == y) return x;

         return (x.Value > y.Value) ? x : y;
      }
   }
}
