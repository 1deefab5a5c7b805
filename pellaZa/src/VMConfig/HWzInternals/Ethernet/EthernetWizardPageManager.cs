/*
 * Supplies the single Ethernet page as both the page list and the page thread; the thread never
 * changes, so PageThreadChanged is never fired here.
 */
using System.Collections;

using VpxClientCommon.WizardFramework;

namespace pellaZa.VMConfig.HWzInternals.Ethernet {
   internal class EthernetWizardPageManager : HWzPageManager {
      public EthernetWizardPageManager(TocWizard myBoss) : base(myBoss) {
         this.page1 = new EthernetConnectionPage(myBoss);
      }
      public override IEnumerable GetPages() {
         return new ArrayList() { this.page1 };
      }

      public override IEnumerable GetPageThread() {
         return GetPages();
      }

      private TocWzPage page1 = null;
   }
}
