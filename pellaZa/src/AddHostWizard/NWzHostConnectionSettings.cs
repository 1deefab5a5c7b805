/*
 * Collects the host address and credentials. On Next it copies them into the owning NWz wizard and
 * has it query the host before the wizard may advance. An absolute http or https address with a
 * host is passed on as a scheme-host-port URL. Any other address passes only its host part, and a
 * port that falls back to DEFAULT_PORT. ValidateData retries the query when the user accepts a
 * presented certificate and shows a warning for each known fault. It also asks for confirmation
 * when the host reports no SSL thumbprint.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using VirtualInfrastructure;
using VpxClientCommon;
using VpxClientCommon.WizardFramework;
using VpxClientCommon.Util;
using VpxClientCommon.Localization;
using Vmomi.Fault;
using EvteTo.CustomControls.Util;
using pellaZa;
using pellaZa.Common;

namespace pellaZa.AddHostWizard
{
    /// <summary>
	/// Add Host Wizard: Host Connection Settings.
	/// 
	/// Allows the user to input the host connection information.
	/// </summary>
    /// 

    public class NWzHostConnectionSettings : TocWzPage
    {
        #region Constants

        /// <summary>
        /// Port used when the address text shows no explicit port.
        /// </summary>
        public const int DEFAULT_PORT = 5985; 
        #endregion

        #region Controls
        private System.Windows.Forms.GroupBox staticGroupBoxConnection;
        public EvteTo.CustomControls.NetworkAddressInput mNetworkAddressHost;
        private System.Windows.Forms.GroupBox staticGroupBoxAuthorization;
        private System.Windows.Forms.Label staticLabelAuthInfo;
        private System.Windows.Forms.Label staticLabelPassword;
        private System.Windows.Forms.Label staticLabelUsername;
        private System.Windows.Forms.TextBox mTextUsername;
        private System.Windows.Forms.TextBox mTextPassword;
        private System.Windows.Forms.Label staticLabelHost;
        private System.Windows.Forms.Label staticLabelConnectionInstruction;
        private System.Windows.Forms.Button mButtonBrowse;
        private System.ComponentModel.Container components;
        #endregion

        /// <summary>
        /// Designer constructor; it leaves the title, TOC entry and help context unset.
        /// </summary>
        public NWzHostConnectionSettings() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Constructor for class
		/// </summary>
		/// <param name="myBoss">Managing TOC Wizard</param>
		public NWzHostConnectionSettings(TocWizard myBoss ) : base( myBoss )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			mGroupDepth  = 0;
			mTocEntry    = PluginResource.AddHostWizard_PageConnectionSettings_TOCEntry;
			mTitle       = PluginResource.AddHostWizard_PageConnectionSettings_Title;
			mSubtitle    = PluginResource.AddHostWizard_PageConnectionSettings_Subtitle;
			mPageContextID = "HelpBrowser_AddHost_ConnectionSettings";
		}

        public string Hostname
        {
            get
            {
                // Returns only the host part of the Uri built from the address, dropping scheme,
                // port and path.
                Uri endpointAddress = NetworkAddress.ToUri(mNetworkAddressHost.NetworkAddress);
                return endpointAddress.Host;               
            }
            set
            {
                mNetworkAddressHost.NetworkAddress = value;
            }
        }
        private Uri EndpointAddress
        {
            get
            {
                Uri uri;
                if (Uri.TryCreate(mNetworkAddressHost.NetworkAddress, UriKind.Absolute, out uri))
                {
                    if (uri.Scheme.Equals(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                        uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                    {
                        if (uri.Port != -1 && !String.IsNullOrEmpty(uri.Host))
                        {
                            UriBuilder builder = new UriBuilder(uri.Scheme, uri.Host, uri.Port);
                            return builder.Uri;
                        }
                    }
                }
                return null;
            }
        }
        public int Port
        {
            get
            {
                Uri endpointAddress = NetworkAddress.ToUri(mNetworkAddressHost.NetworkAddress);
                if (!endpointAddress.IsDefaultPort)
                {
                    return endpointAddress.Port;
                }
                if (mNetworkAddressHost.NetworkAddress.EndsWith(":" + endpointAddress.Port))
                {
                    return endpointAddress.Port;
                }
                else
                {
                    return DEFAULT_PORT;
                }
            }
            
        }

        public string Username
        {
            get
            {
                // Surrounding spaces are removed here, so the wizard never receives them even
                // before OnActivate re-trims the box.
                return mTextUsername.Text.Trim();
            }
        }
        public string Password
        {
            get
            {
                // Passed untrimmed and may be empty; ValidateText requires only the user name.
                return mTextPassword.Text;
            }
        }

		#region Private Methods
		/// <summary>
		/// Disables the inputs and shows a wait cursor during a query. Every exit from ValidateData
		/// after the loop starts calls this again with true.
		/// </summary>
		private void SetControlState(bool bState)
		{
			mNetworkAddressHost.Enabled = bState;
            mTextUsername.Enabled = bState;
            mTextPassword.Enabled = bState;
			if (bState)
			{
				this.Cursor = Cursors.Default;
			}
			else
			{
				this.Cursor = Cursors.WaitCursor;
			}
		}

        public bool HostNameControlEnabled
        {
            set
            {
                mNetworkAddressHost.Enabled = value;
            }
        }

		/// <summary>
		/// Validate that the data on the Page is correct<BR>
		/// This is called when clicking Next or Finish, but before PerformFinish()<BR>
		/// Return PageValidationResult.Success if page data is valid.<BR>
		/// Return PageValidationResult.SuccessKeepCurrentPage to keep the current page (not go to next), if needed<BR>
		/// Return PageValidationResult.Failed  if something is wrong.<BR>
		/// </summary>
		/// <returns>Valid?</returns>
		public override PageValidationResult ValidateData()
		{
			// Both address checks return before any wizard state is changed.
			if ( !I18N.IsEnglishText( mNetworkAddressHost.NetworkAddress ) )
			{
				Dialogs.ShowError( PluginResource.Common_Message_NameInEnglish, PluginResource.Common_Util_Error );
				mNetworkAddressHost.Focus();
				return PageValidationResult.Fail;
			}

			if (!this.mNetworkAddressHost.ValidateNetworkAddress())
            {
				Dialogs.ShowWarning(PluginResource.AddHostWizard_NWzConnectionSettings_InvalidHostName,
				PluginResource.AddHostWizard_NWzConnectionSettings_InvalidHostNameCaption,
				MessageBoxButtons.OK,
				MessageBoxDefaultButton.Button1);
			    mNetworkAddressHost.Focus();
				return PageValidationResult.Fail;
			}
            

			NWz wizard = mWizard as NWz;
			Uri endpointAddress = EndpointAddress;
			if (endpointAddress != null)
			{
				string urlString = endpointAddress.ToString();
				wizard.Hostname = urlString.Substring(0, urlString.Length - 1);
				wizard.Port = endpointAddress.Port;
			}
			else
			{
				wizard.Hostname = Hostname;
				wizard.Port = Port;
			}
			wizard.Username = Username;
			wizard.Password = Password;
			SetControlState(false);
			// Loops only to retry after a certificate is accepted. Success breaks out, and every
			// other path returns Fail.
			while (true)
			{
				try
				{
					wizard.QueryConnectionInfo();
				}
				catch (pellaZa.Common.AsyncBlocker.InterruptedBeforeCompletionException)
				{
					SetControlState(true);
					return PageValidationResult.Fail;
				}
				catch(Exception e)
				{
					SetControlState(true);
					if (e is InvalidArgument)
                    {
                        Dialogs.ShowWarning(PluginResource.AddHostWizard_NWzConnectionSettings_NoPSWD,
                        PluginResource.AddHostWizard_NWzConnectionSettings_NoPswdCaption,
                        MessageBoxButtons.OK,
                        MessageBoxDefaultButton.Button1);
                    }
					else if (e is SSLVerifyFault)
					{
						SSLVerifyFault vfFault = (SSLVerifyFault) e;
						string thumbprint = vfFault.Thumbprint;
                        // The fault's Thumbprint string is turned into ASCII bytes and loaded as a
                        // certificate so the user can inspect it. If accepted, that same string is
                        // stored on the wizard for the next attempt.
                        byte[] rawCertAsciiBytes = Encoding.ASCII.GetBytes(thumbprint);
						X509Certificate2 serverCert = new X509Certificate2(rawCertAsciiBytes);
						if (ConfirmSSLCert(serverCert))
						{
							wizard.SSLThumbprint = thumbprint;
                            // The catch block had re-enabled the inputs, so they are disabled
                            // again before the retry.
                            SetControlState(false);
							//------------- Try again
							continue;
						}
						return PageValidationResult.Fail;
					}
					else if (e is HostConnectFault) 
					{
						HostConnectFault hcFault = (HostConnectFault) e;
                        // The message names the host part from the address control, even when the
                        // wizard holds a full URL.
                        Dialogs.ShowWarning(String.Format(PluginResource.AddHostWizard_NWzConnectionSettings_ConnectionErr, Hostname),
                        PluginResource.AddHostWizard_NWzConnectionSettings_ConnectionErrCaption,
                        MessageBoxButtons.OK,
                        MessageBoxDefaultButton.Button1);
					}
					else if (e is InvalidLogin) 
					{
						InvalidLogin ilFault = (InvalidLogin) e;
                        Dialogs.ShowWarning(PluginResource.AddHostWizard_NWzConnectionSettings_InvalidCredential,
                        PluginResource.AddHostWizard_NWzConnectionSettings_InvalidCredentialCaption,
                        MessageBoxButtons.OK,
                        MessageBoxDefaultButton.Button1);
					}
					else if (e is DuplicateName) 
					{
						DuplicateName dnFault = (DuplicateName) e;
                        Dialogs.ShowWarning(PluginResource.AddHostWizard_NWzConnectionSettings_DuplicatedNameErr,
                        PluginResource.AddHostWizard_NWzConnectionSettings_DuplicatedNameErrCaption,
                        MessageBoxButtons.OK,
                        MessageBoxDefaultButton.Button1);
					}
					else
					{
						// Any fault not matched above is shown as a generic exception. Every
						// branch of this catch returns Fail except an accepted certificate.
						Dialogs.ShowException(e);
					}
					return PageValidationResult.Fail;
				}
				break;
			}
			SetControlState(true);
			// Reached only after a successful query. An empty thumbprint from the host requires
			// the user to click OK on the warning, where Cancel is the default button, before the
			// page succeeds.
			string thumbprintSeen = wizard.ConnectInfo.Host.Config.SslThumbprint;
			if (string.IsNullOrEmpty(thumbprintSeen))
			{
				if (!ConfirmUnencryptedConnection())
				{
					return PageValidationResult.Fail;
				}
			}
			return PageValidationResult.Success;
		}

		private bool ConfirmUnencryptedConnection()
		{
			return (DialogBox.ShowDialog(
						MessageBoxIcon.Exclamation,
						MessageBoxButtons.OKCancel,
						MessageBoxDefaultButton.Button2,
						PluginResource.AddHostWizard_InsecureConnectionWarning_Message,
						PluginResource.AddHostWizard_InsecureConnectionWarning_Title)
					== DialogResult.OK);
		}

		private bool ConfirmSSLCert(X509Certificate2 srvCert)
		{
			return SSLInfoForm.Run(this, PluginResource.AddHostWizard_SSL_VerifyCertMsg, srvCert);
		}

		/// <summary>
		/// This method is called to validate the text as it changes.
		/// </summary>
		private void ValidateText()
		{
			// The password is not checked, so an empty password still enables Next.
			if (mNetworkAddressHost.NetworkAddress.Trim() == string.Empty
				|| mTextUsername.Text.Trim() == string.Empty)
				mWizard.NextEnabled = false;
			else
				mWizard.NextEnabled = true;
		}


		#endregion

		#region Public Methods
		/// <summary>
		/// Called when the page is displayed.
		/// </summary>
		public override void OnActivate()
		{
			// When reconnecting, NWz.HostToConnect has already filled and locked the host field,
			// so focus goes to the user name instead.
			Dorsalix.HostSystem hostMinusOne = ((NWz) mWizard).HostToConnect;
			if( hostMinusOne != null )
            {
				mTextUsername.Focus();
				mTextUsername.Select();
			}
            else
            {
				mNetworkAddressHost.Focus();
				mNetworkAddressHost.Select();
			}
			ValidateText();

			// trim user name
			mTextUsername.Text = mTextUsername.Text.Trim();
		}


		/// <summary>
		/// Fill in a list view with summary information of this page.  This is necessary
		/// in the final summary page mechanism.
		/// </summary>
		/// <param name="list">The list to be filled in</param>
        public override void AddSummaryItems( ListView list )
        {
        }
		#endregion


		#region Auto-generated Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components!=null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing ); 
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzHostConnectionSettings));
            this.staticGroupBoxConnection = new System.Windows.Forms.GroupBox();
            this.mButtonBrowse = new System.Windows.Forms.Button();
            this.staticLabelConnectionInstruction = new System.Windows.Forms.Label();
            this.mNetworkAddressHost = new EvteTo.CustomControls.NetworkAddressInput();
            this.staticLabelHost = new System.Windows.Forms.Label();
            this.staticGroupBoxAuthorization = new System.Windows.Forms.GroupBox();
            this.mTextPassword = new System.Windows.Forms.TextBox();
            this.mTextUsername = new System.Windows.Forms.TextBox();
            this.staticLabelPassword = new System.Windows.Forms.Label();
            this.staticLabelUsername = new System.Windows.Forms.Label();
            this.staticLabelAuthInfo = new System.Windows.Forms.Label();
            this.staticGroupBoxConnection.SuspendLayout();
            this.staticGroupBoxAuthorization.SuspendLayout();
            this.SuspendLayout();
            // 
            // staticGroupBoxConnection
            // 
            resources.ApplyResources(this.staticGroupBoxConnection, "staticGroupBoxConnection");
            this.staticGroupBoxConnection.Controls.Add(this.mButtonBrowse);
            this.staticGroupBoxConnection.Controls.Add(this.staticLabelConnectionInstruction);
            this.staticGroupBoxConnection.Controls.Add(this.mNetworkAddressHost);
            this.staticGroupBoxConnection.Controls.Add(this.staticLabelHost);
            this.staticGroupBoxConnection.Name = "staticGroupBoxConnection";
            this.staticGroupBoxConnection.TabStop = false;
            // 
            // mButtonBrowse
            // 
            resources.ApplyResources(this.mButtonBrowse, "mButtonBrowse");
            this.mButtonBrowse.Name = "mButtonBrowse";
            // 
            // staticLabelConnectionInstruction
            // 
            resources.ApplyResources(this.staticLabelConnectionInstruction, "staticLabelConnectionInstruction");
            this.staticLabelConnectionInstruction.Name = "staticLabelConnectionInstruction";
            // 
            // mNetworkAddressHost
            // 
            resources.ApplyResources(this.mNetworkAddressHost, "mNetworkAddressHost");
            this.mNetworkAddressHost.Name = "mNetworkAddressHost";
            this.mNetworkAddressHost.NetworkAddress = "";
            this.mNetworkAddressHost.Type = EvteTo.CustomControls.Util.NetworkAddressType.HTTP_HTTPS | EvteTo.CustomControls.Util.NetworkAddressType.IP_ADDRESS | EvteTo.CustomControls.Util.NetworkAddressType.DOMAIN;
            this.mNetworkAddressHost.NetworkAddressChanged += new System.EventHandler(this.ConnectionTextChanged);
            // 
            // staticLabelHost
            // 
            resources.ApplyResources(this.staticLabelHost, "staticLabelHost");
            this.staticLabelHost.Name = "staticLabelHost";
            // 
            // staticGroupBoxAuthorization
            // 
            resources.ApplyResources(this.staticGroupBoxAuthorization, "staticGroupBoxAuthorization");
            this.staticGroupBoxAuthorization.Controls.Add(this.mTextPassword);
            this.staticGroupBoxAuthorization.Controls.Add(this.mTextUsername);
            this.staticGroupBoxAuthorization.Controls.Add(this.staticLabelPassword);
            this.staticGroupBoxAuthorization.Controls.Add(this.staticLabelUsername);
            this.staticGroupBoxAuthorization.Controls.Add(this.staticLabelAuthInfo);
            this.staticGroupBoxAuthorization.Name = "staticGroupBoxAuthorization";
            this.staticGroupBoxAuthorization.TabStop = false;
            // 
            // mTextPassword
            // 
            resources.ApplyResources(this.mTextPassword, "mTextPassword");
            this.mTextPassword.Name = "mTextPassword";
            this.mTextPassword.TextChanged += new System.EventHandler(this.ConnectionTextChanged);
            // 
            // mTextUsername
            // 
            resources.ApplyResources(this.mTextUsername, "mTextUsername");
            this.mTextUsername.Name = "mTextUsername";
            this.mTextUsername.TextChanged += new System.EventHandler(this.ConnectionTextChanged);
            // 
            // staticLabelPassword
            // 
            resources.ApplyResources(this.staticLabelPassword, "staticLabelPassword");
            this.staticLabelPassword.Name = "staticLabelPassword";
            // 
            // staticLabelUsername
            // 
            resources.ApplyResources(this.staticLabelUsername, "staticLabelUsername");
            this.staticLabelUsername.Name = "staticLabelUsername";
            // 
            // staticLabelAuthInfo
            // 
            resources.ApplyResources(this.staticLabelAuthInfo, "staticLabelAuthInfo");
            this.staticLabelAuthInfo.Name = "staticLabelAuthInfo";
            // 
            // NWzHostConnectionSettings
            // 
            this.Controls.Add(this.staticGroupBoxAuthorization);
            this.Controls.Add(this.staticGroupBoxConnection);
            this.Name = "NWzHostConnectionSettings";
            resources.ApplyResources(this, "$this");
            this.staticGroupBoxConnection.ResumeLayout(false);
            this.staticGroupBoxAuthorization.ResumeLayout(false);
            this.staticGroupBoxAuthorization.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Shared by the address, user name and password controls. A password change re-runs
        /// ValidateText even though it ignores the password.
        /// </summary>
        private void ConnectionTextChanged(object sender, EventArgs e)
        {
            ValidateText();
        }
    }
}
