// Stand-in for the host client's session layer (VmomiSupport): the descriptions of the management server's
// events, read once from its event manager's description.
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using Vmomi.Event;

namespace VmomiSupport
{
   public partial class VimDescriptions
   {
      private EventDescription _events;

      /// <summary>The description of the event's type (an extension's by its event type id), or null when the server gives none.</summary>
      public EventDescription.EventDetail GetEventDescription(Event e)
      {
         string key = e is EventEx ? ((EventEx)e).EventTypeId : e is ExtendedEvent ? ((ExtendedEvent)e).EventTypeId : e.GetType().Name;
         foreach (EventDescription.EventDetail detail in Events.EventInfo ?? new EventDescription.EventDetailArray())
         {
            if (detail.Key == key)
            {
               return detail;
            }
         }
         return null;
      }

      /// <summary>The category an event detail names by its key ("info"), or null for a key that is none.</summary>
      public EventDescription.EventCategory? GetEventCategory(string key)
      {
         return (EventDescription.EventCategory?)TypeOps.ValueForServiceGivenEnumName(typeof(EventDescription.EventCategory), key);
      }

      /// <summary>The label the server gives the category; its key when it gives none.</summary>
      public string GetLocalizedEventCategoryLabel(EventDescription.EventCategory category)
      {
         string key = TypeOps.ServerGivenEnumName(category);
         Vmomi.ElementDescription d;
         return ByKey(Events.Category).TryGetValue(key, out d) ? d.Label : key;
      }

      private EventDescription Events
      {
         get
         {
            if (_events == null)
            {
               EventManager manager = _service.ServiceInstanceContent.EventManager;
               _events = (manager == null ? null :
                  (EventDescription)manager.InvokePropertyGet(new PropertyPath(typeof(EventManager), "description", typeof(EventDescription))))
                  ?? (EventDescription)DataObject.New(typeof(EventDescription));
            }
            return _events;
         }
      }
   }
}
