/*
 * Hard-disk wizard page that collects the new disk's file name, provisioning type, capacity and
 * datastore, and writes them to the disk builder. OnLoad marks the mandatory fields, wires the UI
 * triggers and the type radio binding, sizes the capacity control from the host's disk-size
 * option, and proposes a file name that no disk in the pending config spec uses yet. ValidateData
 * normalises and checks the name, resolves the destination, rejects duplicates and asks the user
 * to confirm when the datastore lacks free space. Only after all of these pass does it copy the
 * values into the builder.
 */
using System.Windows.Forms;

using EvteTo.CustomControls;
using VpxClientCommon.WizardFramework;
using VpxClientCommon.Util;


using VirtualInfrastructure.Utils;

using pellaZa.Common.WizardModel;

namespace pellaZa.VMConfig.HWzInternals.HardDisk
{
    internal class HDDiskCapacityPage : VirtualDiskBasePage
    {
        public HDDiskCapacityPage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            LoadStrings();
            // The differencing option is hidden, so users cannot choose it on this page.
            mRadioButtonDifferencing.Visible = false;
        }
        private EvteTo.CustomControls.DiskCapControl mDiskCapControl;
        private System.Windows.Forms.RadioButton mRadioButtonDynamic;
        private System.Windows.Forms.RadioButton mRadioButtonFixed;
        private System.Windows.Forms.GroupBox staticGroupBoxDataStore;
        private System.Windows.Forms.RadioButton mRadioButtonDefaultStorage;
        private System.Windows.Forms.RadioButton mRadioButtonSpecifyDataStore;
        private System.Windows.Forms.TextBox mTextBoxDataStore;
        private System.Windows.Forms.GroupBox staticGroupBoxCapacity;              
        private System.Windows.Forms.RadioButton mRadioButtonDifferencing;
        private System.Windows.Forms.TextBox mTextBoxDiskName;
        private System.Windows.Forms.GroupBox staticGroupBoxParentDiskPath;
        private System.Windows.Forms.TextBox mTextBoxParentDisk;
        private System.Windows.Forms.Label staticLabelParentDiskPath;

        private void LoadStrings()
        {
            mTitle      = PluginResource.HWz_VirtualDiskCapacityPage_Title;
            mSubtitle   = PluginResource.HWz_VirtualDiskCapacityPage_SubTitle;
            mTocEntry   = PluginResource.HWz_VirtualDiskCapacityPage_TocEntry;
            mSummaryOption = string.Empty;
        }
        /// <summary>
        /// Hardware helper created in OnLoad from the config editor's options and target; it
        /// supplies size limits, the default disk location and datastore lookups.
        /// </summary>
        private Hardware _hw;

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad (e);
            // In the designer there is no wizard to read from, so the rest of the setup is
            // skipped.
            if (this.DesignMode) return;
            ConfigEditor configEditor = ((HWz)mWizard).owner;
            _hw = new Hardware(configEditor.Options, configEditor.Target);           

            // Set up validation for the mandatory fields.
            SetMandatoryField(mTextBoxDiskName);
            SetMandatoryField(mTextBoxDataStore);
            SetMandatoryField(mTextBoxParentDisk);

            // Define relationships between custom radio buttons and the controls they enable and disable
            pellaZa.Common.UITriggers.OnCheckedEnable(mRadioButtonSpecifyDataStore, this.mTextBoxDataStore);

            // Checking differencing shows the parent disk path group and hides the capacity group.
            pellaZa.Common.UITriggers.OnCheckedVisible(this.mRadioButtonDifferencing, new Control[] { this.staticGroupBoxParentDiskPath });
            pellaZa.Common.UITriggers.OnCheckedHidden(this.mRadioButtonDifferencing, new Control[] { this.staticGroupBoxCapacity });

            // Each radio's Tag carries the disk type it stands for. The tags are set before the
            // Bind call that links the radios to the builder's backing-type switch.
            mRadioButtonDynamic.Tag = VirtualDiskBuilder.VirtualDiskType.Dynamic;
            mRadioButtonFixed.Tag = VirtualDiskBuilder.VirtualDiskType.Fixed;
            mRadioButtonDifferencing.Tag = VirtualDiskBuilder.VirtualDiskType.Differencing;
            GuiMediator.Bind(this.DiskBuilder.VirtualDiskBackingTypeSwitch, new RadioButton[] { mRadioButtonDynamic, mRadioButtonFixed, mRadioButtonDifferencing });

