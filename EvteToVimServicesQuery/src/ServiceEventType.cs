namespace EvteTo.VimServices.Query
{
   /// <summary>
   /// SessionCookieUpdated fires only after a re-login; ServerPinged fires after every HTTP call;
   /// ConnectionFailure when a request gets no reply at all, ConnectionRestored on the next reply.
   /// </summary>
   public enum ServiceEventType
   {
      SessionCookieUpdated,
      ServerPinged,
      ConnectionFailure,
      ConnectionRestored
   }
}
