/*
 * Wizard page that describes a new virtual disk: file name, capacity, fixed or dynamic type, and
 * default or specified storage location. It starts from the model's default new-disk spec, turning
 * the kilobyte sizes the model uses into the byte values the size control holds. ValidateData
 * converts back and stores a DiskNewSpec. Once that spec passes, the model can still raise a size
 * warning that the user must accept with Yes.
 */
using System.Windows.Forms;
using VpxClientCommon.Util;
using VpxClientCommon.WizardFramework;
using pellaZa.Common;
using pellaZa.Common.WizardModel;
using pellaZa.VMConfig.NWZInternals;

namespace pellaZa.VMConfig.NWZInternals
{
   partial class NWzNewDiskPage :
      NWzPageBase
   {
      public NWzNewDiskPage()
      {
         InitializeComponent();
      }

      public
      NWzNewDiskPage(
         NWz owner)
         : base(owner)
      {
         InitializeComponent();

         mTitle = PluginResource.CreateVM_NewDisk_Title;
         mSubtitle = PluginResource.CreateVM_NewDisk_Subtitle;
         mTocEntry = PluginResource.CreateVM_NewDisk_TocTitle;
      }

      #region EVENTS

      protected override
      void
      OnPageInitialize()
      {
         // The location box is enabled only while rbSpecifyStorage is checked.
         UITriggers.OnCheckedEnable(rbSpecifyStorage, tbDiskLocation);

         SetMandatoryField(tbDiskName);
         SetMandatoryField(tbDiskLocation);

         tbDiskName.MaxLength = Model.DiskMaxNameLength;
         // Model limits are in KB and multiplying by 1024L keeps the result a long; for example,
         // 4194304 KB becomes 4294967296 bytes.
         dsDiskSize.SetRange(Model.DiskMinSizeKB * 1024L, Model.DiskMaxSizeKB * 1024L);

         var
         dspec = Model.DiskGetDefaultNewDiskSpec();
         tbDiskName.Text = dspec.Filename;

         if (dspec.DiskType == NWzViewModel.DiskType.Dynamic)
         {
            rbDynamicDisk.Checked = true;
         }
         else
         {
            rbFixedDisk.Checked = true;
         }

         dsDiskSize.Value = dspec.SizeKB * 1024L;

         // A null location means default storage, the same convention ValidateData uses when
         // writing the spec back.
         if (dspec.Location == null)
         {
            rbDefaultStorage.Checked = true;
         }
         else
         {
            rbSpecifyStorage.Checked = true;
            tbDiskLocation.Text = dspec.Location;
         }

         // If the name of the VM is changed, the default disk filename changes as well.
         Model.Name.Change +=
            (a, b) =>
            tbDiskName.Text =  Model.DiskGetDefaultNewDiskSpec().Filename;
      }

      protected override
      void
      OnPageShown()
      {
         ActiveControl = tbDiskName;
      }

      #endregion


      public
      override
      PageValidationResult
      ValidateData()
      {
         // Capacity goes back to KB by integer division, so 1536 bytes becomes 1 KB.
         var
         nspec = new NWzViewModel.DiskNewSpec(
            tbDiskName.Text,
            rbDefaultStorage.Checked ? null : tbDiskLocation.Text,
            dsDiskSize.Value / 1024,
            rbDynamicDisk.Checked ? NWzViewModel.DiskType.Dynamic : NWzViewModel.DiskType.Fixed);

         var
         vres = Model.Disk.ValidateAndSet(nspec);

         if (!vres)
         {
            Dialogs.ShowError(
               vres.ErrorMessage,
               PluginResource.Common_Util_Error);

            // Target names the part of the spec that failed, and focus moves to the matching
            // control, with the name box as the fallback for any other target.
            switch (vres.Target)
            {
               case "Capacity":
                  ActiveControl = dsDiskSize;
                  break;
               case "Location":
                  ActiveControl = tbDiskLocation;
                  break;
               default:
                  ActiveControl = tbDiskName;
                  break;
            }

            return PageValidationResult.Fail;
         }

         // This second check is a warning, not an error: the page fails only if the user declines.
         vres = Model.DiskQuerySizeWarning();

         if (!vres)
         {
            // No is the default button, so the page passes only when the user explicitly picks
            // Yes.
            var
            dr = Dialogs.ShowWarning(
               this,
               vres.ErrorMessage,
               PluginResource.Common_Util_Warning,
               MessageBoxButtons.YesNo,
               MessageBoxDefaultButton.Button2);

            if (dr == DialogResult.No)
            {
               return PageValidationResult.Fail;
            }
         }

         return
         PageValidationResult.Success;
      }
   }
}
