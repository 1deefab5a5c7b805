using System.ComponentModel;
using System.Windows.Forms;
using pellaZa.Common.Controls;
using Vmomi=VmomiSupport.MetaTypes.Vmomi;

namespace pellaZa.HostConfig.EthernetVSwitches
{
    partial class EthernetVSwitches
    {
        private Panel mBottomPanel;
        private HeaderLabel NetworkingHeaderLabel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EthernetVSwitches));
            this.mBottomPanel = new Panel();
            this.NetworkingHeaderLabel = new HeaderLabel();
            base.SuspendLayout();
            resources.ApplyResources(this.mBottomPanel, "mBottomPanel");
            this.mBottomPanel.Name = "mBottomPanel";
            resources.ApplyResources(this.NetworkingHeaderLabel, "NetworkingHeaderLabel");
            this.NetworkingHeaderLabel.BorderStyle_ = HeaderLabel.Style.Line;
            this.NetworkingHeaderLabel.CaptionTextAlign = HeaderLabel.TextAlign.Left;
            this.NetworkingHeaderLabel.Closed = false;
            this.NetworkingHeaderLabel.Name = "NetworkingHeaderLabel";
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White; 
            base.Controls.Add(mBottomPanel);
            base.Controls.Add(NetworkingHeaderLabel);
            base.Name = "EthernetVSwitches";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
