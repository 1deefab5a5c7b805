/*
 * Shows what the wizard learned about the host. On each activation it rebuilds a panel of labels
 * from the wizard's ConnectInfo, and it also adds host, network and datastore rows to the final
 * summary list. Labels are stacked top to bottom using mNextControlY as a running y position that
 * each Add method advances. If the host reports a managing server IP, the user is asked whether to
 * go on, and answering No closes the wizard.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using EvteTo.CustomControls;
using VpxClientCommon;
using VpxClientCommon.WizardFramework;
using VpxClientCommon.Util;
using pellaZa;
using pellaZa.Common;

namespace pellaZa.AddHostWizard
{
    //<summary>
    //Add Host Wizard: Host summary<BR>
    //This shows the summary of the host and the virtual machines on it<BR>
    //</summary>
    public class NWzHostSummary : TocWzPage
    {
        //
        //Members
        //
        private System.Windows.Forms.Label mLabelDescription;
        private System.Windows.Forms.Panel mPanelInfo;
        //
        //Required designer variable.
        //
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Next free y position in mPanelInfo; reset to 4 on each populate and advanced by every
        /// label added.
        /// </summary>
        private int mNextControlY;
        /// <summary>
        /// Name labels start at x 4 and descriptions at x 110, forming two columns. A label with a
        /// null name puts its description in the first column.
        /// </summary>
        readonly int NAME_LABEL_X = 4;
        readonly int NAME_LABEL_WIDTH = 107;
        readonly int DESC_LABEL_X = 110;
        readonly int DESC_LABEL_WIDTH = 300;

        public NWzHostSummary()
        {
            //
            //Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public NWzHostSummary(TocWizard myBoss)
            : base(myBoss)
        {
            //
            //Required for Windows Form Designer support
            //
            InitializeComponent();

            mGroupDepth = 0;
            mTocEntry = PluginResource.AddHostWizard_PageHostSummary_TOCEntry;
            mTitle = PluginResource.AddHostWizard_PageHostSummary_Title;
            mSubtitle = PluginResource.AddHostWizard_PageHostSummary_Subtitle;
            mPageContextID = "HelpBrowser_AddHost_Summary";
        }

        #region Wizard Page Implementation

        /// <summary>
        /// Repopulates each time the page is shown, so going back and querying another host
        /// replaces the old contents.
        /// </summary>
        public override void OnActivate()
        {
            //
            //Get Host information
            //
            PopulateHostSummaryListView();
            base.OnActivate();
        }
        #endregion

        protected void PopulateHostSummaryListView()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Clearing first keeps repeated activations from stacking labels.
                mPanelInfo.Controls.Clear();
                mNextControlY = 4;
                NWz wizard = mWizard as NWz;
                Vmomi.Host.ConnectInfo info = wizard.ConnectInfo;

                if (info.ServerIp != null)
                {
                    // A non-null ServerIp triggers a Yes/No warning whose default button is No.
                    // Choosing No closes the wizard and skips building the panel.
                    DialogResult result = Dialogs.ShowWarning(PluginResource.AddHostWizard_NWzHostSummary_HostManaged + " " + info.ServerIp.ToString(),
                    PluginResource.AddHostWizard_NWzHostSummary_DuplicateManagement,
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.No)
                    {
                        wizard.Close();
                        return;
                    }
                }
                // A null part of the host info raises an exception here. The catch below reports
                // it in a dialog, leaving the panel partly filled.
                AddLabel(PluginResource.AddHostWizard_NWzHostSummary_NameColon, info.Host.Config.Name);
                AddLabel(PluginResource.AddHostWizard_NWzHostSummary_Vendor, info.Host.Hardware.Vendor);
                AddLabel(PluginResource.AddHostWizard_NWzHostSummary_Model, info.Host.Hardware.Model);
                AddLabel(PluginResource.AddHostWizard_NWzHostSummary_Version, info.Host.Config.Product.FullName);

                //
                //A little bit of vert space between the host's properties and its VM's.
                //
                mNextControlY += 16;
                //
                //VM's
                //
                AddLabel(PluginResource.AddHostWizard_NWzHostSummary_VM, "");
                // The VM heading above has an empty description, so only its name column shows
                // text. Names listed under it come back sorted.
                System.Collections.Generic.List<string> vmNameList = GetVmNameList(info);
                foreach (string name in vmNameList)
                {
                    AddVMLabel(name);
                }
                //
                //Done
                //
                Cursor = Cursors.Arrow;
            }
            catch (Exception exception1)
            {
                Dialogs.ShowException(exception1);
            }
            finally
            {
                // Resets the cursor even after an exception or the early return on No.
                Cursor = Cursors.Arrow;
            }
        }

        private System.Collections.Generic.List<string> GetVmNameList(Vmomi.Host.ConnectInfo info)
        {
            System.Collections.Generic.List<string> nameList = new System.Collections.Generic.List<string>();
            foreach (Vmomi.Vm.Summary vmInfo in info.Vm)
            {
                nameList.Add(vmInfo.Config.Name);
            }
            // Sorting uses the default string comparer, so the order follows culture-aware
            // comparison rather than the host's order.
            nameList.Sort();
            return nameList;
        }

        private void AddLabel(string name, string desc)
        {
            int xMargin;
            //
            //If there is no title name, do not show even the desc label.
            //
            if (name != null)
            {
                // Name column label, one font line high.
                LabelEx innerControl1 = new LabelEx();
                innerControl1.AntiAliasedText = false;
                innerControl1.Text = name;
                innerControl1.Location = new Point(NAME_LABEL_X, mNextControlY);
                innerControl1.Size = new Size(NAME_LABEL_WIDTH, Font.Height);
                mPanelInfo.Controls.Add(innerControl1);
                xMargin = DESC_LABEL_X;
            }
            else
            {
                xMargin = NAME_LABEL_X;
            }
            LabelEx innerControl2 = new LabelEx();
            innerControl2.AntiAliasedText = false;
            innerControl2.Text = desc;
            innerControl2.Location = new Point(xMargin, mNextControlY);
            innerControl2.Size = new Size(DESC_LABEL_WIDTH, Font.Height);
            mPanelInfo.Controls.Add(innerControl2);
            // Advances by the description label's height, which was sized to Font.Height. With a
            // 13-pixel font and mNextControlY at 4, the next row starts at 17.
            mNextControlY += innerControl2.Height;
        }

        private void AddVMLabel(string vmName)
        {
            // Null or empty names add nothing and do not move the y position.
            if (String.IsNullOrEmpty(vmName))
                return;
            Label vmLabel = new System.Windows.Forms.Label();
            // Leading spaces leave room for the icon drawn at the top left; every VM gets the same
            // power-off icon.
            vmLabel.Text = "     " + vmName;
            vmLabel.Location = new System.Drawing.Point(NAME_LABEL_X, mNextControlY);
            // Width fills the panel minus 4 pixels on the left and 5 on the right. Rows are a
            // fixed 17 pixels, and AutoEllipsis shortens long names.
            vmLabel.Size = new Size(mPanelInfo.Width - NAME_LABEL_X - 5, 17);
            vmLabel.Image = PluginResource.PowerOffVM16;
            vmLabel.ImageAlign = ContentAlignment.TopLeft;
            vmLabel.TextAlign = ContentAlignment.MiddleLeft;
            vmLabel.AutoEllipsis = true;
            mPanelInfo.Controls.Add(vmLabel);
            mNextControlY += 17;
        }

        public override void AddSummaryItems(ListView list)
        {
            Vmomi.Host.ConnectInfo info = ((NWz)mWizard).ConnectInfo;
            //
            //Add host information
            //
            ListViewItem item = new ListViewItem(PluginResource.AddHostWizard_PageHostSummary_Host);
            item.SubItems.Add(info.Host.Config.Name);
            list.Items.Add(item);
            item = new ListViewItem(PluginResource.AddHostWizard_PageHostSummary_Version);
            item.SubItems.Add(info.Host.Config.Product.FullName);
            list.Items.Add(item);

            if (info.Network.Count > 0)
            {
                // Only the first network row carries the Networks heading. Later rows have an
                // empty first column, so they read as continuations of it.
                for (int index = 0; index < info.Network.Count; index++)
                {
                    if (index == 0)
                    {
                        item = new ListViewItem(PluginResource.AddHostWizard_PageHostSummary_Networks);
                        item.SubItems.Add(info.Network[index].Summary.Name);
                        list.Items.Add(item);
                    }
                    else
                    {
                        item = new ListViewItem("");
                        item.SubItems.Add(info.Network[index].Summary.Name);
                        list.Items.Add(item);
                    }
                }
            }
            //
            //Datastore
            //
            if (info.Datastore.Count > 0)
            {
                // Same layout as networks; a host with no datastores adds no datastore rows.
                for (int index2 = 0; index2 < info.Datastore.Count; index2++)
                {
                    if (index2 == 0)
                    {
                        item = new ListViewItem(PluginResource.AddHostWizard_PageHostSummary_Datastores);
                        item.SubItems.Add(info.Datastore[index2].Summary.Name);
                        list.Items.Add(item);
                    }
                    else
                    {
                        item = new ListViewItem("");
                        item.SubItems.Add(info.Datastore[index2].Summary.Name);
                        list.Items.Add(item);
                    }
                }
            }
        }

        //
        //Clean up any resources being used.
        //
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #region Designer generated Code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzHostSummary));
            this.mLabelDescription = new System.Windows.Forms.Label();
            this.mPanelInfo = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mLabelDescription
            // 
            resources.ApplyResources(this.mLabelDescription, "mLabelDescription");
            this.mLabelDescription.Name = "mLabelDescription";
            // 
            // mPanelInfo
            // 
            resources.ApplyResources(this.mPanelInfo, "mPanelInfo");
            this.mPanelInfo.BackColor = System.Drawing.SystemColors.Window;
            this.mPanelInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mPanelInfo.Name = "mPanelInfo";
            // 
            // NWzHostSummary
            // 
            this.Controls.Add(this.mPanelInfo);
            this.Controls.Add(this.mLabelDescription);
            resources.ApplyResources(this, "$this");
            this.Name = "NWzHostSummary";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
