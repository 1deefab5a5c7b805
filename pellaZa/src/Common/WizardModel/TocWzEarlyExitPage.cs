/*
 * Shows one message with an optional standard system icon as a wizard page. When the wizard
 * initializes it, the page turns off the wizard's Back and Cancel buttons, so the user cannot step
 * back or cancel from it. Init fills the label, the title and the table-of-contents entry from its
 * arguments.
 */
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;

namespace pellaZa.Common.WizardModel {
    internal partial class TocWzEarlyExitPage : TocWzPageEx
    {
        #region Constructor:        
        /// <summary>Default constructor: The designer insists on having it</summary>
        public TocWzEarlyExitPage() {
            InitializeComponent();
        }
        /// <summary>Constructor with the wizard it belongs to as it required by base class</summary>
        public TocWzEarlyExitPage( TocWizardEx owner ) : base( owner ) {
            InitializeComponent();
        }
        #endregion Constructor:

        #region Public Interface:
        /// <summary>Compose the dynamic pages</summary>
        public void Init( string tocTitle, string title, string message, MessageBoxIcon iconOpt ) {
            this.lblInfo.Text = message;

            mTitle    = title;
            mTocEntry = tocTitle;

            System.Drawing.Icon thisIcon;
            // MessageBoxIcon.Error and Stop share Hand's value, so they also get the error icon;
            // None and any other unlisted value give no icon.
            switch( iconOpt ) {
                case MessageBoxIcon.Hand:        thisIcon = System.Drawing.SystemIcons.Error;       break;
                case MessageBoxIcon.Information: thisIcon = System.Drawing.SystemIcons.Information; break;
                case MessageBoxIcon.Question:    thisIcon = System.Drawing.SystemIcons.Question;    break;
                case MessageBoxIcon.Warning:     thisIcon = System.Drawing.SystemIcons.Information; break;
                default:                         thisIcon = null;                                   break;
            }
            // With no icon the picture box keeps its existing image, such as one applied from
            // resources.
            if( null != thisIcon ) {
                this.pbIcon.Image = thisIcon.ToBitmap();
            }
        }
        #endregion Public Interface:

        #region Protected Interface:
        protected override void OnPageInitialize() {
            mWizard.BackEnabled   = false;
            mWizard.CancelEnabled = false;
        }
        #endregion Protected Interface:
    }
}
