// Stand-in for the host client's plug-in SDK (EvteTo.VIClient.Plugins2): the application a plug-in is loaded
// into, its servers, the extensions (home-view icons, menus) a plug-in adds, and the attribute naming the extension
// a plug-in belongs to. The host (or an example) drives it.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvteTo.VIClient.Plugins2
{
   public interface Plugin
   {
      void Load(VIApp viApp);
      void Unload();
   }

   /// <summary>Names the extension (registered with the host client's server) that a plug-in's assembly belongs to.</summary>
   [AttributeUsage(AttributeTargets.Assembly)]
   public class ExtensionKeyAttribute : Attribute
   {
      public ExtensionKeyAttribute(string key) { Key = key; }
      public string Key { get; private set; }
   }

   /// <summary>A management server the host is logged in to.</summary>
   public class ServerInfo
   {
      public ServerInfo(string serviceUrl) { ServiceUrl = serviceUrl; }
      public string ServiceUrl { get; private set; }
   }

   /// <summary>What ServerAddRemoveEvent carries: servers added or removed.</summary>
   public interface ServerEventArgs
   {
      bool Added { get; }
      List<ServerInfo> ServerList { get; }
   }

   public delegate void ServerAddRemoveHandler(object args);

   public delegate void ExtensionEvent(Extension sender);

   /// <summary>An item a plug-in adds to an extension point: a home-view icon with its content, or a menu.</summary>
   public class Extension
   {
      public string Name { get; set; }
      public Image Image { get; set; }
      public Image SmallImage { get; set; }
      public List<KeyValuePair<string, object>> Customizations { get; set; }
      /// <summary>What the host shows for the extension (a control, a menu).</summary>
      public object Content { get; set; }

      public event ExtensionEvent Activated;

      /// <summary>Called by the host when the user opens the extension.</summary>
      public void Activate()
      {
         ExtensionEvent h = Activated;
         if (h != null)
         {
            h(this);
         }
      }
   }

   public static class ExtensionPoints
   {
      public static class Views
      {
         public static class Home
         {
            public const string Inventory = "Views.Home.Inventory";

            public static class Customization
            {
               public const string MULTI_VC_AWARE = "MULTI_VC_AWARE";
            }
         }
      }

      public static class Menus
      {
         public static class Main
         {
            public const string Inventory = "Menus.Main.Inventory";
         }
      }
   }

   /// <summary>The host application as a plug-in sees it.</summary>
   public class VIApp
   {
      private readonly List<ServerInfo> _servers = new List<ServerInfo>();
      private readonly List<KeyValuePair<string, Extension>> _extensions = new List<KeyValuePair<string, Extension>>();

      public event ServerAddRemoveHandler ServerAddRemoveEvent;

      /// <summary>Raised when a plug-in adds an extension (the host shows it).</summary>
      public event Action<string, Extension> ExtensionAdded;

      public IEnumerable<ServerInfo> ServerList
      {
         get { lock (_servers) { return new List<ServerInfo>(_servers); } }
      }

      public IList<KeyValuePair<string, Extension>> Extensions
      {
         get { return _extensions.AsReadOnly(); }
      }

      public Extension NewExtension() { return new Extension(); }

      public void AddExtension(string extensionPoint, Extension extension)
      {
         _extensions.Add(new KeyValuePair<string, Extension>(extensionPoint, extension));
         Action<string, Extension> h = ExtensionAdded;
         if (h != null)
         {
            h(extensionPoint, extension);
         }
      }

      /// <summary>The host logged in to (added) or out of (removed) servers.</summary>
      public void AddServers(bool added, params ServerInfo[] servers)
      {
         lock (_servers)
         {
            foreach (ServerInfo s in servers)
            {
               if (added)
               {
                  _servers.Add(s);
               }
               else
               {
                  _servers.RemoveAll(x => string.Equals(x.ServiceUrl, s.ServiceUrl, StringComparison.OrdinalIgnoreCase));
               }
            }
         }
         ServerAddRemoveHandler h = ServerAddRemoveEvent;
         if (h != null)
         {
            h(new ServerChange(added, servers));
         }
      }

      private class ServerChange : ServerEventArgs
      {
         public ServerChange(bool added, ServerInfo[] servers)
         {
            Added = added;
            ServerList = new List<ServerInfo>(servers);
         }

         public bool Added { get; private set; }
         public List<ServerInfo> ServerList { get; private set; }
      }
   }
}
