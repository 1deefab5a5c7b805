/*
 * Describes two data shapes as property paths. A raw disk backing extends the generic backing info
 * path type, and a certificate data holder extends the dynamic data path type. Both start from a
 * static root with an empty path and expose only leaf getters. Each leaf is a PropertyPath
 * carrying the value type its member holds: string for the disk fields and Binary for the
 * certificate data.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    public class RawDiskBackingInfo : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDevice.BackingInfo
    {
        public RawDiskBackingInfo(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static RawDiskBackingInfo PropertyPath {
            get {
                return new RawDiskBackingInfo(MirroredType, "");}
        }




        

        /// <summary>
        /// Leaf path P + resolver + "uuid", tagged with string so the value type travels with the
        /// path. HostResource and DeviceId below follow the same pattern.
        /// </summary>
        public VirtualInfrastructure.PropertyPath Uuid {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "uuid")), typeof(string));
}
        }


        public VirtualInfrastructure.PropertyPath HostResource {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "hostResource")), typeof(string));
}
        }


        public VirtualInfrastructure.PropertyPath DeviceId {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "deviceId")), typeof(string));
}
        }
        
        private static System.Type MirroredType = typeof(global::Dorsalix.RawDiskBackingInfo);
    }
    public class SSLCertificateData : VmomiSupport.MetaTypes.Vmomi.DynamicData
    {
        public SSLCertificateData(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static SSLCertificateData PropertyPath {
            get {
                return new SSLCertificateData(MirroredType, "");}
        }




        

        /// <summary>
        /// The value type here is VirtualInfrastructure.Binary rather than string, so a reader of
        /// this path gets that type.
        /// </summary>
        public VirtualInfrastructure.PropertyPath Data {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "data")), typeof(VirtualInfrastructure.Binary));
}
        }
        
        private static System.Type MirroredType = typeof(global::Dorsalix.SSLCertificateData);
    }
}
