/*
 * Factory for the schedules used by the connection manager. Each property returns a new instance,
 * so every server entry gets its own independent state.
 */
using torveTia.Timing.PredefinedTimings;
using torveTia.Timing;

namespace torveTia.Timing
{
   internal static class Timings
   {
      const int PHYSICAL_PING_DELAY = 60 * 1000;
      const int STARTINGOFF_UNCONNECTED_PING_DELAY = 20 * 1000;
      const int MAX_UNCONNECTED_PING_DELAY = 30 * 60 * 1000; // 30 min
      const int TRANSIENT_ERROR_DELAY = 2000; // 2 sec
      /// <summary>
      /// Count of two-second steps before the backoff takes over.
      /// </summary>
      const int TRANSIENT_ERROR_RETRY = 5; // 10 sec

      /// <summary>
      /// 60 s for the first step, then the same backoff as RetryConnect.
      /// </summary>
      public static ITiming ConnMon 
      {
         get
         {
            return new CombinedTiming(new ConstTiming(PHYSICAL_PING_DELAY),
                                      1,
                                      new ExponentialBackOffTiming2(STARTINGOFF_UNCONNECTED_PING_DELAY,
                                                               MAX_UNCONNECTED_PING_DELAY));
         }
      }

      public static IAbsTiming RetryConnect
      {
         get
         {
            return new IdleNoneAbsTiming(new ExponentialBackOffTiming2(STARTINGOFF_UNCONNECTED_PING_DELAY,
                                                                       MAX_UNCONNECTED_PING_DELAY));
         }
      }

      /// <summary>
      /// The first five due times each fall 2 s after a result. From the sixth on, the delay
      /// follows the backoff, starting at 10.5 to 31.5 s.
      /// </summary>
      public static IAbsTiming TransientError
      {
         get
         {
            return new IdleNoneAbsTiming(new CombinedTiming(new ConstTiming(TRANSIENT_ERROR_DELAY),
                                                            TRANSIENT_ERROR_RETRY,
                                                            new ExponentialBackOffTiming2(STARTINGOFF_UNCONNECTED_PING_DELAY,
                                                                                          MAX_UNCONNECTED_PING_DELAY)));
         }
      }

      /// <summary>
      /// Never schedules a retry.
      /// </summary>
      public static IAbsTiming None
      {
         get { return new NoneAbsTiming(); }
      }
   }
}
