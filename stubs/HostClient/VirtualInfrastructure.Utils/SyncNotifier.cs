// Stand-in for the host client's utility library (VirtualInfrastructure.Utils): a thread-safe listener list.
using System;

namespace VirtualInfrastructure.Utils
{
   public class SyncNotifier<T>
   {
      private readonly object _lock = new object();
      private NotifyHandler<T> _handlers;

      public static SyncNotifier<T> operator +(SyncNotifier<T> notifier, NotifyHandler<T> handler)
      {
         notifier = notifier ?? new SyncNotifier<T>();
         lock (notifier._lock) { notifier._handlers += handler; }
         return notifier;
      }

      public static SyncNotifier<T> operator -(SyncNotifier<T> notifier, NotifyHandler<T> handler)
      {
         if (notifier != null)
         {
            lock (notifier._lock) { notifier._handlers -= handler; }
         }
         return notifier;
      }

      public static implicit operator SyncNotifier<T>(NotifyHandler<T> handler)
      {
         return new SyncNotifier<T>() + handler;
      }

      /// <summary>Calls every listener registered at the time of the call, in order.</summary>
      public void Notify(T arg)
      {
         NotifyHandler<T> handlers;
         lock (_lock) { handlers = _handlers; }
         if (handlers != null)
         {
            handlers(arg);
         }
      }
   }
}
