/*
 * Shows power, device, export and console buttons for one selected virtual machine. It keeps their
 * states in line with the VM's power state, its parent host's connection state and the service
 * connection. Setting SelectedVmNode moves three subscriptions (VM power state, parent host
 * connection state, service status) from the old node to the new one and then calls
 * RefreshToolBar. Change notifications are queued to the UI thread with BeginInvoke and call
 * RefreshToolBar again. RefreshToolBar sets each button's state, fetches the VM config
 * asynchronously to decide the CD and floppy buttons, and marks the power button matching the
 * current state as Selected.
 */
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
using Vmomi;
using static Vmomi.Core.PropertyCollector;

using ButtonState = EvteTo.CustomControls.ButtonState;
#endregion
namespace pellaZa.ToolBars
{
    /// <summary>
    /// Class that displays toolbar buttons for a VM.
    /// It overrides the base class and adds support for
    /// buttons to power off, suspend or power on the Virtual machine,
    /// edit its floppy and CD devices, export it and open its console.
    /// <see cref="ToolbarBase"/>
    /// </summary>
    public class VirtualMachineToolbar : ToolbarBase
    {
        #region Constants

        /// <summary>
        /// IDs are shared by AddButton, the GetButton lookups in StickButton and UnstickButton, and
        /// the switch in OnButtonClicked, so each must match in all three places.
        /// </summary>
        private const string ID_SHUTDOWN_VM = "ShutDown";
        private const string ID_POWERON_VM = "PowerOn";
        private const string ID_SUSPEND_VM = "Suspend";
        private const string ID_RESTARTGUEST_VM = "RestartGuest";
        private const string ID_OPENCONSOLE_VM = "OpenConsole";
        private const string ID_FLOPPYCONNECTION_VM = "FloppyConnection";
        private const string ID_CDDEVICECONNECTION_VM = "CDDeviceConnection";
        private const string ID_EXPORTVM_VM = "ExportVM";
        #endregion
        #region Buttons
        private ButtonEx mButtonShutDown;
        private ButtonEx mButtonSuspend;
        private ButtonEx mButtonPowerOn;
        private ButtonEx mButtonOpenConsole;
        private ButtonEx mBtnFloppyDeviceConnection;
        private ButtonEx mBtnCDDeviceConnection;
        private ButtonEx mButtonExportVM;
        #endregion

        private System.ComponentModel.IContainer components;

        VirtualMachineNode mSelectedVmNode;
        public VirtualMachineNode SelectedVmNode
        {
            get { return mSelectedVmNode; }
            set
            {
                // A repeated, null or unbound node is ignored, leaving the current subscriptions
                // and button states untouched.
                if (value == mSelectedVmNode || value == null || value.ManagedObject == null)
                    return;
                if (mSelectedVmNode != null)
                {
                    mSelectedVmNode.UnsubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Runtime.PowerState, OnVmNodeStatusUpdated);
                    // The parent host's connection state is watched too, because RefreshToolBar
                    // disables every button unless that host is connected.
                    mSelectedVmNode.ParentNode.UnsubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnVmNodeStatusUpdated);
                    mSelectedVmNode.Owner.Service.ConnectionStatusChangedListener -= new NotifyHandler<ServiceDetails>(OnRootNodeStatusUpdated);
                }

