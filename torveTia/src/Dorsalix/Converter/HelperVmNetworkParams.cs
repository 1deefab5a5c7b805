/*
 * Network settings made of a UseDhcp flag and a nested StaticNetworkParams object that carries a
 * hostname, a subnet mask, an optional gateway and DNS lists. The two outer members are
 * independent properties, so the code does not stop both DHCP and static settings from being set
 * at once, or neither. Each of the two types has a typed ArrayObject list wrapper.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;

namespace Dorsalix.Converter
{
   [Serializable, VmodlVersion("xhm.version.version2")]
   public class HelperVmNetworkParams : Vmomi.DynamicData
   {
      /// <summary>
      /// In this static addressing block, Hostname and SubnetMask carry no Optional attribute and
      /// start as empty strings, while the optional members start as null.
      /// </summary>
      [Serializable, VmodlVersion("xhm.version.version2")]
      public class StaticNetworkParams : Vmomi.DynamicData
      {

         /// <summary>
         /// The empty-string default holds only until a caller assigns, and the setter accepts null
         /// as readily as any string.
         /// </summary>
         protected string mHostname = "";
         protected string mSubnetMask = "";
         /// <summary>
         /// This field is optional and has no initializer, so null means no gateway was given.
         /// </summary>
         protected string mGateway;
         /// <summary>
         /// Both DNS lists start as null rather than as empty StringArray objects, so readers must
         /// handle null before indexing.
         /// </summary>
         protected VirtualInfrastructure.StringArray mDnsServers;
         protected VirtualInfrastructure.StringArray mDnsSuffixes;

         public static StaticNetworkParams NewInstance()
         {
            return (StaticNetworkParams)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams));
         }

         [FilteredAs("hostname")]
         public string Hostname
         {
            get { return mHostname; }
            set { mHostname = value; }
         }
         [FilteredAs("subnetMask")]
         public string SubnetMask
         {
            get { return mSubnetMask; }
            set { mSubnetMask = value; }
         }
         [FilteredAs("gateway"), Optional]
         public string Gateway
         {
            get { return mGateway; }
            set { mGateway = value; }
         }
         [FilteredAs("dnsServers"), Optional]
         public VirtualInfrastructure.StringArray DnsServers
         {
            get { return mDnsServers; }
            set { mDnsServers = value; }
         }
         [FilteredAs("dnsSuffixes"), Optional]
         public VirtualInfrastructure.StringArray DnsSuffixes
         {
            get { return mDnsSuffixes; }
            set { mDnsSuffixes = value; }
         }
      }
      [Serializable]
      public class StaticNetworkParamsArray : ArrayObject
      {
         public StaticNetworkParamsArray() { }
         public StaticNetworkParamsArray(int capacity) : base(capacity) { }
         public StaticNetworkParamsArray(Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams[] c) : base(c) { }
         /// <summary>
         /// Implicit conversion from StaticNetworkParams[] through the array constructor.
         /// </summary>
         public static implicit operator Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParamsArray(Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams[] rhs)
         {
            return new Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParamsArray(rhs);
         }

         public Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams this[int index]
         {
            // Get-only indexer that casts the object GetElement returns back to
            // StaticNetworkParams.
            get { return (Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)GetElement(index); }
         }
         public void Append(Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams item)
         {
            base.Append(item);
         }

         public void Insert(int index, Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams val)
         {
            base.Insert(index, val);
         }

         public void Remove(Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams item)
         {
            base.Remove(item);
         }
      }

      /// <summary>
      /// Null means unset, as distinct from an explicit false, so check HasValue before reading
      /// Value.
      /// </summary>
      protected System.Nullable<bool> mUseDhcp = null;
      /// <summary>
      /// The trailing underscore on this field and its property is needed because C# forbids a
      /// member with the same name as the nested StaticNetworkParams type in the same class. The
      /// data-model name stays staticNetworkParams.
      /// </summary>
      protected Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams mStaticNetworkParams_;

      public static HelperVmNetworkParams NewInstance()
      {
         // Creates the object through DataObject.New for this exact type and casts the result
         // back.
         return (HelperVmNetworkParams)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.HelperVmNetworkParams));
      }

      [FilteredAs("useDhcp"), Optional]
      public System.Nullable<bool> UseDhcp
      {
         get { return mUseDhcp; }
         set { mUseDhcp = value; }
      }
      [FilteredAs("staticNetworkParams"), Optional]
      public Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams StaticNetworkParams_
      {
         get { return mStaticNetworkParams_; }
         set { mStaticNetworkParams_ = value; }
      }
   }
   [Serializable]
   public class HelperVmNetworkParamsArray : ArrayObject
   {
      public HelperVmNetworkParamsArray() { }
      public HelperVmNetworkParamsArray(int capacity) : base(capacity) { }
      public HelperVmNetworkParamsArray(Dorsalix.Converter.HelperVmNetworkParams[] c) : base(c) { }
      /// <summary>
      /// Implicit conversion from HelperVmNetworkParams[] through the array constructor.
      /// </summary>
      public static implicit operator Dorsalix.Converter.HelperVmNetworkParamsArray(Dorsalix.Converter.HelperVmNetworkParams[] rhs)
      {
         return new Dorsalix.Converter.HelperVmNetworkParamsArray(rhs);
      }

      public Dorsalix.Converter.HelperVmNetworkParams this[int index]
      {
         get { return (Dorsalix.Converter.HelperVmNetworkParams)GetElement(index); }
      }
      public void Append(Dorsalix.Converter.HelperVmNetworkParams item)
      {
         base.Append(item);
      }

      public void Insert(int index, Dorsalix.Converter.HelperVmNetworkParams val)
      {
         base.Insert(index, val);
      }

      public void Remove(Dorsalix.Converter.HelperVmNetworkParams item)
      {
         base.Remove(item);
      }
   }
}
