using System;
using System.Drawing.Text;
using System.Windows.Forms;
using EvteTo.Vim;

namespace pellaZa
{
    public partial class HelpBrowser : Form
    {
        /// <summary>
        /// Help Browser window showing a help page.
        /// </summary>
        #region Class Fields
        string mHelpPageUrl = PluginResource.HelpBrowser_DefaultPage;
        #endregion Class Fields

        #region Constructors

        /// <summary>
        /// Help Browser Default Constructor
        /// </summary>
        public HelpBrowser()
        {
            // InitializeComponent creates mHelpWebBrowser, so it must run before any Navigate
            // call.
            InitializeComponent();
            mHelpWebBrowser.Navigate(mHelpPageUrl);
        }

        /// <summary>
        /// Help Browser Constructor
        /// </summary>
        /// <param name="pageUrl">Url of the help page to be loaded</param>
        public HelpBrowser(String pageUrl)
        {
            InitializeComponent();
            mHelpPageUrl = pageUrl;
            // This replaces the designer's empty relative Url. The default page from the field
            // initializer is never loaded here.
            mHelpWebBrowser.Navigate(mHelpPageUrl);
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// Sets the help page url and navigates to the new url
        /// </summary>
        public String HelpPageUrl
        {
            set
            {
                mHelpPageUrl = value;
                // Every assignment navigates, even to the current address.
                mHelpWebBrowser.Navigate(mHelpPageUrl);
            }
        }
        #endregion Public Properties

        #region Protected Functions
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer never assigns components, so it stays null. The browser control is
            // disposed through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Protected Functions
    }
}
