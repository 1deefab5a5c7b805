namespace pellaZa.Converter.WzInternals
{
    partial class CWzNamePage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label lblName;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CWzNamePage));
            this.tbName = new System.Windows.Forms.TextBox();
            this.mNavView = new pellaZa.Common.Controls.FocusPreservingNavView();
            lblName = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblDetail = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // mNavView
            // 
            this.mNavView.Active = false;
            resources.ApplyResources(this.mNavView, "mNavView");
            this.mNavView.AutoArrangeButtons = false;
            this.mNavView.AutoExpandAll = false;
            this.mNavView.BackColor = System.Drawing.SystemColors.Control;
            this.mNavView.Behavior = VpxClientCommon.Options.None;
            this.mNavView.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.mNavView.BottomSeparator = false;
            this.mNavView.ButtonsStartPosition = new System.Drawing.Point(4, 6);
            this.mNavView.ButtonTextOptions = EvteTo.CustomControls.ButtonTextOptions.Image;
            this.mNavView.CanHideToolbar = true;
            this.mNavView.CanShowButtonsTextOptions = true;
            this.mNavView.CanShowVMs = true;
            this.mNavView.Content = this.mNavView;
            this.mNavView.ControlIndex = 0;
            this.mNavView.DockPaddingExtend = 6;
            this.mNavView.FilterableDataList = null;
            this.mNavView.FilterControl = null;
            this.mNavView.GapBetweenButtons = 4;
            this.mNavView.HasBorder = false;
            this.mNavView.InsertControl = false;
            this.mNavView.LeftSeparator = false;
            this.mNavView.Name = "mNavView";
            this.mNavView.Owner = null;
            this.mNavView.RightSeparator = false;
            this.mNavView.SelectedObject = null;
            this.mNavView.SelectionOnlyMode = false;
            this.mNavView.Serializable = false;
            this.mNavView.ShowDomainSelector = false;
            this.mNavView.SlidingBtnText = pellaZa.PluginResource.CreateVM_DiskType_Subtitle;
            this.mNavView.StyleEx = 0L;
            this.mNavView.TabStyleButtons = false;
            this.mNavView.ToolbarProp = pellaZa.PluginResource.CreateVM_DiskType_Subtitle;
            this.mNavView.TopSeparator = false;
            this.mNavView.TreeFilter = VpxClientCommon.TreeFilters.FoldersOnly;
            this.mNavView.TreeStyle = VpxClientCommon.TreeStyles.FullTree;
            this.mNavView.ViewID = EvteTo.CustomControls.ViewID.Unknown;
            this.mNavView.ViewType = EvteTo.CustomControls.ViewType.Sliding;
            this.mNavView.VimContext = null;
            // 
            // lblDetail
            // 
            resources.ApplyResources(lblDetail, "label1");
            lblDetail.Name = "label1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mNavView);
            this.Controls.Add(this.tbName);
            this.Controls.Add(lblDetail);
            this.Controls.Add(lblName);
            this.Name = "CWzNamePage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox           tbName;
        private pellaZa.Common.Controls.FocusPreservingNavView mNavView;
    }
}
