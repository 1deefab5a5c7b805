/*
 * Defines the data object for a conversion job. It holds a name, an optional description, a source
 * ComputerSpec, conversion parameters and an optional flag for shutting down the source. Each
 * value sits in a protected field behind a get/set property, and a typed ArrayObject wrapper holds
 * lists of jobs.
 */
namespace Dorsalix.Converter {
    using System;
    using Vmomi;
    using VirtualInfrastructure;

    [Serializable]
    [VmodlVersion("dorsalix.version.version2")]
    public class ConversionJobSpec : DynamicData {

	/// <summary>
	/// Name, Source and ConversionParams have no [Optional]. Name starts as an empty string, while
	/// the two object fields start null until assigned.
	/// </summary>
	protected string mName = "";
	[FilteredAs("name")]
	public string Name {
	    get {
		return mName;
	    }
	    set {
		mName = value;
	    }
	}

	protected string mDescription;
	[FilteredAs("description")]
        [Optional]
	public string Description {
	    get {
		return mDescription;
	    }
	    set {
		mDescription = value;
	    }
	}

	protected ComputerSpec mSource;
	[FilteredAs("source")]
	public ComputerSpec Source {
	    get {
		return mSource;
	    }
	    set {
		mSource = value;
	    }
	}

	protected ConversionParams mConversionParams;
	[FilteredAs("conversionParams")]
	public ConversionParams ConversionParams {
	    get {
		return mConversionParams;
	    }
	    set {
		mConversionParams = value;
	    }
	}


	/// <summary>
	/// Null means the flag was not given, which stays distinct from an explicit false.
	/// </summary>
	protected bool? mShutdownSource = null;
	[FilteredAs("shutdownSource")]
        [Optional]
	public bool? ShutdownSource {
	    get {
		return mShutdownSource;
	    }
	    set {
		mShutdownSource = value;
	    }
	}

	public static ConversionJobSpec NewInstance() {
	    return (ConversionJobSpec) DataObject.New(typeof(ConversionJobSpec));
	}
    }

    [Serializable]
    public class ConversionJobSpecArray : ArrayObject {
        public ConversionJobSpecArray() { }
        public ConversionJobSpecArray(int capacity) : base(capacity) { }
        public ConversionJobSpecArray(ConversionJobSpec[] c) : base(c) { }
        public static implicit operator ConversionJobSpecArray(ConversionJobSpec[] rhs)
        {
            return new ConversionJobSpecArray(rhs);
        }
        
        /// <summary>
        /// Get-only. The cast throws InvalidCastException if a stored element is not a
        /// ConversionJobSpec.
        /// </summary>
        public new ConversionJobSpec this[int index] {
            get { return (ConversionJobSpec) GetElement(index); }
            
        }

        public void Append(ConversionJobSpec item) { base.Append(item); }
        public void Insert(int index, ConversionJobSpec val) { base.Insert(index, val); }
        public void Remove(ConversionJobSpec item) { base.Remove(item); }
    }
}
