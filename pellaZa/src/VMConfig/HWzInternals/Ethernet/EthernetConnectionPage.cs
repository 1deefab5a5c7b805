/*
 * One wizard page for a new network adapter, showing an adapter-type combo box, a network combo
 * box and a Connected check box. The constructor builds the controls, but binding them to the
 * VirtualEthernetBuilder waits until OnLoad, since the builder is attached to the page after
 * construction. AddSummaryItems reports the same builder through EthernetSummaryBuilder, and
 * unchecking Connected disables the network combo box.
 */
using System;
using System.Windows.Forms;

using VpxClientCommon.WizardFramework;
using VpxClient.Common.ControlBinding;

namespace pellaZa.VMConfig.HWzInternals.Ethernet {
   internal class EthernetConnectionPage : HWzBasePage {
      private System.Windows.Forms.GroupBox staticGroupBoxadpterType;
      private System.Windows.Forms.Label staticAdpterDescriptionLabel;
      private System.Windows.Forms.Label staticAdpterTypeLabel;
      private System.Windows.Forms.ComboBox mAdapterTypeComboBox;
      private System.Windows.Forms.GroupBox staticGroupBoxNetworkConnection;
      private System.Windows.Forms.ComboBox mComboBoxNamedNetwork;
      private System.Windows.Forms.Label staticNamedNetworkLabel;
      private System.Windows.Forms.CheckBox chbCreateConnected;

      private VpxClient.Common.ControlBinding.IComboBoxBinder mNetworkConnectionsBinder = new ComboBoxBinder();
      private VpxClient.Common.ControlBinding.ICheckBoxBinder createConnectedBinder = new CheckBoxBinder();

      public EthernetConnectionPage() {
         InitializeComponent();
         LoadStrings();

        mPageContextID = "HelpBrowser_ADDHW_NIC";
      }

      /// <summary>
      /// The wizard argument is not stored; this overload sets up the page just like the
      /// parameterless one.
      /// </summary>
      public EthernetConnectionPage(VpxClientCommon.WizardFramework.TocWizard myBoss) {
         InitializeComponent();
         LoadStrings();

        mPageContextID = "HelpBrowser_ADDHW_NIC";
      }

      /// <summary>
      /// The cast throws if the attached builder is not a VirtualEthernetBuilder.
      /// </summary>
      private VirtualEthernetBuilder Ethernet {
         get {
            return (VirtualEthernetBuilder)GetDeviceBuilder();
         }
      }

      private void LoadStrings() {
         mTitle = PluginResource.HWz_EthernetConnectionPage_Title;
         mSubtitle = PluginResource.HWz_EthernetConnectionPage_SubTitle;
         mTocEntry = PluginResource.HWz_EthernetConnectionPage_TocEntry;
      }

      /// <summary>
      /// Binding here instead of in the constructor means a builder must be attached before the
      /// page loads.
      /// </summary>
      protected override void OnLoad(EventArgs e) {
         base.OnLoad(e);
         BindGuiMediator();
      }

      /// <summary>
      /// Starting from the page itself, forward and wrapping, this focuses the first tab-stop
      /// control in tab order.
      /// </summary>
      public override void OnActivate() {
         base.SelectNextControl(this, true, true, true, true);
      }

      /// <summary>
      /// A null list adds nothing; otherwise the summary rows come from the builder's current
      /// state.
      /// </summary>
      public override void AddSummaryItems(ListView list) {
         if (null != list) {

            ISummaryWriter writer = new ListViewSummaryWriter(list);
            DeviceSummaryBuilder builder = new EthernetSummaryBuilder();

            builder.AttachSummaryWriter(writer);
            builder.AttachDeviceBuilder(this.Ethernet);

            builder.BuildDeviceSummary();
         }
      }

      /// <summary>
      /// The adapter-type combo is filled by the builder with GuiMediator, the network combo is
      /// bound to the builder's network selection, and the check box is bound to
      /// ConnectAtPowerOnSwitch.
      /// </summary>
      private void BindGuiMediator() {
         this.Ethernet.SetupAdapterTypeComboBox(mAdapterTypeComboBox, GuiMediator);

         mNetworkConnectionsBinder.Bind(
            mComboBoxNamedNetwork,
            this.Ethernet.GetNetworkConnections()
            );

         createConnectedBinder.Bind(
            this.Ethernet.ConnectAtPowerOnSwitch,
            chbCreateConnected
         );
      }

