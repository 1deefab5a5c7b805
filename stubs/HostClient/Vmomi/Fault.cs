// Stand-in for the host API's faults (Vmomi.Fault).
using System;
using System.Runtime.Serialization;
using VirtualInfrastructure;

namespace Vmomi.Fault
{
   /// <summary>An error inside the server; Message names it (e.g. "vim.fault.InvalidLogin").</summary>
   [Serializable]
   public class SystemError : MethodFault
   {
      public SystemError() { }
      public SystemError(string message) : base(message) { }
      protected SystemError(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }

   /// <summary>The session is not logged in (or no longer).</summary>
   [Serializable]
   public class NotAuthenticated : MethodFault
   {
      public NotAuthenticated() { }
      public NotAuthenticated(string message) : base(message) { }
      protected NotAuthenticated(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }


   [Serializable]
   public class ManagedObjectNotFound : MethodFault
   {
      public ManagedObjectNotFound() { }
      public ManagedObjectNotFound(string message) : base(message) { }
      protected ManagedObjectNotFound(SerializationInfo info, StreamingContext context) : base(info, context) { }
      public ManagedObject Obj { get; set; }
   }


}
