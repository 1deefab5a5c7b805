/*
 * Builds typed property-path objects for a service instance and its content, so a caller can name
 * a nested property by chaining getters instead of writing path strings. Each object holds a
 * provider and a path string. Every member getter returns a new object whose path is the current
 * path, then the resolver, then one property name. The array type instead appends the QK result
 * for a key. The static PropertyPath getters start a chain from the mirrored type with an empty
 * path. The static constructor fills the method-name fields from a MethodNameProvider built on
 * that same mirrored type.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    /// <summary>
    /// Hands its mirrored type to the base through GetMyType. It also carries the method-name
    /// handles that the static constructor resolves.
    /// </summary>
    public class ServiceInstance : VmomiSupport.PropertyContainer
    {
        public ServiceInstance(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        /// <summary>
        /// Root of a chain: each read builds a new instance with an empty path, so chains started
        /// here never share state. Example: ServiceInstance.PropertyPath.Content yields a
        /// ServiceInstanceContent whose path is "" plus the resolver plus "content".
        /// </summary>
        public static ServiceInstance PropertyPath {
            get {
                return new ServiceInstance(MirroredType, "");}
        }


        /// <summary>
        /// Static field initializers run before this body, including MirroredType's even though it
        /// is declared last, so the provider below is built on the mirrored type. The readonly
        /// method-name fields hold null until this body assigns them.
        /// </summary>
        static ServiceInstance()
        {
            // One provider serves all five lookups. Each indexer call passes two spellings of the
            // method name, as written here.
            VirtualInfrastructure.MethodNameProvider nameProvider_1 = new VirtualInfrastructure.MethodNameProvider(MirroredType);
            /// <mirrored>Xhm.ServiceInstance.Ping</mirrored>
            Ping = nameProvider_1["Ping", "ping"];
            /// <mirrored>Xhm.ServiceInstance.RetrieveContent</mirrored>
            RetrieveContent = nameProvider_1["RetrieveContent", "retrieveContent"];
            /// <mirrored>Xhm.ServiceInstance.AddStandaloneHost</mirrored>
            AddStandaloneHost = nameProvider_1["AddStandaloneHost", "addStandaloneHost"];
            /// <mirrored>Xhm.ServiceInstance.QueryConnectionInfo</mirrored>
            QueryConnectionInfo = nameProvider_1["QueryConnectionInfo", "queryConnectionInfo"];
            /// <mirrored>Xhm.ServiceInstance.GetContent</mirrored>
            GetContent = nameProvider_1["GetContent", "GetContent"];
        }
        /// <mirrored>Xhm.ServiceInstance.Ping</mirrored>
        public static readonly VirtualInfrastructure.MethodName Ping = null;
        
        /// <mirrored>Xhm.ServiceInstance.RetrieveContent</mirrored>
        public static readonly VirtualInfrastructure.MethodName RetrieveContent = null;
        
        /// <mirrored>Xhm.ServiceInstance.AddStandaloneHost</mirrored>
        public static readonly VirtualInfrastructure.MethodName AddStandaloneHost = null;
        
        /// <mirrored>Xhm.ServiceInstance.QueryConnectionInfo</mirrored>
        public static readonly VirtualInfrastructure.MethodName QueryConnectionInfo = null;
        
        /// <mirrored>Xhm.ServiceInstance.GetContent</mirrored>
        public static readonly VirtualInfrastructure.MethodName GetContent = null;

        /// <summary>
        /// The path grows by string concatenation. With current path P and resolver R, the result's
        /// path is P + R + "content"; joining R + "content" first gives the same string.
        /// </summary>
        public ServiceInstanceContent Content {
            get {
                return new ServiceInstanceContent(base._Provider, (base._Path + (base._Resolver + "content")));
}
        }
        /// <summary>
        /// Identity of the mirrored class. It is returned by GetMyType and passed both to root
        /// instances and to the method-name provider.
        /// </summary>
        private static System.Type MirroredType = typeof(global::Dorsalix.ServiceInstance);
    }
    public class ServiceInstanceArray : VmomiSupport.PropertyContainer
    {
        public ServiceInstanceArray(System.Type pt, string pp) : base(pt, pp) {}

        /// <summary>
        /// Appends the QK result for the key straight onto the path, with no resolver in between,
        /// so an element path has a different form from a named-member path. The result has the
        /// element type, so a chain can continue into that element's members.
        /// </summary>
        public ServiceInstance this[global::Dorsalix.ServiceInstance key] {
            get {
                return new ServiceInstance(base._Provider, (base._Path + VmomiSupport.PropertyContainer.QK(key)));
}
        }





        /// <summary>
        /// Leaf built like a named member but with no value type passed, unlike the typed leaves in
        /// the backing-info classes.
        /// </summary>
        public VirtualInfrastructure.PropertyPath Length {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "length")));
}
        }
    }
    /// <summary>
    /// Each getter returns a container typed for that member, so a chain can go deeper from the
    /// content into managers, the root folder or the host and VM lists.
    /// </summary>
    public class ServiceInstanceContent : VmomiSupport.MetaTypes.Vmomi.DynamicData
    {
        public ServiceInstanceContent(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static ServiceInstanceContent PropertyPath {
            get {
                return new ServiceInstanceContent(MirroredType, "");}
        }

        public VmomiSupport.MetaTypes.Vmomi.AuthorizationManager AuthorizationManager {
            get {
                return new VmomiSupport.MetaTypes.Vmomi.AuthorizationManager(base._Provider, (base._Path + (base._Resolver + "authorizationManager")));
}
        }


        public VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager ConversionManager {
            get {
                return new VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager(base._Provider, (base._Path + (base._Resolver + "conversionManager")));
}
        }


        public Folder RootFolder {
            get {
                return new Folder(base._Provider, (base._Path + (base._Resolver + "rootFolder")));
}
        }


        public SessionManager SessionManager {
            get {
                return new SessionManager(base._Provider, (base._Path + (base._Resolver + "sessionManager")));
}
        }


        public VmomiSupport.MetaTypes.Vmomi.UserDirectory UserDirectory {
            get {
                return new VmomiSupport.MetaTypes.Vmomi.UserDirectory(base._Provider, (base._Path + (base._Resolver + "userDirectory")));
}
        }

        /// <summary>
        /// Hosts and Vms return array containers whose indexer selects one element by key. Their
        /// Length getter ends the chain instead.
        /// </summary>
        public HostSystemArray Hosts {
            get {
                return new HostSystemArray(base._Provider, (base._Path + (base._Resolver + "hosts")));
}
        }


        public VirtualMachineArray Vms {
            get {
                return new VirtualMachineArray(base._Provider, (base._Path + (base._Resolver + "vms")));
}
        }

        public VmomiSupport.MetaTypes.Vmomi.Core.PropertyCollector PropertyCollector {
            get {
                return new VmomiSupport.MetaTypes.Vmomi.Core.PropertyCollector(base._Provider, (base._Path + (base._Resolver + "propertyCollector")));
}
        }


        public VmomiSupport.MetaTypes.Vmomi.AboutInfo About {
            get {
                return new VmomiSupport.MetaTypes.Vmomi.AboutInfo(base._Provider, (base._Path + (base._Resolver + "about")));
}
        }
        private static System.Type MirroredType = typeof(global::Dorsalix.ServiceInstanceContent);
    }
}
