/*
 * Path types for an emulated network card built on the Ethernet card path type, a nested network
 * backing with one string leaf, and an array type for lists of such cards. The array indexer keys
 * an element by the card's device Key rather than by the card object, so two card objects with the
 * same Key select the same path.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    public class VirtualEmulatedCard : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualEthernetCard
    {
        public VirtualEmulatedCard(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static VirtualEmulatedCard PropertyPath {
            get {
                return new VirtualEmulatedCard(MirroredType, "");}
        }




        /// <summary>
        /// Extends the Ethernet card's network backing path, so its chains reach those inherited
        /// members as well as InstanceId.
        /// </summary>
        public class NetworkBackingInfo : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualEthernetCard.NetworkBackingInfo
        {
            public NetworkBackingInfo(System.Type pt, string pp) : base(pt, pp) {}
            
            protected override System.Type GetMyType()
            {
                return MirroredType;
            }
            
            public static VirtualEmulatedCard.NetworkBackingInfo PropertyPath {
                get {
                    return new VirtualEmulatedCard.NetworkBackingInfo(MirroredType, "");}
            }

            public VirtualInfrastructure.PropertyPath InstanceId {
                get {
                    return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "instanceId")), typeof(string));
}
            }
            private static System.Type MirroredType = typeof(global::Dorsalix.VirtualEmulatedCard.NetworkBackingInfo);
        }
        private static System.Type MirroredType = typeof(global::Dorsalix.VirtualEmulatedCard);
    }
    public class VirtualEmulatedCardArray : VmomiSupport.PropertyContainer
    {
        public VirtualEmulatedCardArray(System.Type pt, string pp) : base(pt, pp) {}

        public VirtualEmulatedCard this[global::Dorsalix.VirtualEmulatedCard key] {
            get {
                // The key is cast to the base device type to read its Key, and the QK result is
                // appended with no resolver. A null key throws at the Key read, before QK runs.
                return new VirtualEmulatedCard(base._Provider, (base._Path + VmomiSupport.PropertyContainer.QK(((global::Vmomi.Vm.Device.VirtualDevice)key).Key)));
}
        }





        /// <summary>
        /// Plain leaf with no value type, built as the array path plus the resolver plus "length".
        /// </summary>
        public VirtualInfrastructure.PropertyPath Length {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "length")));
}
        }
    }
}
