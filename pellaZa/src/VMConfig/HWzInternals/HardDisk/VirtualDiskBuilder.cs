using System;
using System.Collections;
using System.IO;
using VpxClient.Common.ControlBinding;
using Xhm = Dorsalix;
using VI=VirtualInfrastructure.Utils.TypeOps;
using pellaZa.Common;


namespace pellaZa.VMConfig.HWzInternals.HardDisk
{
	/// <summary>
	/// Summary description for VirtualDiskBuilder.
	/// </summary>
	internal class VirtualDiskBuilder : BusDeviceBuilder
	{
	
		/// <summary>
		/// Starts on the "create new disk" path. Setting the choice fires BackingOptionChanged only
		/// when it differs from the switch's current choice.
		/// </summary>
		public VirtualDiskBuilder()
		{
			CreateDiskOption = CreateDiskOptions.CreateDisk;
		}

		#region Public API: Initialize

		/// <summary>
		/// Initialize this builder's with default values.
		/// </summary>
		public override void Initialize()
		{
			// Base initialization runs first, because everything below reads VirtualContext.
			base.Initialize ();

			// Order matters: backing options are looked up on the disk option chosen here, and the
			// backing-option switch reads both the backing options and the scanned raw devices.
			ScanDeviceOptions ();
			ScanBackingOptions ();
			ScanRawDevices ();

			InitializeBackingOptionSwitch ();
			// Hooked after the states are added, so building the switch raises no change
			// notification.
			mBackingOptionSwitch.ChoiceChanged += 
				new EventHandler ( this.mBackingOptionSwitch_ChoiceChanged );

			// Initialize capacity limits

			long recommendedKB = this.VirtualContext.GetGuestOsDescriptor().RecommendedDiskSizeMB;
			// RecommendedDiskSizeMB is in megabytes despite the local's name, so one Megabyte
			// factor gives bytes, e.g. 8192 MB becomes 8192 * 1048576 bytes (8 GB).
			mCapacityInBytes = recommendedKB * Constants.Megabyte;

			// Datastore
			BuildDatastoreSummaryArray();
			
			// Exposes the chosen disk option, SCSI-backed when both buses are offered, to the base
			// builder.
			VirtualDeviceOption = mVirtualDiskOption;
		}

		// Local Storage
		//
		private Vmomi.Datastore.SummaryArray mDatastoreSummaryArray
			= new Vmomi.Datastore.SummaryArray();

		/// <summary>
		/// Picks the disk option to build from. During hot add only plug-and-play options count.
		/// When no option qualifies, the disk option stays as it was and both bus flags stay false.
		/// </summary>
		private void ScanDeviceOptions()
		{
			mVirtualDiskOptionOnSCSI = null;
			mVirtualDiskOptionOnIDE = null;

			ICollection options = this.VirtualContext.GetDeviceOptions( typeof (Vmomi.Vm.Device.VirtualDiskOption ) );
			mScsiSupported = false;
			mIdeSupported = false;

			foreach ( Vmomi.Vm.Device.VirtualDiskOption option in options )
			{
				// With several qualifying options, the last one seen is kept unless the SCSI
				// preference below overrides it.
				if ((  option.PlugAndPlay == true ) || ( this.VirtualContext.IsHotAdd  == false))
				{
					mVirtualDiskOption = option;

					if ( option.ControllerType != null)
					{
						// IsAssignableFrom is true when the option's controller type is the SCSI
						// controller type or one of its base types, so a general controller type
						// can mark both buses as supported.
						if ( option.ControllerType.IsAssignableFrom( typeof( Vmomi.Vm.Device.VirtualSCSIController ) ) )
						{
							mVirtualDiskOptionOnSCSI = option;
							mScsiSupported = true;
						}
						if ( option.ControllerType.IsAssignableFrom( typeof( Vmomi.Vm.Device.VirtualIDEController ) ) )
						{
							mVirtualDiskOptionOnIDE = option;
							mIdeSupported = true;
						}
					}
				}
			}

			// Prefer SCSI when both controllers are supported
			if ( mVirtualDiskOptionOnSCSI != null && mVirtualDiskOptionOnIDE != null )
			{
				mVirtualDiskOption = mVirtualDiskOptionOnSCSI;
			}
		}

