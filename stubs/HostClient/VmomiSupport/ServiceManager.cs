// Stand-in for the host client's session layer (VmomiSupport): the host's own service, the extension services
// a plug-in makes, and the specs they are made from.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using VirtualInfrastructure;
using VirtualInfrastructure.Soap;
using VirtualInfrastructure.Utils;
using VmomiSupport.Services;

namespace VmomiSupport
{
   public class ClientSpec
   {
      public string ProductName { get; set; }
      public string VersionNumber { get; set; }
      public string InformalServerName { get; set; }
      public Logger Log { get; set; }
      public SoapServiceInfo SoapServiceInfo { get; set; }
   }

   public class ConnectionSpec
   {
      public Uri Url { get; set; }
      public IWebProxy Proxy { get; set; }
   }

   public static class ServiceManager
   {
      private static CommandLine _userOptions;

      /// <summary>The context services post their callbacks to (the host sets its UI context here at start-up).</summary>
      public static SynchronizationContext SyncContext { get; set; }

      /// <summary>The host client's command-line options (by default the process's own).</summary>
      public static CommandLine UserOptions
      {
         get { return _userOptions ?? (_userOptions = CommandLine.FromProcess()); }
         set { _userOptions = value; }
      }

      public static ClientSpec NewClientSpec() { return new ClientSpec(); }

      public static ConnectionSpec NewConnectionSpec() { return new ConnectionSpec(); }

      /// <summary>A service to an extension's server, carrying auxData (see ExtensionServiceAuxData).</summary>
      public static ServiceInternal NewExtensionService(ClientSpec spec, object auxData)
      {
         return new ServiceInternal(spec, auxData);
      }
   }

   /// <summary>The host client's open services to its management servers.</summary>
   public static class VimServiceManager
   {
      public static readonly List<VcService> AllServices = new List<VcService>();
   }

   /// <summary>The host client's service to its own management server, logged in by the host.</summary>
   public class VcService : Service
   {
      private Vmomi.ServiceInstanceContent _content;
      private Vmomi.InternalServiceInstanceContent _internalContent;
      private VimDescriptions _descriptions;

      public VcService(Uri url) : base(url) { }

      public Vmomi.ServiceInstance ServiceInstance
      {
         get { return ManagedObjects.GetObject<Vmomi.ServiceInstance>("ServiceInstance"); }
      }

      public override Vmomi.ServiceInstanceContent ServiceInstanceContent
      {
         get { return _content ?? (_content = ServiceInstance.RetrieveContent()); }
      }

      public Vmomi.InternalServiceInstanceContent InternalContent
      {
         get { return _internalContent ?? (_internalContent = ServiceInstance.RetrieveInternalContent()); }
      }

      public Vmomi.UserSession CurrentSession
      {
         get { return ServiceInstanceContent.SessionManager.GetCurrentSession(); }
      }

      /// <summary>The session's cookie: the key of the current session, which another server can log in with.</summary>
      public string SessionCookie
      {
         get { return CurrentSession.Key; }
      }

      /// <summary>The descriptions (labels) of the server's privileges, tasks and events.</summary>
      public VimDescriptions EntityDescriptions
      {
         get { return _descriptions ?? (_descriptions = new VimDescriptions(this)); }
      }

      /// <summary>The endpoints of the server's services (protocol, URL, certificate thumbprint).</summary>
      public Vmomi.ServiceDirectory.ServiceEndpoint[] VimEndpoints
      {
         get
         {
            Vmomi.ServiceDirectory.ServiceEndpointArray endpoints = InternalContent.ServiceDirectory.QueryServiceEndpointList();
            return endpoints == null ? new Vmomi.ServiceDirectory.ServiceEndpoint[0] : (Vmomi.ServiceDirectory.ServiceEndpoint[])endpoints.ToArray();
         }
      }
   }
}

namespace VmomiSupport.Services
{
   /// <summary>A service a plug-in made for an extension's server (see ServiceManager.NewExtensionService).</summary>
   public class ServiceInternal : Service, ExtensionServiceAuxData, IDisposable
   {
      private readonly object _auxData;

      internal ServiceInternal(ClientSpec spec, object auxData) : base(null)
      {
         ClientSpec = spec;
         _auxData = auxData;
         MethodTimeouts = new Dictionary<MethodName, int>();
         if (spec.SoapServiceInfo != null && spec.SoapServiceInfo.VmodlAssembly != null)
         {
            Names.AddAssembly(spec.SoapServiceInfo.VmodlAssembly, spec.InformalServerName);
         }
      }

      public ClientSpec ClientSpec { get; private set; }

      public object AuxData { get { return _auxData; } }

      /// <summary>Seconds a call may take, per method (kept for the transport; calls here are in-process).</summary>
      public Dictionary<MethodName, int> MethodTimeouts { get; private set; }

      public IWebProxy Proxy { get; private set; }

      public bool IsDisposed { get; private set; }

      public override string VersionId
      {
         get { return ClientSpec.SoapServiceInfo == null ? null : ClientSpec.SoapServiceInfo.SoapVersionId; }
      }

      public void EstablishConnection(ConnectionSpec spec)
      {
         ConnectionInfo.Url = spec.Url;
         Proxy = spec.Proxy;
      }

      public void Dispose()
      {
         IsDisposed = true;
         UpdatesManager.Enabled = false;
      }
   }
}
