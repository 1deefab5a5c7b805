/*
 * First wizard page: takes the SCVMM server address and credentials. On Next, it validates the
 * address, copies the values into the wizard, checks that the VMM console is installed and loads
 * the server's host names into wizard.HostsViewList. Next stays enabled only while the address and
 * username are both non-blank. This is rechecked on every text change and whenever the page is
 * activated. During the checks and the fetch, the inputs are disabled under a wait cursor and
 * re-enabled on every exit path.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Security;
using Collections = VirtualInfrastructure.Utils;
using VmomiMethod = Vmomi;
using VmomiDatatype = Vmomi;
using VmomiFault = Vmomi.Fault;

using VpxClientCommon.WizardFramework;

using PluginResource = pellaZa.PluginResource;

namespace pellaZa
{
	class NWzConnectionSettings : TocWzPage
	{
		/// <summary>
		/// Used for the SCVMM server when the typed address gives no explicit port.
		/// </summary>
		public const int DEFAULT_PORT = 8100;

        #region 
        private System.Windows.Forms.GroupBox mConnectionGroupBox;
        private System.Windows.Forms.Label mConnectionSpecLabel;
        private EvteTo.CustomControls.NetworkAddressInput mConnectionServerTextBox;
        private System.Windows.Forms.Label mSCVMMServerLabel;

        private System.Windows.Forms.Label mAuthoritySpecLabel;
        private System.Windows.Forms.Label mPasswordLabel;
        private System.Windows.Forms.Label mUsernameLabel;
        private System.Windows.Forms.TextBox mPasswordTextBox;
        private System.Windows.Forms.TextBox mUsernameTextBox;
        private System.Windows.Forms.GroupBox mAuthorityGroupBox;
        #endregion
		#region Constructors
		public NWzConnectionSettings() : base()
		{
		}
		public NWzConnectionSettings(TocWizard parent) : base(parent)
		{
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            mTitle = PluginResource.NWzConnectionSettingsTitle;
			mSubtitle = PluginResource.NWzConnectionSettingsSubtitle;
            mTocEntry = PluginResource.NWzConnectionSettingsTocEntry;
            mPageContextID = "HelpBrowser_AddHostFromSCVMM_ConnectionSettings";
		}
		#endregion
		
		#region Accessors
        public string ScvmmName
        {
            get
            {
                // The address is re-parsed on every read, and only the host part is returned, so
                // any scheme or port typed is dropped here.
                System.Uri uriAddr = EvteTo.CustomControls.Util.NetworkAddress.ToUri(mConnectionServerTextBox.NetworkAddress);
                return uriAddr.Host;
            }
            set { mConnectionServerTextBox.NetworkAddress = value; }
        }

		public int Port
		{
            get
            {
                System.Uri uriAddr = EvteTo.CustomControls.Util.NetworkAddress.ToUri(mConnectionServerTextBox.NetworkAddress);
                // A non-default port in the URI wins. A default port counts only if the text
                // literally ends with it. For a scheme whose default is 80, "srv" yields 8100,
                // "srv:80" yields 80, and "srv:9000" yields 9000.
                if (!uriAddr.IsDefaultPort)
                {
                    return uriAddr.Port;
                }
                if (mConnectionServerTextBox.NetworkAddress.EndsWith(":" + uriAddr.Port))
                {
                    return uriAddr.Port;
                }
                else
                {
                    return NWzConnectionSettings.DEFAULT_PORT;
                }
            }
		}

		public string Username
		{
			get { return mUsernameTextBox.Text.Trim(); }
            set { mUsernameTextBox.Text = value; }
		}
		public string Password
		{
			// The password is trimmed, so leading and trailing spaces never reach GetVMMHost. The
			// HostCredential dialog, by contrast, keeps them.
			get { return mPasswordTextBox.Text.Trim(); }
            set { mPasswordTextBox.Text = value; }
		}
		#endregion

        #region Private Methods
        /// <summary>
        /// Passing false locks all three inputs and shows a wait cursor; passing true undoes both.
        /// </summary>
        private void SetControlState(bool bState)
        {
            mConnectionServerTextBox.Enabled = bState;
            mUsernameTextBox.Enabled = bState;
            mPasswordTextBox.Enabled = bState;
            if (bState)
            {
                this.Cursor = Cursors.Default;
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;
            }
        }
        #endregion

		#region Validation Methods
		//validate if the page flow is to advance
		public override PageValidationResult ValidateData()
		{
            // Each check fails fast, focusing the address box so the user can correct it. Only
            // after both checks pass are the values copied into the wizard.
            if (!VpxClientCommon.Localization.I18N.IsEnglishText(mConnectionServerTextBox.NetworkAddress))
            {
                VpxClientCommon.Util.Dialogs.ShowError(
                       PluginResource.Common_Message_NameInEnglish,
                       PluginResource.Common_Util_Error);
                mConnectionServerTextBox.Focus();
                return PageValidationResult.Fail;
            }
            if (!mConnectionServerTextBox.ValidateNetworkAddress())
            {
                VpxClientCommon.Util.Dialogs.ShowWarning(PluginResource.AddHostWizard_NWzConnectionSettings_InvalidHostName,
                                                         PluginResource.AddHostWizard_NWzConnectionSettings_InvalidHostNameCaption,
                                                         MessageBoxButtons.OK,
                                                         MessageBoxDefaultButton.Button1);
                mConnectionServerTextBox.Focus();
                return PageValidationResult.Fail;
            }

            // The cast assumes this page is hosted in an AddHostFromSCVMMWizard; otherwise wizard
            // is null and the next line throws.
            AddHostFromSCVMMWizard wizard = this.mWizard as AddHostFromSCVMMWizard;
            wizard.ScvmmName = ScvmmName;
            wizard.Port = Port;
            wizard.Username = Username;
            wizard.Password = Password;

            SetControlState(false);
            // The values copied above stay in the wizard even when this check or the fetch below
            // fails.
            if (!ScvmmAddon.VmmCtrl.IsVMMConsoleInstalled())
            {
                VpxClientCommon.Util.Dialogs.ShowError(PluginResource.AddHostFromSCVMM_NoVMMConsoleInstalled);
                SetControlState(true);
                return PageValidationResult.Fail;
            }

            try
            {
                // A null result from GetHosts is stored as is. isHostListUpdated is set only when
                // GetHosts returned without throwing.
                wizard.HostsViewList = GetHosts();
                wizard.isHostListUpdated = true;
            }
            catch (Exception e)
            {
                // Any failure while fetching is shown to the user and keeps the page open with its
                // controls re-enabled.
                VpxClientCommon.Util.Dialogs.ShowException(e);
                SetControlState(true);
                return PageValidationResult.Fail;
            }
            SetControlState(true);
            return PageValidationResult.Success;
        }

        /// <summary>
        /// The trimmed password is copied character by character into a SecureString for
        /// GetVMMHost. A null host array gives null, and an empty array gives an empty list, with
        /// the server's order kept.
        /// </summary>
        private List<String> GetHosts()
        {
            String[] hostNames = null;
            SecureString password = new SecureString();

            foreach (char each in Password.ToCharArray())
			{
                password.AppendChar(each);
            }

            hostNames = ScvmmAddon.VmmCtrl.GetVMMHost(ScvmmName, Port, Username, password);
            if (hostNames == null)
            {
                return null;
            }

            List<String> list = new List<String>();
            foreach (String each in hostNames)
            {
                list.Add(each);
            }
            return list;
        }

        public void ValidateText()
        {
            // Whitespace-only text counts as empty. The password is not required here.
            if (mConnectionServerTextBox.NetworkAddress.Trim() == String.Empty || mUsernameTextBox.Text.Trim() == String.Empty)
            {
                mWizard.NextEnabled = false;
            }
            else
            {
                mWizard.NextEnabled = true;
            }
        }

		/// <summary>
		/// Rewriting the trimmed username fires TextChanged, which runs ValidateText a second time
		/// against the trimmed value.
		/// </summary>
		public override void OnActivate()
		{
            mConnectionServerTextBox.Focus();
            mConnectionServerTextBox.Select();
            ValidateText();
            mUsernameTextBox.Text = mUsernameTextBox.Text.Trim();
            base.OnActivate();
		}

		/// <summary>
		/// This page contributes no rows to the summary list.
		/// </summary>
		public override void AddSummaryItems(System.Windows.Forms.ListView list)
		{
			//no adding of any items
		}
		#endregion

        #region 

        #region コンポーネント デザイナで生成されたコード 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzConnectionSettings));
            this.mConnectionGroupBox = new System.Windows.Forms.GroupBox();
            this.mConnectionServerTextBox = new EvteTo.CustomControls.NetworkAddressInput();
            this.mSCVMMServerLabel = new System.Windows.Forms.Label();
            this.mConnectionSpecLabel = new System.Windows.Forms.Label();
            this.mAuthorityGroupBox = new System.Windows.Forms.GroupBox();
            this.mPasswordTextBox = new System.Windows.Forms.TextBox();
            this.mUsernameTextBox = new System.Windows.Forms.TextBox();
            this.mPasswordLabel = new System.Windows.Forms.Label();
            this.mUsernameLabel = new System.Windows.Forms.Label();
            this.mAuthoritySpecLabel = new System.Windows.Forms.Label();
            this.mConnectionGroupBox.SuspendLayout();
            this.mAuthorityGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mConnectionGroupBox
            // 
            this.mConnectionGroupBox.Controls.Add(this.mConnectionServerTextBox);
            this.mConnectionGroupBox.Controls.Add(this.mSCVMMServerLabel);
            this.mConnectionGroupBox.Controls.Add(this.mConnectionSpecLabel);
            resources.ApplyResources(this.mConnectionGroupBox, "mConnectionGroupBox");
            this.mConnectionGroupBox.Name = "mConnectionGroupBox";
            this.mConnectionGroupBox.TabStop = false;
            // 
            // mConnectionServerTextBox
            // 
            resources.ApplyResources(this.mConnectionServerTextBox, "mConnectionServerTextBox");
            this.mConnectionServerTextBox.Name = "mConnectionServerTextBox";
            this.mConnectionServerTextBox.NetworkAddress = "";
            this.mConnectionServerTextBox.Type = EvteTo.CustomControls.Util.NetworkAddressType.IP_ADDRESS;
            this.mConnectionServerTextBox.NetworkAddressChanged += new System.EventHandler(this.ConnectionTextChanged);
            // 
            // mSCVMMServerLabel
            // 
            resources.ApplyResources(this.mSCVMMServerLabel, "mSCVMMServerLabel");
            this.mSCVMMServerLabel.Name = "mSCVMMServerLabel";
            // 
            // mConnectionSpecLabel
            // 
            resources.ApplyResources(this.mConnectionSpecLabel, "mConnectionSpecLabel");
            this.mConnectionSpecLabel.Name = "mConnectionSpecLabel";
            // 
            // mAuthorityGroupBox
            // 
            this.mAuthorityGroupBox.Controls.Add(this.mPasswordTextBox);
            this.mAuthorityGroupBox.Controls.Add(this.mUsernameTextBox);
            this.mAuthorityGroupBox.Controls.Add(this.mPasswordLabel);
            this.mAuthorityGroupBox.Controls.Add(this.mUsernameLabel);
            this.mAuthorityGroupBox.Controls.Add(this.mAuthoritySpecLabel);
            resources.ApplyResources(this.mAuthorityGroupBox, "mAuthorityGroupBox");
            this.mAuthorityGroupBox.Name = "mAuthorityGroupBox";
            this.mAuthorityGroupBox.TabStop = false;
            // 
            // mPasswordTextBox
            // 
            resources.ApplyResources(this.mPasswordTextBox, "mPasswordTextBox");
            this.mPasswordTextBox.Name = "mPasswordTextBox";
            this.mPasswordTextBox.UseSystemPasswordChar = true;
            this.mPasswordTextBox.TextChanged += new System.EventHandler(this.ConnectionTextChanged);
            // 
            // mUsernameTextBox
            // 
            resources.ApplyResources(this.mUsernameTextBox, "mUsernameTextBox");
            this.mUsernameTextBox.Name = "mUsernameTextBox";
            this.mUsernameTextBox.TextChanged += new System.EventHandler(this.ConnectionTextChanged);
            // 
            // mPasswordLabel
            // 
            resources.ApplyResources(this.mPasswordLabel, "mPasswordLabel");
            this.mPasswordLabel.Name = "mPasswordLabel";
            // 
            // mUsernameLabel
            // 
            resources.ApplyResources(this.mUsernameLabel, "mUsernameLabel");
            this.mUsernameLabel.Name = "mUsernameLabel";
            // 
            // mAuthoritySpecLabel
            // 
            resources.ApplyResources(this.mAuthoritySpecLabel, "mAuthoritySpecLabel");
            this.mAuthoritySpecLabel.Name = "mAuthoritySpecLabel";
            // 
            // NWzConnectionSettings
            // 
            this.Controls.Add(this.mAuthorityGroupBox);
            this.Controls.Add(this.mConnectionGroupBox);
            this.Name = "NWzConnectionSettings";
            resources.ApplyResources(this, "$this");
            this.mConnectionGroupBox.ResumeLayout(false);
            this.mConnectionGroupBox.PerformLayout();
            this.mAuthorityGroupBox.ResumeLayout(false);
            this.mAuthorityGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One handler is shared by the address, username and password inputs, so each edit
        /// rechecks whether Next is allowed.
        /// </summary>
        private void ConnectionTextChanged(object sender, EventArgs e)
        {
            ValidateText();
        }
        #endregion
        #endregion
    }
}
