// Stand-in for the host client's utility library (VirtualInfrastructure.Utils): logging and assertions.
// Trace output goes to System.Diagnostics.Trace.
using System;

namespace VirtualInfrastructure.Utils
{
   public class Log
   {
      public enum TraceType { Verbose, DEBUG, Error, Xacml, Poller, PollerReject }

      public static void Trace(string message)
      {
         Trace(message, TraceType.Verbose);
      }

      public static void Trace(string message, TraceType type)
      {
         System.Diagnostics.Trace.WriteLine(string.Format("[{0}] {1}", type, message));
      }

      public static void Trace(Exception e)
      {
         Trace(e, null);
      }

      public static void Trace(string context, Exception e)
      {
         Trace(e, context);
      }

      public static void Trace(Exception e, string context)
      {
         Trace(context == null ? e.ToString() : context + ": " + e, TraceType.Error);
      }
   }

   public class Logger
   {
      private readonly string _name;

      /// <summary>The host client's shared logger.</summary>
      public static readonly Logger Log = new Logger("VIClient");

      public Logger(string name)
      {
         _name = name;
      }

      public void Trace(string message)
      {
         VirtualInfrastructure.Utils.Log.Trace(_name + ": " + message);
      }

      public void Trace(string message, VirtualInfrastructure.Utils.Log.TraceType type)
      {
         VirtualInfrastructure.Utils.Log.Trace(_name + ": " + message, type);
      }

      public void Trace(Exception e)
      {
         VirtualInfrastructure.Utils.Log.Trace(e, _name);
      }

      public void Trace(Exception e, string context)
      {
         VirtualInfrastructure.Utils.Log.Trace(e, _name + ": " + context);
      }

      public void Trace(string context, Exception e)
      {
         Trace(e, context);
      }
   }

   public class Diagnostics
   {
      public static readonly Diagnostics Unknown = new Diagnostics(new Logger("Unknown"));

      public Diagnostics(Logger log)
      {
         Log = log;
      }

      public Logger Log { get; private set; }

      /// <summary>A failed assertion is traced, not thrown.</summary>
      public void Assert(bool condition, string message)
      {
         if (!condition)
         {
            Log.Trace("Assertion failed: " + message, VirtualInfrastructure.Utils.Log.TraceType.Error);
         }
      }
   }
}
