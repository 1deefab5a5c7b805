/*
 * Path type for the option set of an emulated card, built on the device option path type. Its
 * getters return option containers rather than leaves: choice options for the supported OUI and
 * MAC type, a bool option for wake-on-LAN and an int option for the card count. Chains therefore
 * continue into each option's own members.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    public class VirtualEmulatedCardOption : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDeviceOption
    {
        public VirtualEmulatedCardOption(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static VirtualEmulatedCardOption PropertyPath {
            get {
                return new VirtualEmulatedCardOption(MirroredType, "");}
        }
        /// <summary>
        /// Returns a container, not a leaf, so no value type is attached here; the option type
        /// decides what can be read below it.
        /// </summary>
        public VmomiSupport.MetaTypes.Vmomi.Option.ChoiceOption SupportedOUI {
            get {
                return new VmomiSupport.MetaTypes.Vmomi.Option.ChoiceOption(base._Provider, (base._Path + (base._Resolver + "supportedOUI")));
}
        }


        public VmomiSupport.MetaTypes.Vmomi.Option.ChoiceOption MacType {
            get {
                return new VmomiSupport.MetaTypes.Vmomi.Option.ChoiceOption(base._Provider, (base._Path + (base._Resolver + "macType")));
}
        }


        /// <summary>
        /// Same path rule as the choice options: current path plus resolver plus
        /// "wakeOnLanEnabled", wrapped in a BoolOption.
        /// </summary>
        public VmomiSupport.MetaTypes.Vmomi.Option.BoolOption WakeOnLanEnabled {
            get {
                return new VmomiSupport.MetaTypes.Vmomi.Option.BoolOption(base._Provider, (base._Path + (base._Resolver + "wakeOnLanEnabled")));
}
        }


        public VmomiSupport.MetaTypes.Vmomi.Option.IntOption NumEthernetCards {
            get {
                return new VmomiSupport.MetaTypes.Vmomi.Option.IntOption(base._Provider, (base._Path + (base._Resolver + "numEthernetCards")));
}
        }
        private static System.Type MirroredType = typeof(global::Dorsalix.VirtualEmulatedCardOption);
    }
}
