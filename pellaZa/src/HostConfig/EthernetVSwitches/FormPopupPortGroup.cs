/*
 * Shows a popup summarizing one port group: its network label, its VLAN ID and, for a
 * service-console group whose virtual NIC has a spec, that NIC's MAC address. The constructor
 * stores its inputs and decides whether the IP-settings panel is visible. It then builds the
 * controls and calls Init, which fills the header and labels. Any exception raised while filling
 * them is reported through Dialogs.ShowException instead of leaving the constructor. Extra rows
 * copy their layout from a template summary row created in InitializeComponent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VirtualInfrastructure.Utils;
using VpxClientCommon.Util;
using pellaZa.Common.Controls;
using Vmomi.Host;

namespace pellaZa.HostConfig.EthernetVSwitches
{
    internal class FormPopupPortGroup : FormPopup
    {
        private Label mLabelProperties;
        private PortGroup mPortGroup;
        private Util.PortGroupType mPortGroupType;
        private VirtualNic mVnic;
        private VirtualSwitch mVSwitch;
        private Label mStaticNetworkLabel;
        private Label mStaticVlanIDLabel;
        private global::EvteTo.CustomControls.LabelEx mNetworkLabel;
        private global::EvteTo.CustomControls.LabelEx mVLanIDLabel;
        private FlowLayoutPanel mIPSettingsPanel;
        private Label mTemplateHeading;
        /// <summary>
        /// Template whose size, margins, padding, font, name offset and name width are copied to
        /// every row added by AddProperty. It stays in the panel itself, so added rows appear after
        /// it.
        /// </summary>
        protected ConfigSummaryRow mTemplateSummaryRow;
        private bool mShowIPSettings;

        public FormPopupPortGroup(Control invokedFromControl, PortGroup portGroup, Util.PortGroupType portGroupType, VirtualNic vnic,
            VirtualSwitch vSwitch)
            : base(invokedFromControl)
        {
            this.mPortGroup = portGroup;
            this.mPortGroupType = portGroupType;
            this.mVSwitch = vSwitch;
            this.mVnic = vnic;
            // Runs only after mPortGroupType and mVnic are assigned, since it reads both. The
            // result controls both the panel's visibility and whether Init adds NIC rows.
            this.mShowIPSettings = this.ShowIPSettings();
            this.InitializeComponent();
            if (this.mShowIPSettings)
                this.mIPSettingsPanel.Visible = true;
            else
                this.mIPSettingsPanel.Visible = false;
            this.Init();
        }

        private void Init()
        {
            try
            {
                // A null Spec makes this line throw; the catch below reports it, and no labels are
                // filled.
                this.HeaderText = this.mPortGroup.Spec.Name;
                this.InitPortGroupGeneralProperties();
                if (!this.mShowIPSettings)
                    return;
                this.InitIPSettings();
            }
            catch (Exception ex)
            {
                Dialogs.ShowException(ex);
            }
        }

        private void InitPortGroupGeneralProperties()
        {
            if (mPortGroup.Spec == null)
                return;
            mNetworkLabel.Text = this.mPortGroup.Spec.Name;
            // VLAN 0 shows the "none" text and 4095 shows the "all" text, matching
            // Util.VLAN_NUM_NONE and VLAN_NUM_ALL. Any other value, e.g. 100, is shown as the
            // number "100".
            if (mPortGroup.Spec.VlanId == 0)
                mVLanIDLabel.Text = PluginResource.EthernetVSwitches_Util_NoneVLANID;
            else if (mPortGroup.Spec.VlanId == 4095)
                mVLanIDLabel.Text = PluginResource.EthernetVSwiches_PortGroupPopUp_All;
            else
                mVLanIDLabel.Text = this.mPortGroup.Spec.VlanId.ToString();
        }

        private void InitIPSettings()
        {
            if (this.mVnic == null || this.mVnic.Spec == null)
                return;
            this.mTemplateHeading.Text = PluginResource.EthernetVSwitches_PortGroupPopup_NICSettings;
            // A MAC that already contains colons is shown as given, and one without colons is
            // reformatted. A null or empty MAC ends up as the No_Data text in the call below.
            string str = this.mVnic.Spec.Mac;
            if (str != null)
            {
                if (!str.Contains(":"))
                    str = this.FormatMac(this.mVnic.Spec.Mac);
            }
            else
                str = "0.0.0.0";
            this.AddProperty(PluginResource.EthernetVSwitches_PortGroupPopup_MACAddress,
                string.IsNullOrEmpty(this.mVnic.Spec.Mac) ? PluginResource.No_Data : str);
        }

        private void AddProperty(string property, string value)
        {
            // Each call appends one row, so rows appear in the order the properties are added.
            ConfigSummaryRow row = this.GetNewRow();
            row.NameLeft = this.mTemplateSummaryRow.NameLeft;
            row.NameWidth = this.mTemplateSummaryRow.NameWidth;
            row.RowName = property;
            row.RowValue = value;
            this.mIPSettingsPanel.Controls.Add(row);
        }

        /// <summary>
        /// Inserts a colon after every two characters. For example, "001122334455" gets colons at
        /// 2, 5, 8, 11 and 14, giving "00:11:22:33:44:55". An input shorter than 14 characters
        /// makes Insert throw ArgumentOutOfRangeException, which Init's catch reports.
        /// </summary>
        private string FormatMac(string macWithoutColon)
        {
            if (macWithoutColon == null)
                return string.Empty;
            int num = 2;
            var cloned = macWithoutColon.Clone() as string;
            for (int index = 0; index < 5; ++index)
            {
                cloned = cloned.Insert(num, ":");
                num += 3;
            }
            return cloned;
        }

        /// <summary>
        /// Margin and Padding are new structs built from the template's values, and the Font is
        /// cloned, so each row holds its own Font instance.
        /// </summary>
        private ConfigSummaryRow GetNewRow()
        {
            return new ConfigSummaryRow()
            {
                Size = this.mTemplateSummaryRow.Size,
                Margin =
                    new Padding(this.mTemplateSummaryRow.Margin.Left, this.mTemplateSummaryRow.Margin.Top,
                    this.mTemplateSummaryRow.Margin.Right, this.mTemplateSummaryRow.Margin.Bottom),
                Padding =
                    new Padding(this.mTemplateSummaryRow.Padding.Left, this.mTemplateSummaryRow.Padding.Top,
                    this.mTemplateSummaryRow.Padding.Right, this.mTemplateSummaryRow.Padding.Bottom),
                Font = (Font)this.mTemplateSummaryRow.Font.Clone()
            };
        }

        private bool ShowIPSettings()
        {
            // All three must hold: a service-console group, a NIC, and a NIC spec.
            return this.mPortGroupType == Util.PortGroupType.ServiceConsole && this.mVnic != null && this.mVnic.Spec != null;
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPopupPortGroup));
            this.mLabelProperties = new Label();
            this.mStaticNetworkLabel = new Label();
            this.mStaticVlanIDLabel = new Label();
            this.mNetworkLabel = new global::EvteTo.CustomControls.LabelEx();
            this.mVLanIDLabel = new global::EvteTo.CustomControls.LabelEx();
            this.mIPSettingsPanel = new FlowLayoutPanel();
            this.mTemplateHeading = new Label();
            this.mTemplateSummaryRow = new ConfigSummaryRow();
            this.mIPSettingsPanel.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources((object)this.mLabelProperties, "mLabelProperties");
            this.mLabelProperties.Name = "mLabelProperties";
            resources.ApplyResources((object)this.mStaticNetworkLabel, "mStaticNetworkLabel");
            this.mStaticNetworkLabel.Name = "mStaticNetworkLabel";
            resources.ApplyResources((object)this.mStaticVlanIDLabel, "mStaticVlanIDLabel");
            this.mStaticVlanIDLabel.Name = "mStaticVlanIDLabel";
            this.mNetworkLabel.AntiAliasedText = false;
            resources.ApplyResources((object)this.mNetworkLabel, "mNetworkLabel");
            this.mNetworkLabel.Name = "mNetworkLabel";
            this.mVLanIDLabel.AntiAliasedText = false;
            resources.ApplyResources((object)this.mVLanIDLabel, "mVLanIDLabel");
            this.mVLanIDLabel.Name = "mVLanIDLabel";
            resources.ApplyResources((object)this.mIPSettingsPanel, "mIPSettingsPanel");
            this.mIPSettingsPanel.Controls.Add((Control)this.mTemplateHeading);
            this.mIPSettingsPanel.Controls.Add((Control)this.mTemplateSummaryRow);
            this.mIPSettingsPanel.Name = "mIPSettingsPanel";
            resources.ApplyResources((object)this.mTemplateHeading, "mTemplateHeading");
            this.mTemplateHeading.Name = "mTemplateHeading";
            resources.ApplyResources((object)this.mTemplateSummaryRow, "mTemplateSummaryRow");
            this.mTemplateSummaryRow.Name = "mTemplateSummaryRow";
            this.mTemplateSummaryRow.NameLeft = 22;
            this.mTemplateSummaryRow.NameWidth = 134;
            this.mTemplateSummaryRow.RowValue = "Value";
            resources.ApplyResources((object)this, "$this");
            this.Controls.Add((Control)this.mIPSettingsPanel);
            this.Controls.Add((Control)this.mVLanIDLabel);
            this.Controls.Add((Control)this.mNetworkLabel);
            this.Controls.Add((Control)this.mStaticVlanIDLabel);
            this.Controls.Add((Control)this.mStaticNetworkLabel);
            this.Controls.Add((Control)this.mLabelProperties);
            this.Name = "FormPopupPortGroup";
            this.mIPSettingsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
