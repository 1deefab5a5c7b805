// Stand-in for the host API's data types and managed objects (Vmomi): what a task's info holds beyond its
// state (why it ran), the filter of a task collector, and the history collectors that page through past tasks.
using System;
using VirtualInfrastructure;
using Meta = VmomiSupport.MetaTypes.Vmomi;

namespace Vmomi
{
   [Serializable]
   public class TaskInfoArray : ArrayObject
   {
      public TaskInfoArray() { }
      public TaskInfoArray(TaskInfo[] c) : base(c) { }
      public new TaskInfo this[int index] { get { return (TaskInfo)GetElement(index); } }
      public void Append(TaskInfo item) { base.Append(item); }
   }

   /// <summary>Which tasks a collector gathers: those in the states listed (all when none), on the entity (and below it).</summary>
   [Serializable]
   public class TaskFilterSpec : DynamicData
   {
      public enum RecursionOption { self, children, all }

      public TaskInfo.StateArray State { get; set; }
      public ByEntity Entity { get; set; }

      [Serializable]
      public class ByEntity : DynamicData
      {
         public ManagedEntity Entity { get; set; }
         public RecursionOption Recursion { get; set; }
      }
   }

   /// <summary>Why a task ran: a user started it, the system, an alarm or a scheduled task.</summary>
   [Serializable]
   public class TaskReason : DynamicData
   {
   }

   [Serializable]
   public class TaskReasonUser : TaskReason
   {
      public static TaskReasonUser NewInstance() { return (TaskReasonUser)DataObject.New(typeof(TaskReasonUser)); }
      public string UserName { get; set; }
   }

   [Serializable]
   public class TaskReasonSystem : TaskReason
   {
   }

   [Serializable]
   public class TaskReasonAlarm : TaskReason
   {
      public string AlarmName { get; set; }
      public ManagedEntity Entity { get; set; }
   }

   [Serializable]
   public class TaskReasonSchedule : TaskReason
   {
      public string Name { get; set; }
      public ManagedObject ScheduledTask { get; set; }
   }

   /// <summary>A server-side list of the past tasks or events that match a filter; its latest page holds the newest.</summary>
   [Serializable]
   public class HistoryCollector : ManagedObject
   {
      protected internal HistoryCollector() { }

      public MethodInvocation SetLatestPageSize(int maxCount, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.HistoryCollector.SetLatestPageSize, new object[] { maxCount });
      }

      /// <summary>Destroys the collector on the server.</summary>
      public MethodInvocation Remove(MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.HistoryCollector.Remove, new object[0]);
      }
   }

   /// <summary>A collector of tasks; its latestPage is a TaskInfoArray.</summary>
   [Serializable]
   public class TaskHistoryCollector : HistoryCollector
   {
      protected internal TaskHistoryCollector() { }
   }
}
