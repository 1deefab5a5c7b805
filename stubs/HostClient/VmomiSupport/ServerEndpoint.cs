// Stand-in for the host client's session layer (VmomiSupport): the one place where every call and property
// read of every service leaves the client. An in-process server registers here for its URL; with none
// registered, a call fails as an unreachable server does.
using System;
using System.Collections.Generic;
using System.Net;
using VirtualInfrastructure;

namespace VmomiSupport
{
   /// <summary>One call to a server, named by wire names.</summary>
   public sealed class ServerCall
   {
      /// <summary>The calling service: its name table, managed objects and session.</summary>
      public Service Service { get; internal set; }

      public ManagedObject Target { get; internal set; }

      /// <summary>The target's wire type name, e.g. "XhmHostSystem" or "PropertyCollector".</summary>
      public string WireType { get; internal set; }

      /// <summary>The wire operation, e.g. "XhmPowerOnVM_Task"; null for a property read.</summary>
      public string WireMethod { get; internal set; }

      /// <summary>For a property read, its path, e.g. "runtime.powerState".</summary>
      public string PropertyPath { get; internal set; }

      public object[] Args { get; internal set; }

      /// <summary>The API version the service speaks (its SoapVersionId), or null.</summary>
      public string VersionId { get; internal set; }

      public override string ToString()
      {
         return WireType + ":" + (Target == null ? "" : Target.Id) + " " + (WireMethod ?? PropertyPath);
      }
   }

   /// <summary>A server answering calls: returns the result or throws the fault.</summary>
   public interface ServerEndpoint
   {
      object Invoke(ServerCall call);
   }

   public static class ServerEndpoints
   {
      private static readonly Dictionary<string, ServerEndpoint> _servers = new Dictionary<string, ServerEndpoint>();

      private static string Key(Uri url)
      {
         return url.GetLeftPart(UriPartial.Path).TrimEnd('/').ToLowerInvariant();
      }

      public static void Register(Uri url, ServerEndpoint server)
      {
         lock (_servers) { _servers[Key(url)] = server; }
      }

      public static void Unregister(Uri url)
      {
         lock (_servers) { _servers.Remove(Key(url)); }
      }

      /// <summary>The server registered for the URL (scheme, host, port and path); null if none.</summary>
      public static ServerEndpoint Find(Uri url)
      {
         if (url == null)
         {
            return null;
         }
         ServerEndpoint server;
         lock (_servers) { _servers.TryGetValue(Key(url), out server); }
         return server;
      }

      /// <summary>Sends the call to the server of the URL; throws a WebException (ConnectFailure) when none answers there.</summary>
      internal static object Send(Uri url, ServerCall call)
      {
         ServerEndpoint server = Find(url);
         if (server == null)
         {
            throw new WebException("No server answers at " + url + " (" + call + ")", WebExceptionStatus.ConnectFailure);
         }
         return server.Invoke(call);
      }
   }
}
