/*
 * Registers how this server's object model is named on the SOAP wire. FillNameMap pairs each .NET
 * type under Dorsalix, including nested types and fault types, with its XML type name.
 * FillMethodMap pairs each dotted method identifier with its SOAP operation name. Both methods
 * only write into the map the caller passes in and keep no state of their own, so the shared
 * Instance can serve every caller, and the two fill calls can run in either order.
 */
namespace VISoap.Support {
   using System;
   using VirtualInfrastructure.Soap.Interfaces;
   using System.Reflection;
   using Vmomi.Fault;

   /// <summary>
   /// Every mapping is hard-coded. A type or method that is not listed here gets no entry from this
   /// initializer, whatever the model contains.
   /// </summary>
   public class SoapNameMapMhmObjects : ISoapMappingInitializer {
      #region ISoapMappingInitializer Members

      /// <summary>
      /// Uses GetType() rather than typeof, so a subclass would report its own assembly. For this
      /// class it is the assembly that holds SoapNameMapMhmObjects itself.
      /// </summary>
      public Assembly VmodlAssembly {
         get { return GetType().Assembly; }
      }

      /// <summary>
      /// Wire names follow one pattern: "Xhm" followed by the type's path below Dorsalix, with the
      /// dots removed. For example, Dorsalix.Converter.ComputerSpec.VmLocation becomes
      /// XhmConverterComputerSpecVmLocation. Each type is registered exactly once in this method.
      /// </summary>
      public void FillNameMap(ISoapNameMap map) {
         map.AddTypeMap(typeof(Dorsalix.Folder), "XhmFolder");
         map.AddTypeMap(typeof(Dorsalix.HostPersistData), "XhmHostPersistData");
         map.AddTypeMap(typeof(Dorsalix.HostSystem), "XhmHostSystem");
         // Nested types keep the enclosing type's name in the wire name, so
         // HostSystem.TermServiceState becomes XhmHostSystemTermServiceState rather than
         // XhmTermServiceState.
         map.AddTypeMap(typeof(Dorsalix.HostSystem.TermServiceState), "XhmHostSystemTermServiceState");
         map.AddTypeMap(typeof(Dorsalix.RawDiskBackingInfo), "XhmRawDiskBackingInfo");
         map.AddTypeMap(typeof(Dorsalix.SSLCertificateData), "XhmSSLCertificateData");
         map.AddTypeMap(typeof(Dorsalix.ServiceInstance), "XhmServiceInstance");
         // This is the one type entry that departs from the pattern: ServiceInstanceContent is
         // sent as XhmServiceContent, not XhmServiceInstanceContent.
         map.AddTypeMap(typeof(Dorsalix.ServiceInstanceContent), "XhmServiceContent");
         map.AddTypeMap(typeof(Dorsalix.SessionManager), "XhmSessionManager");
         map.AddTypeMap(typeof(Dorsalix.VfdFloppyBackingInfo), "XhmVfdFloppyBackingInfo");
         map.AddTypeMap(typeof(Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo), "XhmVfdFloppyBackingInfoImageBackingInfo");
         map.AddTypeMap(typeof(Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo), "XhmVfdFloppyBackingInfoDeviceBackingInfo");
         map.AddTypeMap(typeof(Dorsalix.VhdBackingOption), "XhmVhdBackingOption");
         map.AddTypeMap(typeof(Dorsalix.VhdBackingOption.VhdFixedBackingOption), "XhmVhdBackingOptionVhdFixedBackingOption");
         map.AddTypeMap(typeof(Dorsalix.VhdBackingOption.VhdDifferencingBackingOption), "XhmVhdBackingOptionVhdDifferencingBackingOption");
         map.AddTypeMap(typeof(Dorsalix.VhdBackingOption.VhdDynamicBackingOption), "XhmVhdBackingOptionVhdDynamicBackingOption");
         map.AddTypeMap(typeof(Dorsalix.VhdBackingOption.RawDiskBackingOption), "XhmVhdBackingOptionRawDiskBackingOption");
         map.AddTypeMap(typeof(Dorsalix.VhdDifferencingBackingInfo), "XhmVhdDifferencingBackingInfo");
         map.AddTypeMap(typeof(Dorsalix.VhdDynamicBackingInfo), "XhmVhdDynamicBackingInfo");
         map.AddTypeMap(typeof(Dorsalix.VhdFixedBackingInfo), "XhmVhdFixedBackingInfo");
         map.AddTypeMap(typeof(Dorsalix.VirtualEmulatedCard), "XhmVirtualEmulatedCard");
         map.AddTypeMap(typeof(Dorsalix.VirtualEmulatedCard.NetworkBackingInfo), "XhmVirtualEmulatedCardNetworkBackingInfo");
         map.AddTypeMap(typeof(Dorsalix.VirtualEmulatedCardOption), "XhmVirtualEmulatedCardOption");
         map.AddTypeMap(typeof(Dorsalix.VirtualMachine), "XhmVirtualMachine");
         map.AddTypeMap(typeof(Dorsalix.VirtualSyntheticCard), "XhmVirtualSyntheticCard");
         // VirtualEmulatedCard.NetworkBackingInfo and VirtualSyntheticCard.NetworkBackingInfo
         // share a short name. The enclosing type in the wire name keeps them distinct, as it does
         // for the VmLocation types under ComputerSpec and under TargetVmSpec.
         map.AddTypeMap(typeof(Dorsalix.VirtualSyntheticCard.NetworkBackingInfo), "XhmVirtualSyntheticCardNetworkBackingInfo");
         map.AddTypeMap(typeof(Dorsalix.VirtualSyntheticCardOption), "XhmVirtualSyntheticCardOption");
         map.AddTypeMap(typeof(Dorsalix.Converter.CloningParams), "XhmConverterCloningParams");
         map.AddTypeMap(typeof(Dorsalix.Converter.CloningParams.BasicHardwareParams), "XhmConverterCloningParamsBasicHardwareParams");
         map.AddTypeMap(typeof(Dorsalix.Converter.ComputerSpec), "XhmConverterComputerSpec");
         map.AddTypeMap(typeof(Dorsalix.Converter.ComputerSpec.ComputerLocation), "XhmConverterComputerSpecComputerLocation");
         map.AddTypeMap(typeof(Dorsalix.Converter.ComputerSpec.LiveComputerLocation), "XhmConverterComputerSpecLiveComputerLocation");
         map.AddTypeMap(typeof(Dorsalix.Converter.ComputerSpec.VmLocation), "XhmConverterComputerSpecVmLocation");
         map.AddTypeMap(typeof(Dorsalix.Converter.ComputerSpec.HostedVmLocation), "XhmConverterComputerSpecHostedVmLocation");
         map.AddTypeMap(typeof(Dorsalix.Converter.ComputerSpec.HostedVmLocation.VmType), "XhmConverterComputerSpecHostedVmLocationVmType");
         map.AddTypeMap(typeof(Dorsalix.Converter.ComputerSpec.ThirdPartyHostedLocation), "XhmConverterComputerSpecThirdPartyHostedLocation");
         map.AddTypeMap(typeof(Dorsalix.Converter.ComputerSpec.HyperVComputerLocation), "XhmConverterComputerSpecHyperVComputerLocation");
         map.AddTypeMap(typeof(Dorsalix.Converter.ConversionJobSpec), "XhmConverterConversionJobSpec");
         map.AddTypeMap(typeof(Dorsalix.Converter.ConversionManager), "XhmConverterConversionManager");
         map.AddTypeMap(typeof(Dorsalix.Converter.ConversionParams), "XhmConverterConversionParams");
         map.AddTypeMap(typeof(Dorsalix.Converter.HelperVmNetworkParams), "XhmConverterHelperVmNetworkParams");
         map.AddTypeMap(typeof(Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams), "XhmConverterHelperVmNetworkParamsStaticNetworkParams");
         map.AddTypeMap(typeof(Dorsalix.Converter.StorageParams), "XhmConverterStorageParams");
         map.AddTypeMap(typeof(Dorsalix.Converter.TargetVmSpec), "XhmConverterTargetVmSpec");
         map.AddTypeMap(typeof(Dorsalix.Converter.TargetVmSpec.ProductVersion), "XhmConverterTargetVmSpecProductVersion");
         map.AddTypeMap(typeof(Dorsalix.Converter.TargetVmSpec.VmLocation), "XhmConverterTargetVmSpecVmLocation");
         map.AddTypeMap(typeof(Dorsalix.Converter.TargetVmSpec.ManagedVmLocation), "XhmConverterTargetVmSpecManagedVmLocation");
         map.AddTypeMap(typeof(Dorsalix.Converter.VimConnectionSpec), "XhmConverterVimConnectionSpec");
         map.AddTypeMap(typeof(Dorsalix.Converter.VimConnectionSpec.VimCredentials), "XhmConverterVimConnectionSpecVimCredentials");
         map.AddTypeMap(typeof(Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials), "XhmConverterVimConnectionSpecSessionVimCredentials");

         // Fault types follow the same pattern, so the Fault namespace segment appears in each
         // name. XhmServerFault already begins with Xhm, which yields the doubled
         // XhmFaultXhmServerFault.
         map.AddTypeMap(typeof(Dorsalix.Fault.XhmServerFault), "XhmFaultXhmServerFault");
         map.AddTypeMap(typeof(Dorsalix.Converter.Fault.ConverterError), "XhmConverterFaultConverterError");
         map.AddTypeMap(typeof(Dorsalix.Converter.Fault.ConverterServerError), "XhmConverterFaultConverterServerError");
         map.AddTypeMap(typeof(Dorsalix.Converter.Fault.UnsupportedConverterVersion), "XhmConverterFaultUnsupportedConverterVersion");
         map.AddTypeMap(typeof(Dorsalix.Converter.Fault.AgentNotFound), "XhmConverterFaultAgentNotFound");
         map.AddTypeMap(typeof(Dorsalix.Converter.Fault.AgentRebootPending), "XhmConverterFaultAgentRebootPending");
         map.AddTypeMap(typeof(Dorsalix.Converter.Fault.ConversionInProgress), "XhmConverterFaultConversionInProgress");
         map.AddTypeMap(typeof(Dorsalix.Converter.Fault.ConversionSourceSSLVerification), "XhmConverterFaultConversionSourceSSLVerification");
         map.AddTypeMap(typeof(Dorsalix.Converter.Fault.ConverterConnectionError), "XhmConverterFaultConverterConnectionError");
      }

