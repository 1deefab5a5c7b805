/*
 * Describes where a computer to convert lives, as a ComputerSpec that holds one ComputerLocation.
 * ComputerLocation carries no fields of its own, and the concrete kind is chosen by creating one
 * of its subclasses. LiveComputerLocation and HyperVComputerLocation hold a hostname, port,
 * credentials and SSL checks. VmLocation and its descendants HostedVmLocation and
 * ThirdPartyHostedLocation hold a config file path and passwords. Each type is built through its
 * static NewInstance, and each has an ArrayObject wrapper typed to it.
 */
namespace Dorsalix.Converter {
    using System;
    using Vmomi;
    using VirtualInfrastructure;

    [Serializable]
    [VmodlVersion("dorsalix.version.version2")]
    public class ComputerSpec : DynamicData {

	/// <summary>
	/// Location is the only field here, and unlike most fields in this file it has no [Optional].
	/// It is typed as the base class, so any of the location subclasses below can be stored in it.
	/// </summary>
	protected ComputerLocation mLocation;
	[FilteredAs("location")]
	public ComputerLocation Location {
	    get {
		return mLocation;
	    }
	    set {
		mLocation = value;
	    }
	}

	/// <summary>
	/// This base type has no fields; its subclasses supply the data, so a bare ComputerLocation
	/// carries nothing but its runtime type.
	/// </summary>
	[Serializable]
	[VmodlVersion("dorsalix.version.version2")]
        public class ComputerLocation : DynamicData
        {
	    public static ComputerLocation NewInstance() {
		return (ComputerLocation) DataObject.New(typeof(ComputerLocation));
	    }
        }

        /// <summary>
        /// The implicit operator lets a ComputerLocation[] be assigned where this wrapper is
        /// expected. Append, Insert and Remove accept only ComputerLocation at compile time.
        /// </summary>
        [Serializable]
        public class ComputerLocationArray : ArrayObject
        {
          public ComputerLocationArray(){}
          public ComputerLocationArray(int capacity) : base(capacity){}
          public ComputerLocationArray(ComputerLocation[] c) : base(c){}
          public static implicit operator ComputerLocationArray(ComputerLocation[] rhs)
          {
              return new ComputerLocationArray(rhs);
          }
          
          /// <summary>
          /// Get-only. It hides the base indexer with new and casts each element, so an element of
          /// an unrelated type throws InvalidCastException on read, while subclass instances such
          /// as LiveComputerLocation pass the cast.
          /// </summary>
          public new ComputerLocation this[int index]
          {
              get { return (ComputerLocation) GetElement(index); }
              
          }

          public void Append(ComputerLocation item) { base.Append(item); }
          public void Insert(int index, ComputerLocation val) { base.Insert(index, val); }
          public void Remove(ComputerLocation item) { base.Remove(item); }
        }

	/// <summary>
	/// LiveComputerLocation keeps its own host, port, credential and SSL fields.
	/// HyperVComputerLocation declares a matching set separately, so nothing is shared through
	/// ComputerLocation.
	/// </summary>
	[Serializable]
	[VmodlVersion("dorsalix.version.version2")]
        public class LiveComputerLocation : ComputerLocation
        {
	    /// <summary>
	    /// Hostname and OsType lack [Optional] and start as empty strings rather than null, while
	    /// the optional strings below start null.
	    /// </summary>
	    protected string mHostname = "";
 	    [FilteredAs("hostname")]
	    public string Hostname {
		get { return mHostname ; }
		set { mHostname = value ; }
	    }

	    /// <summary>
	    /// Null means no port was given; this class fills in no default port.
	    /// </summary>
	    protected int? mPort = null;
	    [Optional]
	    [FilteredAs("port")]
	    public int? Port {
		get { return mPort ; }
		set { mPort = value ; }
	    }

	    protected string mUsername;
	    [FilteredAs("username")]
	    [Optional]
	    public string Username {
		get { return mUsername; }
		set { mUsername = value; }
	    }

	    protected string mPassword;
	    [FilteredAs("password")]
	    [Optional]
	    public string Password {
		get { return mPassword; }
		set { mPassword = value; }
	    }

