/*
 * Builds the CD-ROM wizard pages once and sorts them into three page threads, one per backing
 * choice (host disk drive, ISO image, none), plus a complete list holding every page.
 * GetPageThread picks a thread from the attached VirtualCdRomBuilder's current BackingOption and
 * returns a shallow copy, so callers can change the returned list without touching the stored
 * threads. When the builder raises BackingOptionChanged, the manager fires PageThreadChanged so
 * listeners can ask for the new thread. The constructor must create all four pages before
 * BuildPageThreads runs, because every thread holds references to these same page instances.
 */
using System;
using System.Collections;
using VpxClientCommon.WizardFramework;
using pellaZa.VMConfig.HWzInternals;

namespace pellaZa.VMConfig.HWzInternals.CdRom {
   internal class CdRomWizadPageManager : HWzPageManager {
      public CdRomWizadPageManager(TocWizard myboss) : base(myboss) {
         mConnectionPage = new CdRomConnectionPage(myboss);
         mDevicePage = new CdRomDevicePage(myboss);
         mIsoImagePage = new CdRomIsoImagePage(myboss);
         mAdvacnesPage = new CdRomAdvancedPage(myboss);

         // Must follow the four page assignments above; run earlier, each thread would only ever
         // collect null entries.
         BuildPageThreads(); // Build page threads according to CDROM options
      }

      /// <summary>
      /// Each thread keeps insertion order, so the connection page always comes first and the
      /// advanced page last; only the middle page differs between the disk and ISO threads.
      /// </summary>
      private void BuildPageThreads() {
         // Disk drive thread
         AddUniquePage(mPageThreadDisk, mConnectionPage);
         AddUniquePage(mPageThreadDisk, mDevicePage);
         AddUniquePage(mPageThreadDisk, mAdvacnesPage);

         // Iso image thread
         AddUniquePage(mPageThreadIso, mConnectionPage);
         AddUniquePage(mPageThreadIso, mIsoImagePage);
         AddUniquePage(mPageThreadIso, mAdvacnesPage);

         // None thread
         AddUniquePage(mPageThreadNone, mConnectionPage);
         AddUniquePage(mPageThreadNone, mAdvacnesPage);

         // Complete list of pages
         AddUniquePage(mPageThreadAll, mConnectionPage);
         AddUniquePage(mPageThreadAll, mDevicePage);
         AddUniquePage(mPageThreadAll, mIsoImagePage);
         AddUniquePage(mPageThreadAll, mAdvacnesPage);

         // The complete list holds each of the four pages exactly once, so each page gets the
         // wizard attached a single time.
         foreach (HWzBasePage p in mPageThreadAll) {
            p.AttachPageWizard(PageWizard);
         }

      }

      /// <summary>
      /// Only a VirtualCdRomBuilder exposes BackingOptionChanged; a builder of any other type (or
      /// null) is ignored, and the thread then stays on the connection-page-only fallback.
      /// </summary>
      protected override void HookEventHandlers(VirtualDeviceBuilder data) {
         VirtualCdRomBuilder builder = data as VirtualCdRomBuilder;
         if (null != builder) {
            builder.BackingOptionChanged += new EventHandler(OnBackingOptionChanged);
         }
      }

      protected override void UnhookEventHandlers(VirtualDeviceBuilder data) {
      }

      /// <summary>
      /// ArrayList.Contains compares with Equals, so adding the same page twice leaves a single
      /// entry.
      /// </summary>
      private void AddUniquePage(ArrayList array, TocWzPage page) {
         if (!array.Contains(page)) {
            array.Add(page);
         }
      }

      /// <summary>
      /// Shallow copy: the page objects are shared, the list is not.
      /// </summary>
      public override IEnumerable GetPages() {
         return mPageThreadAll.Clone() as ArrayList;
      }

      private VirtualCdRomBuilder GetBuilder() {
         return (VirtualCdRomBuilder)GetDeviceBuilder();
      }

      /// <summary>
      /// Example: with BackingOption FileImage the result is connection, ISO image, advanced; with
      /// DiskDrive it is connection, device, advanced. A null builder, or an option outside the
      /// three enum values, falls through to a list holding only the connection page.
      /// </summary>
      public override IEnumerable GetPageThread() {
         ArrayList array = new ArrayList();

         VirtualCdRomBuilder builder = GetBuilder();

         if (null != builder && builder.BackingOption == VirtualCdRomBuilder.BackingOptions.DiskDrive) {
            array = mPageThreadDisk.Clone() as ArrayList;

         } else if (null != builder && builder.BackingOption == VirtualCdRomBuilder.BackingOptions.FileImage) {
            array = mPageThreadIso.Clone() as ArrayList;

         } else if (null != builder && builder.BackingOption == VirtualCdRomBuilder.BackingOptions.None) {
            array = mPageThreadNone.Clone() as ArrayList;

         } else {
            array.Add(mConnectionPage);
         }

         return array;
      }

      private ArrayList mPageThreadIso = new ArrayList();
      private ArrayList mPageThreadDisk = new ArrayList();
      private ArrayList mPageThreadNone = new ArrayList();
      private ArrayList mPageThreadAll = new ArrayList();

      private CdRomConnectionPage mConnectionPage = null;
      private CdRomDevicePage mDevicePage = null;
      private CdRomIsoImagePage mIsoImagePage = null;
      private CdRomAdvancedPage mAdvacnesPage = null;

      /// <summary>
      /// Any change of backing option may swap the middle page, so the wizard is told to requery
      /// GetPageThread.
      /// </summary>
      private void OnBackingOptionChanged(object source, EventArgs args) {
         FirePageThreadChanged();
      }
   }
}
