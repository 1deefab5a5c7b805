namespace pellaZa.Common.WizardModel {

    partial class TocWzEarlyExitPage 
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( TocWzEarlyExitPage ) );

            this.lblInfo = new System.Windows.Forms.Label();
            this.pbIcon  = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            //
            // lblInfo
            //
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.AutoEllipsis = true;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.UseMnemonic = false;
            //
            // pbIcon
            //
            resources.ApplyResources( this.pbIcon, "pbIcon" );
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.TabStop = false;

            // $this
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.pbIcon );
            this.Controls.Add( this.lblInfo );
            this.Name = "CWzTextInfoPage";

            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label   lblInfo;
        private System.Windows.Forms.PictureBox pbIcon;
    }
}
