/*
 * Path views for a synthetic network card, its network backing and its device option, plus an
 * array container keyed by device key. The card view extends the Vmomi ethernet-card view and adds
 * no field accessors of its own here, so the ones it offers come from that base. The nested
 * backing view hides the base backing class and adds instanceId. The option view derives from the
 * general device option rather than an ethernet-card option, and declares its OUI, MAC-type,
 * wake-on-LAN and card-count option views itself.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
   /// <summary>
   /// A virtual synthetic card.
   /// </summary>
   public partial class VirtualSyntheticCard : global::VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualEthernetCard
   {
      private static System.Type MirroredType = typeof(global::Dorsalix.VirtualSyntheticCard);
      /// <summary>
      /// The backing for a synthetic NIC.
      /// </summary>
      public new class NetworkBackingInfo : global::VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualEthernetCard.NetworkBackingInfo
      {
         /// <summary>
         /// This nested class is declared with new to hide VirtualEthernetCard.NetworkBackingInfo,
         /// so VirtualSyntheticCard.NetworkBackingInfo names this subclass, which still inherits
         /// the base backing accessors.
         /// </summary>
         private static System.Type MirroredType = typeof(global::Dorsalix.VirtualSyntheticCard.NetworkBackingInfo);
         public NetworkBackingInfo(System.Type pt, string pp) : 
               base(pt, pp)
         {
         }
         protected override System.Type GetMyType()
         {
            return MirroredType;
         }
         /// <summary>
         /// The root view is typed as the synthetic backing; code that reaches a backing through
         /// the base ethernet-card accessors gets the base view type instead.
         /// </summary>
         public static new VirtualSyntheticCard.NetworkBackingInfo PropertyPath
         {
            get
            {
               return new VirtualSyntheticCard.NetworkBackingInfo(MirroredType, "");
            }
         }
         public global::VirtualInfrastructure.PropertyPath InstanceId
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "instanceId", typeof(string));
            }
         }
      }
      public VirtualSyntheticCard(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      /// <summary>
      /// Overrides the ethernet-card GetMyType, so a card view reports the synthetic card type even
      /// when held as a VirtualEthernetCard.
      /// </summary>
      protected override System.Type GetMyType()
      {
         return MirroredType;
      }
      public static new VirtualSyntheticCard PropertyPath
      {
         get
         {
            return new VirtualSyntheticCard(MirroredType, "");
         }
      }
   }
   /// <summary>
   /// This container materializes an Array of VirtualSyntheticCard Managed Objects.
   /// </summary>
   public partial class VirtualSyntheticCardArray : global::VmomiSupport.PropertyContainer
   {
      public VirtualSyntheticCardArray(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      public global::VmomiSupport.MetaTypes.Dorsalix.VirtualSyntheticCard this[global::Dorsalix.VirtualSyntheticCard key]
      {
         get
         {
            // Unlike the managed-object arrays, elements are keyed by the card's Key member rather
            // than the object; a null key throws NullReferenceException when key.Key is read,
            // before QK is called.
            return new global::VmomiSupport.MetaTypes.Dorsalix.VirtualSyntheticCard(this._Provider, this._Path + global::VmomiSupport.PropertyContainer.QK(key.Key));
         }
      }
      public global::VirtualInfrastructure.PropertyPath Length
      {
         get
         {
            return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "length");
         }
      }
   }
   /// <summary>
   /// The VirtualSyntheticCard data object type encapsulates configuration
   /// options for a synthetic NIC.
   /// </summary>
   public partial class VirtualSyntheticCardOption : global::VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDeviceOption
   {
      /// <summary>
      /// Separate from the card's MirroredType; the option view reports the option type through
      /// GetMyType.
      /// </summary>
      private static System.Type MirroredType = typeof(global::Dorsalix.VirtualSyntheticCardOption);
      public VirtualSyntheticCardOption(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      protected override System.Type GetMyType()
      {
         return MirroredType;
      }
      public static new VirtualSyntheticCardOption PropertyPath
      {
         get
         {
            return new VirtualSyntheticCardOption(MirroredType, "");
         }
      }
      /// <summary>
      /// Available organizationally unique identifiers (OUIs) for a virtual
      /// Ethernet card.
      /// </summary>
      public global::VmomiSupport.MetaTypes.Vmomi.Option.ChoiceOption SupportedOUI
      {
         get
         {
            // Each option accessor returns a view from the Vmomi Option namespace (ChoiceOption,
            // BoolOption or IntOption), so the option's own subfields follow after another
            // resolver-joined segment.
            return new global::VmomiSupport.MetaTypes.Vmomi.Option.ChoiceOption(this._Provider, this._Path + this._Resolver + "supportedOUI");
         }
      }
      public global::VmomiSupport.MetaTypes.Vmomi.Option.ChoiceOption MacType
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.Option.ChoiceOption(this._Provider, this._Path + this._Resolver + "macType");
         }
      }
      public global::VmomiSupport.MetaTypes.Vmomi.Option.BoolOption WakeOnLanEnabled
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.Option.BoolOption(this._Provider, this._Path + this._Resolver + "wakeOnLanEnabled");
         }
      }
      public global::VmomiSupport.MetaTypes.Vmomi.Option.IntOption NumEthernetCards
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.Option.IntOption(this._Provider, this._Path + this._Resolver + "numEthernetCards");
         }
      }
   }
}
