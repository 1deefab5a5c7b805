/*
 * Describes a target VM by a required Name and Location plus optional product and hardware version
 * strings. Location is typed as the empty base VmLocation, so it can hold any subclass.
 * ManagedVmLocation is the subclass defined here; it adds a connection spec and placement given as
 * managed-object references, as names, or both. The ProductVersion enum lists product lines, while
 * the ProductVersion_ property stores a plain string. Every type here has a typed ArrayObject list
 * wrapper.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;

namespace Dorsalix.Converter
{
   [Serializable, VmodlVersion("xhm.version.version2")]
   public class TargetVmSpec : Vmomi.DynamicData
   {
      /// <summary>
      /// The members have no explicit values, so they number from 0 in declaration order:
      /// Workstation5x is 0, Vserver1x is 5 and Ace26x is 18. Inserting a member anywhere but at
      /// the end shifts the numbers of all later members.
      /// </summary>
      public enum ProductVersion
      {
         Workstation5x,
         Workstation6x,
         Workstation65x,
         Workstation7x,
         Workstation8x,
         Vserver1x,
         Vserver2x,
         Player1x,
         Player2x,
         Player25x,
         Player3x,
         Player4x,
         Fusion1x,
         Fusion2x,
         Fusion3x,
         Fusion4x,
         Ace2x,
         Ace25x,
         Ace26x,
      }

      /// <summary>
      /// Typed list of enum values whose indexer unboxes each element from GetElement back to
      /// ProductVersion.
      /// </summary>
      [Serializable]
      public class ProductVersionArray : ArrayObject
      {
         public ProductVersionArray() { }
         public ProductVersionArray(int capacity) : base(capacity) { }
         public ProductVersionArray(Dorsalix.Converter.TargetVmSpec.ProductVersion[] c) : base(c) { }
         /// <summary>
         /// Implicit conversion from a ProductVersion[] through the array constructor.
         /// </summary>
         public static implicit operator Dorsalix.Converter.TargetVmSpec.ProductVersionArray(Dorsalix.Converter.TargetVmSpec.ProductVersion[] rhs)
         {
            return new Dorsalix.Converter.TargetVmSpec.ProductVersionArray(rhs);
         }

         public Dorsalix.Converter.TargetVmSpec.ProductVersion this[int index]
         {
            get { return (Dorsalix.Converter.TargetVmSpec.ProductVersion)GetElement(index); }
         }
         public void Append(Dorsalix.Converter.TargetVmSpec.ProductVersion item)
         {
            base.Append(item);
         }

         public void Insert(int index, Dorsalix.Converter.TargetVmSpec.ProductVersion val)
         {
            base.Insert(index, val);
         }

         public void Remove(Dorsalix.Converter.TargetVmSpec.ProductVersion item)
         {
            base.Remove(item);
         }
      }
      /// <summary>
      /// This type declares no members of its own and serves as the declared type of the Location
      /// property, with ManagedVmLocation as its subclass here.
      /// </summary>
      [Serializable, VmodlVersion("xhm.version.version2")]
      public class VmLocation : Vmomi.DynamicData
      {

         public static VmLocation NewInstance()
         {
            // Uses DataObject.New with this exact type, so call ManagedVmLocation.NewInstance
            // instead to get the subclass.
            return (VmLocation)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.TargetVmSpec.VmLocation));
         }
      }
      [Serializable]
      public class VmLocationArray : ArrayObject
      {
         public VmLocationArray() { }
         public VmLocationArray(int capacity) : base(capacity) { }
         public VmLocationArray(Dorsalix.Converter.TargetVmSpec.VmLocation[] c) : base(c) { }
         public static implicit operator Dorsalix.Converter.TargetVmSpec.VmLocationArray(Dorsalix.Converter.TargetVmSpec.VmLocation[] rhs)
         {
            return new Dorsalix.Converter.TargetVmSpec.VmLocationArray(rhs);
         }

         public Dorsalix.Converter.TargetVmSpec.VmLocation this[int index]
         {
            get { return (Dorsalix.Converter.TargetVmSpec.VmLocation)GetElement(index); }
         }
         public void Append(Dorsalix.Converter.TargetVmSpec.VmLocation item)
         {
            base.Append(item);
         }

         public void Insert(int index, Dorsalix.Converter.TargetVmSpec.VmLocation val)
         {
            base.Insert(index, val);
         }

         public void Remove(Dorsalix.Converter.TargetVmSpec.VmLocation item)
         {
            base.Remove(item);
         }
      }
      /// <summary>
      /// Adds a required VimConnect spec and optional placement details to VmLocation.
      /// </summary>
      [Serializable, VmodlVersion("xhm.version.version2")]
      public class ManagedVmLocation : Dorsalix.Converter.TargetVmSpec.VmLocation
      {

         /// <summary>
         /// This is the only member of the class without Optional, yet it has no initializer, so it
         /// starts as null until set.
         /// </summary>
         protected Dorsalix.Converter.VimConnectionSpec mVimConnect;
         /// <summary>
         /// The folder, host, resource pool and compute resource each appear twice: as a
         /// managed-object reference here and as a name string below. The setters do not tie the
         /// pairs together, so both, one or neither can be set.
         /// </summary>
         protected Vmomi.Folder mVmFolder;
         protected Vmomi.HostSystem mHost;
         protected Vmomi.ResourcePool mResourcePool;
         protected Vmomi.ComputeResource mComputeResource;
         /// <summary>
         /// Name forms of the four references above, all starting as null to mean not given.
         /// </summary>
         protected string mVmFolderName;
         protected string mHostName;
         protected string mResourcePoolName;
         protected string mComputeResourceName;

         public static ManagedVmLocation NewInstance()
         {
            // Factory creation through DataObject.New for this exact type, and the cast expects a
            // ManagedVmLocation back.
            return (ManagedVmLocation)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.TargetVmSpec.ManagedVmLocation));
         }

         [FilteredAs("vimConnect")]
         public Dorsalix.Converter.VimConnectionSpec VimConnect
         {
            get { return mVimConnect; }
            set { mVimConnect = value; }
         }
         [FilteredAs("vmFolder"), Optional]
         public Vmomi.Folder VmFolder
         {
            get { return mVmFolder; }
            set { mVmFolder = value; }
         }
         [FilteredAs("host"), Optional]
         public Vmomi.HostSystem Host
         {
            get { return mHost; }
            set { mHost = value; }
         }
         [FilteredAs("resourcePool"), Optional]
         public Vmomi.ResourcePool ResourcePool
         {
            get { return mResourcePool; }
            set { mResourcePool = value; }
         }
         [FilteredAs("computeResource"), Optional]
         public Vmomi.ComputeResource ComputeResource
         {
            get { return mComputeResource; }
            set { mComputeResource = value; }
         }
         [FilteredAs("vmFolderName"), Optional]
         public string VmFolderName
         {
            get { return mVmFolderName; }
            set { mVmFolderName = value; }
         }
         [FilteredAs("hostName"), Optional]
         public string HostName
         {
            get { return mHostName; }
            set { mHostName = value; }
         }
         [FilteredAs("resourcePoolName"), Optional]
         public string ResourcePoolName
         {
            get { return mResourcePoolName; }
            set { mResourcePoolName = value; }
         }
         [FilteredAs("computeResourceName"), Optional]
         public string ComputeResourceName
         {
            get { return mComputeResourceName; }
            set { mComputeResourceName = value; }
         }
      }
      [Serializable]
      public class ManagedVmLocationArray : ArrayObject
      {
         public ManagedVmLocationArray() { }
         public ManagedVmLocationArray(int capacity) : base(capacity) { }
         public ManagedVmLocationArray(Dorsalix.Converter.TargetVmSpec.ManagedVmLocation[] c) : base(c) { }
         /// <summary>
         /// Implicit conversion from ManagedVmLocation[] through the array constructor.
         /// </summary>
         public static implicit operator Dorsalix.Converter.TargetVmSpec.ManagedVmLocationArray(Dorsalix.Converter.TargetVmSpec.ManagedVmLocation[] rhs)
         {
            return new Dorsalix.Converter.TargetVmSpec.ManagedVmLocationArray(rhs);
         }

         public Dorsalix.Converter.TargetVmSpec.ManagedVmLocation this[int index]
         {
            // Get-only indexer that casts each stored object back to ManagedVmLocation.
            get { return (Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)GetElement(index); }
         }
         public void Append(Dorsalix.Converter.TargetVmSpec.ManagedVmLocation item)
         {
            base.Append(item);
         }

         public void Insert(int index, Dorsalix.Converter.TargetVmSpec.ManagedVmLocation val)
         {
            base.Insert(index, val);
         }

         public void Remove(Dorsalix.Converter.TargetVmSpec.ManagedVmLocation item)
         {
            base.Remove(item);
         }
      }

      /// <summary>
      /// This member carries no Optional attribute, so it starts as an empty string rather than
      /// null, though the setter still accepts null.
      /// </summary>
      protected string mName = "";
      /// <summary>
      /// Because it is typed as the base VmLocation, a ManagedVmLocation can be stored here, and
      /// readers must cast before reading its members. It starts as null even though it is not
      /// marked Optional.
      /// </summary>
      protected Dorsalix.Converter.TargetVmSpec.VmLocation mLocation;
      /// <summary>
      /// The trailing underscore is needed because C# forbids a member with the same name as the
      /// nested ProductVersion enum in the same class. The value is a plain string, and the setter
      /// does not check it against the enum members.
      /// </summary>
      protected string mProductVersion_;
      /// <summary>
      /// Optional free-form string that is null when not given.
      /// </summary>
      protected string mHardwareVersion;

      public static TargetVmSpec NewInstance()
      {
         return (TargetVmSpec)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.TargetVmSpec));
      }

      [FilteredAs("name")]
      public string Name
      {
         get { return mName; }
         set { mName = value; }
      }
      [FilteredAs("location")]
      public Dorsalix.Converter.TargetVmSpec.VmLocation Location
      {
         get { return mLocation; }
         set { mLocation = value; }
      }
      [FilteredAs("productVersion"), Optional]
      public string ProductVersion_
      {
         get { return mProductVersion_; }
         set { mProductVersion_ = value; }
      }
      [FilteredAs("hardwareVersion"), Optional]
      public string HardwareVersion
      {
         get { return mHardwareVersion; }
         set { mHardwareVersion = value; }
      }
   }
   [Serializable]
   public class TargetVmSpecArray : ArrayObject
   {
      public TargetVmSpecArray() { }
      public TargetVmSpecArray(int capacity) : base(capacity) { }
      public TargetVmSpecArray(Dorsalix.Converter.TargetVmSpec[] c) : base(c) { }
      /// <summary>
      /// Implicit conversion from TargetVmSpec[] through the array constructor.
      /// </summary>
      public static implicit operator Dorsalix.Converter.TargetVmSpecArray(Dorsalix.Converter.TargetVmSpec[] rhs)
      {
         return new Dorsalix.Converter.TargetVmSpecArray(rhs);
      }

      public Dorsalix.Converter.TargetVmSpec this[int index]
      {
         // Get-only indexer that casts each stored object back to TargetVmSpec.
         get { return (Dorsalix.Converter.TargetVmSpec)GetElement(index); }
      }
      public void Append(Dorsalix.Converter.TargetVmSpec item)
      {
         base.Append(item);
      }

      public void Insert(int index, Dorsalix.Converter.TargetVmSpec val)
      {
         base.Insert(index, val);
      }

      public void Remove(Dorsalix.Converter.TargetVmSpec item)
      {
         base.Remove(item);
      }
   }
}
