/*
 * Registers SOAP wire names for the Xhm object model: FillNameMap pairs Dorsalix CLR types,
 * including nested ones, with XML type names, and FillMethodMap pairs dotted Xhm method paths with
 * SOAP operation names. Both methods only write into the map passed in and keep no state of their
 * own. Callers reach the shared object through Instance as an ISoapMappingInitializer, and
 * VmodlAssembly reports the assembly that this initializer's runtime type comes from.
 */
using System.Reflection;
using VirtualInfrastructure.Soap.Interfaces;

namespace VISoap.Support {
public class SoapNameMapXhmObjects : ISoapMappingInitializer
{

   /// <summary>
   /// Typed as the interface, so callers reach only the mapping members through it.
   /// </summary>
   public static ISoapMappingInitializer Instance = new SoapNameMapXhmObjects();

   /// <summary>
   /// Uses GetType, so a subclass defined in another assembly would report that assembly rather
   /// than this one.
   /// </summary>
   public Assembly VmodlAssembly {
      get { return this.GetType().Assembly; }
   }

   /// <summary>
   /// Each wire name is "Xhm" plus the type name, with a nested type's name appended to its outer
   /// type's; for example, VhdBackingOption.VhdFixedBackingOption becomes
   /// XhmVhdBackingOptionVhdFixedBackingOption.
   /// </summary>
   public void FillNameMap(ISoapNameMap map)
   {
      map.AddTypeMap(typeof(Dorsalix.HostPersistData),"XhmHostPersistData");
      map.AddTypeMap(typeof(Dorsalix.HostSystem),"XhmHostSystem");
      map.AddTypeMap(typeof(Dorsalix.HostSystem.TermServiceState),"XhmHostSystemTermServiceState");
      map.AddTypeMap(typeof(Dorsalix.RawDiskBackingInfo),"XhmRawDiskBackingInfo");
      map.AddTypeMap(typeof(Dorsalix.ServiceInstance),"XhmServiceInstance");
      // This entry breaks the pattern: the wire name drops "Instance" and is XhmServiceContent,
      // not XhmServiceInstanceContent.
      map.AddTypeMap(typeof(Dorsalix.ServiceInstanceContent),"XhmServiceContent");
      map.AddTypeMap(typeof(Dorsalix.VfdFloppyBackingInfo),"XhmVfdFloppyBackingInfo");
      map.AddTypeMap(typeof(Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo),"XhmVfdFloppyBackingInfoImageBackingInfo");
      map.AddTypeMap(typeof(Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo),"XhmVfdFloppyBackingInfoDeviceBackingInfo");
      map.AddTypeMap(typeof(Dorsalix.VhdBackingOption),"XhmVhdBackingOption");
      map.AddTypeMap(typeof(Dorsalix.VhdBackingOption.VhdFixedBackingOption),"XhmVhdBackingOptionVhdFixedBackingOption");
      map.AddTypeMap(typeof(Dorsalix.VhdBackingOption.VhdDifferencingBackingOption),"XhmVhdBackingOptionVhdDifferencingBackingOption");
      map.AddTypeMap(typeof(Dorsalix.VhdBackingOption.VhdDynamicBackingOption),"XhmVhdBackingOptionVhdDynamicBackingOption");
      map.AddTypeMap(typeof(Dorsalix.VhdBackingOption.RawDiskBackingOption),"XhmVhdBackingOptionRawDiskBackingOption");
      map.AddTypeMap(typeof(Dorsalix.VhdDifferencingBackingInfo),"XhmVhdDifferencingBackingInfo");
      map.AddTypeMap(typeof(Dorsalix.VhdDynamicBackingInfo),"XhmVhdDynamicBackingInfo");
      map.AddTypeMap(typeof(Dorsalix.VhdFixedBackingInfo),"XhmVhdFixedBackingInfo");
      map.AddTypeMap(typeof(Dorsalix.VirtualEmulatedCard),"XhmVirtualEmulatedCard");
      map.AddTypeMap(typeof(Dorsalix.VirtualEmulatedCard.NetworkBackingInfo),"XhmVirtualEmulatedCardNetworkBackingInfo");
      map.AddTypeMap(typeof(Dorsalix.VirtualEmulatedCardOption),"XhmVirtualEmulatedCardOption");
      map.AddTypeMap(typeof(Dorsalix.VirtualMachine),"XhmVirtualMachine");
      map.AddTypeMap(typeof(Dorsalix.VirtualSyntheticCard),"XhmVirtualSyntheticCard");
      map.AddTypeMap(typeof(Dorsalix.VirtualSyntheticCard.NetworkBackingInfo),"XhmVirtualSyntheticCardNetworkBackingInfo");
      map.AddTypeMap(typeof(Dorsalix.VirtualSyntheticCardOption),"XhmVirtualSyntheticCardOption");
   }

   /// <summary>
   /// Each key is "Xhm." followed by the managed type and method names, and each value is the SOAP
   /// operation name; most values end in "_Task".
   /// </summary>
   public void FillMethodMap(ISoapMethodMap map)
   {
      map.AddMethod("Xhm.HostSystem.Reconnect","XhmReconnectHost_Task");
      map.AddMethod("Xhm.HostSystem.Disconnect","XhmDisconnectHost_Task");
      map.AddMethod("Xhm.HostSystem.Reboot","XhmRebootHost_Task");
      map.AddMethod("Xhm.HostSystem.Shutdown","XhmShutdownHost_Task");
      map.AddMethod("Xhm.ServiceInstance.RetrieveContent","XhmRetrieveServiceContent");
      map.AddMethod("Xhm.ServiceInstance.AddStandaloneHost","XhmAddStandaloneHost_Task");
      map.AddMethod("Xhm.ServiceInstance.QueryConnectionInfo","XhmQueryConnectionInfo");
      map.AddMethod("Xhm.VirtualMachine.Reconfigure","XhmReconfigVM_Task");
      map.AddMethod("Xhm.VirtualMachine.PowerOn","XhmPowerOnVM_Task");
      map.AddMethod("Xhm.VirtualMachine.PowerOff","XhmPowerOffVM_Task");
      map.AddMethod("Xhm.VirtualMachine.Suspend","XhmSuspendVM_Task");
      map.AddMethod("Xhm.VirtualMachine.Reset","XhmResetVM_Task");
      map.AddMethod("Xhm.VirtualMachine.ShutdownGuest","XhmShutdownVM_Task");
      map.AddMethod("Xhm.VirtualMachine.Unregister","XhmUnregisterVM");
   }
}
}
