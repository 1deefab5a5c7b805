using System;
using System.Collections.Generic;
using System.Windows.Forms;

using VpxClientCommon.WizardFramework;

namespace pellaZa
{
   /// <summary>
   /// Second page of the SCVMM wizard: the user checks which of the manager's hosts to add. The
   /// list is refilled each time the connection page has fetched a new host list.
   /// </summary>
   class NWzSelectHosts : TocWzPage
   {
      private readonly CheckedListBox mHostList = new CheckedListBox();

      public NWzSelectHosts(TocWizard parent) : base(parent)
      {
         mHostList.CheckOnClick = true;
         mHostList.Dock = DockStyle.Fill;
         Controls.Add(mHostList);

         mTitle = PluginResource.NWzSelectHostsTitle;
         mSubtitle = PluginResource.NWzSelectHostsSubtitle;
         mTocEntry = PluginResource.NWzSelectHostsTocEntry;
      }

      private AddHostFromSCVMMWizard Wizard
      {
         get { return (AddHostFromSCVMMWizard)mWizard; }
      }

      public override void OnActivate()
      {
         if (Wizard.isHostListUpdated)
         {
            mHostList.Items.Clear();
            // The connection page stores null when the manager returned no host array.
            if (Wizard.HostsViewList != null)
            {
               foreach (string host in Wizard.HostsViewList)
               {
                  mHostList.Items.Add(host);
               }
            }
            Wizard.isHostListUpdated = false;
         }
         mHostList.Focus();
      }

      public override PageValidationResult ValidateData()
      {
         List<string> selected = new List<string>();
         foreach (object item in mHostList.CheckedItems)
         {
            selected.Add((string)item);
         }
         if (selected.Count == 0)
         {
            VpxClientCommon.Util.Dialogs.ShowError(PluginResource.NWzSelectHosts_NoneSelected, PluginResource.Common_Util_Error);
            return PageValidationResult.Fail;
         }
         Wizard.SelectedHostList = selected;
         return PageValidationResult.Success;
      }
   }

   /// <summary>
   /// Third page: the account for the selected hosts. Leaving it checks every host with that
   /// account (the wizard may ask for another one per host) and keeps those that answered.
   /// </summary>
   class NWzHostCredential : TocWzPage
   {
      private readonly TextBox mUsername = new TextBox();
      private readonly TextBox mPassword = new TextBox();

      public NWzHostCredential(TocWizard parent) : base(parent)
      {
         TableLayoutPanel table = new TableLayoutPanel();
         table.ColumnCount = 2;
         table.Dock = DockStyle.Top;
         table.AutoSize = true;
         table.Padding = new Padding(10);
         mUsername.Width = 220;
         mPassword.Width = 220;
         mPassword.UseSystemPasswordChar = true;
         table.Controls.Add(NewLabel(PluginResource.NWzHostCredential_Username), 0, 0);
         table.Controls.Add(mUsername, 1, 0);
         table.Controls.Add(NewLabel(PluginResource.NWzHostCredential_Password), 0, 1);
         table.Controls.Add(mPassword, 1, 1);
         Controls.Add(table);

         mTitle = PluginResource.NWzHostCredentialTitle;
         mSubtitle = PluginResource.NWzHostCredentialSubtitle;
         mTocEntry = PluginResource.NWzHostCredentialTocEntry;
      }

      private static Label NewLabel(string text)
      {
         Label label = new Label();
         label.Text = text;
         label.AutoSize = true;
         label.Anchor = AnchorStyles.Left;
         return label;
      }

      private AddHostFromSCVMMWizard Wizard
      {
         get { return (AddHostFromSCVMMWizard)mWizard; }
      }

      public override void OnActivate()
      {
         mUsername.Focus();
      }

      public override PageValidationResult ValidateData()
      {
         Wizard.CredentialUsername = mUsername.Text.Trim();
         Wizard.CredentialPassword = mPassword.Text;
         try
         {
            Cursor = Cursors.WaitCursor;
            Wizard.QueryConnectionInfos();
         }
         catch (Exception e)
         {
            VpxClientCommon.Util.Dialogs.ShowException(e);
            return PageValidationResult.Fail;
         }
         finally
         {
            Cursor = Cursors.Default;
         }
         if (Wizard.ConnectInfos.Count == 0)
         {
            VpxClientCommon.Util.Dialogs.ShowError(PluginResource.NWzHostCredential_NoHost, PluginResource.Common_Util_Error);
            return PageValidationResult.Fail;
         }
         return PageValidationResult.Success;
      }

      /// <summary>One row per host that answered, with the product it runs.</summary>
      public override void AddSummaryItems(ListView list)
      {
         if (Wizard.ConnectInfos == null)
         {
            return;
         }
         foreach (Vmomi.Host.ConnectInfo info in Wizard.ConnectInfos)
         {
            list.Items.Add(new ListViewItem(new string[] { info.Host.Config.Name, info.Host.Config.Product.FullName }));
         }
      }
   }

   /// <summary>Last page: the hosts that will be added.</summary>
   class NWzSummary : TocSummaryPage
   {
      public NWzSummary(TocWizard parent)
         : base(parent, PluginResource.NWzSummaryTitle, PluginResource.NWzSummarySubtitle)
      {
      }
   }
}
