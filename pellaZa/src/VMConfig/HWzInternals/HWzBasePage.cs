using System;
using System.Collections.Generic;
using System.Windows.Forms;


using TocWizard = VpxClientCommon.WizardFramework.TocWizard;
using TocWzPage = VpxClientCommon.WizardFramework.TocWzPage;
using PageValidationResult = VpxClientCommon.WizardFramework.PageValidationResult;
using CBind = VpxClient.Common.ControlBinding;

namespace pellaZa.VMConfig.HWzInternals
{
	internal class HWzBasePage : TocWzPage
	{
		public HWzBasePage()
		{
		}

		public HWzBasePage(TocWizard myBoss)
        : base(myBoss)
		{
		}

		
		/// <summary>
		/// A null wizard is ignored, so an earlier wizard stays attached.
		/// </summary>
		public void AttachPageWizard(TocWizard myBoss)
		{
			if (null != myBoss)
			{
				mWizard = myBoss;
			}
		}

		public void AttachDeviceBuilder(VirtualDeviceBuilder ptototype)
		{
			/*
			 * When the wizard for a device is created, AttachDeviceBuilder
			 * will be called once for a build type (add/edit) of page; but the
			 * wizard can be cancelled. If we wipe out the device builder and replace
			 * it with the same, we may lose any updated state the user may have
			 * set. Therefore only set the builder if it has not been already.
			 * There is a one-to-one relationship between page and builder.
			 */
			if ((null == mDeviceBuilder) && (null != ptototype))
			{
				mDeviceBuilder = ptototype;
			}
        }

        protected VirtualDeviceBuilder GetDeviceBuilder()
        {
            return mDeviceBuilder;
        }

		/// <summary>
		/// Does nothing until a wizard is attached.
		/// </summary>
		protected void EnableNextPageButton(bool enable)
		{
			if (null != mWizard)
			{
				mWizard.NextEnabled = enable;
			}
		}

        /// <summary>
        /// The field is checked on text, enabled and visible changes, because a disabled or hidden
        /// field no longer counts as required. Adding the same box twice adds its handlers twice.
        /// </summary>
        protected void SetMandatoryField(TextBox tb)
        {
            if (_requiredFields == null)
                _requiredFields = new List<TextBox>();

            _requiredFields.Add(tb);

            tb.TextChanged += new EventHandler(RequiredFieldHandler);
            tb.EnabledChanged += new EventHandler(RequiredFieldHandler);
            tb.VisibleChanged += new EventHandler(RequiredFieldHandler);

            // Checked at once so the Next button reflects the current text without waiting for the
            // next edit.
            CheckMandatoryFields();
        }

        void RequiredFieldHandler(object sender, EventArgs e)
        {
            CheckMandatoryFields();
        }

        /// <summary>
        /// Enables Next only when every enabled, visible required field has non-blank text; with no
        /// required fields registered the button is left alone.
        /// </summary>
        protected void CheckMandatoryFields()
        {
            if (_requiredFields != null)
            {
                foreach (TextBox field in _requiredFields)
                {
                    // Text that is only whitespace counts as empty.
                    if (field.Enabled && field.Visible
                        && field.Text.Trim().Length == 0)
                    {
                        EnableNextPageButton(false);
                        return;
                    }
                }
                EnableNextPageButton(true);
            }
        }

        VirtualDeviceBuilder mDeviceBuilder;

        protected CBind.ControlBinder GuiMediator = new CBind.ControlBinder();

        List<TextBox> _requiredFields;
	}
}
