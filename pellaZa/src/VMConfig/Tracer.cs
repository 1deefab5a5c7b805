/*
 * Provides tracing hooks: TraceCall and TraceTodo do nothing. GetCallerName formats the method two
 * frames above it as "Class::Method", indented two spaces per level of nesting below the
 * shallowest stack depth seen so far.
 */
using System.Diagnostics;
using System.Reflection;

namespace pellaZa.VMConfig
{
   public class Tracer
   {
      /// <summary>
      /// Baseline stack depth, shared across every call; -1 means it has not been set yet.
      /// </summary>
      private static int sOffset = -1;

      [Conditional("DEBUG")]
      static public void TraceCall()
      {
      }

      public static void TraceTodo(string what)
      {
      }

      private static string GetCallerName()
      {
          // For details on StackFrame, see:
          // http://msdn.microsoft.com/en-us/library/system.diagnostics.stackframe.aspx
          //
          // For details on StackTrace, see:
          // http://msdn.microsoft.com/en-us/library/system.diagnostics.stacktrace.aspx

          int skipFrames = 2;
          StackTrace stackTrace = new StackTrace(skipFrames);

          int nestingLevel = stackTrace.FrameCount;

          // The first call sets the baseline, and a later call at a shallower depth lowers it.
          // With a first depth of 10, a call at depth 12 gets 4 spaces, and a call at depth 8
          // resets the baseline to 8 with no indent.
          if (sOffset < 0)
          {
             sOffset = nestingLevel;
          }

          nestingLevel -= sOffset;
          if (nestingLevel < 0)
          {
             sOffset += nestingLevel;
             nestingLevel = 0;
          }

          StackFrame stackFrame = new StackFrame(skipFrames);

          MethodBase method = stackFrame.GetMethod();

          string methodName = method.Name;

          string className = new string(' ', nestingLevel*2) + method.ReflectedType.Name;

          return string.Format("{0:s}::{1:s}", className, methodName);
      }
   }
}
