using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VirtualInfrastructure;
using EvteTo.VIClient.Plugins2;
using torveTia;

namespace pellaZa
{
   #region xhyper plug-in

   /// <summary>
   /// Encapsulates the Virtual Infrastructure Client plugin functionality.
   /// </summary>
   public class torveTiaPlugin : Plugin
   {
#region Private Methods

      private VIApp _viApp = null;

      private void HyperVPlugin_Activated(Extension sender)
      {
         // Content is created on first activation only and reused afterwards.
         if (sender.Content == null)
         {
            sender.Content = new InventoryView();
         }

         PluginMainMenus mainMenus = PluginMainMenus.Instance;
         
         // The menu starts disabled in AddMenuExtension and becomes usable only once the home view
         // extension is activated.
         mainMenus.contextMenuPluginMainMenu.Enabled = true;

         mainMenus.IsExtensionActive = true;
      }

#endregion

#region Public Methods

      /// <summary>
      /// This method is called when the Virtual Infrastructure Client Plugin framework loads this plugin.
      /// </summary>
      /// <param name="viApp">The VIApp registers extension points with the plugin framework.</param>
      public void Load(VIApp viApp)
      {
         Logger.Log.Trace("Load for xhyper management Plug-in...");

         _viApp = viApp;

         // The listener is attached after Init; home and menu entries are added only when the
         // management service reports it is initialized.
         ServerConnectionManager.Instance.Init(
            viApp, VpxClient.Common.Globals.TheSSLValidator);

         ServerConnectionManager.Instance.InitializedListener +=
            new SimpleDelegate(OnFirstXhmServiceInitialized);
      }

      private void OnFirstXhmServiceInitialized()
      {
         torveTia.Logger.Log.Trace("HyperV Management Service has been found. Adding plug-in icons...");

         AddIntoHomeView();

         AddMenuExtension();
      }

      public void Unload()
      {
         // A new delegate over the same method and target compares equal, so this removes the one
         // added in Load.
         ServerConnectionManager.Instance.InitializedListener -=
            new SimpleDelegate(OnFirstXhmServiceInitialized);

         ServerConnectionManager.Instance.Shutdown();
      }

      /// <summary>
      /// Adds a new extension point to the Home Inventory view.
      /// </summary>
      private void AddIntoHomeView()
      {
         Extension ext = _viApp.NewExtension();
         ext.Name = PluginResource.ExtensionName;
         ext.Image = PluginResource.IconNav32;
         ext.SmallImage = PluginResource.IconNav16;

         List<KeyValuePair<string, object>> customizations = new List<KeyValuePair<string, object>>();

         // Must indicate that extension point is vCenter-aware, otherwise extension point will be disabled
         // if a user logs into one or more virtual Center servers that do not have management-service installed.
         customizations.Add(new KeyValuePair<string, object>(ExtensionPoints.Views.Home.Customization.MULTI_VC_AWARE, true));

         ext.Customizations = customizations;

         // We need to supply some content here or else the extension won't show up. If we don't supply content, then we should
         // subscribe to the extension point's Activated property, create our inventory view, and assign it to the content
         // property at that point.
         ext.Content = null;
         ext.Activated += new ExtensionEvent(HyperVPlugin_Activated);
         _viApp.AddExtension(ExtensionPoints.Views.Home.Inventory, ext);
      }

      /// <summary>
      /// Adds a new extension point to the main menu and the popup menus.
      /// </summary>
      private void AddMenuExtension()
      {
         Extension ext = _viApp.NewExtension();
         ext.Name = PluginResource.ExtensionName;

         PluginMainMenus xhmMainMenus = PluginMainMenus.Instance;
         
         Logger.Log.Trace("Menu/Inventory: begin to add menu items!");
         // Disabled until the home view extension is activated.
         xhmMainMenus.contextMenuPluginMainMenu.Enabled = false;

         ext.Content = xhmMainMenus.contextMenuPluginMainMenu;
         
         _viApp.AddExtension(ExtensionPoints.Menus.Main.Inventory, ext);
         
         Logger.Log.Trace("Menu/Inventory: have added menu items!");
      }

#endregion
   }
   
   #endregion
}
