/*
 * Path types for a floppy backing and two kinds nested inside it: an image backing built on the
 * file backing path type, and a device backing built on the device backing path type. The outer
 * type has no members beyond its root. Each nested type keeps its own MirroredType field and its
 * own root, so the three chains stay separate. Leaves are string-typed PropertyPath values formed
 * from the current path, the resolver and the member name.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    public class VfdFloppyBackingInfo : VmomiSupport.MetaTypes.Vmomi.DynamicData
    {
        public VfdFloppyBackingInfo(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static VfdFloppyBackingInfo PropertyPath {
            get {
                return new VfdFloppyBackingInfo(MirroredType, "");}
        }




        /// <summary>
        /// Nested for naming only: it inherits from the file backing path type, not from
        /// VfdFloppyBackingInfo, so it shares no members with the outer class.
        /// </summary>
        public class ImageBackingInfo : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDevice.FileBackingInfo
        {
            public ImageBackingInfo(System.Type pt, string pp) : base(pt, pp) {}
            
            protected override System.Type GetMyType()
            {
                return MirroredType;
            }
            
            public static VfdFloppyBackingInfo.ImageBackingInfo PropertyPath {
                get {
                    return new VfdFloppyBackingInfo.ImageBackingInfo(MirroredType, "");}
            }

            /// <summary>
            /// With path P and resolver R, this gives P + R + "parentInstanceId" tagged as string.
            /// InstanceId below builds P + R + "instanceId" the same way.
            /// </summary>
            public VirtualInfrastructure.PropertyPath ParentInstanceId {
                get {
                    return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "parentInstanceId")), typeof(string));
}
            }


            public VirtualInfrastructure.PropertyPath InstanceId {
                get {
                    return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "instanceId")), typeof(string));
}
            }
            private static System.Type MirroredType = typeof(global::Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo);
        }
        /// <summary>
        /// Has the same simple name as its base type in another namespace; the fully qualified base
        /// name decides which type is extended.
        /// </summary>
        public class DeviceBackingInfo : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDevice.DeviceBackingInfo
        {
            public DeviceBackingInfo(System.Type pt, string pp) : base(pt, pp) {}
            
            protected override System.Type GetMyType()
            {
                return MirroredType;
            }
            
            public static VfdFloppyBackingInfo.DeviceBackingInfo PropertyPath {
                get {
                    return new VfdFloppyBackingInfo.DeviceBackingInfo(MirroredType, "");}
            }

            public VirtualInfrastructure.PropertyPath InstanceId {
                get {
                    return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "instanceId")), typeof(string));
}
            }
            private static System.Type MirroredType = typeof(global::Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo);
        }
        /// <summary>
        /// Used only by the outer class. Inside each nested class, that class's own private
        /// MirroredType hides this one, so GetMyType there returns the nested mirrored type.
        /// </summary>
        private static System.Type MirroredType = typeof(global::Dorsalix.VfdFloppyBackingInfo);
    }
}
