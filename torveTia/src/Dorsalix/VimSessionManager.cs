/*
 * Wraps the remote session calls: Login with a user name and password, LoginByVCSession with a
 * user name and an existing session id, and Logout. Each call builds an argument array in
 * signature order and passes it with a SessionManager descriptor to InvokeMethod. The blocking
 * forms return void and drop the base call's result, while the [Async] overloads take a handler
 * and return the MethodInvocation. Both login forms carry the System.Anonymous privilege
 * attribute, and Logout carries System.View.
 */
using System;
using VirtualInfrastructure;

namespace Dorsalix {
   /// <summary>
   /// Managed object which allows session management - login, logout etc.
   /// </summary>
   [VmodlVersion("xhm.version.version1")]
   [Serializable]
   public class SessionManager
      : ManagedObject
   {

      /// <summary>
      /// Logs in to the server with a user name and password.
      /// </summary>
      [RequiresPrivilege("System.Anonymous")]
      public void Login(System.String userName,System.String password) {
         // Both strings go into the array as given, with no check for null or empty values before
         // the call.
         System.Object[] _invokeArgs = new System.Object[]{userName,password,};
         base.InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.SessionManager.Login, _invokeArgs);
      }

      [RequiresPrivilege("System.Anonymous")]
      [Async]
      public MethodInvocation Login(System.String userName,System.String password,MethodInvocationReturnHandler h) {
         System.Object[] _invokeArgs = new System.Object[]{userName,password,};
         return base.InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.SessionManager.Login, _invokeArgs);
      }


      /// <summary>
      /// Logs in to the server with a user name and an existing VC session id.
      /// </summary>
      [RequiresPrivilege("System.Anonymous")]
      public void LoginByVCSession(System.String userName,System.String vcSessionId) {
         // vcSessionId takes the slot that password has in Login, so the two arrays differ only in
         // what the second string means.
         System.Object[] _invokeArgs = new System.Object[]{userName,vcSessionId,};
         base.InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.SessionManager.LoginByVCSession, _invokeArgs);
      }

      [Async]
      [RequiresPrivilege("System.Anonymous")]
      public MethodInvocation LoginByVCSession(System.String userName,System.String vcSessionId,MethodInvocationReturnHandler h) {
         System.Object[] _invokeArgs = new System.Object[]{userName,vcSessionId,};
         return base.InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.SessionManager.LoginByVCSession, _invokeArgs);
      }


      /// <summary>
      /// Logs out of the server.
      /// </summary>
      [RequiresPrivilege("System.View")]
      public void Logout() {
         // Logout takes no arguments, but an empty array is still passed to the base call.
         System.Object[] _invokeArgs = new System.Object[]{};
         base.InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.SessionManager.Logout, _invokeArgs);
      }

      [RequiresPrivilege("System.View")]
      [Async]
      public MethodInvocation Logout(MethodInvocationReturnHandler h) {
         // Same empty array as the blocking form; the handler travels separately, and the returned
         // MethodInvocation stands for the pending call.
         System.Object[] _invokeArgs = new System.Object[]{};
         return base.InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.SessionManager.Logout, _invokeArgs);
      }

      /// <summary>
      /// Only this assembly or a derived class can construct one.
      /// </summary>
      protected internal SessionManager() : base() {
      }
   }

   /// <summary>
   /// Array of SessionManager
   /// </summary>
   [Serializable]
   public class SessionManagerArray
      : ArrayObject
   {
      public SessionManagerArray() {}

      public SessionManagerArray(int capacity) : base(capacity) {}

      public SessionManagerArray(SessionManager[] c) : base(c) {}

      public static implicit operator SessionManagerArray(SessionManager[] rhs) {
         return new SessionManagerArray(rhs);
      }

      /// <summary>
      /// A read-only typed indexer; an element that is not a SessionManager throws
      /// InvalidCastException on read.
      /// </summary>
      public new SessionManager this[int index] {get {return (SessionManager)base.GetElement(index);}}
      public void Append(SessionManager item) { base.Append(item); }
      public void Insert(int index, SessionManager val) { base.Insert(index, val); }
      public void Remove(SessionManager item) { base.Remove(item); }
   }
}