      /// <summary>
      /// Keys are dotted paths of the form Xhm.&lt;type&gt;.&lt;method&gt;, and Converter types add
      /// one more segment. The values follow no single rule: most take an Xhm prefix and a reworded
      /// verb-noun name, and many end in _Task, so each one must be copied exactly.
      /// </summary>
      public void FillMethodMap(ISoapMethodMap map) {
         map.AddMethod("Xhm.Folder.AddStandaloneHost", "XhmAddStandaloneHost_Task");
         map.AddMethod("Xhm.HostSystem.Reconnect", "XhmReconnectHost_Task");
         map.AddMethod("Xhm.HostSystem.Disconnect", "XhmDisconnectHost_Task");
         map.AddMethod("Xhm.HostSystem.Reboot", "XhmRebootHost_Task");
         map.AddMethod("Xhm.HostSystem.Shutdown", "XhmShutdownHost_Task");
         map.AddMethod("Xhm.HostSystem.CreateVm", "XhmCreateVm_Task");
         // Ping is the only operation name in this map without the Xhm prefix.
         map.AddMethod("Xhm.ServiceInstance.Ping", "Ping");
         map.AddMethod("Xhm.ServiceInstance.RetrieveContent", "XhmRetrieveServiceContent");
         // ServiceInstance.AddStandaloneHost and Folder.AddStandaloneHost map to different
         // operations. This key maps to the Deprecated variant, so the two entries are not
         // interchangeable.
         map.AddMethod("Xhm.ServiceInstance.AddStandaloneHost", "XhmAddStandaloneHostDeprecated_Task");
         map.AddMethod("Xhm.ServiceInstance.QueryConnectionInfo", "XhmQueryConnectionInfo");
         // Login's operation name carries a SessionManager_ infix, unlike Logout and
         // LoginByVCSession.
         map.AddMethod("Xhm.SessionManager.Login", "XhmSessionManager_Login");
         map.AddMethod("Xhm.SessionManager.LoginByVCSession", "XhmLoginByVCSession");
         map.AddMethod("Xhm.SessionManager.Logout", "XhmLogout");
         map.AddMethod("Xhm.VirtualMachine.Reconfigure", "XhmReconfigVM_Task");
         map.AddMethod("Xhm.VirtualMachine.PowerOn", "XhmPowerOnVM_Task");
         map.AddMethod("Xhm.VirtualMachine.PowerOff", "XhmPowerOffVM_Task");
         map.AddMethod("Xhm.VirtualMachine.Suspend", "XhmSuspendVM_Task");
         map.AddMethod("Xhm.VirtualMachine.Reset", "XhmResetVM_Task");
         map.AddMethod("Xhm.VirtualMachine.ShutdownGuest", "XhmShutdownVM_Task");
         map.AddMethod("Xhm.VirtualMachine.Unregister", "XhmUnregisterVM");
         map.AddMethod("Xhm.Converter.ConversionManager.PrepareForConversion", "XhmPrepareForConversion");
         map.AddMethod("Xhm.Converter.ConversionManager.ConvertVm", "XhmConvertVM_Task");
         map.AddMethod("Xhm.Converter.ConversionManager.CleanupAfterConversion", "XhmCleanupAfterConversion");
      }


      /// <summary>
      /// Created once, when the type is initialized. Because the class holds no fields, this one
      /// object can be shared by every caller.
      /// </summary>
      public static ISoapMappingInitializer Instance = new SoapNameMapMhmObjects();


      #endregion
   }
}
