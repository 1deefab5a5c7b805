/*
 * Base control for the pages of a configuration editor, holding the page title, a help ID and the
 * owning editor. Activate stores the list view and row that show the page, and Deactivate clears
 * them, resets mIsActivated and reports success. Subclasses are expected to override GetSummary.
 */
using System.Windows.Forms;
using EvteTo.CustomControls;
using Vmomi.Core;
using VpxClientCommon;
using System.ComponentModel;

namespace pellaZa.VMConfig {
   public class GenericPage : System.Windows.Forms.UserControl {
      protected string mHelpID;
      protected string mName;
      protected ConfigEditor mCE;
      protected bool mIsActivated;
      protected EvteTo.CustomControls.ListViewEx mList;
      protected System.Windows.Forms.ListViewItem mListItem;
      private System.ComponentModel.Container components;

      public string Title {
         get {
            return this.mName;
         }
      }

      /// <summary>
      /// The base version asserts in debug builds and returns an empty string.
      /// </summary>
      public virtual string GetSummary() {
         VpxDebug.Assert(false, this.GetType().Name + " did not override GetSummary for '" + this.mName + "'");
         return "";
      }

      /// <summary>
      /// This constructor leaves mCE unset, which GetHelpID reads whenever mHelpID is empty.
      /// </summary>
      public GenericPage() {
         this.mHelpID = string.Empty;
         this.mName = string.Empty;
         this.InitializeComponent();
      }

      public GenericPage(ConfigEditor ce) {
         this.mHelpID = string.Empty;
         this.mName = string.Empty;
         this.InitializeComponent();
         this.mCE = ce;
      }

      /// <summary>
      /// Does not set mIsActivated.
      /// </summary>
      public virtual void Activate(EvteTo.CustomControls.ListViewEx list, System.Windows.Forms.ListViewItem item) {
         this.mList = list;
         this.mListItem = item;
      }

      public virtual bool Deactivate() {
         this.mListItem = null;
         this.mList = null;
         this.mIsActivated = false;
         return true;
      }

      protected override void Dispose(bool disposing) {
         if (disposing && this.components != null) {
            this.components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// A null or empty page help ID falls back to the editor's help ID.
      /// </summary>
      public virtual string GetHelpID() {
         if (this.mHelpID == null || this.mHelpID.Length == 0) {
            return this.mCE.GetHelpID();
         }
         return this.mHelpID;
      }

      private void InitializeComponent() {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericPage));
         this.SuspendLayout();
         resources.ApplyResources(this, "$this");
         this.Name = "GenericPage";
         this.ResumeLayout(false);
      }
   }
}
