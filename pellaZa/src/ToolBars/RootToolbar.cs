#region using statements

using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using EvteTo.CustomControls;
using VpxClientCommon.Toolbars;
using VirtualInfrastructure;
using pellaZa;
using pellaZa.Common;
using torveTia;
#endregion

namespace pellaZa.ToolBars
{
    /// <summary>
    /// Class that displays toolbar buttons for the root 
    /// node of an inventory tree. This can used to add a 
    /// a host to a specified folder
    /// This class is based upon the ToolbarBase to show buttons that are
    /// specifically targetted for adding host to a Folder node.
    /// 
    /// <see cref="ToolbarBase"/>
    /// </summary>
    public class RootToolbar : ToolbarBase
    {
        #region Constants

        private const string ID_ADDHOST = "addHost";
        private const string ID_EXPORTVM = "ExportVM";
        
       
        #endregion
        #region Buttons
        private ButtonEx mButtonAddHost;
        #endregion

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// RootNode public properties getter to change the state
        /// of toolbars assoicated with it.
        /// </summary>
        private RootNode mSelectedRootNode;
        public RootNode SelectedRoot
        {
            get { return mSelectedRootNode; }
            set
            {
                // Repeated, null or unmanaged selections are ignored, which keeps a single service
                // listener per selected root.
                if (value == mSelectedRootNode || value == null || value.ManagedObject == null)
                    return;
                if (mSelectedRootNode != null)
                    mSelectedRootNode.Owner.Service.ConnectionStatusChangedListener -= new NotifyHandler<ServiceDetails>(OnRootNodeStatusUpdated);

                mSelectedRootNode = value;
                // Buttons are set from the current connection state before the listener is
                // attached, because no event may fire for a service that is already connected.
                SetButtonsState(mSelectedRootNode.Owner.Service.IsConnected);
                mSelectedRootNode.Owner.Service.ConnectionStatusChangedListener += new NotifyHandler<ServiceDetails>(OnRootNodeStatusUpdated);
            }
               
            
        }

        public RootToolbar()
        {
            InitializeComponent();

            mButtonAddHost = this.AddButton( ID_ADDHOST,
                               PluginResource.RootToolbar_Tooltip_AddHost, 
                               PluginResource.RootToolbar_Tooltip_AddHost, 
                               PluginResource.btn_addHost );
        }

        #region User Interface updation methods
        /// <summary>
        /// Listen for any changes in the state of the service
        /// i.e connected/disconnected then invoke routine to change the state of buttons enable/disable
        /// accordingly.
        /// </summary>
        /// <param name="server"></param>
        private void OnRootNodeStatusUpdated(torveTia.ServiceDetails server)
        {
            // Status events that arrive before the service has loaded an inventory root are
            // ignored.
            if( ( server == null ) || ( server.Inventory == null ) || ( server.Inventory.Root == null) ||
                ( (ManagedObject)server.Inventory.Root.ManagedObject == null ) )
            return;
            // Connection events can be raised off the UI thread, so the button update is
            // marshalled to the control's thread.
            this.BeginInvoke((MethodInvoker) delegate() { SetButtonsState(server.IsConnected); });
        }

        /// <summary>
        /// Set the overall state of the buttons based upon
        /// connected state of the client.
        /// </summary>
        private void SetButtonsState(bool isConnected)
        {                                
                if( isConnected )
                    mButtonAddHost.Enabled = true;
                else
                    mButtonAddHost.Enabled = false;
        }
        #endregion
        #region Toolbar Buttons Click handler
        public override void OnButtonClicked(EvteTo.CustomControls.ButtonEx button)
        {
            base.OnButtonClicked (button);
            switch (button.ID)
            {
                case ID_ADDHOST:
                    {
                        UiCommands.Root.AddHost(mSelectedRootNode);
                        break;
                    }
                // No export button is added on this toolbar, so this case only matters if a button
                // with this ID comes from elsewhere.
                case ID_EXPORTVM:
                    {
                        UiCommands.Root.Convert(mSelectedRootNode);
                        break;
                    }
            }
        }

        #endregion

        #region Standard dispose and InitializeComponent()
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            if (disposing && mSelectedRootNode != null)
                mSelectedRootNode.Owner.Service.ConnectionStatusChangedListener -= new NotifyHandler<ServiceDetails>(OnRootNodeStatusUpdated);
            base.Dispose (disposing);
        }

        /// <summary>
        /// Standard init UI routine.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RootToolbar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RootToolbar";
            this.Size = new System.Drawing.Size(8, 32);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
