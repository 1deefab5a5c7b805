/*
 * Path types for disk backing options: an outer option type built on dynamic data, and four nested
 * option kinds (fixed, differencing, dynamic and raw disk), each built on the file backing option
 * path type. None of them adds members. Each nested kind only overrides GetMyType and offers a
 * static root, so a chain started there is typed as that kind and reaches the members it inherits.
 * Each class holds its own MirroredType, which lets GetMyType report the right mirrored class for
 * each kind.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    public class VhdBackingOption : VmomiSupport.MetaTypes.Vmomi.DynamicData
    {
        public VhdBackingOption(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static VhdBackingOption PropertyPath {
            get {
                return new VhdBackingOption(MirroredType, "");}
        }




        /// <summary>
        /// Adds no members: PropertyPath starts an empty path typed as this kind, and every member
        /// reachable from it comes from FileBackingOption.
        /// </summary>
        public class VhdFixedBackingOption : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDeviceOption.FileBackingOption
        {
            public VhdFixedBackingOption(System.Type pt, string pp) : base(pt, pp) {}
            
            protected override System.Type GetMyType()
            {
                return MirroredType;
            }
            
            public static VhdBackingOption.VhdFixedBackingOption PropertyPath {
                get {
                    return new VhdBackingOption.VhdFixedBackingOption(MirroredType, "");}
            }
            private static System.Type MirroredType = typeof(global::Dorsalix.VhdBackingOption.VhdFixedBackingOption);
        }
        /// <summary>
        /// Differs from its siblings only in the mirrored type it reports; the inherited members
        /// and path rules are the same.
        /// </summary>
        public class VhdDifferencingBackingOption : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDeviceOption.FileBackingOption
        {
            public VhdDifferencingBackingOption(System.Type pt, string pp) : base(pt, pp) {}
            
            protected override System.Type GetMyType()
            {
                return MirroredType;
            }
            
            public static VhdBackingOption.VhdDifferencingBackingOption PropertyPath {
                get {
                    return new VhdBackingOption.VhdDifferencingBackingOption(MirroredType, "");}
            }
            private static System.Type MirroredType = typeof(global::Dorsalix.VhdBackingOption.VhdDifferencingBackingOption);
        }
        /// <summary>
        /// Same shape as the fixed and differencing kinds. Without its GetMyType override it would
        /// report whatever the base type returns instead of its own mirrored type.
        /// </summary>
        public class VhdDynamicBackingOption : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDeviceOption.FileBackingOption
        {
            public VhdDynamicBackingOption(System.Type pt, string pp) : base(pt, pp) {}
            
            protected override System.Type GetMyType()
            {
                return MirroredType;
            }
            
            public static VhdBackingOption.VhdDynamicBackingOption PropertyPath {
                get {
                    return new VhdBackingOption.VhdDynamicBackingOption(MirroredType, "");}
            }
            private static System.Type MirroredType = typeof(global::Dorsalix.VhdBackingOption.VhdDynamicBackingOption);
        }
        /// <summary>
        /// Nested under the disk option type but, like the other three kinds, it extends the file
        /// backing option path, not VhdBackingOption.
        /// </summary>
        public class RawDiskBackingOption : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDeviceOption.FileBackingOption
        {
            public RawDiskBackingOption(System.Type pt, string pp) : base(pt, pp) {}
            
            protected override System.Type GetMyType()
            {
                return MirroredType;
            }
            
            public static VhdBackingOption.RawDiskBackingOption PropertyPath {
                get {
                    return new VhdBackingOption.RawDiskBackingOption(MirroredType, "");}
            }
            private static System.Type MirroredType = typeof(global::Dorsalix.VhdBackingOption.RawDiskBackingOption);
        }
        /// <summary>
        /// Inside the nested classes the name resolves to each class's own field first, so this
        /// field serves only the outer class.
        /// </summary>
        private static System.Type MirroredType = typeof(global::Dorsalix.VhdBackingOption);
    }
}
