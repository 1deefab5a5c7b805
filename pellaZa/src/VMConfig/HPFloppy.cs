/*
 * Provides a hardware page that edits a floppy drive whose backing is an image file, offering a
 * "none" choice and an "existing image path" choice, plus a create-file checkbox. ScanOptions
 * looks through the editor's hardware options for the floppy option and its image backing option,
 * and CheckDeviceStatus classifies the device from those fields. Activate copies the current
 * backing file name into the controls. Radio changes go through UpdateBacking, which writes back
 * into the device's backing, while Deactivate validates and commits the typed path. The
 * mIsActivated flag keeps the handlers from writing back while Activate is filling the controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VirtualInfrastructure.Utils;
using VpxClientCommon.Util;

namespace pellaZa.VMConfig
{
   public class HPFloppy
      : HPRemovableDevice
   {
      #region Instance Data

      private System.Windows.Forms.GroupBox mConnGroup;
      private System.Windows.Forms.RadioButton radNone;
      private System.Windows.Forms.RadioButton radFileExisting;
      private System.Windows.Forms.TextBox txtPathExisting;
      private System.Windows.Forms.Button btnBrowseExisting;

      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Holds the floppy option found by ScanOptions; when it is null, CheckDeviceStatus reports
      /// the device as unsupported.
      /// </summary>
      protected Vmomi.Vm.Device.VirtualFloppyOption mOption;

      private System.Windows.Forms.CheckBox mChkBxCreateFile;

      /// <summary>
      /// Holds the image backing option found under a floppy option; when it is null, file backing
      /// is reported as unsupported and radFileExisting is disabled.
      /// </summary>
      protected Vmomi.Vm.Device.VirtualFloppyOption.ImageBackingOption mOptFile;

      #endregion


      /// <summary>
      /// Picks this page only for devices that are VirtualFloppy instances.
      /// </summary>
      public static bool HandlesDevice(Vmomi.Vm.Device.VirtualDevice dev)
      {
         return dev is Vmomi.Vm.Device.VirtualFloppy;
      }

      public override Boolean HotEditable
      {
         get
         {
            return true;
         }
      }

      public HPFloppy()
      {
         InitializeComponent();
         mHelpID = "HelpBrowser_ConfigEditor_HPFloppy";
      }

      public HPFloppy(ConfigEditor ce,
                      Vmomi.Vm.Device.VirtualDevice device)
         : base(ce, device)
      {
         InitializeComponent();
         mHelpID = "HelpBrowser_ConfigEditor_HPFloppy";
      }


      /// <summary>
      /// Each match overwrites the earlier one, so with several floppy options the last one seen is
      /// kept.
      /// </summary>
      public override void ScanOptions()
      {
         // Clearing both fields first means a rescan that finds nothing leaves null rather than
         // the previous results.
         mOption = null;
         mOptFile = null;

         // Fill in the common mOption first, we'll check for sub-type options in a minute...
         foreach (Vmomi.Vm.Device.VirtualDeviceOption option in
            mCE.Options.HardwareOptions.VirtualDeviceOption)
         {
            if (option is Vmomi.Vm.Device.VirtualFloppyOption)
            {
               mOption = (Vmomi.Vm.Device.VirtualFloppyOption)option;

               foreach (Vmomi.Vm.Device.VirtualDeviceOption.BackingOption backOpt in
                  option.BackingOption_)
               {
                  if (backOpt is Vmomi.Vm.Device.VirtualFloppyOption.ImageBackingOption)
                  {
                     mOptFile = backOpt as Vmomi.Vm.Device.VirtualFloppyOption.ImageBackingOption;
                  }
               }
            }
         }
         if (mOption == null)
         {
            // For some reason no floppy option found...
            VirtualInfrastructure.Utils.Log.Trace("HPFloppy: No Option found");
         }

         // The base scan runs after both fields are set.
         base.ScanOptions();
      }

      /// <summary>
      /// The checks run in order: invalid options, then a missing floppy option, then the backing
      /// kind; only a device that passes all three reaches the base check.
      /// </summary>
      public override void CheckDeviceStatus()
      {
         if (mOptionsStatus == HardwarePage.OptionsStatus.Invalid)
         {
            mStatus = HardwarePage.DeviceStatus.InvalidOptions;
            return;
         }

         if (mOption == null)
         {
            mStatus = HardwarePage.DeviceStatus.UnsupportedDevice;
            return;
         }

         Vmomi.Vm.Device.VirtualDevice.BackingInfo currentBacking = mDevice.Backing;
         // A null backing is handled like an image backing, so it still needs mOptFile. For
         // example, a null backing with no image option gives UnsupportedBacking.
         if (currentBacking is Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo || currentBacking == null)
         {
            if (mOptFile == null)
            {
               VirtualInfrastructure.Utils.Log.Trace("HPFloppy: VM has file backing but environment doesn'tupport it.");
               mStatus = HardwarePage.DeviceStatus.UnsupportedBacking;
               return;
            }
         }
         else
         {
            VirtualInfrastructure.Utils.Log.Trace("HPFloppy: Unrecognized backing.");
            mStatus = HardwarePage.DeviceStatus.UnsupportedBacking;
            return;
         }

         base.CheckDeviceStatus();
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
         return PluginResource.CfgEdit_HPFloppy_NewLabel;
      }

      /// <summary>
      /// Clearing mIsActivated while the radios and text are set stops OnTypeChanged and
      /// OnTextChanged from marking the editor dirty. A backing that is not an image backing leaves
      /// the radios as they were, which is radNone checked by default.
      /// </summary>
      public override void Activate(object token)
      {
         base.Activate(token);

         mIsActivated = false;
         if (mDevice.Backing is Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)
         {
            Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo backing =
               mDevice.Backing as Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo;

            // An empty file name maps to the "none" choice, and any other name selects the
            // existing-file choice and fills in the path.
            if (backing.FileName != string.Empty)
            {
               radFileExisting.Checked = true;
               txtPathExisting.Text = backing.FileName;
            }
            else
            {
               radNone.Checked = true;
            }
         }

         // Runs after the radios are set so that the enabled state matches the loaded selection.
         EnableItems();

         mIsActivated = true;
      }

      /// <summary>
      /// The path box and create-file checkbox follow radFileExisting, and the browse button is
      /// disabled in every case.
      /// </summary>
      protected void EnableItems()
      {
         radFileExisting.Enabled = (mOptFile != null);
         txtPathExisting.Enabled = radFileExisting.Checked;
         btnBrowseExisting.Enabled = false;
         mChkBxCreateFile.Enabled = radFileExisting.Checked;
      }

      /// <summary>
      /// Called from OnTypeChanged when a radio becomes checked. The editor is marked dirty on
      /// entry whichever branch runs.
      /// </summary>
      protected void UpdateBacking()
      {
         mCE.MarkDirty(mToken);

         if (radFileExisting.Checked)
         {
            // If the current backing is not an image backing, a new one replaces it before the
            // path is written.
            Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo backing =
               (mDevice.Backing as Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo);
            if (backing == null)
            {
               backing = new Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo();
               mDevice.Backing = backing;
            }

            // The path is trimmed before comparing, so "  a.flp " is stored as "a.flp" and only
            // replaces a different name.
            string newPath = txtPathExisting.Text.Trim();
            if (newPath != backing.FileName)
            {
               backing.FileName = newPath;
               mCE.MarkDirty(mToken);
            }

            mCE.UpdateSummary(mToken);
            return;
         }

         // Choosing "none" clears the file name but keeps the backing object. The summary
         // refreshes only when the name actually changed.
         if (radNone.Checked)
         {
            Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo backing =
               (Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)mDevice.Backing;

            if (backing.FileName != string.Empty)
            {
               backing.FileName = string.Empty;
               mCE.MarkDirty(mToken);
               mCE.UpdateSummary(mToken);
            }
         }
      }

      /// <summary>
      /// Returning false keeps the user on the page. With the file choice selected, a blank or
      /// whitespace-only path such as "   " trims to empty and shows an error.
      /// </summary>
      public override bool Deactivate()
      {
         if (radFileExisting.Checked)
         {
            string newPath = txtPathExisting.Text.Trim();
            if (newPath == string.Empty)
            {
               Dialogs.ShowError(PluginResource.VMConfig_HPFloppy_FloppyImage);
               return false;
            }

            Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo backing =
               (Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)(mDevice.Backing);

            // Typing in the path box only marks the editor dirty, so this is where a typed path
            // reaches the backing when no radio change has happened since.
            backing.FileName = newPath;
            mCE.UpdateSummary(mToken);
         }
         else if (radNone.Checked && mDevice.Backing != null)
         {
            Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo backing =
               (Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)(mDevice.Backing);

            backing.FileName = String.Empty;
            mCE.UpdateSummary(mToken);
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPFloppy));
         this.mChkBxCreateFile = new System.Windows.Forms.CheckBox();
         this.mConnGroup = new System.Windows.Forms.GroupBox();
         this.btnBrowseExisting = new System.Windows.Forms.Button();
         this.txtPathExisting = new System.Windows.Forms.TextBox();
         this.radFileExisting = new System.Windows.Forms.RadioButton();
         this.radNone = new System.Windows.Forms.RadioButton();
         this.mConnGroup.SuspendLayout();
         this.SuspendLayout();
         // 
         // mChkBxCreateFile
         // 
         resources.ApplyResources(this.mChkBxCreateFile, "mChkBxCreateFile");
         this.mChkBxCreateFile.Name = "mChkBxCreateFile";
         this.mChkBxCreateFile.CheckedChanged += new System.EventHandler(this.ChkBxCreateFile_CheckedChanged);
         // 
         // mConnGroup
         // 
         this.mConnGroup.Controls.Add(this.mChkBxCreateFile);
         this.mConnGroup.Controls.Add(this.btnBrowseExisting);
         this.mConnGroup.Controls.Add(this.txtPathExisting);
         this.mConnGroup.Controls.Add(this.radFileExisting);
         this.mConnGroup.Controls.Add(this.radNone);
         resources.ApplyResources(this.mConnGroup, "mConnGroup");
         this.mConnGroup.Name = "mConnGroup";
         this.mConnGroup.TabStop = false;
         // 
         // btnBrowseExisting
         // 
         resources.ApplyResources(this.btnBrowseExisting, "btnBrowseExisting");
         this.btnBrowseExisting.Name = "btnBrowseExisting";
         // 
         // txtPathExisting
         // 
         resources.ApplyResources(this.txtPathExisting, "txtPathExisting");
         this.txtPathExisting.Name = "txtPathExisting";
         this.txtPathExisting.TextChanged += new System.EventHandler(this.OnTextChanged);
         // 
         // radFileExisting
         // 
         resources.ApplyResources(this.radFileExisting, "radFileExisting");
         this.radFileExisting.Name = "radFileExisting";
         this.radFileExisting.CheckedChanged += new System.EventHandler(this.OnTypeChanged);
         // 
         // radNone
         // 
         this.radNone.Checked = true;
         resources.ApplyResources(this.radNone, "radNone");
         this.radNone.Name = "radNone";
         this.radNone.TabStop = true;
         this.radNone.CheckedChanged += new System.EventHandler(this.OnTypeChanged);
         // 
         // HPFloppy
         // 
         this.Controls.Add(this.mConnGroup);
         this.Name = "HPFloppy";
         this.mConnGroup.ResumeLayout(false);
         this.mConnGroup.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      /// <summary>
      /// Both radios share this handler, and each switch raises it for the button losing its check
      /// and the one gaining it. Only the newly checked button acts, so the backing is updated once
      /// per switch.
      /// </summary>
      private void OnTypeChanged(object sender, System.EventArgs e)
      {
         if (mIsActivated)
         {
            RadioButton radio = (sender as RadioButton);
            if (radio.Checked)
            {
               UpdateBacking();
               EnableItems();
            }
         }
      }

      /// <summary>
      /// Only marks the editor dirty; the path itself is stored by UpdateBacking or Deactivate.
      /// </summary>
      private void OnTextChanged(object sender, System.EventArgs e)
      {
         if (mIsActivated)
         {
            mCE.MarkDirty(mToken);
         }
      }

      /// <summary>
      /// Copies the checkbox state straight into the editor's IsFloppyCreateNew flag, without the
      /// mIsActivated guard the other handlers use.
      /// </summary>
      private void ChkBxCreateFile_CheckedChanged(object sender, EventArgs e)
      {
         mCE.IsFloppyCreateNew = mChkBxCreateFile.Checked;
      }
   }
}