		/// <summary>
		/// Each backing option is null when the chosen disk option does not offer it. The order of
		/// the appends fixes the order of the disk-type list.
		/// </summary>
		private void ScanBackingOptions()
		{
			mVhdDynamicBackingOption = FindBackingOption( mVirtualDiskOption, typeof( Xhm.VhdBackingOption.VhdDynamicBackingOption ) )
				as Xhm.VhdBackingOption.VhdDynamicBackingOption;
			mVhdFixedBackingOption = FindBackingOption( mVirtualDiskOption, typeof( Xhm.VhdBackingOption.VhdFixedBackingOption ) )
				as Xhm.VhdBackingOption.VhdFixedBackingOption;
			mVhdDifferencingBackingOption = FindBackingOption( mVirtualDiskOption, typeof( Xhm.VhdBackingOption.VhdDifferencingBackingOption ) )
				as Xhm.VhdBackingOption.VhdDifferencingBackingOption;
			mVhdRawDiskBackingOption = FindBackingOption( mVirtualDiskOption, typeof( Xhm.VhdBackingOption.RawDiskBackingOption ) )
				as Xhm.VhdBackingOption.RawDiskBackingOption;

			if ( mVhdDynamicBackingOption != null )
				mDiskTypeArray.Append( typeof ( Xhm.VhdDynamicBackingInfo ) );
			if ( mVhdFixedBackingOption != null )
				mDiskTypeArray.Append( typeof ( Xhm.VhdFixedBackingInfo ) );
			if ( mVhdDifferencingBackingOption != null)
				mDiskTypeArray.Append( typeof ( Xhm.VhdDifferencingBackingInfo ) );
			if ( mVhdRawDiskBackingOption != null )
				mDiskTypeArray.Append( typeof( Xhm.RawDiskBackingInfo ) );

			// Always starts on SCSI, even when only IDE was found supported.
			Bus = Buses.SCSI;
		}

		/// <summary>
		/// Only IDE physical disks are offered as raw devices. A null entry still produces a
		/// RawDevice, which shows as an empty name.
		/// </summary>
		private void ScanRawDevices()
		{
			ICollection ideDevices = this.VirtualContext.GetDeviceInfos ( typeof ( Vmomi.Vm.IdeDiskDeviceInfo ) );
			foreach ( object item in ideDevices )
				mRawDevices.Add ( new RawDevice ( item as Vmomi.Vm.IdeDiskDeviceInfo ) );
		}

		/// <summary>
		/// Create and Reuse are enabled when any VHD backing exists. Raw device also needs at least
		/// one host disk to pick.
		/// </summary>
		private void InitializeBackingOptionSwitch()
		{
			bool usingVhd = false;
			if ( mVhdDynamicBackingOption != null ||
				mVhdFixedBackingOption != null ||
				mVhdDifferencingBackingOption != null )
				usingVhd = true;

			mBackingOptionSwitch.AddState ( (int) CreateDiskOptions.CreateDisk, usingVhd );
			mBackingOptionSwitch.AddState ( (int) CreateDiskOptions.ReuseDisk, usingVhd );
			mBackingOptionSwitch.AddState ( (int) CreateDiskOptions.RawDevice, mVhdRawDiskBackingOption != null && !mRawDevices.IsEmptySet );
		}

		private void mBackingOptionSwitch_ChoiceChanged( object sender, EventArgs e )
		{
			FireBackingOptionChanged ();
		}
		#endregion

