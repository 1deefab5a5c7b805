/*
 * Builds delay schedules for reconnect attempts. The ITiming types give a relative delay in
 * milliseconds through Current, step with Advance and restart with Reset. The IAbsTiming types
 * turn that delay into an absolute UTC time in NextEvent, which TimingMark compares with the
 * current time.
 */
using System;

namespace torveTia.Timing.PredefinedTimings
{
   internal class ConstTiming : ITiming
   {
      private readonly double _timing;
      public ConstTiming(double constMS)
      {
         _timing = constMS;
      }

      public double Current
      {
         get { return _timing; }
      }

      public void Advance()
      {
      }

      public void Reset()
      {
      }
   }

   /// <summary>
   /// Uses first for the first numFirst advances and second after that; Reset returns to first.
   /// With numFirst 5, Current comes from first until the fifth Advance and from second afterwards.
   /// </summary>
   internal class CombinedTiming : ITiming
   {
      private readonly ITiming _first;
      private readonly int _numFirst;
      private readonly ITiming _second;
      private int _current;

      public CombinedTiming(ITiming first, int numFirst, ITiming second)
      {
         this._first = first;
         this._numFirst = numFirst;
         this._current = numFirst;
         this._second = second;
      }

      public double Current
      {
         get
         {
            return ((_current>0) ? _first:_second).Current;
         }
      }

      public void Advance()
      {
         if (_current>0)
         {
            _current--;
            _first.Advance();
         }
         else
         {
            _second.Advance();
         }
      }

      public void Reset()
      {
         this._current = _numFirst;
         this._first.Reset();
         this._second.Reset();
      }
   }

   /// <summary>
   /// NextEvent stays null, meaning no event, until the first Advance. That first call does not
   /// step the inner timing, so the first due time uses its starting delay. Later calls step it,
   /// then add the new delay to the current time. Current is read once per Advance, so a random
   /// delay is fixed at that point.
   /// </summary>
   internal class IdleNoneAbsTiming : IAbsTiming
   {
      private DateTime? _current;
      private readonly ITiming _timing;

      public IdleNoneAbsTiming(ITiming timing)
      {
         this._timing = timing;
      }

      public DateTime? NextEvent
      {
         get {  return _current;  }
      }

      public void Advance()
      {
         if (_current != null)
            _timing.Advance();
         _current = DateTime.UtcNow + TimeSpan.FromMilliseconds(_timing.Current);
      }

      public void Reset()
      {
         _timing.Reset();
         _current = null;
      }
   }

   /// <summary>
   /// Never due: NextEvent is always null, so TimingMark.Pass ignores it.
   /// </summary>
   internal class NoneAbsTiming : IAbsTiming
   {
      public DateTime? NextEvent
      {
         get { return null; }
      }

      public void Advance()
      {
      }

      public void Reset()
      {
      }
   }

   /// <summary>
   /// This thing calculates and advances initially from 1 sec to a max value and does this based on
   /// how many times it was used.
   /// </summary>
   internal class ExponentialBackOffTiming2 : ITiming
   {
      private readonly int _startingDelayMS;
      private readonly int _maxDelayMS;

      public ExponentialBackOffTiming2(int startDelayMS, int maxDelayMS)
      {
         _startingDelayMS = startDelayMS;
         _maxDelayMS = maxDelayMS;
         this.Reset();
      }

      private int _numAdvances;

      /// <summary>
      /// Computes min((start + 1.1^n × 1000) × r, max), where n is the advance count and r is
      /// uniform in [0.5, 1.5); each read draws a new r. With start 20000 and max 1800000, n = 0
      /// gives 10500 to 31500 ms. The cap can first apply at n = 75, where 1.1^75 × 1000 is about
      /// 1272000.
      /// </summary>
      public double Current
      {
         get
         {
            const double k = 1.1;
            const int secondsInMs = 1000;

            double rawTiming = Math.Pow(k, _numAdvances) * secondsInMs;
            double with_dither = (_startingDelayMS +rawTiming) * (0.5 + new System.Random().NextDouble());

            // result = lowest(with_dither, max)
            return Math.Min(with_dither, _maxDelayMS);
         }
      }

      public void Advance()
      {
         _numAdvances++;
      }

      public void Reset()
      {
         _numAdvances = 0;
      }
   }
}
