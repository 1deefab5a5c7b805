/*
 * Writes two summary rows for an Ethernet adapter: its type, and either its selected network or a
 * disconnected label. Nothing is written when CheckValid fails.
 */
using Vmomi.Vm.Device;

namespace pellaZa.VMConfig.HWzInternals.Ethernet {
   internal class EthernetSummaryBuilder : DeviceSummaryBuilder {
      public override void BuildDeviceSummary() {
         if (!this.CheckValid()) {
            return;
         }

         VirtualEthernetBuilder ethernetBuilder = DeviceBuilder as VirtualEthernetBuilder;

         string adapterType = string.Empty;

         // An adapter type other than Emulated or Synthetic is written with empty text.
         if (ethernetBuilder.AdapterType == VirtualEthernetBuilder.AdapterTypeEnum.Emulated) {
            adapterType = PluginResource.HWz_EthernetConnectionPage_TypeEmulated;

         } else if (ethernetBuilder.AdapterType == VirtualEthernetBuilder.AdapterTypeEnum.Synthetic) {
            adapterType = PluginResource.HWz_EthernetConnectionPage_TypeSynthetic;
         }

         SummaryWriter.AddSummaryItem(PluginResource.Ethernet_EthernetSummaryBuilder_AdapterType, adapterType);

         string network = string.Empty;
         // When the adapter is not connected at power on, the disconnected label replaces any
         // selected network.
         if (!ethernetBuilder.ConnectAtPowerOn) {
            network = PluginResource.CfgEdit_HPNic_DisconnectedNetwork;
         } else {
            object connection = ethernetBuilder.GetNetworkConnections().SelectedItem;
            if (null != connection) {
               network = connection.ToString();
            }
         }

         // The caption is a resource key resolved by the writer; the network text is passed
         // through as is.
         SummaryWriter.AddLocalizedItem("HWz_Ethernet_SummaryNetwork", network);
      }
   }
}