            // The option is read in KB and the control holds bytes, so each bound is multiplied by
            // 1024; for example, a default of 1024 KB becomes 1048576.
            Vmomi.Option.LongOption opt = _hw.GetDiskSizeKB();
            mDiskCapControl.Value = opt.DefaultValue * 1024L;
            mDiskCapControl.SetRange(opt.Min * 1024L, opt.Max * 1024L);
            // Default storage is preselected rather than a user-specified datastore.
            this.mRadioButtonDefaultStorage.Checked = true;

            ChooseDefaultDiskName();
        }

        /// <summary>
        /// Chooses a name for a new disk.  Checks for uniqueness against the datastore where
        /// the new disk will be placed.  Ideally this would check all datastores assigned to the
        /// virtual machine but we can't because that would over-commit all those datastores.
        /// </summary>
        private void ChooseDefaultDiskName()
        {
            // The VM name is escaped before it seeds the name sequence. The first candidate whose
            // full path under the default disk location is not used by a pending disk is written
            // to the name box. If every candidate is taken, the box keeps its previous text.
            string safeVmName = WZCommon.EscapeFileName(DiskBuilder.VirtualContext.OutputDeviceSpecs.Name);

            // reserve room for ".vhd" in the filename
            System.Collections.Generic.IEnumerable<string> iterator =
                NameSequenceGenerator.Create (safeVmName, 260 - ".vhd".Length, "_"/*e.g. separator*/, 1/*e.g. endIndex*/);

            foreach (string name in iterator)
            {
                string candidate = name + ".vhd";
                string fqtn = System.IO.Path.Combine (_hw.DiskDefaultLocation, candidate);
                if (FindDiskByAbsPath (fqtn) == false)
                {
                    mTextBoxDiskName.Text = candidate;
                    break;
                }
            }
        }
        /// <summary>
        /// Scans the device changes in the pending config spec. For each disk whose backing can be
        /// read as a VHD backing, it compares the backing's Connection with the given path,
        /// ignoring case.
        /// </summary>
        private bool FindDiskByAbsPath (string fullDiskName)
        {
            Vmomi.Vm.ConfigSpec cfgSpec = DiskBuilder.VirtualContext.OutputDeviceSpecs;
            foreach (Vmomi.Vm.Device.VirtualDeviceSpec spec in cfgSpec.DeviceChange)
            {

                Vmomi.Vm.Device.VirtualDisk disk = spec.Device as Vmomi.Vm.Device.VirtualDisk;
                if (disk != null)
                {
                    CommonVhdBackingInfo backingInfo = CommonVhdBackingInfo.Create (disk.Backing);
                    if (backingInfo != null &&
                         string.Equals (backingInfo.Connection, fullDiskName, System.StringComparison.OrdinalIgnoreCase))
                    {

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Each time the page is shown, focus goes to the name box and the mandatory-field checks
        /// run again.
        /// </summary>
        public override void OnActivate()
        {
            mTextBoxDiskName.Focus();
            CheckMandatoryFields();
        }
        /// <summary>
        /// Checks if the disk's datastore has enough available space.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="requestSizeInKB"></param>
        /// <returns></returns>
        private bool ConfirmDatastoreCapacity (string location, long requestSizeInKB)
        {
            Vmomi.Vm.DatastoreInfo datastore = null;

            // Network paths skip the datastore lookup, so no space check is made for them.
            if (!WZCommon.IsNetworkPath (location))
            {
                datastore = _hw.FindDatastore (location);
            }
            // The request is converted from KB to bytes before the comparison with FreeSpace; for
            // example, 10485760 KB becomes 10737418240 bytes.
            if (datastore != null && requestSizeInKB * 1024L > datastore.Datastore.FreeSpace)
            {
                string msg;
                switch (DiskBuilder.VirtualDiskBackingType)
                {
                    case VirtualDiskBuilder.VirtualDiskType.Dynamic:
                        msg = Errors.DiskDynamicOvercommit (requestSizeInKB * 1024L, datastore.Datastore.FreeSpace, datastore.Name);
                        break;

                    case VirtualDiskBuilder.VirtualDiskType.Fixed:
                        msg = Errors.DiskFixedDiskTooLargeWarning (requestSizeInKB * 1024L, datastore.Datastore.FreeSpace, datastore.Name);
                        break;

                    // Any other disk type that would overcommit fails without showing a dialog.
                    default: return false;
                }

                // Cancel is the default button, so pressing Enter rejects the overcommit; only OK
                // lets validation continue.
                DialogResult result = Dialogs.ShowWarning (msg, PluginResource.VMConfig_HDDiskCapPage_Caption,
                                                 MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2);
                return result == DialogResult.OK;
            }
            return true;
        }

        public override PageValidationResult ValidateData()
        {
            // The checks run in order. The first failure shows an error, focuses the offending box
            // and stops validation; builder fields are written only after every check passes.
            string sDiskName = mTextBoxDiskName.Text.Trim();

            // append ".vhd" if user didn't specify an extension
            if (!sDiskName.EndsWith (".vhd", System.StringComparison.OrdinalIgnoreCase))
            {
                // For example, "data" becomes "data.vhd" in both the local value and the text box,
                // while "DATA.VHD" is kept as it is.
                sDiskName += ".vhd";
                mTextBoxDiskName.Text = sDiskName;
            }

            if (WZCommon.HasInvalidFilenameChars (sDiskName))
            {
                Dialogs.ShowError (PluginResource.CreateVM_NewDisk_Error_InvalidName);
                mTextBoxDiskName.Focus ();
                return PageValidationResult.Fail;
            }
            // The length check runs after the extension is added, so a 258-character name typed
            // without an extension fails at 262.
            if (sDiskName.Length > 260)
            {
                Dialogs.ShowError (Errors.DiskNameTooLong (260));
                mTextBoxDiskName.Focus ();
                return PageValidationResult.Fail;
            }


            string destinationPath;
            if (mRadioButtonSpecifyDataStore.Checked)
            {		
                string sDataStore = mTextBoxDataStore.Text.Trim();		
                // A typed datastore must pass VerifyValidTargetPath; when default storage is
                // selected, the builder's default datastore is used instead.
                ModelValidationResult path = WZCommon.VerifyValidTargetPath(_hw, sDataStore);
                if (!(bool)path)
                {
                    Dialogs.ShowError (Errors.DiskDatastoreError (path.ErrorMessage));
                    mTextBoxDataStore.Focus ();
                    return PageValidationResult.Fail;
                }
                destinationPath = sDataStore;
            }
            else
                destinationPath = DiskBuilder.GetDefaultDatastore();

            // check for a duplicate
            string target = System.IO.Path.Combine (destinationPath, sDiskName);
            // Uses the same lookup as ChooseDefaultDiskName, but against the resolved destination,
            // so a name already used there by a pending disk is refused.
            if (FindDiskByAbsPath (target))
            {
                Dialogs.ShowError (PluginResource.VMConfig_HPVirtualDisk_DuplicateBackingFile);
                mTextBoxDiskName.Focus ();
                return PageValidationResult.Fail;                
            }
            // Integer division drops any remainder below 1 KB before the space check; the builder
            // still receives the exact byte value.
            long KB = mDiskCapControl.Value / 1024L;
            if (!ConfirmDatastoreCapacity (destinationPath, KB))
                return PageValidationResult.Fail;

            DiskBuilder.DiskName = sDiskName;
            DiskBuilder.Datastore = destinationPath;
            DiskBuilder.CapacityInBytes = mDiskCapControl.Value;
            DiskBuilder.CapacityString = mDiskCapControl.ValueString;

            return PageValidationResult.Success;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.GroupBox staticGroupBoxDiskName;
            System.Windows.Forms.Label staticLabelDiskName;
            System.Windows.Forms.Label staticLabelDiskSize;
            System.Windows.Forms.GroupBox staticGroupBoxDiskProv;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HDDiskCapacityPage));
            this.mTextBoxDiskName = new System.Windows.Forms.TextBox();
            this.mRadioButtonDynamic = new System.Windows.Forms.RadioButton();
            this.mRadioButtonFixed = new System.Windows.Forms.RadioButton();
            this.mRadioButtonDifferencing = new System.Windows.Forms.RadioButton();
            this.staticGroupBoxCapacity = new System.Windows.Forms.GroupBox();
            this.mDiskCapControl = new EvteTo.CustomControls.DiskCapControl();
            this.staticGroupBoxDataStore = new System.Windows.Forms.GroupBox();
            this.mTextBoxDataStore = new System.Windows.Forms.TextBox();
            this.mRadioButtonSpecifyDataStore = new System.Windows.Forms.RadioButton();
            this.mRadioButtonDefaultStorage = new System.Windows.Forms.RadioButton();
            this.staticGroupBoxParentDiskPath = new System.Windows.Forms.GroupBox();
            this.mTextBoxParentDisk = new System.Windows.Forms.TextBox();
            this.staticLabelParentDiskPath = new System.Windows.Forms.Label();
            staticGroupBoxDiskName = new System.Windows.Forms.GroupBox();
            staticLabelDiskName = new System.Windows.Forms.Label();
            staticLabelDiskSize = new System.Windows.Forms.Label();
            staticGroupBoxDiskProv = new System.Windows.Forms.GroupBox();
            staticGroupBoxDiskName.SuspendLayout();
            staticGroupBoxDiskProv.SuspendLayout();
            this.staticGroupBoxCapacity.SuspendLayout();
            this.staticGroupBoxDataStore.SuspendLayout();
            this.staticGroupBoxParentDiskPath.SuspendLayout();
            this.SuspendLayout();
            // 
            // staticGroupBoxDiskName
            // 
            staticGroupBoxDiskName.Controls.Add(this.mTextBoxDiskName);
            staticGroupBoxDiskName.Controls.Add(staticLabelDiskName);
            resources.ApplyResources(staticGroupBoxDiskName, "staticGroupBoxDiskName");
            staticGroupBoxDiskName.Name = "staticGroupBoxDiskName";
            staticGroupBoxDiskName.TabStop = false;
            // 
            // mTextBoxDiskName
            // 
            resources.ApplyResources(this.mTextBoxDiskName, "mTextBoxDiskName");
            this.mTextBoxDiskName.Name = "mTextBoxDiskName";
            // 
            // staticLabelDiskName
            // 
            resources.ApplyResources(staticLabelDiskName, "staticLabelDiskName");
            staticLabelDiskName.Name = "staticLabelDiskName";
            // 
            // staticLabelDiskSize
            // 
            resources.ApplyResources(staticLabelDiskSize, "staticLabelDiskSize");
            staticLabelDiskSize.Name = "staticLabelDiskSize";
            // 
            // staticGroupBoxDiskProv
            // 
            staticGroupBoxDiskProv.Controls.Add(this.mRadioButtonDynamic);
            staticGroupBoxDiskProv.Controls.Add(this.mRadioButtonFixed);
            staticGroupBoxDiskProv.Controls.Add(this.mRadioButtonDifferencing);
            resources.ApplyResources(staticGroupBoxDiskProv, "staticGroupBoxDiskProv");
            staticGroupBoxDiskProv.Name = "staticGroupBoxDiskProv";
            staticGroupBoxDiskProv.TabStop = false;
            // 
            // mRadioButtonDynamic
            // 
            resources.ApplyResources(this.mRadioButtonDynamic, "mRadioButtonDynamic");
            this.mRadioButtonDynamic.Name = "mRadioButtonDynamic";
            this.mRadioButtonDynamic.UseVisualStyleBackColor = true;
            this.mRadioButtonDynamic.CheckedChanged += new System.EventHandler(this.mRadioButtonVirtualDiskType_CheckedChanged);
            // 
            // mRadioButtonFixed
            // 
            resources.ApplyResources(this.mRadioButtonFixed, "mRadioButtonFixed");
            this.mRadioButtonFixed.Name = "mRadioButtonFixed";
            this.mRadioButtonFixed.UseVisualStyleBackColor = true;
            this.mRadioButtonFixed.CheckedChanged += new System.EventHandler(this.mRadioButtonVirtualDiskType_CheckedChanged);
            // 
            // mRadioButtonDifferencing
            // 
            resources.ApplyResources(this.mRadioButtonDifferencing, "mRadioButtonDifferencing");
            this.mRadioButtonDifferencing.Name = "mRadioButtonDifferencing";
            this.mRadioButtonDifferencing.UseVisualStyleBackColor = true;
            this.mRadioButtonDifferencing.CheckedChanged += new System.EventHandler(this.mRadioButtonVirtualDiskType_CheckedChanged);
            // 
            // staticGroupBoxCapacity
            // 
            this.staticGroupBoxCapacity.Controls.Add(this.mDiskCapControl);
            this.staticGroupBoxCapacity.Controls.Add(staticLabelDiskSize);
            resources.ApplyResources(this.staticGroupBoxCapacity, "staticGroupBoxCapacity");
            this.staticGroupBoxCapacity.Name = "staticGroupBoxCapacity";
            this.staticGroupBoxCapacity.TabStop = false;
            // 
            // mDiskCapControl
            // 
            resources.ApplyResources(this.mDiskCapControl, "mDiskCapControl");
            this.mDiskCapControl.Maximum = 4398046511104L;
            this.mDiskCapControl.Minimum = 1048576L;
            this.mDiskCapControl.Name = "mDiskCapControl";
            this.mDiskCapControl.Value = 4294967296L;
            // 
            // staticGroupBoxDataStore
            // 
            this.staticGroupBoxDataStore.Controls.Add(this.mTextBoxDataStore);
            this.staticGroupBoxDataStore.Controls.Add(this.mRadioButtonSpecifyDataStore);
            this.staticGroupBoxDataStore.Controls.Add(this.mRadioButtonDefaultStorage);
            resources.ApplyResources(this.staticGroupBoxDataStore, "staticGroupBoxDataStore");
            this.staticGroupBoxDataStore.Name = "staticGroupBoxDataStore";
            this.staticGroupBoxDataStore.TabStop = false;
            // 
            // mTextBoxDataStore
            // 
            resources.ApplyResources(this.mTextBoxDataStore, "mTextBoxDataStore");
            this.mTextBoxDataStore.Name = "mTextBoxDataStore";
            this.mTextBoxDataStore.TabStop = false;
            // 
            // mRadioButtonSpecifyDataStore
            // 
            resources.ApplyResources(this.mRadioButtonSpecifyDataStore, "mRadioButtonSpecifyDataStore");
            this.mRadioButtonSpecifyDataStore.Name = "mRadioButtonSpecifyDataStore";
            this.mRadioButtonSpecifyDataStore.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonDefaultStorage
            // 
            resources.ApplyResources(this.mRadioButtonDefaultStorage, "mRadioButtonDefaultStorage");
            this.mRadioButtonDefaultStorage.Name = "mRadioButtonDefaultStorage";
            this.mRadioButtonDefaultStorage.UseVisualStyleBackColor = true;
            // 
            // staticGroupBoxParentDiskPath
            // 
            this.staticGroupBoxParentDiskPath.Controls.Add(this.mTextBoxParentDisk);
            this.staticGroupBoxParentDiskPath.Controls.Add(this.staticLabelParentDiskPath);
            resources.ApplyResources(this.staticGroupBoxParentDiskPath, "staticGroupBoxParentDiskPath");
            this.staticGroupBoxParentDiskPath.Name = "staticGroupBoxParentDiskPath";
            this.staticGroupBoxParentDiskPath.TabStop = false;
            // 
            // mTextBoxParentDisk
            // 
            resources.ApplyResources(this.mTextBoxParentDisk, "mTextBoxParentDisk");
            this.mTextBoxParentDisk.Name = "mTextBoxParentDisk";
            this.mTextBoxParentDisk.TabStop = false;
            // 
            // staticLabelParentDiskPath
            // 
            resources.ApplyResources(this.staticLabelParentDiskPath, "staticLabelParentDiskPath");
            this.staticLabelParentDiskPath.Name = "staticLabelParentDiskPath";
            // 
            // HDDiskCapacityPage
            // 
            this.Controls.Add(staticGroupBoxDiskName);
            this.Controls.Add(this.staticGroupBoxCapacity);
            this.Controls.Add(staticGroupBoxDiskProv);
            this.Controls.Add(this.staticGroupBoxParentDiskPath);
            this.Controls.Add(this.staticGroupBoxDataStore);
            resources.ApplyResources(this, "$this");
            this.Name = "HDDiskCapacityPage";
            staticGroupBoxDiskName.ResumeLayout(false);
            staticGroupBoxDiskName.PerformLayout();
            staticGroupBoxDiskProv.ResumeLayout(false);
            staticGroupBoxDiskProv.PerformLayout();
            this.staticGroupBoxCapacity.ResumeLayout(false);
            this.staticGroupBoxCapacity.PerformLayout();
            this.staticGroupBoxDataStore.ResumeLayout(false);
            this.staticGroupBoxDataStore.PerformLayout();
            this.staticGroupBoxParentDiskPath.ResumeLayout(false);
            this.staticGroupBoxParentDiskPath.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// All three type radios share this handler, so the mandatory fields are checked again
        /// whenever the disk type changes.
        /// </summary>
        private void mRadioButtonVirtualDiskType_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckMandatoryFields();
        }
    }
}