		#region Public API: Backing Options GUI
		// Disk Backing Options
		//
		/// <summary>
		/// CreateDiskOptions is a set of choices presented to the end user
		/// for allocating new backing resource for the virtual disk.
		/// </summary>
		public VirtualDiskBuilder.CreateDiskOptions CreateDiskOption
		{
			get 
			{
				return (CreateDiskOptions) mBackingOptionSwitch.GetChoice ();
			}
			set 
			{
				// Assigning the current value again does nothing and raises no event.
				if ( (int) value != mBackingOptionSwitch.GetChoice () )
				{
					mBackingOptionSwitch.SetChoice ( (int) value );
					FireBackingOptionChanged ();
				}
			}
		}

		/// <summary>
		/// Exposes the IEnum UICmd for the Backing Option drop-down binder.
		/// </summary>
		public IEnum BackingOptionSwitch
		{
			get
			{
				return mBackingOptionSwitch;
			}
		}

		public string DiskName
		{
			get
			{
				return mDiskName;
			}
			set
			{
				mDiskName = value;
			}
		}
		IEnumImpl mBackingOptionSwitch 
			= new IEnumImpl ( 0 );

		#endregion

		#region Public API: Capacity GUI
		// Capacity
		//
		public long CapacityInBytes
		{
			get
			{
				return mCapacityInBytes;
			}
			set
			{
				mCapacityInBytes = value;
			}
		}
		private long mCapacityInBytes 
			= DEFAULT_CAP_BYTES;

		private static readonly long DEFAULT_MIN_CAP;
		private static readonly long DEFAULT_MAX_CAP;
		private static readonly long DEFAULT_CAP_BYTES;

		static VirtualDiskBuilder()
		{
			DEFAULT_CAP_BYTES = 4 * Constants.Gigabyte;
			DEFAULT_MIN_CAP = 1 * Constants.Megabyte;
			DEFAULT_MAX_CAP = 4 * 1024 * Constants.Gigabyte;
		}

		public long MinCapacity
		{
			get
			{
				return mMinCapacity;
			}
			set
			{
				mMinCapacity = value;
			}
		}
		private long mMinCapacity 
			= DEFAULT_MIN_CAP;

		public long MaxCapacity
		{
			get
			{
				return mMaxCapacity;
			}
			set
			{
				mMaxCapacity = value;
			}
		}
		private long mMaxCapacity 
			= DEFAULT_MAX_CAP;

