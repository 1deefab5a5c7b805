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

   /// <summary>The user name or password was refused.</summary>
   [Serializable]
   public class InvalidLogin : MethodFault
   {
      public InvalidLogin() { }
      public InvalidLogin(string message) : base(message) { }
      protected InvalidLogin(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }

   [Serializable]
   public class InvalidArgument : MethodFault
   {
      public InvalidArgument() { }
      public InvalidArgument(string message) : base(message) { }
      protected InvalidArgument(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }

   /// <summary>The object is not in a state that allows the operation.</summary>
   [Serializable]
   public class InvalidState : MethodFault
   {
      public InvalidState() { }
      public InvalidState(string message) : base(message) { }
      protected InvalidState(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }

   /// <summary>The session lacks the privilege the operation needs.</summary>
   [Serializable]
   public class NoPermission : MethodFault
   {
      public NoPermission() { }
      public NoPermission(string message) : base(message) { }
      protected NoPermission(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }

   /// <summary>An object of that name exists already.</summary>
   [Serializable]
   public class DuplicateName : MethodFault
   {
      public DuplicateName() { }
      public DuplicateName(string message) : base(message) { }
      protected DuplicateName(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }

   /// <summary>The server could not connect to a host.</summary>
   [Serializable]
   public class HostConnectFault : MethodFault
   {
      public HostConnectFault() { }
      public HostConnectFault(string message) : base(message) { }
      protected HostConnectFault(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }

   /// <summary>The host's certificate is not trusted; Thumbprint is the one the server saw.</summary>
   [Serializable]
   public class SSLVerifyFault : HostConnectFault
   {
      public SSLVerifyFault() { }
      public SSLVerifyFault(string message) : base(message) { }
      protected SSLVerifyFault(SerializationInfo info, StreamingContext context) : base(info, context) { }
      public string Thumbprint { get; set; }
   }
}
