/*
 * Collects a new virtual machine's name, location, memory, network adapter, disk and OS install
 * source as model fields, and turns them into a Vm.ConfigSpec with devices and boot order.
 * InitializeModel picks a default name no child VM of the host uses, then starts an asynchronous
 * fetch of the host's ConfigOption and ConfigTarget. InitFromServerResponse builds the shared
 * Hardware object from that reply, fills the memory default, networks, adapter types and CD
 * drives, and moves State to Complete or Faulted, raising StateChanged. Most limits, defaults and
 * validators read _hardware, so they only work after that reply. Change handlers on Disk and
 * Network clear an Install choice that is no longer allowed. SummaryDescribe renders the choices
 * as key/value text, and GetSpec hands the model to the nested DeviceBuilder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

using IO = System.IO;

using Xhm = Dorsalix;
using Vm = Vmomi.Vm;
using HostSystem = VmomiSupport.MetaTypes.Dorsalix.HostSystem;

using VirtualInfrastructure;
using torveTia;
using pellaZa.Common.WizardModel;
using pellaZa.Common;

namespace pellaZa.VMConfig.NWZInternals {
   /// <summary>
   /// Each public ModelField gets a preprocessor that normalizes input and a validator. Some
   /// validators also check other fields, as Install does against Disk and Network.
   /// </summary>
   internal class NWzViewModel {

      #region Shared fields
      /// <summary>
      /// Used when comparing numbered candidate names, so "name 1" and "NAME 1" count as the same
      /// VM. The prefix scan in InitializeModel uses the same ordinal ignore-case rule.
      /// </summary>
      private const StringComparison VM_NAME_CASE_COMPARISON = StringComparison.OrdinalIgnoreCase;
      /// <summary>
      /// Set by InitializeModel: its child nodes are scanned for taken names, and its managed
      /// object is the target of the property fetch.
      /// </summary>
      private HostSystemNode          _host;
      /// <summary>
      /// Null until InitFromServerResponse succeeds. Every limit, default location, datastore
      /// lookup and path check goes through it, so those members only work once State is Complete.
      /// </summary>
      private Hardware                _hardware;
      #endregion

      #region Model data fields and initialization
      public readonly ModelField<string>                Name;
      public readonly ModelField<string>                VMLocation;                         // Vm.ConfigSpec.Files.VmPathName
      public readonly ModelField<Int64>                 MemoryMB;                           // Vm.ConfigSpec.MemoryMB

      public readonly ModelField<NetworkSpec>           Network;           // <==> Vm.ConfigSpec.DeviceChange
      /// <summary>
      /// Filled from Hardware.Networks once the host answers, and exposed as NetworksAvailable.
      /// </summary>
      private List<KeyValuePair<string, string>>        _networks = new List<KeyValuePair<string,string>>();
      /// <summary>
      /// The first entry added on load has a null type and stands for no adapter. Emulated and
      /// synthetic entries follow only if the host supports them. SummaryDescribe finds the chosen
      /// adapter here by reference.
      /// </summary>
      private List<ModelObject<Type>>                   _networkNicTypes = new List<ModelObject<Type>>();

      public readonly ModelField<DiskSpec>              Disk;              // <==> Vm.ConfigSpec.DeviceChange
      private readonly ModelField<BusPlacement>         DiskBusPlacement =
         new ModelField<BusPlacement>(delegate(BusPlacement value) { return ModelValidationResult.Ok; });
      #endregion

      /// <summary>
      /// Builds each field with its normalizing preprocessor and validator and wires the
      /// cross-field rules. The model starts Noninitialized and needs InitializeModel before the
      /// hardware-based members work.
      /// </summary>
      public NWzViewModel() {
         _modelState = LoadState.Noninitialized;
         this.Name = new ModelField<string>(NamePreprocessor, NameValidator);
         this.VMLocation = new ModelField<string>(VMLocationPreprocessor, VMLocationValidator);
         this.MemoryMB = new ModelField<Int64>(MemoryValidator);
         this.Network = new ModelField<NetworkSpec>(NetworkPreprocessor, NetworkValidator);
         this.Disk = new ModelField<DiskSpec>(DiskPreprocessor, DiskValidator);
         this.Install = new ModelField<InstallSpec>(InstallPreprocessor, InstallValidator);
         // An install source needs a new disk (see InstallValidator), so removing the disk or
         // switching to an existing one clears Install rather than leaving an invalid choice.
         Disk.Change += delegate {
            if (Disk.Value == null || Disk.Value is DiskExistingSpec) {
               Install.Set(null);
            }
         };
         // Network boot needs an adapter, so removing the network clears only a net-boot choice;
         // other install sources stay.
         Network.Change += delegate {
            if (Network.Value == null && Install.Value is InstallSpecNetBoot) {
               Install.Set(null);
            }
         };
      }

      /// <summary>
      /// Chooses a default name that no child VM of the host uses yet, then starts the asynchronous
      /// load, whose result arrives in InitFromServerResponse.
      /// </summary>
      public void InitializeModel(HostSystemNode hostNode) {
         this._host = hostNode;

         string newName = PluginResource.CreateVM_VMName_Base;
         List<string> existingVMNames = new List<string>();
         // Only names that start with the base, ignoring case, are collected, since only they can
         // clash with the base or a numbered variant.
         foreach(VirtualMachineNode vm in _host.ChildNodes) {
            if(vm.Name.StartsWith(newName, StringComparison.OrdinalIgnoreCase)) {
               existingVMNames.Add(vm.Name);
            }
         }
         string uniqueName = null;
         // With no such name the bare base is used. If any exists, even a longer name that merely
         // shares the prefix, a numbered name is chosen instead.
         if (existingVMNames.Count == 0) {
            uniqueName = newName;
         } else {
            int num = 1;
            // Tries "base 1", "base 2" and so on until a candidate equals none of the collected
            // names. Example: with "base" and "base 1" present, "base 1" matches at index 1 and
            // num becomes 2. The inner loop then breaks early, so i stays below the count, and the
            // next round returns "base 2".
            while(true) {
               string candidateName = string.Format(CultureInfo.CurrentCulture, "{0} {1}", newName, num.ToString());
               int i;
               for(i = 0; i < existingVMNames.Count; i++) {
                  if(existingVMNames[i].Equals(candidateName, VM_NAME_CASE_COMPARISON)) {
                     num += 1;
                     break;
                  }
               }
               // i reaches the count only when the inner loop ran to the end without a match.
               if (i == existingVMNames.Count) {
                  uniqueName = candidateName;
                  break;
               }
            }
         }

         Name.Set(uniqueName);

         // get HostConfigOptions from server  » this will asyncronously update the model
         State = LoadState.Initializing;
         // Requests ConfigOption and ConfigTarget of the host in one call, so the callback
         // receives both values or an error.
         PropertyRetriever.GetAsync(InitFromServerResponse, _host.ManagedObject,
            HostSystem.PropertyPath.ConfigOption, HostSystem.PropertyPath.ConfigTarget);
      }

      /// <summary>
      /// Callback for the property fetch. On error it stores the exception for Fault and moves to
      /// Faulted without setting _hardware, so the hardware-based members stay unusable.
      /// </summary>
      private void InitFromServerResponse(PropertyRetriever props) {
         if (props.Error != null) {
            _modelError = props.Error; State = LoadState.Faulted;
            return;
         }

         Vm.ConfigTarget hostConfigTarget = (Vm.ConfigTarget)props[HostSystem.PropertyPath.ConfigTarget];
         Vm.ConfigOption configOption = (Vm.ConfigOption)props[HostSystem.PropertyPath.ConfigOption];

         // Everything below depends on this object, so it is built before the defaults and lists
         // are filled and before State becomes Complete.
         this._hardware = new Hardware(configOption, hostConfigTarget);

         // Memory starts at the host's default size, which comes from the same option whose Min
         // and Max MemoryValidator checks.
         this.MemoryMB.Set(this._hardware.GetMemSizeMB().DefaultValue);
         this._networks.AddRange(this._hardware.Networks);
         // The null-typed entry is the "no adapter" choice and is added before the supported card
         // types.
         this._networkNicTypes.Add(new ModelObject<Type>(null, PluginResource.CreateVM_Network_UI_NoAdapter, null));
         if (_hardware.IsDeviceSupported(typeof(Xhm.VirtualEmulatedCard))) {
            this._networkNicTypes.Add(
               new ModelObject<Type>(typeof(Xhm.VirtualEmulatedCard), PluginResource.HWz_EthernetConnectionPage_TypeEmulated, PluginResource.CreateVM_Network_UI_EmulatedDescr));
         }
         if (_hardware.IsDeviceSupported(typeof(Xhm.VirtualSyntheticCard))) {
            this._networkNicTypes.Add(
               new ModelObject<Type>(typeof(Xhm.VirtualSyntheticCard), PluginResource.HWz_EthernetConnectionPage_TypeSynthetic, PluginResource.CreateVM_Network_UI_SyntheticDescr));
         }

         // These drive names are the only values InstallValidator accepts for
         // InstallSpecPhysicalMedia.
         this._installPhysicalMedia.AddRange(this._hardware.CDRoms);

         // Set last, so StateChanged listeners see a fully filled model.
         State = LoadState.Complete;
      }


      #region Property change notification
      /// <summary>
      /// Backing delegate of StateChanged. Its add and remove accessors are synchronized on the
      /// instance.
      /// </summary>
      private EventHandler                       fn;
      public event EventHandler                  StateChanged {
         [MethodImpl(MethodImplOptions.Synchronized)]
         add    { fn += value; }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove { fn -= value; }
      }

      private LoadState                          _modelState;
      public LoadState                           State {
         get { return _modelState; }
         // Raises StateChanged only when the value actually changes, so setting the same state
         // twice notifies once.
         private set {
            if (_modelState != value) {
               _modelState = value;

               if (fn != null) { fn(this, EventArgs.Empty); }
            }
         }
      }
      #endregion

      #region Name
      /// <summary>
      /// Trims the input and maps empty or whitespace-only text to null, so preprocessed strings
      /// are either null or start and end with visible characters. Example: "  vm1 " becomes "vm1",
      /// and "   " becomes null.
      /// </summary>
      private static string NormalizeString(string s) {
         if (s == null) return null;
         s = s.Trim();
         if (s.Length == 0) return null;
         return s;
      }
      /// <summary>
      /// Used by NameValidator and in its error text. The check runs on the trimmed name.
      /// </summary>
      public int NameMaxLength { get { return 100; } }
      private static string NamePreprocessor(string value) {
         return NormalizeString(value);
      }
      /// <summary>
      /// A null here means the input was empty or blank, because the preprocessor has already
      /// mapped those to null.
      /// </summary>
      private ModelValidationResult NameValidator(string value) {
         if (value == null) return ModelValidationResult.Error(PluginResource.CreateVM_NameAndLoc_Error_Empty);
         if (value.Length > NameMaxLength) return ModelValidationResult.Error(Errors.NameTooLong(NameMaxLength));
         return ModelValidationResult.Ok;
      }
      #endregion

      #region VMLocation
      /// <summary>
      /// Reads _hardware, so it needs the load to have completed.
      /// </summary>
      public string VMLocationDefault { get { return _hardware.VMDefaultLocation; }}

      private string VMLocationPreprocessor(string value) {
         return NormalizeString(value);
      }
      /// <summary>
      /// Null is accepted and means the default location (see SummaryDescribe and BuildSpec). Any
      /// other path must pass the shared target-path check, and that check's message is wrapped in
      /// the location error.
      /// </summary>
      private ModelValidationResult VMLocationValidator(string value) {
         if (value != null) {
            ModelValidationResult result = WZCommon.VerifyValidTargetPath(_hardware, value);
            if (!result) {
               return ModelValidationResult.Error(Errors.VMLocationError(result.ErrorMessage));
            }
         }
         return ModelValidationResult.Ok;
      }
      #endregion

      #region MemoryMB
      /// <summary>
      /// Both bounds come from the host's memory size option, so they need a loaded model.
      /// </summary>
      public long     MemoryMinMB { get { return _hardware.GetMemSizeMB().Min; } }
      public long     MemoryMaxMB { get { return _hardware.GetMemSizeMB().Max; } }

      /// <summary>
      /// Rejects values outside the host range first, then odd values. Example: with a range of 4
      /// to 4096, 4097 gets the range error, 513 gets the must-be-even error, and 512 passes.
      /// </summary>
      private ModelValidationResult MemoryValidator(Int64 value) {
         long min = MemoryMinMB;
         long max = MemoryMaxMB;
         if (value < min || value > max) {
            return ModelValidationResult.Error(Errors.MemoryOutOffRange(min, max));
         }
         if ((value % 2) != 0) {
            return ModelValidationResult.Error(PluginResource.CreateVM_Memory_Error_MustBe2x);
         }
         return ModelValidationResult.Ok;
      }
      #endregion

      #region Network
      /// <summary>
      /// Immutable pairing of an adapter type with a network's name and ID. BuildNetworkCard uses
      /// the name as the backing device name and the ID as the instance ID.
      /// </summary>
      public class NetworkSpec {
         public readonly string          NetworkName;
         public readonly string          NetworkId;
         public readonly Type            NIC;

         public NetworkSpec(Type nic, string network, string networkId) {
            NIC = nic; NetworkName = network; NetworkId = networkId;
         }
      }
      /// <summary>
      /// Returns the live list, not a copy.
      /// </summary>
      public IList<KeyValuePair<string, string>> NetworksAvailable { get { return _networks; }}
      public IList<ModelObject<Type>>            NetworkNICTypes { get { return _networkNicTypes; }}

      /// <summary>
      /// If any part is missing (a null NIC type, as with the no-adapter entry, or an empty name or
      /// ID), the whole choice collapses to null, which means no network card.
      /// </summary>
      private NetworkSpec NetworkPreprocessor(NetworkSpec spec) {
         if (spec == null || spec.NIC == null ||
            string.IsNullOrEmpty(spec.NetworkName) ||
            string.IsNullOrEmpty(spec.NetworkId)) {
            return null;
         }
         return spec;
      }
      private ModelValidationResult NetworkValidator(NetworkSpec spec) {
         // no validation done, on purpose, since PreProcessor will always produce a valid overall value
         return ModelValidationResult.Ok;
      }
      #endregion

      #region Disk
      /// <summary>
      /// A Fixed disk must fit the datastore's free space (DiskValidator). A Dynamic disk only
      /// draws a separate result from DiskQuerySizeWarning.
      /// </summary>
      public enum DiskType { Fixed, Dynamic }
      public abstract class DiskSpec { protected DiskSpec() {} }
      /// <summary>
      /// SizeKB is in kilobytes; every comparison against free space, and the VHD maximum size,
      /// multiplies it by 1024 to get bytes.
      /// </summary>
      public class DiskNewSpec : DiskSpec {
         public readonly string      Filename;
         public readonly string      Location;
         public readonly Int64       SizeKB;
         public readonly DiskType    DiskType;

         public DiskNewSpec(string fileName, string location, Int64 sizeInKB, DiskType type) {
            this.Filename = fileName; this.Location = location; this.SizeKB = sizeInKB; this.DiskType = type;
         }
      }
      /// <summary>
      /// Points at an existing disk file, which BuildDisk attaches without a create file operation.
      /// </summary>
      public class DiskExistingSpec : DiskSpec {
         public readonly string              FilePath;
         public DiskExistingSpec(string filePath) {
            this.FilePath = filePath;
         }
      }

      // Convenience methods
      public long     DiskMinSizeKB { get { return _hardware.GetDiskSizeKB().Min; } }
      public long     DiskMaxSizeKB { get { return _hardware.GetDiskSizeKB().Max; } }
      /// <summary>
      /// Matches the 260-character length that DiskGetDefaultNewDiskSpec truncates to.
      /// </summary>
      public int      DiskMaxNameLength { get { return 260; } }
      public string   DiskDefaultLocation { get { return _hardware.DiskDefaultLocation; } }
      /// <summary>
      /// Derives the file name from the VM name, cut so that the name plus ".vhd" is at most 260
      /// characters. Example: a 300-character escaped name is cut to 256 and becomes 260 with the
      /// extension. The location stays null, meaning the default disk location, and the size is the
      /// host default, provisioned dynamically.
      /// </summary>
      public DiskNewSpec DiskGetDefaultNewDiskSpec() {
         string fileName = WZCommon.EscapeFileName(this.Name.Value);
         if (fileName.Length > (260 - ".vhd".Length)) { // Account for the file extension
            fileName = fileName.Substring(0, (260 - ".vhd".Length));
         }
         fileName += ".vhd";
         return new DiskNewSpec(fileName, null, _hardware.GetDiskSizeKB().DefaultValue, DiskType.Dynamic);
      }
      /// <summary>
      /// Checks only new dynamic disks. It returns an Error tagged "Capacity" when SizeKB*1024
      /// exceeds the free bytes of the target datastore; DiskValidator itself does not fail dynamic
      /// disks for this.
      /// </summary>
      public ModelValidationResult DiskQuerySizeWarning() {
         if (this.Disk.Value is DiskNewSpec) {
            DiskNewSpec newSpec = (DiskNewSpec)this.Disk.Value;
            if (newSpec.DiskType == DiskType.Dynamic) {
               Vm.DatastoreInfo dsi;
               if (newSpec.Location != null) {
                  // Network paths get no datastore lookup, so no warning is produced for them.
                  if (WZCommon.IsNetworkPath(newSpec.Location)) {
                     dsi = null;
                  } else {
                     dsi = _hardware.FindDatastore(newSpec.Location);
                  }
               } else {
                  dsi = _hardware.FindDatastore(this.DiskDefaultLocation);
               }
               // Example: 20971520 KB is 21474836480 bytes, so with 10737418240 bytes free the
               // result is an error.
               if (dsi != null && (newSpec.SizeKB * 1024) > dsi.Datastore.FreeSpace) {
                  return ModelValidationResult.Error(Errors.DiskDynamicOvercommit(newSpec.SizeKB * 1024, dsi.Datastore.FreeSpace, dsi.Name), "Capacity");
               }
            }
         }
         return ModelValidationResult.Ok;
      }

      // ProcessModel Implementation
      private DiskSpec DiskPreprocessor(DiskSpec spec) {
         // Returns a new normalized spec instead of changing the input. A new disk's file name
         // gets ".vhd" appended unless it already ends with it in any case: "data" becomes
         // "data.vhd", and "DATA.VHD" stays as it is.
         if (spec is DiskNewSpec) {
            DiskNewSpec newSpec = (DiskNewSpec)spec;
            string fileName = NormalizeString(newSpec.Filename);
            if (fileName != null && !fileName.EndsWith(".vhd", StringComparison.OrdinalIgnoreCase)) {
               fileName += ".vhd";
            }
            return new DiskNewSpec(fileName, NormalizeString(newSpec.Location), newSpec.SizeKB, newSpec.DiskType);
         } else if (spec is DiskExistingSpec) {
            string fileName = NormalizeString(((DiskExistingSpec)spec).FilePath);
            return new DiskExistingSpec(fileName);
         }
         // Null and any other subclass pass through unchanged.
         return spec;
      }
      /// <summary>
      /// A null disk (no disk) is valid. For a new disk the checks run in order: name, then
      /// location, then size. A missing or bad name therefore returns before any path or datastore
      /// check.
      /// </summary>
      private ModelValidationResult DiskValidator(DiskSpec spec) {
         if (spec == null) {
            return ModelValidationResult.Ok;
         } else if (spec is DiskNewSpec) {
            DiskNewSpec Spec = (DiskNewSpec)spec;
            // Null means the name was blank after normalization. Bad carries no message here.
            if (Spec.Filename == null) {
               return ModelValidationResult.Bad;
            } else if (WZCommon.HasInvalidFilenameChars(Spec.Filename)) {
               return ModelValidationResult.Error(PluginResource.CreateVM_NewDisk_Error_InvalidName);
            } else if (Spec.Filename.Length > DiskMaxNameLength) {
               return ModelValidationResult.Error(Errors.DiskNameTooLong(DiskMaxNameLength));
            }
            string location;    ModelValidationResult result;
            // An explicit location must pass the path check. A null location falls back to the
            // default disk location, which is not checked.
            if (Spec.Location != null) {
               result = WZCommon.VerifyValidTargetPath(_hardware, Spec.Location);
               if (!result) {
                  return ModelValidationResult.Error(Errors.DiskDatastoreError(result.ErrorMessage), "Location");
               }
               location = Spec.Location;
            } else {
               location = this.DiskDefaultLocation;
            }
            // The lookup may find no datastore; then only the size range is checked, not free
            // space.
            Vm.DatastoreInfo datastore = _hardware.FindDatastore(location);
            // A size out of range returns Bad without a message. A fixed disk larger than the free
            // bytes gets an error tagged "Capacity". Dynamic disks never fail here on free space.
            if (Spec.SizeKB < this.DiskMinSizeKB || Spec.SizeKB > this.DiskMaxSizeKB) {
               return ModelValidationResult.Bad;
            } else if (datastore != null && Spec.DiskType == DiskType.Fixed && ((Spec.SizeKB * 1024) > datastore.Datastore.FreeSpace)) {
               return ModelValidationResult.Error(Errors.DiskFixedDiskTooLarge(Spec.SizeKB * 1024, datastore.Datastore.FreeSpace, datastore.Name), "Capacity");
            }
         } else if (spec is DiskExistingSpec) {
            DiskExistingSpec diskExisting = (DiskExistingSpec)spec;
            // A blank path was already turned into null by DiskPreprocessor.
            if (diskExisting.FilePath == null) {
               return ModelValidationResult.Bad;
            }
            ModelValidationResult result = WZCommon.VerifyValidTargetPath(_hardware, diskExisting.FilePath);
            if (!result) {
               return ModelValidationResult.Error(Errors.DiskDatastoreError(result.ErrorMessage), "Location");
            }
         }
         return ModelValidationResult.Ok;
      }

      private class BusPlacement {
         public readonly string   Bus;
         public readonly int      BusNumber;
         public readonly int      UnitNumber;
         public BusPlacement(string bus, int busNumber, int unitNumber) {
            this.Bus = bus; this.BusNumber = busNumber; this.UnitNumber = unitNumber;
         }
      }

      private IList<ModelObject<Vmomi.Vm.Device.VirtualEthernetCard>> DiskBusSCSIControllers {
         get { return null; }
      }

      private IList<ModelObject<Vmomi.Vm.Device.VirtualEthernetCard>> DiskBusIDEControllers {
         get { return null; }
      }
      #endregion

      #region OS Install
      /// <summary>
      /// Install source choices. Net boot carries no data, because it boots from the adapter chosen
      /// in Network.
      /// </summary>
      public abstract class InstallSpec { protected InstallSpec() {} }
      public class InstallSpecPhysicalMedia : InstallSpec {
         public readonly string     Drive;
         public InstallSpecPhysicalMedia(string drive) { Drive = drive; }
      }
      public class InstallSpecMountIso : InstallSpec {
         public readonly string     Path;
         public InstallSpecMountIso(string path) { Path = path; }
      }
      public class InstallSpecMountFloppy : InstallSpec {
         public readonly string     Path;
         public InstallSpecMountFloppy(string path) { Path = path; }
      }
      public class InstallSpecNetBoot : InstallSpec {
         public InstallSpecNetBoot() { }
      }

      public readonly ModelField<InstallSpec>  Install;
      /// <summary>
      /// Filled with the host's CD drive names when the host data is loaded.
      /// </summary>
      private List<string>                   _installPhysicalMedia = new List<string>();

      // convenience accessors
      public IList<string> InstallAvailabelPhysiclMedia { get { return _installPhysicalMedia; } }

      /// <summary>
      /// Network install needs an adapter whose type is exactly the emulated card. A synthetic card
      /// or no adapter returns an error with a matching message.
      /// </summary>
      public ModelValidationResult QueryIsNetInstallAvailable() {
         if (this.Network.Value == null) {
            return ModelValidationResult.Error(PluginResource.CreateVM_OSInstall_Error_NoNIC);
         } else if (this.Network.Value.NIC != typeof(Xhm.VirtualEmulatedCard)) {
            return ModelValidationResult.Error(PluginResource.CreateVM_OSInstall_Error_WrongNICType);
         }
         return ModelValidationResult.Ok;
      }

      /// <summary>
      /// Only ISO and floppy paths are normalized. Physical drive and net boot specs pass through
      /// as given.
      /// </summary>
      private InstallSpec InstallPreprocessor(InstallSpec spec) {
         if (spec is InstallSpecMountIso) {
            return new InstallSpecMountIso(NormalizeString(((InstallSpecMountIso)spec).Path));
         } else if (spec is InstallSpecMountFloppy) {
            return new InstallSpecMountFloppy(NormalizeString(((InstallSpecMountFloppy)spec).Path));
         }
         return spec;
      }
      /// <summary>
      /// Null means no OS install and is valid. Any install needs a new disk, and net boot also
      /// needs a network; otherwise the result is Bad. The constructor's change handlers clear
      /// Install in these same cases.
      /// </summary>
      private ModelValidationResult InstallValidator(InstallSpec spec) {
         if (spec == null) {
            return ModelValidationResult.Ok;
         }
         if (this.Disk.Value == null || this.Disk.Value is DiskExistingSpec ||
            spec is InstallSpecNetBoot && Network.Value == null) {
            return ModelValidationResult.Bad;
         }
         if (spec is InstallSpecMountFloppy) {
            string path = ((InstallSpecMountFloppy)spec).Path;
            // ISO and floppy paths go through the mount-path check, and each error is tagged with
            // its image kind.
            ModelValidationResult result = WZCommon.VerifyValidTargetMountPath(_hardware, path);
            if (!result) {
               return ModelValidationResult.Error(Errors.OSImageError(result.ErrorMessage), "floppy");
            }
         } else if (spec is InstallSpecMountIso) {
            string path = ((InstallSpecMountIso)spec).Path;
            ModelValidationResult result = WZCommon.VerifyValidTargetMountPath(_hardware, path);
            if (!result) {
               return ModelValidationResult.Error(Errors.OSImageError(result.ErrorMessage), "iso");
            }
         } else if (spec is InstallSpecPhysicalMedia) {
            string drive = ((InstallSpecPhysicalMedia)spec).Drive;
            // List.Contains compares strings case-sensitively, so the drive must match a host
            // drive name exactly.
            if(!_installPhysicalMedia.Contains(drive)) {
               return ModelValidationResult.Bad;
            }
         }
         return ModelValidationResult.Ok;
      }
      #endregion

      #region Summary
      /// <summary>
      /// Builds an ordered list of resource-key/value pairs for display: name, location, memory,
      /// network, disk, then OS install. A null choice shows its default-location or "none" text
      /// instead of being left out.
      /// </summary>
      public IEnumerable<KeyValuePair<string, string>> SummaryDescribe() {
         List<KeyValuePair<string,string>> summaryPairs = new List<KeyValuePair<string,string>>();

         summaryPairs.Add(new KeyValuePair<string, string>(
               PluginResource.CreateVM_Summary_Name_Key, this.Name.Value));

         // A null location shows the default-location text filled in with VMLocationDefault.
         summaryPairs.Add(new KeyValuePair<string, string>(
            PluginResource.CreateVM_Summary_VMLocation_Key, this.VMLocation.Value == null ?
               string.Format(PluginResource.CreateVM_Summary_Coomon_Value_DefaultLocation, this.VMLocationDefault)
               : this.VMLocation.Value));

         summaryPairs.Add(new KeyValuePair<string, string>(
               PluginResource.CreateVM_Summary_Memory_Key,
               Format.Storage(this.MemoryMB.Value, 1, "m", null, "B", 1024)));

         if (this.Network.Value != null) {
            // Finds the adapter entry whose type is the same Type object as the chosen NIC and
            // shows that entry's text.
            ModelObject<Type> nic = this._networkNicTypes.Find(delegate(ModelObject<Type> nicc) {
               return object.ReferenceEquals(nicc.DomainValue, this.Network.Value.NIC);
            });
            summaryPairs.Add(new KeyValuePair<string, string>(
                  PluginResource.CreateVM_Summary_NetworkNIC_Key, nic.ToString()));
            summaryPairs.Add(new KeyValuePair<string, string>(
                  PluginResource.CreateVM_Summary_NetworkName_Key, this.Network.Value.NetworkName));
         } else {
            summaryPairs.Add(new KeyValuePair<string, string>(
                  PluginResource.CreateVM_Summary_NetworkNIC_Key, PluginResource.CreateVM_Summary_NetworkNIC_Value_NoNIC));
         }

         if (this.Disk.Value != null) {
            if (this.Disk.Value is DiskNewSpec) {
               DiskNewSpec chosen = (DiskNewSpec)this.Disk.Value;
               summaryPairs.Add(new KeyValuePair<string, string>(
                     PluginResource.CreateVM_Summary_Disk_Key, PluginResource.CreateVM_Summary_Disk_Value_New));
               summaryPairs.Add(new KeyValuePair<string, string>(
                     PluginResource.CreateVM_Summary_Disk_NewDisk_Name_Key, chosen.Filename));
               // Capacity is formatted from bytes, SizeKB times 1024.
               summaryPairs.Add(new KeyValuePair<string, string>(
                     PluginResource.CreateVM_Summary_Disk_NewDisk_Capacity_Key,
                     Format.Storage(chosen.SizeKB * 1024, 2, null, null, "B", 1024)));
               summaryPairs.Add(new KeyValuePair<string, string>(
                     PluginResource.CreateVM_Summary_Disk_NewDisk_Provisioning_Key,
                     chosen.DiskType == DiskType.Dynamic ?
                        PluginResource.CreateVM_Summary_Disk_NewDisk_Provisioning_Value_Dynamic
                        : PluginResource.CreateVM_Summary_Disk_NewDisk_Provisioning_Value_Fixed));
               summaryPairs.Add(new KeyValuePair<string, string>(
                  PluginResource.CreateVM_Summary_Disk_NewDisk_Location_Key, chosen.Location == null ?
                     string.Format(PluginResource.CreateVM_Summary_Coomon_Value_DefaultLocation, this.DiskDefaultLocation)
                     : chosen.Location));
            } else {
               DiskExistingSpec chosen = (DiskExistingSpec)this.Disk.Value;
               summaryPairs.Add(new KeyValuePair<string, string>(
                     PluginResource.CreateVM_Summary_Disk_Key, PluginResource.CreateVM_Summary_Disk_Value_Existing));
               summaryPairs.Add(new KeyValuePair<string, string>(
                     PluginResource.CreateVM_Summary_Disk_ExistingDisk_Location_Key, chosen.FilePath));
            }
         } else {
            summaryPairs.Add(new KeyValuePair<string, string>(
                  PluginResource.CreateVM_Summary_Disk_Key, PluginResource.CreateVM_Summary_Disk_Value_NoDisk));
         }

         if (this.Install.Value != null) {
            // Net boot has no path, so it adds only the OS row. The other sources also add an
            // image path row holding the path or drive name.
            string osInstallValue = null, osInstallImagePath = null;
            if (this.Install.Value is InstallSpecNetBoot) {
               osInstallValue = PluginResource.CreateVM_Summary_OS_Value_NetBoot;
            } else if (this.Install.Value is InstallSpecMountIso) {
               osInstallImagePath = ((InstallSpecMountIso)this.Install.Value).Path;
               osInstallValue = PluginResource.CreateVM_Summary_OS_Value_MapImage;
            } else if (this.Install.Value is InstallSpecMountFloppy) {
               osInstallImagePath = ((InstallSpecMountFloppy)this.Install.Value).Path;
               osInstallValue = PluginResource.CreateVM_Summary_OS_Value_MapImage;
            } else if (this.Install.Value is InstallSpecPhysicalMedia) {
               osInstallImagePath = ((InstallSpecPhysicalMedia)this.Install.Value).Drive;
               osInstallValue = PluginResource.CreateVM_Summary_OS_Value_Physical;
            }
            summaryPairs.Add(new KeyValuePair<string, string>(
                  PluginResource.CreateVM_Summary_OS_Key, osInstallValue));
            if (osInstallImagePath != null) {
               summaryPairs.Add(new KeyValuePair<string, string>(
                     PluginResource.CreateVM_Summary_OS_ImagePath_Key, osInstallImagePath));
            }
         } else {
            summaryPairs.Add(new KeyValuePair<string, string>(
                  PluginResource.CreateVM_Summary_OS_Key, PluginResource.CreateVM_Summary_OS_Value_NoOS));
         }

         return summaryPairs;
      }
      #endregion
      #region ConfigSpec Builder
      /// <summary>
      /// Returns null until the hardware has been loaded. Otherwise it builds a fresh spec on each
      /// call.
      /// </summary>
      public Vm.ConfigSpec GetSpec() {
         if (_hardware != null) {
            return new DeviceBuilder(_hardware).BuildSpec(this);
         }
         return null;
      }
      /// <summary>
      /// Turns the model into a Vm.ConfigSpec. Each device gets a fixed key (NIC -100, disk -200,
      /// CD -300, floppy -400), and BuildBootOptions finds these keys again by device type.
      /// </summary>
      private class DeviceBuilder {
         private readonly Hardware      _hardware;

         public DeviceBuilder(Hardware hardware) {
            _hardware = hardware;
         }

         /// <summary>
         /// Devices are appended in the order network, disk, install device. Boot options are
         /// computed last from the full DeviceChange list, so they see every appended device.
         /// </summary>
         public Vm.ConfigSpec BuildSpec(NWzViewModel model) {
            Vm.ConfigSpec createSpec = Vm.ConfigSpec.NewInstance();
            createSpec.Name = model.Name.Value;
            createSpec.Files = Vm.FileInfo.NewInstance();
            // A null location means the host's default VM location.
            createSpec.Files.VmPathName = model.VMLocation.Value == null ? _hardware.VMDefaultLocation : model.VMLocation.Value;
            createSpec.MemoryMB = model.MemoryMB.Value;

            if (model.Network.Value != null) {
               createSpec.DeviceChange.Append(BuildNetworkCard(model.Network.Value));
            }

            if (model.Disk.Value != null) {
               createSpec.DeviceChange.Append(BuildDisk(model.Disk.Value));
            }

            if (model.Install.Value != null) {
               Vm.Device.VirtualDeviceSpec install = BuildInstallSpec(model.Install.Value);
               if (install != null) {
                  createSpec.DeviceChange.Append(install);
               }
               // Boot options are set whenever an install source exists, including net boot, which
               // adds no device.
               createSpec.BootOptions = BuildBootOptions(model.Install.Value, createSpec.DeviceChange);
            }

            return createSpec;

         }
         /// <summary>
         /// Creates a card of the chosen adapter type with a generated address and wake-on-LAN on,
         /// backed by that type's own network backing type.
         /// </summary>
         private Vm.Device.VirtualDeviceSpec BuildNetworkCard(NetworkSpec srcSpec) { // returns Device VirtualDeviceSpec
            Vm.Device.VirtualEthernetCard ethernetCard = (Vm.Device.VirtualEthernetCard) Vm.Device.VirtualEthernetCard.New(srcSpec.NIC);
            ethernetCard.WakeOnLanEnabled = true;
            ethernetCard.AddressType = "generated";
            // The backing type is looked up by name as a nested type of the chosen card type, so
            // each selectable card type must declare one.
            Type nicBInfo = srcSpec.NIC.GetNestedType("NetworkBackingInfo");
            Vm.Device.VirtualEthernetCard.NetworkBackingInfo backingInfo = (Vm.Device.VirtualEthernetCard.NetworkBackingInfo)
               Vm.Device.VirtualEthernetCard.NetworkBackingInfo.New(nicBInfo);
            backingInfo.DeviceName = srcSpec.NetworkName;
            // The instance ID is set through the concrete backing type of the emulated or
            // synthetic card.
            if (backingInfo is Xhm.VirtualSyntheticCard.NetworkBackingInfo) {
               ((Xhm.VirtualSyntheticCard.NetworkBackingInfo)backingInfo).InstanceId = srcSpec.NetworkId;
            } else if (backingInfo is Xhm.VirtualEmulatedCard.NetworkBackingInfo) {
               ((Xhm.VirtualEmulatedCard.NetworkBackingInfo)backingInfo).InstanceId = srcSpec.NetworkId;
            }
            ethernetCard.Backing = backingInfo;
            // Starts connected and is guest-controllable.
            ethernetCard.Connectable = GetConnectSpec(true);
            ethernetCard.Key = -100;

            // Generate Device VirtualDeviceSpec
            Vm.Device.VirtualDeviceSpec deviceSpec = Vm.Device.VirtualDeviceSpec.NewInstance();
            deviceSpec.Operation_ = Vm.Device.VirtualDeviceSpec.Operation.add;
            deviceSpec.Device = ethernetCard;
            return deviceSpec;
         }
         /// <summary>
         /// Builds a disk on IDE controller 0, unit 0. A new disk gets a VHD backing at its
         /// location (or the default disk location) joined with the file name, a maximum size in
         /// bytes and a create file operation. An existing disk gets a dynamic VHD backing at its
         /// path and no file operation.
         /// </summary>
         private Vm.Device.VirtualDeviceSpec BuildDisk(DiskSpec srcSpec) { // returns Device VirtualDeviceSpec
            #region Disk Backing
            Vm.Device.VirtualDisk virtDisk = Vm.Device.VirtualDisk.NewInstance();
            if (srcSpec is DiskNewSpec) {
               DiskNewSpec Spec = (DiskNewSpec)srcSpec;
               virtDisk.CapacityInKB = Spec.SizeKB;
               if (Spec.DiskType == DiskType.Dynamic) {
                  Xhm.VhdDynamicBackingInfo backing = Xhm.VhdDynamicBackingInfo.NewInstance();
                  // Example: location D:\VMs and file vm.vhd give D:\VMs\vm.vhd, and a 1048576 KB
                  // disk gets a maximum size of 1073741824 bytes.
                  backing.Connection = IO.Path.Combine((Spec.Location ?? _hardware.DiskDefaultLocation), Spec.Filename);
                  backing.MaxInternalSize = (Spec.SizeKB * 1024);
                  virtDisk.Backing = backing;
               } else if (Spec.DiskType == DiskType.Fixed) {
                  Xhm.VhdFixedBackingInfo backing = Xhm.VhdFixedBackingInfo.NewInstance();
                  backing.Connection = IO.Path.Combine((Spec.Location ?? _hardware.DiskDefaultLocation), Spec.Filename);
                  backing.MaxInternalSize = (Spec.SizeKB * 1024);
                  virtDisk.Backing = backing;
               }
            } else if (srcSpec is DiskExistingSpec) {
               Xhm.VhdDynamicBackingInfo backing = Xhm.VhdDynamicBackingInfo.NewInstance();
               backing.Connection = ((DiskExistingSpec)srcSpec).FilePath;
               virtDisk.Backing = backing;
            }
            #endregion

            // The disk is not guest-controllable.
            virtDisk.Connectable = GetConnectSpec(false);
            virtDisk.Key = -200;
            // The install CD goes on controller 1, so the disk and the CD never share controller
            // and unit.
            virtDisk.ControllerKey = _hardware.GetIDEControllerKey(0);
            virtDisk.UnitNumber = 0;

            // Specify Device VirtualDeviceSpec
            Vm.Device.VirtualDeviceSpec deviceSpec = Vm.Device.VirtualDeviceSpec.NewInstance();
            deviceSpec.Operation_ = Vm.Device.VirtualDeviceSpec.Operation.add;
            // Only new disks request file creation.
            if (srcSpec is DiskNewSpec) {
               deviceSpec.FileOperation_ = Vm.Device.VirtualDeviceSpec.FileOperation.create;
            }
            deviceSpec.Device = virtDisk;
            return deviceSpec;
         }
         /// <summary>
         /// ISO and physical drive installs both become a CD on IDE controller 1, unit 0, with key
         /// -300. A floppy gets key -400 and no controller here. Net boot returns null, so no
         /// device is added for it.
         /// </summary>
         private Vm.Device.VirtualDeviceSpec BuildInstallSpec(InstallSpec srcSpec) {
            Vm.Device.VirtualDevice virtDevice;
            if (srcSpec is InstallSpecMountIso) {
               InstallSpecMountIso ISOinstaller = (InstallSpecMountIso)srcSpec;
               virtDevice = Vm.Device.VirtualCdrom.NewInstance();
               Vm.Device.VirtualCdrom.IsoBackingInfo cDromBackingInfo = Vm.Device.VirtualCdrom.IsoBackingInfo.NewInstance();
               cDromBackingInfo.FileName = ISOinstaller.Path;
               ((Vm.Device.VirtualCdrom)virtDevice).Backing = cDromBackingInfo;
               virtDevice.Connectable = GetConnectSpec(true);
               virtDevice.Key = -300;
               virtDevice.ControllerKey = _hardware.GetIDEControllerKey(1);
               virtDevice.UnitNumber = 0;
            } else if (srcSpec is InstallSpecPhysicalMedia) {
               InstallSpecPhysicalMedia phyCDROMInstaller = (InstallSpecPhysicalMedia)srcSpec;
               virtDevice = Vm.Device.VirtualCdrom.NewInstance();
               Vm.Device.VirtualCdrom.PassthroughBackingInfo cDromBackingInfo = Vm.Device.VirtualCdrom.PassthroughBackingInfo.NewInstance();
               cDromBackingInfo.DeviceName = phyCDROMInstaller.Drive;
               ((Vm.Device.VirtualCdrom)virtDevice).Backing = cDromBackingInfo;
               virtDevice.Connectable = GetConnectSpec(true);
               virtDevice.Key = -300;
               virtDevice.ControllerKey = _hardware.GetIDEControllerKey(1);
               virtDevice.UnitNumber = 0;
            } else if (srcSpec is InstallSpecMountFloppy) {
               InstallSpecMountFloppy FDinstaller = (InstallSpecMountFloppy)srcSpec;
               virtDevice = Vm.Device.VirtualFloppy.NewInstance();
               Xhm.VfdFloppyBackingInfo.ImageBackingInfo fdBackingInfo = Xhm.VfdFloppyBackingInfo.ImageBackingInfo.NewInstance();
               fdBackingInfo.FileName = FDinstaller.Path;
               ((Vm.Device.VirtualFloppy)virtDevice).Backing = fdBackingInfo;
               virtDevice.Connectable = GetConnectSpec(false);
               virtDevice.Key = -400;
            } else {
               return null;
            }
            Vm.Device.VirtualDeviceSpec deviceSpec = Vm.Device.VirtualDeviceSpec.NewInstance();
            deviceSpec.Operation_ = Vm.Device.VirtualDeviceSpec.Operation.add;
            deviceSpec.Device = virtDevice;
            return deviceSpec;
         }

         /// <summary>
         /// Orders boot devices: the install device first, then every other device present in the
         /// spec, in the order CD, disk, NIC, floppy.
         /// </summary>
         private Vm.BootOptions BuildBootOptions(NWzViewModel.InstallSpec srcSpec, Vm.Device.VirtualDeviceSpecArray devices) {
            int? cdromKey = FindDeviceKey(typeof(Vm.Device.VirtualCdrom), devices);
            int? diskKey = FindDeviceKey(typeof(Vm.Device.VirtualDisk), devices);
            int? nicKey = FindDeviceKey(typeof(Vm.Device.VirtualEthernetCard), devices);
            int? fddKey = FindDeviceKey(typeof(Vm.Device.VirtualFloppy), devices);
            // Each flag starts true when that device is absent, meaning "do not add". Choosing the
            // install device also sets its flag, so no device appears twice.
            bool cdromBoot = (cdromKey == null);
            bool diskBoot = (diskKey == null);
            bool nicBoot = (nicKey == null);
            bool fddBoot = (fddKey == null);
            Vm.BootOptions options = Vm.BootOptions.NewInstance();
            // Example: an ISO install with a disk and a NIC gives keys CD -300, disk -200, NIC
            // -100 and no floppy. The CD comes first, then the disk with key -200, then the NIC
            // with key -100; the floppy is skipped.
            if (srcSpec is NWzViewModel.InstallSpecMountIso || srcSpec is NWzViewModel.InstallSpecPhysicalMedia) {
               options.BootOrder.Append(Vm.BootOptions.BootableCdromDevice.NewInstance()); cdromBoot = true;
            } else if (srcSpec is NWzViewModel.InstallSpecMountFloppy) {
               options.BootOrder.Append(Vm.BootOptions.BootableFloppyDevice.NewInstance()); fddBoot = true;
            } else if (srcSpec is NWzViewModel.InstallSpecNetBoot) {
               Vm.BootOptions.BootableEthernetDevice boot = Vm.BootOptions.BootableEthernetDevice.NewInstance();
               // Uses the key of the NIC that BuildNetworkCard added.
               boot.DeviceKey = nicKey.Value;
               options.BootOrder.Append(boot); nicBoot = true;
            }
            if (!cdromBoot) {
               options.BootOrder.Append(Vm.BootOptions.BootableCdromDevice.NewInstance());
            }
            if (!diskBoot) {
               Vm.BootOptions.BootableDiskDevice boot = Vm.BootOptions.BootableDiskDevice.NewInstance();
               boot.DeviceKey = diskKey.Value;
               options.BootOrder.Append(boot);
            }
            if (!nicBoot) {
               Vm.BootOptions.BootableEthernetDevice boot = Vm.BootOptions.BootableEthernetDevice.NewInstance();
               boot.DeviceKey = nicKey.Value;
               options.BootOrder.Append(boot);
            }
            if (!fddBoot) {
               options.BootOrder.Append(Vm.BootOptions.BootableFloppyDevice.NewInstance());
            }
            return options;
         }

         /// <summary>
         /// Devices are connected now and at power-on; only guest control varies per device.
         /// </summary>
         private static Vm.Device.VirtualDevice.ConnectInfo GetConnectSpec(bool allowGuestCOntrol) {
            Vm.Device.VirtualDevice.ConnectInfo connect = Vm.Device.VirtualDevice.ConnectInfo.NewInstance();
            connect.Connected = true;
            connect.AllowGuestControl = allowGuestCOntrol;
            connect.StartConnected = true;
            return connect;
         }
         /// <summary>
         /// Returns the key of the first device whose type is deviceType or is assignable to it, or
         /// null if there is none.
         /// </summary>
         private static int? FindDeviceKey(Type deviceType, Vm.Device.VirtualDeviceSpecArray devices) {
            foreach (Vm.Device.VirtualDeviceSpec devSpec in devices) {
               if(deviceType.IsAssignableFrom(devSpec.Device.GetType())) {
                  return devSpec.Device.Key;
               }
            }
            return null;
         }
      }
      #endregion

      #region Model Error Mgmt
      /// <summary>
      /// Initializing is set by InitializeModel; Complete or Faulted is set by the server callback.
      /// </summary>
      public enum LoadState { Noninitialized, Initializing, Complete, Faulted  }
      /// <summary>
      /// Set only when the host property fetch fails, and read through Fault.
      /// </summary>
      private Exception _modelError = null;
      public Exception Fault { get { return _modelError; } }
      #endregion
   }

} // ns
