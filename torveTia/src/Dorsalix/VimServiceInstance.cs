/*
 * Exposes a remote root object whose operations all follow one pattern: put the arguments into an
 * object array in signature order, pass it with a descriptor from VmomiSupport.MetaTypes to a base
 * ManagedObject call, then cast the result. Each operation has a blocking form that returns the
 * cast value and an [Async] overload that takes a return handler and returns the invocation object
 * instead of a result. GetContent reads the content property through InvokePropertyGet, while
 * RetrieveContent gets the same type through InvokeMethod. ServiceInstanceArray is a typed wrapper
 * over ArrayObject for these objects.
 */
using System;
using VirtualInfrastructure;

namespace Dorsalix {
   /// <summary>
   /// Root object for the server. Contains reference to the ServiceInstanceContent.
   /// </summary>
   [VmodlVersion("xhm.version.version1")]
   [Serializable]
   public class ServiceInstance
      : ManagedObject
   {

      /// <summary>
      /// Reads the "content" property of the service instance.
      /// </summary>
      /// <returns>The service content.</returns>
      [PropertyAccessor("content")]
      [RequiresPrivilege("System.Anonymous")]
      public ServiceInstanceContent GetContent() {
         // The property is addressed by its PropertyPath descriptor rather than a method
         // descriptor, so no argument array is built.
         object _result = base.InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.PropertyPath.Content);
         // A null result casts to null; a result of any other type throws InvalidCastException
         // here.
         return (ServiceInstanceContent )_result;
      }

      /// <summary>
      /// Async form of GetContent: the handler is passed first to the base call, and the returned
      /// PropertyInvocation stands for the pending read rather than the content itself.
      /// </summary>
      [PropertyAccessor("content")]
      [Async]
      [RequiresPrivilege("System.Anonymous")]
      public PropertyInvocation GetContent(PropertyInvocationReturnHandler h) {
         return base.InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.PropertyPath.Content);
      }

      /// <summary>
      /// Pings the server.
      /// </summary>
      /// <returns>The server's reply.</returns>
      [RequiresPrivilege("System.View")]
      [VmodlVersion("xhm.version.version2")]
      public string Ping() {
         // Ping takes no parameters, but an empty array is still passed, so the base call receives
         // an array in every case.
         System.Object[] _invokeArgs = new System.Object[]{};
         object _result = base.InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.Ping, _invokeArgs);
         return (string)_result;
      }

      [RequiresPrivilege("System.View")]
      [Async]
      [VmodlVersion("xhm.version.version2")]
      public MethodInvocation Ping(MethodInvocationReturnHandler h) {
         System.Object[] _invokeArgs = new System.Object[]{};
         return base.InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.Ping, _invokeArgs);
      }


      /// <summary>
      /// Retrieves the service content.
      /// </summary>
      /// <returns>Service content.</returns>
      [RequiresPrivilege("System.Anonymous")]
      public ServiceInstanceContent RetrieveContent() {
         System.Object[] _invokeArgs = new System.Object[]{};
         object _result = base.InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.RetrieveContent, _invokeArgs);
         return (ServiceInstanceContent )_result;
      }

      [RequiresPrivilege("System.Anonymous")]
      [Async]
      public MethodInvocation RetrieveContent(MethodInvocationReturnHandler h) {
         System.Object[] _invokeArgs = new System.Object[]{};
         return base.InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.RetrieveContent, _invokeArgs);
      }


      /// <summary>
      /// Adds a standalone host.
      /// </summary>
      /// <returns>The task that adds the host.</returns>
      [RequiresPrivilege("Host.Inventory.AddStandaloneHost")]
      public Vmomi.Task AddStandaloneHost(Vmomi.Host.ConnectSpec spec) {
         // The trailing comma is legal C# and adds no element: the array holds exactly one item,
         // spec, even when spec is null.
         System.Object[] _invokeArgs = new System.Object[]{spec,};
         object _result = base.InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.AddStandaloneHost, _invokeArgs);
         // The result is cast to Vmomi.Task rather than to a host object.
         return (Vmomi.Task )_result;
      }

      [RequiresPrivilege("Host.Inventory.AddStandaloneHost")]
      [Async]
      public MethodInvocation AddStandaloneHost(Vmomi.Host.ConnectSpec spec,MethodInvocationReturnHandler h) {
         System.Object[] _invokeArgs = new System.Object[]{spec,};
         return base.InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.AddStandaloneHost, _invokeArgs);
      }


      /// <summary>
      /// Retrieves host's connection information.
      /// </summary>
      /// <returns>The host's connection information.</returns>
      [RequiresPrivilege("System.View")]
      public Vmomi.Host.ConnectInfo QueryConnectionInfo(System.String hostname,System.Int32 port,System.String username,System.String password,
                                                   [Optional] System.String sslThumbprint) {
         // The array always has five slots in signature order. The port is boxed, so 443 becomes a
         // boxed Int32. A null sslThumbprint still fills the fifth slot, so positions never shift.
         System.Object[] _invokeArgs = new System.Object[]{hostname,port,username,password,sslThumbprint,};
         object _result = base.InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.QueryConnectionInfo, _invokeArgs);
         return (Vmomi.Host.ConnectInfo )_result;
      }

      [Async]
      [RequiresPrivilege("System.View")]
      public MethodInvocation QueryConnectionInfo(System.String hostname,System.Int32 port,System.String username,System.String password,
                                                  [Optional] System.String sslThumbprint,MethodInvocationReturnHandler h) {
         // Uses the same five-slot layout as the blocking overload, with the handler passed to the
         // base call separately rather than inside the array.
         System.Object[] _invokeArgs = new System.Object[]{hostname,port,username,password,sslThumbprint,};
         return base.InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.QueryConnectionInfo, _invokeArgs);
      }


      /// <summary>
      /// Protected internal: only code in this assembly or a derived class can construct one, so
      /// code outside must get instances some other way.
      /// </summary>
      protected internal ServiceInstance() : base() {
      }
   }

   /// <summary>
   /// Array of ServiceInstance
   /// </summary>
   [Serializable]
   public class ServiceInstanceArray
      : ArrayObject
   {
      public ServiceInstanceArray() {}

      public ServiceInstanceArray(int capacity) : base(capacity) {}

      public ServiceInstanceArray(ServiceInstance[] c) : base(c) {}

      /// <summary>
      /// Lets a ServiceInstance[] be used where a ServiceInstanceArray is expected; each conversion
      /// builds a new wrapper through the base constructor.
      /// </summary>
      public static implicit operator ServiceInstanceArray(ServiceInstance[] rhs) {
         return new ServiceInstanceArray(rhs);
      }

      /// <summary>
      /// The new indexer hides the base one and is read-only. It casts each element on read, so an
      /// element of another type throws InvalidCastException. Changes go through Append, Insert and
      /// Remove.
      /// </summary>
      public new ServiceInstance this[int index] {get {return (ServiceInstance)base.GetElement(index);}}
      public void Append(ServiceInstance item) { base.Append(item); }
      public void Insert(int index, ServiceInstance val) { base.Insert(index, val); }
      public void Remove(ServiceInstance item) { base.Remove(item); }
   }
}
