/*
 * Path type for a dynamic disk backing, built on the generic backing info path type, with a static
 * root that has an empty path and six typed leaf getters. It has the same leaves as the
 * differencing backing minus Parent. Each leaf is built as current path plus resolver plus member
 * name and carries its value type.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    public class VhdDynamicBackingInfo : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDevice.BackingInfo
    {
        public VhdDynamicBackingInfo(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static VhdDynamicBackingInfo PropertyPath {
            get {
                return new VhdDynamicBackingInfo(MirroredType, "");}
        }




        

        /// <summary>
        /// Each read makes a new PropertyPath and caches nothing. The nullable long tag lets the
        /// value be absent.
        /// </summary>
        public VirtualInfrastructure.PropertyPath SpaceUsedInByte {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "spaceUsedInByte")), typeof(System.Nullable<long>));
}
        }


        public VirtualInfrastructure.PropertyPath Uuid {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "uuid")), typeof(string));
}
        }


        /// <summary>
        /// String leaf. Started from the root, whose path is "", it yields resolver + "connection".
        /// </summary>
        public VirtualInfrastructure.PropertyPath Connection {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "connection")), typeof(string));
}
        }


        public VirtualInfrastructure.PropertyPath InSavedState {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "inSavedState")), typeof(System.Nullable<bool>));
}
        }


        public VirtualInfrastructure.PropertyPath InUse {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "inUse")), typeof(System.Nullable<bool>));
}
        }


        public VirtualInfrastructure.PropertyPath MaxInternalSize {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "maxInternalSize")), typeof(System.Nullable<long>));
}
        }
        private static System.Type MirroredType = typeof(global::Dorsalix.VhdDynamicBackingInfo);
    }
}
