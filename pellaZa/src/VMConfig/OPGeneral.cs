using System;
using System.ComponentModel;
using System.Windows.Forms;
using VirtualInfrastructure;
using EvteTo.CustomControls;


namespace pellaZa.VMConfig
{
    public partial class OPGeneral : GenericPage
    {
        /// <summary>
        /// Parameterless constructor sets no page name and leaves all text boxes enabled; only the
        /// ConfigEditor overload disables the file boxes.
        /// </summary>
        public OPGeneral()
        {
            InitializeComponent();
            mHelpID = "HelpBrowser_ConfigEditor_OPGeneral";
            mTxtVmName.MaxLength = WZCommon.VM_MAX_NAME;
        }

        public OPGeneral(ConfigEditor ce)
            :
            base(ce)
        {
            InitializeComponent();
            mName = PluginResource.CfgEdit_OPGeneral_Title;
            mHelpID = "HelpBrowser_ConfigEditor_OPGeneral";

            mTxtConfigFile.Enabled = false;
            mTxtSnapshotFile.Enabled = false;

            // The name can only be edited when the editor has a VM node; Activate re-applies this
            // each time the page is shown.
            mTxtVmName.Enabled = mCE.VMNode != null;
            mTxtVmName.MaxLength = WZCommon.VM_MAX_NAME;
        }

        /// <summary>
        /// Get the Summary of this page
        /// </summary>
        public override string GetSummary()
        {
            return mCE.OutSpec.Name;
        }

        /// <summary>
        /// Activate General Page
        /// </summary>
        public override void Activate(ListViewEx list, ListViewItem item)
        {
            base.Activate(list, item);
            // A name already placed in the outgoing spec wins over the original config, so edits
            // survive leaving and returning to the page.
            if (mCE.OutSpec.Name != null)
            {
                mTxtVmName.Text = mCE.OutSpec.Name;
            }
            else
            {
                mTxtVmName.Text = mCE.OrigConfig.Name;
            }

            mTxtVmName.Enabled = mCE.VMNode != null;

            // Files is asserted in debug builds but still null-checked, so release builds keep the
            // boxes as they were instead of throwing.
            VpxClientCommon.VpxDebug.Assert(mCE.OutSpec.Files != null);
            if (mCE.OutSpec.Files != null)
            {
                if (mCE.OutSpec.Files.VmPathName != null)
                {
                    mTxtConfigFile.Text = mCE.OutSpec.Files.VmPathName;
                }
                if (mCE.OutSpec.Files.SnapshotDirectory != null)
                {
                    mTxtSnapshotFile.Text = mCE.OutSpec.Files.SnapshotDirectory;
                }
            }

            // Both paths are shown for reference only; they stay read-only whatever Enabled says.
            mTxtSnapshotFile.ReadOnly = true;
            mTxtConfigFile.ReadOnly = true;

            mIsActivated = true;
        }

        /// <summary>
        /// Update the VM configuration spec after deactivation
        /// </summary>
        public override bool Deactivate()
        {
            // Without a VM node the name is never read back, and the page always lets the user
            // leave.
            if (mCE.VMNode != null)
            {
                // the name textbox might be empty. If so, show error message and go back to this page
                String tmpName = mTxtVmName.Text.Trim();
                // A blank or whitespace-only name blocks leaving the page and puts back the last
                // name held in the spec.
                if (tmpName.Length == 0)
                {
                    VpxClientCommon.Util.Dialogs.ShowError(PluginResource.CfgEdit_OPGeneral_EmptyName, PluginResource.CfgEdit_OPGeneral_ChangeVMName);
                    mTxtVmName.Text = mCE.OutSpec.Name;
                    return false;
                }

                // The spec name is set when the trimmed text differs from the original or a name is
                // already held in the spec, so an untouched name leaves an unset OutSpec.Name unset.
                if (tmpName != mCE.OrigConfig.Name || mCE.OutSpec.Name != null)
                {
                    mCE.OutSpec.Name = tmpName;
                }

                // update the listview item
                mCE.UpdateSummary(mList, mListItem);
            }
            return true;
        } //Deactivate
    }
}