	    protected string mOsType = "";
	    [FilteredAs("osType")]
	    public string OsType {
		get { return mOsType; }
		set { mOsType = value; }
	    }

	    /// <summary>
	    /// A nullable bool gives three states: null (unset), true and false. SslThumbprint is a
	    /// separate optional string, and nothing here ties the two together.
	    /// </summary>
	    protected bool? mVerifyPeer = null;
	    [FilteredAs("verifyPeer")]
	    [Optional]
	    public bool? VerifyPeer {
		get { return mVerifyPeer; }
		set { mVerifyPeer = value; }
	    }

	    protected string mSslThumbprint;
	    [FilteredAs("sslThumbprint")]
	    [Optional]
	    public string SslThumbprint {
		get { return mSslThumbprint; }
		set { mSslThumbprint = value; }
	    }

	    /// <summary>
	    /// Returns the object made by DataObject.New cast to LiveComputerLocation, so a new
	    /// instance begins with the field defaults declared above.
	    /// </summary>
	    public static LiveComputerLocation NewInstance() {
		return (LiveComputerLocation) DataObject.New(typeof(LiveComputerLocation));
	    }
        }

        [Serializable]
        public class LiveComputerLocationArray : ArrayObject
        {
          public LiveComputerLocationArray(){}
          public LiveComputerLocationArray(int capacity) : base(capacity){}
          public LiveComputerLocationArray(LiveComputerLocation[] c) : base(c){}
          public static implicit operator LiveComputerLocationArray(LiveComputerLocation[] rhs)
          {
              return new LiveComputerLocationArray(rhs);
          }
          
          public new LiveComputerLocation this[int index]
          {
              get { return (LiveComputerLocation) GetElement(index); }
              
          }

          public void Append(LiveComputerLocation item) { base.Append(item); }
          public void Insert(int index, LiveComputerLocation val) { base.Insert(index, val); }
          public void Remove(LiveComputerLocation item) { base.Remove(item); }
        }

	/// <summary>
	/// VmLocation adds no fields to ComputerLocation. Because it sits between the base and
	/// HostedVmLocation, a VmLocation reference can hold either hosted kind.
	/// </summary>
	[Serializable]
	[VmodlVersion("dorsalix.version.version2")]
        public class VmLocation : ComputerLocation
        {
	    public static VmLocation NewInstance() {
		return (VmLocation) DataObject.New(typeof(VmLocation));
	    }
        }

        [Serializable]
        public class VmLocationArray : ArrayObject
        {
          public VmLocationArray(){}
          public VmLocationArray(int capacity) : base(capacity){}
          public VmLocationArray(VmLocation[] c) : base(c){}
          public static implicit operator VmLocationArray(VmLocation[] rhs)
          {
              return new VmLocationArray(rhs);
          }
          
          public new VmLocation this[int index]
          {
              get { return (VmLocation) GetElement(index); }
              
          }

          public void Append(VmLocation item) { base.Append(item); }
          public void Insert(int index, VmLocation val) { base.Insert(index, val); }
          public void Remove(VmLocation item) { base.Remove(item); }
        }

	[Serializable]
	[VmodlVersion("dorsalix.version.version2")]
        public class HostedVmLocation : VmLocation
        {
	    /// <summary>
	    /// The enum lists kinds of hosted source. The Type property below is a string, and nothing
	    /// in this class converts between the two.
	    /// </summary>
	    public enum VmType {
		EvtetoVM,
		MicrosoftVirtualPCVM,
		ParallelsVM,
		EvtetoVCBBackup,
		LivestateBackup,
		ShadowProtectBackup,
		AcronisBackup
	    }

	    [Serializable]
	    public class VmTypeArray : ArrayObject
	    {
		public VmTypeArray(){}
		public VmTypeArray(int capacity) : base(capacity){}
		public VmTypeArray(VmType[] c) : base(c){}
		public static implicit operator VmTypeArray(VmType[] rhs)
		{
		    return new VmTypeArray(rhs);
		}
          
		public new VmType this[int index]
		{
		    get { return (VmType) GetElement(index); }
              
		}

		public void Append(VmType item) { base.Append(item); }
		public void Insert(int index, VmType val) { base.Insert(index, val); }
		public void Remove(VmType item) { base.Remove(item); }
	    }

