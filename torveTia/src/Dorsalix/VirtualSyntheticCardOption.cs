/*
 * Extends VirtualDeviceOption with four option descriptors: two ChoiceOption values for the
 * supported OUI and the MAC type, a BoolOption for wake-on-LAN and an IntOption for the
 * ethernet-card count. Each is a plain get/set property over a protected field. Instances come
 * from NewInstance through DataObject.New, and a typed ArrayObject wrapper holds lists of them.
 */
namespace Dorsalix {
    using System;
    using Vmomi;
    using VirtualInfrastructure;

     /// <summary>
     /// Tagged version1, unlike the version2 Converter types. Its public parameterless constructor
     /// stands beside NewInstance, which creates the object through DataObject.New instead.
     /// </summary>
     [Serializable]
     [VmodlVersion("dorsalix.version.version1")]
     public class VirtualSyntheticCardOption : Vmomi.Vm.Device.VirtualDeviceOption
     {
            public VirtualSyntheticCardOption() {}
            
            public static VirtualSyntheticCardOption NewInstance() {
                  return (VirtualSyntheticCardOption) DataObject.New(typeof(VirtualSyntheticCardOption));
            }
                  
            /// <summary>
            /// None of the four option fields is marked [Optional], and each starts null until set.
            /// Each holds an option descriptor object rather than a plain value.
            /// </summary>
            protected Vmomi.Option.ChoiceOption mSupportedOUI ;
            [FilteredAs("supportedOUI")]
            public Vmomi.Option.ChoiceOption SupportedOUI  {
                get {
                    return mSupportedOUI ;
                }
                set {
                    mSupportedOUI = value;
                }
            }
            protected Vmomi.Option.ChoiceOption mMacType ;
            [FilteredAs("macType")]
            public Vmomi.Option.ChoiceOption MacType  {
                get {
                    return mMacType ;
                }
                set {
                    mMacType = value;
                }
            }
            protected Vmomi.Option.BoolOption mWakeOnLanEnabled ;
            [FilteredAs("wakeOnLanEnabled")]
            public Vmomi.Option.BoolOption WakeOnLanEnabled  {
                get {
                    return mWakeOnLanEnabled ;
                }
                set {
                    mWakeOnLanEnabled = value;
                }
            }
            /// <summary>
            /// As an IntOption, this holds the option object for the card count rather than a bare
            /// number.
            /// </summary>
            protected Vmomi.Option.IntOption mNumEthernetCards ;
            [FilteredAs("numEthernetCards")]
            public Vmomi.Option.IntOption NumEthernetCards  {
                get {
                    return mNumEthernetCards ;
                }
                set {
                    mNumEthernetCards = value;
                }
            }
     }


     [Serializable]
     public class VirtualSyntheticCardOptionArray : ArrayObject {
          public VirtualSyntheticCardOptionArray() { }
          public VirtualSyntheticCardOptionArray(int capacity) : base(capacity) { }
          public VirtualSyntheticCardOptionArray(VirtualSyntheticCardOption[] c) : base(c) { }
          public static implicit operator VirtualSyntheticCardOptionArray(VirtualSyntheticCardOption[] rhs) {
              return new VirtualSyntheticCardOptionArray(rhs);
          }
          
          /// <summary>
          /// Read-only. Each element is cast back to VirtualSyntheticCardOption when read.
          /// </summary>
          public new VirtualSyntheticCardOption this[int index] {
               get {return (VirtualSyntheticCardOption) GetElement(index);}
          }
          public void Append(VirtualSyntheticCardOption item) { base.Append(item); }
          public void Insert(int index, VirtualSyntheticCardOption val) { base.Insert(index, val); }
          public void Remove(VirtualSyntheticCardOption item) { base.Remove(item); }
     }
}
