/*
 * Assembles one DevicePageGroup for a device option: it creates the matching device builder and
 * page manager, links the builder to the manager and to the group, and fills in the display name
 * and icon looked up from the option's type. A null from either factory makes the whole result
 * null.
 */
using VpxClientCommon.WizardFramework;

using Vmomi.Vm.Device;
namespace pellaZa.VMConfig.HWzInternals {
   internal class DevicePageGroupBuilder {
      public static DevicePageGroup CreatePageGroup(VirtualDeviceOption option, TocWizard wizard) {
         VirtualDeviceBuilder builder = VirtualDeviceBuilders.CreateBuilder(option);
         if (null == builder) {
            return null;
         }

         HWzPageManager manager = HWzPageManagerFactory.CreatePageManager(wizard, option);
         if (null == manager) {
            return null;
         }

         // Besides storing the builder, this hooks the manager's builder events and hands the
         // builder to every HWzBasePage the manager lists.
         manager.AttachDeviceBuilder(builder);

         DevicePageGroup group = new DevicePageGroup();

         group.AttachDeviceBuilder(builder);
         group.AttachPageManager(manager);

         group.DeviceOptionType = option.GetType();
         group.DisplayName = VirtualDevicePresentation.LookupDisplayName(option.GetType());
         group.Bitmap = VirtualDevicePresentation.GetDeviceIcon(option.GetType());

         return group;
      }
   }
}
