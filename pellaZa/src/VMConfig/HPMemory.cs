/*
 * Provides a hardware page that edits the virtual machine's memory size through a MemoryControl
 * instead of a device. Activate loads the guest OS bounds into the control, falling back to fixed
 * values when the editor has no guest OS descriptor. It also loads the host option minimum and
 * maximum, the step size and the current OutSpec value. While the page is activated,
 * OnMemoryValueChanged writes each change back to OutSpec.MemoryMB and refreshes the summary.
 * Deactivate blocks leaving the page until the value is within the option range and is a multiple
 * of the step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.CustomControls;
using VpxClientCommon.Util;


namespace pellaZa.VMConfig
{
   public class HPMemory : HardwarePage
   {
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// These guest OS minimum, recommended and maximum values are used only when
      /// mCE.GOSDescriptor is null.
      /// </summary>
      private const int GOS_MIN = 128;
      private const int GOS_REC = 256;
      private const int GOS_MAX = 3600;

      /// <summary>
      /// This step is given to the control as its Increment and checked again with a modulus in
      /// Deactivate.
      /// </summary>
      private const Int32 MB_DELTA = 2;        // Our allocation increments must be in multiples of 2

      private MemoryControl mMemoryControl;

      // Where did the memory setting start?
      private UInt64 mOriginalValueMB = 0;


      /// <summary>
      /// Returns false for every device, so device matching never selects this page.
      /// </summary>
      public static bool HandlesDevice(Vmomi.Vm.Device.VirtualDevice dev)
      {
         return false;      // Memory is a special case and not a VirtualDevice...
      }

      
      #region Instance data

      /// <summary>
      /// Filled with OutSpec.MemoryMB in SummarizeDevice.
      /// </summary>
      private string mSummary = PluginResource.CfgEdit_HPMemory_SummaryFormat;

      #endregion Instance data


      public HPMemory()
      {
         InitializeComponent();
         mHelpID = "HelpBrowser_ConfigEditor_HPMemory";
      }

      /// <summary>
      /// Asserts that no device is passed, since memory is edited through OutSpec.
      /// </summary>
      public HPMemory(ConfigEditor ce,
                      Vmomi.Vm.Device.VirtualDevice device)
         : base(ce, device)
      {
         InitializeComponent();

         VpxClientCommon.VpxDebug.Assert(
            device == null, "HPMemory: should never be passed a VirtualDevice");

         mHelpID = "HelpBrowser_ConfigEditor_HPMemory";
      }

      public override HardwareRemoveType RemoveType
      {
         get
         {
            return HardwareRemoveType.None;
         }
      }

      public override string NewDeviceName()
      {
         return PluginResource.CfgEdit_HPMemory_Title;
      }

      public override string SummarizeDevice()
      {
         return string.Format(mSummary, mCE.OutSpec.MemoryMB);
      }

      /// <summary>
      /// A status that is already not OK is left unchanged. An OK status becomes Underprivileged
      /// only when the memory option is read-only.
      /// </summary>
      public override void CheckPrivileges()
      {
         if (mStatus != DeviceStatus.OK)
         {
            return;
         }

         if (mCE.Options.HardwareOptions.MemoryMB.ValueIsReadonly == true)
         {
            mStatus = DeviceStatus.Underprivileged;
         }
      }

      /// <summary>
      /// Clearing mIsActivated stops OnMemoryValueChanged from writing back while the control is
      /// being loaded.
      /// </summary>
      public override void Activate(object token)
      {
         base.Activate(token);

         mIsActivated = false;
			
			if (mCE.GOSDescriptor == null)
			{
				Dialogs.ShowError(PluginResource.CfgEdit_HPMemory_NoGOS, PluginResource.CfgEdit_HPMemory_Title);
				mMemoryControl.GosMinMB = GOS_MIN;
				mMemoryControl.GosRecMB = GOS_REC;
				mMemoryControl.GosMaxMB = GOS_MAX;
			}
			else
			{
				mMemoryControl.GosMinMB = (UInt64)mCE.GOSDescriptor.SupportedMinMemMB;
				mMemoryControl.GosRecMB = (UInt64)mCE.GOSDescriptor.RecommendedMemMB;
				mMemoryControl.GosMaxMB = (UInt64)mCE.GOSDescriptor.SupportedMaxMemMB;
			}
         mMemoryControl.MinMB = (UInt64)mCE.Options.HardwareOptions.MemoryMB.Min;
         mMemoryControl.MaxMB = (UInt64)mCE.Options.HardwareOptions.MemoryMB.Max;
         mMemoryControl.Increment = MB_DELTA;
         // The OutSpec value is narrowed to Int32 before being widened to UInt64 for the control.
         mMemoryControl.ValueMB = (UInt64)((Int32)mCE.OutSpec.MemoryMB.Value);

         // Only the first value loaded is recorded, with zero treated as not yet set, so later
         // activations keep the starting value.
         if (mOriginalValueMB == 0)
         {
            mOriginalValueMB = mMemoryControl.ValueMB;
         }

         mIsActivated = true;
      }

      /// <summary>
      /// The checks run in order. A value above the option maximum is reset to MaxMB, and one below
      /// the minimum is reset to MinMB. An odd value is rejected but not changed; for example, 513
      /// % 2 = 1 shows the error. Each failure returns false.
      /// </summary>
      public override bool Deactivate()
      {
         if ((UInt64)mCE.Options.HardwareOptions.MemoryMB.Max < mMemoryControl.ValueMB)
         {
            string p1 = string.Format(PluginResource.CfgEdit_HPMemory_MemorySize, (UInt64)mCE.Options.HardwareOptions.MemoryMB.Max);
            string p2 = PluginResource.CfgEdit_HPMemory_SetMemorySize;

            Dialogs.ShowError(p1, p2);
            mMemoryControl.ValueMB = mMemoryControl.MaxMB;
            return false;
         }
			
			if ((UInt64)mCE.Options.HardwareOptions.MemoryMB.Min > mMemoryControl.ValueMB)
			{
				string p1 = string.Format(PluginResource.CfgEdit_HPMemory_MinimumMemorySize, (UInt64)mCE.Options.HardwareOptions.MemoryMB.Min);
				string p2 = PluginResource.CfgEdit_HPMemory_SetMemorySize;

				Dialogs.ShowError(p1, p2);
				mMemoryControl.ValueMB = mMemoryControl.MinMB;
				return false;
			}

         if ((mMemoryControl.ValueMB % (ulong)MB_DELTA) != 0)
         {
            string p1 = string.Format(PluginResource.CfgEdit_HPMemory_AllocatedMemoryValues, (Int32)MB_DELTA, mMemoryControl.ValueMB);
            string p2 = PluginResource.CfgEdit_HPMemory_SetMemorySize;

            Dialogs.ShowError(p1, p2);
            return false;
         }
			
         return base.Deactivate();
      }


      #region Designer created code
      
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }

         base.Dispose(disposing);
      }

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPMemory));
			this.mMemoryControl = new EvteTo.CustomControls.MemoryControl();
			this.SuspendLayout();
			// 
			// mMemoryControl
			// 
			this.mMemoryControl.DisplayMode = default(EvteTo.CustomControls.MemoryControl.DisplayModes);
			resources.ApplyResources(this.mMemoryControl, "mMemoryControl");
			this.mMemoryControl.GosMaxMB = ((ulong)(5120ul));
			this.mMemoryControl.GosMinMB = ((ulong)(512ul));
			this.mMemoryControl.GosRecMB = ((ulong)(1024ul));
			this.mMemoryControl.HotCurrentMB = null;
			this.mMemoryControl.HotMaxMB = null;
			this.mMemoryControl.HotMinMB = null;
			this.mMemoryControl.Increment = ((ulong)(1ul));
			this.mMemoryControl.MaxMB = ((ulong)(1048576ul));
			this.mMemoryControl.MinMB = ((ulong)(4ul));
			this.mMemoryControl.Name = "mMemoryControl";
			this.mMemoryControl.PolicyMaxMB = null;
			this.mMemoryControl.PolicyMinMB = null;
			this.mMemoryControl.ShowHotAddText = false;
			this.mMemoryControl.ShowLinuxText = false;
			this.mMemoryControl.ShowPolicyText = true;
			this.mMemoryControl.ValueMB = ((ulong)(512ul));
			this.mMemoryControl.ValueChanged += new EvteTo.CustomControls.MemoryControl.ValueChangedEventHandler(this.OnMemoryValueChanged);
			// 
			// HPMemory
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.mMemoryControl);
			resources.ApplyResources(this, "$this");
			this.Name = "HPMemory";
			this.ResumeLayout(false);

      }

      #endregion


      #region Event handlers

      /// <summary>
      /// Stores the control value in OutSpec.MemoryMB, narrowing through Int32 to Int64, then marks
      /// the editor dirty and refreshes the summary. All of this runs only while activated.
      /// </summary>
      private void OnMemoryValueChanged(EventArgs e)
      {
         if (mIsActivated)
         {
            mCE.OutSpec.MemoryMB = (Int64)(Int32)mMemoryControl.ValueMB;
            mCE.MarkDirty(mToken);
            mCE.UpdateSummary(mToken);
         }
      }

      #endregion
   }
}
