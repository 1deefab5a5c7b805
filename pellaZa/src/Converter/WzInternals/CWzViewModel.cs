/*
 * Holds the state of a wizard that builds a conversion job from an existing virtual machine to a
 * new target VM. Each input is a ModelField; some pair a preprocessor that normalizes input with a
 * validator that checks it. InitializeModel seeds the name from the source VM and picks a live
 * source spec for a powered-on machine or a cold one otherwise. GetSpec, GetComputerSpec and
 * SummaryDescribe read the fields back into job specs or summary rows without null checks, so
 * InitializeModel and the other fields must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvteTo.CustomControls.Util;
using VpxClientCommon.Util;
using Dorsalix.Converter;
using torveTia;
using pellaZa.Common.Controls;
using pellaZa.Common.WizardModel;

namespace pellaZa.Converter.WzInternals {

   internal class CWzViewModel {

      /// <summary>
      /// Casting null to the Validator delegate type tells the compiler which one-argument
      /// constructor receives it for Host and Datastore.
      /// </summary>
      public CWzViewModel() {
         this.NameAndLoc = new ModelField<NameAndLocSpec>(NamePreprocessor, this.NameValidator);
         this.Source = new ModelField<SourceSpec>(SourcePreprocessor, this.SourceValidator);
         this.SourceSSLThumbprint = new ModelField<string>(this.SourceSSLThumbprintValidator);
         this.Host = new ModelField<Vmomi.HostSystem>((ModelField<Vmomi.HostSystem>.Validator)null);
         this.Datastore = new ModelField<Vmomi.Datastore>((ModelField<Vmomi.Datastore>.Validator)null);
      }

      /// <summary>
      /// Immutable pair of the proposed VM name and its target folder; InitializeModel seeds it
      /// with a null location.
      /// </summary>
      public class NameAndLocSpec {
         public readonly string Name;
         public readonly Vmomi.Folder Location;

         public NameAndLocSpec(
               String name,
               Vmomi.Folder location) {
            this.Name = name;
            this.Location = location;
         }
      }

      public enum LiveSourceType {
         Windows,
         Linux
      }

      /// <summary>
      /// The subtype alone records whether the source machine is reached over the network
      /// (LiveSourceSpec) or not (ColdSourceSpec); GetComputerSpec branches on it.
      /// </summary>
      public abstract class SourceSpec {
      }

      public class ColdSourceSpec : SourceSpec {
      }

      /// <summary>
      /// After SourcePreprocessor any of the strings may be null, which SourceValidator reports as
      /// an empty entry.
      /// </summary>
      public class LiveSourceSpec : SourceSpec {
         public readonly String Username;
         public readonly String Password;
         public readonly String SourceAddress;
         public readonly LiveSourceType SourceType;

         public LiveSourceSpec(
               String user,
               String pass,
               String addr,
               LiveSourceType type) {
            this.Username = user;
            this.Password = pass;
            this.SourceAddress = addr;
            this.SourceType = type;
         }
      }

      /// <summary>
      /// Must run before the spec and summary methods, which dereference SourceVM and the field
      /// values.
      /// </summary>
      internal void InitializeModel(VirtualMachineNode sourceVM) {
         this._sourceVM = sourceVM;
         // The name is cut to NameMaxLength: a 100-character VM name keeps its first 80
         // characters, a 30-character name is kept whole. It is stored without validation.
         this.NameAndLoc.InitNoValidate(new NameAndLocSpec(sourceVM.Name.Substring(0, Math.Min(NameMaxLength, sourceVM.Name.Length)), null));
         // Guest OS is Windows when the guest name is empty or contains "windows" in any case,
         // e.g. "Microsoft Windows Server"; a name like "Ubuntu Linux" gives Linux.
         if (this._sourceVM.PowerState == Vmomi.VirtualMachine.PowerState.poweredOn) {
            var guestOS = this._sourceVM.VmSummary.Guest.GuestFullName;
            var osType = string.IsNullOrEmpty(guestOS) || CWzViewModel.ContainsString(guestOS, WINDOWS_GUEST_ID, StringComparison.OrdinalIgnoreCase)
                  ? CWzViewModel.LiveSourceType.Windows
                  : CWzViewModel.LiveSourceType.Linux;
            // Credentials start blank and the address comes from the guest IP, so this spec would
            // fail SourceValidator; InitNoValidate stores it anyway.
            this.Source.InitNoValidate(new CWzViewModel.LiveSourceSpec("", "", this._sourceVM.VmSummary.Guest.IpAddress, osType));
         } else {
            // A cold spec always passes SourceValidator, since only null or live specs can fail.
            this.Source.ValidateAndSet(new CWzViewModel.ColdSourceSpec());
         }
      }

      /// <summary>
      /// Trims and turns empty or whitespace-only text into null, so validators see one form of
      /// missing: "  " gives null, " a " gives "a".
      /// </summary>
      private static string NormalizeString(string s) {
         if (s == null) {
            return null;
         }
         s = s.Trim();
         return s.Length == 0 ? null : s;
      }

      /// <summary>
      /// Returns false for a null source instead of throwing.
      /// </summary>
      private static Boolean ContainsString(String src, String lookup, StringComparison op) {
         return src == null ? false : src.IndexOf(lookup, op) >= 0;
      }

      /// <summary>
      /// Used for the initial truncation, the length check and the too-long error text.
      /// </summary>
      public int NameMaxLength {
         get {
            return MAX_VM_NAME_LENGTH;
         }
      }

      /// <summary>
      /// Only the name is normalized; the location passes through unchanged. Assumes value is not
      /// null.
      /// </summary>
      private static NameAndLocSpec NamePreprocessor(NameAndLocSpec value) {
         return new NameAndLocSpec(NormalizeString(value.Name), value.Location);
      }

      /// <summary>
      /// Checks run in order: missing name, over-long name, then uniqueness of the name among
      /// virtual machines under the chosen location; the string returned by reference is discarded.
      /// </summary>
      private ModelValidationResult NameValidator(NameAndLocSpec value) {
         if (value.Name == null) {
            return ModelValidationResult.Error(PluginResource.ConvWZ_NameAndLoc_Error_Empty);
         } else if (value.Name.Length > NameMaxLength) {
            return ModelValidationResult.Error(Errors.NameTooLong(NameMaxLength));
         } else {
            string unused = null;
            return Helper.ValidateEntityNameUniqueness(value.Name, typeof(Vmomi.VirtualMachine),
                  null, value.Location, ref unused)
                  ? ModelValidationResult.Ok
                  : ModelValidationResult.Error(PluginResource.ConvWZ_NameAndLoc_Error_DuplicateName);
         }
      }

      /// <summary>
      /// Cold specs pass through as they are; live specs are rebuilt with every string trimmed, the
      /// password included, and the OS type kept.
      /// </summary>
      private static SourceSpec SourcePreprocessor(SourceSpec value) {
         var vmSpec = value as LiveSourceSpec;
         return vmSpec == null
               ? value
               : new CWzViewModel.LiveSourceSpec(
                     NormalizeString(vmSpec.Username),
                     NormalizeString(vmSpec.Password),
                     NormalizeString(vmSpec.SourceAddress),
                     vmSpec.SourceType
               );
      }

      /// <summary>
      /// A null spec gets Bad without a message. For live specs the first failing check wins, and
      /// its second argument ("user", "pass", "addr") names the input at fault.
      /// </summary>
      private ModelValidationResult SourceValidator(SourceSpec value) {
         if (value == null) {
            return ModelValidationResult.Bad;
         }
         var vmSpec = value as LiveSourceSpec;
         if (vmSpec != null) {
            if (vmSpec.Username == null) {
               return ModelValidationResult.Error(PluginResource.ConvWZ_Credentials_Error_User_Empty, "user");
            } else if (vmSpec.Password == null) {
               return ModelValidationResult.Error(PluginResource.ConvWZ_Credentials_Error_Pass_Empty, "pass");
            } else if (vmSpec.SourceAddress == null) {
               return ModelValidationResult.Error(PluginResource.ConvWZ_Credentials_Error_IPAddr_Empty, "addr");
            } else if (!NetworkAddress.ValidateNetworkAddress(vmSpec.SourceAddress,
                  NetworkAddressType.IP_ADDRESS | NetworkAddressType.DOMAIN)) {
               return ModelValidationResult.Error(Errors.BadNetAddress(vmSpec.SourceAddress), "addr");
            }
         }
         return ModelValidationResult.Ok;
      }

      /// <summary>
      /// Any non-empty thumbprint is accepted.
      /// </summary>
      private ModelValidationResult SourceSSLThumbprintValidator(String value) {
         return String.IsNullOrEmpty(value) ? ModelValidationResult.Bad : ModelValidationResult.Ok;
      }

      /// <summary>
      /// Returns a new list of the datastores that are accessible and writable, in input order; the
      /// input list is left unchanged.
      /// </summary>
      public List<DatastoreInfoObj> FilterUsableDatastores(List<DatastoreInfoObj> datastores) {
         var usable = new List<DatastoreInfoObj>();
         foreach (var ds in datastores) {
            if (ds.IsAccessible && !ds.IsReadOnly) {
               usable.Add(ds);
            }
         }
         return usable;
      }

      public ConversionJobSpec GetSpec() {
         // This method assumes that this class has been logically validated, so that it
         // can just grab all fields and assume that they're set.

         var job = ConversionJobSpec.NewInstance();
         // Uses the stored SourceSSLThumbprint, since the parameterless overload passes null.
         job.Source = this.GetComputerSpec();

         var cloning = CloningParams.NewInstance();

         cloning.Target = TargetVmSpec.NewInstance();
         cloning.Target.Name = this.NameAndLoc.Value.Name;
         var managedLoc = TargetVmSpec.ManagedVmLocation.NewInstance();
         cloning.Target.Location = managedLoc;

         managedLoc.VmFolder = this.NameAndLoc.Value.Location;
         // Folder names go through NameOf, so a folder directly under a datacenter is recorded by
         // the datacenter's name.
         managedLoc.VmFolderName = CWzViewModel.NameOf(this.NameAndLoc.Value.Location);
         managedLoc.Host = this.Host.Value;
         managedLoc.HostName = CWzViewModel.NameOf(this.Host.Value);

         var sessCreds = VimConnectionSpec.SessionVimCredentials.NewInstance();
         // The target connection reuses the session cookie of the service that owns the source VM
         // instead of a user name and password.
         sessCreds.Cookie = this.SourceVM.Owner.Service.VCService.SessionCookie.ToString();

         managedLoc.VimConnect = VimConnectionSpec.NewInstance();
         managedLoc.VimConnect.Credentials = sessCreds;

         cloning.StorageParams = StorageParams.NewInstance();
         cloning.StorageParams.VmxDatastoreName = this.Datastore.Value.GetName();

         job.ConversionParams = ConversionParams.NewInstance();
         job.ConversionParams.CloningParams = cloning;
         return job;
      }

      public ComputerSpec GetComputerSpec() {
         return this.GetComputerSpec(null);
      }

      /// <summary>
      /// A non-null thumbprint overrides the stored one; null falls back to SourceSSLThumbprint.
      /// Both location kinds set VerifyPeer.
      /// </summary>
      public ComputerSpec GetComputerSpec(String thumbprint) {
         var spec = ComputerSpec.NewInstance();
         ComputerSpec.ComputerLocation location;
         var liveSource = this.Source.Value as CWzViewModel.LiveSourceSpec;
         if (thumbprint == null) {
            thumbprint = this.SourceSSLThumbprint.Value;
         }
         if (liveSource != null) {
            var liveLoc = ComputerSpec.LiveComputerLocation.NewInstance();
            liveLoc.Username = liveSource.Username;
            liveLoc.Password = liveSource.Password;
            liveLoc.Hostname = liveSource.SourceAddress;
            // Maps the enum to the strings "windowsOs" and "linuxOs".
            liveLoc.OsType = liveSource.SourceType == CWzViewModel.LiveSourceType.Windows ? "windowsOs" : "linuxOs";
            liveLoc.SslThumbprint = thumbprint;
            liveLoc.VerifyPeer = true;
            location = liveLoc;
         } else {
            // A source that is not live is described by a HyperVComputerLocation carrying only the
            // thumbprint.
            var coldLoc = ComputerSpec.HyperVComputerLocation.NewInstance();
            coldLoc.SslThumbprint = thumbprint;
            coldLoc.VerifyPeer = true;
            location = coldLoc;
         }

         spec.Location = location;
         return spec;
      }

      /// <summary>
      /// An iterator: rows are produced only as the result is enumerated, from the field values at
      /// that moment. Address and OS rows appear only for a live source.
      /// </summary>
      public IEnumerable<KeyValuePair<String, String>> SummaryDescribe() {
         yield return new KeyValuePair<String, String>(PluginResource.ConvWZ_Summary_SrcVMName_Key, this.SourceVM.Name);

         var live = this.Source.Value as CWzViewModel.LiveSourceSpec;
         if (live != null) {
            yield return new KeyValuePair<String, String>(PluginResource.ConvWZ_Summary_SrcVMAddress_Key, live.SourceAddress);
            var os = live.SourceType == CWzViewModel.LiveSourceType.Windows
                  ? PluginResource.ConvWZ_Summary_SrcOC_Value_Windows
                  : PluginResource.ConvWZ_Summary_SrcOC_Value_Linux;
            yield return new KeyValuePair<String, String>(PluginResource.ConvWZ_Summary_SrcOC_Key, os);
         }

         yield return new KeyValuePair<String, String>(PluginResource.ConvWZ_Summary_NewVMName_Key, this.NameAndLoc.Value.Name);
         yield return new KeyValuePair<String, String>(PluginResource.ConvWZ_Summary_DstFolder_Key, CWzViewModel.NameOf(this.NameAndLoc.Value.Location));
         yield return new KeyValuePair<String, String>(PluginResource.ConvWZ_Summary_DstHost_Key, CWzViewModel.NameOf(this.Host.Value));
         yield return new KeyValuePair<String, String>(PluginResource.ConvWZ_Summary_DstDatastore_Key, CWzViewModel.NameOf(this.Datastore.Value));
      }

      /// <summary>
      /// A Folder whose topology parent is a Datacenter is shown by the datacenter's name; every
      /// other entity, nested folders included, is shown by its own name.
      /// </summary>
      private static String NameOf(Vmomi.ManagedEntity entity) {
         var topo = entity.Service.Inventory.Topology;
         if (entity is Vmomi.Folder) {
            var dc = topo.ParentOf(entity) as Vmomi.Datacenter;
            if (dc != null) {
               entity = dc;
            }
         }
         return topo.NameOf(entity);
      }

      /// <summary>
      /// Returns the thumbprint of the first VIM endpoint whose protocol equals the server-side
      /// name of HTTPS, or null when no endpoint matches.
      /// </summary>
      private static String GetVcEndpointSSLThmbrpint(VmomiSupport.VcService vc) {
         var wantedProto = VirtualInfrastructure.Utils.TypeOps.ServerGivenEnumName(
               Vmomi.ServiceDirectory.ServiceProtocol.HTTPS);
         foreach (var ep in vc.VimEndpoints) {
            if (ep.Protocol == wantedProto) {
               return ep.SslThumbprint;
            }
         }
         return null;
      }

      private VirtualMachineNode _sourceVM;

      public VirtualMachineNode SourceVM {
         get {
            return this._sourceVM;
         }
      }

      public readonly ModelField<NameAndLocSpec> NameAndLoc;
      public readonly ModelField<SourceSpec> Source;
      public readonly ModelField<String> SourceSSLThumbprint;
      public readonly ModelField<Vmomi.HostSystem> Host;
      public readonly ModelField<Vmomi.Datastore> Datastore;

      /// <summary>
      /// Backs NameMaxLength.
      /// </summary>
      private const int MAX_VM_NAME_LENGTH = 80;
      /// <summary>
      /// Matched as a substring of the guest full name, ignoring case.
      /// </summary>
      private const String WINDOWS_GUEST_ID = "windows";

   }

}