      private void InitializeComponent() {
         this.staticGroupBoxadpterType = new System.Windows.Forms.GroupBox();
         this.staticAdpterDescriptionLabel = new System.Windows.Forms.Label();
         this.staticAdpterTypeLabel = new System.Windows.Forms.Label();
         this.mAdapterTypeComboBox = new System.Windows.Forms.ComboBox();

         this.staticGroupBoxNetworkConnection = new System.Windows.Forms.GroupBox();
         this.chbCreateConnected = new System.Windows.Forms.CheckBox();
         this.mComboBoxNamedNetwork = new System.Windows.Forms.ComboBox();
         this.staticNamedNetworkLabel = new System.Windows.Forms.Label();

         this.staticGroupBoxadpterType.SuspendLayout();
         this.staticGroupBoxNetworkConnection.SuspendLayout();
         this.SuspendLayout();

         // 
         // staticGroupBoxadpterType
         // 
         this.staticGroupBoxadpterType.Controls.Add(this.staticAdpterDescriptionLabel);
         this.staticGroupBoxadpterType.Controls.Add(this.staticAdpterTypeLabel);
         this.staticGroupBoxadpterType.Controls.Add(this.mAdapterTypeComboBox);
         this.staticGroupBoxadpterType.Location = new System.Drawing.Point(8, 0);
         this.staticGroupBoxadpterType.Name = "staticGroupBoxadpterType";
         this.staticGroupBoxadpterType.Size = new System.Drawing.Size(444, 98);
         this.staticGroupBoxadpterType.TabIndex = 0;
         this.staticGroupBoxadpterType.TabStop = false;
         this.staticGroupBoxadpterType.Text = "Adapter Type";
         // 
         // staticAdpterDescriptionLabel                 
         this.staticAdpterDescriptionLabel.Location = new System.Drawing.Point(8, 51);
         this.staticAdpterDescriptionLabel.Name = "staticAdpterDescriptionLabel";
         this.staticAdpterDescriptionLabel.Size = new System.Drawing.Size(428, 44);
         this.staticAdpterDescriptionLabel.TabIndex = 2;
         this.staticAdpterDescriptionLabel.Text = "Adapter choice can affect both networking performance and migration compatibility. Choose among the network adapters supported for various guest operating systems and hosts."; 
         // 
         // staticAdpterTypeLabel
         // 
         this.staticAdpterTypeLabel.Location = new System.Drawing.Point(8, 20);
         this.staticAdpterTypeLabel.Name = "staticAdpterTypeLabel";
         this.staticAdpterTypeLabel.Size = new System.Drawing.Size(50, 19);
         this.staticAdpterTypeLabel.TabIndex = 1;
         this.staticAdpterTypeLabel.Text = "Type:";
         // 
         // mAdapterTypeComboBox
         // 
         this.mAdapterTypeComboBox.DropDownWidth = 132;
         this.mAdapterTypeComboBox.FormattingEnabled = true;
         this.mAdapterTypeComboBox.Location = new System.Drawing.Point(64, 17);
         this.mAdapterTypeComboBox.Name = "mAdapterTypeComboBox";
         this.mAdapterTypeComboBox.Size = new System.Drawing.Size(132, 21);
         this.mAdapterTypeComboBox.TabIndex = 0;
         // 
         // staticGroupBoxNetworkConnection
         // 
         this.staticGroupBoxNetworkConnection.Controls.Add(this.chbCreateConnected);
         this.staticGroupBoxNetworkConnection.Controls.Add(this.mComboBoxNamedNetwork);
         this.staticGroupBoxNetworkConnection.Controls.Add(this.staticNamedNetworkLabel);
         this.staticGroupBoxNetworkConnection.Location = new System.Drawing.Point(8, 100);
         this.staticGroupBoxNetworkConnection.Name = "staticGroupBoxNetworkConnection";
         this.staticGroupBoxNetworkConnection.Size = new System.Drawing.Size(444, 112);
         this.staticGroupBoxNetworkConnection.TabIndex = 1;
         this.staticGroupBoxNetworkConnection.TabStop = false;
         this.staticGroupBoxNetworkConnection.Text = "Network Connection";

         // 
         // chbCreateConnected
         // 
         this.chbCreateConnected.AutoSize = true;
         this.chbCreateConnected.Checked = true;
         this.chbCreateConnected.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbCreateConnected.Location = new System.Drawing.Point(11, 79);
         this.chbCreateConnected.Name = "chbCreateConnected";
         this.chbCreateConnected.Size = new System.Drawing.Size(78, 17);
         this.chbCreateConnected.TabIndex = 2;
         this.chbCreateConnected.Text = "Connected";
         this.chbCreateConnected.UseVisualStyleBackColor = true;
         this.chbCreateConnected.CheckedChanged += new System.EventHandler(this.chbCreateConnected_CheckedChanged);

         this.mComboBoxNamedNetwork.FormattingEnabled = true;
         this.mComboBoxNamedNetwork.Location = new System.Drawing.Point(8, 51);
         this.mComboBoxNamedNetwork.Name = "mComboBoxNamedNetwork";
         this.mComboBoxNamedNetwork.Size = new System.Drawing.Size(390, 21);
         this.mComboBoxNamedNetwork.TabIndex = 1;
         // 
         // staticNamedNetworkLabel
         // 
         this.staticNamedNetworkLabel.Location = new System.Drawing.Point(8, 21);
         this.staticNamedNetworkLabel.Name = "staticNamedNetworkLabel";
         this.staticNamedNetworkLabel.Size = new System.Drawing.Size(93, 17);
         this.staticNamedNetworkLabel.TabIndex = 0;
         this.staticNamedNetworkLabel.Text = "Network Label";
         // 
         // EthernetConnectionPage
         // 
         this.Controls.Add(this.staticGroupBoxNetworkConnection);
         this.Controls.Add(this.staticGroupBoxadpterType);
         this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.Name = "EthernetConnectionPage";
         this.Size = new System.Drawing.Size(459, 250);
         this.staticGroupBoxadpterType.ResumeLayout(false);
         this.staticGroupBoxNetworkConnection.ResumeLayout(false);
         this.staticGroupBoxNetworkConnection.PerformLayout();
         this.ResumeLayout(false);

      }

      /// <summary>
      /// The check box starts checked, so the network combo box starts enabled.
      /// </summary>
      private void chbCreateConnected_CheckedChanged(object sender, EventArgs e) {
         mComboBoxNamedNetwork.Enabled = chbCreateConnected.Checked;
      }
   }
}
