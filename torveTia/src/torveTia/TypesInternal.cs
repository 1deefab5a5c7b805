/*
 * Internal delegates and the activation-state enum that the library's own types use.
 */
namespace torveTia {
   using System;
   using System.Net.Sockets;
   using System.Security.Cryptography.X509Certificates;
   using Vmomi;
   using Vmomi.Fault;
   using static Vmomi.Core.PropertyCollector;
   using VirtualInfrastructure;
   using VirtualInfrastructure.Utils;

   #region Delegate Definitions
   delegate void ActivationChangedHandler(ActivationState oldState, ActivationState newState);

   /// <summary>
   /// Declared inside this namespace, so within torveTia these Action and Func names take
   /// precedence over System.Action and System.Func of the same arity, which are brought in only by
   /// the using directive.
   /// </summary>
   delegate void Action<T1, T2>(T1 dest, T2 val);

   delegate TResult Func<T, TResult>(T arg);

   delegate TResult Func<TResult>();

   #endregion Delegate Definitions

   /// <summary>
   /// Values are numbered explicitly, with Uninitialized as zero, so a default ActivationState
   /// reads as Uninitialized.
   /// </summary>
   internal enum ActivationState {
      Uninitialized = 0,
      Active = 1,
      SleepPending = 2,
      Sleep = 3,
      Hibernate = 4,
      Disposed = 5
   }

   #region Refresh Node
   internal delegate void RefreshCompleteHandler(InventoryNodeBase node, MethodInvocation invoke);
   #endregion Refresh Node
}
