/*
 * Serves as the base for the new-VM wizard pages, giving each page typed access to its owning NWz
 * and to the shared NWzViewModel.
 */
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;

using pellaZa.Common.WizardModel;

namespace pellaZa.VMConfig.NWZInternals
{
    internal class NWzPageBase : TocWzPageEx
    {
        protected NWz Wizard
        {
            get
            {
                // A cast failure throws if the page belongs to a wizard other than NWz.
                return (NWz)mWizard;
            }
        }
        protected NWzViewModel Model
        {
            get
            {
                // Model is null whenever the wizard is null, so callers must check before use.
                if (Wizard != null)
                {
                    return Wizard.Model;
                }

                return null;
            }
        }

        #region Construction
        protected NWzPageBase() : base()
        {
        }

        protected NWzPageBase(NWz owner)
            : base(owner)
        {
        }

        #endregion

    }

}
