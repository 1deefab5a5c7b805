/*
 * Wraps a wizard page manager and a device builder for one kind of device, and adds a display
 * name, an option type and an image. Page queries return an empty list until a manager is
 * attached. GetFirstPage takes the first entry of the manager's page thread. OnBeforeActivate lets
 * the builder block activation, and Rethread links the thread's pages in order between two outside
 * pages in a PageList.
 */
using System;
using System.Collections;

using VpxClientCommon.WizardFramework;

using System.Drawing;
using pellaZa.VMConfig.HWzInternals.HardDisk;

namespace pellaZa.VMConfig.HWzInternals
{
	internal class DevicePageGroup : IDevicePageGroupInit, IDevicePageGroup
	{
        public DevicePageGroup()
        {
        }
        /// <summary>
        /// Only the first non-null manager is kept; null arguments and any later call are ignored,
        /// so the manager cannot be replaced once set.
        /// </summary>
        public void AttachPageManager(HWzPageManager manager)
        {
            if (mPageManager == null && manager != null)
            {
                mPageManager = manager;
            }
        }
        public HWzPageManager PageManager
        {
            get {return mPageManager;}
        }
        /// <summary>
        /// Returns the manager's pages, or a new empty ArrayList when no manager is attached, so
        /// callers can enumerate the result without a null check.
        /// </summary>
        public IEnumerable GetPages()
        {
            if (mPageManager != null)
            {
                return mPageManager.GetPages();
            }
            else
            {
                return new ArrayList();
            }
        }
        public IEnumerable GetPageThread()
        {
             if (mPageManager != null)
             {
                return mPageManager.GetPageThread();   
             }
             else
             {
                 return new ArrayList();
             }
        }
        /// <summary>
        /// Resets a fresh enumerator over the page thread and takes its first element. Returns null
        /// when no manager is attached, when the thread is null or empty, or when the first element
        /// is not a TocWzPage.
        /// </summary>
        public TocWzPage GetFirstPage()
        {
            TocWzPage first = null;
            if (mPageManager != null)
            {
                IEnumerable thread = mPageManager.GetPageThread();
                if (thread != null)
                {
                    IEnumerator threadEnder = thread.GetEnumerator();
                    if (threadEnder != null)
                    {
                        threadEnder.Reset();
                        if (threadEnder.MoveNext())
                        {
                            first = threadEnder.Current as TocWzPage;
                        }
                    }
                }
            }
            return first;
        }
        /// <summary>
        /// A null builder is ignored, but a later non-null builder replaces the earlier one, unlike
        /// AttachPageManager.
        /// </summary>
        public void AttachDeviceBuilder(VirtualDeviceBuilder builder)
        {
            if (builder != null)
            {
               mDeviceBuilder = builder;
            }
        }
        public VirtualDeviceBuilder DeviceBuilder
        {
            get {return mDeviceBuilder;}
        }
        public string DisplayName
        {
            get {return mDisplayName;}
            set {mDisplayName = value;}
        }
        private string mDisplayName = string.Empty;
        public Type DeviceOptionType
        {
            get {return mDeviceOptionType;}
            set {mDeviceOptionType = value;}
        }
        public Image Bitmap
        {
            get {return mBitmap;}
            set {mBitmap = value;}
        }
        /// <summary>
        /// Activation is allowed when no builder is attached; otherwise the builder's
        /// CanBuildDevice decides.
        /// </summary>
        public virtual bool OnBeforeActivate()
        {
            if (DeviceBuilder != null)
            {
                bool buildable = DeviceBuilder.CanBuildDevice();
                return buildable;
            }
            return true;
        }
        /// <summary>
        /// Rethreads the toc page entries to allow for disabled entries.- Used by the PageManager.
        /// </summary>
        /// <param name="pageList">A pagelist.</param>
        /// <param name="pageAfter">The page before the thread.</param>
        /// <param name="pageBefore">The page after the thread.</param>
        public void Rethread(PageList pageList, TocWzPage pageAfter, TocWzPage pageBefore)
        {
            // Needs an attached page manager. For a thread [A, B] the calls are (pageAfter, A),
            // (A, B) and then (B, pageBefore); an empty thread links pageAfter directly to
            // pageBefore.
            IEnumerable pageThead = PageManager.GetPageThread();
            TocWzPage prevPage = pageAfter;
            foreach (TocWzPage thisPage in pageThead)
            {
                pageList.Rethread(prevPage, thisPage);
                prevPage = thisPage;
            }
            pageList.Rethread(prevPage, pageBefore);
        }
 

        private HWzPageManager mPageManager;
        private VirtualDeviceBuilder mDeviceBuilder;
        private Type mDeviceOptionType;
        private Image mBitmap;

	}
}
