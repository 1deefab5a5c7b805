// The host client's part, and no more: a main window with the home view and main menu that the
// plug-in adds, a VIApp listing one management server (the in-process stand-ins of stubs/Servers),
// and the plug-in loaded on the UI thread, with the plug-ins installed under plugins/ beside the program
// (stubs/ConverterPlugin). Activating the plug-in's home icon shows its content.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvteTo.VIClient.Plugins2;
using ManagementServersStub;
using pellaZa;
using VmomiSupport;
using VpxClient.Common;

namespace PluginHost
{
   internal class HostWindow : ClientApp
   {
      private readonly MenuStrip _menu = new MenuStrip();
      private readonly ListView _home = new ListView();
      private readonly Panel _content = new Panel();
      private readonly ImageList _images = new ImageList { ImageSize = new System.Drawing.Size(32, 32) };

      public HostWindow(VIApp app)
      {
         Text = "Plug-in host";
         Width = 1024;
         Height = 720;
         _home.Dock = DockStyle.Top;
         _home.Height = 80;
         _home.LargeImageList = _images;
         _home.ItemActivate += (s, e) => Activate((Extension)_home.SelectedItems[0].Tag);
         _content.Dock = DockStyle.Fill;
         Controls.Add(_content);
         Controls.Add(_home);
         Controls.Add(_menu);
         MainMenuStrip = _menu;
         app.ExtensionAdded += (point, ext) => BeginInvoke((Action)(() => Show(point, ext)));
      }

      private void Show(string point, Extension ext)
      {
         if (point == ExtensionPoints.Views.Home.Inventory)
         {
            if (ext.Image != null) _images.Images.Add(ext.Image);
            _home.Items.Add(new ListViewItem(ext.Name, _images.Images.Count - 1) { Tag = ext });
         }
         else if (point == ExtensionPoints.Menus.Main.Inventory)
         {
            _menu.Items.Add((ToolStripItem)ext.Content);
         }
      }

      /// <summary>Opens a home-view extension: the plug-in supplies its content on activation.</summary>
      public void Activate(Extension ext)
      {
         ext.Activate();
         Control view = (Control)ext.Content;
         if (!_content.Controls.Contains(view))
         {
            _content.Controls.Clear();
            view.Dock = DockStyle.Fill;
            _content.Controls.Add(view);
         }
         MainView.ActiveView = view;
      }
   }

   internal static class Program
   {
      /// <summary>The installed plug-ins, as the host client loads them: each plug-in class of each assembly under plugins/.</summary>
      private static IEnumerable<Plugin> InstalledPlugins()
      {
         string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins");
         return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.dll", SearchOption.AllDirectories)
            .SelectMany(f => Assembly.LoadFrom(f).GetTypes()).Where(t => typeof(Plugin).IsAssignableFrom(t) && !t.IsAbstract)
            .Select(t => (Plugin)Activator.CreateInstance(t)).ToList() : new List<Plugin>();
      }

      [STAThread]
      private static void Main(string[] args)
      {
         Application.EnableVisualStyles();
         WindowsFormsSynchronizationContext ui = new WindowsFormsSynchronizationContext();
         SynchronizationContext.SetSynchronizationContext(ui);
         ServiceManager.SyncContext = ui;

         using (ManagementServers servers = ManagementServers.Start(args.Length > 0 ? args[0] : null))
         {
            servers.LogIn();
            VIApp app = new VIApp();
            app.AddServers(true, new ServerInfo(servers.VcUrl));
            HostWindow window = new HostWindow(app);
            Globals.TheApp = window;
            List<Plugin> plugins = new List<Plugin> { new torveTiaPlugin() };
            plugins.AddRange(InstalledPlugins());
            plugins.ForEach(p => p.Load(app));
            Application.Run(window);
            plugins.ForEach(p => p.Unload());
         }
      }
   }
}
