/*
 * Runs a four-page wizard that collects SCVMM connection settings, a host selection, host
 * credentials and a summary, then builds a connect spec for each host whose connection info it
 * could query. The pages talk to the wizard through its public properties. For example,
 * NWzConnectionSettings.ValidateData fills ScvmmName, Port, Username, Password and HostsViewList.
 * QueryConnectionInfos reads SelectedHostList and the credential properties, so those must be set
 * before it runs. It fills mInfos and ConnectedHostInfos, and GetConnectSpecs later reads
 * ConnectedHostInfos. While a query is in flight, the Cancel button reaches into the current
 * AsyncBlocker so the wait can be abandoned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using VpxClientCommon.WizardFramework;
using VpxClientCommon.SchedulableWizardFramework;

using VmomiFault = Vmomi.Fault;
using VmomiDatatype = Vmomi;
using VmomiMethod = Vmomi;

using torveTia;

namespace pellaZa
{
    internal class AddHostFromSCVMMWizard : SchedulableTocWizard
    {
        /// <summary>
        /// Every host query and every HostInfo uses this port. It is separate from
        /// NWzConnectionSettings.DEFAULT_PORT, which applies only to the SCVMM server address.
        /// </summary>
        private const int DEFAULT_PORT = 80;

        #region Member

        protected NWzConnectionSettings mPageConnectionSettings;
        protected NWzSelectHosts mPageSelectHosts;
        protected NWzHostCredential mPageHostsCredential;
        protected NWzSummary mPageSummary;

        private string  mScvmmName;
        private int     mPort;
        private string  mSSLThumbprint;
        private string  mUsername;
        private string  mPassword;

        /// <summary>
        /// Holds one entry per successfully queried host, in the same order as ConnectedHostInfos.
        /// It is rebuilt from empty on each QueryConnectionInfos call, and skipped hosts appear in
        /// neither list.
        /// </summary>
        private List<Vmomi.Host.ConnectInfo> mInfos;
        private List<String> mHostsViewList;
        private List<String> mSelectedHostList;

        /// <summary>
        /// NWzConnectionSettings.ValidateData sets this to true right after it replaces
        /// HostsViewList. Nothing in this class resets it.
        /// </summary>
        public Boolean isHostListUpdated;

        public string  ScvmmName
        {
            get
            {
                return mScvmmName;
            }
            set
            {
                mScvmmName = value;
            }
        }

        public int Port
        {
            get
            {
                return mPort;
            }
            set
            {
                mPort = value;
            }
        }

        public string SSLThumbprint
        {
            get
            {
                return mSSLThumbprint;
            }
            set
            {
                mSSLThumbprint = value;
            }
        }

        public string Username
        {
            get
            {
                return mUsername;
            }
            set
            {
                mUsername = value;
            }
        }

        public string Password
        {
            get
            {
                return mPassword;
            }
            set
            {
                mPassword = value;
            }
        }

        public List<Vmomi.Host.ConnectInfo> ConnectInfos
        {
            get
            {
                return mInfos;
            }
            set
            {
                mInfos = value;
            }
        }

        public List<String> HostsViewList
        {
            get
            {
                return mHostsViewList;
            }
            set
            {
                mHostsViewList = value;
            }
        }

        public List<String> SelectedHostList
        {
            get
            {
                return mSelectedHostList;
            }
            set
            {
                mSelectedHostList = value;
            }
        }

        /// <summary>
        /// Holds the first credential pair tried for every selected host in QueryConnectionInfos.
        /// </summary>
        private string mCredentialUsername;
        private string mCredentialPassword;

        /// <summary>
        /// HostCredential's OK handler writes these after an InvalidLogin; from then on they
        /// replace the first pair for the rest of the run.
        /// </summary>
        private string mNewCredentialUsername;
        private string mNewCredentialPassword;

        /// <summary>
        /// Holds the values actually used for each successful query, so GetConnectSpecs reuses the
        /// same host, port, thumbprint and credentials.
        /// </summary>
        private List<HostInfo> ConnectedHostInfos;

        public string CredentialUsername
        {
            get
            {
                return mCredentialUsername;
            }
            set
            {
                mCredentialUsername = value;
            }
        }

        public string CredentialPassword
        {
            get
            {
                return mCredentialPassword;
            }
            set
            {
                mCredentialPassword = value;
            }
        }

        public string NewCredentialUsername
        {
            get
            {
                return mNewCredentialUsername;
            }
            set
            {
                mNewCredentialUsername = value;
            }
        }

        public string NewCredentialPassword
        {
            get
            {
                return mNewCredentialPassword;
            }
            set
            {
                mNewCredentialPassword = value;
            }
        }

        #endregion

        #region Constructors

        public AddHostFromSCVMMWizard()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            mGrayText.Text = string.Empty;

            mTocWidth = 175;
            this.Icon = PluginResource.application;
            this.Text = PluginResource.AddHostFromSCVMMWizardName;

            // Create the wizard pages
            mPageConnectionSettings = new NWzConnectionSettings(this);
            mPageSelectHosts = new NWzSelectHosts(this);
            mPageHostsCredential = new NWzHostCredential(this);
            mPageSummary = new NWzSummary(this);

            // The list starts empty rather than null. NWzConnectionSettings may later replace it,
            // including with null when GetVMMHost returns null.
            HostsViewList = new List<String>();

            // Runs alongside the framework's own cancel handling, so an in-flight
            // QueryConnectionInfos stops waiting.
            BtnCancel.Click += new EventHandler(OnCancelClicked);
        }

        #endregion

        /// <summary>
        /// Method override to add pages to the wizard
        /// need to call Initialize() after adding the pages
        /// </summary>
        public override void AddPages()
        {
            // The order of the AddPage calls sets the page order and the TOC order. Initialize
            // must follow the last AddPage.
            mPages.AddPage(mPageConnectionSettings);
            mPages.AddPage(mPageSelectHosts);
            mPages.AddPage(mPageHostsCredential);
            mPages.AddPage(mPageSummary);
            mPages.Initialize();
        }


        //
        // members for holding vpx-state for the duration of this particular wizard session
        //
        private ServiceDetails mServiceDetail = null;
        /// <summary>
        /// Non-null only while QueryConnectionInfos is querying a host; OnCancelClicked relies on
        /// this to tell whether anything is waiting.
        /// </summary>
        private Common.AsyncBlocker mAsyncBlocker = null;

        public ServiceDetails ServiceDetail
        {
            get
            {
                return mServiceDetail;
            }
            set
            {
                mServiceDetail = value;
            }
        }

        //
        // Query Connection Infos
        //
        public void QueryConnectionInfos ()
        {
            // Both lists are reset, and index advances only after a successful query or a
            // user-chosen skip. After a handled fault, the outer loop therefore re-enters the
            // inner loop at the same host. For example, with hosts A, B and C, suppose B raises
            // InvalidLogin and the user enters new credentials. Then B is retried with the new
            // pair, and C also uses it. If the user cancels the dialog instead, B is skipped and C
            // still uses the first pair.
            mInfos = new List<Vmomi.Host.ConnectInfo>();
            ConnectedHostInfos = new List<HostInfo>();

            int index = 0;
            bool useNewCredential = false;
            string hostName = "";

            while (true)
            {
                try
                {
                    while (index < SelectedHostList.Count)
                    {
                        // A fresh blocker for each host means a Cancel click affects only the
                        // query currently in flight.
                        mAsyncBlocker = new Common.AsyncBlocker(90);
                        hostName = SelectedHostList[index];

                        string username;
                        string password;
                        if (!useNewCredential)
                        {
                            username = CredentialUsername;
                            password = CredentialPassword;
                        }
                        else
                        {
                            username = NewCredentialUsername;
                            password = NewCredentialPassword;
                        }

                        // If this call throws, index and both lists stay unchanged, so the catch
                        // block can retry the same host.
                        Vmomi.Host.ConnectInfo info = mAsyncBlocker.QueryConnectionInfo(mServiceDetail, hostName, DEFAULT_PORT, mSSLThumbprint, username, password);
                        HostInfo hostInfo = new HostInfo(hostName, DEFAULT_PORT, mSSLThumbprint, username, password);

                        index++;
                        mInfos.Add(info);
                        ConnectedHostInfos.Add(hostInfo);
                    }
                    // Cleared once every host is handled, so later Cancel clicks do nothing.
                    mAsyncBlocker = null;
                }
                catch(Exception e)
                {
                    // Answering Yes stores the presented thumbprint in SSLThumbprint and retries.
                    // That thumbprint is then passed for every later host in this run. Answering
                    // No rethrows to the caller.
                    if (e is VmomiFault.SSLVerifyFault)
                    {
                        VmomiFault.SSLVerifyFault fault = (VmomiFault.SSLVerifyFault) e;
                        string message = PluginResource.AddHostWizard_NWzConnectionSettings_BadCert_top + "\n\n"
                                         + fault.Thumbprint + "\n\n"
                                         + PluginResource.AddHostWizard_NWzConnectionSettings_BadCert_bottom;
                        if (VpxClientCommon.Util.Dialogs.ShowYesNoQs(message,
                                                                     PluginResource.AddHostWizard_NWzConnectionSettings_SecurityAlert)
                                == DialogResult.Yes)
                        {
                            SSLThumbprint = fault.Thumbprint;
                            continue;
                        }
                        mAsyncBlocker = null;
                        throw e;
                    }

                    if (e is VmomiFault.InvalidLogin)
                    {
                        // Passing this to ShowDialog makes the wizard the dialog's Owner. The
                        // dialog's OK handler casts Owner to write NewCredentialUsername and
                        // NewCredentialPassword.
                        HostCredential dlg = new HostCredential(hostName);

                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            // Once set, this flag stays true for every remaining host in this
                            // call.
                            useNewCredential = true;
                        }
                        else
                        {
                            index++;
                        }
                        continue;
                    }

                    // Retry queries the same host again; Cancel skips it. Either way, control
                    // returns to the outer loop.
                    if (e is VmomiFault.HostConnectFault)
                    {
                        if (VpxClientCommon.Util.Dialogs.ShowWarning(String.Format(PluginResource.AddHostFromSCVMM_ConnectionErr, hostName),
                                        PluginResource.AddHostFromSCVMM_ConnectionErrCaption,
                                        MessageBoxButtons.RetryCancel,
                                        MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                        {
                            index++;
                        }
                        continue;
                    }

                    // Any other exception type ends the whole run and propagates.
                    mAsyncBlocker = null;
                    throw e;
                }
                return;
            }
        }


        /// <summary>
        /// Builds one spec per entry of ConnectedHostInfos, in query order. QueryConnectionInfos
        /// must run first, because before that ConnectedHostInfos is null and the foreach would
        /// throw.
        /// </summary>
        public List<Vmomi.Host.ConnectSpec> GetConnectSpecs()
        {
            List<Vmomi.Host.ConnectSpec> specs = new List<Vmomi.Host.ConnectSpec>();
            foreach (HostInfo info in ConnectedHostInfos)
            {
                Vmomi.Host.ConnectSpec tempSpec = new Vmomi.Host.ConnectSpec();
                tempSpec.HostName = info.Hostname;
                tempSpec.Port = info.Port;
                tempSpec.SslThumbprint = info.SslThumbprint;
                tempSpec.UserName = info.Username;
                tempSpec.Password = info.Password;

                tempSpec.VmFolder = null;

                // Every spec is given Force = true and a null VmFolder.
                tempSpec.Force = true;
                specs.Add(tempSpec);
            }
            return specs;
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            // A non-null blocker means a query is running; turning off its wait is the only action
            // taken here.
            if (mAsyncBlocker != null)
            {
                mAsyncBlocker.WaitForCompletionEnabled = false;
            }
        }

        public override void DoFinish()
        {
            base.DoFinish();
        }

        protected override void CallHelp()
        {
            // The help topic depends on the current page, since each page supplies its own help
            // context, such as the ID set in NWzConnectionSettings' constructor.
            string helpContext = mPages.CurrentPage.GetPageHelpContext();
            Common.XhmHelp.NavigateToTarget(helpContext);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Applies localized layout and text from the form's resources to the base wizard's
        /// controls and fixes the window size.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddHostFromSCVMMWizard));
            ((System.ComponentModel.ISupportInitialize)(this.picWatermark)).BeginInit();
            this.pnlHeading.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // picWatermark
            // 
            resources.ApplyResources(this.picWatermark, "picWatermark");
            // 
            // tocTOC
            // 
            resources.ApplyResources(this.tocTOC, "tocTOC");
            // 
            // pnlHeading
            // 
            resources.ApplyResources(this.pnlHeading, "pnlHeading");
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            // 
            // lblSubtitle
            // 
            resources.ApplyResources(this.lblSubtitle, "lblSubtitle");
            // 
            // pnlButtons
            // 
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            // 
            // BtnCancel
            // 
            resources.ApplyResources(this.BtnCancel, "BtnCancel");
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            // 
            // AddHostFromSCVMMWizard
            // 
            resources.ApplyResources(this, "$this");
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "AddHostFromSCVMMWizard";
            this.NextEnabled = true;
            ((System.ComponentModel.ISupportInitialize)(this.picWatermark)).EndInit();
            this.pnlHeading.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