	    /// <summary>
	    /// ConfigFilePath is the only field in this class without [Optional] and starts as an empty
	    /// string. The password and network credential fields start null.
	    /// </summary>
	    protected string mConfigFilePath = "";
 	    [FilteredAs("configFilePath")]
	    public string ConfigFilePath {
		get { return mConfigFilePath ; }
		set { mConfigFilePath = value ; }
	    }

	    /// <summary>
	    /// This Password is a separate field from LiveComputerLocation.Password, since the two
	    /// classes are not related by inheritance.
	    /// </summary>
	    protected string mPassword;
	    [FilteredAs("password")]
	    [Optional]
	    public string Password {
		get { return mPassword; }
		set { mPassword = value; }
	    }

	    protected string mNetworkUsername;
 	    [FilteredAs("networkUsername")]
	    [Optional]
	    public string NetworkUsername {
		get { return mNetworkUsername; }
		set { mNetworkUsername = value; }
	    }

	    protected string mNetworkPassword;
	    [FilteredAs("networkPassword")]
	    [Optional]
	    public string NetworkPassword {
		get { return mNetworkPassword; }
		set { mNetworkPassword = value; }
	    }

	    /// <summary>
	    /// Type is held as a free string, and setting it runs no check against the VmType names.
	    /// </summary>
	    protected string mType;
 	    [FilteredAs("type")]
	    [Optional]
	    public string Type {
		get { return mType; }
		set { mType = value; }
	    }

	    public static HostedVmLocation NewInstance() {
		return (HostedVmLocation) DataObject.New(typeof(HostedVmLocation));
	    }
        }

        [Serializable]
        public class HostedVmLocationArray : ArrayObject
        {
          public HostedVmLocationArray(){}
          public HostedVmLocationArray(int capacity) : base(capacity){}
          public HostedVmLocationArray(HostedVmLocation[] c) : base(c){}
          public static implicit operator HostedVmLocationArray(HostedVmLocation[] rhs)
          {
              return new HostedVmLocationArray(rhs);
          }
          
          /// <summary>
          /// ThirdPartyHostedLocation derives from HostedVmLocation, so elements of either type
          /// pass the cast in this get.
          /// </summary>
          public new HostedVmLocation this[int index]
          {
              get { return (HostedVmLocation) GetElement(index); }
              
          }

          public void Append(HostedVmLocation item) { base.Append(item); }
          public void Insert(int index, HostedVmLocation val) { base.Insert(index, val); }
          public void Remove(HostedVmLocation item) { base.Remove(item); }
        }

	/// <summary>
	/// ThirdPartyHostedLocation adds no fields and inherits everything from HostedVmLocation. The
	/// choice between the two is carried only by the runtime type.
	/// </summary>
	[Serializable]
	[VmodlVersion("dorsalix.version.version2")]
        public class ThirdPartyHostedLocation : HostedVmLocation
        {
	    public static ThirdPartyHostedLocation NewInstance() {
		return (ThirdPartyHostedLocation) DataObject.New(typeof(ThirdPartyHostedLocation));
	    }
        }

        [Serializable]
        public class ThirdPartyHostedLocationArray : ArrayObject
        {
          public ThirdPartyHostedLocationArray(){}
          public ThirdPartyHostedLocationArray(int capacity) : base(capacity){}
          public ThirdPartyHostedLocationArray(ThirdPartyHostedLocation[] c) : base(c){}
          public static implicit operator ThirdPartyHostedLocationArray(ThirdPartyHostedLocation[] rhs)
          {
              return new ThirdPartyHostedLocationArray(rhs);
          }
          
          public new ThirdPartyHostedLocation this[int index]
          {
              get { return (ThirdPartyHostedLocation) GetElement(index); }
              
          }

          public void Append(ThirdPartyHostedLocation item) { base.Append(item); }
          public void Insert(int index, ThirdPartyHostedLocation val) { base.Insert(index, val); }
          public void Remove(ThirdPartyHostedLocation item) { base.Remove(item); }
        }

