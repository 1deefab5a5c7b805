namespace EvteTo.VimServices.Query
{
   /// <summary>
   /// SessionCookieUpdated fires only after a re-login; ServerPinged fires after every HTTP call.
   /// </summary>
   public enum ServiceEventType
   {
      SessionCookieUpdated,
      ServerPinged
   }
}
