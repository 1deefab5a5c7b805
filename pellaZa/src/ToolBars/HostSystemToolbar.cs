/*
 * Shows the New VM and console buttons for one selected host and keeps them enabled only while
 * both the host and its owning service are connected. Setting SelectedHost moves two handlers from
 * the old node to the new one: a listener on the host's runtime connection state and a
 * connection-status handler on the service. It then recomputes the buttons. Both handlers lead to
 * SetButtonsState, which reads HostConnected. Clicks are routed by button ID to the host commands
 * in UiCommands, and Dispose detaches both handlers from the current node.
 */
#region using statements

using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using EvteTo.CustomControls;
using VpxClientCommon.Toolbars;
using VirtualInfrastructure;
using pellaZa;
using pellaZa.Common;
using torveTia;
using static Vmomi.Core.PropertyCollector;
using Vmomi;

using IBinding = System.IDisposable;
#endregion

namespace pellaZa.ToolBars
{
   /// <summary>
   /// Class that displays toolbar buttons for a Host
   /// System. It overrides the base class and adds support for
   /// buttons to create a new virtual machine on the Host
   /// and to open its console.
   /// <see cref="ToolbarBase"/>
   /// </summary>
   public class HostSystemToolbar : ToolbarBase
   {
      #region Constants

      /// <summary>
      /// These IDs are passed to AddButton and compared again in OnButtonClicked, so a button's
      /// registered ID and its case label must stay identical.
      /// </summary>
      private const string ID_OPENCONSOLE = "OpenConsole";
      private const string ID_EXPORTVM = "ExportVM";
      private const string ID_NEWVM = "NewVM";

      #endregion

      #region Buttons

      private ButtonEx mButtonOpenConsole;
      private ButtonEx mButtonNewVM;
      #endregion

      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Node whose listeners are currently attached; null until the first valid assignment to
      /// SelectedHost.
      /// </summary>
      private torveTia.HostSystemNode mSelectedHostNode;
      public torveTia.HostSystemNode SelectedHost
      {
         get { return mSelectedHostNode; }
         set
         {
            // A repeated, null or unbound node is ignored, so the previous subscriptions stay
            // active and the buttons keep their current state.
            if( value == mSelectedHostNode || value == null || value.ManagedObject == null )
               return;
            // Handlers are detached from the old node first so its later updates cannot refresh
            // the buttons for the new selection. Removal with a new delegate works because
            // delegate equality compares target and method.
            if( mSelectedHostNode != null)
            {mSelectedHostNode.UnsubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnHostNodeStatusUpdated);
                mSelectedHostNode.Owner.Service.ConnectionStatusChangedListener -= new NotifyHandler<ServiceDetails>(OnRootNodeStatusUpdated); }
            mSelectedHostNode = value;
            mSelectedHostNode.SubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnHostNodeStatusUpdated);
            mSelectedHostNode.Owner.Service.ConnectionStatusChangedListener += new NotifyHandler<ServiceDetails>(OnRootNodeStatusUpdated); 
            // Buttons are set at once, since the listeners only fire on later changes.
            SetButtonsState();
         }                            
      }
      
      public HostSystemToolbar()
      {
         InitializeComponent();

         mButtonNewVM = this.AddButton( ID_NEWVM,
                               PluginResource.HostSummary_NewVM_Command_Title, 
                               PluginResource.HostSummary_NewVM_Command_Title, 
                             PluginResource.New_VM );
         
         mButtonOpenConsole = this.AddButton( ID_OPENCONSOLE,
                                    PluginResource.HostToolbar_Tooltip_OpenConsole, 
                                    PluginResource.HostToolbar_Tooltip_OpenConsole, 
                                    PluginResource.btn_open_console);
         // The console button is created hidden, but SetButtonsState still updates its Enabled
         // flag.
         mButtonOpenConsole.Visible = false;
      }
      private void OnHostNodeStatusUpdated(XhmObjectUpdateArray updates)
      {
         foreach( XhmObjectUpdate update in updates )
         {
            // Only modify updates for host nodes trigger a refresh; other node types and update
            // kinds are ignored.
            if( update.Node is HostSystemNode )
            {
                Vmomi.Core.PropertyCollector.ObjectUpdate.Kind updateKind = update.Kind_;
                switch( updateKind )
                {
                    case Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.modify:
                        SetButtonsState();
                        break;
                }
            }
         }
      }
      private void OnRootNodeStatusUpdated(torveTia.ServiceDetails server)
      {
         SetButtonsState();
      }
      private bool HostConnected
      {
          get
          {
              // All three conditions must hold. For example, a connected host whose service has
              // dropped gives false, and both buttons are disabled.
              return (
                     (mSelectedHostNode != null) &&
                     (mSelectedHostNode.ConnectionState == Vmomi.HostSystem.ConnectionState.connected) &&
                     (mSelectedHostNode.Owner.Service.IsConnected));
          }
      }
      private void SetButtonsState()
      {
          if (HostConnected)
          {
              // Setting OpenConsole button here.
              if (mSelectedHostNode.IsOpenConsoleEnabled)
                  mButtonOpenConsole.Enabled = true;
              else
                  mButtonOpenConsole.Enabled = false;

              mButtonNewVM.Enabled = true;
          }
          else
          {
              mButtonOpenConsole.Enabled = false;
              mButtonNewVM.Enabled = false;
          }
      }  

      #region Toolbar Buttons Click handler
      public override void OnButtonClicked(EvteTo.CustomControls.ButtonEx button)
      {
         base.OnButtonClicked (button);
         switch (button.ID)
         {
            case ID_OPENCONSOLE:
               {
                  // Commands receive the current node, which stays null if SelectedHost was never
                  // given a valid node.
                  UiCommands.Host.OpenConsole(mSelectedHostNode);
                  break;
               }
             case ID_EXPORTVM:
               {
                   UiCommands.Host.Convert(mSelectedHostNode);
                   break;
               }
             case ID_NEWVM:
               {
                   UiCommands.Host.CreateVM(mSelectedHostNode);
                   break;
               }
         }
      }

      #endregion

      #region Standard dispose and InitializeComponent()
      /// <summary>
      /// Handlers are detached before base disposal so the node stops holding delegates into this
      /// disposed control.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && mSelectedHostNode != null)
         {
            mSelectedHostNode.UnsubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnHostNodeStatusUpdated);
            mSelectedHostNode.Owner.Service.ConnectionStatusChangedListener -= new NotifyHandler<ServiceDetails>(OnRootNodeStatusUpdated);
            mSelectedHostNode = null;
         }
         if (disposing && (components != null))
            components.Dispose();
         base.Dispose (disposing);
      }

      private void InitializeComponent()
      {
         this.SuspendLayout();
         // 
         // HostSystemToolbar
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Name = "HostSystemToolbar";
         this.Size = new System.Drawing.Size(8, 32);
         this.ResumeLayout(false);
      }
      #endregion
   }
}
