/*
 * Declares the data objects and one managed-object proxy for a virtual infrastructure SOAP
 * binding: two VHD disk backings, emulated and synthetic Ethernet cards with their own network
 * backings, emulated card options, and a VirtualMachine handle. The data objects are plain
 * property bags whose FilteredAs attributes give each field's wire name, and each one is created
 * through the DataObject.New factory rather than a constructor. Every type has a companion
 * ArrayObject subclass that adds a typed indexer, typed Append/Insert/Remove and an implicit
 * conversion from a plain C# array. VirtualMachine holds no state of its own; each property getter
 * or operation forwards a metadata descriptor to InvokePropertyGet or InvokeMethod, in a
 * synchronous form and in an async form that takes a return handler.
 */
using System;
using System.Collections;
using VirtualInfrastructure;
using VirtualInfrastructure.Soap;
namespace Dorsalix{
   #pragma warning disable 1591

   
   /// <summary>
   /// Describes a dynamic VHD disk backing. All six fields are marked Optional and the value-typed
   /// ones are Nullable, so a field that was never set reads as null and stays distinct from a real
   /// 0 or false.
   /// </summary>
   [System.Serializable]
   [VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
   public class VhdDynamicBackingInfo : Vmomi.Vm.Device.VirtualDevice.BackingInfo {
      
      /// <summary>
      /// Builds the object through the DataObject.New factory, passing this exact type, and casts
      /// the returned object back to VhdDynamicBackingInfo.
      /// </summary>
      public static VhdDynamicBackingInfo NewInstance() {
         return (VhdDynamicBackingInfo) DataObject.New(typeof(VhdDynamicBackingInfo));
      }
      
      /// <summary>
      /// Null means the value was not set; 0 is a legitimate byte count, which is why a plain long
      /// is not used here.
      /// </summary>
      protected System.Nullable<long> mSpaceUsedInByte = default(System.Nullable<long>);
      [FilteredAs("spaceUsedInByte")]
      [Optional]
      public System.Nullable<long> SpaceUsedInByte {
         get {
            return mSpaceUsedInByte;
         }
         set {
            mSpaceUsedInByte = value;
         }
      }

      /// <summary>
      /// Reference field with no initializer, so it is null until assigned.
      /// </summary>
      protected string mUuid;
      [FilteredAs("uuid")]
      [Optional]
      public string Uuid {
         get {
            return mUuid;
         }
         set {
            mUuid = value;
         }
      }

      /// <summary>
      /// Plain string that starts as null, unlike the InstanceId fields of the network backings
      /// further down, which start as an empty string.
      /// </summary>
      protected string mConnection;
      [FilteredAs("connection")]
      [Optional]
      public string Connection {
         get {
            return mConnection;
         }
         set {
            mConnection = value;
         }
      }

      /// <summary>
      /// Three-state flag: null (not set), true or false.
      /// </summary>
      protected System.Nullable<bool> mInSavedState = default(System.Nullable<bool>);
      [FilteredAs("inSavedState")]
      [Optional]
      public System.Nullable<bool> InSavedState {
         get {
            return mInSavedState;
         }
         set {
            mInSavedState = value;
         }
      }

      /// <summary>
      /// Three-state flag, defaulting to null rather than false.
      /// </summary>
      protected System.Nullable<bool> mInUse = default(System.Nullable<bool>);
      [FilteredAs("inUse")]
      [Optional]
      public System.Nullable<bool> InUse {
         get {
            return mInUse;
         }
         set {
            mInUse = value;
         }
      }

      /// <summary>
      /// Nullable long, so an unset size reads as null and is not confused with a size of 0.
      /// </summary>
      protected System.Nullable<long> mMaxInternalSize = default(System.Nullable<long>);
      [FilteredAs("maxInternalSize")]
      [Optional]
      public System.Nullable<long> MaxInternalSize {
         get {
            return mMaxInternalSize;
         }
         set {
            mMaxInternalSize = value;
         }
      }
   }
   /// <summary>
   /// Typed collection of dynamic VHD backings. It adds compile-time element typing over
   /// ArrayObject and stores no data of its own.
   /// </summary>
   [System.Serializable]
   public class VhdDynamicBackingInfoArray : ArrayObject {

      public VhdDynamicBackingInfoArray() { }

      public VhdDynamicBackingInfoArray(int capacity) : base(capacity) { }
      /// <summary>
      /// Hands the array to the base as an ICollection, so the new collection starts out with the
      /// same elements in the same order.
      /// </summary>
      public VhdDynamicBackingInfoArray(VhdDynamicBackingInfo[] c) : base((ICollection) c) {}

      /// <summary>
      /// Lets a plain array be assigned where this collection type is expected. For example,
      /// assigning new[] { a, b } produces a two-element collection through the ICollection
      /// constructor above.
      /// </summary>
      public static implicit operator VhdDynamicBackingInfoArray(VhdDynamicBackingInfo[]  rhs) {
         return new VhdDynamicBackingInfoArray(rhs);
      }

      /// <summary>
      /// Read-only indexer. It has no setter, so an element at a given position is replaced with
      /// Remove followed by Insert.
      /// </summary>
      public VhdDynamicBackingInfo this[int index] {
         get {
            // Casts the stored element. A null element comes back as null, and an element of
            // another type throws InvalidCastException.
            return (VhdDynamicBackingInfo)GetElement(index);
         }
      }

      /// <summary>
      /// Typed wrapper, so only VhdDynamicBackingInfo values can be appended through this overload.
      /// </summary>
      public void Append(VhdDynamicBackingInfo item) {
         base.Append(item);
      }

      /// <summary>
      /// Typed wrapper over the base Insert; index handling is left to ArrayObject.
      /// </summary>
      public void Insert(int index, VhdDynamicBackingInfo val) {
         base.Insert(index, val);
      }

      /// <summary>
      /// Typed wrapper over the base Remove; how a match is found is left to ArrayObject.
      /// </summary>
      public void Remove(VhdDynamicBackingInfo item) {
         base.Remove(item);
      }
   }
   
   /// <summary>
   /// Describes a fixed VHD disk backing. Its fields match VhdDynamicBackingInfo except that it has
   /// no SpaceUsedInByte.
   /// </summary>
   [System.Serializable]
   [VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
   public class VhdFixedBackingInfo : Vmomi.Vm.Device.VirtualDevice.BackingInfo {
      
      /// <summary>
      /// Created through DataObject.New with this type, then cast back.
      /// </summary>
      public static VhdFixedBackingInfo NewInstance() {
         return (VhdFixedBackingInfo) DataObject.New(typeof(VhdFixedBackingInfo));
      }
      
      /// <summary>
      /// Optional string; it is null until set.
      /// </summary>
      protected string mUuid;
      [FilteredAs("uuid")]
      [Optional]
      public string Uuid {
         get {
            return mUuid;
         }
         set {
            mUuid = value;
         }
      }

      /// <summary>
      /// Optional string; it is null until set.
      /// </summary>
      protected string mConnection;
      [FilteredAs("connection")]
      [Optional]
      public string Connection {
         get {
            return mConnection;
         }
         set {
            mConnection = value;
         }
      }

      /// <summary>
      /// Nullable flag; null means it was not set.
      /// </summary>
      protected System.Nullable<bool> mInSavedState = default(System.Nullable<bool>);
      [FilteredAs("inSavedState")]
      [Optional]
      public System.Nullable<bool> InSavedState {
         get {
            return mInSavedState;
         }
         set {
            mInSavedState = value;
         }
      }

      /// <summary>
      /// Nullable flag; null means it was not set.
      /// </summary>
      protected System.Nullable<bool> mInUse = default(System.Nullable<bool>);
      [FilteredAs("inUse")]
      [Optional]
      public System.Nullable<bool> InUse {
         get {
            return mInUse;
         }
         set {
            mInUse = value;
         }
      }

      /// <summary>
      /// Nullable long; null means it was not set.
      /// </summary>
      protected System.Nullable<long> mMaxInternalSize = default(System.Nullable<long>);
      [FilteredAs("maxInternalSize")]
      [Optional]
      public System.Nullable<long> MaxInternalSize {
         get {
            return mMaxInternalSize;
         }
         set {
            mMaxInternalSize = value;
         }
      }
   }
   /// <summary>
   /// Typed collection of fixed VHD backings, built in the same way as the dynamic backing
   /// collection.
   /// </summary>
   [System.Serializable]
   public class VhdFixedBackingInfoArray : ArrayObject {

      public VhdFixedBackingInfoArray() { }

      public VhdFixedBackingInfoArray(int capacity) : base(capacity) { }
      /// <summary>
      /// Copies the elements of the given array into the collection through the ICollection
      /// constructor.
      /// </summary>
      public VhdFixedBackingInfoArray(VhdFixedBackingInfo[] c) : base((ICollection) c) {}

      /// <summary>
      /// Implicit conversion from a plain array through the constructor above.
      /// </summary>
      public static implicit operator VhdFixedBackingInfoArray(VhdFixedBackingInfo[]  rhs) {
         return new VhdFixedBackingInfoArray(rhs);
      }

      /// <summary>
      /// Get-only typed indexer over GetElement.
      /// </summary>
      public VhdFixedBackingInfo this[int index] {
         get {
            // Cast of the stored element; it fails at run time if the element is not a
            // VhdFixedBackingInfo.
            return (VhdFixedBackingInfo)GetElement(index);
         }
      }

      /// <summary>
      /// Typed Append.
      /// </summary>
      public void Append(VhdFixedBackingInfo item) {
         base.Append(item);
      }

      /// <summary>
      /// Typed Insert.
      /// </summary>
      public void Insert(int index, VhdFixedBackingInfo val) {
         base.Insert(index, val);
      }

      /// <summary>
      /// Typed Remove.
      /// </summary>
      public void Remove(VhdFixedBackingInfo item) {
         base.Remove(item);
      }
   }
   
   /// <summary>
   /// This data object type describes an Emulated Ethernet card device.
   /// </summary>
   [System.Serializable]
   [VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
   public class VirtualEmulatedCard : Vmomi.Vm.Device.VirtualEthernetCard {
      
      /// <summary>
      /// Created through the factory with the exact card type, so the object is this subclass and
      /// not the base Ethernet card.
      /// </summary>
      public static VirtualEmulatedCard NewInstance() {
         return (VirtualEmulatedCard) DataObject.New(typeof(VirtualEmulatedCard));
      }
      
      /// <summary>
      /// Network backing used by emulated cards. It extends the base Ethernet network backing with
      /// an instance identifier.
      /// </summary>
      [System.Serializable]
      [VmodlVersion("xhm.version.version1")]
      public class NetworkBackingInfo : Vmomi.Vm.Device.VirtualEthernetCard.NetworkBackingInfo {
         
         /// <summary>
         /// The new modifier hides the inherited static NewInstance. Static methods are not
         /// virtual, so VirtualEmulatedCard.NetworkBackingInfo.NewInstance() returns this subtype
         /// only when it is called through this nested type's name.
         /// </summary>
         public static new NetworkBackingInfo NewInstance() {
            return (NetworkBackingInfo) DataObject.New(typeof(NetworkBackingInfo));
         }
         
         /// <summary>
         /// Starts as an empty string rather than null and, unlike the VHD fields, is not marked
         /// Optional.
         /// </summary>
         protected string mInstanceId = "";
         [FilteredAs("instanceId")]
         public string InstanceId {
            get {
               return mInstanceId;
            }
            set {
               mInstanceId = value;
            }
         }
      }
      /// <summary>
      /// Collection of emulated-card network backings. It shares its simple name with the nested
      /// collection in VirtualSyntheticCard, so references must go through the outer type.
      /// </summary>
      [System.Serializable]
      public class NetworkBackingInfoArray : ArrayObject {

         public NetworkBackingInfoArray() { }

         public NetworkBackingInfoArray(int capacity) : base(capacity) { }
         /// <summary>
         /// Fills the collection from the given array through the ICollection base constructor.
         /// </summary>
         public NetworkBackingInfoArray(NetworkBackingInfo[] c) : base((ICollection) c) {}

         /// <summary>
         /// Implicit conversion from an array of this nested backing type.
         /// </summary>
         public static implicit operator NetworkBackingInfoArray(NetworkBackingInfo[]  rhs) {
            return new NetworkBackingInfoArray(rhs);
         }

         /// <summary>
         /// Get-only indexer that casts each stored element to the nested NetworkBackingInfo.
         /// </summary>
         public NetworkBackingInfo this[int index] {
            get {
               return (NetworkBackingInfo)GetElement(index);
            }
         }

         /// <summary>
         /// Typed Append.
         /// </summary>
         public void Append(NetworkBackingInfo item) {
            base.Append(item);
         }

         /// <summary>
         /// Typed Insert.
         /// </summary>
         public void Insert(int index, NetworkBackingInfo val) {
            base.Insert(index, val);
         }

         /// <summary>
         /// Typed Remove.
         /// </summary>
         public void Remove(NetworkBackingInfo item) {
            base.Remove(item);
         }
      }
   }
   /// <summary>
   /// Typed collection of emulated cards.
   /// </summary>
   [System.Serializable]
   public class VirtualEmulatedCardArray : ArrayObject {

      public VirtualEmulatedCardArray() { }

      public VirtualEmulatedCardArray(int capacity) : base(capacity) { }
      /// <summary>
      /// Fills the collection from the given array through the ICollection base constructor.
      /// </summary>
      public VirtualEmulatedCardArray(VirtualEmulatedCard[] c) : base((ICollection) c) {}

      /// <summary>
      /// Implicit conversion from VirtualEmulatedCard[].
      /// </summary>
      public static implicit operator VirtualEmulatedCardArray(VirtualEmulatedCard[]  rhs) {
         return new VirtualEmulatedCardArray(rhs);
      }

      /// <summary>
      /// Get-only indexer with a cast to VirtualEmulatedCard.
      /// </summary>
      public VirtualEmulatedCard this[int index] {
         get {
            return (VirtualEmulatedCard)GetElement(index);
         }
      }

      /// <summary>
      /// Typed Append.
      /// </summary>
      public void Append(VirtualEmulatedCard item) {
         base.Append(item);
      }

      /// <summary>
      /// Typed Insert.
      /// </summary>
      public void Insert(int index, VirtualEmulatedCard val) {
         base.Insert(index, val);
      }

      /// <summary>
      /// Typed Remove.
      /// </summary>
      public void Remove(VirtualEmulatedCard item) {
         base.Remove(item);
      }
   }
   
   /// <summary>
   /// This data object type describes options for an Emulated Ethernet card
   /// device.
   /// </summary>
   [System.Serializable]
   [VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
   public class VirtualEmulatedCardOption : Vmomi.Vm.Device.VirtualDeviceOption {
      
      /// <summary>
      /// Created through DataObject.New and cast back to the option type.
      /// </summary>
      public static VirtualEmulatedCardOption NewInstance() {
         return (VirtualEmulatedCardOption) DataObject.New(typeof(VirtualEmulatedCardOption));
      }
      
      /// <summary>
      /// Reference field, null until set. Unlike the VHD fields it is not marked Optional.
      /// </summary>
      protected Vmomi.Option.ChoiceOption mSupportedOUI;
      /// <summary>
      /// Organization unique identifier (OUI) types of MAC
      /// addresses supported by the card.
      /// </summary>
      [FilteredAs("supportedOUI")]
      public Vmomi.Option.ChoiceOption SupportedOUI {
         get {
            return mSupportedOUI;
         }
         set {
            mSupportedOUI = value;
         }
      }

      /// <summary>
      /// Choice option field, null until assigned.
      /// </summary>
      protected Vmomi.Option.ChoiceOption mMacType;
      /// <summary>
      /// MAC address types supported by the card.
      /// </summary>
      [FilteredAs("macType")]
      public Vmomi.Option.ChoiceOption MacType {
         get {
            return mMacType;
         }
         set {
            mMacType = value;
         }
      }

      /// <summary>
      /// Boolean option field, null until assigned.
      /// </summary>
      protected Vmomi.Option.BoolOption mWakeOnLanEnabled;
      /// <summary>
      /// True if Wake On LAN can be enabled for this device.
      /// </summary>
      [FilteredAs("wakeOnLanEnabled")]
      public Vmomi.Option.BoolOption WakeOnLanEnabled {
         get {
            return mWakeOnLanEnabled;
         }
         set {
            mWakeOnLanEnabled = value;
         }
      }

      /// <summary>
      /// Integer option field, null until assigned.
      /// </summary>
      protected Vmomi.Option.IntOption mNumEthernetCards;
      /// <summary>
      /// The number of Ethernet cards supported
      /// </summary>
      [FilteredAs("numEthernetCards")]
      public Vmomi.Option.IntOption NumEthernetCards {
         get {
            return mNumEthernetCards;
         }
         set {
            mNumEthernetCards = value;
         }
      }
   }
   /// <summary>
   /// Typed collection of emulated card options.
   /// </summary>
   [System.Serializable]
   public class VirtualEmulatedCardOptionArray : ArrayObject {

      public VirtualEmulatedCardOptionArray() { }

      public VirtualEmulatedCardOptionArray(int capacity) : base(capacity) { }
      /// <summary>
      /// Fills the collection from the given array through the ICollection base constructor.
      /// </summary>
      public VirtualEmulatedCardOptionArray(VirtualEmulatedCardOption[] c) : base((ICollection) c) {}

      /// <summary>
      /// Implicit conversion from VirtualEmulatedCardOption[].
      /// </summary>
      public static implicit operator VirtualEmulatedCardOptionArray(VirtualEmulatedCardOption[]  rhs) {
         return new VirtualEmulatedCardOptionArray(rhs);
      }

      /// <summary>
      /// Get-only indexer with a cast to the option type.
      /// </summary>
      public VirtualEmulatedCardOption this[int index] {
         get {
            return (VirtualEmulatedCardOption)GetElement(index);
         }
      }

      /// <summary>
      /// Typed Append.
      /// </summary>
      public void Append(VirtualEmulatedCardOption item) {
         base.Append(item);
      }

      /// <summary>
      /// Typed Insert.
      /// </summary>
      public void Insert(int index, VirtualEmulatedCardOption val) {
         base.Insert(index, val);
      }

      /// <summary>
      /// Typed Remove.
      /// </summary>
      public void Remove(VirtualEmulatedCardOption item) {
         base.Remove(item);
      }
   }
   
   /// <summary>
   /// A virtual machine.
   /// </summary>
   [System.Serializable]
   [VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
   public class VirtualMachine : Vmomi.ManagedEntity {

      /// <returns>
      /// The <code>capability</code> property.
      /// </returns>
      [PropertyAccessor("capability")]
      public Vmomi.Vm.Capability GetCapability() {
         // Fetches the remote property through the metadata path descriptor. The result comes back
         // as object, so the cast below throws if the binding returns another type, and a null
         // result stays null.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Capability);
         return (Vmomi.Vm.Capability) ret;
      }

      [Async, PropertyAccessor("capability")]
      public PropertyInvocation GetCapability(PropertyInvocationReturnHandler h) {
         // Async form. It starts the fetch and returns the PropertyInvocation, and the handler
         // receives the value, so no cast happens here.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Capability);
      }

      /// <summary>
      /// Configuration of the VirtualMachine.
      /// </summary>
      /// <returns>
      /// The <code>config</code> property.
      /// </returns>
      [Optional, PropertyAccessor("config")]
      public Vmomi.Vm.ConfigInfo GetConfig() {
         // The property is marked Optional, so callers should expect a null result.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Config);
         return (Vmomi.Vm.ConfigInfo) ret;
      }

      [Async, Optional, PropertyAccessor("config")]
      public PropertyInvocation GetConfig(PropertyInvocationReturnHandler h) {
         // Async form of the config fetch; the handler receives the value.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Config);
      }

      /// <returns>
      /// The <code>environmentBrowser</code> property.
      /// </returns>
      [PropertyAccessor("environmentBrowser")]
      public Vmomi.EnvironmentBrowser GetEnvironmentBrowser() {
         // Synchronous fetch; the returned object is cast to EnvironmentBrowser.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.EnvironmentBrowser);
         return (Vmomi.EnvironmentBrowser) ret;
      }

      [Async, PropertyAccessor("environmentBrowser")]
      public PropertyInvocation GetEnvironmentBrowser(PropertyInvocationReturnHandler h) {
         // Async form; it returns the invocation at once.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.EnvironmentBrowser);
      }

      /// <returns>
      /// The <code>resourceConfig</code> property.
      /// </returns>
      [Optional, PropertyAccessor("resourceConfig")]
      public Vmomi.ResourceConfigSpec GetResourceConfig() {
         // The property is marked Optional, so the result may be null.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ResourceConfig);
         return (Vmomi.ResourceConfigSpec) ret;
      }

      [Optional, Async, PropertyAccessor("resourceConfig")]
      public PropertyInvocation GetResourceConfig(PropertyInvocationReturnHandler h) {
         // Async form of the resourceConfig fetch.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ResourceConfig);
      }

      /// <summary>
      /// Runtime information about this virtual machine
      /// </summary>
      /// <returns>
      /// The <code>runtime</code> property.
      /// </returns>
      [PropertyAccessor("runtime")]
      public Vmomi.Vm.RuntimeInfo GetRuntime() {
         // Synchronous fetch of runtime information, cast to RuntimeInfo.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Runtime);
         return (Vmomi.Vm.RuntimeInfo) ret;
      }

      [Async, PropertyAccessor("runtime")]
      public PropertyInvocation GetRuntime(PropertyInvocationReturnHandler h) {
         // Async form of the runtime fetch.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Runtime);
      }

      /// <returns>
      /// The <code>summary</code> property.
      /// </returns>
      [PropertyAccessor("summary")]
      public Vmomi.Vm.Summary GetSummary() {
         // Synchronous fetch, cast to Summary.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Summary);
         return (Vmomi.Vm.Summary) ret;
      }

      [PropertyAccessor("summary"), Async]
      public PropertyInvocation GetSummary(PropertyInvocationReturnHandler h) {
         // Async form of the summary fetch.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Summary);
      }

      /// <summary>
      /// Hardware configuration options supported by this virtual machine
      /// </summary>
      /// <returns>
      /// The <code>configOption</code> property.
      /// </returns>
      [PropertyAccessor("configOption")]
      public Vmomi.Vm.ConfigOption GetConfigOption() {
         // Synchronous fetch, cast to ConfigOption.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ConfigOption);
         return (Vmomi.Vm.ConfigOption) ret;
      }

      [PropertyAccessor("configOption"), Async]
      public PropertyInvocation GetConfigOption(PropertyInvocationReturnHandler h) {
         // Async form of the configOption fetch.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ConfigOption);
      }

      /// <summary>
      /// List of datastores as a list of DatastoreSummary
      /// </summary>
      /// <returns>
      /// The <code>datastoreSummary</code> property.
      /// </returns>
      [PropertyAccessor("datastoreSummary"), Optional]
      public Vmomi.Datastore.SummaryArray GetDatastoreSummary() {
         // Returns the typed SummaryArray collection. The property is Optional, so the result may
         // be null rather than an empty collection.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.DatastoreSummary);
         return (Vmomi.Datastore.SummaryArray) ret;
      }

      [PropertyAccessor("datastoreSummary"),
      Async, Optional]
      public PropertyInvocation GetDatastoreSummary(PropertyInvocationReturnHandler h) {
         // Async form of the datastoreSummary fetch.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.DatastoreSummary);
      }

      /// <summary>
      /// List of networks
      /// </summary>
      /// <returns>
      /// The <code>networkSummary</code> property.
      /// </returns>
      [PropertyAccessor("networkSummary"), Optional]
      public Vmomi.Network.SummaryArray GetNetworkSummary() {
         // Optional property, cast to Network.SummaryArray; the result may be null.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.NetworkSummary);
         return (Vmomi.Network.SummaryArray) ret;
      }

      [PropertyAccessor("networkSummary"), Optional,
      Async]
      public PropertyInvocation GetNetworkSummary(PropertyInvocationReturnHandler h) {
         // Async form of the networkSummary fetch.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.NetworkSummary);
      }

      /// <returns>
      /// The <code>configTarget</code> property.
      /// </returns>
      [PropertyAccessor("configTarget"), Optional]
      public Vmomi.Vm.ConfigTarget GetConfigTarget() {
         // Optional property, so the result may be null.
         object ret = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ConfigTarget);
         return (Vmomi.Vm.ConfigTarget) ret;
      }

      [PropertyAccessor("configTarget"), Optional, Async]
      public PropertyInvocation GetConfigTarget(PropertyInvocationReturnHandler h) {
         // Async form of the configTarget fetch.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.ConfigTarget);
      }

      /// <summary>
      /// Changes the configuration settings of the virtual machine.
      /// </summary>
      /// <param name="spec">
      /// Specified changes.
      /// </param>
      public Vmomi.Task Reconfigure(Vmomi.Vm.ConfigSpec spec) {
         // Arguments are positional, so their order must match the parameters the Reconfigure
         // descriptor declares.
         object[] invokeArgs = {spec};
         object ret = InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.Reconfigure, invokeArgs);
         // The call returns a Task object, which is handed back to the caller without waiting on
         // it.
         return (Vmomi.Task) ret;
      }

      [Async]
      public MethodInvocation Reconfigure(Vmomi.Vm.ConfigSpec spec, MethodInvocationReturnHandler h) {
         object[] invokeArgs = {spec};
         // Async form. It passes the same single argument and returns the MethodInvocation, and
         // the handler receives the result.
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.Reconfigure, invokeArgs);
      }

      /// <summary>
      /// Powers on the virtual machine.
      /// </summary>
      [RequiresPrivilege("VirtualMachine.Interact.PowerOn")]
      public Vmomi.Task PowerOn() {
         // The operation takes no parameters, but InvokeMethod still receives an empty argument
         // array.
         object[] invokeArgs = new object[] {};
         object ret = InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PowerOn, invokeArgs);
         return (Vmomi.Task) ret;
      }

      /// <summary>
      /// Carries the same privilege attribute as the synchronous form.
      /// </summary>
      [RequiresPrivilege("VirtualMachine.Interact.PowerOn"), Async]
      public MethodInvocation PowerOn(MethodInvocationReturnHandler h) {
         object[] invokeArgs = new object[] {};
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PowerOn, invokeArgs);
      }

      /// <summary>
      /// Powers off the virtual machine.
      /// </summary>
      [RequiresPrivilege("VirtualMachine.Interact.PowerOff")]
      public Vmomi.Task PowerOff() {
         object[] invokeArgs = new object[] {};
         // The result is cast to Task and returned.
         object ret = InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PowerOff, invokeArgs);
         return (Vmomi.Task) ret;
      }

