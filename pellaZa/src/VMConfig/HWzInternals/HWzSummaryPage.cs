/*
 * Supplies the hardware wizard's summary page as a TocSummaryPage subclass. The constructor that
 * takes a TocWizard applies the resource-driven layout and then sets the inherited title, subtitle
 * and table-of-contents entry from plugin resources. The parameterless constructor only applies
 * the layout.
 */
using System.Collections.Generic;
using System.ComponentModel;
using VpxClientCommon.WizardFramework;

namespace pellaZa.VMConfig.HWzInternals
{
    /// <summary>
    /// This class is a wrapper.  From the point of view of the wizard this is the summary page.
    /// </summary>
    public class HWzSummaryPage : VpxClientCommon.WizardFramework.TocSummaryPage
    {
        private IContainer components;

        public HWzSummaryPage() : base()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Instantiates a Summary Page.
        /// </summary>
        /// <param name="myBoss"></param>
        public HWzSummaryPage( TocWizard myBoss ) : base( myBoss )
        {
            this.InitializeComponent();

            this.LoadStrings();
        }

        private void LoadStrings()
        {
            mTitle = PluginResource.HWz_SummaryPage_Title;
            mSubtitle = PluginResource.HWz_SummaryPage_SubTitle;
            mTocEntry = PluginResource.HWz_SummaryPage_TocEntry;
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Pulls text and layout for the inherited intro label, summary list and both columns from
        /// this page's resource file, adds one resource-stored list item, and turns off list
        /// scrolling.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( HWzSummaryPage ) );
            this.SuspendLayout();
            // 
            // mIntro1
            // 
            resources.ApplyResources( this.mIntro1, "mIntro1" );
            // 
            // mSummaryList
            // 
            resources.ApplyResources( this.mSummaryList, "mSummaryList" );
            this.mSummaryList.Items.AddRange( new System.Windows.Forms.ListViewItem[] {
                ( (System.Windows.Forms.ListViewItem)( resources.GetObject( "mSummaryList.Items" ) ) ) } );
            this.mSummaryList.Scrollable = false;
            // 
            // mOptionsColumn
            // 
            resources.ApplyResources( this.mOptionsColumn, "mOptionsColumn" );
            // 
            // mValuesColumn
            // 
            resources.ApplyResources( this.mValuesColumn, "mValuesColumn" );
            // 
            // HWzSummaryPage
            // 
            resources.ApplyResources( this, "$this" );
            this.Name = "HWzSummaryPage";
            this.ResumeLayout( false );
        }
    }
}
