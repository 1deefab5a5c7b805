/*
 * Edits a virtual machine's CPU count and CPU allocation (shares, reservation, limit) as one page
 * of the configuration editor, reading from and writing straight into the editor's OutSpec.
 * Activate rebuilds the CPU-count list from the hardware options, filtered by host CPUs, guest OS
 * maximum and power state, then seeds the allocation controls through WeightSet, ReservationSet
 * and LimitSet. Reservation and limit each pair a trackbar with a spinner: the spinner handler
 * copies into the bar and calls the bar handler, which clamps, records the last accepted value and
 * writes OutSpec.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vmomi.Host;
using Vmomi.Vm.Device;
using VirtualInfrastructure;
using VpxClientCommon;
using VpxClientCommon.Util;
using static System.String;
using PowerState = Vmomi.VirtualMachine.PowerState;

namespace pellaZa.VMConfig
{
   public class HPVirtualCPU : HardwarePage
   {
      /// <summary>
      /// Range for the shares spinner, applied in Activate; it matches the Minimum and Maximum set
      /// in InitializeComponent.
      /// </summary>
      const int WeightMin    = 1;
      const int WeightMax    = 10000;

      /// <summary>
      /// Range shared by the reservation and limit controls, spinners and trackbars alike, applied
      /// in Activate.
      /// </summary>
      const int PercentMin   = 0;
      const int PercentMax   = 100;

      private System.Windows.Forms.Label mWarning;
      private System.Windows.Forms.Label mVirtProcLbl;
      private System.Windows.Forms.ComboBox mCmbCPUs;
      private System.Windows.Forms.GroupBox mGbxResAlloc;
      private System.Windows.Forms.Panel mWeightGroup;
      private System.Windows.Forms.TableLayoutPanel mWeightTableLayout;
      private System.Windows.Forms.Panel mWeightControls;
      private System.Windows.Forms.Label mLabWeight;
      private System.Windows.Forms.Panel mReservationGroup;
      private System.Windows.Forms.TableLayoutPanel mReservationTableLayout;
      private System.Windows.Forms.Panel mReservationControls;
      private System.Windows.Forms.TrackBar mBarMin;
      private System.Windows.Forms.Label mLabUnits;
      private System.Windows.Forms.Label mLabReservation;
      private System.Windows.Forms.Panel mLimitGroup;
      private System.Windows.Forms.TableLayoutPanel mLimitTableLayout;
      private System.Windows.Forms.Panel mLimitControls;
      private System.Windows.Forms.TrackBar mBarMax;
      private System.Windows.Forms.Label mLabLimit;
      private NumericUpDownEx mSpinMin;
      private NumericUpDownEx mSpinMax;
      private NumericUpDownEx mSpinWeight;

      /// <summary>
      /// Last accepted weight, reservation and limit; -1 means not yet seeded, and each
      /// value-changed handler returns early while its field is -1, so designer setup does not
      /// touch OutSpec.
      /// </summary>
      int mOldWeight = -1;
      int mOldReserv = -1;
      int mOldLimit = -1;

      #region Constructors
      //
      //    Constructors
      //
      public HPVirtualCPU()
      {
         InitializeComponent();
         mHelpID = "HelpBrowser_ConfigEditor_HPVirtualCPU";
      }

      public HPVirtualCPU(ConfigEditor ce, Vmomi.Vm.Device.VirtualDevice device) : base(ce, device)
      {
         InitializeComponent();
         mHelpID = "HelpBrowser_ConfigEditor_HPVirtualCPU";
      }
      #endregion

      /// <summary>
      /// The CPU page cannot be removed from the hardware list.
      /// </summary>
      public override HardwareRemoveType RemoveType
      {
         get { return HardwareRemoveType.None; }
      }

      public override string NewDeviceName()
      {
         return PluginResource.CfgEdit_HPVirtualCPU_Label;
      }

      /// <summary>
      /// Works with no device behind it; the summary is the format string filled with OutSpec's
      /// current CPU count.
      /// </summary>
      public override string SummarizeDevice()
      {
         VpxDebug.Assert(mDevice == null, "HPVirtualCPU should never be called on a VirtualDevice");
         return string.Format(mSummaryFormat, mCE.OutSpec.NumCPUs);
      }

      string mSummaryFormat = PluginResource.CfgEdit_HPVirtualCPU_SummaryFormat;

      /// <summary>
      /// Returning false means no VirtualDevice is matched to this page.
      /// </summary>
      public static bool HandlesDevice(Vmomi.Vm.Device.VirtualDevice dev)
      {
         return false;
      }

      /// <summary>
      /// Reported as editable on a running VM; Activate disables only the CPU count combo and its
      /// label when not powered off, and nothing here disables the allocation controls.
      /// </summary>
      public override bool HotEditable
      {
         get { return true; }
      }

      /// <summary>
      /// Only a status that is still OK is downgraded, so an earlier non-OK status is kept; a
      /// read-only CPU count marks the page Underprivileged.
      /// </summary>
      public override void CheckPrivileges()
      {
         if(mStatus != DeviceStatus.OK)
            return;

         if(mCE.Options.HardwareOptions.NumCpuReadonly)
            mStatus = DeviceStatus.Underprivileged;
      }

      public override void Activate(object token)
      {
         base.Activate(token);

         // Cleared while the combo is rebuilt so SelectedIndexChanged, raised when items are
         // cleared and SelectedIndex is set, does not write OutSpec or mark the editor dirty.
         mIsActivated = false;

         VpxDebug.Assert( mCE.VMPowerState == PowerState.poweredOff || mCE.OrigConfig != null,
             PluginResource.VMConfig_HPVirtualCPU_VMNotPowerOn);
         var GOSDescriptor = mCE.GOSDescriptor;
         VpxDebug.Assert(GOSDescriptor != null,
            "No guest os with key '" + mCE.OutSpec.GuestId + "' is listed. Assuming GOS does not limit #cpus.");
         // -1 when the guest OS is unknown; the filter below applies the guest limit only when it
         // is positive, and the host limit likewise only when positive.
         var maxVcpu = GOSDescriptor != null ? GOSDescriptor.SupportedMaxCPUs : -1;
         var hostAvailCpu = mCE.Target.NumCpus;

         // Both are true only when powered off, so on a running VM only the original count passes
         // the third filter.
         var canIncrease = mCE.VMPowerState == PowerState.poweredOff;
         var canDecrease = mCE.VMPowerState == PowerState.poweredOff;


         mCmbCPUs.Items.Clear();
         // Example: options 1, 2, 4, 8, a host with 4 CPUs, guest maximum 8, original count 2:
         // powered off the list is 1, 2, 4 (8 exceeds the host); powered on it is just 2. With no
         // OrigConfig only the host and guest limits apply.
         foreach(int count in mCE.Options.HardwareOptions.NumCPU)
         {
            // #cpus can't be greater than the # host available
            if(hostAvailCpu > 0 && count > hostAvailCpu)
               continue;

            // #cpus which exceed the guest os allowed #cpus are not allowed
            if(maxVcpu > 0 && count > maxVcpu)
               continue;

            // if the dlg can't decrease #cpus, then the original value is the min
            // if the dlg can't increase #cpus, then the original value is the max
            if(mCE.OrigConfig == null ||
               ((count == mCE.OrigConfig.Hardware.NumCPU) ||
                (count < mCE.OrigConfig.Hardware.NumCPU && canDecrease) ||
                (count > mCE.OrigConfig.Hardware.NumCPU && canIncrease)))
            {
               mCmbCPUs.Items.Add(count.ToString());
               if(count == mCE.OutSpec.NumCPUs)
                  mCmbCPUs.SelectedIndex = mCmbCPUs.Items.Count - 1;
            }
         }

         // Configured CPU count was not found above, so add it for select
         if(mCmbCPUs.SelectedIndex < 0)
         {
            // Reached when OutSpec's count was filtered out or absent from the options; after the
            // warning it is appended anyway so the combo still shows the configured value.
            Dialogs.ShowWarning( 
               PluginResource.VMConfig_HPVirtualCPU_VMConfiguredCPU, 
               PluginResource.VMConfig_HPVirtualCPU_VMProperties,
               MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
            mCmbCPUs.Items.Add(mCE.OutSpec.NumCPUs.ToString());
            mCmbCPUs.SelectedIndex = mCmbCPUs.Items.Count - 1;
         }

         mCmbCPUs.Enabled = mVirtProcLbl.Enabled =
                            (mCE.VMPowerState == PowerState.poweredOff);

         // Bounds are set before the values so the Set methods below clamp against these ranges
         // rather than the designer defaults.
         WeightSpinLowerBound = WeightMin;
         WeightSpinUpperBound = WeightMax;
         MinSpinLowerBound = MinBarLowerBound = PercentMin;
         MinSpinUpperBound = MinBarUpperBound = PercentMax;
         MaxSpinLowerBound = MaxBarLowerBound = PercentMin;
         MaxSpinUpperBound = MaxBarUpperBound = PercentMax;

         // Each Set call assigns its mOld field, which from then on lets the matching
         // value-changed handlers act on user edits.
         WeightSet(mCE.OutSpec.CpuAllocation.Shares.Shares);
         ReservationSet((int) mCE.OutSpec.CpuAllocation.Reservation.Value);
         LimitSet((int) mCE.OutSpec.CpuAllocation.Limit.Value);

         mIsActivated = true;
      }

      #region Component Designer generated code
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if(disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Each allocation row is a two-column table, label in column 0 and a control panel in column
      /// 1; the ValueChanged handlers wired here fire during this setup, which the -1 sentinels
      /// ignore.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPVirtualCPU));
         this.mVirtProcLbl = new System.Windows.Forms.Label();
         this.mCmbCPUs = new System.Windows.Forms.ComboBox();
         this.mWarning = new System.Windows.Forms.Label();
         this.mGbxResAlloc = new System.Windows.Forms.GroupBox();
         this.mWeightGroup = new System.Windows.Forms.Panel();
         this.mWeightTableLayout = new System.Windows.Forms.TableLayoutPanel();
         this.mWeightControls = new System.Windows.Forms.Panel();
         this.mSpinWeight = new NumericUpDownEx();
         this.mLabWeight = new System.Windows.Forms.Label();
         this.mReservationGroup = new System.Windows.Forms.Panel();
         this.mReservationTableLayout = new System.Windows.Forms.TableLayoutPanel();
         this.mReservationControls = new System.Windows.Forms.Panel();
         this.mBarMin = new System.Windows.Forms.TrackBar();
         this.mSpinMin = new NumericUpDownEx();
         this.mLabUnits = new System.Windows.Forms.Label();
         this.mLabReservation = new System.Windows.Forms.Label();
         this.mLimitGroup = new System.Windows.Forms.Panel();
         this.mLimitTableLayout = new System.Windows.Forms.TableLayoutPanel();
         this.mLimitControls = new System.Windows.Forms.Panel();
         this.mSpinMax = new NumericUpDownEx();
         this.mBarMax = new System.Windows.Forms.TrackBar();
         this.mLabLimit = new System.Windows.Forms.Label();
         this.mGbxResAlloc.SuspendLayout();
         this.mWeightGroup.SuspendLayout();
         this.mWeightTableLayout.SuspendLayout();
         this.mWeightControls.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.mSpinWeight)).BeginInit();
         this.mReservationGroup.SuspendLayout();
         this.mReservationTableLayout.SuspendLayout();
         this.mReservationControls.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.mBarMin)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.mSpinMin)).BeginInit();
         this.mLimitGroup.SuspendLayout();
         this.mLimitTableLayout.SuspendLayout();
         this.mLimitControls.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.mSpinMax)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.mBarMax)).BeginInit();
         this.SuspendLayout();
            // 
            // mVirtProcLbl
            // 
            resources.ApplyResources(this.mVirtProcLbl, "mVirtProcLbl");
            this.mVirtProcLbl.Name = "mVirtProcLbl";
            // 
            // mCmbCPUs
            // 
            this.mCmbCPUs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.mCmbCPUs, "mCmbCPUs");
            this.mCmbCPUs.Items.AddRange(new object[] {
            resources.GetString("mCmbCPUs.Items"),
            resources.GetString("mCmbCPUs.Items1"),
            resources.GetString("mCmbCPUs.Items2")});
            this.mCmbCPUs.Name = "mCmbCPUs";
            this.mCmbCPUs.SelectedIndexChanged += new System.EventHandler(this.mCmbCPUs_SelectedIndexChanged);
            // 
            // mWarning
            // 
            resources.ApplyResources(this.mWarning, "mWarning");
            this.mWarning.Name = "mWarning";
            // 
            // mGbxResAlloc
            // 
            this.mGbxResAlloc.Controls.Add(this.mWeightGroup);
            this.mGbxResAlloc.Controls.Add(this.mReservationGroup);
            this.mGbxResAlloc.Controls.Add(this.mLimitGroup);
            this.mGbxResAlloc.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.mGbxResAlloc, "mGbxResAlloc");
            this.mGbxResAlloc.Name = "mGbxResAlloc";
            this.mGbxResAlloc.TabStop = false;
            // 
            // mWeightGroup
            // 
            this.mWeightGroup.Controls.Add(this.mWeightTableLayout);
            resources.ApplyResources(this.mWeightGroup, "mWeightGroup");
            this.mWeightGroup.Name = "mWeightGroup";
            // 
            // mWeightTableLayout
            // 
            resources.ApplyResources(this.mWeightTableLayout, "mWeightTableLayout");
            this.mWeightTableLayout.Controls.Add(this.mWeightControls, 1, 0);
            this.mWeightTableLayout.Controls.Add(this.mLabWeight, 0, 0);
            this.mWeightTableLayout.Name = "mWeightTableLayout";
            // 
            // mWeightControls
            // 
            this.mWeightControls.Controls.Add(this.mSpinWeight);
            resources.ApplyResources(this.mWeightControls, "mWeightControls");
            this.mWeightControls.Name = "mWeightControls";
            // 
            // mSpinWeight
            // 
            resources.ApplyResources(this.mSpinWeight, "mSpinWeight");
            this.mSpinWeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.mSpinWeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.mSpinWeight.Name = "mSpinWeight";
            this.mSpinWeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.mSpinWeight.ValueChanged += new System.EventHandler(this.OnSpinWeight_ValueChanged);
            // 
            // mLabWeight
            // 
            resources.ApplyResources(this.mLabWeight, "mLabWeight");
            this.mLabWeight.Name = "mLabWeight";
            // 
            // mReservationGroup
            // 
            this.mReservationGroup.Controls.Add(this.mReservationTableLayout);
            resources.ApplyResources(this.mReservationGroup, "mReservationGroup");
            this.mReservationGroup.Name = "mReservationGroup";
            // 
            // mReservationTableLayout
            // 
            resources.ApplyResources(this.mReservationTableLayout, "mReservationTableLayout");
            this.mReservationTableLayout.Controls.Add(this.mReservationControls, 1, 0);
            this.mReservationTableLayout.Controls.Add(this.mLabReservation, 0, 0);
            this.mReservationTableLayout.Name = "mReservationTableLayout";
            // 
            // mReservationControls
            // 
            this.mReservationControls.Controls.Add(this.mBarMin);
            this.mReservationControls.Controls.Add(this.mSpinMin);
            this.mReservationControls.Controls.Add(this.mLabUnits);
            resources.ApplyResources(this.mReservationControls, "mReservationControls");
            this.mReservationControls.Name = "mReservationControls";
            // 
            // mBarMin
            // 
            resources.ApplyResources(this.mBarMin, "mBarMin");
            this.mBarMin.Name = "mBarMin";
            this.mBarMin.TickStyle = System.Windows.Forms.TickStyle.None;
            this.mBarMin.ValueChanged += new System.EventHandler(this.OnBarMin_ValueChanged);
            // 
            // mSpinMin
            // 
            resources.ApplyResources(this.mSpinMin, "mSpinMin");
            this.mSpinMin.Name = "mSpinMin";
            this.mSpinMin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.mSpinMin.ValueChanged += new System.EventHandler(this.OnSpinMin_ValueChanged);
            // 
            // mLabUnits
            // 
            resources.ApplyResources(this.mLabUnits, "mLabUnits");
            this.mLabUnits.Name = "mLabUnits";
            // 
            // mLabReservation
            // 
            resources.ApplyResources(this.mLabReservation, "mLabReservation");
            this.mLabReservation.Name = "mLabReservation";
            // 
            // mLimitGroup
            // 
            this.mLimitGroup.Controls.Add(this.mLimitTableLayout);
            resources.ApplyResources(this.mLimitGroup, "mLimitGroup");
            this.mLimitGroup.Name = "mLimitGroup";
            // 
            // mLimitTableLayout
            // 
            resources.ApplyResources(this.mLimitTableLayout, "mLimitTableLayout");
            this.mLimitTableLayout.Controls.Add(this.mLimitControls, 1, 0);
            this.mLimitTableLayout.Controls.Add(this.mLabLimit, 0, 0);
            this.mLimitTableLayout.Name = "mLimitTableLayout";
            // 
            // mLimitControls
            // 
            this.mLimitControls.Controls.Add(this.mSpinMax);
            this.mLimitControls.Controls.Add(this.mBarMax);
            resources.ApplyResources(this.mLimitControls, "mLimitControls");
            this.mLimitControls.Name = "mLimitControls";
            // 
            // mSpinMax
            // 
            resources.ApplyResources(this.mSpinMax, "mSpinMax");
            this.mSpinMax.Name = "mSpinMax";
            this.mSpinMax.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.mSpinMax.ValueChanged += new System.EventHandler(this.OnSpinMax_ValueChanged);
            // 
            // mBarMax
            // 
            resources.ApplyResources(this.mBarMax, "mBarMax");
            this.mBarMax.Name = "mBarMax";
            this.mBarMax.TickStyle = System.Windows.Forms.TickStyle.None;
            this.mBarMax.ValueChanged += new System.EventHandler(this.OnBarMax_ValueChanged);
            // 
            // mLabLimit
            // 
            resources.ApplyResources(this.mLabLimit, "mLabLimit");
            this.mLabLimit.Name = "mLabLimit";
            // 
            // HPVirtualCPU
            // 
            this.Controls.Add(this.mGbxResAlloc);
            this.Controls.Add(this.mWarning);
            this.Controls.Add(this.mCmbCPUs);
            this.Controls.Add(this.mVirtProcLbl);
            resources.ApplyResources(this, "$this");
            this.Name = "HPVirtualCPU";
            this.mGbxResAlloc.ResumeLayout(false);
            this.mWeightGroup.ResumeLayout(false);
            this.mWeightTableLayout.ResumeLayout(false);
            this.mWeightControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mSpinWeight)).EndInit();
            this.mReservationGroup.ResumeLayout(false);
            this.mReservationTableLayout.ResumeLayout(false);
            this.mReservationControls.ResumeLayout(false);
            this.mReservationControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBarMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSpinMin)).EndInit();
            this.mLimitGroup.ResumeLayout(false);
            this.mLimitTableLayout.ResumeLayout(false);
            this.mLimitControls.ResumeLayout(false);
            this.mLimitControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mSpinMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mBarMax)).EndInit();
            this.ResumeLayout(false);
                  }
      #endregion

      #region Event handlers
      // Handle cmb selected index changing event
      private void mCmbCPUs_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         // Text is one of the integer strings added in Activate; OutSpec changes, and the editor
         // is marked dirty and its summary refreshed, only when the count actually differs.
         if(mIsActivated)
         {
            var v = Convert.ToInt32(mCmbCPUs.Text);
            if(v != mCE.OutSpec.NumCPUs)
            {
               mCE.OutSpec.NumCPUs = v;
               mCE.MarkDirty(mToken);
               mCE.UpdateSummary(mToken);
            }
         }
      }

      public decimal WeightSpinLowerBound
      {
         get { return mSpinWeight.Minimum; }
         set { mSpinWeight.Minimum = value; }
      }
      public decimal WeightSpinUpperBound
      {
         get { return mSpinWeight.Maximum; }
         set { mSpinWeight.Maximum = value; }
      }

      public int MinBarLowerBound
      {
         get { return mBarMin.Minimum; }
         set{mBarMin.Minimum = value;}
      }
      public int MinBarUpperBound
      {
         get { return mBarMin.Maximum; }
         set{mBarMin.Maximum = value;}
      }
      public int MaxBarLowerBound
      {
         get { return mBarMax.Minimum; }
         set{mBarMax.Minimum = value;}
      }
      public int MaxBarUpperBound
      {
         get { return mBarMax.Maximum; }
         set{mBarMax.Maximum = value;}
      }

      public decimal MinSpinLowerBound
      {
         get { return mSpinMin.Minimum; }
         set{mSpinMin.Minimum = value;}
      }
      public decimal MinSpinUpperBound
      {
         get { return mSpinMin.Maximum; }
         set{mSpinMin.Maximum = value;}
      }
      public decimal MaxSpinLowerBound
      {
         get { return mSpinMax.Minimum; }
         set{mSpinMax.Minimum = value;}
      }
      public decimal MaxSpinUpperBound
      {
         get { return mSpinMax.Maximum; }
         set{mSpinMax.Maximum = value;}
      }

      // Handle CPU Reservation trackbar changing event
      private void OnBarMin_ValueChanged(object sender, System.EventArgs e)
      {
         // Ignored until ReservationSet has seeded mOldReserv.
         if (mOldReserv == -1)               //init
            return;

         // In range: mirror the bar into the spinner, remember it and write it to OutSpec. Out of
         // range: show an error and snap bar, spinner, mOldReserv and OutSpec to the nearest
         // bound.
         if (mBarMin.Value <= MinBarUpperBound && mBarMin.Value >= MinBarLowerBound)
         {
            mSpinMin.Value = mOldReserv =  mBarMin.Value ;
            mCE.OutSpec.CpuAllocation.Reservation=(int) mSpinMin.Value;
         }
         else if (mBarMin.Value > MinBarUpperBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputPercent,
                              PluginResource.CfgEdit_HPCPU_SetCPUReservation);//错误的处理
            mSpinMin.Value = mBarMin.Value = mOldReserv = MinBarUpperBound;
            mCE.OutSpec.CpuAllocation.Reservation = (int)mSpinMin.Value;
         }
         else if (mBarMin.Value < MinBarLowerBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputPercent,
                              PluginResource.CfgEdit_HPCPU_SetCPUReservation);
            mSpinMin.Value = mBarMin.Value = mOldReserv = MinBarLowerBound;
            mCE.OutSpec.CpuAllocation.Reservation = (int)mSpinMin.Value;
         }
      }

      // Handle CPU Limit trackbar changing event
      private void OnBarMax_ValueChanged(object sender, System.EventArgs e)
      {
         // Ignored until LimitSet has seeded mOldLimit.
         if (mOldLimit == -1)
            return;

         // Same clamping scheme as the reservation bar, applied to the limit.
         if (mBarMax.Value <= MaxBarUpperBound && mBarMax.Value >= MaxBarLowerBound)
         {
            mSpinMax.Value = mOldLimit = mBarMax.Value ;
            mCE.OutSpec.CpuAllocation.Limit= (int) mSpinMax.Value;
         }
         else if (mBarMax.Value > MaxBarUpperBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputPercent,
                              PluginResource.CfgEdit_HPCPU_SetCPULimit);
            mSpinMax.Value = mBarMax.Value = mOldLimit = MaxBarUpperBound;
            mCE.OutSpec.CpuAllocation.Limit = (int)mSpinMin.Value;
         }
         else if (mBarMax.Value < MaxBarLowerBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputPercent,
                              PluginResource.CfgEdit_HPCPU_SetCPULimit);
            mSpinMax.Value = mBarMax.Value = mOldLimit = MaxBarLowerBound;
            mCE.OutSpec.CpuAllocation.Limit = (int)mSpinMax.Value;
         }
      }

      // Handle CPU Reservation numeric up/down changing event
      private void OnSpinMin_ValueChanged(object sender, System.EventArgs e)
      {
         if (mOldReserv == -1)
            return;

         // Setting the bar raises its ValueChanged only when the value differs, so the bar handler
         // is also called directly to make sure OutSpec is written; when the value did change it
         // runs twice with the same result.
         mBarMin.Value = (int) mSpinMin.Value;
         OnBarMin_ValueChanged(sender, e);
      }

      // Handle CPU Limit numeric up/down changing event
      private void OnSpinMax_ValueChanged(object sender, System.EventArgs e)
      {
         if (mOldLimit == -1)
            return;

         // Same pattern as the reservation spinner: sync the bar, then run the limit bar handler
         // for the clamping and the OutSpec write.
         mBarMax.Value = (int) mSpinMax.Value;
         OnBarMax_ValueChanged(sender, e);
      }

      // Handle CPU Weight numeric up/down changing event
      private void OnSpinWeight_ValueChanged(object sender, System.EventArgs e)
      {
         if (mOldWeight == -1)
            return;

         // There is no trackbar for shares; an in-range spinner value goes straight into OutSpec,
         // otherwise an error is shown and it is clamped to 1 or 10000.
         if (mSpinWeight.Value <= WeightSpinUpperBound && mSpinWeight.Value >= WeightSpinLowerBound)
         {
            mOldWeight = mCE.OutSpec.CpuAllocation.Shares.Shares = (int) mSpinWeight.Value;
         }
         else if (mSpinWeight.Value > WeightSpinUpperBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputWeight,
                              PluginResource.CfgEdit_HPCPU_SetCPUWeight);
            mSpinWeight.Value = WeightSpinUpperBound;
            mCE.OutSpec.CpuAllocation.Shares.Shares = mOldWeight = (int)mSpinWeight.Value;
         }
         else if (mSpinWeight.Value < WeightSpinLowerBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputWeight,
                              PluginResource.CfgEdit_HPCPU_SetCPUWeight);
            mSpinWeight.Value = WeightSpinLowerBound;
            mCE.OutSpec.CpuAllocation.Shares.Shares = mOldWeight = (int)mSpinWeight.Value;
         }
      }
      #endregion


      /// <summary>
      /// Seeds the reservation controls from OutSpec. In range, OutSpec already holds the value;
      /// since mOldReserv is assigned first in the chained assignment, the control handlers are
      /// already live and write the same value back. Out of range, an error is shown and OutSpec is
      /// overwritten with the bound, so 150 becomes 100.
      /// </summary>
      private void ReservationSet(int reservation)
      {
         if (reservation <= MinBarUpperBound && reservation >= MinBarLowerBound)
         {
            mSpinMin.Value = mBarMin.Value = mOldReserv = reservation;
            return;
         }
         if (reservation > MinBarUpperBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputPercent ,
                              PluginResource.CfgEdit_HPCPU_SetCPUReservation);
            mOldReserv = MinBarUpperBound;
            mSpinMin.Value = mBarMin.Value = MinBarUpperBound;
            mCE.OutSpec.CpuAllocation.Reservation = MinBarUpperBound;
            return;
         }
         if (reservation < MinBarLowerBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputPercent ,
                              PluginResource.CfgEdit_HPCPU_SetCPUReservation);
            mOldReserv = (int) MinSpinLowerBound;
            mSpinMin.Value = mBarMin.Value = MinBarLowerBound;
            mCE.OutSpec.CpuAllocation.Reservation = MinBarLowerBound;
         }
      }

      /// <summary>
      /// Seeds the limit controls: an in-range value is shown as is, and a value above the range,
      /// such as 250, is reported and clamped to 100 in the controls, mOldLimit and OutSpec.
      /// </summary>
      private void LimitSet(int limit)
      {
         if (limit <= MaxBarUpperBound && limit >= MaxBarLowerBound)
         {
            mSpinMax.Value = mBarMax.Value = mOldLimit = limit;
            return;
         }
         if (limit > MaxBarUpperBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputPercent,
                              PluginResource.CfgEdit_HPCPU_SetCPULimit);
            mOldLimit = MaxBarUpperBound;
            mSpinMax.Value = mBarMax.Value = MaxBarUpperBound;
            mCE.OutSpec.CpuAllocation.Limit = MaxBarUpperBound;
            return;
         }
         if (limit < MaxBarLowerBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputPercent,
                              PluginResource.CfgEdit_HPCPU_SetCPULimit);
            mOldLimit = MaxBarLowerBound;
            mSpinMax.Value = mBarMax.Value = MaxBarLowerBound;
            mCE.OutSpec.CpuAllocation.Limit = MaxBarUpperBound;
         }
      }

      /// <summary>
      /// Seeds the shares spinner: in range the value is shown and remembered; 0 is reported and
      /// becomes 1, and 20000 becomes 10000, each written back to OutSpec shares.
      /// </summary>
      private void WeightSet(int weight)
      {
         if (weight <= WeightSpinUpperBound && weight >= WeightSpinLowerBound)
         {
            mSpinWeight.Value = mOldWeight = weight;
            return;
         }
         if (weight > WeightSpinUpperBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputWeight,
                              PluginResource.CfgEdit_HPCPU_SetCPUWeight);
            mOldWeight = (int) WeightSpinUpperBound;
            mSpinWeight.Value = WeightSpinUpperBound;
            mCE.OutSpec.CpuAllocation.Shares.Shares = (int) WeightSpinUpperBound;
            return;
         }
         if (weight < WeightSpinLowerBound)
         {
            Dialogs.ShowError(PluginResource.CfgEdit_HPCPU_BadInputWeight,
                              PluginResource.CfgEdit_HPCPU_SetCPUWeight);
            mOldWeight = (int) WeightSpinLowerBound;
            mSpinWeight.Value = WeightSpinLowerBound;
            mCE.OutSpec.CpuAllocation.Shares.Shares = (int) WeightSpinLowerBound;
         }
      }
   }
}
