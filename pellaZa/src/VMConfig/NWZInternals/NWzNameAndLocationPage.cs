/*
 * Wizard page that collects the new virtual machine's name and an optional location and writes
 * both into the shared wizard model. OnPageInitialize fills the controls from the model, and
 * validation runs through a BeginValidateData handler instead of an override. The name is checked
 * at once, but the location step may wait in Model_StateChanged until the model has left its
 * Initializing state. Every path ends by calling EndValidateData on the same args with Success or
 * Fail.
 */
using System.Windows.Forms;
using VpxClientCommon.Util;
using VpxClientCommon.WizardFramework;
using pellaZa.Common;
using pellaZa.Common.WizardModel;

namespace pellaZa.VMConfig.NWZInternals
{
   partial class NWzNameAndLocationPage :
      NWzPageBase
   {
      public NWzNameAndLocationPage()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Constructor used when the page belongs to a wizard: it sets the title, subtitle and
      /// contents entry the wizard shows, then hooks validation.
      /// </summary>
      public
      NWzNameAndLocationPage(
         NWz owner)
         : base(owner)
      {
         InitializeComponent();

         mTitle = PluginResource.CreateVM_NameAndLoc_Title;
         mSubtitle = PluginResource.CreateVM_NameAndLoc_Subtitle;
         mTocEntry = PluginResource.CreateVM_NameAndLoc_TocTitle;

         // Validation is an event handler so that it can finish after it returns, by calling
         // e.EndValidateData later.
         BeginValidateData += ValidateAsync;
      }

      protected override
      void
      OnPageInitialize()
      {
         tbName.MaxLength = Model.NameMaxLength;
         tbName.Text = Model.Name.Value;

         // Keeps tbLocation's enabled state tied to rbSpecifyLocation being checked.
         UITriggers.OnCheckedEnable(rbSpecifyLocation, tbLocation);

         SetMandatoryField(tbName);
         SetMandatoryField(tbLocation);

         // A null location in the model means the default location, so the default radio button is
         // chosen; any other value is shown in the text box.
         if (Model.VMLocation.Value != null)
         {
            tbLocation.Text = Model.VMLocation.Value;
            rbSpecifyLocation.Checked = true;
         }
         else
         {
            rbDefaultLocation.Checked = true;
         }
      }

      protected override
      void
      OnPageShown()
      {
         ActiveControl = tbName;
      }

      /// <summary>
      /// Returns true on every path; pass or fail is reported only through e.EndValidateData,
      /// either before returning or later from Model_StateChanged.
      /// </summary>
      bool
      ValidateAsync(
         ValidatePageDataArgs e)
      {
         if (Model.State == NWzViewModel.LoadState.Faulted)
         {
            Dialogs.ShowException(
               this,
               Model.Fault,
               PluginResource.CreateVM_Model_ErrorInit);
            e.EndValidateData(
               PageValidationResult.Fail);
            return true;
         }

         // The name is validated and stored before the location is considered; on failure focus
         // goes back to the name box.
         var
         vres = Model.Name.ValidateAndSet(tbName.Text);

         if (!vres)
         {
            Dialogs.ShowError(
               vres.ErrorMessage,
               PluginResource.Common_Util_Error);
            ActiveControl = tbName;
            e.EndValidateData(PageValidationResult.Fail);
            return true;
         }

         //For default location, we need the model to fetch its
         //default value, so we might need to go async
         if (Model.State == NWzViewModel.LoadState.Initializing)
         {
            // The page stays disabled with the throbber running until the model's state changes,
            // and Model_StateChanged undoes both.
            Enabled = false;
            Wizard.StartThrobber();
            Model.StateChanged +=
               (a, b) =>
               Model_StateChanged(e);
         }
         else
         {
            Model_StateChanged(e);
         }

         return true;
      }

      void
      Model_StateChanged(
         ValidatePageDataArgs e)
      {
         // The state change can arrive after the page has been disposed, in which case no control
         // is touched.
         if (IsDisposed)
         {
            return;
         }

         Enabled = true;
         Wizard.StopThrobber();

         if (Model.State == NWzViewModel.LoadState.Faulted)
         {
            Dialogs.ShowException(
               this,
               Model.Fault,
               PluginResource.CreateVM_Model_ErrorInit);
            e.EndValidateData(PageValidationResult.Fail);
            return;
         }

         if (rbDefaultLocation.Checked)
         {
            // Storing null records the default choice, the same convention OnPageInitialize reads
            // back.
            Model.VMLocation.ValidateAndSet(null);
            e.EndValidateData(PageValidationResult.Success);
            return;
         }

         var vres = Model.VMLocation.ValidateAndSet(tbLocation.Text);

         if (!vres)
         {
            Dialogs.ShowError(
               vres.ErrorMessage,
               PluginResource.Common_Util_Error);
            ActiveControl = tbLocation;
            e.EndValidateData(PageValidationResult.Fail);
            return;
         }

         e.EndValidateData(PageValidationResult.Success);
      }
   }
}
