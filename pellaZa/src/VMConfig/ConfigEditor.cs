/*
 * Runs a modal Windows Forms dialog for editing one virtual machine's configuration. The
 * constructor fetches the VM's runtime, config, config options and config target from the server
 * in one call, then builds an editable ConfigSpec. Each device change in that spec carries a
 * DeviceTagObject in its ClientTag, which links the device to its hardware page and its list row.
 * Run then sets up the bus managers, fills the hardware and options lists and shows the dialog,
 * where the user can add, remove, restore and edit devices. Before the selection moves away from a
 * page, the handlers ask that page to Deactivate, and static flags keep the handlers from
 * re-entering. On OK the open pages are committed and unchanged entries are dropped, leaving the
 * result in OutSpec.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.CustomControls;
using Vmomi.Vm.Device;
using VpxClientCommon;
using Util = VpxClientCommon.Util;
using VirtualInfrastructure.Utils;

using pellaZa.Common;
using pellaZa.VMConfig.HWzInternals;

namespace pellaZa.VMConfig
{
    // The config editor window in all its grim, messy, and kludgy glory.
    // Hardware pages are associated with virtual devices, and managed slightly oddly -- for more
    //  details, see HardwarePage, of which all hardware pages are children.
    //
    // There are two hardware pages that cannot be automatically associated with an existing device -- Memory, which I
    // call the HPMemory page, and VirtualCPU, which I call the HPVirtualCPU.  These are set up on construction, and
    // they're both added to the hardware item list when it is populated.

    // controls and dialogs for the plugin

    public class ConfigEditor : System.Windows.Forms.Form
    {
        #region Members

        /// <summary>
        /// Values a caller can pass as defaultPage; PopulateHardware compares mDefaultPage with
        /// this and with mCDROMPage to decide which floppy or CD row starts out selected.
        /// </summary>
        private const String mfloppyPage = "Floppy";
        private const String mCDROMPage = "CDROM";
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ImageList imgDevices;
        private EvteTo.CustomControls.ColumnHeaderEx columnHeaderEx1;
        private EvteTo.CustomControls.ColumnHeaderEx columnHeaderEx2;
        private Button mHelpButton;
        private TabPage tabOptions;
        private ListViewEx mListOptions;
        private ColumnHeaderEx colOptions;
        private ColumnHeaderEx colOptionSummary;
        private Panel mPnlOptions;
        private TabPage tabHardware;
        private Panel mHardwareListPanel;
        private CheckBox mChkShowAll;
        private ListViewEx mListViewHardware;
        private ColumnHeaderEx hardwareColumn;
        private ColumnHeaderEx summaryColumn;
        private Button btnAdd;
        private Button btnRemove;
        private Panel pnlHardware;
        private TabControl tabs;
        protected HPMemory mPageMemory;			// Memory special page instance
        protected DeviceTagObject mDtoMemory;		//  ...and associated DTO
        protected HPVirtualCPU mPageCPU;			// CPU special page instance
        protected DeviceTagObject mDtoCPU;			//  ...and associated DTO
        protected Vmomi.Vm.Device.VirtualFloppy mFloppy; // floppy page value storage: HPFloppy
        protected HPRemoved mPageRemoved;			// Page for removed devices              

        /// <summary>
        /// Set from the show-all check box. When false, only DTOs marked showAlways get list rows,
        /// and TweakHardwareItem skips every other DTO.
        /// </summary>
        protected bool mShowAllMode;				// Show more or less hardware?

        /// <summary>
        /// When true, FinalizeHardware sets the create file operation on each floppy entry still in
        /// the output spec. DoRemove separately drops a pending create when a floppy is removed.
        /// </summary>
        private bool mIsFloppyCreateNew;
        // The outer scope accessor of mIsFloppyCreateNew
        public bool IsFloppyCreateNew
        {
            get { return mIsFloppyCreateNew; }
            set { mIsFloppyCreateNew = value; }
        }

        #region properties

        /// <summary>
        /// Ratio of the form's base autoscale size to its autoscale dimensions, recomputed by the
        /// parameterless constructor; it stays 1,1 until then.
        /// </summary>
        protected System.Drawing.SizeF mScalingSize = new System.Drawing.SizeF(1f, 1f);

        public System.Drawing.SizeF ScalingSize
        {
            get { return mScalingSize; }
        }

        protected torveTia.VirtualMachineNode mVMNode;				// The VM we're editing (only in virtual mode)
        public torveTia.VirtualMachineNode VMNode
        {
            get { return mVMNode; }
        }

        /// <summary>
        /// Left at the enum's default when the runtime property comes back null. Run,
        /// FinishConstruction and UpdateHardware read it to limit what may be added or removed.
        /// </summary>
        protected Vmomi.VirtualMachine.PowerState mVMPowerState;
        public Vmomi.VirtualMachine.PowerState VMPowerState
        {
            get { return mVMPowerState; }
        }

        protected Vmomi.Vm.ConfigInfo mOrigConfig; // Original VM configuration, for reference: not directly editable 
        public Vmomi.Vm.ConfigInfo OrigConfig
        {
            get { return mOrigConfig; }
        }

        protected Vmomi.Vm.ConfigSpec mOrigSpec;   // Copy of the spec constructed from mOrigConfig, not editable
        public Vmomi.Vm.ConfigSpec OrigSpec
        {
            get { return mOrigSpec; }
        }

        protected Vmomi.Vm.ConfigOption mOptions;		// Options supplied by the server: list of legal hardware configs for platform
        public Vmomi.Vm.ConfigOption Options
        {
            get { return mOptions; }
        }

        protected Vmomi.Vm.ConfigTarget mConfigTarget; // ConfigTarget: Map of target host resources
        public Vmomi.Vm.ConfigTarget Target
        {
            get { return mConfigTarget; }
        }

        /// <summary>
        /// GOSDescriptor calls LookupGOS on every read, and LookupGOS searches again only when the
        /// cached id no longer matches mSpec.GuestId.
        /// </summary>
        Vmomi.Vm.GuestOsDescriptor mGOS = null;					// GuestOSDescriptor belonging to mSpec.GuestId: computed when required
        public Vmomi.Vm.GuestOsDescriptor GOSDescriptor
        {
            get { LookupGOS(); return mGOS; }
        }


        // Tell the editor to make nonexistant devices explicit instead, it
        // uses a value of -100 for the first explicit device key and then
        // keeps decreasing this value for each consequtive need
        public int mNextNewDeviceKey = -100;

        // Help topic of the selected tab
        private String mEditorHelpID = string.Empty;

        /// <summary>
        /// Built by ConstructSpec. Every device change in it carries a DeviceTagObject as its
        /// ClientTag, and btnOK_Click trims unchanged values before a caller reads OutSpec.
        /// </summary>
        protected Vmomi.Vm.ConfigSpec mSpec;     // The ConfigSpec returned by the editor
        public Vmomi.Vm.ConfigSpec OutSpec
        {
            get { return mSpec; }
        }

        /// <summary>
        /// Created in the constructor, before the spec is built, with this editor passed in.
        /// </summary>
        protected ConfigLimitChecker mLimitChecker;
        public ConfigLimitChecker LimitChecker
        {
            get { return mLimitChecker; }
        }

        // Bus managers for SCSI, IDE
        public BusNodeManager mBmgrSCSI;
        /// <summary>
        /// Both managers are created in FinishConstruction from mSpec. DoRemove, DoRemoveNew and
        /// DoReinstate free or reclaim bus nodes in whichever manager matches the controller the
        /// device hangs off.
        /// </summary>
        public BusNodeManager mBmgrIDE;

        /// <summary>
        /// Static, so this flag, like the one below, is shared by every ConfigEditor instance in
        /// the process.
        /// </summary>
        static bool sForcingSelection = false; // Are we being told to select a different item by our parent?  
        // Then don't commit!
        static bool sAvoidDoubleSelectionChanged = false; // AfterSelect is apparently both window message and custom
        //  control event, so sometimes they do the_exact_same_thing in a brain-damaged
        //  control flow sort of way.  This avoids it.

        protected static System.Drawing.Font smFontNormal = new System.Drawing.Font("Tahoma", 8.5f);
        /// <summary>
        /// Added and edited items use the same bold style and removed items a strikeout;
        /// TweakHardwareItem picks one of these fonts from the DTO's op.
        /// </summary>
        protected static System.Drawing.Font smFontBold = new System.Drawing.Font("Tahoma", 8.5f, System.Drawing.FontStyle.Bold);
        protected static System.Drawing.Font smFontAdded = new System.Drawing.Font("Tahoma", 8.5f, System.Drawing.FontStyle.Bold);
        protected static System.Drawing.Font smFontEdited = new System.Drawing.Font("Tahoma", 8.5f, System.Drawing.FontStyle.Bold);
        protected static System.Drawing.Font smFontRemoved = new System.Drawing.Font("Tahoma", 8.5f, System.Drawing.FontStyle.Strikeout);
        /// <summary>
        /// smAdded, smEdited and smDeleted are format strings that wrap a row label through
        /// String.Format; smRemove and smRestore are the two captions of the Remove button.
        /// </summary>
        protected static string smRemove = PluginResource.CfgEdit_HardwarePage_Remove;
        protected static string smRestore = PluginResource.CfgEdit_HardwarePage_Restore;
        protected static string smAdded = PluginResource.CfgEdit_HardwarePage_Added;
        protected static string smEdited = PluginResource.CfgEdit_HardwarePage_Edited;
        protected static string smRemoved = PluginResource.CfgEdit_HardwarePage_Removed;
        protected static string smDeleted = PluginResource.CfgEdit_HardwarePage_Deleted;

        /// <summary>
        /// Name of the device page to select first, passed to the constructor; null selects no
        /// device by kind.
        /// </summary>
        private string mDefaultPage = null;

        /// <summary>
        /// Filled by ConstructSpec from the original hardware only; IsSCSIController and
        /// IsIDEController search these lists.
        /// </summary>
        protected List<int> mSCSIKeys; // keys of SCSI controllers
        protected List<int> mIDEKeys;  // keys of IDE controllers

        /// <summary>
        /// DTO whose page was last shown. The selection handlers ask its page to Deactivate before
        /// moving away, and they reselect its row when the list ends up with nothing selected.
        /// </summary>
        DeviceTagObject mCurrentSelectedPage;      // currently selected device page in hardware pane
        /// <summary>
        /// Option page that GenericListAfterSelect last placed in mPnlOptions; FinalizeOptions
        /// deactivates it on OK.
        /// </summary>
        GenericPage mCurrentOptionPage;            // currently selected page in options pane (misnamed)

        private VmomiSupport.Service mService;
        #endregion Members

        #region Page construction and setup

        public VmomiSupport.Service VIService
        {
            get { return mService; }
            set { mService = value; }
        }

        // Build the editable spec from the VM configuration, remembering controller keys
        protected void ConstructSpec(Vmomi.Vm.ConfigInfo config)
        {
            VpxDebug.Assert(config != null, "VM.GetConfig() failed!");
            // Both lists are rebuilt on every call. Only SCSI and IDE controllers are recorded;
            // every other device is skipped.
            mSCSIKeys = new List<int>();
            mIDEKeys = new List<int>();
            foreach (Vmomi.Vm.Device.VirtualDevice device in config.Hardware.Device)
            {
                if (device is Vmomi.Vm.Device.VirtualSCSIController)
                {
                    mSCSIKeys.Add(device.Key);
                }
                else if (device is Vmomi.Vm.Device.VirtualIDEController)
                {
                    mIDEKeys.Add(device.Key);
                }
            }
            // The registrar delegate passed here is the route by which device specs get their page
            // and DeviceTagObject, through NormalDeviceRegistrar.
            mSpec = ConfigHelpers.CreateSpec(config, new ConfigHelpers.DeviceSpecRegistrar(NormalDeviceRegistrar));
        }

        // Pages that aren't tied to a device: removed, memory and CPU
        protected void CreateSpecialPages()
        {
            // These pages have no device, so each is built with null and then put through
            // ScanOptions and CheckDeviceStatus by hand, which are the first steps
            // FindAndInitializeHPage runs for device pages. The removed page gets no DTO, because
            // UpdateHardware shows it in place of a removed device's own page.
            mPageRemoved = new HPRemoved(this, null);
            mPageRemoved.ScanOptions();
            mPageRemoved.CheckDeviceStatus();

            mPageMemory = new HPMemory(this, null);
            mPageMemory.ScanOptions();
            mPageMemory.CheckDeviceStatus();
            // The DTO is labeled with the page's NewDeviceName. PopulateHardware adds it as a
            // fixed row on every rebuild.
            mDtoMemory = new DeviceTagObject(mPageMemory, mPageMemory.NewDeviceName());

            mPageCPU = new HPVirtualCPU(this, null);
            mPageCPU.ScanOptions();
            mPageCPU.CheckDeviceStatus();
            mDtoCPU = new DeviceTagObject(mPageCPU, mPageCPU.NewDeviceName());
        }

        /// <summary>
        /// Registrar callback: it picks and prepares a page for the spec's device, then stores a
        /// new DeviceTagObject in the spec's ClientTag, where the rest of the editor looks for it.
        /// </summary>
        protected void NormalDeviceRegistrar(Vmomi.Vm.Device.VirtualDeviceSpec spec)
        {
            HardwarePage page = FindAndInitializeHPage(spec);
            spec.ClientTag = new DeviceTagObject(spec, page, spec.Device);
        }

        /// <summary>
        /// Runs the page's checks in order and falls back to HPUnsupported when the device can't be
        /// edited. Options are scanned only if they have not been scanned yet. Device status is
        /// checked only if the options are not Invalid, and privileges only when the status is OK.
        /// </summary>
        private HardwarePage FindAndInitializeHPage(Vmomi.Vm.Device.VirtualDeviceSpec spec)
        {
            HardwarePage page = FindPage(spec.Device);
            if (page.OptionsScanResults != HardwarePage.OptionsStatus.Scanned)
            {
                page.ScanOptions();
            }
            if (page.OptionsScanResults != HardwarePage.OptionsStatus.Invalid)
            {
                page.CheckDeviceStatus();
            }
            if (page.Status == HardwarePage.DeviceStatus.OK)
            {
                page.CheckPrivileges();
            }
            // Any of these five statuses replaces the page with an HPUnsupported page, which
            // carries the same device and status.
            if (page.Status == HardwarePage.DeviceStatus.InvalidOptions ||
                page.Status == HardwarePage.DeviceStatus.InvalidSetting ||
                page.Status == HardwarePage.DeviceStatus.UnsupportedDevice ||
                page.Status == HardwarePage.DeviceStatus.UnsupportedBacking ||
                page.Status == HardwarePage.DeviceStatus.UnsupportedController)
            {
                page = new HPUnsupported(this, spec.Device, page.Status);
            }
            return page;
        }

        /// <summary>
        /// Tests the page types in a fixed order and returns a new page for the first type that
        /// claims the device, with DefaultHardwarePage last. A device that two types would accept
        /// goes to the earlier one, and every call builds a fresh page.
        /// </summary>
        protected HardwarePage FindPage(Vmomi.Vm.Device.VirtualDevice dev)
        {
            if (HPCdrom.HandlesDevice(dev))
            {
                return new HPCdrom(this, dev);
            }
            if (HPFloppy.HandlesDevice(dev))
            {
                // A clone of the floppy device is kept in mFloppy each time a floppy page is made,
                // so with several floppies the last one looked up is the one held.
                mFloppy = (Vmomi.Vm.Device.VirtualFloppy)dev.ValueClone();
                return new HPFloppy(this, dev);
            }
            if (HPNic.HandlesDevice(dev))
            {
                return new HPNic(this, dev);
            }
            if (HPVirtualDisk.HandlesDevice(dev))
            {
                return new HPVirtualDisk(this, dev);
            }
            if (HPSCSICntrl.HandlesDevice(dev))
            {
                return new HPSCSICntrl(this, dev);
            }
            VpxDebug.Assert(DefaultHardwarePage.HandlesDevice(dev),
                "No hardware page, even the default, likes device '" + dev.ToString() +
                "' of type '" + dev.GetType().ToString() + "'");
            return new DefaultHardwarePage(this, dev);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Designer setup, tooltips and dialog display parameters come first. ScalingSize is then
        /// computed from the form's autoscale values; for example, a base width of 5 against a
        /// dimension width of 6 gives 5/6, about 0.83.
        /// </summary>
        public ConfigEditor()
        {
            InitializeComponent();

            tabHardware.ToolTipText = PluginResource.VMConfig_ConfigEditor_NonHardwareConfiguration;
            tabOptions.ToolTipText = PluginResource.VMConfig_ConfigEditor_VirtualHardwareConfiguration;

            DialogsDisplayParams.SetDialogDisplayParams(this);

            mScalingSize = new System.Drawing.SizeF(this.AutoScaleBaseSize.Width / this.AutoScaleDimensions.Width,
                this.AutoScaleBaseSize.Height / this.AutoScaleDimensions.Height);
        }

        /// <summary>
        /// Loads everything the editor needs in one synchronous property fetch. It throws
        /// StartupException when the config, the config options or the config target is missing.
        /// The last four calls run in this order: the limit checker first, then the spec together
        /// with the pages for its devices, then the special pages, and the column images last.
        /// </summary>
        public ConfigEditor(torveTia.VirtualMachineNode VMNode, string defaultPage)
            : this()
        {
            VpxDebug.Assert(VMNode != null, "VM cannot be null");
            mVMNode = VMNode;
            mDefaultPage = defaultPage;

            torveTia.PropertyRetriever props = torveTia.PropertyRetriever.GetSync(VMNode.ManagedObject,
                new VirtualInfrastructure.PropertyPath[] {
                    VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Runtime,
                    VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Config,
                    VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ConfigOption,
                    VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ConfigTarget });

            Vmomi.Vm.RuntimeInfo runtime =
                (Vmomi.Vm.RuntimeInfo)props[VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Runtime];
            if (runtime != null)
            {
                mVMPowerState = runtime.PowerState;
            }

            // The designer's window title is a format string; the VM name fills its first
            // placeholder.
            this.Text = String.Format(this.Text, mVMNode.Name);

            mOrigConfig = (Vmomi.Vm.ConfigInfo)props[VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Config];
            if (mOrigConfig == null)
            {
                throw new StartupException(StartupProblems.NullConfig);
            }

            mOptions = (Vmomi.Vm.ConfigOption)props[VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ConfigOption];
            if (mOptions == null)
            {
                throw new StartupException(StartupProblems.NullOption);
            }

            mConfigTarget = (Vmomi.Vm.ConfigTarget)props[VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ConfigTarget];
            if (mConfigTarget == null)
            {
                throw new StartupException(StartupProblems.NullTarget);
            }

            mLimitChecker = new ConfigLimitChecker(this);
            ConstructSpec(mOrigConfig);
            CreateSpecialPages();
            BuildColumnImages();
        }

        #endregion

        #region Static methods for fooling around with tags
        /// <summary>
        /// The tag helpers take the opaque token that pages hold, which must be a DeviceTagObject.
        /// Any other object makes the as-cast yield null, and the member access then throws
        /// NullReferenceException.
        /// </summary>
        public static Vmomi.Vm.Device.VirtualDevice GetOriginalDevice(object token)
        {
            DeviceTagObject dto = token as DeviceTagObject;
            return dto.original;
        }
        #endregion
        /// <summary>
        /// Returns the high-level operation the DTO currently records for its device.
        /// </summary>
        public DeviceOp DeviceOperation(object token)
        {
            DeviceTagObject dto = token as DeviceTagObject;
            return dto.op;
        }

        /// <summary>
        /// Remove type comes from the DTO's page, not from the device.
        /// </summary>
        public static HardwareRemoveType RemoveTypeOf(object token)
        {
            DeviceTagObject dto = token as DeviceTagObject;
            return dto.page.RemoveType;
        }
        #region HW Page Staying Up To Date
        // Sync DTO/VMODL state and page status to UI status
        protected void TweakHardwareItem(DeviceTagObject dto)
        {
            // Rows hidden in the current view have nothing to update, so they are skipped;
            // showAlways DTOs are refreshed in either mode.
            if (!mShowAllMode && !dto.showAlways)
            {
                return;
            }
            ListViewItem item = dto.item;
            HardwarePage page = dto.page;
            VpxDebug.Assert(item != null, "TweakHardwareItem on a dto with no item!");
            VpxDebug.Assert(page != null, "TweakHardwareItem on a dto with no page!");
            if (item == null || page == null)
            {
                return;
            }

            // Label sources, in order of preference: the DTO's own label, then the device's
            // DeviceInfo label, then a newly generated page name. The generated name is saved back
            // into the DTO so later calls reuse it. When none of these gives text, an
            // invalid-label placeholder is used.
            string label;
            if (dto.label != String.Empty)
            {
                label = dto.label;
            }
            else if (dto.owner != null)
            {
                if ((dto.owner.Device.DeviceInfo != null) && (dto.owner.Device.DeviceInfo.Label != String.Empty))
                {
                    label = dto.owner.Device.DeviceInfo.Label;
                }
                else if (dto.page != null)
                {
                    dto.label = dto.page.NewDeviceName();
                    if (dto.label != String.Empty)
                    {
                        label = dto.label;
                    }
                    else
                    {
                        VpxDebug.Assert(false, "TweakHardwareItem: No label, no device label, no new device label");
                        label = PluginResource.CfgEdit_Invalid_Label;
                    }
                }
                else
                {
                    VpxDebug.Assert(false, "TweakHardwareItem: No label, no page");
                    label = PluginResource.CfgEdit_Invalid_Label;
                }
            }
            else
            {
                VpxDebug.Assert(false, "TweakHardwareItem: No label, no device");
                label = PluginResource.CfgEdit_Invalid_Label;
            }

            String summary = page.SummarizeDevice();

            Font font = smFontNormal;
            // The op both decorates the label through a format string and picks the font, and a
            // removed device also swaps its summary for the deleted text. For example, an edited
            // device becomes smEdited formatted with its label, drawn in bold.
            switch (dto.op)
            {
                case DeviceOp.Edited:
                    label = String.Format(smEdited, label);
                    font = smFontEdited;
                    break;
                case DeviceOp.Added:
                    label = String.Format(smAdded, label);
                    font = smFontAdded;
                    break;
                case DeviceOp.Removed:
                    label = String.Format(smDeleted, label);
                    summary = PluginResource.CfgEdit_HPRemoved_DeletedSummary;
                    font = smFontRemoved;
                    break;
                case DeviceOp.Nop:
                    font = smFontNormal;
                    break;
            }

            // The name column is drawn from a TextObject, so the text is set there as well as on
            // item.Text; Invalidate repaints it.
            TextObject obj = (mListViewHardware.GetObject(item.SubItems[(int)ColumnIndex.EName]) as TextObject);
            obj.TextList[0] = label;
            obj.Invalidate();
            mListViewHardware.UpdateTextSubitem(item, (int)ColumnIndex.Summary, summary);

            item.Text = label;
            item.UseItemStyleForSubItems = true;
            item.Font = font;										// We try to do the whole bloody line at once

            // Choose an icon (kludge alert)

            if (page is HPMemory)
            {
                // The icon follows the page type, checked in order from memory to SCSI controller.
                obj.ImageIndex = (int)ImageIndex.HWMemory;
            }
            else if (page is HPVirtualCPU)
            {
                obj.ImageIndex = (int)ImageIndex.HWCPU;
            }
            else if (page is HPFloppy)
            {
                obj.ImageIndex = (int)ImageIndex.HWFloppy;
            }
            else if (page is HPCdrom)
            {
                obj.ImageIndex = (int)ImageIndex.HWCDROM;
            }
            else if (page is HPNic)
            {
                obj.ImageIndex = (int)ImageIndex.HWNIC;
            }
            else if (page is HPVirtualDisk)
            {
                obj.ImageIndex = (int)ImageIndex.HWDisk;
            }
            else if (page is HPSCSICntrl)
            {
                obj.ImageIndex = (int)ImageIndex.HWSCSI;
            }
            else
            {
                // Any page type not matched above gets the disk icon.
                obj.ImageIndex = (int)ImageIndex.HWDisk;
            }
        }

        #endregion

        #region Initialization and Setup

        #region Hardware Bootstrap Helpers

        // Add a hardware item to the list
        void AddHardwareItem(DeviceTagObject dto, bool select)
        {
            // Builds the row with a placeholder label and the memory icon, then lets
            // TweakHardwareItem fill in the real label, summary, font and icon. The DTO keeps a
            // reference to its row so later updates can find it.
            ListViewItem item = new ListViewItem();
            ItemInfo itemInfo = this.mListViewHardware.CreateItemInfo(dto);
            itemInfo.Style = ItemStyle.Normal | ItemStyle.Expanded;
            item.Tag = itemInfo;
            item.UseItemStyleForSubItems = true;
            dto.item = item;

            TextObject obj = mListViewHardware.AddTextSubItem(item, "", (int)ColumnIndex.EName,
                PluginResource.CfgEdit_Invalid_Label);

            obj.ImageIndex = (int)ImageIndex.HWMemory;										// Many missing blanks, predictably enough

            mListViewHardware.AddTextSubItem(item, string.Empty, (int)ColumnIndex.Summary, string.Empty);
            item.Text = PluginResource.CfgEdit_Invalid_Label;

            TweakHardwareItem(dto);
            if (select)
            {
                // The selection is set on the row before the row is added to the list.
                item.Selected = true;
            }
            mListViewHardware.Items.Add(item);
        }

        // Bootstrap default hardware list (populated from VirtualDeviceSpec)

        protected void PopulateHardware()
        {
            // Rebuilds the whole list from scratch, and OnHardwareChangeView calls it again
            // whenever show-all mode changes. The memory row is selected only when no page was
            // current before; otherwise SelectCurrentPage restores the earlier choice at the end.
            mListViewHardware.BeginUpdate();
            mListViewHardware.Items.Clear();

            bool forceSelect = true;

            if (mCurrentSelectedPage != null)
            {
                forceSelect = false;
            }

            AddHardwareItem(mDtoMemory, forceSelect);
            forceSelect = false;

            // If virtualCPU options are limited, always add the page, even
            // if there is only one CPU
            if ((mSpec.NumCPUs > 1) || (this.mOptions.HardwareOptions.NumCPU.Count > 1))
            {
                // For example, a one-CPU VM whose options offer only one CPU count gets no CPU
                // row. Two CPUs, or options listing two or more counts, add it.
                AddHardwareItem(mDtoCPU, forceSelect);
            }
            bool didSelectCD = false;
            // Device rows follow the order of mSpec.DeviceChange, and entries whose tag is not a
            // DeviceTagObject are skipped.
            foreach (Vmomi.Vm.Device.VirtualDeviceSpec dspec in mSpec.DeviceChange)
            {
                DeviceTagObject dto = dspec.ClientTag as DeviceTagObject;
                VpxDebug.Assert(dto != null, "DeviceSpec clientTag was not a DeviceTagObject");
                if (dto != null)
                {
                    if (mShowAllMode || dto.showAlways)
                    {
                        // With default page Floppy, every floppy row is added selected; with
                        // CDROM, only the first CD row is.
                        if (mDefaultPage == mfloppyPage && dspec.Device is Vmomi.Vm.Device.VirtualFloppy)
                        {
                            AddHardwareItem(dto, true);
                        }
                        else if (mDefaultPage == mCDROMPage && !didSelectCD && dspec.Device is Vmomi.Vm.Device.VirtualCdrom)
                        {
                            // We would want to select the first CD device only
                            AddHardwareItem(dto, true);
                            didSelectCD = true;
                        }
                        else
                        {
                            AddHardwareItem(dto, false);
                        }
                    }
                    else
                    {
                        // Hidden entries lose their row reference, so no DTO keeps pointing at a
                        // row the Clear above removed.
                        dto.item = null;
                    }
                }
            }

            mListViewHardware.EndUpdate();
            // Reselects the previously current page's row if the rebuild left nothing selected.
            SelectCurrentPage();
        }

        /// <summary>
        /// Entry points for pages to refresh their own row after a change: this token form serves
        /// hardware rows, and the list form below serves only the options list.
        /// </summary>
        public void UpdateSummary(object token)
        {
            DeviceTagObject dto = token as DeviceTagObject;
            TweakHardwareItem(dto);
        }

        public void UpdateSummary(ListViewEx list, ListViewItem item)
        {
            VpxDebug.Assert(list == mListOptions, "UpdateSummary called on list other than options or resources");
            TweakGenericItem(list, item);
        }

        /// <summary>
        /// Only the summary column is rewritten; the title that InsertGenericItem set stays.
        /// </summary>
        private void TweakGenericItem(ListViewEx list, ListViewItem item)
        {
            GenericPage page = list.GetItemTag(item) as GenericPage;
            VpxDebug.Assert(page != null, "No GenericPage for an item in an Option/Resource list");
            if (page != null)
            {
                item.SubItems[(int)Column.Summary].Text = page.GetSummary();
            }
        }

        /// <summary>
        /// Marks a removed device's backing files for destruction. The asserts require a removable
        /// page and a device marked removed in both the spec and the DTO. MarkToRemove below clears
        /// the file operation, so the device is removed but its files are kept.
        /// </summary>
        public void MarkToDelete(object token)
        {
            DeviceTagObject dto = token as DeviceTagObject;
            VpxDebug.Assert(dto.page.RemoveType != HardwareRemoveType.None, "Bad to Mark Delete for RemoveType");
            VpxDebug.Assert((dto.owner.Operation_ ==
                Vmomi.Vm.Device.VirtualDeviceSpec.Operation.remove),
                "Bad to Mark Delete when not low-level Removed");
            VpxDebug.Assert(dto.op == DeviceOp.Removed, "Bad to Mark Delete when not high-level Removed");
            dto.owner.FileOperation_ = Vmomi.Vm.Device.VirtualDeviceSpec.FileOperation.destroy;
            TweakHardwareItem(dto);
        }

        public void MarkToRemove(object token)
        {
            DeviceTagObject dto = token as DeviceTagObject;
            VpxDebug.Assert(dto.page.RemoveType != HardwareRemoveType.None, "Bad to Mark Remove for RemoveType");
            VpxDebug.Assert((dto.owner.Operation_ ==
                       Vmomi.Vm.Device.VirtualDeviceSpec.Operation.remove),
                "Bad to Mark Remove when not low-level Removed");
            VpxDebug.Assert(dto.op == DeviceOp.Removed, "Bad to Mark Remove when not high-level Removed");
            dto.owner.FileOperation_ = null;
            TweakHardwareItem(dto);
        }

        /// <summary>
        /// Lets a page report an edit: the DTO updates its own state and the row is redrawn.
        /// </summary>
        public void MarkDirty(object token)
        {
            DeviceTagObject dto = token as DeviceTagObject;
            dto.MarkDirty();
            TweakHardwareItem(dto);
        }

        #endregion

        #region ListView columns
        /// <summary>
        /// Returns the DTO's owner spec; the token must be a DeviceTagObject.
        /// </summary>
        public static VirtualDeviceSpec GetUnderlyingSpec(Object token)
        {
            DeviceTagObject dto = token as DeviceTagObject;
            return dto.owner;
        }
        #endregion

        // go pick up some icons
        protected void BuildColumnImages()
        {
            hardwareColumn.AddColumnImage(PluginResource.Memory);
            hardwareColumn.AddColumnImage(PluginResource.CPU);
            hardwareColumn.AddColumnImage(PluginResource.floppy);
            hardwareColumn.AddColumnImage(PluginResource.cdrom);
            hardwareColumn.AddColumnImage(PluginResource.nic);
            hardwareColumn.AddColumnImage(PluginResource.disk);
            hardwareColumn.AddColumnImage(PluginResource.scsi);
        }

        /// <summary>
        /// Any key of zero or below counts as SCSI without a lookup. New device keys handed out
        /// from mNextNewDeviceKey start at -100 and go down. A positive key must be one of the keys
        /// ConstructSpec recorded from the original configuration.
        /// </summary>
        public bool IsSCSIController(int controllerKey)
        {
            if (controllerKey <= 0)
            {
                return true;
            }

            return mSCSIKeys.Contains(controllerKey);
        }

        /// <summary>
        /// Has no case for non-positive keys: only IDE controller keys recorded from the original
        /// configuration match.
        /// </summary>
        public bool IsIDEController(int controllerKey)
        {
            return this.mIDEKeys.Contains(controllerKey);
        }

        /// <summary>
        /// Null both when the DTO has no owner spec and when the spec has no file operation set.
        /// </summary>
        public Vmomi.Vm.Device.VirtualDeviceSpec.FileOperation? FileOperationOf(object token)
        {
            DeviceTagObject dto = token as DeviceTagObject;
            if (dto.owner == null)
            {
                return null;
            }
            return dto.owner.FileOperation_;
        }

        //
        #endregion

        #region Cleanup

        // standard Dispose boilerplate:
        // Dispose release unmanaged resources.
        // If this call is invoked by the finalizer, disposing is false and
        // managed resources won't be disturbed.
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, then each DTO attached to the spec, and clears
            // every ClientTag, so the spec reachable through OutSpec no longer points at pages or
            // rows.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (mSpec != null)
                {
                    foreach (Vmomi.Vm.Device.VirtualDeviceSpec dspec in mSpec.DeviceChange)
                    {
                        DeviceTagObject dto = dspec.ClientTag as DeviceTagObject;
                        if (dto != null)
                        {
                            dto.Dispose(true);
                        }
                        dspec.ClientTag = null;
                    }
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. OK runs btnOK_Click, Cancel is the form's cancel button, and the
        /// show-all check box rebuilds the hardware list. The hardware list's BeforeSelect,
        /// AfterSelect and SelectedIndexChanged go to the handlers that guard page changes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigEditor));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.imgDevices = new System.Windows.Forms.ImageList(this.components);
            this.columnHeaderEx1 = new EvteTo.CustomControls.ColumnHeaderEx();
            this.columnHeaderEx2 = new EvteTo.CustomControls.ColumnHeaderEx();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.tabOptions = new System.Windows.Forms.TabPage();
            this.mListOptions = new EvteTo.CustomControls.ListViewEx();
            this.colOptions = new EvteTo.CustomControls.ColumnHeaderEx();
            this.colOptionSummary = new EvteTo.CustomControls.ColumnHeaderEx();
            this.mPnlOptions = new System.Windows.Forms.Panel();
            this.tabHardware = new System.Windows.Forms.TabPage();
            this.mHardwareListPanel = new System.Windows.Forms.Panel();
            this.mChkShowAll = new System.Windows.Forms.CheckBox();
            this.mListViewHardware = new EvteTo.CustomControls.ListViewEx();
            this.hardwareColumn = new EvteTo.CustomControls.ColumnHeaderEx();
            this.summaryColumn = new EvteTo.CustomControls.ColumnHeaderEx();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.pnlHardware = new System.Windows.Forms.Panel();
            this.tabs = new System.Windows.Forms.TabControl();
            this.tabOptions.SuspendLayout();
            this.tabHardware.SuspendLayout();
            this.mHardwareListPanel.SuspendLayout();
            this.tabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // imgDevices
            // 
            this.imgDevices.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgDevices.ImageStream")));
            this.imgDevices.TransparentColor = System.Drawing.Color.Transparent;
            this.imgDevices.Images.SetKeyName(0, "");
            this.imgDevices.Images.SetKeyName(1, "");
            this.imgDevices.Images.SetKeyName(2, "");
            this.imgDevices.Images.SetKeyName(3, "");
            // 
            // columnHeaderEx1
            // 
            this.columnHeaderEx1.AllowDuplicateText = true;
            this.columnHeaderEx1.AntiAliasedText = false;
            this.columnHeaderEx1.CanCollapseExpand = false;
            this.columnHeaderEx1.CanDisposeFont = true;
            this.columnHeaderEx1.CanDrag = true;
            this.columnHeaderEx1.CanEdit = false;
            this.columnHeaderEx1.CanEditMultiSelect = false;
            this.columnHeaderEx1.CanResize = true;
            this.columnHeaderEx1.CanShowHide = true;
            this.columnHeaderEx1.CanSort = true;
            this.columnHeaderEx1.CheckBoxImage = null;
            this.columnHeaderEx1.CheckBoxImageCount = 5;
            this.columnHeaderEx1.CheckBoxState = EvteTo.CustomControls.CheckBoxState.NoCheckBox;
            this.columnHeaderEx1.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.columnHeaderEx1.CollapseExpandImage = null;
            this.columnHeaderEx1.CollapseExpandImageCount = 1;
            this.columnHeaderEx1.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.columnHeaderEx1.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
            this.columnHeaderEx1.ColumnImage = ((System.Drawing.Bitmap)(resources.GetObject("columnHeaderEx1.ColumnImage")));
            this.columnHeaderEx1.ColumnImageCount = 1;
            this.columnHeaderEx1.ColumnImageCountEx = 1;
            this.columnHeaderEx1.ColumnImageEx = null;
            this.columnHeaderEx1.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Fixed;
            this.columnHeaderEx1.Custom = false;
            this.columnHeaderEx1.Disabled = false;
            this.columnHeaderEx1.HasCheckBox = false;
            this.columnHeaderEx1.HasMultiLineText = false;
            this.columnHeaderEx1.HasRadioButton = false;
            this.columnHeaderEx1.HdrColumnImageCount = 1;
            this.columnHeaderEx1.HdrImageIndex = 0;
            this.columnHeaderEx1.HeaderImage = null;
            this.columnHeaderEx1.Hidden = false;
            this.columnHeaderEx1.ImageOffset = 4;
            this.columnHeaderEx1.IntegralHeight = false;
            this.columnHeaderEx1.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.columnHeaderEx1.LinkColor = System.Drawing.Color.Blue;
            this.columnHeaderEx1.LinkLabel = false;
            this.columnHeaderEx1.RadioButtonImage = null;
            this.columnHeaderEx1.RadioButtonImageCount = 4;
            this.columnHeaderEx1.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.columnHeaderEx1.Selected = false;
            this.columnHeaderEx1.SortOrder = System.Windows.Forms.SortOrder.None;
            this.columnHeaderEx1.TagEx = null;
            resources.ApplyResources(this.columnHeaderEx1, "columnHeaderEx1");
            this.columnHeaderEx1.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.columnHeaderEx1.TextEx = "";
            this.columnHeaderEx1.TextWrap = false;
            this.columnHeaderEx1.ToolTip = null;
            this.columnHeaderEx1.TransparentColor = System.Drawing.Color.Empty;
            this.columnHeaderEx1.ValidateValue = false;
            this.columnHeaderEx1.WidthEx = 107;
            // 
            // columnHeaderEx2
            // 
            this.columnHeaderEx2.AllowDuplicateText = true;
            this.columnHeaderEx2.AntiAliasedText = false;
            this.columnHeaderEx2.CanCollapseExpand = false;
            this.columnHeaderEx2.CanDisposeFont = true;
            this.columnHeaderEx2.CanDrag = true;
            this.columnHeaderEx2.CanEdit = false;
            this.columnHeaderEx2.CanEditMultiSelect = false;
            this.columnHeaderEx2.CanResize = true;
            this.columnHeaderEx2.CanShowHide = true;
            this.columnHeaderEx2.CanSort = true;
            this.columnHeaderEx2.CheckBoxImage = null;
            this.columnHeaderEx2.CheckBoxImageCount = 5;
            this.columnHeaderEx2.CheckBoxState = EvteTo.CustomControls.CheckBoxState.NoCheckBox;
            this.columnHeaderEx2.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.columnHeaderEx2.CollapseExpandImage = null;
            this.columnHeaderEx2.CollapseExpandImageCount = 1;
            this.columnHeaderEx2.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.columnHeaderEx2.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
            this.columnHeaderEx2.ColumnImage = null;
            this.columnHeaderEx2.ColumnImageCount = 1;
            this.columnHeaderEx2.ColumnImageCountEx = 1;
            this.columnHeaderEx2.ColumnImageEx = null;
            this.columnHeaderEx2.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Fixed;
            this.columnHeaderEx2.Custom = false;
            this.columnHeaderEx2.Disabled = false;
            this.columnHeaderEx2.HasCheckBox = false;
            this.columnHeaderEx2.HasMultiLineText = false;
            this.columnHeaderEx2.HasRadioButton = false;
            this.columnHeaderEx2.HdrColumnImageCount = 1;
            this.columnHeaderEx2.HdrImageIndex = 0;
            this.columnHeaderEx2.HeaderImage = null;
            this.columnHeaderEx2.Hidden = false;
            this.columnHeaderEx2.ImageOffset = 4;
            this.columnHeaderEx2.IntegralHeight = false;
            this.columnHeaderEx2.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.columnHeaderEx2.LinkColor = System.Drawing.Color.Blue;
            this.columnHeaderEx2.LinkLabel = false;
            this.columnHeaderEx2.RadioButtonImage = null;
            this.columnHeaderEx2.RadioButtonImageCount = 4;
            this.columnHeaderEx2.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.columnHeaderEx2.Selected = false;
            this.columnHeaderEx2.SortOrder = System.Windows.Forms.SortOrder.None;
            this.columnHeaderEx2.TagEx = null;
            resources.ApplyResources(this.columnHeaderEx2, "columnHeaderEx2");
            this.columnHeaderEx2.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.columnHeaderEx2.TextEx = "";
            this.columnHeaderEx2.TextWrap = false;
            this.columnHeaderEx2.ToolTip = null;
            this.columnHeaderEx2.TransparentColor = System.Drawing.Color.Empty;
            this.columnHeaderEx2.ValidateValue = false;
            this.columnHeaderEx2.WidthEx = 115;
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // tabOptions
            // 
            this.tabOptions.Controls.Add(this.mListOptions);
            this.tabOptions.Controls.Add(this.mPnlOptions);
            resources.ApplyResources(this.tabOptions, "tabOptions");
            this.tabOptions.Name = "tabOptions";
            // 
            // mListOptions
            // 
            this.mListOptions.AllowColumnReorder = true;
            this.mListOptions.AlwaysFireBeforeAfterSelectEvent = false;
            resources.ApplyResources(this.mListOptions, "mListOptions");
            this.mListOptions.AntiAliasedText = false;
            this.mListOptions.ApplyMultiSelectionChanges = false;
            this.mListOptions.AutoResizeVertical = false;
            this.mListOptions.AutoSizeColumn = false;
            this.mListOptions.AutoSizeLastCol = false;
            this.mListOptions.BackColor = System.Drawing.Color.White;
            this.mListOptions.CacheFilteredItems = false;
            this.mListOptions.CanSelectColumn = true;
            this.mListOptions.CanSelectSubItem = true;
            this.mListOptions.CanShowHeaderContextMenu = true;
            this.mListOptions.CategoryFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mListOptions.CenterDraw = true;
            this.mListOptions.ChangeSelectionOnRightClick = true;
            this.mListOptions.CollapseExpandColumn = null;
            this.mListOptions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colOptions,
            this.colOptionSummary});
            this.mListOptions.ColumnsEx.Add(this.colOptions);
            this.mListOptions.ColumnsEx.Add(this.colOptionSummary);
            this.mListOptions.ComboBoxAutoSuggest = false;
            this.mListOptions.DefaultFilterColumns = null;
            this.mListOptions.DefaultImageColumn = 0;
            this.mListOptions.DefaultImageColumnIndex = -1;
            this.mListOptions.DefaultInlineEditColumnIndex = -1;
            this.mListOptions.DefaultShowFiltering = false;
            this.mListOptions.DesignProp = true;
            this.mListOptions.DisplayMessage = "";
            this.mListOptions.DoubleBuffer = true;
            this.mListOptions.DrawGrid = false;
            this.mListOptions.EnableClipboardCopying = true;
            this.mListOptions.EnableContextMenu = true;
            this.mListOptions.EnableDelete = false;
            this.mListOptions.EnableDrag = false;
            this.mListOptions.EnableRename = false;
            this.mListOptions.EnableSetRedraw = true;
            this.mListOptions.EnableShowInView = false;
            this.mListOptions.EnableShowInViewColor = false;
            this.mListOptions.EnableSubitemSelection = false;
            this.mListOptions.EndDrag = false;
            this.mListOptions.EndTrack = false;
            this.mListOptions.EscapeEdit = false;
            this.mListOptions.FullRowSelect = true;
            this.mListOptions.HasEmbeddedControls = false;
            this.mListOptions.HasFilterControl = false;
            this.mListOptions.HeaderColumnsWidthProp = "";
            this.mListOptions.HeaderControlHeight = 17;
            this.mListOptions.HeaderControlIntegral = 1;
            this.mListOptions.HeaderDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
            this.mListOptions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mListOptions.InitialExpandState = true;
            this.mListOptions.InsertItems = false;
            this.mListOptions.IntegralHeight = false;
            this.mListOptions.ItemHeight = 17;
            this.mListOptions.LargeImageList = this.imgDevices;
            this.mListOptions.Loading = false;
            this.mListOptions.MatrixView = false;
            this.mListOptions.MaxLengthInlineEditing = 80;
            this.mListOptions.MultiSelect = false;
            this.mListOptions.Name = "mListOptions";
            this.mListOptions.PropagateCheckboxStates = true;
            this.mListOptions.RemoveSelectionOnClick = true;
            this.mListOptions.RemovingItems = false;
            this.mListOptions.SavePropWhenDestroyed = false;
            this.mListOptions.SavePropWhenModified = true;
            this.mListOptions.ShowLines = false;
            this.mListOptions.SortedColumnProp = "";
            this.mListOptions.StateImageList = this.imgDevices;
            this.mListOptions.SubitemSelectionIndex = -1;
            this.mListOptions.TopLevelContextMenu = true;
            this.mListOptions.UseCompatibleStateImageBehavior = false;
            this.mListOptions.UseDefaultLinkColor = true;
            this.mListOptions.UseHeaderFont = true;
            this.mListOptions.UseInitialExpandState = true;
            this.mListOptions.View = System.Windows.Forms.View.Details;
            this.mListOptions.SelectedIndexChanged += new System.EventHandler(this.GenericListAfterSelect);
            // 
            // colOptions
            // 
            this.colOptions.AllowDuplicateText = true;
            this.colOptions.AntiAliasedText = false;
            this.colOptions.CanCollapseExpand = false;
            this.colOptions.CanDisposeFont = true;
            this.colOptions.CanDrag = true;
            this.colOptions.CanEdit = false;
            this.colOptions.CanEditMultiSelect = false;
            this.colOptions.CanResize = true;
            this.colOptions.CanShowHide = true;
            this.colOptions.CanSort = true;
            this.colOptions.CheckBoxImage = null;
            this.colOptions.CheckBoxImageCount = 5;
            this.colOptions.CheckBoxState = EvteTo.CustomControls.CheckBoxState.NoCheckBox;
            this.colOptions.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.colOptions.CollapseExpandImage = null;
            this.colOptions.CollapseExpandImageCount = 1;
            this.colOptions.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.colOptions.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
            this.colOptions.ColumnImage = ((System.Drawing.Bitmap)(resources.GetObject("colOptions.ColumnImage")));
            this.colOptions.ColumnImageCount = 1;
            this.colOptions.ColumnImageCountEx = 1;
            this.colOptions.ColumnImageEx = null;
            this.colOptions.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Resizeable;
            this.colOptions.Custom = false;
            this.colOptions.Disabled = false;
            this.colOptions.HasCheckBox = false;
            this.colOptions.HasMultiLineText = false;
            this.colOptions.HasRadioButton = false;
            this.colOptions.HdrColumnImageCount = 1;
            this.colOptions.HdrImageIndex = 0;
            this.colOptions.HeaderImage = null;
            this.colOptions.Hidden = false;
            this.colOptions.ImageOffset = 4;
            this.colOptions.IntegralHeight = false;
            this.colOptions.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.colOptions.LinkColor = System.Drawing.Color.Blue;
            this.colOptions.LinkLabel = false;
            this.colOptions.RadioButtonImage = null;
            this.colOptions.RadioButtonImageCount = 4;
            this.colOptions.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.colOptions.Selected = false;
            this.colOptions.SortOrder = System.Windows.Forms.SortOrder.None;
            this.colOptions.TagEx = null;
            resources.ApplyResources(this.colOptions, "colOptions");
            this.colOptions.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.colOptions.TextEx = "";
            this.colOptions.TextWrap = false;
            this.colOptions.ToolTip = null;
            this.colOptions.TransparentColor = System.Drawing.Color.Empty;
            this.colOptions.ValidateValue = false;
            this.colOptions.WidthEx = 183;
            // 
            // colOptionSummary
            // 
            this.colOptionSummary.AllowDuplicateText = true;
            this.colOptionSummary.AntiAliasedText = false;
            this.colOptionSummary.CanCollapseExpand = false;
            this.colOptionSummary.CanDisposeFont = true;
            this.colOptionSummary.CanDrag = true;
            this.colOptionSummary.CanEdit = false;
            this.colOptionSummary.CanEditMultiSelect = false;
            this.colOptionSummary.CanResize = true;
            this.colOptionSummary.CanShowHide = true;
            this.colOptionSummary.CanSort = true;
            this.colOptionSummary.CheckBoxImage = null;
            this.colOptionSummary.CheckBoxImageCount = 5;
            this.colOptionSummary.CheckBoxState = EvteTo.CustomControls.CheckBoxState.NoCheckBox;
            this.colOptionSummary.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.colOptionSummary.CollapseExpandImage = null;
            this.colOptionSummary.CollapseExpandImageCount = 1;
            this.colOptionSummary.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.colOptionSummary.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
            this.colOptionSummary.ColumnImage = null;
            this.colOptionSummary.ColumnImageCount = 1;
            this.colOptionSummary.ColumnImageCountEx = 1;
            this.colOptionSummary.ColumnImageEx = null;
            this.colOptionSummary.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Resizeable;
            this.colOptionSummary.Custom = false;
            this.colOptionSummary.Disabled = false;
            this.colOptionSummary.HasCheckBox = false;
            this.colOptionSummary.HasMultiLineText = false;
            this.colOptionSummary.HasRadioButton = false;
            this.colOptionSummary.HdrColumnImageCount = 1;
            this.colOptionSummary.HdrImageIndex = 0;
            this.colOptionSummary.HeaderImage = null;
            this.colOptionSummary.Hidden = false;
            this.colOptionSummary.ImageOffset = 4;
            this.colOptionSummary.IntegralHeight = false;
            this.colOptionSummary.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.colOptionSummary.LinkColor = System.Drawing.Color.Blue;
            this.colOptionSummary.LinkLabel = false;
            this.colOptionSummary.RadioButtonImage = null;
            this.colOptionSummary.RadioButtonImageCount = 4;
            this.colOptionSummary.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.colOptionSummary.Selected = false;
            this.colOptionSummary.SortOrder = System.Windows.Forms.SortOrder.None;
            this.colOptionSummary.TagEx = null;
            resources.ApplyResources(this.colOptionSummary, "colOptionSummary");
            this.colOptionSummary.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.colOptionSummary.TextEx = "";
            this.colOptionSummary.TextWrap = false;
            this.colOptionSummary.ToolTip = null;
            this.colOptionSummary.TransparentColor = System.Drawing.Color.Empty;
            this.colOptionSummary.ValidateValue = false;
            this.colOptionSummary.WidthEx = 115;
            // 
            // mPnlOptions
            // 
            resources.ApplyResources(this.mPnlOptions, "mPnlOptions");
            this.mPnlOptions.Name = "mPnlOptions";
            // 
            // tabHardware
            // 
            this.tabHardware.Controls.Add(this.mHardwareListPanel);
            this.tabHardware.Controls.Add(this.pnlHardware);
            resources.ApplyResources(this.tabHardware, "tabHardware");
            this.tabHardware.Name = "tabHardware";
            // 
            // mHardwareListPanel
            // 
            this.mHardwareListPanel.Controls.Add(this.mChkShowAll);
            this.mHardwareListPanel.Controls.Add(this.mListViewHardware);
            this.mHardwareListPanel.Controls.Add(this.btnAdd);
            this.mHardwareListPanel.Controls.Add(this.btnRemove);
            resources.ApplyResources(this.mHardwareListPanel, "mHardwareListPanel");
            this.mHardwareListPanel.Name = "mHardwareListPanel";
            // 
            // mChkShowAll
            // 
            resources.ApplyResources(this.mChkShowAll, "mChkShowAll");
            this.mChkShowAll.Name = "mChkShowAll";
            this.mChkShowAll.UseVisualStyleBackColor = true;
            this.mChkShowAll.CheckedChanged += new System.EventHandler(this.OnHardwareChangeView);
            // 
            // mListViewHardware
            // 
            this.mListViewHardware.AllowColumnReorder = true;
            this.mListViewHardware.AlwaysFireBeforeAfterSelectEvent = false;
            resources.ApplyResources(this.mListViewHardware, "mListViewHardware");
            this.mListViewHardware.AntiAliasedText = false;
            this.mListViewHardware.ApplyMultiSelectionChanges = false;
            this.mListViewHardware.AutoResizeVertical = false;
            this.mListViewHardware.AutoSizeColumn = false;
            this.mListViewHardware.AutoSizeLastCol = false;
            this.mListViewHardware.BackColor = System.Drawing.Color.White;
            this.mListViewHardware.CacheFilteredItems = false;
            this.mListViewHardware.CanSelectColumn = true;
            this.mListViewHardware.CanSelectSubItem = true;
            this.mListViewHardware.CanShowHeaderContextMenu = true;
            this.mListViewHardware.CategoryFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mListViewHardware.CenterDraw = true;
            this.mListViewHardware.ChangeSelectionOnRightClick = true;
            this.mListViewHardware.CollapseExpandColumn = null;
            this.mListViewHardware.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hardwareColumn,
            this.summaryColumn});
            this.mListViewHardware.ColumnsEx.Add(this.hardwareColumn);
            this.mListViewHardware.ColumnsEx.Add(this.summaryColumn);
            this.mListViewHardware.ComboBoxAutoSuggest = false;
            this.mListViewHardware.DefaultFilterColumns = null;
            this.mListViewHardware.DefaultImageColumn = 0;
            this.mListViewHardware.DefaultImageColumnIndex = -1;
            this.mListViewHardware.DefaultInlineEditColumnIndex = -1;
            this.mListViewHardware.DefaultShowFiltering = false;
            this.mListViewHardware.DesignProp = true;
            this.mListViewHardware.DisplayMessage = "";
            this.mListViewHardware.DoubleBuffer = true;
            this.mListViewHardware.DrawGrid = false;
            this.mListViewHardware.EnableClipboardCopying = true;
            this.mListViewHardware.EnableContextMenu = true;
            this.mListViewHardware.EnableDelete = false;
            this.mListViewHardware.EnableDrag = true;
            this.mListViewHardware.EnableRename = true;
            this.mListViewHardware.EnableSetRedraw = true;
            this.mListViewHardware.EnableShowInView = false;
            this.mListViewHardware.EnableShowInViewColor = false;
            this.mListViewHardware.EnableSubitemSelection = false;
            this.mListViewHardware.EndDrag = false;
            this.mListViewHardware.EndTrack = false;
            this.mListViewHardware.EscapeEdit = false;
            this.mListViewHardware.FullRowSelect = true;
            this.mListViewHardware.HasEmbeddedControls = false;
            this.mListViewHardware.HasFilterControl = false;
            this.mListViewHardware.HeaderColumnsWidthProp = "";
            this.mListViewHardware.HeaderControlHeight = 17;
            this.mListViewHardware.HeaderControlIntegral = 1;
            this.mListViewHardware.HeaderDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
            this.mListViewHardware.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mListViewHardware.InitialExpandState = true;
            this.mListViewHardware.InsertItems = false;
            this.mListViewHardware.IntegralHeight = false;
            this.mListViewHardware.ItemHeight = 17;
            this.mListViewHardware.LargeImageList = this.imgDevices;
            this.mListViewHardware.Loading = false;
            this.mListViewHardware.MatrixView = false;
            this.mListViewHardware.MaxLengthInlineEditing = 80;
            this.mListViewHardware.MultiSelect = false;
            this.mListViewHardware.Name = "mListViewHardware";
            this.mListViewHardware.PropagateCheckboxStates = true;
            this.mListViewHardware.RemoveSelectionOnClick = true;
            this.mListViewHardware.RemovingItems = false;
            this.mListViewHardware.SavePropWhenDestroyed = false;
            this.mListViewHardware.SavePropWhenModified = true;
            this.mListViewHardware.ShowLines = false;
            this.mListViewHardware.SortedColumnProp = "";
            this.mListViewHardware.StateImageList = this.imgDevices;
            this.mListViewHardware.SubitemSelectionIndex = -1;
            this.mListViewHardware.TopLevelContextMenu = true;
            this.mListViewHardware.UseCompatibleStateImageBehavior = false;
            this.mListViewHardware.UseDefaultLinkColor = true;
            this.mListViewHardware.UseHeaderFont = true;
            this.mListViewHardware.UseInitialExpandState = true;
            this.mListViewHardware.View = System.Windows.Forms.View.Details;
            this.mListViewHardware.AfterSelect += new EvteTo.CustomControls.ListViewEventHandler(this.OnHardwareAfterSelect);
            this.mListViewHardware.SelectedIndexChanged += new System.EventHandler(this.OnHardwareSelectionChanged);
            this.mListViewHardware.BeforeSelect += new EvteTo.CustomControls.ListViewCancelEventHandler(this.OnHardwareBeforeSelect);
            // 
            // hardwareColumn
            // 
            this.hardwareColumn.AllowDuplicateText = true;
            this.hardwareColumn.AntiAliasedText = false;
            this.hardwareColumn.CanCollapseExpand = false;
            this.hardwareColumn.CanDisposeFont = true;
            this.hardwareColumn.CanDrag = true;
            this.hardwareColumn.CanEdit = false;
            this.hardwareColumn.CanEditMultiSelect = false;
            this.hardwareColumn.CanResize = true;
            this.hardwareColumn.CanShowHide = true;
            this.hardwareColumn.CanSort = true;
            this.hardwareColumn.CheckBoxImage = null;
            this.hardwareColumn.CheckBoxImageCount = 5;
            this.hardwareColumn.CheckBoxState = EvteTo.CustomControls.CheckBoxState.NoCheckBox;
            this.hardwareColumn.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.hardwareColumn.CollapseExpandImage = null;
            this.hardwareColumn.CollapseExpandImageCount = 1;
            this.hardwareColumn.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.hardwareColumn.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
            this.hardwareColumn.ColumnImage = null;
            this.hardwareColumn.ColumnImageCount = 1;
            this.hardwareColumn.ColumnImageCountEx = 1;
            this.hardwareColumn.ColumnImageEx = null;
            this.hardwareColumn.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Fixed;
            this.hardwareColumn.Custom = false;
            this.hardwareColumn.Disabled = false;
            this.hardwareColumn.HasCheckBox = false;
            this.hardwareColumn.HasMultiLineText = false;
            this.hardwareColumn.HasRadioButton = false;
            this.hardwareColumn.HdrColumnImageCount = 1;
            this.hardwareColumn.HdrImageIndex = 0;
            this.hardwareColumn.HeaderImage = null;
            this.hardwareColumn.Hidden = false;
            this.hardwareColumn.ImageOffset = 4;
            this.hardwareColumn.IntegralHeight = false;
            this.hardwareColumn.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.hardwareColumn.LinkColor = System.Drawing.Color.Blue;
            this.hardwareColumn.LinkLabel = false;
            this.hardwareColumn.RadioButtonImage = null;
            this.hardwareColumn.RadioButtonImageCount = 4;
            this.hardwareColumn.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.hardwareColumn.Selected = false;
            this.hardwareColumn.SortOrder = System.Windows.Forms.SortOrder.None;
            this.hardwareColumn.TagEx = null;
            resources.ApplyResources(this.hardwareColumn, "hardwareColumn");
            this.hardwareColumn.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.hardwareColumn.TextEx = "";
            this.hardwareColumn.TextWrap = false;
            this.hardwareColumn.ToolTip = null;
            this.hardwareColumn.TransparentColor = System.Drawing.Color.Empty;
            this.hardwareColumn.ValidateValue = false;
            this.hardwareColumn.WidthEx = 200;
            // 
            // summaryColumn
            // 
            this.summaryColumn.AllowDuplicateText = true;
            this.summaryColumn.AntiAliasedText = false;
            this.summaryColumn.CanCollapseExpand = false;
            this.summaryColumn.CanDisposeFont = true;
            this.summaryColumn.CanDrag = true;
            this.summaryColumn.CanEdit = false;
            this.summaryColumn.CanEditMultiSelect = false;
            this.summaryColumn.CanResize = true;
            this.summaryColumn.CanShowHide = true;
            this.summaryColumn.CanSort = true;
            this.summaryColumn.CheckBoxImage = null;
            this.summaryColumn.CheckBoxImageCount = 5;
            this.summaryColumn.CheckBoxState = EvteTo.CustomControls.CheckBoxState.NoCheckBox;
            this.summaryColumn.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.summaryColumn.CollapseExpandImage = null;
            this.summaryColumn.CollapseExpandImageCount = 1;
            this.summaryColumn.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.summaryColumn.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
            this.summaryColumn.ColumnImage = null;
            this.summaryColumn.ColumnImageCount = 1;
            this.summaryColumn.ColumnImageCountEx = 1;
            this.summaryColumn.ColumnImageEx = null;
            this.summaryColumn.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Fixed;
            this.summaryColumn.Custom = false;
            this.summaryColumn.Disabled = false;
            this.summaryColumn.HasCheckBox = false;
            this.summaryColumn.HasMultiLineText = false;
            this.summaryColumn.HasRadioButton = false;
            this.summaryColumn.HdrColumnImageCount = 1;
            this.summaryColumn.HdrImageIndex = 0;
            this.summaryColumn.HeaderImage = null;
            this.summaryColumn.Hidden = false;
            this.summaryColumn.ImageOffset = 4;
            this.summaryColumn.IntegralHeight = false;
            this.summaryColumn.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.summaryColumn.LinkColor = System.Drawing.Color.Blue;
            this.summaryColumn.LinkLabel = false;
            this.summaryColumn.RadioButtonImage = null;
            this.summaryColumn.RadioButtonImageCount = 4;
            this.summaryColumn.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.summaryColumn.Selected = false;
            this.summaryColumn.SortOrder = System.Windows.Forms.SortOrder.None;
            this.summaryColumn.TagEx = null;
            resources.ApplyResources(this.summaryColumn, "summaryColumn");
            this.summaryColumn.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.summaryColumn.TextEx = "";
            this.summaryColumn.TextWrap = false;
            this.summaryColumn.ToolTip = null;
            this.summaryColumn.TransparentColor = System.Drawing.Color.Empty;
            this.summaryColumn.ValidateValue = false;
            this.summaryColumn.WidthEx = 140;
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // pnlHardware
            // 
            resources.ApplyResources(this.pnlHardware, "pnlHardware");
            this.pnlHardware.Name = "pnlHardware";
            // 
            // tabs
            // 
            resources.ApplyResources(this.tabs, "tabs");
            this.tabs.Controls.Add(this.tabHardware);
            this.tabs.Controls.Add(this.tabOptions);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.SelectedIndexChanged += new System.EventHandler(this.tabs_SelectedIndexChanged);
            // 
            // ConfigEditor
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.tabs);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "ConfigEditor";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.tabOptions.ResumeLayout(false);
            this.tabHardware.ResumeLayout(false);
            this.mHardwareListPanel.ResumeLayout(false);
            this.tabs.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region Runtime
        /// <summary>
        /// Shows the editor modally and returns its result. Bus managers are built before the lists
        /// are filled, the hardware tab is brought forward and the General option row is selected.
        /// For a suspended or powered-on VM, Add and Remove start disabled, though UpdateHardware
        /// sets Remove's state again whenever the selection changes.
        /// </summary>
        public System.Windows.Forms.DialogResult Run(System.Windows.Forms.Form owner)
        {
            FinishConstruction();
            PopulateHardware();
            PopulateOptions();
            tabs.SelectedTab = tabHardware;
            mListOptions.Items[(int)OptionsList.General].Selected = true;

            // Disable items since one cannot make changes when in these states
            if ((mVMPowerState == Vmomi.VirtualMachine.PowerState.suspended) ||
                (mVMPowerState == Vmomi.VirtualMachine.PowerState.poweredOn))
            {
                btnAdd.Enabled = false;
                btnRemove.Enabled = false;
            }

            return ShowDialog(owner);
        }

        // Set up the bus managers once the spec and options are known
        protected void FinishConstruction()
        {
            // Any state other than poweredOff counts as on, suspended included.
            bool vmIsOn = mVMPowerState != Vmomi.VirtualMachine.PowerState.poweredOff;
            int maxSCSIControllers = 0;
            // The limit comes from the first PCI controller option's NumSCSIControllers.Max. Each
            // option before it sets 4, so with no PCI option the limit is 4, and with no options
            // at all it stays 0. For example, options [CD, PCI with max 3] give 3.
            foreach (Vmomi.Vm.Device.VirtualDeviceOption option in Options.HardwareOptions.VirtualDeviceOption)
            {
                if (option is Vmomi.Vm.Device.VirtualPCIControllerOption)
                {
                    Vmomi.Vm.Device.VirtualPCIControllerOption pciOption =
                        (Vmomi.Vm.Device.VirtualPCIControllerOption)option;
                    maxSCSIControllers = pciOption.NumSCSIControllers.Max;
                    break;
                }
                maxSCSIControllers = 4;
            }
            mBmgrSCSI = new BusNodeManager(mSpec, maxSCSIControllers, vmIsOn);
            // The IDE manager gets 0 as its count argument.
            mBmgrIDE = new BusNodeManager(mSpec, 0, vmIsOn);
        }

        /// <summary>
        /// The options list holds a single General page, which Run selects through
        /// OptionsList.General.
        /// </summary>
        protected void PopulateOptions()
        {
            AddGenericItem(mListOptions, new OPGeneral(this), 0);
        }

        private void AddGenericItem(ListViewEx lst, GenericPage pg, int imageIndex)
        {
            InsertGenericItem(lst, pg, imageIndex, lst.Items.Count);
        }

        /// <summary>
        /// The page is stored as the row's tag, so handlers can get it back through GetItemTag or
        /// ItemInfo.Tag. Column 0 shows its title and column 1 its summary.
        /// </summary>
        private void InsertGenericItem(ListViewEx lst, GenericPage pg, int imageIndex, int insertIndex)
        {
            ListViewItem item = new ListViewItem();
            lst.SetItemTag(item, pg);
            item.ImageIndex = imageIndex;
            lst.AddSimpleTextSubItem(item, "", 0, pg.Title);
            lst.AddSimpleTextSubItem(item, "", 1, pg.GetSummary());
            lst.Items.Insert(insertIndex, item);
        }

        #region Finalization

        /// <summary>
        /// Linear, case-insensitive search of the server's guest OS descriptors by id. It returns
        /// the first match, or null, and traces each candidate when asked.
        /// </summary>
        private Vmomi.Vm.GuestOsDescriptor
        _FindGOS(String key, bool trace)
        {
            foreach (Vmomi.Vm.GuestOsDescriptor god in mOptions.GuestOSDescriptor)
            {
                if (String.Compare(god.Id, key, true) == 0)
                {
                    if (trace)
                    {
                        VirtualInfrastructure.Utils.Log.Trace("...found '" + god.Id + "', match (early returning)");
                    }
                    return god;
                }
                else
                {
                    if (trace)
                    {
                        VirtualInfrastructure.Utils.Log.Trace("...found '" + god.Id + "', not a match");
                    }
                }
            }
            return null;
        }
        protected void LookupGOS()
        {
            VpxDebug.Assert((mSpec != null) && (mOptions != null),
                "Hey! LookupGOS() called before full initialization!");

            // Searches only when nothing is cached or the cached id differs from mSpec.GuestId,
            // ignoring case, so a guest change is picked up on the next GOSDescriptor read. A miss
            // caches null, so it is searched again on every read.
            if ((mGOS == null) || (String.Compare(mGOS.Id, mSpec.GuestId, true) != 0))
            {
                VirtualInfrastructure.Utils.Log.Trace("ConfigEditor.LookupGOS looking up guest id '" +
                   mSpec.GuestId + "':");
                mGOS = _FindGOS(mSpec.GuestId, true);
            }
            else
            {
                VirtualInfrastructure.Utils.Log.Trace("ConfigEditor.LookupGOS, guest id '" +
                   mSpec.GuestId + "' already loaded");
            }
        }
        #endregion

        #region Hardware Bottom Pane Message Handlers

        // Handlers named for WM_ messages they handle. No, I don't like it, but it's standard.

        private void GenericListAfterSelect(object sender, EventArgs e)
        {
            // Ignores the events raised by its own reselection below.
            if (sForcingSelection)
            {
                return;
            }

            // Empty selection: if the current option page accepts Deactivate, it is dropped. If it
            // refuses, its row is selected again with sForcingSelection set, so the event that
            // reselection raises returns at once.
            if (mListOptions.SelectedItems.Count == 0)
            {
                // Deselected: keep the current page selected unless it lets go
                if (mCurrentOptionPage != null)
                {
                    if (mCurrentOptionPage.Deactivate())
                    {
                        mCurrentOptionPage = null;
                        return;
                    }
                    sForcingSelection = true;
                    foreach (ListViewItem item in mListOptions.Items)
                    {
                        GenericPage page = (GenericPage)((ItemInfo)item.Tag).Tag;
                        if (page != null && page == mCurrentOptionPage)
                        {
                            item.Selected = true;
                            break;
                        }
                    }
                    sForcingSelection = false;
                }
                return;
            }

            // A newly selected page replaces whatever was in the options panel and is activated
            // with its list and row.
            ItemInfo ii = (ItemInfo)mListOptions.SelectedItems[0].Tag;
            VpxDebug.Assert(ii != null);
            GenericPage pg = ii.Tag as GenericPage;
            VpxDebug.Assert(pg != null);
            mPnlOptions.Controls.Clear();
            mPnlOptions.Controls.Add(pg);
            pg.Activate(mListOptions, mListOptions.SelectedItems[0]);
            mCurrentOptionPage = pg;
        }

        // Show the page of the selected hardware item and set up the Remove/Restore button
        protected void UpdateHardware()
        {
            // The panel is emptied first, so with no valid selection it stays blank and Remove
            // stays disabled.
            pnlHardware.SuspendLayout();
            pnlHardware.Controls.Clear();

            ListViewItem item = null;
            DeviceTagObject dto = null;
            if (mListViewHardware.SelectedItems.Count > 0)
            {
                item = mListViewHardware.SelectedItems[0];
                dto = ((ItemInfo)item.Tag).Tag as DeviceTagObject;
                VpxDebug.Assert(dto != null, "Hardware list item without DeviceTagObject tag!");
                if (dto == null)
                {
                    item = null;
                }
            }

            if (item == null)
            {
                btnRemove.Text = smRemove;
                btnRemove.Enabled = false;
            }
            else
            {
                TweakHardwareItem(dto);
                // Removed devices always offer Restore. Otherwise Remove is enabled only when the
                // page has a remove type, the spec has a device, the VM is not suspended, and the
                // device was either added in this session or the VM isn't powered on. For example,
                // an existing disk on a powered-on VM can't be removed, but a disk just added can.
                if (dto.op == DeviceOp.Removed)
                {
                    btnRemove.Text = smRestore;
                    btnRemove.Enabled = true;
                }
                else
                {
                    btnRemove.Text = smRemove;
                    btnRemove.Enabled = false;
                    VpxDebug.Assert(dto.page != null, "UpdateHardware: List item has no page!");
                    if (dto.page != null && dto.owner != null && dto.owner.Device != null &&
                        dto.page.RemoveType != HardwareRemoveType.None &&
                        mVMPowerState != Vmomi.VirtualMachine.PowerState.suspended)
                    {
                        if (dto.op == DeviceOp.Added)
                        {
                            btnRemove.Enabled = true;
                        }
                        else if (mVMPowerState != Vmomi.VirtualMachine.PowerState.poweredOn)
                        {
                            btnRemove.Enabled = true;
                        }
                    }
                }
                TweakHardwareItem(dto);

                // A removed device whose page has a remove type shows the shared removed page
                // instead of its own; the page is docked to fill the panel.
                HardwarePage page = dto.page;
                if (dto.op == DeviceOp.Removed && page.RemoveType != HardwareRemoveType.None)
                {
                    page = mPageRemoved;
                }
                page.Activate(dto);
                pnlHardware.Controls.Add(page);
                page.Dock = DockStyle.Fill;
            }

            pnlHardware.ResumeLayout(true);
        }

        /// <summary>
        /// Runs before the list changes selection. If the current page refuses to Deactivate, the
        /// change is cancelled and the user stays on that page.
        /// </summary>
        private void OnHardwareBeforeSelect(object sender, EvteTo.CustomControls.ListViewCancelEventArgs e)
        {
            if (sForcingSelection)
            {
                return;
            }

            ListViewEx list = sender as ListViewEx;
            VpxDebug.Assert(list != null);

            if (mCurrentSelectedPage != null)
            {
                if (!mCurrentSelectedPage.page.Deactivate())
                {
                    e.Cancel = true;
                    return;
                }
                // Cleared once the page lets go; OnHardwareSelectionChanged sets it again for the
                // new row.
                mCurrentSelectedPage = null;
            }
        }

        private void OnHardwareAfterSelect(object sender, EvteTo.CustomControls.ListViewEventArgs e)
        {
            if (sForcingSelection)
            {
                return;
            }

            if (sAvoidDoubleSelectionChanged)
            {
                sAvoidDoubleSelectionChanged = false;
                return;
            }

            // Deselection: the current page gets a chance to refuse. If it refuses, its row is
            // reselected under sForcingSelection, the next selection event is flagged to be
            // skipped, and the panel is rebuilt directly.
            if (e.Item == null)
            {					// We've been deselected.  Replay our selection.
                if (mCurrentSelectedPage != null)
                {
                    if (!mCurrentSelectedPage.page.Deactivate())
                    {
                        sForcingSelection = true;
                        if (mCurrentSelectedPage.item != null)
                        {
                            mCurrentSelectedPage.item.Selected = true;
                        }
                        sForcingSelection = false;
                        sAvoidDoubleSelectionChanged = true;
                        UpdateHardware();
                    }
                }
            }
        }

        private void OnHardwareSelectionChanged(object sender, EventArgs e)
        {
            if (sForcingSelection)
            {
                return;
            }
            if (sAvoidDoubleSelectionChanged)
            {
                sAvoidDoubleSelectionChanged = false;
                return;
            }

            ListViewEx list = sender as ListViewEx;
            VpxDebug.Assert(list == mListViewHardware, "OnHardwareSelectionChanged: Weird sender");
            if (list != mListViewHardware)
            {
                return;
            }

            // Runs on every change, including a change to no selection; only a single selected DTO
            // becomes the current page.
            UpdateHardware();

            if (list.SelectedItems.Count == 1)
            {
                ItemInfo ii = (ItemInfo)list.SelectedItems[0].Tag;
                DeviceTagObject dto = ii.Tag as DeviceTagObject;
                if (dto != null)
                {
                    mCurrentSelectedPage = dto;
                }
            }
        }

        /// <summary>
        /// Reselects the current page's row if needed, then asks that row's page to Deactivate. It
        /// returns true when nothing is selected or the page agrees.
        /// </summary>
        protected bool DeactivateCurrentHardwarePage()
        {
            SelectCurrentPage();
            if (mListViewHardware.SelectedItems.Count > 0)
            {
                ListViewItem item = mListViewHardware.SelectedItems[0];
                ItemInfo ii = (ItemInfo)item.Tag;
                if (ii != null)
                {
                    DeviceTagObject dto = ii.Tag as DeviceTagObject;
                    VpxDebug.Assert(dto != null, "DeactivateCurrentHardwarePage: Selection has no DTO");
                    if (dto != null)
                    {
                        return dto.page.Deactivate();
                    }
                }
            }
            return true;
        }

        protected bool FinalizeHardware()
        {
            // Called on OK, after the options are finalized. The current page must commit first;
            // if it refuses, nothing in the spec is touched.
            if (!DeactivateCurrentHardwarePage())
            {
                return false;
            }

            // drop device changes that carry no operation

            for (int i = OutSpec.DeviceChange.Count - 1; i >= 0; i--)
            {
                // The loop walks backwards so that RemoveAt doesn't shift entries not yet visited.
                // For example, with entries [edit, none, none], indexes 2 and 1 are removed and
                // index 0 stays.
                if (OutSpec.DeviceChange[i].Operation_ == null)
                {
                    OutSpec.DeviceChange.RemoveAt(i);
                }
            }

            //
            // Fix floppy file operation
            //
            foreach (VirtualDeviceSpec vdSpec in OutSpec.DeviceChange)
            {
                // Applies to each floppy entry left in the spec when IsFloppyCreateNew is set.
                if (vdSpec.Device is Vmomi.Vm.Device.VirtualFloppy && mIsFloppyCreateNew)
                {
                    vdSpec.FileOperation_ = Vmomi.Vm.Device.VirtualDeviceSpec.FileOperation.create;
                }
            }

            return true;
        }

        #endregion

        #region Message Handlers --  General / Indirect

        private void OnHardwareChangeView(object sender, EventArgs e)
        {
            // Toggling show-all rebuilds the list in the new mode and repaints it.
            mShowAllMode = mChkShowAll.Checked;
            PopulateHardware();
            mListViewHardware.Invalidate(true);
        }

        protected bool FinalizeOptions()
        {
            // True when no option page is active or that page accepts deactivation; false keeps
            // the dialog open.
            if (mCurrentOptionPage != null)
            {
                if (!mCurrentOptionPage.Deactivate())
                {
                    return false;
                }
            }
            return true;
        }

        // Set to removed and run fixups.  We stay visible so the user can change his mind.
        // Also, we have to stick around for DR, etc.

        protected void DoRemove(DeviceTagObject dto)
        {
            // Existing devices are only marked removed, not taken out of the spec, so the row
            // stays, struck through, and can be restored. The bus node is freed in the manager
            // that matches the device's controller, looked up among mSpec's device changes; a
            // controller key with no matching spec frees nothing.
            VpxDebug.Assert(dto.owner != null, "DoRemove: Tried to remove a non-device!");
            if (dto.owner == null)
            {
                return;
            }

            Vmomi.Vm.Device.VirtualDeviceSpec owner = dto.owner;

            if (owner.Device.ControllerKey != null)
            {
                Vmomi.Vm.Device.VirtualDeviceSpec controllerSpec =
                    ConfigHelpers.FindDevice(mSpec.DeviceChange, (int)owner.Device.ControllerKey);
                if (controllerSpec != null)
                {
                    if (controllerSpec.Device is Vmomi.Vm.Device.VirtualIDEController)
                    {
                        mBmgrIDE.RemoveDevice(owner.Device);
                    }
                    else if (controllerSpec.Device is Vmomi.Vm.Device.VirtualSCSIController)
                    {
                        mBmgrSCSI.RemoveDevice(owner.Device);
                    }
                }
            }

            // A pending create on a floppy is dropped, so removing the floppy doesn't also create
            // its file.
            if (owner.Device is Vmomi.Vm.Device.VirtualFloppy)
            {
                //Strange, if choose to delete, we need to reset file operation.
                if (owner.FileOperation_ != null
                    && owner.FileOperation_ == Vmomi.Vm.Device.VirtualDeviceSpec.FileOperation.create)
                {
                    owner.FileOperation_ = null;
                }
            }

            // The DTO's state changes first, and UpdateVMODLOp then rewrites the spec's operation
            // from it.
            dto.MarkRemoved();
            dto.UpdateVMODLOp(owner);
        }

        // Totally remove a new device added by HWz.  Re-select if this was the current selection.

        protected void DoRemoveNew(DeviceTagObject dto)
        {
            // Devices added in this session are deleted outright. The spec entry is found by
            // reference, searching from the end, and then the bus node is freed, the row is
            // removed and the entry is dropped from mSpec. Nothing happens if the spec isn't in
            // the list.
            VpxDebug.Assert(dto.owner != null, "DoRemoveNew: Tried to remove a non-device!");
            if (dto.owner == null)
            {
                return;
            }

            Vmomi.Vm.Device.VirtualDeviceSpec owner = dto.owner;
            ListViewItem removeItem = dto.item;

            int i = mSpec.DeviceChange.Count - 1;
            for (; i >= 0; i--)
            {
                if (owner == mSpec.DeviceChange[i])
                {
                    break;
                }
            }
            VpxDebug.Assert(i >= 0, "DoRemoveNew: Couldn't find DeviceSpec");
            if (i < 0)
            {
                return;
            }

            // Remove device from bus manager if we that knowledge
            if (owner.Device.ControllerKey != null)
            {
                Vmomi.Vm.Device.VirtualDeviceSpec controllerSpec =
                    ConfigHelpers.FindDevice(mSpec.DeviceChange, (int)owner.Device.ControllerKey);
                if (controllerSpec != null)
                {
                    if (controllerSpec.Device is Vmomi.Vm.Device.VirtualIDEController)
                    {
                        mBmgrIDE.RemoveDevice(owner.Device);
                    }
                    else if (controllerSpec.Device is Vmomi.Vm.Device.VirtualSCSIController)
                    {
                        mBmgrSCSI.RemoveDevice(owner.Device);
                    }
                }
            }

            if (removeItem != null)
            {
                // If the removed row is selected, the row above it is selected first; at index 0
                // the next row, index 1, is chosen instead. For example, removing row 3 selects
                // row 2.
                if (mListViewHardware.SelectedItems[0] == removeItem)
                {
                    int desiredIndex = dto.item.Index - 1;
                    if (desiredIndex < 0)
                    {
                        desiredIndex = 1;
                    }
                    mListViewHardware.Items[desiredIndex].Selected = true;
                }

                mListViewHardware.Items.Remove(removeItem);
                dto.item = null;
            }
            mSpec.DeviceChange.RemoveAt(i);
        }

        // Reinstate a deleted DTO.  Must be done to complete Undelete.

        protected void DoReinstate(DeviceTagObject dto)
        {
            // Restores a removed device. Its bus node is reclaimed if still free; if not, a new
            // node is chosen and the old op is forced to Edited. When no node is free an error is
            // shown, but the device is still reinstated. The file operation is cleared at the end,
            // cancelling any pending destroy.
            VpxDebug.Assert(dto.owner != null, "DoReinstate: Tried to reinstate a non-device!");
            if (dto.owner == null)
            {
                return;
            }

            Vmomi.Vm.Device.VirtualDeviceSpec spec = dto.owner;
            if (spec.Device.ControllerKey != null)
            {
                Vmomi.Vm.Device.VirtualDeviceSpec controllerSpec =
                     ConfigHelpers.FindDevice(mSpec.DeviceChange, (int)spec.Device.ControllerKey);
                if (controllerSpec != null)
                {
                    if (controllerSpec.Device is Vmomi.Vm.Device.VirtualIDEController)
                    {
                        if (!mBmgrIDE.ReinstateDevice(spec.Device))
                        {
                            if (!mBmgrIDE.ChooseNode(spec.Device))
                            {
                                Util.Dialogs.ShowError(PluginResource.VMConfig_ConfigEditor_FreeIDENode,
                                    PluginResource.VMConfig_ConfigEditor_RestoreDevice);
                            }
                            else
                            {
                                VpxDebug.Assert((dto.oldOp == DeviceOp.Edited ||
                                    dto.oldOp == DeviceOp.Nop),
                                    "DoReinstate: Had to change IDE node but old op was weird.");
                                dto.oldOp = DeviceOp.Edited;
                            }
                        }
                    }
                    else if (controllerSpec.Device is Vmomi.Vm.Device.VirtualSCSIController)
                    {
                        // A SCSI device whose controller is itself removed brings the controller
                        // back first through a recursive call, and the controller's row is
                        // refreshed.
                        DeviceTagObject controllerDTO = controllerSpec.ClientTag as DeviceTagObject;

                        if (controllerDTO.op == DeviceOp.Removed)
                        {
                            // autoResurrect
                            DoReinstate(controllerDTO);
                            TweakHardwareItem(controllerDTO);
                        }

                        if (!mBmgrSCSI.ReinstateDevice(spec.Device))
                        {
                            if (!mBmgrSCSI.ChooseNode(spec.Device))
                            {
                                Util.Dialogs.ShowError(PluginResource.VMConfig_ConfigEditor_FreeSCSINode,
                                    PluginResource.VMConfig_ConfigEditor_RestoreDevice);
                            }
                            else
                            {
                                VpxDebug.Assert(
                                	(dto.oldOp == DeviceOp.Edited || dto.oldOp == DeviceOp.Nop),
                                	"DoReinstate: Had to change SCSI node but old op was weird.");
                                dto.oldOp = DeviceOp.Edited;
                            }
                        }
                    }
                }
            }
            dto.MarkReinstated();
            dto.UpdateVMODLOp(spec);
            spec.FileOperation_ = null;
        }

        #endregion

        #region Message Handlers -- OK/Cancel
        #region private methods
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both finalize steps must succeed, options first; if either fails, DialogResult is
            // set to None so the dialog stays open.
            if (!FinalizeOptions() || !FinalizeHardware())
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            // Elide no-changes on MemoryMB and NumCPUs
            if (mOrigConfig != null)
            {
                // Memory and CPU count equal to the original are set to null, so the spec carries
                // only actual changes. For example, 2048 MB in both leaves MemoryMB null, while
                // 4096 against 2048 keeps 4096.
                if (mSpec.MemoryMB != null)
                {
                    if (mSpec.MemoryMB == mOrigConfig.Hardware.MemoryMB)
                    {
                        if (ConfigHelpers.DebugSpew)
                        {
                            Log.Trace("ConfigEditor: Nulling out MemoryMB as unchanged.");
                        }
                        mSpec.MemoryMB = null;
                    }
                }
                if (mSpec.NumCPUs != null)
                {
                    if (mSpec.NumCPUs == mOrigConfig.Hardware.NumCPU)
                    {
                        if (ConfigHelpers.DebugSpew)
                        {
                            Log.Trace("ConfigEditor: Nulling out NumCPUs as unchanged.");
                        }
                        mSpec.NumCPUs = null;
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        #endregion

        private void SelectCurrentPage()
        {
            // Restores the current page's row when the list has no selection, so code that reads
            // SelectedItems sees it.
            if ((mListViewHardware.SelectedItems.Count == 0) &&
                (mCurrentSelectedPage != null) &&
                (mCurrentSelectedPage.item != null)
                )
            {
                mCurrentSelectedPage.item.Selected = true;
            }
        }





        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The Remove button doubles as Restore. Unchanged and edited devices are marked
            // removed, devices added in this session are deleted, and removed ones are reinstated;
            // afterwards the panel and the button are refreshed.
            SelectCurrentPage();
            VpxDebug.Assert(mListViewHardware.SelectedItems.Count == 1, "Hey, Remove clicked with an odd selection size!");
            if (mListViewHardware.SelectedItems.Count != 1)
            {
                return;
            }

            ListViewItem item = mListViewHardware.SelectedItems[0];
            ItemInfo itemInfo = (ItemInfo)item.Tag;
            VpxDebug.Assert(itemInfo != null, "btnRemove_Click: ListViewEx inconsistency");
            if (itemInfo != null)
            {
                DeviceTagObject dto = itemInfo.Tag as DeviceTagObject;
                VpxDebug.Assert(dto != null, "btnRemove_Click: no DTO found");
                if (dto != null)
                {
                    switch (dto.op)
                    {
                        case DeviceOp.Nop:
                        case DeviceOp.Edited:
                            DoRemove(dto);
                            break;
                        case DeviceOp.Added:
                            DoRemoveNew(dto);
                            break;
                        case DeviceOp.Removed:
                            DoReinstate(dto);
                            break;
                    }
                    UpdateHardware();
                }
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // One last sync...
            if (!DeactivateCurrentHardwarePage())
            {
                // Leaves when the current page refuses Deactivate, so its pending edits are
                // committed before the wizard runs.
                return;
            }

            #region Launch Wizard
            // The off-the-cuff use simply calls this function and gets Result.  Result is the device added
            using (HWz wiz = HardwareWizardBuilder.CreateHardwareWizard(this))
            {
                wiz.owner = this;
                // The key counter is decremented before each wizard run, even a run that is
                // cancelled or produces no spec.
                mNextNewDeviceKey--;
                if (!wiz.Run(this))
                {
                    return;
                }

                VirtualDeviceSpec spec = wiz.Result;
                if (spec == null)
                {
                    return;									// It is legal for Run to not produce a spec
                }
                // A new device goes through the same page selection as existing ones, and the
                // asserts expect it to scan cleanly and report OK. The DTO is stored in the spec's
                // tag, the page gets BeforeAdd, and the new row is added selected.
                HardwarePage page = FindPage(spec.Device);
                page.ScanOptions();
                VpxDebug.Assert(page.OptionsScanResults == HardwarePage.OptionsStatus.Scanned,
                    "btnAdd_Click: Can't happen, new page rejected options");
                page.CheckDeviceStatus();
                VpxDebug.Assert(page.Status == HardwarePage.DeviceStatus.OK, "btnAdd_Click: Can't happen, new page not OK");
                DeviceTagObject dto = new DeviceTagObject(spec, page, page.NewDeviceName());
                spec.ClientTag = dto;
                page.BeforeAdd();
                AddHardwareItem(dto, true);
            }
            #endregion
        }

        #region Exceptions

        /// <summary>
        /// Identifies which required server property was null when the constructor gave up.
        /// </summary>
        public enum StartupProblems
        {
            NullConfig, NullTarget, NullOption
        }

        public class StartupException : Exception
        {
            protected StartupProblems mProblem;
            public StartupProblems Problem { get { return mProblem; } }

            /// <summary>
            /// The message names the problem through its enum name, for example NullConfig.
            /// </summary>
            public StartupException(StartupProblems problem) :
                base("Unrecoverable failure during ConfigEditor Construction (" +
                   System.Enum.GetName(typeof(StartupProblems), problem) + ")")
            {
                mProblem = problem;
            }
        }

        #endregion

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            // The help topic is the selected hardware or option page's own id. When there is none,
            // or it is empty, the tab's general id is used; that general id is also stored for
            // GetHelpID.
            string helpTopicID = string.Empty;

            if (tabs.SelectedTab.Equals(tabHardware))
            {
                mEditorHelpID = "HelpBrowser_ConfigEditor_HardwareGeneral";
                // Add the virtual hardware section, depending on whether there is
                // anything selected and what that selection is.
                if (mListViewHardware.SelectedItems.Count == 1)
                {
                    ItemInfo ii = (ItemInfo)mListViewHardware.SelectedItems[0].Tag;
                    DeviceTagObject dto = ii.Tag as DeviceTagObject;
                    if (dto != null)
                    {
                        helpTopicID = dto.page.GetHelpID();
                    }
                }
            }
            else if (tabs.SelectedTab.Equals(tabOptions))
            {
                mEditorHelpID = "HelpBrowser_ConfigEditor_OptionalGeneral";
                if (mListOptions.SelectedItems.Count > 0)
                {
                    GenericPage aPage = (GenericPage)mListOptions.GetItemTag(mListOptions.SelectedItems[0]);
                    helpTopicID = aPage.GetHelpID();
                }
            }

            if (String.IsNullOrEmpty(helpTopicID))
            {
                helpTopicID = mEditorHelpID;
            }

            pellaZa.Common.XhmHelp.NavigateToTarget(helpTopicID);
        }

        //
        // Get help
        //
        public string GetHelpID() { return mEditorHelpID; }

        private void tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Insure current option is always pushed before selecting hardware.
            if (tabs.SelectedTab.Equals(tabOptions))
            {
                GenericPage pg = GetGenericPage(mListOptions);
                if (pg != null)
                {
                    pg.Activate(mListOptions, mListOptions.SelectedItems[0]);
                }
            }
            else if (tabs.SelectedTab.Equals(tabHardware))
            {
                // Get dto of the currently selected item
                DeviceTagObject dto = GetCurrentHardwareDTO();
                if (dto != null)
                {
                    VpxDebug.Assert(dto.page != null,
                                    "ConfigEditor->tabs_SelectedIndexChanged(...) dto.page is null");
                    dto.page.Activate(dto);
                }
            }

            // Added Currently selected tab isn't getting highlighted. Force
            // them to redraw.
            tabHardware.Invalidate();
            tabOptions.Invalidate();
        }

        private GenericPage GetGenericPage(ListViewEx listView)
        {
            // Returns the selected row's page, or null when nothing is selected.
            if (listView.SelectedItems.Count > 0)
            {
                ItemInfo ii = (ItemInfo)listView.SelectedItems[0].Tag;
                VpxDebug.Assert(ii != null);
                GenericPage pg = (ii.Tag as GenericPage);
                VpxDebug.Assert(pg != null);
                return pg;
            }

            return null;
        }

        private DeviceTagObject GetCurrentHardwareDTO()
        {
            VpxDebug.Assert(null != mListViewHardware, "ConfigEditor->GetCurrentHardwareDTO(...) mListViewHardware is null");

            // Returns the tag of the first selected hardware row, or null when nothing is selected
            // or the tag isn't an ItemInfo holding a DeviceTagObject.
            DeviceTagObject retDTO = null;
            // Using the selection index is safe considering listViewHardware
            // doesn't do multi-selection.
            if (mListViewHardware.SelectedItems.Count > 0)
            {
                ItemInfo itemInfo = mListViewHardware.SelectedItems[0].Tag as ItemInfo;
                if (itemInfo != null)
                {
                    retDTO = itemInfo.Tag as DeviceTagObject;
                }
            }

            return retDTO;
        }
    }
    #endregion
}
