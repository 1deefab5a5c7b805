/*
 * Path type for a fixed disk backing: a static root with an empty path and five typed leaves.
 * Unlike the dynamic and differencing backings it has no space-used leaf. Otherwise its leaves are
 * built the same way, from the current path, the resolver and the member name, with the value type
 * attached.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    public class VhdFixedBackingInfo : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDevice.BackingInfo
    {
        public VhdFixedBackingInfo(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static VhdFixedBackingInfo PropertyPath {
            get {
                return new VhdFixedBackingInfo(MirroredType, "");}
        }




        

        /// <summary>
        /// Example: VhdFixedBackingInfo.PropertyPath.Uuid has the path "" + resolver + "uuid" and
        /// the value type string.
        /// </summary>
        public VirtualInfrastructure.PropertyPath Uuid {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "uuid")), typeof(string));
}
        }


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


        /// <summary>
        /// Nullable&lt;long&gt; tag, matching the size leaves of the other disk backings.
        /// </summary>
        public VirtualInfrastructure.PropertyPath MaxInternalSize {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "maxInternalSize")), typeof(System.Nullable<long>));
}
        }
        private static System.Type MirroredType = typeof(global::Dorsalix.VhdFixedBackingInfo);
    }
}
