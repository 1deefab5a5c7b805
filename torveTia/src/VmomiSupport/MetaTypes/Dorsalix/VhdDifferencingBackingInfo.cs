/*
 * Path type for a differencing disk backing, built on the generic backing info path type. A static
 * root starts a chain with an empty path. Seven leaf getters each return a new PropertyPath formed
 * from the current path, the resolver and the member name, tagged with the member's value type:
 * nullable long for sizes, nullable bool for flags, and string for identifiers and links.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    public class VhdDifferencingBackingInfo : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDevice.BackingInfo
    {
        public VhdDifferencingBackingInfo(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static VhdDifferencingBackingInfo PropertyPath {
            get {
                return new VhdDifferencingBackingInfo(MirroredType, "");}
        }




        

        /// <summary>
        /// Tagged Nullable&lt;long&gt;, so a read value may be absent as well as numeric. Example:
        /// with path P and resolver R this yields P + R + "spaceUsedInByte".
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


        public VirtualInfrastructure.PropertyPath Connection {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "connection")), typeof(string));
}
        }


        /// <summary>
        /// Parent is a string leaf, not a nested backing container, so a chain cannot go further
        /// into the parent from here.
        /// </summary>
        public VirtualInfrastructure.PropertyPath Parent {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "parent")), typeof(string));
}
        }


        /// <summary>
        /// Nullable&lt;bool&gt;, so the flag can be unset as well as true or false; InUse below is
        /// built the same way.
        /// </summary>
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
        /// Nullable&lt;long&gt; leaf, matching the type of SpaceUsedInByte above.
        /// </summary>
        public VirtualInfrastructure.PropertyPath MaxInternalSize {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "maxInternalSize")), typeof(System.Nullable<long>));
}
        }
        private static System.Type MirroredType = typeof(global::Dorsalix.VhdDifferencingBackingInfo);
    }
}
