/*
 * Hosts one remote console control per selected host or VM node and swaps the visible one when the
 * selection changes. Consoles are created, connected and mapped on a node's first selection,
 * reused on later selections, and dropped from the map when the node is removed. While visible,
 * the view listens to the connection state of the relevant host, which is the node itself or a
 * VM's parent host. On each change it re-evaluates whether the current console may be used,
 * showing a banner when the host's terminal service is stopped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.Vim.Ui.Framework;
using VpxClientCommon;
using pellaZa.Common.Controls;
using pellaZa.RemoteConsole;
using torveTia;
using Dorsalix;
using VmomiSupport.MetaTypes.Dorsalix;
using VmomiSupport;

namespace pellaZa.PropViews
{
   public class RemoteConsoleView : VpxClientCommon.ViewData
   {
      private Banner mBanner;
      InventoryTreeNode mNode ;
      /// <summary>
      /// The host whose connection state is watched: the selected host itself, or the parent host
      /// of a selected VM.
      /// </summary>
      private HostSystemNode associatedHost = null;
   
      private RemoteConsoleControl mCurrentConsole;
      /// <summary>
      /// Keyed by node; an entry is added on first selection and removed when the node reports
      /// removal.
      /// </summary>
      private Dictionary<InventoryTreeNode, RemoteConsoleControl> mNodeMap;
      private System.ComponentModel.IContainer components;


      public InventoryTreeNode SelectedNode
      {
         get
         {
            return mNode;
         }
         // Moves the host listener from the old host to the new one, then shows or creates the
         // console for the new node.
         set
         {
            //when the selected node is changed, update the console.
            InventoryTreeNode newNode = value;
            HostSystemNode newHost;
            if(newNode is VirtualMachineNode)
            {
               newHost = (newNode.ParentNode as HostSystemNode);
            }
            else
            {
               newHost = newNode as HostSystemNode;
            }

            // Only unsubscribes while visible, because OnVisibleChanged already unsubscribed when
            // the view was hidden.
            if(associatedHost != null && associatedHost != newHost && this.Visible)
            {
               associatedHost
                  .UnsubscribePropertyListener(
                      VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState,
                      this.OnHostStatusChanged);
            }

            // Computed before associatedHost is overwritten; selecting another VM on the same host
            // keeps the existing subscription.
            bool hostChanged = associatedHost != newHost;
            mNode = newNode;
            associatedHost = newHost;

            // Subscribes the new host only when it differs from the previous one.
            if(this.Visible && hostChanged)
            {
               associatedHost
                  .SubscribePropertyListener(
                      VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState,
                      this.OnHostStatusChanged);
            }

            OnNodeSelected();
        }
      }
      #region Constructor
      public RemoteConsoleView()
      {
         InitializeComponent();
         this.mNodeMap = new Dictionary<InventoryTreeNode, RemoteConsoleControl>();
      }
      #endregion      

      #region Private Methods
      private void InitConsole()
      {
         RemoteConsoleControl consoleCtrl = new RemoteConsoleControl();
         // The control must be in the map before SwitchConsole, which looks it up by mNode.
         mNodeMap[mNode] = consoleCtrl;

         consoleCtrl.Location = new System.Drawing.Point(0, 0);
         consoleCtrl.Name =   "remoteConsoleControl";
         consoleCtrl.Dock = DockStyle.Fill;

      }
      private void SwitchConsole()
      {
         RemoteConsoleControl consoleCtrl = mNodeMap[mNode];
         // Runs even when the console is already shown, since host or node state may have changed
         // since the last selection.
         CheckOpenConsoleEnable(consoleCtrl);
         
         if(consoleCtrl == mCurrentConsole)
         {
            return;
         }
      

         if(mCurrentConsole != null)
         {
            // Only one console control sits in Controls at a time; removed ones stay alive in
            // mNodeMap.
            this.Controls.Remove(mCurrentConsole);
         }

         mCurrentConsole = consoleCtrl;

         this.Controls.Add(consoleCtrl);
      }

      private void OnNodeSelected()
      {
         if(mNodeMap.ContainsKey(mNode))
         {
            SwitchConsole();
            return;
         }

         // Listeners are attached only on a node's first selection, since an already mapped node
         // returns above.
         mNode.NodeRemovalListeners += OnNodeRemoved;
         mNode.SubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Config.Name, OnNodeChanged);

         InitConsole();

         SwitchConsole();
         string hostname = null;
         if(mNode is HostSystemNode)
         {
            hostname = mNode.Name;
            associatedHost = mNode as HostSystemNode;
         }
         else if(mNode is VirtualMachineNode)
         {
            hostname = mNode.ParentNode.Name;
            associatedHost = mNode.ParentNode as HostSystemNode;
         }

         // For a VM this connects through its parent host's name and passes the VM; for a host the
         // VM argument is null.
         mNodeMap[mNode].Connect(hostname, mNode as VirtualMachineNode, null, null);
      }

      private void OnNodeRemoved(object sender)
      {
         // The next selection of this node builds and connects a fresh console.
         mNodeMap.Remove(sender as InventoryTreeNode);

      }

      private void OnNodeChanged(XhmObjectUpdateArray updates)
      {
         foreach(XhmObjectUpdate update in updates)
         {
            if(this.mNodeMap.ContainsKey(update.Node))
            {
               if(update.Kind_ == Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.modify)
               {
                  MethodInvoker invoker = new MethodInvoker(
                        delegate()
                        {
                           //VmName only gets set if a different vm has been connected to
                           this.mNodeMap[update.Node].VmName = update.Node.Name;
                        }
                     );

                  // Invoke runs the delegate on the thread that owns the control's handle, where
                  // the console's properties can be set.
                  this.Invoke(invoker);
               }
            }

         }
      }

      /// <summary>
      /// Reacts only to modify updates whose change set includes the host's connection state; other
      /// updates are ignored.
      /// </summary>
      private void OnHostStatusChanged(XhmObjectUpdateArray updates)
      {
         foreach(XhmObjectUpdate update in updates)
         {
            Vmomi.Core.PropertyCollector.ObjectUpdate.Kind kind = update.Kind_;
            
            if(kind == Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.modify)
            {
               foreach (Vmomi.Core.PropertyCollector.Change c in update.ChangeSet)
               {
                  if(c.Name == VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState)
                  {
                     MethodInvoker invoker = new MethodInvoker(
                        delegate()
                        {
                           CheckOpenConsoleEnable(mCurrentConsole);
                        }
                     );
                     this.Invoke(invoker);
                     //We only care about host state, so knowing at least one change was done
                     //is enough.
                     break;
                  }
               }
            }
               
         }
      }

      /// <summary>
      /// Checks run in order and stop at the first failure: disconnected host (console also
      /// disconnected), open console disabled on the node, then terminal service stopped (warning
      /// banner shown); only if all pass is the console enabled.
      /// </summary>
      private void CheckOpenConsoleEnable(RemoteConsoleControl consoleCtrl)
      {
         if(associatedHost.ConnectionState != Vmomi.HostSystem.ConnectionState.connected)
         {
            consoleCtrl.Disconnect();
            consoleCtrl.Enabled = false;
            mBanner.Visible = false;
            return;
         }
         else if(this.mNode is VirtualMachineNode)
         {
            if(!(this.mNode as VirtualMachineNode).IsOpenConsoleEnabled)
            {
               consoleCtrl.Enabled = false;
               this.mBanner.Visible = false;
               return;
            }
         }
         else if(this.mNode is HostSystemNode)
         {
            if(! (this.mNode as HostSystemNode).IsOpenConsoleEnabled)
            {
               consoleCtrl.Enabled = false;
               mBanner.Visible = false;
               return;
            }
         }

         if(associatedHost.TsState == Dorsalix.HostSystem.TermServiceState.Stopped)
         {
            consoleCtrl.Enabled = false;
            string msg = string.Format(PluginResource.OpenConsole_TSNotRunning_Warning, associatedHost.Name);
            mBanner.SetMsg(msg, true, true);
            mBanner.Visible = true;
            return;
         }

         mBanner.Visible = false;
         consoleCtrl.Enabled = true;

      }

      /// <summary>
      /// Ties the host subscription to visibility, so a hidden view receives no host updates, and
      /// rechecks the console on becoming visible.
      /// </summary>
      protected override void OnVisibleChanged(EventArgs e)
      {
         base.OnVisibleChanged(e);
         if(this.mNode != null)
         {
            if(this.Visible)
            {
               this.associatedHost.
                  SubscribePropertyListener(
                     VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnHostStatusChanged);

               CheckOpenConsoleEnable(mCurrentConsole);
            }
            else
            {
               this.associatedHost.
                  UnsubscribePropertyListener(
                     VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnHostStatusChanged);
            }  
         }
         
      }

      #endregion

      #region GUI Controls stuff
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed;
      /// otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
          if (disposing && components != null) components.Dispose();
          base.Dispose(disposing);
      }

      /// <summary>
      /// The banner starts visible and is set correctly by the first CheckOpenConsoleEnable call.
      /// </summary>
      private void InitializeComponent()
      {
          this.SuspendLayout();

          Point loc = new Point(6, 5);
          this.mBanner = new Banner(true);
          this.mBanner.Location = loc;
          this.mBanner.Size = new Size(this.Size.Width - 6, 0);
          this.mBanner.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
          this.mBanner.Size = new Size(this.Size.Width - 6, loc.Y + 30);
          this.mBanner.Visible = true;

          this.Controls.Add(this.mBanner);

          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          
          this.Name = "RemoteConsoleView";
          this.ResumeLayout(false);

      }


      #endregion


   }
}
