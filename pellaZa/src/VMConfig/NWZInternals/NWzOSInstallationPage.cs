/*
 * Wizard page that picks how the guest OS gets installed: from media, by network boot, or not at
 * all. The radio buttons update the wizard's OSFlow as they change, and both network boot and no
 * OS map to NoMedia. ValidateData then records the install spec in the model. Network boot is
 * offered only while the model reports it available, and that check reruns whenever the model's
 * network changes.
 */
using System;
using System.Windows.Forms;
using VpxClientCommon.Util;
using VpxClientCommon.WizardFramework;
using pellaZa.Common.WizardModel;
using pellaZa.VMConfig.NWZInternals;

namespace pellaZa.VMConfig.NWZInternals
{
   partial class NWzOSInstallationPage :
      NWzPageBase
   {
      public NWzOSInstallationPage()
      {
         InitializeComponent();
      }

      public
      NWzOSInstallationPage(
         NWz owner)
         : base(owner)
      {
         InitializeComponent();

         mTitle = PluginResource.CreateVM_OSInstall_Title;
         mSubtitle = PluginResource.CreateVM_OSInstall_Subtitle;
         mTocEntry = PluginResource.CreateVM_OSInstall_TocTitle;
      }

      protected override
      void
      OnPageInitialize()
      {
         RadioButton
         rb = null;

         // Checks the radio button that matches the wizard's current OSFlow.
         switch (Wizard.OSFlow)
         {
            case NWz.OSInstallationKind.UseMedia:
               rb = rbCDRom;
               break;
            case NWz.OSInstallationKind.NoMedia:
               rb = rbNoOS;
               break;
            default:
               break;
         }

         rb.Checked = true;

         UpdateNetBootAvailability();

         Model.Network.Change +=
            (a, b) =>
            UpdateNetBootAvailability();
      }

      void
      UpdateNetBootAvailability()
      {
         var
         vres = Model.QueryIsNetInstallAvailable();

         // When network install is unavailable, a checked network-boot choice first falls back to
         // no OS, then the button is disabled and the model's message is shown.
         if (!vres)
         {
            if (rbNetBoot.Checked)
            {
               rbNoOS.Checked = true;
            }

            rbNetBoot.Enabled = false;
            lblNoNetworks.Text = vres.ErrorMessage;
            pnlNoNetwork.Visible = true;
         }
         else
         {
            rbNetBoot.Enabled = true;
            pnlNoNetwork.Visible = false;
         }
      }

      void
      ChoiceCheckedChanged(
         object sender,
         EventArgs e)
      {
         // Runs for both the newly checked and the unchecked button, so only the checked button's
         // mapping lasts.
         if (sender == rbCDRom)
         {
            Wizard.OSFlow = NWz.OSInstallationKind.UseMedia;
         }
         else
         if ((sender == rbNoOS) ||
             (sender == rbNetBoot))
         {
            Wizard.OSFlow = NWz.OSInstallationKind.NoMedia;
         }
      }

      public
      override
      PageValidationResult
      ValidateData()
      {
         // Only the no-OS and network-boot choices store an install spec here; with media chosen
         // the model's Install is left unchanged.
         if (rbNoOS.Checked)
         {
            Model.Install.Set(
               null);
         }
         else
         if (rbNetBoot.Checked)
         {
            Model.Install.Set(
               new NWzViewModel.InstallSpecNetBoot());
         }

         return
         PageValidationResult.Success;
      }
   }
}
