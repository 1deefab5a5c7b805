// Stand-in for the two management servers' start-up: builds both from the data file (servers.xml beside this
// assembly unless another is given) and logs the host client in to its own server, as the host client does
// before it loads a plug-in. The host program (example) and the tests start the servers here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Vmomi;
using VmomiSupport;

namespace ManagementServersStub
{
   public class ManagementServers : IDisposable
   {
      private readonly List<VcService> _clients = new List<VcService>();

      public VcServer Vc { get; private set; }

      public XhmServer Xhm { get; private set; }

      /// <summary>The URL of the host client's server, as VIApp lists it (ServerInfo.ServiceUrl).</summary>
      public string VcUrl { get { return Vc.Url.ToString(); } }

      public static string DefaultDataFile
      {
         get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(ManagementServers).Assembly.CodeBase).LocalPath), "servers.xml"); }
      }

      public static ManagementServers Start(string dataFile = null)
      {
         return Start(XElement.Load(dataFile ?? DefaultDataFile));
      }

      /// <summary>Both servers from the data's vc and xhm elements; an extension listed without url gets the extension server's.</summary>
      public static ManagementServers Start(XElement data)
      {
         ManagementServers servers = new ManagementServers();
         servers.Vc = new VcServer(data.Element("vc"));
         servers.Xhm = new XhmServer(data.Element("xhm"), servers.Vc);
         foreach (Extension ext in servers.Vc.Extensions)
         {
            foreach (Extension.ServerInfo server in ext.Server)
            {
               server.Url = server.Url ?? servers.Xhm.Url.ToString();
            }
         }
         return servers;
      }

      /// <summary>
      /// The host client's login to its server as the user (by default the data file's): a VcService at VcUrl,
      /// listed in VimServiceManager.AllServices, with its update loop enabled.
      /// </summary>
      public VcService LogIn(string user = null)
      {
         VcService client = new VcService(Vc.Url);
         Vc.LogIn(client, user ?? Vc.DefaultUser);
         client.UpdatesManager.PropertyCollector = client.ServiceInstanceContent.PropertyCollector;
         client.UpdatesManager.Enabled = true;
         VimServiceManager.AllServices.Add(client);
         _clients.Add(client);
         return client;
      }

      public void Dispose()
      {
         foreach (VcService client in _clients)
         {
            client.UpdatesManager.Enabled = false;
            VimServiceManager.AllServices.Remove(client);
         }
         Xhm.Dispose();
         Vc.Dispose();
      }
   }
}
