/*
 * Hosts the hardware configuration page: a left slide panel of clickable labels, one per page
 * type, and a right area where one of four sub-views is shown at a time. Clicking a label
 * highlights it, hides the previous sub-view, makes the matching one current and hands it the
 * selected host node. Setting SelectedHostNode refreshes whichever page is current, or on the
 * first assignment selects and shows the first label. The constructor must build the panel and its
 * labels before SelectedHostNode is set, because that setter reads mLinkLabelList[0].
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.CustomControls;
using pellaZa.Common.Controls;
using torveTia;
using pellaZa.Common;
using pellaZa.HostConfig.EthernetVSwitches;

namespace pellaZa.HostConfig {
   internal class HostConfig : ViewEx {
      #region enum constants
      /// <summary>
      /// Values run from Processors to ConfigPages in order; the label loop stops before
      /// ConfigPages, each label's Tag stores its value as an int, and ConfigPages also serves as
      /// the answer for a view of no known page type.
      /// </summary>
      private enum HardwareConfigPageType {
         Processors,
         Memory,
         Networking,
         NetworkAdapters,
         ConfigPages
      }
      #endregion

      #region variables
      /// <summary>
      /// Colour of unselected labels; SetupCurLabel turns the selected one black.
      /// </summary>
      private Color NODE_COLOR = Color.FromArgb( 0x00, 0x66, 0xff );
      /// <summary>
      /// Index 0 is the blank image and index 1 the caret, in the order InitImages adds them;
      /// SetupCurLabel and CreateHostConfigLabel rely on those indexes.
      /// </summary>
      private ImageList mImages = new ImageList();

      /// <summary>
      /// the host xhm node to view.
      /// </summary>
      private HostSystemNode mHostNode;

      /// <summary>
      /// the current link clicked
      /// </summary>
      private Label mLastLinkClicked;

      /// <summary>
      /// the last current link clicked
      /// </summary>
      private String mLastLinkClickedText = string.Empty;

      /// <summary>
      /// all the links in the left panel
      /// </summary>
      private ArrayList mLinkLabelList = new ArrayList();

      //hosts sub views
      private Processors mProcessorView = new Processors();
      private Memory mMemoryView = new Memory();
      private EthernetVSwitches.EthernetVSwitches mVswithesView = new EthernetVSwitches.EthernetVSwitches();
      private NetworkAdapter mNetworkAdapterView = new NetworkAdapter();

      /// <summary>
      /// the views to show in the right panel
      /// </summary>
      private ViewEx mCurrView;
      #endregion

      /// <summary>
      /// Constructor
      /// </summary>
      public HostConfig() {
         // InitializeComponent creates mHardwareSlidePanel, so it must run before LayoutPage,
         // which fills that panel with labels.
         InitializeComponent();
         InitImages();

         mHardwareSlidePanel.Visible = false;

         LayoutPage();
      }

      /// <summary>
      /// Init the host leftlabel icons
      /// </summary>
      private void InitImages() {
         mImages.Images.Add( PluginResource.blank );
         mImages.Images.Add( PluginResource.rightCaret );
      }

      /// <summary>
      /// Set the xhm host node to view
      /// </summary>
      public HostSystemNode SelectedHostNode {
         get {
            return mHostNode;
         }
         set {
            // Assigning the same node again is ignored, so it does not refresh the page.
            if (mHostNode == value) {
               return;
            }
            mHostNode = value;

            // No page shown yet: pick the first label, which needs InitializeHardwareContents to
            // have added at least one, since indexing an empty ArrayList throws.
            if (mCurrView == null && mLastLinkClicked == null) {
               //prefetch the first page
               SetupCurLabel( ( mLinkLabelList[0] as Label ) );
               RefreshHardwarePage( ( mLinkLabelList[0] as Label ), false );
            } else {
               // Otherwise reload the page of the last clicked label; on the same page type this
               // only passes the new node to it.
               RefreshHardwarePage( mLastLinkClicked, false );
            }
         }
      }

      /// <summary>
      /// Layout the contents
      /// </summary>
      private void LayoutPage() {
         mHardwareSlidePanel.Visible = true;
         // Clearing the panel first keeps labels from stacking on any earlier set.
         mHardwareSlidePanel.Controls.Clear();

         InitializeHardwareContents();

         //hide all the sub views
         mProcessorView.Visible = false;
         mMemoryView.Visible = false;
         mVswithesView.Visible = false;
         mNetworkAdapterView.Visible = false;

         // add sub config views
         mProcessorView.Location = GetSubViewLocation();
         mMemoryView.Location = GetSubViewLocation();
         mVswithesView.Location = GetSubViewLocation();
         mNetworkAdapterView.Location = GetSubViewLocation();

         Controls.AddRange( new Control[] { mProcessorView, mMemoryView, mVswithesView, mNetworkAdapterView } );
      }

      /// <summary>
      /// Get the right panel boundary
      /// </summary>
      private Point GetSubViewLocation() {
         // 16 pixels right of the panel and top-aligned with it; a panel with Right 200 and Top 10
         // gives (216, 10).
         return new Point( mHardwareSlidePanel.Right + 16, mHardwareSlidePanel.Top );
      }

      /// <summary>
      /// Adjust the current view size
      /// </summary>
      public void DoResize() {
         if (mCurrView == null) {
            return;
         }

         Point subViewLocation = GetSubViewLocation();
         // Fill the rest of the control less a 16 pixel margin: with Width 800 and X 216 the width
         // is 800 - 216 - 16 = 568.
         Size subViewSize = new Size( Width - subViewLocation.X - 16, Height - subViewLocation.Y - 16 );
         // Each dimension is the larger of the available space and a size of the view:
         // MinimumSize.Width for the width, MaximumSize.Height for the height.
         mCurrView.Size = new Size( Math.Max( subViewSize.Width, mCurrView.MinimumSize.Width ), Math.Max( subViewSize.Height, mCurrView.MaximumSize.Height ) );
      }

      protected override void OnResize(EventArgs e) {
         // Does nothing until a sub-view has been chosen.
         DoResize();
         base.OnResize( e );
      }

      protected override void OnVisibleChanged(EventArgs e) {
         base.OnVisibleChanged( e );
         // On becoming visible, hide the other sub-views again and show only the current one.
         if (mCurrView != null) {
            if (Visible)
               ShowCurrView();
         }
      }

      /// <summary>
      /// Callers must make sure mCurrView is not null before calling.
      /// </summary>
      private void ShowCurrView() {
         mProcessorView.Visible = false;
         mMemoryView.Visible = false;
         mVswithesView.Visible = false;
         mNetworkAdapterView.Visible = false;

         mCurrView.Visible = true;
      }

      /// <summary>
      ///  Hardware config section
      /// </summary>
      private void InitializeHardwareContents() {
         Label prev = null;
         // The loop covers every page type before ConfigPages, four in all; each label is placed
         // under the previous one through prev.
         for (HardwareConfigPageType t = HardwareConfigPageType.Processors; t < HardwareConfigPageType.ConfigPages; ++t) {
            string name = string.Empty;
            switch (t) {
               case HardwareConfigPageType.Processors:
                  name = PluginResource.HostConfig_Processors;
                  break;
               case HardwareConfigPageType.Memory:
                  name = PluginResource.HostConfig_Memory;
                  break;
               case HardwareConfigPageType.Networking:
                  name = PluginResource.HostConfig_Networking;
                  break;
               case HardwareConfigPageType.NetworkAdapters:
                  name = PluginResource.HostConfig_NetworkAdapter;
                  break;
            }

            // An empty name skips the label and leaves prev unchanged, so the next label stacks
            // under the last one actually added.
            if (!name.Equals( string.Empty )) {
               prev = CreateHostConfigLabel( mHardwareSlidePanel, prev, name, (int)t );
            }
         }

         // the hardware section will not be visible at all if we don't have configuration open.
         if (mHardwareSlidePanel.Controls.Count == 0) {
            mHardwareSlidePanel.Visible = false;
         }
      }

      private Label CreateHostConfigLabel(Panel panel, Label prev, string text, int nTag) {
         Label label = null;
         try {
            label = new Label();
            // Leading spaces keep the text clear of the image drawn at the left; this padded text
            // is what mLastLinkClickedText stores, so the comparison below uses the same form and
            // relinks mLastLinkClicked when labels are rebuilt.
            label.Text = "       " + text;
            if (label.Text == mLastLinkClickedText) {
               mLastLinkClicked = label;
            }
            label.AutoSize = true;
            label.Click += new EventHandler( OnHardwareLinkClicked );
            mLinkLabelList.Add( label );

            // The first label sits at 24 + 6 = 30; each later one 6 pixels below the previous
            // label's Bottom.
            int top = 24;
            if (prev != null) {
               top = prev.Bottom;
            }

            label.Location = new Point( 3, top + 6 );
            label.Tag = nTag;
            label.ImageList = mImages;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.ImageAlign = ContentAlignment.MiddleLeft;
            label.ImageIndex = 0;
            label.ForeColor = NODE_COLOR;
            label.Cursor = Cursors.Hand;
            // Name uses the unpadded text, trimmed.
            label.Name = text.Trim();

            panel.Controls.Add( label );

         } catch (Exception) {
         }

         return label;
      }

      /// <summary>
      /// Handle the click on left panel labels to show right sub views
      /// </summary>
      private void OnHardwareLinkClicked(object sender, EventArgs e) {
         // Exceptions from the cast or the page refresh are caught and the click simply ends.
         try {
            Label link = (Label)sender;
            SetupCurLabel( link );
            RefreshHardwarePage( link, true );
         } catch (Exception) {
         }
      }

      /// <summary>
      /// Get the current label clicked
      /// </summary>
      private void SetupCurLabel(Label link) {
         // Resets every label to link colour with the blank image, then marks this one black with
         // the caret, so exactly one label is highlighted.
         mLastLinkClickedText = link.Text;
         mLastLinkClicked = link;

         foreach (Label label in mLinkLabelList) {
            label.ForeColor = NODE_COLOR;
            label.ImageIndex = 0;
         }

         link.ForeColor = Color.Black;
         link.ImageIndex = 1;
      }

      /// <summary>
      /// Refresh the current views, and update the presentation
      /// </summary>
      private void RefreshHardwarePage(Label pageLink, bool userInitializedRefresh) {
         // Tag holds the int that CreateHostConfigLabel stored for this page type.
         HardwareConfigPageType type = (HardwareConfigPageType)pageLink.Tag;

         //if you are on the same view, refresh
         if (IsViewType( mCurrView, type )) {
            RefreshCurrViewData();
            return;
         }

         // Hide the old sub-view before switching so two are never shown together.
         if (mCurrView != null) {
            mCurrView.Hide();
         }

         // Order: the new view gets the node, then its size, then is shown.
         mCurrView = GetView( type );
         RefreshCurrViewData();
         DoResize();

         mCurrView.ShowView( true );
      }

      /// <summary>
      /// Pass the selected host node to the current view
      /// </summary>
      private void RefreshCurrViewData() {
         // The type comes from the current view object, so a null mCurrView yields ConfigPages and
         // nothing is set.
         HardwareConfigPageType type = GetViewType( mCurrView );
         switch (type) {
            case HardwareConfigPageType.Processors:
               mProcessorView.SelectedHostNode = mHostNode;
               break;
            case HardwareConfigPageType.Memory:
               mMemoryView.SelectedHostNode = mHostNode;
               break;
            case HardwareConfigPageType.Networking:
               mVswithesView.SelectedHostNode = mHostNode;
               break;
            case HardwareConfigPageType.NetworkAdapters:
               mNetworkAdapterView.SelectedHostNode = mHostNode;
               break;
            case HardwareConfigPageType.ConfigPages:
            default:
               break;
         }
      }

      private HardwareConfigPageType GetViewType(ViewEx view) {
         // 'is' is false for null, so a null view falls through to ConfigPages; this makes
         // IsViewType false for every page on first display.
         if (view is Processors) {
            return HardwareConfigPageType.Processors;
         }

         if (view is Memory) {
            return HardwareConfigPageType.Memory;
         }

         if (view is NetworkAdapter) {
            return HardwareConfigPageType.NetworkAdapters;
         }

         if (view is EthernetVSwitches.EthernetVSwitches) {
            return HardwareConfigPageType.Networking;
         }

         return HardwareConfigPageType.ConfigPages;
      }

      /// <summary>
      /// Inverse of GetViewType; ConfigPages has no view and returns null.
      /// </summary>
      private ViewEx GetView(HardwareConfigPageType type) {
         switch (type) {
            case HardwareConfigPageType.Processors:
               return mProcessorView;
            case HardwareConfigPageType.Memory:
               return mMemoryView;
            case HardwareConfigPageType.Networking:
               return mVswithesView;
            case HardwareConfigPageType.NetworkAdapters:
               return mNetworkAdapterView;

            case HardwareConfigPageType.ConfigPages:
               return null;
            default:
               return null;
         }
      }

      /// <summary>
      /// Check if the current view is the given type of view
      /// </summary>
      private bool IsViewType(ViewEx view, HardwareConfigPageType type) {
         if (GetViewType( view ) == type)
            return true;

         return false;
      }

      private void InitializeComponent() {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( HostConfig ) );
         this.mHardwareSlidePanel = new pellaZa.Common.Controls.SlidePanel();

         this.SuspendLayout();

         // mHardwareSlidePanel
         this.mHardwareSlidePanel.BackColor = System.Drawing.Color.White;
         this.mHardwareSlidePanel.HeaderLink = null;
         this.mHardwareSlidePanel.HeaderText = "Hardware";
         resources.ApplyResources( this.mHardwareSlidePanel, "mHardwareSlidePanel" );
         this.mHardwareSlidePanel.Name = "mHardwareSlidePanel";
         this.mHardwareSlidePanel.SlideDownOnCollapse = false;

         // HostConfig
         resources.ApplyResources( this, "$this" );
         this.BackColor = System.Drawing.Color.White;
         this.Controls.Add( this.mHardwareSlidePanel );
         this.Name = "HostConfig";

         this.ResumeLayout( false );
      }

      /// <summary>
      /// Created in InitializeComponent; holds the page labels.
      /// </summary>
      private Common.Controls.SlidePanel mHardwareSlidePanel;
   }
}
