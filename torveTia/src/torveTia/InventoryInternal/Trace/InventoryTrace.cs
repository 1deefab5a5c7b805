/*
 * Declares the named in-process debug logs used across inventory code, each bound to a sink when
 * the type initializes.
 */
using System.Security.Policy;

namespace torveTia.InventoryInternal.Trace
{
   internal static class InventoryTrace
   {
      /// <summary>
      /// Must stay above the logs that pass Common, because static initializers run in text order
      /// and a later position would hand them null.
      /// </summary>
      static public readonly IDbgTraceSink Common = TraceHelp.NullSink;

      /// <summary>
      /// Handlers and PollerRefresh skip Common and write to TraceHelp.NullSink directly.
      /// </summary>
      static public readonly DbgTraceLogBase Handlers = new DbgInProcLog(
         "Handlers", TraceHelp.NullSink
      );

      static public readonly DbgTraceLogBase UpdateGen = new DbgInProcLog(
         "UpdateGen", Common
      );

      static public readonly DbgTraceLogBase Refresh = new DbgInProcLog(
         "Refresh", Common
      );
      static public readonly DbgTraceLogBase RefreshQueue = new DbgInProcLog(
         "RefreshQueue", Common
      );
      static public readonly DbgTraceLogBase Replay = new DbgInProcLog(
         "Replay", Common
      );
      static public readonly DbgTraceLogBase Activation = new DbgInProcLog(
         "Activation", Common
      );
      static public readonly DbgTraceLogBase PollerRefresh = new DbgInProcLog(
         "Poller", TraceHelp.NullSink
      );
      static public readonly DbgTraceLogBase ChangeVersionMon = new DbgInProcLog(
         "ChangeVer", Common
      );
   }
}
