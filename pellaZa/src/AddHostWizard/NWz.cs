/*
 * Runs an add-host wizard whose pages share state through this form. The connection page writes
 * the address, port, credentials and thumbprint into its properties, then calls
 * QueryConnectionInfo to fetch the host's ConnectInfo. The host summary page later reads that
 * result to build its display. While a query runs, mAsyncBlocker holds it so the Cancel button can
 * stop the wait. GetConnectSpec packs the stored values into a ConnectSpec.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using VirtualInfrastructure;
using Vmomi;
using Vmomi.Host;
using Vmomi.Fault;
using torveTia;
using VpxClientCommon;
using VpxClientCommon.Util;
using VpxClientCommon.Localization;
using VpxClientCommon.WizardFramework;
using VpxClientCommon.SchedulableWizardFramework;
using pellaZa;
using pellaZa.Common;

namespace pellaZa.AddHostWizard
{
	/// <summary>
	/// Add Host Wizard. Add a new host. 
	/// </summary>
	public class NWz : SchedulableTocWizard
	{
		#region Protected Members
		/// <summary>
		/// Host being reconnected; assigning it fills and locks the host field on the connection
		/// page.
		/// </summary>
		protected Dorsalix.HostSystem mReconnectHost = null;
		protected object mConnectInfoObject = null;
		protected NWzHostConnectionSettings mPageConnection = null;
		protected NWzHostSummary mPageHostSummary = null;
		protected TocSummaryPage mPageSummary = null;

		#endregion

		#region Private Members
		private string mHostname;
		private int mPort;
		private string mSSLThumbprint;
		private string mUsername;
		private string mPassword;
		/// <summary>
		/// Filled only by QueryConnectionInfo and read by the host summary page, so it stays null
		/// until a query succeeds.
		/// </summary>
		private Vmomi.Host.ConnectInfo mInfo = null;
		private ServiceDetails mServiceDetails = null;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Non-null only while QueryConnectionInfo runs, so OnCancelClicked affects a query in
		/// progress and does nothing otherwise.
		/// </summary>
		private pellaZa.Common.AsyncBlocker mAsyncBlocker = null;
		#endregion

		#region Public Properties

        public string Hostname
        {
			get  { return mHostname; }
			set { mHostname = value; }
		}

        public int Port
        {
			get  { return mPort; }
			set { mPort = value; }
		}
		public string SSLThumbprint
		{
			get { return mSSLThumbprint; }
			set { mSSLThumbprint = value; }
		}

        public string Username
        {
			get  { return mUsername; }
			set { mUsername = value; }
		}

        public string Password
        {
			get  { return mPassword; }
			set { mPassword = value; }
		}

		/// <summary>Host Information</summary>
		public Vmomi.Host.ConnectInfo ConnectInfo
		{
			get { return mInfo; }
			set { mInfo = value; }
		}

		/// <summary>Reconnect host managed entity</summary>
        public Dorsalix.HostSystem HostToConnect
        {
			set 
            {
				mReconnectHost = value;
			    if( mPageConnection != null )
                {
					// ServiceDetails must be set before this, because the node name comes from its
					// inventory. The page is created in the constructor, so this branch runs on
					// each assignment.
					mPageConnection.Hostname = ServiceDetails.Inventory.GetNode(mReconnectHost).Name;
					mPageConnection.HostNameControlEnabled = false;
				}
			}
			get 
            {
				return mReconnectHost;
			}
		}

        /// <summary>Set Service Details</summary>
		public ServiceDetails ServiceDetails
		{
			set
			{
				// Null is ignored, so once set the service details cannot be cleared through this
				// property.
				if(value != null)
					mServiceDetails = value;	
			}
			get
			{
				return mServiceDetails;
			}
		}


		#endregion

		#region Constructors and Destructor

		public NWz()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Pages are added in AddPages()
			WzHelpButton.Visible = false;
			mGrayText.Text = "";

			// Width of the table of contents. In case it needs to be changed...
			mTocWidth = 230;

			// Initialize instance variables
			mPageSummary    = new TocSummaryPage( this, PluginResource.AddHostWizard_PageSummary_BigWelcome, 
												PluginResource.AddHostWizard_PageSummary_SmallWelcome );
			mPageConnection = new NWzHostConnectionSettings( this );
			mPageHostSummary = new NWzHostSummary(this);

			BtnCancel.Click += OnCancelClicked;

		}
		#endregion

		#region Public Methods
		/// <summary> 
		/// Override this base method to add your own wizard pages.
		/// Once you've added all of your pages, be sure to call the 
		/// mPages.Initialize() method.
		/// </summary>
		public override void AddPages()
		{
		   
			// The order of AddPage calls is the page order. Host summary needs ConnectInfo, which
			// is produced while validating the connection page before it. Initialize comes after
			// every page has been added.
			mPages.AddPage(mPageConnection);
            mPages.AddPage(mPageHostSummary);
			mPages.AddPage( mPageSummary ); 
			mPages.Initialize();
		}

		public void QueryConnectionInfo()
		{
			// Exceptions from the query are not caught here and reach the caller, the connection
			// page's validation loop. The finally block clears the blocker either way, so a later
			// Cancel click has nothing to interrupt.
			mAsyncBlocker = new pellaZa.Common.AsyncBlocker(90); // Max block time = 90 seconds
			try
			{
				ConnectInfo = mAsyncBlocker.QueryConnectionInfo(mServiceDetails, Hostname, Port, SSLThumbprint, Username, Password);
			}
			finally
			{
				mAsyncBlocker = null;
			}
		}

		private void OnCancelClicked(System.Object sender, System.EventArgs e)
		{
			if ( mAsyncBlocker != null )
			{
				// Turns off waiting on the blocker. The connection page catches the blocker's
				// InterruptedBeforeCompletionException and fails the page without a dialog.
				mAsyncBlocker.WaitForCompletionEnabled = false;
			}
		}

		public Vmomi.Host.ConnectSpec GetConnectSpec()
		{
			Vmomi.Host.ConnectSpec sp = new Vmomi.Host.ConnectSpec();
			sp.HostName = Hostname;
			// A null or empty thumbprint is sent as the empty string. A thumbprint is only stored
			// after the user accepts a certificate on the connection page.
			if (string.IsNullOrEmpty(SSLThumbprint))
			{
				// Allow unsecure connection
				sp.SslThumbprint = "";
			}
			else
			{
				sp.SslThumbprint = SSLThumbprint;
			}
			sp.Port = Port;
			sp.UserName = Username;
			sp.Password = Password;
			sp.VmFolder = null;
			sp.Force = true;
			return sp;
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components!=null) )
				components.Dispose();

			base.Dispose(disposing);
		}


		#region Override Methods
		/// <summary> 
		/// Each class that inherits from BaseWizard should override this method to call
		/// mPages.CurrentPage.GetPageHelpContext() to get the correct help file name.
		/// </summary>
		protected override void CallHelp()
		{
            // Uses the current page's context ID, for example
            // "HelpBrowser_AddHost_ConnectionSettings" while the connection page is shown.
            string fileName = mPages.CurrentPage.GetPageHelpContext();
            
            XhmHelp.NavigateToTarget(fileName);
		}
		#endregion

		#region Auto-generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWz));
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
            // mGrayText
            // 
            resources.ApplyResources(this.mGrayText, "mGrayText");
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
            // NWz
            // 
            resources.ApplyResources(this, "$this");
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "NWz";
            this.NextEnabled = true;
            ((System.ComponentModel.ISupportInitialize)(this.picWatermark)).EndInit();
            this.pnlHeading.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
