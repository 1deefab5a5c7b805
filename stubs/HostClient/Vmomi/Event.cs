// Stand-in for the host API's data types and managed objects (Vmomi.Event): the events the management server
// records, their arguments, the descriptions of the event types, the event manager and its history collectors.
using System;
using VirtualInfrastructure;
using Meta = VmomiSupport.MetaTypes.Vmomi.Event;

namespace Vmomi.Event
{
   /// <summary>
   /// Something that happened on the server. Events of one operation share a ChainId; ChangeTag is a text the
   /// poster chose (an extension files its events under it).
   /// </summary>
   [Serializable]
   public class Event : DynamicData
   {
      public int Key { get; set; }
      public int ChainId { get; set; }
      public DateTime CreatedTime { get; set; }
      public string UserName { get; set; }
      public string FullFormattedMessage { get; set; }
      public string ChangeTag { get; set; }
   }

   [Serializable]
   public class EventArray : ArrayObject
   {
      public EventArray() { }
      public EventArray(Event[] c) : base(c) { }
      public new Event this[int index] { get { return (Event)GetElement(index); } }
      public void Append(Event item) { base.Append(item); }
   }

   [Serializable]
   public class ExtendedEvent : Event
   {
      public string Message { get; set; }
      public string EventTypeId { get; set; }
   }

   /// <summary>An event of a type an extension defines (EventTypeId), with its message already formatted.</summary>
   [Serializable]
   public class EventEx : Event
   {
      public static EventEx NewInstance() { return (EventEx)DataObject.New(typeof(EventEx)); }
      public string EventTypeId { get; set; }
   }

   /// <summary>An event's reference to an entity.</summary>
   [Serializable]
   public class EntityEventArgument : DynamicData
   {
   }

   [Serializable]
   public class AlarmEventArgument : EntityEventArgument
   {
      public ManagedObject Alarm { get; set; }
   }

   [Serializable]
   public class ComputeResourceEventArgument : EntityEventArgument
   {
      public ComputeResource ComputeResource { get; set; }
   }

   [Serializable]
   public class DatacenterEventArgument : EntityEventArgument
   {
      public Datacenter Datacenter { get; set; }
   }

   [Serializable]
   public class FolderEventArgument : EntityEventArgument
   {
      public Folder Folder { get; set; }
   }

   [Serializable]
   public class HostEventArgument : EntityEventArgument
   {
      public HostSystem Host { get; set; }
   }

   [Serializable]
   public class ManagedEntityEventArgument : EntityEventArgument
   {
      public ManagedEntity Entity { get; set; }
   }

   [Serializable]
   public class ScheduledTaskEventArgument : EntityEventArgument
   {
      public ManagedObject ScheduledTask { get; set; }
   }

   [Serializable]
   public class VmEventArgument : EntityEventArgument
   {
      public VirtualMachine Vm { get; set; }
   }

   /// <summary>Which events a collector gathers: those on the entity (and below it), of one chain when EventChainId is set.</summary>
   [Serializable]
   public class EventFilterSpec : DynamicData
   {
      public enum RecursionOption { self, children, all }

      public ByEntity Entity { get; set; }
      public int? EventChainId { get; set; }

      [Serializable]
      public class ByEntity : DynamicData
      {
         public ManagedEntity Entity { get; set; }
         public RecursionOption Recursion { get; set; }
      }
   }

   /// <summary>The server's descriptions of its event categories (labels by key) and event types (EventInfo by key).</summary>
   [Serializable]
   public class EventDescription : DynamicData
   {
      public enum EventCategory { info, warning, error, user }

      public ElementDescriptionArray Category { get; set; }
      public EventDetailArray EventInfo { get; set; }

      /// <summary>An event type (Key: the class name, or an extension's event type id), its category key and its message format.</summary>
      [Serializable]
      public class EventDetail : DynamicData
      {
         public string Key { get; set; }
         public string Category { get; set; }
         public string FullFormat { get; set; }
      }

      [Serializable]
      public class EventDetailArray : ArrayObject
      {
         public EventDetailArray() { }
         public new EventDetail this[int index] { get { return (EventDetail)GetElement(index); } }
         public void Append(EventDetail item) { base.Append(item); }
      }
   }

   [Serializable]
   public class EventManager : ManagedObject
   {
      protected internal EventManager() { }

      /// <summary>A collector of the server's events that match the filter (an EventHistoryCollector).</summary>
      public MethodInvocation CreateCollector(EventFilterSpec filter, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.EventManager.CreateCollector, new object[] { filter });
      }
   }

   /// <summary>A collector of events; its latestPage is an EventArray, ReadNext pages from the oldest on.</summary>
   [Serializable]
   public class EventHistoryCollector : HistoryCollector
   {
      protected internal EventHistoryCollector() { }

      public MethodInvocation ReadNext(int maxCount, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.EventHistoryCollector.ReadNext, new object[] { maxCount });
      }
   }
}
