/*
 * Fills lookup tables that turn C# type names of the Xhm namespace into their VMODL names, and
 * records the wire values of the one enum it lists. Callers pass in the maps to fill, and each
 * entry is written by key, so the method keeps no state of its own.
 */
namespace VmomiSupport.NamemapSetters
{
   using VirtualInfrastructure.Utils;

   /// <summary>
   /// Set up VMODL to MOB name mappings
   /// </summary>
   public class XhmObjects
   {
      /// <summary>
      /// Each key is a C# full type name, where nested types use '+' as .NET type names do. Each
      /// value swaps the "Xhm" prefix for "xhm" and turns '+' into '.'. For example,
      /// "Xhm.VfdFloppyBackingInfo+ImageBackingInfo" maps to
      /// "xhm.VfdFloppyBackingInfo.ImageBackingInfo".
      /// </summary>
      public static void PopulateCsToVmodlMaps(String2String types, String2String methods, String2StringArray enums)
      {
         ((Map<string, string>)types)["Xhm.HostPersistData"] = "xhm.HostPersistData";
         ((Map<string, string>)types)["Xhm.HostSystem"] = "xhm.HostSystem";
         ((Map<string, string>)types)["Xhm.HostSystem+TermServiceState"] = "xhm.HostSystem.TermServiceState";
         ((Map<string, string[]>)enums)["Xhm.HostSystem+TermServiceState"] = new string[] {
            "unknown",
            "notInstalled",
            "stopped",
            "running"
         };
         ((Map<string, string>)types)["Xhm.RawDiskBackingInfo"] = "xhm.RawDiskBackingInfo";
         ((Map<string, string>)types)["Xhm.ServiceInstance"] = "xhm.ServiceInstance";
         ((Map<string, string>)types)["Xhm.ServiceInstanceContent"] = "xhm.ServiceInstanceContent";
         ((Map<string, string>)types)["Xhm.VfdFloppyBackingInfo"] = "xhm.VfdFloppyBackingInfo";
         ((Map<string, string>)types)["Xhm.VfdFloppyBackingInfo+ImageBackingInfo"] = "xhm.VfdFloppyBackingInfo.ImageBackingInfo";
         ((Map<string, string>)types)["Xhm.VfdFloppyBackingInfo+DeviceBackingInfo"] = "xhm.VfdFloppyBackingInfo.DeviceBackingInfo";
         ((Map<string, string>)types)["Xhm.VhdBackingOption"] = "xhm.VhdBackingOption";
         ((Map<string, string>)types)["Xhm.VhdBackingOption+VhdFixedBackingOption"] = "xhm.VhdBackingOption.VhdFixedBackingOption";
         ((Map<string, string>)types)["Xhm.VhdBackingOption+VhdDifferencingBackingOption"] = "xhm.VhdBackingOption.VhdDifferencingBackingOption";
         ((Map<string, string>)types)["Xhm.VhdBackingOption+VhdDynamicBackingOption"] = "xhm.VhdBackingOption.VhdDynamicBackingOption";
         ((Map<string, string>)types)["Xhm.VhdBackingOption+RawDiskBackingOption"] = "xhm.VhdBackingOption.RawDiskBackingOption";
         ((Map<string, string>)types)["Xhm.VhdDifferencingBackingInfo"] = "xhm.VhdDifferencingBackingInfo";
         ((Map<string, string>)types)["Xhm.VhdDynamicBackingInfo"] = "xhm.VhdDynamicBackingInfo";
         ((Map<string, string>)types)["Xhm.VhdFixedBackingInfo"] = "xhm.VhdFixedBackingInfo";
         ((Map<string, string>)types)["Xhm.VirtualEmulatedCard"] = "xhm.VirtualEmulatedCard";
         ((Map<string, string>)types)["Xhm.VirtualEmulatedCard+NetworkBackingInfo"] = "xhm.VirtualEmulatedCard.NetworkBackingInfo";
         ((Map<string, string>)types)["Xhm.VirtualEmulatedCardOption"] = "xhm.VirtualEmulatedCardOption";
         ((Map<string, string>)types)["Xhm.VirtualMachine"] = "xhm.VirtualMachine";
         ((Map<string, string>)types)["Xhm.VirtualSyntheticCard"] = "xhm.VirtualSyntheticCard";
         ((Map<string, string>)types)["Xhm.VirtualSyntheticCard+NetworkBackingInfo"] = "xhm.VirtualSyntheticCard.NetworkBackingInfo";
         ((Map<string, string>)types)["Xhm.VirtualSyntheticCardOption"] = "xhm.VirtualSyntheticCardOption";
      }
   }
}