      [RequiresPrivilege("VirtualMachine.Interact.PowerOff"), Async]
      public MethodInvocation PowerOff(MethodInvocationReturnHandler h) {
         object[] invokeArgs = new object[] {};
         // Async form with an empty argument array.
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PowerOff, invokeArgs);
      }

      /// <summary>
      /// Suspends the virtual machine.
      /// </summary>
      [RequiresPrivilege("VirtualMachine.Interact.Suspend")]
      public Vmomi.Task Suspend() {
         object[] invokeArgs = new object[] {};
         // The result is cast to Task and returned.
         object ret = InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.Suspend, invokeArgs);
         return (Vmomi.Task) ret;
      }

      [RequiresPrivilege("VirtualMachine.Interact.Suspend"), Async]
      public MethodInvocation Suspend(MethodInvocationReturnHandler h) {
         object[] invokeArgs = new object[] {};
         // Async form of Suspend.
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.Suspend, invokeArgs);
      }

      /// <summary>
      /// Resets a virtual machine.
      /// </summary>
      [RequiresPrivilege("VirtualMachine.Interact.Reset")]
      public Vmomi.Task Reset() {
         object[] invokeArgs = new object[] {};
         // The result is cast to Task and returned.
         object ret = InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.Reset, invokeArgs);
         return (Vmomi.Task) ret;
      }

      [RequiresPrivilege("VirtualMachine.Interact.Reset"), Async]
      public MethodInvocation Reset(MethodInvocationReturnHandler h) {
         object[] invokeArgs = new object[] {};
         // Async form of Reset.
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.Reset, invokeArgs);
      }

      /// <summary>
      /// Issues a command to the guest operating system asking it to perform a
      /// clean shutdown of all services.
      /// </summary>
      [RequiresPrivilege("VirtualMachine.Interact.PowerOff")]
      public Vmomi.Task ShutdownGuest() {
         // Tagged with the same VirtualMachine.Interact.PowerOff privilege as PowerOff, so either
         // operation needs that privilege.
         object[] invokeArgs = new object[] {};
         object ret = InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.ShutdownGuest, invokeArgs);
         return (Vmomi.Task) ret;
      }

      [RequiresPrivilege("VirtualMachine.Interact.PowerOff"), Async]
      public MethodInvocation ShutdownGuest(MethodInvocationReturnHandler h) {
         object[] invokeArgs = new object[] {};
         // Async form; it carries the same PowerOff privilege tag.
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.ShutdownGuest, invokeArgs);
      }

      /// <summary>
      /// Removes a configured virtual machine from the server.
      /// </summary>
      [RequiresPrivilege("VirtualMachine.Inventory.Unregister")]
      public void Unregister() {
         object[] invokeArgs = new object[] {};
         // The value returned by InvokeMethod is discarded, because this synchronous form returns
         // void.
         InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.Unregister, invokeArgs);
      }

      [RequiresPrivilege("VirtualMachine.Inventory.Unregister"), Async]
      public MethodInvocation Unregister(MethodInvocationReturnHandler h) {
         object[] invokeArgs = new object[] {};
         // Unlike the synchronous form, this one returns the MethodInvocation.
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.Unregister, invokeArgs);
      }
      /// <summary>
      /// Protected internal, so outside this assembly only derived classes can call this
      /// constructor.
      /// </summary>
      protected internal VirtualMachine(){}
   }
   /// <summary>
   /// Typed collection of VirtualMachine handles.
   /// </summary>
   [System.Serializable]
   public class VirtualMachineArray : ArrayObject {

      public VirtualMachineArray() { }

      public VirtualMachineArray(int capacity) : base(capacity) { }
      /// <summary>
      /// Fills the collection from the given array through the ICollection base constructor.
      /// </summary>
      public VirtualMachineArray(VirtualMachine[] c) : base((ICollection) c) {}

      /// <summary>
      /// Implicit conversion from VirtualMachine[].
      /// </summary>
      public static implicit operator VirtualMachineArray(VirtualMachine[]  rhs) {
         return new VirtualMachineArray(rhs);
      }

      /// <summary>
      /// Get-only indexer with a cast to VirtualMachine.
      /// </summary>
      public VirtualMachine this[int index] {
         get {
            return (VirtualMachine)GetElement(index);
         }
      }

      /// <summary>
      /// Typed Append.
      /// </summary>
      public void Append(VirtualMachine item) {
         base.Append(item);
      }

      /// <summary>
      /// Typed Insert.
      /// </summary>
      public void Insert(int index, VirtualMachine val) {
         base.Insert(index, val);
      }

      /// <summary>
      /// Typed Remove.
      /// </summary>
      public void Remove(VirtualMachine item) {
         base.Remove(item);
      }
   }
   
   /// <summary>
   /// This data object type describes a Synthetic Ethernet card device
   /// on a virtual machine.
   /// </summary>
   [System.Serializable]
   [VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
   public class VirtualSyntheticCard : Vmomi.Vm.Device.VirtualEthernetCard {
      
      /// <summary>
      /// Created through DataObject.New with the synthetic card type, then cast back.
      /// </summary>
      public static VirtualSyntheticCard NewInstance() {
         return (VirtualSyntheticCard) DataObject.New(typeof(VirtualSyntheticCard));
      }
      
      /// <summary>
      /// Network backing used by synthetic cards. It has the same shape as the emulated card's
      /// backing but is a separate type.
      /// </summary>
      [System.Serializable]
      [VmodlVersion("xhm.version.version1")]
      public class NetworkBackingInfo : Vmomi.Vm.Device.VirtualEthernetCard.NetworkBackingInfo {
         
         /// <summary>
         /// Hides the inherited static factory, so calling it through this nested type's name
         /// returns this subtype.
         /// </summary>
         public static new NetworkBackingInfo NewInstance() {
            return (NetworkBackingInfo) DataObject.New(typeof(NetworkBackingInfo));
         }
         
         /// <summary>
         /// Starts as an empty string rather than null and is not marked Optional.
         /// </summary>
         protected string mInstanceId = "";
         [FilteredAs("instanceId")]
         public string InstanceId {
            get {
               return mInstanceId;
            }
            set {
               mInstanceId = value;
            }
         }
      }
      /// <summary>
      /// Collection of synthetic-card network backings. It is distinct from the emulated card's
      /// collection of the same simple name.
      /// </summary>
      [System.Serializable]
      public class NetworkBackingInfoArray : ArrayObject {

         public NetworkBackingInfoArray() { }

         public NetworkBackingInfoArray(int capacity) : base(capacity) { }
         /// <summary>
         /// Fills the collection from the given array through the ICollection base constructor.
         /// </summary>
         public NetworkBackingInfoArray(NetworkBackingInfo[] c) : base((ICollection) c) {}

         /// <summary>
         /// Implicit conversion from an array of this nested backing type.
         /// </summary>
         public static implicit operator NetworkBackingInfoArray(NetworkBackingInfo[]  rhs) {
            return new NetworkBackingInfoArray(rhs);
         }

         /// <summary>
         /// Get-only indexer that casts each stored element to the synthetic card's
         /// NetworkBackingInfo.
         /// </summary>
         public NetworkBackingInfo this[int index] {
            get {
               return (NetworkBackingInfo)GetElement(index);
            }
         }

         /// <summary>
         /// Typed Append.
         /// </summary>
         public void Append(NetworkBackingInfo item) {
            base.Append(item);
         }

         /// <summary>
         /// Typed Insert.
         /// </summary>
         public void Insert(int index, NetworkBackingInfo val) {
            base.Insert(index, val);
         }

         /// <summary>
         /// Typed Remove.
         /// </summary>
         public void Remove(NetworkBackingInfo item) {
            base.Remove(item);
         }
      }
   }
}