		public string CapacityString
		{
			get
			{
				// Both branches return the stored string, so this is the same as returning
				// mCapacityString directly.
				if ( mCapacityString != string.Empty )
				{
					return mCapacityString;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				mCapacityString = value;
			}
		}
		private string mCapacityString
			= string.Empty;

		/// <summary>
		/// Returns false on overflow and then leaves result untouched, so the caller's starting
		/// value acts as the fallback.
		/// </summary>
		private bool CheckedProduct( long x, long y, ref long result )
		{
			bool valid = false;

			try
			{
				result = checked( x * y );
				valid = true;
			}
			catch ( System.OverflowException )
			{
				valid = false;
			}

			return valid;
		}

		/// <summary>
		/// Min stays 0 and max stays long.MaxValue when the KB-to-byte product overflows. The
		/// datastore's file-size limit can only lower the max.
		/// </summary>
		private void ComputeCapacityLimits()
		{
			long minCap = 0;
			this.CheckedProduct( mVirtualDiskOption.CapacityInKB.Min, Constants.Kilobyte, ref minCap );
			long maxCap = long.MaxValue;
			this.CheckedProduct( mVirtualDiskOption.CapacityInKB.Max, Constants.Kilobyte, ref maxCap );

			mMinCapacity =  minCap;
			mMaxCapacity = maxCap;

			{
				// Now consider host constraints
				//
				if ( Datastore != null )
				{
					Vmomi.Vm.DatastoreInfo datastoreInfo = 
						this.VirtualContext.LookupDatastoreInfo ( Datastore );
					// MaxFileSize is ignored below SmallestValidMaxFileSize, so a tiny or
					// unreported limit does not clamp the disk size.
					if ( datastoreInfo != null 
						&& (datastoreInfo.MaxFileSize >= ConfigHelpers.SmallestValidMaxFileSize )
						&& (datastoreInfo.MaxFileSize < mMaxCapacity ) )
					{
						mMaxCapacity = datastoreInfo.MaxFileSize;
					}
				}
			}
			// Raised on every datastore change, even when the limits did not move.
			if ( CapacityLimitsChanged != null )
			{
				CapacityLimitsChanged( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Get the host freespace in bytes
		/// </summary>
		public long GetDatastoreFreeSpace()
		{
			// Returns 0 when no summary matches the current datastore. If several match, the last
			// match wins.
			long freeSpace = 0;
			Vmomi.Datastore.SummaryArray datastoreSummaryArray = GetDatastoreSummaryArray();
			foreach ( Vmomi.Datastore.Summary summary in datastoreSummaryArray )
			{
				if ( this.VirtualContext.IsPathInDatastore( summary, Datastore ) )
				{
					freeSpace = summary.FreeSpace;
				}
			}
			return freeSpace;
		}

		public event EventHandler CapacityLimitsChanged;
		#endregion

		#region Public API: Disk Type GUI
		// Virtual Disk Backing Type
		//

		public IEnum VirtualDiskBackingTypeSwitch
		{
			get
			{
				return mVirtualDiskBackingTypeSwitch;
			}
		}
		IEnumImpl mVirtualDiskBackingTypeSwitch 
			= new IEnumImpl ( 0 );

		public VirtualDiskType VirtualDiskBackingType
		{
			get 
			{
				return (VirtualDiskType) mVirtualDiskBackingTypeSwitch.GetChoice ();
			}
			set 
			{
				if ( (int) value != mVirtualDiskBackingTypeSwitch.GetChoice () )
				{
					// A disk type that is disabled in the switch falls back to Dynamic, not to the
					// current choice.
					if ( mVirtualDiskBackingTypeSwitch.IsEnabled( (int) value ) )
						mVirtualDiskBackingTypeSwitch.SetChoice ( (int) value );
					else
						// defaulting to dynamic disk type
						mVirtualDiskBackingTypeSwitch.SetChoice ( (int) VirtualDiskType.Dynamic );
				}
			}
		}

		#endregion
		#region Public API: Disk Options Page GUI
		// Advance Option Page
		//
		// Currently there are no control that is implemented 
		// for the OptionPage except one control which allows the
		// user to use the "default" options at all times. If that
		// option is false, then this page is considered to be completed 
		// and is not enabled.
		//
		// In reality, The native VirtualDeviceOption does have more 
		// headers and knobs that could be utilized in the future.
		//

		public bool BoolStoreWithDefault
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the default location for the location disk file.
		/// </summary>
		public string GetDefaultDatastore()
		{
			return this.VirtualContext.DefaultDatastore;
		}

		#endregion
		#region Public API: Raw Device GUI
		// Raw Devices
		//
		public ISingleSelection RawDevices
		{
			get 
			{
				return mRawDevices;
			}
		}
		private SimpleSingleSelection mRawDevices 
			= new SimpleSingleSelection ( typeof (RawDevice ) );
		#endregion
		#region Public API: Existing Disk GUI

		// Exsiting Disk
		//
		private string mVmDiskInfoPath 
			= String.Empty;

		public string VmDiskInfoPath
		{
			get
			{
				return mVmDiskInfoPath;
			}
			set
			{
				mVmDiskInfoPath = value;
			}
		}

		public Vmomi.Host.DatastoreBrowser.VmDiskInfo VmDiskInfo
		{
			get
			{
				return mVmDiskInfo;
			}
			set
			{
				mVmDiskInfo = value;
				if ( mVmDiskInfo != null )
				{
					// If the disk really is existing disk
					mCapacityInBytes = mVmDiskInfo.CapacityKb.Value * 1024;
				}
			}
		}

		public bool IsValidExistingDisk( string path )
		{
			// All is fine, if a valid path/file name is the one being selected
			if ( path != null && path != string.Empty )
				return true;
			else
				return false;
		}
		#endregion

		#region Private API : Events
		/// <summary>
		/// Compute Limits and notify consumers
		/// </summary>
		private void OnDatastoreChanged()
		{
			ComputeCapacityLimits();
		}
		#endregion

		#region Private API : Device and Backing Builders

		protected override Vmomi.Vm.Device.VirtualDevice BuildDevice()
		{
			Vmomi.Vm.Device.VirtualDisk newDevice = null;

			newDevice = Vmomi.Vm.Device.VirtualDisk.NewInstance() ;
			// Rounds up to whole KB so the device is never smaller than the requested bytes, e.g.
			// 1025 bytes becomes 2 KB.
			newDevice.CapacityInKB = ( CapacityInBytes + 1023 ) / 1024;
			AssignDeviceKey ( newDevice );
			return newDevice;
		}

		protected override Vmomi.Vm.Device.VirtualDevice.BackingInfo BuildBackingInfo()
		{
			Vmomi.Vm.Device.VirtualDevice.BackingInfo backingInfo;
			switch ( CreateDiskOption )
			{
				case CreateDiskOptions.CreateDisk:
					// Only the create path requests a file creation. Reuse and raw device attach
					// existing storage.
					this.FileOperation = Vmomi.Vm.Device.VirtualDeviceSpec.FileOperation.create;
					backingInfo = BuildFileBackingInfo();
					break;
				case CreateDiskOptions.ReuseDisk:
					backingInfo = BuildReuseDiskBackingInfo();
					break;
				case CreateDiskOptions.RawDevice:
					backingInfo = BuildRawDeviceBackingInfo();
					break;
				default:
					backingInfo = null;
					break;
			}

			return backingInfo;
		}

		protected override Vmomi.Vm.Device.VirtualDevice.ConnectInfo BuildConnectInfo()
		{
			return this.BuildConnectInfo ( mVirtualDiskOption );
		}

		// helper function to build File Backing
		private Vmomi.Vm.Device.VirtualDevice.BackingInfo BuildFileBackingInfo()
		{
			Vmomi.Vm.Device.VirtualDevice.BackingInfo result = null;

			// Returns null when the matching backing option was not offered.
			switch ( VirtualDiskBackingType )
			{
				case VirtualDiskType.Fixed:
					result = BuildFixedBackingInfo();
					break;
				case VirtualDiskType.Dynamic:
					result = BuildDynamicBackingInfo();
					break;
				case VirtualDiskType.Differencing:
					result = BuildDifferencingBackingInfo();
					break;
			}

			return result;
		}

		// helper function to build Reuse Existing Disk
		private Vmomi.Vm.Device.VirtualDevice.BackingInfo BuildReuseDiskBackingInfo()
		{
			Xhm.VhdDynamicBackingInfo backingInfo 
				= Xhm.VhdDynamicBackingInfo.NewInstance () ;
		
			backingInfo.Connection = BuildBackingInfoFileName();
			// The -1 values leave size and usage unspecified, since the existing file already has
			// them.
			backingInfo.SpaceUsedInByte = -1;
			backingInfo.MaxInternalSize = -1;

			return backingInfo;
		}

		// helper function to build Raw Device
		private Vmomi.Vm.Device.VirtualDevice.BackingInfo BuildRawDeviceBackingInfo()
		{
			Xhm.RawDiskBackingInfo backingInfo
				= Xhm.RawDiskBackingInfo.NewInstance ();

			// This value may or may not have been "set" directly via
			// the RawDevice singleSelect list.
			//
			// If it has been set, then let these it decide what the
			// correct string should be (last state).
			//
			// Otherwise, since a default selection is alway created,
			// whenever the UI is refreshed, unless explicitly unchanged,
			// then we can just pluck the item from there as the default.
			//
			// In case there is nothing to select then just generate
			// an emptys string, but we shouldn't ever rely on this.
			//

			if ( RawDevices.IsEmptySet || RawDevices.SelectedItem == null )
			{
				// An empty host resource comes back when no raw device is selected.
				backingInfo.HostResource = string.Empty;
			}
			else
			{
				backingInfo.HostResource = this.RawDevices.SelectedItem.ToString();
			}

			return backingInfo;
		}
		
		private class RawDevice
		{
			public RawDevice( Vmomi.Vm.IdeDiskDeviceInfo ideInfo )					
			{
				mDeviceName = ideInfo.Name;
			}
			public RawDevice ( string deviceName )
			{
				mDeviceName = deviceName;
			}

			public override string ToString()
			{
				if ( mDeviceName != null ) 
					return mDeviceName;
				else
					return string.Empty;
			}

			private string mDeviceName;
		}

		private Vmomi.Vm.Device.VirtualDevice.BackingInfo BuildFixedBackingInfo()
		{
			if ( mVhdFixedBackingOption != null )
			{
				Xhm.VhdFixedBackingInfo backingInfo 
					= Xhm.VhdFixedBackingInfo.NewInstance ();
				backingInfo.Connection = BuildBackingInfoFileName();
				backingInfo.MaxInternalSize = mCapacityInBytes ;
				return backingInfo;
			}
			else
			{
				return null;
			}
		}

		private Vmomi.Vm.Device.VirtualDevice.BackingInfo BuildDynamicBackingInfo()
		{
			if ( mVhdDynamicBackingOption != null )
			{
				Xhm.VhdDynamicBackingInfo backingInfo 
					= Xhm.VhdDynamicBackingInfo.NewInstance () ;

				backingInfo.Connection = BuildBackingInfoFileName();
				backingInfo.SpaceUsedInByte = -1;
				backingInfo.MaxInternalSize = mCapacityInBytes ;
				
				return backingInfo;
			}
			else
			{
				return null;
			} 
		}

		private Vmomi.Vm.Device.VirtualDevice.BackingInfo BuildDifferencingBackingInfo()
		{
			if ( mVhdDifferencingBackingOption != null )
			{
				Xhm.VhdDifferencingBackingInfo backingInfo 
					= Xhm.VhdDifferencingBackingInfo.NewInstance ();

				backingInfo.Parent = ParentDatastore;
				backingInfo.Connection = BuildBackingInfoFileName();
				backingInfo.SpaceUsedInByte = -1;
				backingInfo.MaxInternalSize = mCapacityInBytes ;
				
				return backingInfo;
			}
			else
			{
				return null;
			}
		}

		private string BuildBackingInfoFileName()
		{
			// Create New   -> datastore\diskname
			// Use Existing -> The existing absolute path

			string result = string.Empty;
			if ( CreateDiskOption == CreateDiskOptions.CreateDisk )
			{
				// Appends the separator to the stored Datastore itself. This setter call changes
				// the value, so it recomputes the capacity limits and raises
				// CapacityLimitsChanged.
				if ( !this.Datastore.EndsWith( @"\" ) )
				{
					this.Datastore += @"\";
				}
				// E.g. datastore "D:\VMs" with disk name "a.vhd" gives "D:\VMs\a.vhd".
				result = this.Datastore + this.DiskName;
			}
			else if ( CreateDiskOption == CreateDiskOptions.ReuseDisk )
			{
				result = this.VmDiskInfoPath;
			}

			return result;
		}

		#endregion

		#region Public Values used for Binding
		// XHM support three types of disks, each corresponding to the 
		// file format that xhm define for a virtual machine's hard disk
		public enum VirtualDiskType
		{
			/// <summary>
			/// The values are the switch indices, and the setter's fallback relies on Dynamic being
			/// 0.
			/// </summary>
			Dynamic = 0,
			Fixed = 1,
			Differencing = 2
		}

		// new virtual disk could be creat from three sources
		// user can pick from scratch, from existing disks, from raw device disks
		public enum CreateDiskOptions
		{
			CreateDisk,//create from scratch
			ReuseDisk,	//from existing disk
			RawDevice	//from raw device
		}
		#endregion	 

		#region Private API : Datastore Helpers
		public string Datastore
		{
			set
			{
				// Limits are recomputed only when the value actually changes.
				if (value != mDatastore ) 
				{
					mDatastore = value;
					OnDatastoreChanged();
				}
			}
			get
			{
				return mDatastore;
			}
		}
		private string mDatastore;

		public string ParentDatastore
		{
			set
			{
				mParentDatastore = value;
			}
			get
			{
				return mParentDatastore;
			}
		}
		private string mParentDatastore;

		public VirtualInfrastructure.TypeArray DiskTypes
		{
			get
			{
				return mDiskTypeArray;
			}
		}
		private VirtualInfrastructure.TypeArray mDiskTypeArray = new VirtualInfrastructure.TypeArray();

		/// <summary>
		/// Build the collection of datastores.
		/// - Only include datastores that are not read-only.
		/// </summary>
		private void BuildDatastoreSummaryArray()
		{
			mDatastoreSummaryArray = new Vmomi.Datastore.SummaryArray();

			if ( this.VirtualContext != null )
			{
				Vmomi.Datastore.SummaryArray datastoreSummaryArray 
					= this.VirtualContext.GetDatastoreSummaryArray();

				foreach ( Vmomi.Datastore.Summary summary in datastoreSummaryArray )
				{
					if ( summary != null )
					{
						string name = summary.Name;
						Vmomi.Vm.DatastoreInfo datastoreInfo = 
							this.VirtualContext.LookupDatastoreInfo( name ); 
						// Datastores reported in read-only mode are left out, so new disks are
						// only offered writable targets.
						if ( datastoreInfo == null || !IsReadOnlyDatastore( datastoreInfo ) )
						{
							this.mDatastoreSummaryArray.Append( summary );
						}
					}
				}
			}
		}

		public Vmomi.Datastore.SummaryArray GetDatastoreSummaryArray()
		{
			if ( mDatastoreSummaryArray != null )
			{
				// Hands out a clone so callers cannot change the cached list.
				Vmomi.Datastore.SummaryArray result = mDatastoreSummaryArray.ValueClone () as Vmomi.Datastore.SummaryArray;
				return result;
			}
			else
				return new Vmomi.Datastore.SummaryArray();
		}

		private static bool IsReadOnlyDatastore( Vmomi.Vm.DatastoreInfo datastoreInfo )
		{
			string readOnlyModeName = VI.ServerGivenEnumName ( Vmomi.Host.MountInfo.AccessMode.readOnly );
			bool ignorCase = true;
			// Compares without regard to case against the server's name for read-only mode.
			int diff = String.Compare ( datastoreInfo.Mode, readOnlyModeName, ignorCase );
			return diff == 0;
		}

		#endregion

		#region Private Values

		private Vmomi.Vm.Device.VirtualDiskOption mVirtualDiskOption;
		private Vmomi.Vm.Device.VirtualDiskOption mVirtualDiskOptionOnSCSI;
		private Vmomi.Vm.Device.VirtualDiskOption mVirtualDiskOptionOnIDE;
		
		private Xhm.VhdBackingOption.VhdDynamicBackingOption mVhdDynamicBackingOption; 
		private Xhm.VhdBackingOption.VhdFixedBackingOption mVhdFixedBackingOption;
		private Xhm.VhdBackingOption.VhdDifferencingBackingOption mVhdDifferencingBackingOption;
		private Xhm.VhdBackingOption.RawDiskBackingOption mVhdRawDiskBackingOption;

		private string mDiskName = null;
		private Vmomi.Host.DatastoreBrowser.VmDiskInfo mVmDiskInfo;

		#endregion
	}
}
