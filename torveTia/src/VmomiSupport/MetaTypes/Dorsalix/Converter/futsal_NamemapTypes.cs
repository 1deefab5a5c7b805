/*
 * Builds typed property paths over converter data objects and faults, so callers can name nested
 * fields by chaining properties instead of writing path strings. Each class's static PropertyPath
 * returns a root instance for its mirrored type with an empty path. Every instance property
 * returns a new object whose path is the current _Path, then _Resolver, then the field's wire
 * name. Leaves are VirtualInfrastructure.PropertyPath objects tagged with the field's CLR type.
 * Nested objects return another meta class, so the chain continues. Nothing is cached, so every
 * access allocates a fresh object. The using directive lets unqualified MethodFault and
 * StringArray resolve.
 */
using VmomiSupport.MetaTypes.Vmomi;
namespace VmomiSupport.MetaTypes.Dorsalix.Converter {
   /// <summary>
   /// Roots paths at the conversion options object. Its leaves are all nullable booleans. Its two
   /// object-valued getters, CloningParams and HelperVmNetworkParams, hand the extended path to
   /// those meta classes.
   /// </summary>
   public class ConversionParams : VmomiSupport.MetaTypes.Vmomi.DynamicData {
      /// <summary>
      /// pt and pp go straight to the base. The static PropertyPath passes the mirrored type and an
      /// empty string. Child getters pass _Provider and an already extended path, so pp always
      /// holds the full path from the root object.
      /// </summary>
      public ConversionParams(System.Type pt, string pp) : base(pt,pp) { }
      /// <summary>
      /// Returns this class's own MirroredType. Each class redeclares that field as private, so a
      /// subclass such as ManagedVmLocation reports its own mirrored type, not its parent's.
      /// </summary>
      protected override System.Type GetMyType() { return MirroredType; }
      /// <summary>
      /// Starting point for building paths. The result has an empty _Path, so a first-level child's
      /// path is just _Resolver followed by the field name, for example "" + _Resolver + "doClone".
      /// </summary>
      public static ConversionParams PropertyPath {
         get { return new ConversionParams(MirroredType,""); }
      }
      /// <summary>
      /// Leaf for the doClone field. The typeof(bool?) argument records the field's value type as a
      /// nullable bool rather than a plain bool.
      /// </summary>
      public VirtualInfrastructure.PropertyPath DoClone {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "doClone", typeof(bool?)); }
      }
      /// <summary>
      /// Unlike the leaves, this getter returns the CloningParams meta class, so callers can keep
      /// chaining into its members under the wire name cloningParams.
      /// </summary>
      public VmomiSupport.MetaTypes.Dorsalix.Converter.CloningParams CloningParams {
         get { return new VmomiSupport.MetaTypes.Dorsalix.Converter.CloningParams(_Provider, _Path + _Resolver + "cloningParams"); }
      }
      public VirtualInfrastructure.PropertyPath DoInstallTools {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "doInstallTools", typeof(bool?)); }
      }
      public VirtualInfrastructure.PropertyPath DoUninstallAgent {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "doUninstallAgent", typeof(bool?)); }
      }
      public VirtualInfrastructure.PropertyPath PowerOnTargetVM {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "powerOnTargetVM", typeof(bool?)); }
      }
      public VirtualInfrastructure.PropertyPath RemoveRestoreCheckpoints {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "removeRestoreCheckpoints", typeof(bool?)); }
      }
      /// <summary>
      /// Trace: ConversionParams.PropertyPath.HelperVmNetworkParams.UseDhcp concatenates "" + R +
      /// "helperVmNetworkParams" + R + "useDhcp", where R is the _Resolver of each level in turn.
      /// </summary>
      public VmomiSupport.MetaTypes.Dorsalix.Converter.HelperVmNetworkParams HelperVmNetworkParams {
         get { return new VmomiSupport.MetaTypes.Dorsalix.Converter.HelperVmNetworkParams(_Provider, _Path + _Resolver + "helperVmNetworkParams"); }
      }
      /// <summary>
      /// C# runs this static initializer before the field is first read, so the PropertyPath getter
      /// above sees the assigned type even though it is declared earlier.
      /// </summary>
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.ConversionParams);
   }
   /// <summary>
   /// Roots paths at the helper VM network settings: a useDhcp flag and a nested static-settings
   /// object.
   /// </summary>
   public class HelperVmNetworkParams : VmomiSupport.MetaTypes.Vmomi.DynamicData {
      public HelperVmNetworkParams(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static HelperVmNetworkParams PropertyPath {
         get { return new HelperVmNetworkParams(MirroredType,""); }
      }
      public VirtualInfrastructure.PropertyPath UseDhcp {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "useDhcp", typeof(bool?)); }
      }
      /// <summary>
      /// The trailing underscore keeps this property's name distinct from the nested class
      /// StaticNetworkParams below. C# forbids a member that shares its name with a nested type of
      /// the same class, so renaming it to match would not compile.
      /// </summary>
      public VmomiSupport.MetaTypes.Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams StaticNetworkParams_ {
         get { return new VmomiSupport.MetaTypes.Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams(_Provider, _Path + _Resolver + "staticNetworkParams"); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.HelperVmNetworkParams);
      /// <summary>
      /// Nested meta class whose mirrored type is the nested
      /// HelperVmNetworkParams.StaticNetworkParams. Reached through StaticNetworkParams_, its paths
      /// sit under the staticNetworkParams segment of the outer path.
      /// </summary>
      public class StaticNetworkParams : VmomiSupport.MetaTypes.Vmomi.DynamicData {
         public StaticNetworkParams(System.Type pt, string pp) : base(pt,pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         /// <summary>
         /// A root built here starts with an empty path. Its fields are therefore named relative to
         /// the static settings object itself, not relative to an enclosing HelperVmNetworkParams.
         /// </summary>
         public static HelperVmNetworkParams.StaticNetworkParams PropertyPath {
            get { return new HelperVmNetworkParams.StaticNetworkParams(MirroredType,""); }
         }
         public VirtualInfrastructure.PropertyPath Hostname {
            get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "hostname", typeof(string)); }
         }
         public VirtualInfrastructure.PropertyPath SubnetMask {
            get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "subnetMask", typeof(string)); }
         }
         public VirtualInfrastructure.PropertyPath Gateway {
            get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "gateway", typeof(string)); }
         }
         /// <summary>
         /// List-valued fields return a StringArray object built from the same provider and
         /// extended path, rather than a PropertyPath leaf tagged with a value type.
         /// </summary>
         public StringArray DnsServers {
            get { return new StringArray(_Provider, _Path + _Resolver + "dnsServers"); }
         }
         public StringArray DnsSuffixes {
            get { return new StringArray(_Provider, _Path + _Resolver + "dnsSuffixes"); }
         }
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams);
      }
   }
   /// <summary>
   /// Single-leaf path class: the only field it exposes is vmxDatastoreName, a string.
   /// </summary>
   public class StorageParams : VmomiSupport.MetaTypes.Vmomi.DynamicData {
      public StorageParams(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static StorageParams PropertyPath {
         get { return new StorageParams(MirroredType,""); }
      }
      public VirtualInfrastructure.PropertyPath VmxDatastoreName {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "vmxDatastoreName", typeof(string)); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.StorageParams);
   }
   /// <summary>
   /// Roots paths at the target VM spec. It has three string leaves plus a location whose getter
   /// returns the VmLocation base class.
   /// </summary>
   public class TargetVmSpec : VmomiSupport.MetaTypes.Vmomi.DynamicData {
      public TargetVmSpec(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static TargetVmSpec PropertyPath {
         get { return new TargetVmSpec(MirroredType,""); }
      }
      public VirtualInfrastructure.PropertyPath Name {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "name", typeof(string)); }
      }
      /// <summary>
      /// The declared and constructed type here is VmLocation. Fields that only ManagedVmLocation
      /// declares, such as vimConnect, are therefore not reachable from this getter's result. Paths
      /// into them start from TargetVmSpec.ManagedVmLocation.PropertyPath.
      /// </summary>
      public VmomiSupport.MetaTypes.Dorsalix.Converter.TargetVmSpec.VmLocation Location {
         get { return new VmomiSupport.MetaTypes.Dorsalix.Converter.TargetVmSpec.VmLocation(_Provider, _Path + _Resolver + "location"); }
      }
      public VirtualInfrastructure.PropertyPath ProductVersion_ {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "productVersion", typeof(string)); }
      }
      public VirtualInfrastructure.PropertyPath HardwareVersion {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "hardwareVersion", typeof(string)); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.TargetVmSpec);
      /// <summary>
      /// Declares no fields of its own. ManagedVmLocation derives from it and adds the placement
      /// fields.
      /// </summary>
      public class VmLocation : VmomiSupport.MetaTypes.Vmomi.DynamicData {
         public VmLocation(System.Type pt, string pp) : base(pt,pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static TargetVmSpec.VmLocation PropertyPath {
            get { return new TargetVmSpec.VmLocation(MirroredType,""); }
         }
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.TargetVmSpec.VmLocation);
      }
      /// <summary>
      /// Passes pt and pp through VmLocation's constructor down to DynamicData. It exposes
      /// placement both as object-valued meta types (VimConnect, VmFolder, Host, ResourcePool,
      /// ComputeResource) and as plain string name leaves.
      /// </summary>
      public class ManagedVmLocation : VmomiSupport.MetaTypes.Dorsalix.Converter.TargetVmSpec.VmLocation {
         public ManagedVmLocation(System.Type pt, string pp) : base(pt,pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static TargetVmSpec.ManagedVmLocation PropertyPath {
            get { return new TargetVmSpec.ManagedVmLocation(MirroredType,""); }
         }
         public VmomiSupport.MetaTypes.Dorsalix.Converter.VimConnectionSpec VimConnect {
            get { return new VmomiSupport.MetaTypes.Dorsalix.Converter.VimConnectionSpec(_Provider, _Path + _Resolver + "vimConnect"); }
         }
         /// <summary>
         /// VmFolder, Host, ResourcePool and ComputeResource return the Vmomi meta types, built
         /// with the same provider and extended path, so further navigation follows those types'
         /// own members.
         /// </summary>
         public VmomiSupport.MetaTypes.Vmomi.Folder VmFolder {
            get { return new VmomiSupport.MetaTypes.Vmomi.Folder(_Provider, _Path + _Resolver + "vmFolder"); }
         }
         public VmomiSupport.MetaTypes.Vmomi.HostSystem Host {
            get { return new VmomiSupport.MetaTypes.Vmomi.HostSystem(_Provider, _Path + _Resolver + "host"); }
         }
         public VmomiSupport.MetaTypes.Vmomi.ResourcePool ResourcePool {
            get { return new VmomiSupport.MetaTypes.Vmomi.ResourcePool(_Provider, _Path + _Resolver + "resourcePool"); }
         }
         public VmomiSupport.MetaTypes.Vmomi.ComputeResource ComputeResource {
            get { return new VmomiSupport.MetaTypes.Vmomi.ComputeResource(_Provider, _Path + _Resolver + "computeResource"); }
         }
         /// <summary>
         /// String name counterparts of the object references above, each a plain string leaf under
         /// its own wire name.
         /// </summary>
         public VirtualInfrastructure.PropertyPath VmFolderName {
            get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "vmFolderName", typeof(string)); }
         }
         public VirtualInfrastructure.PropertyPath HostName {
            get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "hostName", typeof(string)); }
         }
         public VirtualInfrastructure.PropertyPath ResourcePoolName {
            get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "resourcePoolName", typeof(string)); }
         }
         public VirtualInfrastructure.PropertyPath ComputeResourceName {
            get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "computeResourceName", typeof(string)); }
         }
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.TargetVmSpec.ManagedVmLocation);
      }
   }
   /// <summary>
   /// Roots paths at the connection spec. Its only field is credentials, typed as the
   /// VimCredentials base class.
   /// </summary>
   public class VimConnectionSpec : VmomiSupport.MetaTypes.Vmomi.DynamicData {
      public VimConnectionSpec(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static VimConnectionSpec PropertyPath {
         get { return new VimConnectionSpec(MirroredType,""); }
      }
      /// <summary>
      /// As with TargetVmSpec.Location, this returns the base VimCredentials. The cookie field of
      /// SessionVimCredentials is reached from
      /// VimConnectionSpec.SessionVimCredentials.PropertyPath, not through this getter.
      /// </summary>
      public VmomiSupport.MetaTypes.Dorsalix.Converter.VimConnectionSpec.VimCredentials Credentials {
         get { return new VmomiSupport.MetaTypes.Dorsalix.Converter.VimConnectionSpec.VimCredentials(_Provider, _Path + _Resolver + "credentials"); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.VimConnectionSpec);
      public class VimCredentials : VmomiSupport.MetaTypes.Vmomi.DynamicData {
         public VimCredentials(System.Type pt, string pp) : base(pt,pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static VimConnectionSpec.VimCredentials PropertyPath {
            get { return new VimConnectionSpec.VimCredentials(MirroredType,""); }
         }
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.VimConnectionSpec.VimCredentials);
      }
      /// <summary>
      /// Subclass that adds a cookie string leaf. From its PropertyPath root, Cookie's path is "" +
      /// _Resolver + "cookie".
      /// </summary>
      public class SessionVimCredentials : VmomiSupport.MetaTypes.Dorsalix.Converter.VimConnectionSpec.VimCredentials {
         public SessionVimCredentials(System.Type pt, string pp) : base(pt,pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static VimConnectionSpec.SessionVimCredentials PropertyPath {
            get { return new VimConnectionSpec.SessionVimCredentials(MirroredType,""); }
         }
         public VirtualInfrastructure.PropertyPath Cookie {
            get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "cookie", typeof(string)); }
         }
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials);
      }
   }
}
namespace VmomiSupport.MetaTypes.Dorsalix.Fault {
   /// <summary>
   /// Fault meta class deriving from MethodFault, which resolves through the using directive at the
   /// top. It declares no fields and is the base of ConverterError below.
   /// </summary>
   public class XhmServerFault : MethodFault {
      public XhmServerFault(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static XhmServerFault PropertyPath {
         get { return new XhmServerFault(MirroredType,""); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Fault.XhmServerFault);
   }
}
namespace VmomiSupport.MetaTypes.Dorsalix.Converter.Fault {
   /// <summary>
   /// Direct parent of each of the seven converter fault classes that follow. It adds no fields
   /// itself.
   /// </summary>
   public class ConverterError : VmomiSupport.MetaTypes.Dorsalix.Fault.XhmServerFault {
      public ConverterError(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static ConverterError PropertyPath {
         get { return new ConverterError(MirroredType,""); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.Fault.ConverterError);
   }
   public class ConverterServerError : VmomiSupport.MetaTypes.Dorsalix.Converter.Fault.ConverterError {
      public ConverterServerError(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static ConverterServerError PropertyPath {
         get { return new ConverterServerError(MirroredType,""); }
      }
      public VirtualInfrastructure.PropertyPath CauseMessage {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "causeMessage", typeof(string)); }
      }
      /// <summary>
      /// Cause returns the Vmomi MethodFault meta type, so a path can continue from this error into
      /// the nested fault's members. CauseMessage above is a separate string leaf.
      /// </summary>
      public VmomiSupport.MetaTypes.Vmomi.MethodFault Cause {
         get { return new VmomiSupport.MetaTypes.Vmomi.MethodFault(_Provider, _Path + _Resolver + "cause"); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.Fault.ConverterServerError);
   }
   public class UnsupportedConverterVersion : VmomiSupport.MetaTypes.Dorsalix.Converter.Fault.ConverterError {
      public UnsupportedConverterVersion(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static UnsupportedConverterVersion PropertyPath {
         get { return new UnsupportedConverterVersion(MirroredType,""); }
      }
      /// <summary>
      /// CurrentVersion and SupportedVersion are independent string leaves. Neither path refers to
      /// the other.
      /// </summary>
      public VirtualInfrastructure.PropertyPath CurrentVersion {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "currentVersion", typeof(string)); }
      }
      public VirtualInfrastructure.PropertyPath SupportedVersion {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "supportedVersion", typeof(string)); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.Fault.UnsupportedConverterVersion);
   }
   /// <summary>
   /// AgentNotFound, AgentRebootPending and ConversionInProgress declare no fields. Each differs
   /// from ConverterError only in the mirrored type its GetMyType and PropertyPath use.
   /// </summary>
   public class AgentNotFound : VmomiSupport.MetaTypes.Dorsalix.Converter.Fault.ConverterError {
      public AgentNotFound(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static AgentNotFound PropertyPath {
         get { return new AgentNotFound(MirroredType,""); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.Fault.AgentNotFound);
   }
   public class AgentRebootPending : VmomiSupport.MetaTypes.Dorsalix.Converter.Fault.ConverterError {
      public AgentRebootPending(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static AgentRebootPending PropertyPath {
         get { return new AgentRebootPending(MirroredType,""); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.Fault.AgentRebootPending);
   }
   public class ConversionInProgress : VmomiSupport.MetaTypes.Dorsalix.Converter.Fault.ConverterError {
      public ConversionInProgress(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static ConversionInProgress PropertyPath {
         get { return new ConversionInProgress(MirroredType,""); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.Fault.ConversionInProgress);
   }
   public class ConversionSourceSSLVerification : VmomiSupport.MetaTypes.Dorsalix.Converter.Fault.ConverterError {
      public ConversionSourceSSLVerification(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static ConversionSourceSSLVerification PropertyPath {
         get { return new ConversionSourceSSLVerification(MirroredType,""); }
      }
      /// <summary>
      /// Besides hostname and sslThumbprint, this fault has a nullable bool selfSigned leaf and a
      /// certificate leaf.
      /// </summary>
      public VirtualInfrastructure.PropertyPath Hostname {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "hostname", typeof(string)); }
      }
      public VirtualInfrastructure.PropertyPath SslThumbprint {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "sslThumbprint", typeof(string)); }
      }
      public VirtualInfrastructure.PropertyPath SelfSigned {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "selfSigned", typeof(bool?)); }
      }
      public VirtualInfrastructure.PropertyPath SslCertificate {
         // This leaf's value type is SSLCertificateDataArray, so the whole array is addressed as
         // one typed value. The list fields in StaticNetworkParams instead return StringArray
         // objects.
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "sslCertificate", typeof(global::Dorsalix.SSLCertificateDataArray)); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.Fault.ConversionSourceSSLVerification);
   }
   public class ConverterConnectionError : VmomiSupport.MetaTypes.Dorsalix.Converter.Fault.ConverterError {
      public ConverterConnectionError(System.Type pt, string pp) : base(pt,pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static ConverterConnectionError PropertyPath {
         get { return new ConverterConnectionError(MirroredType,""); }
      }
      /// <summary>
      /// The one field this fault adds is a string leaf named connectionErrorMessage.
      /// </summary>
      public VirtualInfrastructure.PropertyPath ConnectionErrorMessage {
         get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "connectionErrorMessage", typeof(string)); }
      }
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.Fault.ConverterConnectionError);
   }
}
