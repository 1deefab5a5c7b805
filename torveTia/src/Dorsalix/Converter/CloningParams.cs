/*
 * Declares the optional cloning settings as a data object: a target VM spec, storage parameters
 * and a nested group of basic hardware values. Each is a plain get/set property over a protected
 * field, tagged with a camelCase name in FilteredAs. Instances come from the static NewInstance
 * methods, which call DataObject.New with the type and cast the result. The Array classes wrap
 * ArrayObject so that lists of these objects can be built from plain arrays and read back as their
 * element type.
 */
namespace Dorsalix.Converter {
    using System;
    using Vmomi;
    using VirtualInfrastructure;

    [Serializable]
    [VmodlVersion("dorsalix.version.version2")]
    public class CloningParams : DynamicData {

	/// <summary>
	/// Starts null. All three properties of CloningParams carry [Optional], so any of them may stay
	/// null.
	/// </summary>
	protected TargetVmSpec mTarget;
	[FilteredAs("target")]
        [Optional]
	public TargetVmSpec Target {
	    get {
		return mTarget;
	    }
	    set {
		mTarget = value;
	    }
	}

	protected StorageParams mStorageParams;
	[Optional]
	[FilteredAs("storageParams")]
	public StorageParams StorageParams {
	    get {
		return mStorageParams;
	    }
	    set {
		mStorageParams = value;
	    }
	}

	/// <summary>
	/// The trailing underscore keeps this member's name apart from the nested BasicHardwareParams
	/// class in the same class, because C# forbids a member that shares a nested type's name.
	/// </summary>
	protected BasicHardwareParams mBasicHardwareParams_;
	[Optional]
	[FilteredAs("basicHardwareParams")]
	public BasicHardwareParams BasicHardwareParams_ {
	    get {
		return mBasicHardwareParams_;
	    }
	    set {
		mBasicHardwareParams_ = value;
	    }
	}

	[Serializable]
	[VmodlVersion("dorsalix.version.version2")]
        public class BasicHardwareParams : DynamicData
        {
	    /// <summary>
	    /// Each hardware value is nullable and starts null, so an unset value stays distinct from
	    /// an explicit zero.
	    /// </summary>
	    protected int? mNumCPUs = null;
	    [FilteredAs("numCPUs")]
	    [Optional]
	    public int? NumCPUs {
		get { return mNumCPUs; }
		set { mNumCPUs = value; }
	    }

	    protected int? mNumCoresPerSocket = null;
	    [Optional]
	    [FilteredAs("numCoresPerSocket")]
	    public int? NumCoresPerSocket {
		get { return mNumCoresPerSocket; }
		set { mNumCoresPerSocket = value; }
	    }

	    /// <summary>
	    /// Memory is a long, unlike the int counts above, and no range is checked here.
	    /// </summary>
	    protected long? mMemoryMB = null;
	    [FilteredAs("memoryMB")]
	    [Optional]
	    public long? MemoryMB {
		get { return mMemoryMB; }
		set { mMemoryMB = value; }
	    }

	    public static BasicHardwareParams NewInstance() {
		return (BasicHardwareParams) DataObject.New(typeof(BasicHardwareParams));
	    }
        }

        [Serializable]
        public class BasicHardwareParamsArray : ArrayObject
        {
          public BasicHardwareParamsArray(){}
          public BasicHardwareParamsArray(int capacity) : base(capacity){}
          public BasicHardwareParamsArray(BasicHardwareParams[] c) : base(c){}
          public static implicit operator BasicHardwareParamsArray(BasicHardwareParams[] rhs)
          {
              return new BasicHardwareParamsArray(rhs);
          }
          
          /// <summary>
          /// Get-only. It casts the stored element, so an element of another type throws
          /// InvalidCastException when it is read.
          /// </summary>
          public new BasicHardwareParams this[int index]
          {
              get { return (BasicHardwareParams) GetElement(index); }
              
          }

          public void Append(BasicHardwareParams item) { base.Append(item); }
          public void Insert(int index, BasicHardwareParams val) { base.Insert(index, val); }
          public void Remove(BasicHardwareParams item) { base.Remove(item); }
        }

	public static CloningParams NewInstance() {
	    return (CloningParams) DataObject.New(typeof(CloningParams));
	}
    }

    [Serializable]
    public class CloningParamsArray : ArrayObject {
        public CloningParamsArray() { }
        public CloningParamsArray(int capacity) : base(capacity) { }
        public CloningParamsArray(CloningParams[] c) : base(c) { }
        public static implicit operator CloningParamsArray(CloningParams[] rhs)
        {
            return new CloningParamsArray(rhs);
        }
        
        public new CloningParams this[int index] {
            get { return (CloningParams) GetElement(index); }
            
        }

        public void Append(CloningParams item) { base.Append(item); }
        public void Insert(int index, CloningParams val) { base.Insert(index, val); }
        public void Remove(CloningParams item) { base.Remove(item); }
    }
}
