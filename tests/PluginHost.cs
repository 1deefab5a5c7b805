using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using EvteTo.VIClient.Plugins2;
using ManagementServersStub;
using pellaZa;
using VmomiSupport;
using VpxClient.Common;
using Xunit;

namespace Tests
{
   /// <summary>
   /// The host client's part for the plug-in's tests, as example/Host does it: one WinForms UI thread
   /// with the host's main window for the whole run, the servers, a VIApp listing the host client's
   /// server, its main menu in the window's menu strip, and the plug-in loaded on the UI thread with the
   /// plug-ins installed under plugins/.
   /// </summary>
   internal sealed class PluginHost : IDisposable
   {
      private static ClientApp sWindow;
      private static MenuStrip sMenu;
      private static WindowsFormsSynchronizationContext sContext;
      private static Exception sError;

      public readonly ManagementServers Servers;
      public readonly VIApp App = new VIApp();
      private List<Plugin> _plugins;

      public PluginHost(XElement data = null)
      {
         StartUiThread();
         sError = null;
         ServiceManager.SyncContext = sContext;
         Servers = ManagementServers.Start(data ?? XElement.Load(ManagementServers.DefaultDataFile));
         Servers.LogIn();
         App.AddServers(true, new ServerInfo(Servers.VcUrl));
         App.ExtensionAdded += (point, ext) => { if (point == ExtensionPoints.Menus.Main.Inventory) sMenu.Items.Add((ToolStripItem)ext.Content); };
         Run(() =>
         {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins");
            _plugins = new List<Plugin> { new torveTiaPlugin() };
            _plugins.AddRange(Directory.GetFiles(folder, "*.dll", SearchOption.AllDirectories).SelectMany(f => Assembly.LoadFrom(f).GetTypes())
               .Where(t => typeof(Plugin).IsAssignableFrom(t) && !t.IsAbstract).Select(t => (Plugin)Activator.CreateInstance(t)));
            _plugins.ForEach(p => p.Load(App));
         });
         Until(() => App.Extensions.Count == 2);
      }

      public ClientApp Window { get { return sWindow; } }

      private static void StartUiThread()
      {
         if (sWindow != null) return;
         using (ManualResetEventSlim shown = new ManualResetEventSlim())
         {
            Thread ui = new Thread(() =>
            {
               Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
               Application.ThreadException += (s, e) => sError = sError ?? e.Exception;
               sContext = new WindowsFormsSynchronizationContext();
               SynchronizationContext.SetSynchronizationContext(sContext);
               ClientApp window = new ClientApp { Width = 1024, Height = 720 };
               window.Shown += (s, e) => shown.Set();
               sMenu = new MenuStrip();
               window.Controls.Add(sMenu);
               window.MainMenuStrip = sMenu;
               sWindow = Globals.TheApp = window;
               Application.Run(window);
            }) { IsBackground = true, Name = "UI" };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            shown.Wait();
         }
      }

      public T Get<T>(Func<T> f)
      {
         return (T)sWindow.Invoke(f);
      }

      public void Run(Action a)
      {
         sWindow.Invoke(a);
      }

      /// <summary>Waits, letting the UI thread work, until the condition (checked on it) holds.</summary>
      public void Until(Func<bool> condition, int ms = 15000)
      {
         DateTime end = DateTime.UtcNow.AddMilliseconds(ms);
         while (!Get(condition))
         {
            Assert.True(DateTime.UtcNow < end, "timed out");
            Thread.Sleep(50);
         }
      }

      /// <summary>Opens the plug-in's home-view icon as the host does and shows its content in the main window.</summary>
      public Control OpenHomeView()
      {
         Extension ext = App.Extensions.Single(e => e.Key == ExtensionPoints.Views.Home.Inventory).Value;
         return Get(() =>
         {
            ext.Activate();
            Control view = (Control)ext.Content;
            view.Dock = DockStyle.Fill;
            sWindow.Controls.Add(view);
            sWindow.MainView.ActiveView = view;
            return view;
         });
      }

      /// <summary>Answers the message box shown with the button of that name and returns its text.</summary>
      public string Box(string answer)
      {
         Form box = null;
         Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null);
         return Get(() =>
         {
            Type t = box.GetType();
            ((Button[])t.GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box)).First(b => b != null && b.Text.Replace("&", "") == answer).PerformClick();
            return (string)t.GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
         });
      }

      /// <summary>The controls of a type inside a control, depth first.</summary>
      public static IEnumerable<T> All<T>(Control root) where T : Control
      {
         foreach (Control c in root.Controls)
         {
            if (c is T) yield return (T)c;
            foreach (T t in All<T>(c)) yield return t;
         }
      }

      public void Dispose()
      {
         Run(() =>
         {
            foreach (Control c in sWindow.Controls.Cast<Control>().Where(c => c != sMenu).ToList()) sWindow.Controls.Remove(c);
            sMenu.Items.Clear();
            _plugins.ForEach(p => p.Unload());
         });
         Servers.Dispose();
         ServiceManager.SyncContext = null;
         Assert.Null(sError);
      }
   }
}