	/// <summary>
	/// Repeats the host, port, credential and SSL fields of LiveComputerLocation and adds VmName
	/// and VmGUID. Both new fields are optional, so this class requires neither one.
	/// </summary>
	[Serializable]
	[VmodlVersion("dorsalix.version.version2")]
        public class HyperVComputerLocation : ComputerLocation
        {
	    /// <summary>
	    /// As in LiveComputerLocation, Hostname has no [Optional] and defaults to an empty string.
	    /// </summary>
	    protected string mHostname = "";
 	    [FilteredAs("hostname")]
	    public string Hostname {
		get { return mHostname ; }
		set { mHostname = value ; }
	    }

	    protected int? mPort = null;
	    [FilteredAs("port")]
	    [Optional]
	    public int? Port {
		get { return mPort ; }
		set { mPort = value ; }
	    }

	    protected string mUsername;
	    [FilteredAs("username")]
	    [Optional]
	    public string Username {
		get { return mUsername; }
		set { mUsername = value; }
	    }

	    protected string mPassword;
 	    [FilteredAs("password")]
	    [Optional]
	    public string Password {
		get { return mPassword; }
		set { mPassword = value; }
	    }

	    protected string mVmName ;
	    [FilteredAs("vmName")]
	    [Optional]
	    public string VmName {
		get { return mVmName ; }
		set { mVmName = value ; }
	    }

	    /// <summary>
	    /// The GUID is kept as a string, and setting it runs no format check.
	    /// </summary>
	    protected string mVmGUID;
 	    [FilteredAs("vmGUID")]
	    [Optional]
	    public string VmGUID {
		get { return mVmGUID; }
		set { mVmGUID = value; }
	    }

	    protected bool? mVerifyPeer = null;
	    [FilteredAs("verifyPeer")]
	    [Optional]
	    public bool? VerifyPeer {
		get { return mVerifyPeer; }
		set { mVerifyPeer = value; }
	    }

	    protected string mSslThumbprint;
	    [FilteredAs("sslThumbprint")]
	    [Optional]
	    public string SslThumbprint {
		get { return mSslThumbprint; }
		set { mSslThumbprint = value; }
	    }

	    public static HyperVComputerLocation NewInstance() {
		return (HyperVComputerLocation) DataObject.New(typeof(HyperVComputerLocation));
	    }
        }

        [Serializable]
        public class HyperVComputerLocationArray : ArrayObject
        {
          public HyperVComputerLocationArray(){}
          public HyperVComputerLocationArray(int capacity) : base(capacity){}
          public HyperVComputerLocationArray(HyperVComputerLocation[] c) : base(c){}
          public static implicit operator HyperVComputerLocationArray(HyperVComputerLocation[] rhs)
          {
              return new HyperVComputerLocationArray(rhs);
          }
          
          public new HyperVComputerLocation this[int index]
          {
              get { return (HyperVComputerLocation) GetElement(index); }
              
          }

          public void Append(HyperVComputerLocation item) { base.Append(item); }
          public void Insert(int index, HyperVComputerLocation val) { base.Insert(index, val); }
          public void Remove(HyperVComputerLocation item) { base.Remove(item); }
        }

	/// <summary>
	/// Creates through DataObject.New and casts, like each NewInstance in this file. Location stays
	/// null until it is assigned.
	/// </summary>
	public static ComputerSpec NewInstance() {
	    return (ComputerSpec) DataObject.New(typeof(ComputerSpec));
	}
    }

    [Serializable]
    public class ComputerSpecArray : ArrayObject {
        public ComputerSpecArray() { }
        public ComputerSpecArray(int capacity) : base(capacity) { }
        public ComputerSpecArray(ComputerSpec[] c) : base(c) { }
        public static implicit operator ComputerSpecArray(ComputerSpec[] rhs)
        {
            return new ComputerSpecArray(rhs);
        }
        
        /// <summary>
        /// Get-only typed indexer that casts each stored element to ComputerSpec.
        /// </summary>
        public new ComputerSpec this[int index] {
            get { return (ComputerSpec) GetElement(index); }
            
        }

        public void Append(ComputerSpec item) { base.Append(item); }
        public void Insert(int index, ComputerSpec val) { base.Insert(index, val); }
        public void Remove(ComputerSpec item) { base.Remove(item); }
    }
}
