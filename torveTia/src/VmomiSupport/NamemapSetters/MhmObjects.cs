/*
 * Fills caller-supplied name maps that translate CLR type names into VMODL type names and record
 * the string values of enum types. Keys use the CLR form, with '+' before a nested type's name.
 * Values use dotted VMODL form with the namespace segments lowercased. An enum type gets two
 * entries under one key: its type name in types and its value strings in enums. The method writes
 * only into the maps it is handed, so the caller creates them and chooses when to populate them.
 */
namespace VmomiSupport.NamemapSetters {
   /// <summary>
   /// Class that can be used to populate mappings between VIM names and CLR names
   /// 
   /// Names in this case include:
   ///    1. CLR type names
   ///    2. CLR method names
   ///    3. CLR "properties" - the names of the subclasses inside generated client  proxies
   ///    4. VIM type names
   ///    5. VIM method names
   ///    6. VIM property names
   ///    7. Fully qualified VIM property names
   /// 
   /// WARNING!! DO NOT MODIFY - CHANGES WILL BE OVERWRITTEN BY THE NEXT BUILD!!!
   /// </summary>
   public class MhmObjects {
      /// <summary>
      /// Mapping between CLR names and VIM names.      
      /// CLR names: CLR type names, CLR method names
      /// VIM names include VIM type names, VIM method names
      /// 
      /// WARNING!! DO NOT MODIFY - CHANGES WILL BE OVERWRITTEN BY THE NEXT BUILD!!!
      /// </summary>
      public static void PopulateCsToVmodlMaps(VirtualInfrastructure.Utils.String2String types, VirtualInfrastructure.Utils.String2String methods, VirtualInfrastructure.Utils.String2StringArray enums) {

         // Populate type names -- CS Type  -> Vmodl type (namespace included)
         types["Xhm.Folder"] = "xhm.Folder";
         // Top-level types map one to one. For example, Xhm.HostPersistData becomes
         // xhm.HostPersistData; only the namespace prefix changes case.
         types["Xhm.HostPersistData"] = "xhm.HostPersistData";
         types["Xhm.HostSystem"] = "xhm.HostSystem";
         // Nested type trace: the key Xhm.HostSystem+TermServiceState has its '+' turned into '.',
         // giving xhm.HostSystem.TermServiceState.
         types["Xhm.HostSystem+TermServiceState"] = "xhm.HostSystem.TermServiceState";
         // Enum values are stored as a string array under the same key as the types entry above,
         // in the order written. A new enum therefore needs both a types line and an enums line.
         enums["Xhm.HostSystem+TermServiceState"] = new[] {"unknown", "notInstalled", "stopped", "running"};
         types["Xhm.RawDiskBackingInfo"] = "xhm.RawDiskBackingInfo";
         types["Xhm.SSLCertificateData"] = "xhm.SSLCertificateData";
         types["Xhm.ServiceInstance"] = "xhm.ServiceInstance";
         types["Xhm.ServiceInstanceContent"] = "xhm.ServiceInstanceContent";
         types["Xhm.SessionManager"] = "xhm.SessionManager";
         types["Xhm.VfdFloppyBackingInfo"] = "xhm.VfdFloppyBackingInfo";
         // Each nested class of VfdFloppyBackingInfo gets its own key. Registering the outer type
         // does not cover its nested types.
         types["Xhm.VfdFloppyBackingInfo+ImageBackingInfo"] = "xhm.VfdFloppyBackingInfo.ImageBackingInfo";
         types["Xhm.VfdFloppyBackingInfo+DeviceBackingInfo"] = "xhm.VfdFloppyBackingInfo.DeviceBackingInfo";
         types["Xhm.VhdBackingOption"] = "xhm.VhdBackingOption";
         types["Xhm.VhdBackingOption+VhdFixedBackingOption"] = "xhm.VhdBackingOption.VhdFixedBackingOption";
         types["Xhm.VhdBackingOption+VhdDifferencingBackingOption"] = "xhm.VhdBackingOption.VhdDifferencingBackingOption";
         types["Xhm.VhdBackingOption+VhdDynamicBackingOption"] = "xhm.VhdBackingOption.VhdDynamicBackingOption";
         types["Xhm.VhdBackingOption+RawDiskBackingOption"] = "xhm.VhdBackingOption.RawDiskBackingOption";
         types["Xhm.VhdDifferencingBackingInfo"] = "xhm.VhdDifferencingBackingInfo";
         types["Xhm.VhdDynamicBackingInfo"] = "xhm.VhdDynamicBackingInfo";
         types["Xhm.VhdFixedBackingInfo"] = "xhm.VhdFixedBackingInfo";
         types["Xhm.VirtualEmulatedCard"] = "xhm.VirtualEmulatedCard";
         types["Xhm.VirtualEmulatedCard+NetworkBackingInfo"] = "xhm.VirtualEmulatedCard.NetworkBackingInfo";
         types["Xhm.VirtualEmulatedCardOption"] = "xhm.VirtualEmulatedCardOption";
         types["Xhm.VirtualMachine"] = "xhm.VirtualMachine";
         types["Xhm.VirtualSyntheticCard"] = "xhm.VirtualSyntheticCard";
         types["Xhm.VirtualSyntheticCard+NetworkBackingInfo"] = "xhm.VirtualSyntheticCard.NetworkBackingInfo";
         types["Xhm.VirtualSyntheticCardOption"] = "xhm.VirtualSyntheticCardOption";
         // From here the Converter namespace segment is lowercased too:
         // Xhm.Converter.CloningParams maps to xhm.converter.CloningParams, while the class name
         // keeps its case.
         types["Xhm.Converter.CloningParams"] = "xhm.converter.CloningParams";
         types["Xhm.Converter.CloningParams+BasicHardwareParams"] = "xhm.converter.CloningParams.BasicHardwareParams";
         types["Xhm.Converter.ComputerSpec"] = "xhm.converter.ComputerSpec";
         types["Xhm.Converter.ComputerSpec+ComputerLocation"] = "xhm.converter.ComputerSpec.ComputerLocation";
         types["Xhm.Converter.ComputerSpec+LiveComputerLocation"] = "xhm.converter.ComputerSpec.LiveComputerLocation";
         types["Xhm.Converter.ComputerSpec+VmLocation"] = "xhm.converter.ComputerSpec.VmLocation";
         types["Xhm.Converter.ComputerSpec+HostedVmLocation"] = "xhm.converter.ComputerSpec.HostedVmLocation";
         // Two levels of nesting: both '+' signs in the key become '.', giving
         // xhm.converter.ComputerSpec.HostedVmLocation.VmType.
         types["Xhm.Converter.ComputerSpec+HostedVmLocation+VmType"] = "xhm.converter.ComputerSpec.HostedVmLocation.VmType";
         // Values for the enum registered on the line above. The strings are stored exactly as
         // written, with no case change applied.
         enums["Xhm.Converter.ComputerSpec+HostedVmLocation+VmType"] = new[] {"evtetoVM", "microsoftVirtualPCVM", "parallelsVM", "evtetoVCBBackup", "livestateBackup", "shadowProtectBackup", "acronisBackup"};
         types["Xhm.Converter.ComputerSpec+ThirdPartyHostedLocation"] = "xhm.converter.ComputerSpec.ThirdPartyHostedLocation";
         types["Xhm.Converter.ComputerSpec+HyperVComputerLocation"] = "xhm.converter.ComputerSpec.HyperVComputerLocation";
         types["Xhm.Converter.ConversionJobSpec"] = "xhm.converter.ConversionJobSpec";
         types["Xhm.Converter.ConversionManager"] = "xhm.converter.ConversionManager";
         types["Xhm.Converter.ConversionParams"] = "xhm.converter.ConversionParams";
         types["Xhm.Converter.HelperVmNetworkParams"] = "xhm.converter.HelperVmNetworkParams";
         types["Xhm.Converter.HelperVmNetworkParams+StaticNetworkParams"] = "xhm.converter.HelperVmNetworkParams.StaticNetworkParams";
         types["Xhm.Converter.StorageParams"] = "xhm.converter.StorageParams";
         types["Xhm.Converter.TargetVmSpec"] = "xhm.converter.TargetVmSpec";
         types["Xhm.Converter.TargetVmSpec+ProductVersion"] = "xhm.converter.TargetVmSpec.ProductVersion";
         // The type entry on the line above and these nineteen values share the key
         // Xhm.Converter.TargetVmSpec+ProductVersion.
         enums["Xhm.Converter.TargetVmSpec+ProductVersion"] = new[] {"workstation5x", "workstation6x", "workstation65x", "workstation7x", "workstation8x", "vserver1x", "vserver2x", "player1x", "player2x", "player25x", "player3x", "player4x", "fusion1x", "fusion2x", "fusion3x", "fusion4x", "ace2x", "ace25x", "ace26x"};
         types["Xhm.Converter.TargetVmSpec+VmLocation"] = "xhm.converter.TargetVmSpec.VmLocation";
         types["Xhm.Converter.TargetVmSpec+ManagedVmLocation"] = "xhm.converter.TargetVmSpec.ManagedVmLocation";
         types["Xhm.Converter.VimConnectionSpec"] = "xhm.converter.VimConnectionSpec";
         types["Xhm.Converter.VimConnectionSpec+VimCredentials"] = "xhm.converter.VimConnectionSpec.VimCredentials";
         types["Xhm.Converter.VimConnectionSpec+SessionVimCredentials"] = "xhm.converter.VimConnectionSpec.SessionVimCredentials";
         // The Fault namespace is lowercased as well: Xhm.Fault.XhmServerFault becomes
         // xhm.fault.XhmServerFault.
         types["Xhm.Fault.XhmServerFault"] = "xhm.fault.XhmServerFault";
         // Converter faults combine both lowered segments, giving the prefix xhm.converter.fault.
         // followed by the unchanged class name.
         types["Xhm.Converter.Fault.ConverterError"] = "xhm.converter.fault.ConverterError";
         types["Xhm.Converter.Fault.ConverterServerError"] = "xhm.converter.fault.ConverterServerError";
         types["Xhm.Converter.Fault.UnsupportedConverterVersion"] = "xhm.converter.fault.UnsupportedConverterVersion";
         types["Xhm.Converter.Fault.AgentNotFound"] = "xhm.converter.fault.AgentNotFound";
         types["Xhm.Converter.Fault.AgentRebootPending"] = "xhm.converter.fault.AgentRebootPending";
         types["Xhm.Converter.Fault.ConversionInProgress"] = "xhm.converter.fault.ConversionInProgress";
         types["Xhm.Converter.Fault.ConversionSourceSSLVerification"] = "xhm.converter.fault.ConversionSourceSSLVerification";
         // Final entry. Across the method, enums receives three arrays, under the keys for
         // TermServiceState, HostedVmLocation+VmType and ProductVersion.
         types["Xhm.Converter.Fault.ConverterConnectionError"] = "xhm.converter.fault.ConverterConnectionError";
      }
   }
}
