/*
 * Wizard page that picks the network adapter type and the network it attaches to, binding two
 * combo boxes straight to lists in the model. Because of that binding, ValidateData uses the
 * selected indexes to look up the same lists, builds a NetworkSpec and stores it through the
 * model's validation.
 */
using System;
using System.Windows.Forms;
using VpxClientCommon.Util;
using VpxClientCommon.WizardFramework;
using pellaZa.Common.WizardModel;

namespace pellaZa.VMConfig.NWZInternals
{
   partial class NWzNetworkPage :
      NWzPageBase
   {
      public NWzNetworkPage()
      {
         InitializeComponent();
      }

      public
      NWzNetworkPage(
         NWz owner)
         : base(owner)
      {
         InitializeComponent();

         mTitle = PluginResource.CreateVM_Network_Title;
         mSubtitle = PluginResource.CreateVM_Network_Subtitle;
         mTocEntry = PluginResource.CreateVM_Network_TocTitle;
      }

      protected override
      void
      OnPageInitialize()
      {
         // Entries are shown by their Key; ValidateData reads both Key and Value of the selected
         // entry.
         cbNetwork.DataSource = Model.NetworksAvailable;
         cbNetwork.DisplayMember = "Key";

         cbAdapterType.DataSource = Model.NetworkNICTypes;

         // With no networks a warning panel appears and the adapter choice is disabled.
         if (cbNetwork.Items.Count == 0)
         {
            pnlNoNetwork.Visible = true;
            gbAdapter.Enabled = false;
         }
         else
         {
            // Index 1 is preselected only when there are at least two adapter types; otherwise the
            // binding's default selection stays.
            if (cbAdapterType.Items.Count > 1)
            {
               cbAdapterType.SelectedIndex = 1;
            }
         }
      }

      void
      cbAdapterType_SelectedIndexChanged(
         object sender,
         EventArgs e)
      {
         lblAdapterDesc.Text =
            ((ModelObject)cbAdapterType.SelectedItem).Description;

         // The network group shows only for index 1 or higher, so index 0 or no selection (-1)
         // hides it.
         gbNetwork.Visible =
            (cbAdapterType.SelectedIndex >= 1);
      }

      public
      override
      PageValidationResult
      ValidateData()
      {
         // A selected index of -1 becomes null for that part of the spec, so nothing is looked up
         // in the lists.
         var vres = Model.Network.ValidateAndSet(
            new NWzViewModel.NetworkSpec(
               cbAdapterType.SelectedIndex != -1 ?
                  Model.NetworkNICTypes[cbAdapterType.SelectedIndex].DomainValue : null,
               cbNetwork.SelectedIndex != -1 ?
                  Model.NetworksAvailable[cbNetwork.SelectedIndex].Key : null,
               cbNetwork.SelectedIndex != -1 ?
                  Model.NetworksAvailable[cbNetwork.SelectedIndex].Value : null));

         if (!vres)
         {
            Dialogs.ShowError(
               vres.ErrorMessage,
               PluginResource.Common_Util_Error);
            ActiveControl = cbAdapterType;
            return PageValidationResult.Fail;
         }

         return PageValidationResult.Success;
      }
   }
}
