/*
 * Defines the query client contract: login settings, diagnostics, a session cookie, queries in a
 * chosen language returning a result set, a server ping, raw resource fetches and service events.
 */
using System;
using System.Net;
using EvteTo.VimServices.Query;
using VirtualInfrastructure.Utils;
using VirtualInfrastructure;

namespace EvteTo.VimServices
{
   public interface QueryService : IDisposable
   {
      LoginSpec LoginSpec { get;}

      Diagnostics Diagnostics { get; set; }

      Cookie SessionCookie { get; }

      ResultSet Query(string query, int maxResult, LanguageId method);

      bool PingServer();

      string ResourceByQueryString(string query);

      event NotifyHandler<ServiceEventArgs> EventListeners;
   }
}
