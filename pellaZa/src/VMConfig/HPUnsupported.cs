/*
 * A configuration-editor hardware page for a device that cannot be edited, showing why it cannot
 * be edited. The three-argument constructor reads the device status, then picks a summary string,
 * an explanation text and which info labels are visible. SummarizeDevice returns that stored
 * summary. Because the constructor marks options as scanned and status as OK, the scan and check
 * overrides only assert. The page reports itself as hot-editable, and its device can be removed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vm = Vmomi.Vm;

using VpxClientCommon;

namespace pellaZa.VMConfig
{
   public class HPUnsupported : HardwarePage
   {
      private System.Windows.Forms.Label mLblExplanation;
      private System.Windows.Forms.Label mLblUnsupportedInfo1;
      private System.Windows.Forms.Label mLblUnsupportedInfo2;
      private System.Windows.Forms.Label mLblBrokenInfo;
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Set only by the three-argument constructor, based on the status group, and returned as-is
      /// by SummarizeDevice.
      /// </summary>
      private string mSummary;

      /// <summary>
      /// Returns false for every device; the page gets its device through the three-argument
      /// constructor.
      /// </summary>
      public static Boolean HandlesDevice(Vm.Device.VirtualDevice dev)
      {
         return false;
      }

      /// <summary>
      /// Builds the controls and help ID only, so mSummary stays unset and no label visibility is
      /// chosen.
      /// </summary>
      public HPUnsupported()
      {
         InitializeComponent();

         mHelpID = "HelpBrowser_ConfigEditor_HPUnsupported";
      }
      public override bool HotEditable
      {
         get
         {
            return true;
         }

      }

      /// <summary>
      /// Reaching any of these three overrides means the page's preset Scanned/OK state was
      /// bypassed, so each only asserts.
      /// </summary>
      public override void ScanOptions()
      {
         VpxDebug.Assert(false, "HPUnsupported.ScanOptions should never be called");
      }

      public override void CheckDeviceStatus()
      {
         VpxDebug.Assert(false, "HPUnsupported.CheckDeviceStatus should never be called");
      }

      public override void CheckPrivileges()
      {
         VpxDebug.Assert(false, "HPUnsupported.CheckPrivileges should never be called");
      }

      public HPUnsupported(ConfigEditor ce, Vm.Device.VirtualDevice device, DeviceStatus dstatus) : base(ce,device)
      {
         InitializeComponent();

         mHelpID = "HelpBrowser_ConfigEditor_HPUnsupported";

         // Options and status are preset here, which is why the scan and check overrides below are
         // not expected to run.
         mOptionsStatus = OptionsStatus.Scanned;
         mStatus = DeviceStatus.OK;

         // Adjust label positions for number of labels
         // NOTE: This assumes that only one of the text labels will ever be visible

         mLblBrokenInfo.Location = mLblUnsupportedInfo2.Location;

         // The statuses fall into two groups. InvalidOptions and InvalidSetting give the broken
         // summary and show only mLblBrokenInfo. The three Unsupported statuses give the
         // unsupported summary and show both unsupported-info labels. Within each group, only the
         // explanation text differs. For example, UnsupportedBacking gives the unsupported
         // summary, the backing explanation, and info labels 1 and 2.
         if (dstatus == DeviceStatus.InvalidOptions) {
            mSummary = PluginResource.CfgEdit_HPUnsupported_BrokenSummary;
            mLblExplanation.Text = PluginResource.CfgEdit_HPUnsupported_BrokenOptions;
            mLblBrokenInfo.Visible = true;
            mLblUnsupportedInfo1.Visible = false;
            mLblUnsupportedInfo2.Visible = false;
         }
         else if (dstatus == DeviceStatus.InvalidSetting) {
            mSummary = PluginResource.CfgEdit_HPUnsupported_BrokenSummary;
            mLblExplanation.Text = PluginResource.CfgEdit_HPUnsupported_BrokenData;
            mLblBrokenInfo.Visible = true;
            mLblUnsupportedInfo1.Visible = false;
            mLblUnsupportedInfo2.Visible = false;
         }
         else if (dstatus == DeviceStatus.UnsupportedDevice) {
            mSummary = PluginResource.CfgEdit_HPUnsupported_UnsupportedSummary;
            mLblExplanation.Text = PluginResource.CfgEdit_HPUnsupported_DeviceBadExplanation;
            mLblBrokenInfo.Visible = false;
            mLblUnsupportedInfo1.Visible = true;
            mLblUnsupportedInfo2.Visible = true;
         }
         else if (dstatus == DeviceStatus.UnsupportedBacking) {
            mSummary = PluginResource.CfgEdit_HPUnsupported_UnsupportedSummary;
            mLblExplanation.Text = PluginResource.CfgEdit_HPUnsupported_BackingBadExplanation;
            mLblBrokenInfo.Visible = false;
            mLblUnsupportedInfo1.Visible = true;
            mLblUnsupportedInfo2.Visible = true;
         }
         else if (dstatus == DeviceStatus.UnsupportedController) {
            mSummary = PluginResource.CfgEdit_HPUnsupported_UnsupportedSummary;
            mLblExplanation.Text = PluginResource.CfgEdit_HPUnsupported_ControllerBadExplanation;
            mLblBrokenInfo.Visible = false;
            mLblUnsupportedInfo1.Visible = true;
            mLblUnsupportedInfo2.Visible = true;
         }
         else {
            // An unrecognised status asserts, then mixes the groups: the unsupported summary with
            // the broken-data explanation and the broken-info label.
            VpxDebug.Assert(false, "HPUnsupported: Unrecognized status value");
            mSummary = PluginResource.CfgEdit_HPUnsupported_UnsupportedSummary;
            mLblExplanation.Text = PluginResource.CfgEdit_HPUnsupported_BrokenData;
            mLblBrokenInfo.Visible = true;
            mLblUnsupportedInfo1.Visible = false;
            mLblUnsupportedInfo2.Visible = false;
         }
      }
      /// <summary>
      /// Reports Remove, so the device can be removed.
      /// </summary>
      public override HardwareRemoveType RemoveType
      {
         get
         {
            return HardwareRemoveType.Remove;
         }
      }
      /// <summary>
      /// Returns the summary chosen by status in the constructor.
      /// </summary>
      public override string SummarizeDevice()
      {
         return mSummary;
      }

      public override void Activate(System.Object token)
      {
         base.Activate(token);
      }

      #region Dispose and friends

      /// <summary>
      /// Disposes the designer component container only on explicit disposal, then lets the base
      /// release the rest.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if (components != null) 
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPUnsupported));

         this.mLblExplanation = new System.Windows.Forms.Label();
         this.mLblUnsupportedInfo1 = new System.Windows.Forms.Label();
         this.mLblUnsupportedInfo2 = new System.Windows.Forms.Label();
         this.mLblBrokenInfo = new System.Windows.Forms.Label();
         this.SuspendLayout();

         resources.ApplyResources(this.mLblExplanation, "mLblExplanation");
         this.mLblExplanation.Name = "mLblExplanation";

         resources.ApplyResources(this.mLblUnsupportedInfo1, "mLblUnsupportedInfo1");
         this.mLblUnsupportedInfo1.Name = "mLblUnsupportedInfo1";

         resources.ApplyResources(this.mLblUnsupportedInfo2, "mLblUnsupportedInfo2");
         this.mLblUnsupportedInfo2.Name = "mLblUnsupportedInfo2";

         resources.ApplyResources(this.mLblBrokenInfo, "mLblBrokenInfo");
         this.mLblBrokenInfo.Name = "mLblBrokenInfo";

         this.Controls.Add(mLblBrokenInfo);
         this.Controls.Add(mLblUnsupportedInfo2);
         this.Controls.Add(mLblUnsupportedInfo1);
         this.Controls.Add(mLblExplanation);

         resources.ApplyResources(this, "$this");
         this.Name = "HPUnsupported";

         this.ResumeLayout(false);
      }
      #endregion
   }
}
