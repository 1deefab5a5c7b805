/*
 * Payload for service events: the raising query service and the event type.
 */
namespace EvteTo.VimServices.Query
{
   public class ServiceEventArgs
   {
      public QueryService Sender;
      public ServiceEventType EventType;
   }
}
