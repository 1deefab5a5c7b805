/*
 * Each time the page is shown, it fills the summary list from the conversion model, one row per
 * key and value pair, then moves the wizard's focus on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using VpxClientCommon.WizardFramework;

namespace pellaZa.Converter.WzInternals {
    internal partial class CWzSummaryPage : TocSummaryPage {
        public CWzSummaryPage() {
            InitializeComponent();
        }

        public CWzSummaryPage(TocWizard owner)
            : base(owner, PluginResource.ConvWZ_Summary_Title, PluginResource.ConvWZ_Summary_Subtitle) {
        }

        /// <summary>
        /// The list is rebuilt on every activation, so it shows the model's current state; mWizard
        /// must be a ConvertWz or the cast throws.
        /// </summary>
        public override void OnActivate() {
            CWzViewModel model = ((ConvertWz)mWizard).Model;
            mSummaryList.BeginUpdate();
            // Clearing first keeps repeat visits from stacking duplicate rows.
            mSummaryList.Items.Clear();
            ListViewItem item;
            foreach (KeyValuePair<String, String> pair in model.SummaryDescribe()) {
                item = new ListViewItem(new String[] { pair.Key, pair.Value });
                mSummaryList.Items.Add(item);
            }
            mSummaryList.EndUpdate();
            mSummaryList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            mWizard.FocusNext();
        }
    }
}
