/*
 * Wizard summary page: each time it is activated it rebuilds its list from the key/value pairs the
 * wizard's view model describes, then calls the wizard's FocusNext.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;

namespace pellaZa.VMConfig.NWZInternals
{
    public class NWzSummaryPage : TocSummaryPage
    {
        private IContainer components;
        #region Constructor
        public NWzSummaryPage()
        {
            this.InitializeComponent();
           
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one does not call InitializeComponent, so the
        /// name, size and scaling set there are not applied.
        /// </summary>
        public NWzSummaryPage(TocWizard owner)
            : base(owner, PluginResource.CreateVM_Summary_Title, PluginResource.CreateVM_Summary_Subtitle)
        {
            
        }
        #endregion
        public override void OnActivate()
        {
            // The cast assumes the owning wizard is an NWz; any other wizard type throws
            // InvalidCastException.
            NWzViewModel model = ((NWz)mWizard).Model;

            mSummaryList.BeginUpdate();
            // Clearing first keeps rows from an earlier activation from piling up when the page is
            // revisited.
            mSummaryList.Items.Clear();

            ListViewItem li;
            foreach (KeyValuePair<string, string> pair in model.SummaryDescribe())
            {
                // Each pair becomes one row, with the key in the first column and the value in the
                // second.
                li = new ListViewItem(new string[] { pair.Key, pair.Value });
                mSummaryList.Items.Add(li);
            }

            mSummaryList.EndUpdate();
            mSummaryList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

            mWizard.FocusNext();
        }
        #region Dispose and components
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NWzSummary";
            this.Size = new System.Drawing.Size(424, 300);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
