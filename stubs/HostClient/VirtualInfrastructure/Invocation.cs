// Stand-in for the host client's runtime library (VirtualInfrastructure): pending calls, their return handlers, faults.
using System;
using System.Runtime.Serialization;
using System.Threading;

namespace VirtualInfrastructure
{
   public delegate void MethodInvocationReturnHandler(MethodInvocation invocation);

   public delegate void PropertyInvocationReturnHandler(PropertyInvocation invocation);

   /// <summary>A call under way: once completed it holds the result or the error, and tells its return handler.</summary>
   public abstract class InvocationImpl
   {
      private readonly ManualResetEvent _done = new ManualResetEvent(false);

      protected InvocationImpl()
      {
         ReturnNotificationEnabled = true;
      }

      public ManagedObject Target { get; set; }

      public Exception Error { get; set; }

      public object ReturnValue { get; set; }

      /// <summary>Cleared to drop the return handler's call (e.g. for a call no longer wanted).</summary>
      public bool ReturnNotificationEnabled { get; set; }

      public bool IsCompleted { get; private set; }

      public abstract string ActionName { get; }

      public abstract Type ReturnType { get; }

      /// <summary>Calls the return handler.</summary>
      protected abstract void Invoke();

      /// <summary>Waits until the call has completed; false on timeout.</summary>
      public bool Wait(int millisecondsTimeout)
      {
         return _done.WaitOne(millisecondsTimeout);
      }

      internal void Complete(object returnValue, Exception error)
      {
         ReturnValue = returnValue;
         Error = error;
         IsCompleted = true;
         _done.Set();
      }

      internal void Notify()
      {
         if (ReturnNotificationEnabled)
         {
            Invoke();
         }
      }
   }

   public class MethodInvocation : InvocationImpl
   {
      private readonly MethodInvocationReturnHandler _handler;

      public MethodInvocation(ManagedObject target, MethodName method, object[] args, MethodInvocationReturnHandler handler)
      {
         Target = target;
         Method = method;
         Args = args;
         _handler = handler;
      }

      public MethodName Method { get; private set; }

      public object[] Args { get; private set; }

      public override string ActionName { get { return Method.Name; } }

      public override Type ReturnType
      {
         get { return Method.MethodInfo != null ? Method.MethodInfo.ReturnType : typeof(object); }
      }

      protected override void Invoke()
      {
         if (_handler != null)
         {
            _handler(this);
         }
      }
   }

   public interface PropertyInvocation
   {
      ManagedObject Target { get; }
      PropertyPath PropertyPath { get; }
      Exception Error { get; }
      object ReturnValue { get; }
   }

   internal class PropertyGetInvocation : InvocationImpl, PropertyInvocation
   {
      private readonly PropertyInvocationReturnHandler _handler;

      public PropertyGetInvocation(ManagedObject target, PropertyPath path, PropertyInvocationReturnHandler handler)
      {
         Target = target;
         PropertyPath = path;
         _handler = handler;
      }

      public PropertyPath PropertyPath { get; private set; }

      public override string ActionName { get { return PropertyPath.ToPathString(); } }

      public override Type ReturnType { get { return PropertyPath.PropertyType; } }

      protected override void Invoke()
      {
         if (_handler != null)
         {
            _handler(this);
         }
      }
   }

   /// <summary>Base of every fault a server sends back.</summary>
   [Serializable]
   public class MethodFault : Exception
   {
      public MethodFault() { }

      public MethodFault(string message) : base(message) { }

      public MethodFault(string message, Exception inner) : base(message, inner) { }

      protected MethodFault(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }
}

namespace VirtualInfrastructure.Exceptions
{
   /// <summary>Wraps an error that was already reported and needs no message to the user.</summary>
   [Serializable]
   public class SilentException : Exception
   {
      public SilentException(string message, Exception inner) : base(message, inner) { }

      public SilentException(Exception inner) : base(inner == null ? null : inner.Message, inner) { }
   }
}
