/*
 * Shows why the connection to a service failed, in place of the normal root view, for a root node
 * whose service reports an error. While its managed object is set it listens for connection status
 * changes. It rewrites the message while the error persists. Once the error clears, it asks the
 * hosting PropViewContainer to rebuild its view, and that container then picks RootPropView for
 * the same node.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.Vim.Ui.Framework;
using VpxClientCommon;
using torveTia;
using System.Security.Authentication;

namespace pellaZa.PropViews
{
    class ErrorPropView : PropViewBase
    {
        private Label lblErrorHeader;
        private Label lblErrorText;
        private ToolTip toolTip1;
        private IContainer components;

        public ErrorPropView()
            : base()
        {
            InitializeComponent();
        }


        #region overriden PropViewBase methods


        protected override void RefreshManagedObjectRelatedData()
        {
            base.RefreshManagedObjectRelatedData();

            // Paired with the removal in CleanupManagedObjectRelatedData, so the listener lives
            // only as long as the managed object data.
            XhmService.ConnectionStatusChangedListener += xhmSvc_ConnectionStatusChangedListener;
            UpdateErrorDescription();
        }


        private void UpdateErrorDescription()
        {
            ServiceDetails svc = XhmService;

            string message;
            // Certificate and authentication failures get a fixed resource message instead of the
            // exception's own text.
            if (svc.ServiceError is AuthenticationException)
            {
                message = PluginResource.Connection_BadCertificate;
            }
            else
            {
                message = svc.ServiceError.Message;
            }

            lblErrorText.Text = message;
            // The label clips long text with an ellipsis, so the tooltip carries the full message.
            toolTip1.SetToolTip(lblErrorText, lblErrorText.Text);
            lblErrorHeader.Text = string.Format(
               PluginResource.ErrorPropView_ErrorHeader_Format,
               Util.UrlToAddress(svc.ExtensionUrl));
        }


        private ServiceDetails XhmService
        {
            get
            {
                return XHMService.FromEntity(ManagedObject);
            }
        }


        private void xhmSvc_ConnectionStatusChangedListener(ServiceDetails args)
        {
            // The else branch assumes the direct parent is a PropViewContainer; the cast throws
            // otherwise.
            if(XhmService.ServiceError != null)
            {
                UpdateErrorDescription();
            }
            else
            {
                //We need to make the container drop all cached objects, i.e.
                //the objects that it has cached based on the old context.
                this.VimContext = null;
                ((PropViewContainer)Parent).RefreshView();
            }
        }


        public override void OnViewHidden()
        {
            base.OnViewHidden();
        }


        protected override void CleanupManagedObjectRelatedData()
        {
            XhmService.ConnectionStatusChangedListener -= xhmSvc_ConnectionStatusChangedListener;
            base.CleanupManagedObjectRelatedData();
        }


        #endregion

        #region GUI control methods

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblErrorText = new System.Windows.Forms.Label();
            this.lblErrorHeader = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.Panel panel1 = new System.Windows.Forms.Panel();   
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.White;
            panel1.Controls.Add(this.lblErrorText);
            panel1.Controls.Add(this.lblErrorHeader);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 44);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(100, 56);
            panel1.TabIndex = 3;
            // 
            // lblErrorText
            // 
            this.lblErrorText.AutoEllipsis = true;
            this.lblErrorText.Location = new System.Drawing.Point(32, 31);
            this.lblErrorText.Name = "lblErrorText";
            this.lblErrorText.Size = new System.Drawing.Size(649, 57);
            this.lblErrorText.TabIndex = 1;
            this.lblErrorText.Text = "Line 1\r\nLine 2\r\nLine 3\r\nLine 4";

            // 
            // lblErrorHeader
            // 
            this.lblErrorHeader.AutoSize = true;
            this.lblErrorHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorHeader.Location = new System.Drawing.Point(4, 10);
            this.lblErrorHeader.Name = "lblErrorHeader";
            this.lblErrorHeader.Size = new System.Drawing.Size(375, 13);
            this.lblErrorHeader.TabIndex = 0;
            this.lblErrorHeader.Text = "There was a problem connecting to the xhm service at ...";

            this.Controls.Add(panel1);
            this.Name = "ErrorPropView";
            this.Controls.SetChildIndex(panel1, 0);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
