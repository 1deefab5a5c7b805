/*
 * Shows a wizard page that lists hardware device types, each item tagged with a DevicePageGroup
 * whose DeviceOptionType is checked against mCE.LimitChecker. Types that are not allowed are still
 * listed, but grayed and given a suffix. A selection change puts the checker's explanation in the
 * info label, raises HardwareTypeSelectionChanged with the group as sender, and enables Next only
 * for an allowed type. OnActivate repeats that check when the page is shown again, and
 * AddSummaryItems adds the chosen type's text as one summary row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;

using pellaZa.VMConfig.HWzInternals;

namespace pellaZa.VMConfig
{
    internal class HWzTypePage : TocWzPage
    {
        private ListView mListViewDeviceTypes;
        private GroupBox staticGrpInfo;
        private Label mLblInfo;
        private ImageList mImageListDevices;
        private IContainer components;
        private Label staticPickDeviceType;
        protected ConfigEditor mCE;

        /// <summary>
        /// Raised with the selected DevicePageGroup as the sender, not the page, so handlers must
        /// cast the sender to read the chosen type.
        /// </summary>
        public event EventHandler HardwareTypeSelectionChanged;

        protected string m508String = string.Empty;

        #region Construction
        public HWzTypePage(TocWizard myBoss)
            : base(myBoss)
        {
            InitializeComponent();
            // The owner must be an HWz: any other wizard makes the as-cast yield null, and reading
            // owner then throws a NullReferenceException.
            HWz wizard = myBoss as HWz;
            mCE = wizard.owner;
            m508String = PluginResource.VMConfig_HWzTypePage_UnAvailable;
            mGroupDepth = 0;
            LoadStrings();
        }
        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Nothing is selected when the page first loads, so Next stays off until the selection
            // handler enables it.
            mWizard.NextEnabled = false;
        }

        public override void OnActivate()
        {
            base.OnActivate();
            // Keeps an earlier selection usable when the user comes back to this page, if its type is allowed.
            mWizard.NextEnabled = mListViewDeviceTypes.SelectedItems.Count != 0
                && mCE.LimitChecker.IsDeviceAllowed(((DevicePageGroup)mListViewDeviceTypes.SelectedItems[0].Tag).DeviceOptionType);
        }

        public override void AddSummaryItems(ListView list)
        {
            // With no selection the summary gets no type row at all, not an empty one.
            if (mListViewDeviceTypes.SelectedItems.Count == 0)
            {
                return;
            }

            ListViewItem selected = mListViewDeviceTypes.SelectedItems[0];
            string label = PluginResource.HWz_Hardware_SummaryType;
            string value = selected.Text;
            ListViewItem summaryItem = new ListViewItem(label);
            summaryItem.SubItems.Add(value);
            list.Items.Add(summaryItem);
        }
        #endregion

        public void AddListViewItem(string text, object tag, Image bitmap)
        {
            // The tag must be a DevicePageGroup; anything else casts to null and reading
            // DeviceOptionType throws before the item is added.
            DevicePageGroup group = tag as DevicePageGroup;
            bool allowed = mCE.LimitChecker.IsDeviceAllowed(group.DeviceOptionType);
            ListViewItem item = mListViewDeviceTypes.Items.Add(text);
            item.Tag = tag;
            if (!allowed)
            {
                // Disallowed items can still be selected; only the suffix and gray text mark them,
                // and the selection handler keeps Next off for them.
                item.Text = text + PluginResource.VMConfig_HWzTypePage_UnAvailable_Short;
                item.ForeColor = SystemColors.GrayText;
            }
            if (bitmap != null)
            {
                // Every non-null bitmap is appended to the shared image list, even a repeated one,
                // and the new index is used; items without a bitmap keep the default image index.
                int imageIndex = mImageListDevices.Images.Add(bitmap, Color.Transparent);
                item.ImageIndex = imageIndex;
            }
        }

        private void LoadStrings()
        {
            mTitle = PluginResource.HWz_TypePage_Title;
            mSubtitle = PluginResource.HWz_TypePage_Subtitle;
            mTocEntry = PluginResource.HWz_TypePage_TOCEntry;
            mSummaryOption = PluginResource.HWz_Summary_DeviceType;
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HWzTypePage));
            this.staticPickDeviceType = new Label();
            this.mListViewDeviceTypes = new ListView();
            this.mImageListDevices = new ImageList(this.components);
            this.staticGrpInfo = new GroupBox();
            this.mLblInfo = new Label();
            this.staticGrpInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // staticPickDeviceType
            // 
            resources.ApplyResources(this.staticPickDeviceType, "staticPickDeviceType");
            this.staticPickDeviceType.Name = "staticPickDeviceType";
            // 
            // mListViewDeviceTypes
            // 
            resources.ApplyResources(this.mListViewDeviceTypes, "mListViewDeviceTypes");
            this.mListViewDeviceTypes.FullRowSelect = true;
            this.mListViewDeviceTypes.HideSelection = false;
            this.mListViewDeviceTypes.MultiSelect = false;
            this.mListViewDeviceTypes.Name = "mListViewDeviceTypes";
            this.mListViewDeviceTypes.SmallImageList = this.mImageListDevices;
            this.mListViewDeviceTypes.UseCompatibleStateImageBehavior = false;
            this.mListViewDeviceTypes.View = View.List;
            this.mListViewDeviceTypes.SelectedIndexChanged += new EventHandler(this.mListViewDeviceTypes_SelectedIndexChanged);
            // 
            // mImageListDevices
            // 
            this.mImageListDevices.ColorDepth = ColorDepth.Depth8Bit;
            resources.ApplyResources(this.mImageListDevices, "mImageListDevices");
            this.mImageListDevices.TransparentColor = Color.Transparent;
            // 
            // staticGrpInfo
            // 
            resources.ApplyResources(this.staticGrpInfo, "staticGrpInfo");
            this.staticGrpInfo.Controls.Add(this.mLblInfo);
            this.staticGrpInfo.Name = "staticGrpInfo";
            this.staticGrpInfo.TabStop = false;
            // 
            // mLblInfo
            // 
            resources.ApplyResources(this.mLblInfo, "mLblInfo");
            this.mLblInfo.Name = "mLblInfo";
            // 
            // HWzTypePage
            // 
            this.Controls.Add(this.staticGrpInfo);
            this.Controls.Add(this.mListViewDeviceTypes);
            this.Controls.Add(this.staticPickDeviceType);
            this.Name = "HWzTypePage";
            resources.ApplyResources(this, "$this");
            this.staticGrpInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void mListViewDeviceTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = mListViewDeviceTypes.SelectedItems;
            // MultiSelect is off, so the count is 0 or 1; a count of 0 comes from deselection and
            // turns Next off.
            if (selectedItems.Count == 1)
            {
                object tag = selectedItems[0].Tag;
                // An item with a null tag leaves the label, the event and the Next state
                // unchanged.
                if (tag != null)
                {
                    DevicePageGroup group = (DevicePageGroup)tag;
                    string info = string.Empty;
                    // The ref overload fills info with text that is shown whether or not the type
                    // is allowed.
                    bool allowed = mCE.LimitChecker.IsDeviceAllowed(group.DeviceOptionType, ref info);
                    mLblInfo.Text = info;
                    if (HardwareTypeSelectionChanged != null)
                    {
                        HardwareTypeSelectionChanged(tag, EventArgs.Empty);
                    }
                    mWizard.NextEnabled = allowed;
                }
            }
            else
            {
                mWizard.NextEnabled = false;
            }
        }
    }
}
