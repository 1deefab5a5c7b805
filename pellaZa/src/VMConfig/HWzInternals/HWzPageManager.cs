/*
 * Base for device page managers: it keeps the wizard and the attached device builder and exposes
 * the PageThreadChanged event. AttachDeviceBuilder stores the builder, lets a subclass hook the
 * builder's events, then hands the builder to every HWzBasePage returned by GetPages. Subclasses
 * call FirePageThreadChanged when the thread returned by GetPageThread changes.
 */
using System;
using System.Collections;

using VpxClientCommon.WizardFramework;

namespace pellaZa.VMConfig.HWzInternals {
   internal abstract class HWzPageManager {
      public abstract IEnumerable GetPages();

      public abstract IEnumerable GetPageThread();   

      public event EventHandler PageThreadChanged;

      /// <summary>
      /// Copying the delegate to a local first keeps an unsubscribe between the null check and the
      /// call from causing a null call; the event arguments sent are null.
      /// </summary>
      protected void FirePageThreadChanged() {
         EventHandler e = PageThreadChanged;
         if (null != e) {
            e(this, null);
         }
      }

      private VirtualDeviceBuilder mBuilder = null;
      /// <summary>
      /// A null builder is still stored and still passed to the pages, but no handlers are hooked
      /// for it.
      /// </summary>
      public void AttachDeviceBuilder(VirtualDeviceBuilder builder) {
         mBuilder = builder;
         if (null != builder) {
            HookEventHandlers(builder);
         }

         foreach (object page in GetPages()) {
            if (page is HWzBasePage) {
               HWzBasePage p = page as HWzBasePage;
               p.AttachDeviceBuilder(builder);
            }
         }
      }

      private TocWizard mWizard = null;
      public TocWizard PageWizard {
         get { return mWizard; }
      }

      protected HWzPageManager(TocWizard myboss) {
         mWizard = myboss;
      }

      protected VirtualDeviceBuilder GetDeviceBuilder() {
         return mBuilder;
      }

      protected VirtualDeviceBuilder _GetBuilder_() {
         return mBuilder;
      }

      protected virtual void HookEventHandlers(VirtualDeviceBuilder data) {
      }

      protected virtual void UnhookEventHandlers(VirtualDeviceBuilder data) {
      }
   }
}