                mSelectedVmNode = value;
                mSelectedVmNode.SubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Runtime.PowerState, OnVmNodeStatusUpdated);
                mSelectedVmNode.ParentNode.SubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnVmNodeStatusUpdated);
                mSelectedVmNode.Owner.Service.ConnectionStatusChangedListener += new NotifyHandler<ServiceDetails>(OnRootNodeStatusUpdated);

                // Buttons are refreshed at once, since the listeners only fire on later changes.
                RefreshToolBar();
            }
        }

        public VirtualMachineToolbar()
        {
            InitializeComponent();
            mButtonShutDown = this.AddButton( ID_SHUTDOWN_VM,
                                PluginResource.VMSummary_CommandPowerOff,
                                PluginResource.VMSummary_CommandPowerOff,
                                PluginResource.btn_poweroff );
            mButtonShutDown.GroupID = 1;
            mButtonSuspend = this.AddButton( ID_SUSPEND_VM,
                                PluginResource.VMSummary_CommandSuspend,
                                PluginResource.VMSummary_CommandSuspend,
                                PluginResource.btn_suspend );
            mButtonSuspend.GroupID = 2;
            mButtonPowerOn = this.AddButton( ID_POWERON_VM,
                                PluginResource.VMSummary_CommandPowerOn,
                                PluginResource.VMSummary_CommandPowerOn,
                                PluginResource.btn_poweron );
            mButtonPowerOn.GroupID = 3;

            // Separates the three power buttons from the device, export and console buttons.
            this.AddSeparator( );

            mBtnFloppyDeviceConnection = this.AddButton(ID_FLOPPYCONNECTION_VM,
                                    PluginResource.VmToolBar_FloppyConnection,
                                    PluginResource.VmToolbar_Tooltip_FloppyConnection,
                                    PluginResource.btn_floppy_drive_setting);

            mBtnCDDeviceConnection = this.AddButton(ID_CDDEVICECONNECTION_VM,
                                    PluginResource.VmToolBar_CDDeviceConnection,
                                    PluginResource.VmToolbar_Tooltip_CDDeviceConnection,
                                    PluginResource.btn_cd_drive_setting);

            mButtonExportVM = this.AddButton(ID_EXPORTVM_VM,
                                    PluginResource.VmSummary_ConvertCommand,
                                    PluginResource.VmSummary_ConvertCommand,
                                    PluginResource.btn_exportVM_vsphere);
            mButtonOpenConsole = this.AddButton( ID_OPENCONSOLE_VM,
                                    PluginResource.VmToolbar_Tooltip_OpenConsole, 
                                    PluginResource.VmToolbar_Tooltip_OpenConsole, 
                                    PluginResource.btn_open_console);
            // The console button is created hidden, but RefreshToolBar and the enable/disable
            // helpers still set its state.
            mButtonOpenConsole.Visible = false;
        }

        /// <summary>
        /// Marks the given button as selected regardless,
        /// of the operation that is initiated on the object
        /// </summary>
        /// <param name="buttonId"></param>
        private void StickButton(string buttonId)
        {
            // Selected overrides whatever state RefreshToolBar gave the button, including
            // Disabled.
            ChangeButtonState(buttonId, ButtonState.Selected);
        }

        /// <summary>
        /// Undo the operation above as and when,
        /// neccessary.
        /// </summary>
        /// <param name="buttonId"></param>
        private void UnstickButton(string buttonId)
        {
            ButtonEx button = GetButton(buttonId);
            // Only Selected reverts to Enabled, so a button that RefreshToolBar just disabled
            // stays disabled.
            if(button.State == ButtonState.Selected)
                button.State = ButtonState.Enabled;
        }

        /// <summary>
        /// Update the buttons according to the connection and
        /// power state of the selected VM
        /// </summary>
        private void RefreshToolBar()
        {
            // A disconnected service or a parent host that is not connected disables every button.
            // ParentNode must be a HostSystemNode for this cast.
            if (!mSelectedVmNode.Owner.Service.IsConnected ||
                ((HostSystemNode)mSelectedVmNode.ParentNode).ConnectionState != Vmomi.HostSystem.ConnectionState.connected)
            {
                DisableAllButtons();
            }
            else
            {
                // When powered on, all buttons start enabled and only the console button may be
                // turned off again. PowerOn is later marked Selected.
                if (mSelectedVmNode.PowerState == Vmomi.VirtualMachine.PowerState.poweredOn)
                {
                    EnableAllButtons();

                    // Disable open console if it is not enabled for this VM
                    if (!mSelectedVmNode.IsOpenConsoleEnabled)
                        mButtonOpenConsole.State = ButtonState.Disabled;
                }
                else
                {
                    // When the VM is not powered on, shutdown and suspend are disabled while
                    // power on and export are enabled.
                    mButtonShutDown.State = ButtonState.Disabled;
                    // Export stays available whenever the VM is not powered on.
                    mButtonExportVM.State = ButtonState.Enabled;
                    mButtonSuspend.State = ButtonState.Disabled;
                    mButtonPowerOn.State = ButtonState.Enabled;
                    // Disable open console if it is not enabled for this VM
                    if (!mSelectedVmNode.IsOpenConsoleEnabled)
                        mButtonOpenConsole.State = ButtonState.Disabled;
                    else
                        mButtonOpenConsole.State = ButtonState.Enabled;
                }
                // CD and floppy stay disabled until the config reply shows whether each device
                // exists.
                mBtnCDDeviceConnection.State = ButtonState.Disabled;
                mBtnFloppyDeviceConnection.State = ButtonState.Disabled;
                // The node is captured so the reply can be checked against the selection that is
                // current when it arrives.
                VirtualMachineNode currentVM = mSelectedVmNode;
                // The config is fetched asynchronously, and the delegate runs when the reply comes
                // back.
                mSelectedVmNode.ManagedObject.GetConfig(delegate(PropertyInvocation method)
                {
                    // Since the selected VM may have changed since this callback was constructed
                    if (currentVM == mSelectedVmNode)
                    {
                        bool isExistingCD, isExistingFloppy;
                        // A failed fetch leaves both device buttons disabled.
                        if (method.Error != null)
                        {   // in case the GetConfig failed, don't bother with the CD/Floppy buttons
                            isExistingCD = false;
                            isExistingFloppy = false;
                        }
                        else
                        {
                            var config = method.ReturnValue as Vmomi.Vm.ConfigInfo;
                            isExistingCD = Helper.IsDeviceExisting<Vmomi.Vm.Device.VirtualCdrom>(config);
                            isExistingFloppy = Helper.IsDeviceExisting<Vmomi.Vm.Device.VirtualFloppy>(config);
                        }
                        // Each device button is enabled only if its device type appears in the
                        // returned config.
                        mBtnCDDeviceConnection.State = isExistingCD ? ButtonState.Enabled : ButtonState.Disabled;
                        mBtnFloppyDeviceConnection.State = isExistingFloppy ? ButtonState.Enabled : ButtonState.Disabled;
                    }
                });
            }


            // Mark the button that matches the current power state
            // of the virtual machine.
            UnstickButton(ID_SHUTDOWN_VM);
            // All three power buttons are cleared first so that only the one matching the state
            // read below stays Selected.
            UnstickButton(ID_SUSPEND_VM);
            UnstickButton(ID_POWERON_VM);

            // Example: a connected, suspended VM has ShutDown and Suspend disabled and PowerOn
            // enabled. After this switch, Suspend shows Selected, and the other two keep those
            // states.
            switch (mSelectedVmNode.PowerState)
            {
                case Vmomi.VirtualMachine.PowerState.poweredOff:
                    StickButton(ID_SHUTDOWN_VM);
                    break;
                case Vmomi.VirtualMachine.PowerState.poweredOn:
                    StickButton(ID_POWERON_VM);
                    break;
                case Vmomi.VirtualMachine.PowerState.suspended:
                    StickButton(ID_SUSPEND_VM);
                    break;
                // Any other power state leaves no power button selected.
                default:
                    // while not connected back to host
                    break;
            }

        }
        /// <summary>
        /// Used when the service or the parent host is not connected.
        /// </summary>
        private void DisableAllButtons()
        {
            mButtonShutDown.State = ButtonState.Disabled;
            mButtonSuspend.State = ButtonState.Disabled;
            mButtonPowerOn.State = ButtonState.Disabled;
            mButtonOpenConsole.State = ButtonState.Disabled;
            mBtnFloppyDeviceConnection.State = ButtonState.Disabled;
            mBtnCDDeviceConnection.State = ButtonState.Disabled;
            mButtonExportVM.State = ButtonState.Disabled;
        }
        private void EnableAllButtons()
        {
            mButtonShutDown.State = ButtonState.Enabled;
            mButtonSuspend.State = ButtonState.Enabled;
            mButtonPowerOn.State = ButtonState.Enabled;
            mButtonOpenConsole.State = ButtonState.Enabled;
            mBtnFloppyDeviceConnection.State = ButtonState.Enabled;
            mBtnCDDeviceConnection.State = ButtonState.Enabled;
            mButtonExportVM.State = ButtonState.Enabled;
        }
        private void OnVmNodeStatusUpdated(XhmObjectUpdateArray updates)
        {
            // The delegate is built once per batch, but BeginInvoke runs for every modify entry,
            // so a batch with three modify updates queues three refreshes.
            MethodInvoker updateToken = null;
            foreach (XhmObjectUpdate update in updates)
            {
                ObjectUpdate.Kind updateKind = update.Kind_;
                
                switch (updateKind)
                {
                    case ObjectUpdate.Kind.modify:
                        {
                            if (updateToken == null)
                            {
                                updateToken = () => { RefreshToolBar(); };
                            }

                            // BeginInvoke queues the refresh onto the control's UI thread, because
                            // the button states are changed there.
                            this.BeginInvoke(updateToken);
                            break;
                        }
                }

            }
        }
                /// <summary>
        /// Listen for any changes in the state of the service
        /// i.e connected/disconnected then invoke routine to change the state of buttons enable/disable
        /// accordingly.
        /// </summary>
        /// <param name="server"></param>
        private void OnRootNodeStatusUpdated(ServiceDetails server)
        {
        // A notification without a service, inventory or bound root is ignored and leaves the
        // buttons unchanged.
        if( ( server == null ) || ( server.Inventory == null ) || ( server.Inventory.Root == null) ||
            ( (ManagedObject)server.Inventory.Root.ManagedObject == null ) )
            return;

        // The refresh is queued to the UI thread, like the property updates.
        this.BeginInvoke((MethodInvoker) delegate() { RefreshToolBar(); });
                                                                       
        }
        #region Toolbar Buttons Click handler
        public override void OnButtonClicked(EvteTo.CustomControls.ButtonEx button)
        {
            // The base handler runs before the command is dispatched.
            base.OnButtonClicked (button);
            switch (button.ID)
            {
                case ID_SHUTDOWN_VM:
                    UiCommands.VirtualMachine.ShutdownGuest(mSelectedVmNode);
                    break;
                case ID_SUSPEND_VM:
                    UiCommands.VirtualMachine.Suspend(mSelectedVmNode);
                    break;
                case ID_POWERON_VM:
                    UiCommands.VirtualMachine.PowerOn(mSelectedVmNode);
                    break;
                case ID_OPENCONSOLE_VM:
                    UiCommands.VirtualMachine.OpenConsole(mSelectedVmNode);
                    break;
                case ID_FLOPPYCONNECTION_VM:
                    // The string tells the edit command which device to work on; the CD button
                    // below passes "CDROM".
                    UiCommands.VirtualMachine.Edit(mSelectedVmNode, "Floppy");
                    break;
                case ID_CDDEVICECONNECTION_VM:
                    UiCommands.VirtualMachine.Edit(mSelectedVmNode, "CDROM");
                    break;
                case ID_EXPORTVM_VM:
                    // Export is also the only action allowed when the VM is not powered on and the
                    // console is disabled.
                    UiCommands.VirtualMachine.Convert(mSelectedVmNode);
                    break;
            }
        }

        #endregion

        #region Standard dispose and InitializeComponent()
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            // All three subscriptions made in SelectedVmNode are removed, so neither node nor the
            // service keeps delegates into this disposed control.
            if (disposing && mSelectedVmNode != null)
            {
                mSelectedVmNode.UnsubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Runtime.PowerState, OnVmNodeStatusUpdated);
                mSelectedVmNode.ParentNode.UnsubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState, OnVmNodeStatusUpdated);
                mSelectedVmNode.Owner.Service.ConnectionStatusChangedListener -= new NotifyHandler<ServiceDetails>(OnRootNodeStatusUpdated);
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VirtualMachineToolbar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VirtualMachineToolbar";
            this.Size = new System.Drawing.Size(8, 32);
            this.ResumeLayout(false);
        }
    #endregion
    }
}
