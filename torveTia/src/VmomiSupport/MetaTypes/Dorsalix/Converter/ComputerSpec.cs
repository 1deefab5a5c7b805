/*
 * Models a source-computer spec as path views. ComputerSpec exposes one Location accessor, and the
 * nested location classes form a hierarchy rooted at ComputerLocation, with branches for live
 * machines, for hosted VMs (with a third-party leaf below them) and for Hyper-V hosts. Every view
 * is built from a provider and a path, and accessors append _Resolver and a wire name to return a
 * new view or a typed PropertyPath leaf. Each class overrides GetMyType with its own private
 * MirroredType, so a view reports its most-derived mirrored type even when held in a base-typed
 * variable. Subclasses inherit their parents' accessors, so a ThirdPartyHostedLocation view also
 * offers configFilePath and the other hosted-VM fields.
 */
namespace VmomiSupport.MetaTypes.Dorsalix.Converter
{
   public partial class ComputerSpec : global::VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      /// <summary>
      /// Private to ComputerSpec; each nested location class declares its own MirroredType, which
      /// hides this one within that class.
      /// </summary>
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.ComputerSpec);
      public ComputerSpec(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      protected override System.Type GetMyType()
      {
         return MirroredType;
      }
      /// <summary>
      /// Root view with an empty path; new hides the DynamicData PropertyPath so callers get a root
      /// typed as ComputerSpec.
      /// </summary>
      public static new ComputerSpec PropertyPath
      {
         get
         {
            return new ComputerSpec(MirroredType, "");
         }
      }
      /// <summary>
      /// Returns the base ComputerLocation view. The field accessors shown in this file, such as
      /// hostname or configFilePath, are declared on the subtype views, not on ComputerLocation.
      /// </summary>
      public ComputerSpec.ComputerLocation Location
      {
         get
         {
            return new ComputerSpec.ComputerLocation(this._Provider, this._Path + this._Resolver + "location");
         }
      }
      public partial class ComputerLocation : global::VmomiSupport.MetaTypes.Vmomi.DynamicData
      {
         /// <summary>
         /// Used by GetMyType and the root view of the base location type; because every subclass
         /// overrides GetMyType, only a plain ComputerLocation view reports this value.
         /// </summary>
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.ComputerSpec.ComputerLocation);
         #region . Constructors .

         public ComputerLocation(System.Type pt, string pp) : 
               base(pt, pp)
         {
         }
         #endregion
         protected override System.Type GetMyType()
         {
            return MirroredType;
         }
         /// <summary>
         /// Each get builds a fresh root ComputerLocation view over MirroredType with an empty
         /// path.
         /// </summary>
         public static new ComputerSpec.ComputerLocation PropertyPath
         {
            get
            {
               return new ComputerSpec.ComputerLocation(MirroredType, "");
            }
         }
      }
      public partial class LiveComputerLocation : global::VmomiSupport.MetaTypes.Dorsalix.Converter.ComputerSpec.ComputerLocation
      {
         /// <summary>
         /// LiveComputerLocation derives directly from ComputerLocation, so it shares no accessors
         /// with the hosted-VM or Hyper-V branches.
         /// </summary>
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.ComputerSpec.LiveComputerLocation);
         public LiveComputerLocation(System.Type pt, string pp) : 
               base(pt, pp)
         {
         }
         protected override System.Type GetMyType()
         {
            return MirroredType;
         }
         /// <summary>
         /// Hides the base root so LiveComputerLocation.PropertyPath starts a path typed as this
         /// subclass.
         /// </summary>
         public static new ComputerSpec.LiveComputerLocation PropertyPath
         {
            get
            {
               return new ComputerSpec.LiveComputerLocation(MirroredType, "");
            }
         }
         public global::VirtualInfrastructure.PropertyPath Hostname
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "hostname", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath Port
         {
            get
            {
               // Port and VerifyPeer are typed as nullable value types, and the text fields use
               // string, which also admits null, so every leaf here can carry an unset value.
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "port", typeof(System.Nullable<int>));
            }
         }
         public global::VirtualInfrastructure.PropertyPath Username
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "username", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath Password
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "password", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath OsType
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "osType", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath VerifyPeer
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "verifyPeer", typeof(System.Nullable<bool>));
            }
         }
         public global::VirtualInfrastructure.PropertyPath SslThumbprint
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "sslThumbprint", typeof(string));
            }
         }
      }
      public partial class VmLocation : global::VmomiSupport.MetaTypes.Dorsalix.Converter.ComputerSpec.ComputerLocation
      {
         /// <summary>
         /// Declares no field accessors here. HostedVmLocation derives from it, so a
         /// HostedVmLocation or ThirdPartyHostedLocation view is also a VmLocation view.
         /// </summary>
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.ComputerSpec.VmLocation);
         public VmLocation(System.Type pt, string pp) : 
               base(pt, pp)
         {
         }
         protected override System.Type GetMyType()
         {
            return MirroredType;
         }
         public static new ComputerSpec.VmLocation PropertyPath
         {
            get
            {
               return new ComputerSpec.VmLocation(MirroredType, "");
            }
         }
      }
      public partial class HostedVmLocation : global::VmomiSupport.MetaTypes.Dorsalix.Converter.ComputerSpec.VmLocation
      {
         /// <summary>
         /// Third level of the chain ComputerLocation, VmLocation, HostedVmLocation; GetMyType
         /// below reports this level, not VmLocation.
         /// </summary>
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.ComputerSpec.HostedVmLocation);
         public HostedVmLocation(System.Type pt, string pp) : 
               base(pt, pp)
         {
         }
         protected override System.Type GetMyType()
         {
            return MirroredType;
         }
         public static new ComputerSpec.HostedVmLocation PropertyPath
         {
            get
            {
               return new ComputerSpec.HostedVmLocation(MirroredType, "");
            }
         }
         /// <summary>
         /// ConfigFilePath, NetworkUsername, NetworkPassword and Type are reachable from this class
         /// and from ThirdPartyHostedLocation, which inherits them.
         /// </summary>
         public global::VirtualInfrastructure.PropertyPath ConfigFilePath
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "configFilePath", typeof(string));
            }
         }
         /// <summary>
         /// Redeclared here rather than inherited, because LiveComputerLocation, which also has a
         /// password leaf, is a sibling branch and not an ancestor.
         /// </summary>
         public global::VirtualInfrastructure.PropertyPath Password
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "password", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath NetworkUsername
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "networkUsername", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath NetworkPassword
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "networkPassword", typeof(string));
            }
         }
         /// <summary>
         /// Inside this class and its subclass, an unqualified Type refers to this property, not
         /// System.Type; the code here spells System.Type in full.
         /// </summary>
         public global::VirtualInfrastructure.PropertyPath Type
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "type", typeof(string));
            }
         }
      }
      public partial class ThirdPartyHostedLocation : global::VmomiSupport.MetaTypes.Dorsalix.Converter.ComputerSpec.HostedVmLocation
      {
         /// <summary>
         /// Adds nothing beyond its own mirrored type and root view, and inherits every
         /// HostedVmLocation accessor; GetMyType reports ThirdPartyHostedLocation for its views.
         /// </summary>
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.ComputerSpec.ThirdPartyHostedLocation);
         public ThirdPartyHostedLocation(System.Type pt, string pp) : 
               base(pt, pp)
         {
         }
         protected override System.Type GetMyType()
         {
            return MirroredType;
         }
         public static new ComputerSpec.ThirdPartyHostedLocation PropertyPath
         {
            get
            {
               return new ComputerSpec.ThirdPartyHostedLocation(MirroredType, "");
            }
         }
      }
      public partial class HyperVComputerLocation : global::VmomiSupport.MetaTypes.Dorsalix.Converter.ComputerSpec.ComputerLocation
      {
         /// <summary>
         /// Repeats the LiveComputerLocation connection leaves because the two classes are siblings
         /// under ComputerLocation, and adds vmName and vmGUID as string leaves.
         /// </summary>
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.ComputerSpec.HyperVComputerLocation);
         public HyperVComputerLocation(System.Type pt, string pp) : 
               base(pt, pp)
         {
         }
         protected override System.Type GetMyType()
         {
            return MirroredType;
         }
         public static new ComputerSpec.HyperVComputerLocation PropertyPath
         {
            get
            {
               return new ComputerSpec.HyperVComputerLocation(MirroredType, "");
            }
         }
         public global::VirtualInfrastructure.PropertyPath Hostname
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "hostname", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath Port
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "port", typeof(System.Nullable<int>));
            }
         }
         public global::VirtualInfrastructure.PropertyPath Username
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "username", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath Password
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "password", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath VmName
         {
            get
            {
               // Same pattern as the other leaves: the current path, then _Resolver, then
               // "vmName", typed as string.
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "vmName", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath VmGUID
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "vmGUID", typeof(string));
            }
         }
         public global::VirtualInfrastructure.PropertyPath VerifyPeer
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "verifyPeer", typeof(System.Nullable<bool>));
            }
         }
         public global::VirtualInfrastructure.PropertyPath SslThumbprint
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "sslThumbprint", typeof(string));
            }
         }
      }
   }
}
