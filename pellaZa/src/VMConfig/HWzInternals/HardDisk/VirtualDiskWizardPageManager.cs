/*
 * Chooses the wizard pages for adding a virtual disk. It keeps three page threads, one each for
 * creating, reusing and raw-device disks, and all three share the same first and last page
 * objects. GetPageThread returns a copy of the thread that matches the disk builder's
 * CreateDiskOption. When that builder raises BackingOptionChanged, the manager fires a page-thread
 * change so the wizard asks for the thread again.
 */
using System;
using System.Collections;

using VpxClientCommon.WizardFramework;

namespace pellaZa.VMConfig.HWzInternals.HardDisk
{
	/// <summary>
	/// Summary description for VirtualDiskWizardPageManager.
	/// </summary>
	internal class VirtualDiskWizardPageManager : HWzPageManager
	{
		/// <summary>
		/// Field initializers run before this body, so mPageA1 and mPageA3 already exist even
		/// though they are declared further down.
		/// </summary>
		public VirtualDiskWizardPageManager ( TocWizard myBoss ) : base ( myBoss )
		{
			// the first and last pages are shared by all threads
			mPageC1 = mPageB1 = mPageA1;
			mPageC3 = mPageB3 = mPageA3;

			// The threads must be built after the shared assignments above; otherwise the B and C
			// threads would hold null first and last entries.
			BuildCreateDiskThread();
			BuildExistinDiskThread();
			BuildRawDiskTread();

			BuildAllPages();
			// Each entry is cast to HWzBasePage, so every page type listed here must derive from
			// it.
			foreach ( HWzBasePage page in mPages )
				page.AttachPageWizard ( myBoss );
		}

		private void BuildCreateDiskThread()
		{
			mPageThreadCreateDisk.Clear ();
			this.mPageThreadCreateDisk.Add ( mPageA1 );
			this.mPageThreadCreateDisk.Add ( mPageA2 );
			this.mPageThreadCreateDisk.Add ( mPageA3 );
		}

		// the following are special pages only shared within this group 
		private TocWzPage mPageB1;
		private TocWzPage mPageB2 = new HDSelectExistingDiskPage();
		private TocWzPage mPageB3;

		private void BuildExistinDiskThread()
		{
			mPageThreadExistingDisk.Clear ();
			mPageThreadExistingDisk.Add ( mPageB1 );
			mPageThreadExistingDisk.Add ( mPageB2 );
			mPageThreadExistingDisk.Add ( mPageB3 );
		}
		
		private TocWzPage mPageC1;
		private TocWzPage mPageC2 = new HDSelectRawDiskPage();
		private TocWzPage mPageC3;

		private void BuildRawDiskTread()
		{
			mPageThreadRawDisk.Clear ();
			mPageThreadRawDisk.Add ( mPageC1 );
			mPageThreadRawDisk.Add ( mPageC2 );
			mPageThreadRawDisk.Add ( mPageC3 );
		}

		/// <summary>
		/// The purpose of this thing is to be able to iterate thru
		/// all the wizard pages in a generic fashion
		/// </summary>
		private void BuildAllPages()
		{
			// Contains matches the shared first and last pages, so they are added only once. The
			// result is five pages: A1, A2, A3, B2, C2.
			foreach ( TocWzPage page in mPageThreadCreateDisk ) 
				if ( !mPages.Contains ( page ) )
					mPages.Add ( page );

			foreach ( TocWzPage page in mPageThreadExistingDisk ) 
				if ( !mPages.Contains ( page ) )
					mPages.Add ( page );

			foreach ( TocWzPage page in mPageThreadRawDisk ) 
				if ( !mPages.Contains ( page ) )
					mPages.Add ( page );				
		}

		/// <summary>
		/// Retrieve the Device Builder.
		/// </summary>
		private VirtualDiskBuilder GetDeviceBuilder ()
		{
			return (VirtualDiskBuilder ) base.GetDeviceBuilder ();
		}

		/// <summary>
		/// Check if we need to add an additional option page
		/// </summary>
		/// <param name="source"></param>
		protected override void HookEventHandlers(
			VirtualDeviceBuilder source )
		{
			// Only a VirtualDiskBuilder is subscribed; any other builder passed in is ignored.
			if ( source as VirtualDiskBuilder != null ) 
			{
				(source as VirtualDiskBuilder ).BackingOptionChanged += 
					new EventHandler( this.OnBackingOptionChanged );
			}
		}

		private void OnBackingOptionChanged( object sender, EventArgs e )
		{ 
			this.FirePageThreadChanged ();
		}
	    /// <summary>
	    /// Also serve as the first and last pages of the other two threads.
	    /// </summary>
	    private TocWzPage mPageA1 = new HDSelectDiskTypePage();
		private TocWzPage mPageA2 = new HDDiskCapacityPage();
		private TocWzPage mPageA3 = new HDAdvancedOptionsPage();


		private ArrayList mPageThreadCreateDisk= new ArrayList();
		private ArrayList mPageThreadExistingDisk= new ArrayList();
		private ArrayList mPageThreadRawDisk= new ArrayList();

		private ArrayList mPages = new ArrayList();

		#region Overrides
		/// <summary>
		/// Returns a clone, so callers cannot change the stored threads. An unmatched option
		/// returns null.
		/// </summary>
		public override System.Collections.IEnumerable GetPageThread()
		{
			ArrayList result = null;
			switch ( GetDeviceBuilder().CreateDiskOption )
			{
				case VirtualDiskBuilder.CreateDiskOptions.CreateDisk:
                    result = (ArrayList)this.mPageThreadCreateDisk.Clone();
					break;
				case VirtualDiskBuilder.CreateDiskOptions.ReuseDisk:
					result = (ArrayList)this.mPageThreadExistingDisk.Clone();
					break;
				case VirtualDiskBuilder.CreateDiskOptions.RawDevice:
					result = (ArrayList)this.mPageThreadRawDisk.Clone();
					break;
				default:
					break;
			}

			return result;
		}

		/// <summary>
		/// Returns the live list, not a copy.
		/// </summary>
		public override IEnumerable GetPages()
		{
			return mPages;
		}
		#endregion
	}
}
