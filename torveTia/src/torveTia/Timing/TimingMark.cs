using System;

namespace torveTia.Timing
{
   /// <summary>
   /// Provide a mechanism for easy calculation of next time event, by examining 
   /// various next time events. Keeps track of the nearest found event.
   /// </summary>
   internal struct TimingMark
   {
      private readonly DateTime _now;
      private DateTime? _nextFound;

      private TimingMark(DateTime now)
      {
         _now = now;
         _nextFound = null;
      }

      public static TimingMark Create()
      {
         return new TimingMark(DateTime.UtcNow);
      }

      /// <summary>
      /// Returns true when dt is now or already past; a future dt is recorded so the earliest one
      /// sets the delay, and null is ignored.
      /// </summary>
      public Boolean Pass(DateTime? dt)
      {
         if (null == dt) return false;
         if (dt.Value <= _now) return true;
         _nextFound = Min(_nextFound, dt);
         return false;
      }

      public TimeSpan? TimeToNext()
      {
         if (null == _nextFound)
            return null;

         var ts = _nextFound.Value - DateTime.UtcNow;
         // The current time is read again, so time used since Create counts; a past due time gives
         // zero.
         return (ts.Ticks < 0) ? TimeSpan.Zero : ts;
      }

      private static DateTime? Min(DateTime? x, DateTime? y)
      {
         if (null == x) return y;
         if (null == y) return x;

         return (x.Value < y.Value) ? x : y;
      }
   }
}
