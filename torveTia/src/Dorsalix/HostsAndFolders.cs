/*
 * Client-side proxies and data types for a folder-and-host inventory. Folder and HostSystem stand
 * for remote entities: every getter and operation hands a property path or method descriptor from
 * the VmomiSupport.MetaTypes tables to the inherited InvokePropertyGet or InvokeMethod. Each
 * member comes in two overloads. The blocking one casts what comes back to a typed result; the
 * other takes a return handler and returns the invocation object uncast. HostPersistData,
 * RawDiskBackingInfo and SSLCertificateData only hold values, each property reading or writing one
 * protected field. Every type has a matching ArrayObject subclass that adds typed indexing,
 * appending, inserting and removing over the base collection.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
namespace Dorsalix {
    using System;
    using System.ComponentModel;
    using VirtualInfrastructure;

    /// <summary>
    ///Describes a standard folder.
    ///</summary>
    [Serializable][VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
    public class Folder:Vmomi.ManagedEntity
    {
        /// <summary>
        ///A unique identifier for the latest change to this entity.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("changeVersion"), Optional]
        public string GetChangeVersion()
        {
            // Blocking read: the base class is asked for the changeVersion path and its result is
            // cast to string. A null result passes through the cast unchanged, while an object of
            // any other reference type would throw InvalidCastException here.
            return (string)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.Folder.PropertyPath.ChangeVersion);
        }
        /// <summary>
        ///A unique identifier for the latest change to this entity.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("changeVersion"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetChangeVersion(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            // Twin of the getter above: the same path goes to the handler-taking InvokePropertyGet
            // overload. The PropertyInvocation it returns is passed back uncast, so this call
            // itself yields no property value, only the invocation.
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.Folder.PropertyPath.ChangeVersion);
        }
        /// <summary>
        ///Types of entities that this folder is capable of exposing.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("System.View"), VirtualInfrastructure.PropertyAccessorAttribute("childType"), Optional]
        public VirtualInfrastructure.TypeArray GetChildType()
        {
            // The result is cast to TypeArray. This getter and its twin carry the System.View
            // privilege tag, which the changeVersion pair does not.
            return (VirtualInfrastructure.TypeArray)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.Folder.PropertyPath.ChildType);
        }
        /// <summary>
        ///Types of entities that this folder is capable of exposing.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("System.View"), VirtualInfrastructure.PropertyAccessorAttribute("childType"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetChildType(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            // Same path and privilege as the blocking childType getter, routed through the handler
            // overload.
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.Folder.PropertyPath.ChildType);
        }
        /// <summary>
        ///Child entities of this folder.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("System.View"), VirtualInfrastructure.PropertyAccessorAttribute("childEntity"), Optional]
        public Vmomi.ManagedEntityArray GetChildEntity()
        {
            // Children come back as a ManagedEntityArray, the general entity collection. Callers
            // who need Folder or HostSystem members must cast each entry to that type themselves.
            return (Vmomi.ManagedEntityArray)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.Folder.PropertyPath.ChildEntity);
        }
        /// <summary>
        ///Child entities of this folder.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("System.View"), VirtualInfrastructure.PropertyAccessorAttribute("childEntity"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetChildEntity(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            // Handler-based twin of GetChildEntity; it shares its property path and System.View
            // tag.
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.Folder.PropertyPath.ChildEntity);
        }
        /// <summary>
        /// Remote operation with one connect spec as argument. It is tagged with the
        /// Host.Inventory.AddStandaloneHost privilege rather than System.View, so it needs a
        /// different grant than the reads above.
        /// </summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Inventory.AddStandaloneHost")]
        public Vmomi.Task AddStandaloneHost(Vmomi.Host.ConnectSpec spec)
        {
            // The spec is wrapped as element 0 of the argument array. A null spec is not checked
            // here and travels as a one-element array holding null.
            object[] _args = new object[] {
                spec};
            // The base result is cast to Vmomi.Task, so the caller receives a task object rather
            // than any entity.
            return (Vmomi.Task)InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.Folder.AddStandaloneHost, _args);
        }
        /// <summary>
        /// Same descriptor and privilege as the blocking overload; only the handler-taking
        /// InvokeMethod path differs.
        /// </summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Inventory.AddStandaloneHost"), VirtualInfrastructure.AsyncAttribute]
        public VirtualInfrastructure.MethodInvocation AddStandaloneHost(Vmomi.Host.ConnectSpec spec, VirtualInfrastructure.MethodInvocationReturnHandler h)
        {
            // Built the same way as the blocking overload's argument array, so both overloads send
            // identical arguments.
            object[] _args = new object[] {
                spec};
            // Returns the MethodInvocation uncast; no Task is produced by this call itself.
            return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.Folder.AddStandaloneHost, _args);
        }
        /// <summary>
        /// protected internal: proxies of this type can be created only inside this assembly or by
        /// subclasses, never with new from outside.
        /// </summary>
        protected internal Folder():base() {}
    }
    ///<summary>
    ///ArrayObject is required to support arrays of Vmomi data structures
    ///</summary>
    [Serializable()]
    public class FolderArray: VirtualInfrastructure.ArrayObject
    {
        /// <summary>
        /// Empty collection. The overloads below preset a capacity or fill it from an existing
        /// Folder array.
        /// </summary>
        public FolderArray() {}

        /// <summary>
        /// Passes the capacity straight to the base constructor.
        /// </summary>
        public FolderArray(int capacity) : base(capacity) {}

        /// <summary>
        /// Hands the whole array to the base constructor.
        /// </summary>
        public FolderArray(Dorsalix.Folder[] c) : base(c) {}

        /// <summary>
        /// Lets a Folder[] be used wherever a FolderArray is expected. Each conversion builds a new
        /// FolderArray through the array constructor.
        /// </summary>
        public static implicit operator FolderArray(Dorsalix.Folder[] rhs) { return new FolderArray(rhs); }

        /// <summary>
        /// The new modifier hides the base indexer with a read-only typed one. The element is
        /// fetched by index and cast to Folder, so an element of another type would throw
        /// InvalidCastException here.
        /// </summary>
        public new Dorsalix.Folder this[int index] {
            // A null element passes through this cast unchanged.
            get { return (Dorsalix.Folder) base.GetElement(index); }
        }

        /// <summary>
        /// Typed forwarding: taking Folder instead of a looser type keeps compile-time checks on
        /// what this overload adds.
        /// </summary>
        public void Append(Dorsalix.Folder item) { base.Append( item ); }

        /// <summary>
        /// Index rules and range checks are those of the base Insert; this overload only fixes the
        /// element type.
        /// </summary>
        public void Insert(int index, Dorsalix.Folder val) { base.Insert( index, val ); }

        /// <summary>
        /// Forwards to the base Remove with the typed item.
        /// </summary>
        public void Remove(Dorsalix.Folder item) { base.Remove( item ); }
    }

    /// <summary>
    /// Data object that pairs a connection state with a connect spec. Neither property validates
    /// what it stores.
    /// </summary>
    [Serializable][VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
    public class HostPersistData:Vmomi.DynamicData
    {
        /// <summary>
        /// Factory: asks DataObject.New for an instance of this exact type and casts it back,
        /// instead of calling the public constructor.
        /// </summary>
        public static HostPersistData NewInstance()
        { return (HostPersistData) VirtualInfrastructure.DataObject.New(typeof(HostPersistData)); }
        /// <summary>
        /// Protected, so subclasses can read and write the state without going through the
        /// property.
        /// </summary>
        protected Vmomi.HostSystem.ConnectionState mConnectState; 
        /// <summary>
        /// The FilteredAs name is the camel-case form of the property name, as with every data
        /// property in this file.
        /// </summary>
        [VirtualInfrastructure.FilteredAsAttribute("connectState")]
        public Vmomi.HostSystem.ConnectionState ConnectState 
        {
            get { return this.mConnectState; }
            set { this.mConnectState = value; }
        }
        /// <summary>
        /// Holds whatever spec was assigned, including null.
        /// </summary>
        protected Vmomi.Host.ConnectSpec mConnectSpec; 
        [VirtualInfrastructure.FilteredAsAttribute("connectSpec")]
        public Vmomi.Host.ConnectSpec ConnectSpec 
        {
            get { return this.mConnectSpec; }
            set { this.mConnectSpec = value; }
        }
        /// <summary>
        /// Public, unlike the managed-entity proxies, so this data object can also be created with
        /// new.
        /// </summary>
        public HostPersistData():base() {}
    }
    ///<summary>
    ///ArrayObject is required to support arrays of Vmomi data structures
    ///</summary>
    [Serializable()]
    public class HostPersistDataArray: VirtualInfrastructure.ArrayObject
    {
        /// <summary>
        /// Same typed-wrapper pattern as FolderArray, for HostPersistData elements.
        /// </summary>
        public HostPersistDataArray() {}

        public HostPersistDataArray(int capacity) : base(capacity) {}

        public HostPersistDataArray(Dorsalix.HostPersistData[] c) : base(c) {}

        /// <summary>
        /// Each conversion from a HostPersistData[] builds a new wrapper.
        /// </summary>
        public static implicit operator HostPersistDataArray(Dorsalix.HostPersistData[] rhs) { return new HostPersistDataArray(rhs); }

        /// <summary>
        /// Read-only typed view over the base element; a mismatched element throws
        /// InvalidCastException on the cast.
        /// </summary>
        public new Dorsalix.HostPersistData this[int index] {
            get { return (Dorsalix.HostPersistData) base.GetElement(index); }
        }

        /// <summary>
        /// Forwarding overloads that fix the element type for appending, inserting and removing.
        /// </summary>
        public void Append(Dorsalix.HostPersistData item) { base.Append( item ); }

        public void Insert(int index, Dorsalix.HostPersistData val) { base.Insert( index, val ); }

        public void Remove(Dorsalix.HostPersistData item) { base.Remove( item ); }
    }

    /// <summary>
    ///Describes a host server system.
    ///</summary>
    [Serializable][VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
    public class HostSystem:Vmomi.ManagedEntity
    {
        /// <summary>
        ///Runtime information of the host server system.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("runtime")]
        public Vmomi.Host.RuntimeInfo GetRuntime()
        {
            // Runtime info is one of the few getters here without the Optional tag; the result is
            // cast to Host.RuntimeInfo.
            return (Vmomi.Host.RuntimeInfo)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime);
        }
        /// <summary>
        ///Runtime information of the host server system.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("runtime"), VirtualInfrastructure.AsyncAttribute]
        public VirtualInfrastructure.PropertyInvocation GetRuntime(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            // Handler twin of GetRuntime; the property path is the same.
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime);
        }
        /// <summary>
        ///Summary information about this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("summary")]
        public Vmomi.Host.Summary GetSummary()
        {
            // Like runtime, summary has no Optional tag and no privilege tag.
            return (Vmomi.Host.Summary)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary);
        }
        /// <summary>
        ///Summary information about this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("summary"), VirtualInfrastructure.AsyncAttribute]
        public VirtualInfrastructure.PropertyInvocation GetSummary(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary);
        }
        /// <summary>
        ///Config option of the virtual machines that can be created on this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("configOption")]
        public Vmomi.Vm.ConfigOption GetConfigOption()
        {
            // Cast to Vm.ConfigOption; this is the third getter without the Optional tag.
            return (Vmomi.Vm.ConfigOption)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.ConfigOption);
        }
        /// <summary>
        ///Config option of the virtual machines that can be created on this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("configOption"), VirtualInfrastructure.AsyncAttribute]
        public VirtualInfrastructure.PropertyInvocation GetConfigOption(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.ConfigOption);
        }
        /// <summary>
        ///Config target of the virtual machines that can be created on this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("configTarget"), Optional]
        public Vmomi.Vm.ConfigTarget GetConfigTarget()
        {
            // From configTarget on, most getters carry the Optional tag.
            return (Vmomi.Vm.ConfigTarget)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.ConfigTarget);
        }
        /// <summary>
        ///Config target of the virtual machines that can be created on this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("configTarget"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetConfigTarget(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.ConfigTarget);
        }
        /// <summary>
        ///Hardware information of this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("hardware"), Optional]
        public Vmomi.Host.HardwareInfo GetHardware()
        {
            // The hardware info is cast to Host.HardwareInfo; a mismatched type throws
            // InvalidCastException before reaching the caller.
            return (Vmomi.Host.HardwareInfo)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Hardware);
        }
        /// <summary>
        ///Hardware information of this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("hardware"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetHardware(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Hardware);
        }
        /// <summary>
        ///Capability of this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("capability"), Optional]
        public Vmomi.Host.Capability GetCapability()
        {
            // Capability follows the same cast-and-return pattern.
            return (Vmomi.Host.Capability)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Capability);
        }
        /// <summary>
        ///Capability of this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("capability"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetCapability(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Capability);
        }
        /// <summary>
        ///A unique identifier for the latest change to this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("changeVersion"), Optional]
        public string GetChangeVersion()
        {
            // Uses the HostSystem property path, not Folder's, even though both expose a
            // changeVersion string.
            return (string)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.ChangeVersion);
        }
        /// <summary>
        ///A unique identifier for the latest change to this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("changeVersion"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetChangeVersion(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.ChangeVersion);
        }
        /// <summary>
        ///Host configuration information.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("config"), Optional]
        public Vmomi.Host.ConfigInfo GetConfig()
        {
            // Host configuration is cast to Host.ConfigInfo.
            return (Vmomi.Host.ConfigInfo)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Config);
        }
        /// <summary>
        ///Host configuration information.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("config"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetConfig(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Config);
        }
        /// <summary>
        ///VirtualMachines that run on this host
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("vm"), Optional]
        public VirtualMachineArray GetVm()
        {
            // Virtual machines on the host come back as a VirtualMachineArray, already typed,
            // unlike Folder's child list.
            return (VirtualMachineArray)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Vm);
        }
        /// <summary>
        ///VirtualMachines that run on this host
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("vm"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetVm(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Vm);
        }
        /// <summary>
        ///DatastoreSummary objects for the datastores supported by this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("datastoreSummary"), VirtualInfrastructure.RequiresPrivilegeAttribute("System.View"), Optional]
        public Vmomi.Datastore.SummaryArray GetDatastoreSummary()
        {
            // Datastore summaries need the System.View tag, as does networkSystem below.
            return (Vmomi.Datastore.SummaryArray)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.DatastoreSummary);
        }
        /// <summary>
        ///DatastoreSummary objects for the datastores supported by this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("datastoreSummary"), VirtualInfrastructure.RequiresPrivilegeAttribute("System.View"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetDatastoreSummary(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.DatastoreSummary);
        }
        /// <summary>
        ///The host's network system manager.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("networkSystem"), VirtualInfrastructure.RequiresPrivilegeAttribute("System.View"), Optional]
        public Vmomi.Host.NetworkSystem GetNetworkSystem()
        {
            // Returns another proxy, a Host.NetworkSystem, so reading its own properties means
            // further remote calls through that object.
            return (Vmomi.Host.NetworkSystem)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.NetworkSystem);
        }
        /// <summary>
        ///The host's network system manager.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("networkSystem"), VirtualInfrastructure.RequiresPrivilegeAttribute("System.View"), Async, Optional]
        public VirtualInfrastructure.PropertyInvocation GetNetworkSystem(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.NetworkSystem);
        }
        [VirtualInfrastructure.PropertyAccessorAttribute("hasVmConnect")]
        public bool IsHasVmConnect()
        {
            // Unboxes the result to bool. A null result throws NullReferenceException rather than
            // yielding false, and a boxed value of another type throws InvalidCastException.
            return (bool)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.HasVmConnect);
        }
        [VirtualInfrastructure.PropertyAccessorAttribute("hasVmConnect"), Async]
        public VirtualInfrastructure.PropertyInvocation IsHasVmConnect(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            // The handler overload returns the invocation, so the unboxing above does not happen
            // here.
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.HasVmConnect);
        }
        /// <summary>
        /// No explicit values, so the members number 0 to 3 in declaration order: Unknown is 0 and
        /// the default, Running is 3. Reordering or inserting members changes the name each number
        /// stands for.
        /// </summary>
        public enum TermServiceState 
        {
            Unknown,
            NotInstalled,
            Stopped,
            Running, 
        }
        /// <summary>
        /// Typed collection of the nested enum, built on the same ArrayObject pattern as the entity
        /// arrays.
        /// </summary>
        [Serializable()]
        public class TermServiceStateArray: VirtualInfrastructure.ArrayObject
        {
            /// <summary>
            /// Starts empty.
            /// </summary>
            public TermServiceStateArray() {}

            public TermServiceStateArray(int capacity) : base(capacity) {}

            public TermServiceStateArray(Dorsalix.HostSystem.TermServiceState[] c) : base(c) {}

            /// <summary>
            /// A TermServiceState[] converts implicitly into a new wrapper.
            /// </summary>
            public static implicit operator TermServiceStateArray(Dorsalix.HostSystem.TermServiceState[] rhs) { return new TermServiceStateArray(rhs); }

            /// <summary>
            /// Casts each stored element back to the enum; an element of another type throws
            /// InvalidCastException.
            /// </summary>
            public new Dorsalix.HostSystem.TermServiceState this[int index] {
                get { return (Dorsalix.HostSystem.TermServiceState) base.GetElement(index); }
            }

            /// <summary>
            /// Typed overloads that forward enum values to the base collection.
            /// </summary>
            public void Append(Dorsalix.HostSystem.TermServiceState item) { base.Append( item ); }

            public void Insert(int index, Dorsalix.HostSystem.TermServiceState val) { base.Insert( index, val ); }

            public void Remove(Dorsalix.HostSystem.TermServiceState item) { base.Remove( item ); }
        }
        /// <summary>
        ///State of the RDP TermService on this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("tsState")]
        public Dorsalix.HostSystem.TermServiceState GetTsState()
        {
            // The tsState result is cast to the nested enum; this getter has no Optional tag.
            return (Dorsalix.HostSystem.TermServiceState)InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.TsState);
        }
        /// <summary>
        ///State of the RDP TermService on this host.
        ///</summary>
        [VirtualInfrastructure.PropertyAccessorAttribute("tsState"), Async]
        public VirtualInfrastructure.PropertyInvocation GetTsState(VirtualInfrastructure.PropertyInvocationReturnHandler h)
        {
            // Same tsState path, handed to the handler overload.
            return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.TsState);
        }
        /// <summary>
        ///Reconnects to the host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Config.Connection")]
        public Vmomi.Task Reconnect([Optional]Vmomi.Host.ConnectSpec cnxSpec)
        {
            // cnxSpec is tagged Optional, and nothing here checks for null, so a null spec travels
            // as the single array element.
            object[] _args = new object[] {
                cnxSpec};
            // Reconnect and Disconnect share the Host.Config.Connection privilege tag; the caller
            // gets a Task back.
            return (Vmomi.Task)InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.HostSystem.Reconnect, _args);
        }
        /// <summary>
        ///Reconnects to the host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Config.Connection"), VirtualInfrastructure.AsyncAttribute]
        public VirtualInfrastructure.MethodInvocation Reconnect([Optional]Vmomi.Host.ConnectSpec cnxSpec, VirtualInfrastructure.MethodInvocationReturnHandler h)
        {
            // Arguments for the handler overload are built identically to the blocking one.
            object[] _args = new object[] {
                cnxSpec};
            return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.Reconnect, _args);
        }
        /// <summary>
        ///Disconnects from the host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Config.Connection")]
        public Vmomi.Task Disconnect()
        {
            // Disconnect has no parameters yet still passes an empty array rather than null, so
            // every operation reaches InvokeMethod in the same shape.
            object[] _args = new object[] {
                };
            return (Vmomi.Task)InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.HostSystem.Disconnect, _args);
        }
        /// <summary>
        ///Disconnects from the host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Config.Connection"), VirtualInfrastructure.AsyncAttribute]
        public VirtualInfrastructure.MethodInvocation Disconnect(VirtualInfrastructure.MethodInvocationReturnHandler h)
        {
            // Same empty argument array for the handler overload.
            object[] _args = new object[] {
                };
            return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.Disconnect, _args);
        }
        /// <summary>
        ///Reboots the host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Config.Maintenance")]
        public Vmomi.Task Reboot(bool force)
        {
            // The bool is boxed into the object array. Reboot and Shutdown share the
            // Host.Config.Maintenance tag.
            object[] _args = new object[] {
                force};
            return (Vmomi.Task)InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.HostSystem.Reboot, _args);
        }
        /// <summary>
        ///Reboots the host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Config.Maintenance"), VirtualInfrastructure.AsyncAttribute]
        public VirtualInfrastructure.MethodInvocation Reboot(bool force, VirtualInfrastructure.MethodInvocationReturnHandler h)
        {
            // Same boxed flag, sent through the handler overload.
            object[] _args = new object[] {
                force};
            return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.Reboot, _args);
        }
        /// <summary>
        ///Shuts down the host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Config.Maintenance")]
        public Vmomi.Task Shutdown(bool force)
        {
            // Mirrors Reboot except for the descriptor it names.
            object[] _args = new object[] {
                force};
            return (Vmomi.Task)InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.HostSystem.Shutdown, _args);
        }
        /// <summary>
        ///Shuts down the host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("Host.Config.Maintenance"), VirtualInfrastructure.AsyncAttribute]
        public VirtualInfrastructure.MethodInvocation Shutdown(bool force, VirtualInfrastructure.MethodInvocationReturnHandler h)
        {
            // Only the descriptor differs from the Reboot handler overload.
            object[] _args = new object[] {
                force};
            return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.Shutdown, _args);
        }
        /// <summary>
        ///Create a virtual machine on this host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("VirtualMachine.Inventory.Create")]
        public Vmomi.Task CreateVm(Vmomi.Vm.ConfigSpec configSpec)
        {
            // The config spec is the only argument; the result is the Task, not the created
            // machine.
            object[] _args = new object[] {
                configSpec};
            return (Vmomi.Task)InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.HostSystem.CreateVm, _args);
        }
        /// <summary>
        ///Create a virtual machine on this host.
        ///</summary>
        [VirtualInfrastructure.RequiresPrivilegeAttribute("VirtualMachine.Inventory.Create"), VirtualInfrastructure.AsyncAttribute]
        public VirtualInfrastructure.MethodInvocation CreateVm(Vmomi.Vm.ConfigSpec configSpec, VirtualInfrastructure.MethodInvocationReturnHandler h)
        {
            // Argument array matches the blocking CreateVm overload.
            object[] _args = new object[] {
                configSpec};
            return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.HostSystem.CreateVm, _args);
        }
        /// <summary>
        /// protected internal, like Folder's, so HostSystem proxies are never created with new from
        /// outside this assembly.
        /// </summary>
        protected internal HostSystem():base() {}
    }
    ///<summary>
    ///ArrayObject is required to support arrays of Vmomi data structures
    ///</summary>
    [Serializable()]
    public class HostSystemArray: VirtualInfrastructure.ArrayObject
    {
        /// <summary>
        /// Same typed-wrapper pattern, for HostSystem elements.
        /// </summary>
        public HostSystemArray() {}

        public HostSystemArray(int capacity) : base(capacity) {}

        public HostSystemArray(Dorsalix.HostSystem[] c) : base(c) {}

        /// <summary>
        /// Converts a HostSystem[] into a new wrapper on each use.
        /// </summary>
        public static implicit operator HostSystemArray(Dorsalix.HostSystem[] rhs) { return new HostSystemArray(rhs); }

        /// <summary>
        /// Hides the base indexer with a read-only one cast to HostSystem.
        /// </summary>
        public new Dorsalix.HostSystem this[int index] {
            get { return (Dorsalix.HostSystem) base.GetElement(index); }
        }

        /// <summary>
        /// Typed forwarding for appending, inserting and removing hosts.
        /// </summary>
        public void Append(Dorsalix.HostSystem item) { base.Append( item ); }

        public void Insert(int index, Dorsalix.HostSystem val) { base.Insert( index, val ); }

        public void Remove(Dorsalix.HostSystem item) { base.Remove( item ); }
    }

    /// <summary>
    /// Backing data for a device, derived from VirtualDevice.BackingInfo. It holds three Optional
    /// strings and checks none of them, so null or empty values are stored as given.
    /// </summary>
    [Serializable][VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version1")]
    public class RawDiskBackingInfo:Vmomi.Vm.Device.VirtualDevice.BackingInfo
    {
        /// <summary>
        /// Factory routed through DataObject.New, as for HostPersistData.
        /// </summary>
        public static RawDiskBackingInfo NewInstance()
        { return (RawDiskBackingInfo) VirtualInfrastructure.DataObject.New(typeof(RawDiskBackingInfo)); }
        /// <summary>
        /// The identifier is kept as a plain string; no format is enforced.
        /// </summary>
        protected string mUuid; 
        [VirtualInfrastructure.FilteredAsAttribute("uuid"), Optional]
        public string Uuid 
        {
            get { return this.mUuid; }
            set { this.mUuid = value; }
        }
        /// <summary>
        /// Stored as given, with no check against the other two fields.
        /// </summary>
        protected string mHostResource; 
        [VirtualInfrastructure.FilteredAsAttribute("hostResource"), Optional]
        public string HostResource 
        {
            get { return this.mHostResource; }
            set { this.mHostResource = value; }
        }
        /// <summary>
        /// Independent of uuid and hostResource; any combination of set and unset fields is
        /// accepted.
        /// </summary>
        protected string mDeviceId; 
        [VirtualInfrastructure.FilteredAsAttribute("deviceId"), Optional]
        public string DeviceId 
        {
            get { return this.mDeviceId; }
            set { this.mDeviceId = value; }
        }
        /// <summary>
        /// Public constructor, so instances may also come from new rather than NewInstance.
        /// </summary>
        public RawDiskBackingInfo():base() {}
    }
    ///<summary>
    ///ArrayObject is required to support arrays of Vmomi data structures
    ///</summary>
    [Serializable()]
    public class RawDiskBackingInfoArray: VirtualInfrastructure.ArrayObject
    {
        /// <summary>
        /// Typed collection of raw disk backings, following the same pattern as the other wrappers.
        /// </summary>
        public RawDiskBackingInfoArray() {}

        public RawDiskBackingInfoArray(int capacity) : base(capacity) {}

        public RawDiskBackingInfoArray(Dorsalix.RawDiskBackingInfo[] c) : base(c) {}

        /// <summary>
        /// Converts a RawDiskBackingInfo[] into a new wrapper.
        /// </summary>
        public static implicit operator RawDiskBackingInfoArray(Dorsalix.RawDiskBackingInfo[] rhs) { return new RawDiskBackingInfoArray(rhs); }

        /// <summary>
        /// Read-only typed indexer cast to RawDiskBackingInfo.
        /// </summary>
        public new Dorsalix.RawDiskBackingInfo this[int index] {
            get { return (Dorsalix.RawDiskBackingInfo) base.GetElement(index); }
        }

        /// <summary>
        /// Forwarding overloads that fix the element type.
        /// </summary>
        public void Append(Dorsalix.RawDiskBackingInfo item) { base.Append( item ); }

        public void Insert(int index, Dorsalix.RawDiskBackingInfo val) { base.Insert( index, val ); }

        public void Remove(Dorsalix.RawDiskBackingInfo item) { base.Remove( item ); }
    }

    /// <summary>
    /// This type's version attribute names a different version string from every other type in this
    /// file.
    /// </summary>
    [Serializable][VirtualInfrastructure.VmodlVersionAttribute("xhm.version.version2")]
    public class SSLCertificateData:Vmomi.DynamicData
    {
        /// <summary>
        /// Factory through DataObject.New, cast back to this type.
        /// </summary>
        public static SSLCertificateData NewInstance()
        { return (SSLCertificateData) VirtualInfrastructure.DataObject.New(typeof(SSLCertificateData)); }
        /// <summary>
        /// The certificate bytes are kept as a VirtualInfrastructure.Binary; the property stores
        /// and returns that value as given, with no parsing.
        /// </summary>
        protected VirtualInfrastructure.Binary mData; 
        [VirtualInfrastructure.FilteredAsAttribute("data")]
        public VirtualInfrastructure.Binary Data 
        {
            get { return this.mData; }
            set { this.mData = value; }
        }
        /// <summary>
        /// Public constructor, matching the other data types.
        /// </summary>
        public SSLCertificateData():base() {}
    }
    ///<summary>
    ///ArrayObject is required to support arrays of Vmomi data structures
    ///</summary>
    [Serializable()]
    public class SSLCertificateDataArray: VirtualInfrastructure.ArrayObject
    {
        /// <summary>
        /// Typed collection of certificate data objects.
        /// </summary>
        public SSLCertificateDataArray() {}

        public SSLCertificateDataArray(int capacity) : base(capacity) {}

        public SSLCertificateDataArray(Dorsalix.SSLCertificateData[] c) : base(c) {}

        /// <summary>
        /// Converts an SSLCertificateData[] into a new wrapper.
        /// </summary>
        public static implicit operator SSLCertificateDataArray(Dorsalix.SSLCertificateData[] rhs) { return new SSLCertificateDataArray(rhs); }

        /// <summary>
        /// Read-only indexer cast to SSLCertificateData; a mismatched element throws
        /// InvalidCastException.
        /// </summary>
        public new Dorsalix.SSLCertificateData this[int index] {
            get { return (Dorsalix.SSLCertificateData) base.GetElement(index); }
        }

        /// <summary>
        /// Typed forwarding overloads, the last of the wrapper pattern in this file.
        /// </summary>
        public void Append(Dorsalix.SSLCertificateData item) { base.Append( item ); }

        public void Insert(int index, Dorsalix.SSLCertificateData val) { base.Insert( index, val ); }

        public void Remove(Dorsalix.SSLCertificateData item) { base.Remove( item ); }
    }

} //end package xhm
