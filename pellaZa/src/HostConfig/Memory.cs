/*
 * Shows the selected host's total memory in one summary row and keeps it current while the view is
 * visible. The view subscribes to the host's Summary property when shown and unsubscribes when
 * hidden; assigning a new node moves that subscription. Each update is filtered to modify changes
 * of this node's Summary and applied on the control's thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.CustomControls;
using pellaZa.Common.Controls;
using torveTia;
using static VmomiSupport.MetaTypes.Dorsalix.HostSystem;

namespace pellaZa.HostConfig {
   /// <summary>
   ///  Provide the host's memory infomation.
   ///  </summary>
   internal class Memory : ViewEx {
      /// <summary>
      /// Constructor
      /// </summary>
      public Memory() {
         InitializeComponent();
      }

      private HostSystemNode mSelectedHostNode;

      /// <summary>
      ///  Set the current node to show the host's memory config
      ///  </summary>
      public HostSystemNode SelectedHostNode {
         get {
            return mSelectedHostNode;
         }
         set {
            // Null nodes, nodes without a ManagedObject, and the same node again are ignored, so
            // the row keeps its previous value.
            if (mSelectedHostNode == value || value == null || value.ManagedObject == null) {
               return;
            }

            // clear the old object subscriptions
            if (mSelectedHostNode != null && this.Visible) {
               mSelectedHostNode.UnsubscribePropertyListener( PropertyPath.Summary, new XhmUpdatesHandler( OnHostSummaryChanged ) );
            }

            mSelectedHostNode = value;
            if (this.Visible) {
               // fetch host attributes
               mSelectedHostNode.SubscribePropertyListener( PropertyPath.Summary, new XhmUpdatesHandler( OnHostSummaryChanged ) );

               // Without Hardware the row is cleared instead of formatted.
               if (mSelectedHostNode.Hardware != null) {
                  mRowTotalMemory.RowValue = pellaZa.Common.Format.Storage( mSelectedHostNode.Hardware.MemorySize, 2, "", "m", "B", 1024 );
               } else {
                  mRowTotalMemory.RowValue = string.Empty;
               }
            }
         }
      }

      /// <summary>
      ///  Fires when the current host's summary changed.
      ///  Refresh the hardware config
      ///  </summary>
      private void OnHostSummaryChanged(XhmObjectUpdateArray updates) {
         foreach (XhmObjectUpdate changes in updates) {
            // Only modify updates for the current node are used; other nodes and kinds are
            // skipped.
            if (changes.Node == mSelectedHostNode && changes.Kind_ == Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.modify) {
               foreach (Vmomi.Core.PropertyCollector.Change change in changes.ChangeSet) {
                  if (change.Name == PropertyPath.Summary) {
                     // 'as' gives null for a value of any other type, which clears the row below.
                     Vmomi.Host.Summary newSummary = change.Val as Vmomi.Host.Summary;
                     // BeginInvoke queues the row change onto the thread that owns the control,
                     // whichever thread delivers the update.
                     this.BeginInvoke( new MethodInvoker( () => {
                        if (newSummary != null && newSummary.Hardware != null) {
                           mRowTotalMemory.RowValue = pellaZa.Common.Format.Storage( newSummary.Hardware.MemorySize, 2, "", "m", "B", 1024 );
                        } else {
                           mRowTotalMemory.RowValue = string.Empty;
                        }
                     } ) );
                  }
               }
            }
         }
      }

      protected override void OnVisibleChanged(EventArgs e) {
         // Shown: subscribe and refill the row from the node's current Hardware; hidden:
         // unsubscribe, so no updates arrive while off screen.
         if (this.Visible && mSelectedHostNode != null) {
            mSelectedHostNode.SubscribePropertyListener( PropertyPath.Summary,
                       new XhmUpdatesHandler( OnHostSummaryChanged ) );

            if (mSelectedHostNode.Hardware != null) {
               mRowTotalMemory.RowValue = pellaZa.Common.Format.Storage( mSelectedHostNode.Hardware.MemorySize, 2, "", "m", "B", 1024 );
            } else {
               mRowTotalMemory.RowValue = string.Empty;
            }

         } else if (!this.Visible && mSelectedHostNode != null) {
            mSelectedHostNode.UnsubscribePropertyListener( PropertyPath.Summary, new XhmUpdatesHandler( OnHostSummaryChanged ) );
         }

         base.OnVisibleChanged( e );
      }

      #region InitializeComponent
      private void InitializeComponent() {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( Memory ) );
         this.mRowTotalMemory = new pellaZa.HostConfig.ConfigSummaryRow();
         this.mPhysicalHeaderLabel = new pellaZa.Common.Controls.HeaderLabel();
         this.mMemoryHeaderLabel = new pellaZa.Common.Controls.HeaderLabel();

         this.SuspendLayout();

         // mRowTotalMemory
         resources.ApplyResources( this.mRowTotalMemory, "mRowTotalMemory" );
         this.mRowTotalMemory.Name = "mRowTotalMemory";
         this.mRowTotalMemory.NameLeft = 16;
         this.mRowTotalMemory.NameWidth = 250;
         this.mRowTotalMemory.RowValue = "--";

         // mPhysicalHeaderLabel
         resources.ApplyResources( this.mPhysicalHeaderLabel, "mPhysicalHeaderLabel" );
         this.mPhysicalHeaderLabel.BorderStyle_ = pellaZa.Common.Controls.HeaderLabel.Style.DottedLine;
         this.mPhysicalHeaderLabel.CaptionTextAlign = pellaZa.Common.Controls.HeaderLabel.TextAlign.Left;
         this.mPhysicalHeaderLabel.Closed = false;

         this.mPhysicalHeaderLabel.Name = "mPhysicalHeaderLabel";

         // mMemoryHeaderLabel
         resources.ApplyResources( this.mMemoryHeaderLabel, "mMemoryHeaderLabel" );
         this.mMemoryHeaderLabel.BorderStyle_ = pellaZa.Common.Controls.HeaderLabel.Style.Line;
         this.mMemoryHeaderLabel.CaptionTextAlign = pellaZa.Common.Controls.HeaderLabel.TextAlign.Left;
         this.mMemoryHeaderLabel.Closed = false;

         this.mMemoryHeaderLabel.Name = "mMemoryHeaderLabel";


         this.BackColor = Color.White;

         this.Controls.Add( this.mRowTotalMemory );
         this.Controls.Add( this.mPhysicalHeaderLabel );
         this.Controls.Add( this.mMemoryHeaderLabel );

         resources.ApplyResources( this, "$this" );
         this.Name = "Memory";

         this.ResumeLayout( false );
         this.PerformLayout();
      }
      #endregion

      /// <summary>
      /// Starts as "--" until a node is shown.
      /// </summary>
      private pellaZa.HostConfig.ConfigSummaryRow mRowTotalMemory;
      private pellaZa.Common.Controls.HeaderLabel mPhysicalHeaderLabel;
      private pellaZa.Common.Controls.HeaderLabel mMemoryHeaderLabel;

   }
}
