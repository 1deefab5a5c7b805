/*
 * Runs the add-hardware wizard: a type page lists the registered device page groups, and choosing
 * one threads that group's pages between the type page and the summary page. Groups have to be
 * added with AddPageGroup before AddPages runs, because AddPages works once and copies their pages
 * at that point. The chosen group's page manager can change its page thread later, and the wizard
 * re-threads when it does. On finish, the chosen group's builder makes the device spec that Result
 * returns.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using VpxClientCommon.WizardFramework;
using Vmomi.Vm.Device;
using pellaZa.VMConfig.HWzInternals;
using pellaZa.Common;
using pellaZa;

namespace pellaZa.VMConfig
   {
	/// <summary>
	/// HWz is the wizard used to add a new device to
	/// a virtual machine.
	/// </summary>
	internal class HWz : TocWizard
   {
      #region Member variables.
      /// <summary>
      /// Fixed first and last pages; every group's page thread is placed between them.
      /// </summary>
      private HWzTypePage mPageHardwareType;

      private HWzInternals.HWzSummaryPage mPageSummary;
      private IContainer components;
      private System.Windows.Forms.ImageList mImageListDevices;
      #endregion
      /// <summary>
      /// Page manager and builder of the group chosen on the type page; both change when the
      /// selection changes.
      /// </summary>
      private HWzPageManager mPageManager = null;

      private IVirtualDeviceBuilder mDeviceBuilder = null;
      /// <summary>
      /// Null until DoFinish runs with a builder chosen.
      /// </summary>
      private VirtualDeviceSpec  mResult = null;

        public VirtualDeviceSpec Result
        {
            get { return this.mResult; }
        }

      private bool mPagesAdded;
      private ConfigEditor mOwner;

      
       public ConfigEditor owner
      {
         get { return this.mOwner; }
         set { this.mOwner = value; }
      }

      private ArrayList mPageGroups = new ArrayList();

      public HWz(): base()
      {
         // Width of the table of contents, set before the designer code runs.
         mTocWidth = 170;
         InitializeComponent();
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.WzHelpButton.Visible = false;
      }

	  public void AddPageGroup( DevicePageGroup group )
				{
         mPageGroups.Add( group );
				}

      public override void AddPages()
      {
         // Guards against a second run, which would add the same pages twice.
         if ( mPagesAdded )
         {
				return;
			}

         // Create pages unconditionally.
         mPageHardwareType = new HWzTypePage(this);
			
			mPageSummary = new HWzInternals.HWzSummaryPage(this);

         // Add pages required in all cases, in a sensible initial order.
         mPages.AddPage(mPageHardwareType);
			mPages.AddPage(mPageSummary);

			mPagesAdded = true;

         mPageHardwareType.HardwareTypeSelectionChanged += new EventHandler(OnHardwareTypeSelectionChanged);


			// Add the page groups. Each page group is added to the list
			// view.
         foreach (DevicePageGroup group in this.mPageGroups)
         {
            // Add a page group's pages to the TocWizard.
            foreach (TocWzPage page in group.GetPages())
            {
               mPages.AddPage(page);
            }

            // Each group becomes one list entry, with the group itself as the entry's data and the
            // sender of the selection event.
            mPageHardwareType.AddListViewItem(group.DisplayName, group, group.Bitmap);
         }

			// Thread the pages.
			mPages.Initialize();
         // Until a type is chosen, the thread goes straight from the type page to the summary.
         mPages.Rethread(mPageHardwareType, mPageSummary);
			mPages.RethreadEndAt(mPageSummary);
			mPages.RepopulateToc(this.tocTOC);
		}
		
		private void OnHardwareTypeSelectionChanged(object sender, EventArgs e)
		{
         
         DevicePageGroup group = sender as DevicePageGroup;
         
         // A sender that is not a group, or a group refusing activation, leaves the current
         // selection and thread unchanged.
         bool ok = group != null && group.OnBeforeActivate(); // transition effect.
         if (!ok) // error--abort
         {
            return;
         }


         if ( group != null )
			{
            HWzPageManager pageManager = group.PageManager;
            mDeviceBuilder = group.DeviceBuilder;
           

            // Re-threading only happens when the selection brings a different page manager;
            // picking the same group again keeps the current thread.
            if ( pageManager != null && !ReferenceEquals( pageManager, mPageManager ) )
				{
               if ( mPageManager != null )
					{
						// The old manager's handler is removed so its later thread changes no
						// longer re-thread this wizard.
						mPageManager.PageThreadChanged -= new System.EventHandler( OnPageThreadChanged );
					}

					mPageManager = pageManager;
					
					UpdatePageThread();

					// Next becomes usable once a group's page thread is in place.
					NextEnabled = true;

					mPageManager.PageThreadChanged += new System.EventHandler( OnPageThreadChanged );
				}

			}
		}
		
		private void OnPageThreadChanged( object sender, EventArgs args )
		{
			UpdatePageThread();
		}

		private void UpdatePageThread()
		{
			if ( mPageManager != null )
			{
				// Remember that the pages must be threaded at this point.
				TocWzPage p = mPageHardwareType;
                // Pages are marked incomplete so they must be visited again after re-threading.
                p.Complete = false;

				foreach ( TocWzPage q in mPageManager.GetPageThread() )
				{
					q.Complete = false;
					// Links each page to the next one in the manager's thread, starting from the
					// type page.
					mPages.Rethread( p, q );
					p = q;
				}

				// The last page of the thread leads to the summary, which ends the wizard.
				mPages.Rethread( p, mPageSummary );
				mPages.RethreadEndAt( mPageSummary );
				mPages.RepopulateToc(this.tocTOC);
			}
		}

      public override void DoFinish()
      {          
         
         if ( mDeviceBuilder != null )
         {
            // With no group chosen, no spec is built and Result stays null.
            mResult = mDeviceBuilder.BuildDeviceSpec();
         }
            
         base.DoFinish();
      }

      protected override void CallHelp()
      {
         // Help goes to the context of the page shown at the time.
         string helpTarget = mPages.CurrentPage.GetPageHelpContext();
         XhmHelp.NavigateToTarget(helpTarget);
      }

      #region Windows Forms Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HWz));
            this.mImageListDevices = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picWatermark)).BeginInit();
            this.pnlHeading.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tocTOC
            // 
            this.tocTOC.LineColor = System.Drawing.Color.Black;
            // 
            // mImageListDevices
            // 
            this.mImageListDevices.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mImageListDevices.ImageStream")));
            this.mImageListDevices.TransparentColor = System.Drawing.Color.Transparent;
            this.mImageListDevices.Images.SetKeyName(0, "cdrom.png");
            this.mImageListDevices.Images.SetKeyName(1, "nic.png");
            this.mImageListDevices.Images.SetKeyName(2, "disk.png");
            this.mImageListDevices.Images.SetKeyName(3, "scsi.png");
            // 
            // HWz
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "HWz";
            ((System.ComponentModel.ISupportInitialize)(this.picWatermark)).EndInit();
            this.pnlHeading.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

      }
      #endregion
   }

}
