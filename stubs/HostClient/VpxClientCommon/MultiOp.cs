// Stand-in for the host client's operation grouping (VpxClientCommon.MultiOp): one operation started on several
// objects at once. Each call gets its own return handler; once all have returned, the failures are reported together.
using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace VpxClientCommon
{
   public class MultiOp
   {
      private readonly object _lock = new object();
      private readonly List<Exception> _errors = new List<Exception>();
      private int _pending;
      private bool _done;

      /// <summary>The return handler of one more call of the group.</summary>
      public MethodInvocationReturnHandler NewOp()
      {
         lock (_lock)
         {
            _pending++;
         }
         return OnReturn;
      }

      /// <summary>Every call of the group has been started.</summary>
      public void Done()
      {
         lock (_lock)
         {
            _done = true;
         }
         ReportIfEnded();
      }

      private void OnReturn(MethodInvocation invocation)
      {
         lock (_lock)
         {
            _pending--;
            if (invocation.Error != null)
            {
               _errors.Add(invocation.Error);
            }
         }
         ReportIfEnded();
      }

      /// <summary>Once the group has been started and every call has returned, traces each failure (the host has no window here).</summary>
      private void ReportIfEnded()
      {
         List<Exception> errors;
         lock (_lock)
         {
            if (!_done || _pending > 0 || _errors.Count == 0)
            {
               return;
            }
            errors = new List<Exception>(_errors);
            _errors.Clear();
         }
         foreach (Exception e in errors)
         {
            Logger.Log.Trace(e, "MultiOp: " + errors.Count + " of the calls failed");
         }
      }
   }
}
