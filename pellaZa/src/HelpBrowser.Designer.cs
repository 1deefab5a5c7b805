#region .NET Directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.Vim;
#endregion

namespace pellaZa
{
    partial class HelpBrowser
    {
        #region Class Fields
        private System.ComponentModel.IContainer components = null; 
        private System.Windows.Forms.WebBrowser mHelpWebBrowser;
        #endregion Class Fields

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpBrowser));
            this.mHelpWebBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // mHelpWebBrowser
            // 
            resources.ApplyResources(this.mHelpWebBrowser, "mHelpWebBrowser");
            this.mHelpWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.mHelpWebBrowser.Name = "mHelpWebBrowser";
            this.mHelpWebBrowser.Url = new System.Uri("", System.UriKind.Relative);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mHelpWebBrowser);
            this.Name = "HelpBrowser";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
