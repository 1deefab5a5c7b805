/*
 * Hosts a remote console for a host or virtual machine node and keeps the window's shape in step
 * with the connection. The constructor ties the window to a host node, subscribes to that host's
 * removal and connection-state notifications, and starts the connection with two callbacks.
 * Maximizing a connected console makes OnResize strip the border and open a FormFullScreen, whose
 * exit button restores the window. Closing the form or losing the host tears down the exit window,
 * the console and both subscriptions.
 */
using System;
using System.Windows.Forms;
using VmomiSupport;
using static Vmomi.Core.PropertyCollector;
using MetaTypes = VmomiSupport.MetaTypes;
using VirtualInfrastructure;
using torveTia;

namespace pellaZa.RemoteConsole
{
   public partial class FormRemoteConsole : Form
   {
      /// <summary>
      /// Set by GoFullScreen and cleared by OnExitFullScreen.
      /// </summary>
      private FormFullScreen mFrmFullScreen;
      /// <summary>
      /// The host whose removal or connection-state change closes this window; for a VM node it is
      /// the parent node.
      /// </summary>
      private HostSystemNode associatedHost;

      public FormRemoteConsole(InventoryTreeNode node)
      {
         InitializeComponent();
         ClientSize = remoteConsoleControl.ConsoleSize;

         string hostName = null;
         if (node is HostSystemNode)
         {
            hostName = node.Name;
            associatedHost = node as HostSystemNode;
         }
         else if (node is VirtualMachineNode)
         {
            // A virtual machine is reached through its parent node, which supplies both the host
            // name and the host to watch.
            hostName = node.ParentNode.Name;
            associatedHost = node.ParentNode as HostSystemNode;
         }

         associatedHost.NodeRemovalListeners += OnHostRemoved;
         associatedHost.SubscribePropertyListener(MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnHostDisconnected);
         // The VM argument is null when the node is a host, so the console then targets the host
         // itself.
         remoteConsoleControl.Connect(hostName, node as VirtualMachineNode, new RemoteConsoleControl.EventCallback(OnConnection), new RemoteConsoleControl.EventCallback(OnCanceled));
      }

      private bool OnConnection()
      {
         if (remoteConsoleControl.Connected)
         {
            return OnConnected();
         }
         return OnDisconnected();
      }

      private bool OnCanceled()
      {
         Close();
         return true;
      }

      private bool OnConnected()
      {
         if (remoteConsoleControl.VmName == null)
         {
            Text = String.Format(PluginResource.FormRemoteCosole_Host_Caption, remoteConsoleControl.Host);
         }
         else
         {
            Text = String.Format(PluginResource.FormRemoteCosole_VM_Caption, remoteConsoleControl.VmName, remoteConsoleControl.Host);
         }
         
         // Maximizing raises Resize, and OnResize then takes the window into borderless full
         // screen.
         if (remoteConsoleControl.FullScreen)
         {
            this.WindowState = FormWindowState.Maximized;
         }
         else
         {
            // Only a connected console may be resized or maximized; OnDisconnected turns both off
            // again.
            FormBorderStyle = FormBorderStyle.Sizable;
            ClientSize = remoteConsoleControl.ConsoleSize;
         }
         MaximizeBox = true;
         return true;
      }

      private bool OnDisconnected()
      {
         // Exit full screen
         if (mFrmFullScreen != null)
         {
            // Closing the exit window does not call back into OnExitFullScreen, so the window
            // state is reset here directly.
            mFrmFullScreen.Close();
         }
         WindowState = FormWindowState.Normal;
         FormBorderStyle = FormBorderStyle.FixedSingle;
         ClientSize = remoteConsoleControl.ConsoleSize;
         MaximizeBox = false;
         return true;
      }

      private void GoFullScreen()
      {
         FormBorderStyle = FormBorderStyle.None;

         // FormFullScreen is used to exit full screen
         mFrmFullScreen = new FormFullScreen(new RemoteConsoleControl.EventCallback(OnExitFullScreen));
         mFrmFullScreen.Show();
      }

      private bool OnExitFullScreen()
      {
         WindowState = FormWindowState.Normal;
         FormBorderStyle = FormBorderStyle.Sizable;
         ClientSize = remoteConsoleControl.ConsoleSize;
         // Returning true tells FormFullScreen to close itself; dropping the reference marks full
         // screen as left.
         mFrmFullScreen = null;
         return true;
      }


      private void OnResize(object sender, EventArgs e)
      {
         // The border test stops later Resize events, while already in full screen, from opening a
         // second exit window.
         if (WindowState == FormWindowState.Maximized && FormBorderStyle != FormBorderStyle.None)
         {
            GoFullScreen();
         }
      }
   
      private void OnFormClosing(object sender, FormClosingEventArgs e)
      {
         if (mFrmFullScreen != null)
         {
            mFrmFullScreen.Close();
         }
         remoteConsoleControl.Exit();
         associatedHost.NodeRemovalListeners -= OnHostRemoved;
         associatedHost.UnsubscribePropertyListener(MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnHostDisconnected);
      }

      private void OnHostDisconnected(XhmObjectUpdateArray updates)
      {
         foreach (XhmObjectUpdate update in updates)
         {
            // Only modify updates that name the connection-state property count; the new value is
            // not examined, so any change closes the console.
            if (update.Kind_ == ObjectUpdate.Kind.modify)
            {
               foreach (Change change in update.ChangeSet)
               {
                  if (change.Name == MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState)
                  {
                     OnHostDisconnectedOrRemoved();
                     break;
                  }
               }
            }
         }
      }
      private void OnHostRemoved(object sender)
      {
         OnHostDisconnectedOrRemoved();
      }
      private void OnHostDisconnectedOrRemoved()
      {
         remoteConsoleControl.Disconnect();
         associatedHost.NodeRemovalListeners -= OnHostRemoved;
         associatedHost.UnsubscribePropertyListener(MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnHostDisconnected);
         // Close raises FormClosing, which runs the exit and unsubscribe steps again.
         Close();
      }
   }
}
