/*
 * Flattens the three VHD backing variants (differencing, dynamic and fixed) into one object
 * holding the fields they share, so callers can read a single shape whatever the variant. Create
 * tries each variant in turn with an `as` cast and returns the first match, recording the matched
 * type in BackingType. Fields a variant lacks stay null.
 */
using System;
using Vm = Vmomi.Vm;
using Dorsalix;

namespace pellaZa.VMConfig {
    /// <summary>
    ///   Internal class that contains common properties of
    ///   VHD backing.
    /// </summary>
    internal class CommonVhdBackingInfo {
        /// <summary>
        /// Returns null when info is null or is any other backing type, because every `as` cast
        /// then yields null and control falls through to the end.
        /// </summary>
        public static CommonVhdBackingInfo Create(Vm.Device.VirtualDevice.BackingInfo info) {
            {
                // Each cast sits in its own block, so its variable is scoped to that one check.
                var differentialInfo = info as VhdDifferencingBackingInfo;
                if (differentialInfo != null) {
                    return new CommonVhdBackingInfo {
                        BackingType = typeof(VhdDifferencingBackingInfo),
                        Connection = differentialInfo.Connection,
                        InSavedState = differentialInfo.InSavedState,
                        InUse = differentialInfo.InUse,
                        MaxInternalSize = differentialInfo.MaxInternalSize,
                        Parent = differentialInfo.Parent,
                        SpaceUsedInByte = differentialInfo.SpaceUsedInByte,
                        Uuid = differentialInfo.Uuid
                    };
                }
            }

            {
                var dynamicInfo = info as VhdDynamicBackingInfo;
                if (dynamicInfo != null) {
                    return new CommonVhdBackingInfo {
                        BackingType = typeof(VhdDynamicBackingInfo),
                        Connection = dynamicInfo.Connection,
                        InSavedState = dynamicInfo.InSavedState,
                        InUse = dynamicInfo.InUse,
                        MaxInternalSize = dynamicInfo.MaxInternalSize,
                        SpaceUsedInByte = dynamicInfo.SpaceUsedInByte,
                        Uuid = dynamicInfo.Uuid
                    };
                }
            }

            {
                var fixedInfo = info as VhdFixedBackingInfo;
                if (fixedInfo != null) {
                    return new CommonVhdBackingInfo {
                        BackingType = typeof(VhdFixedBackingInfo),
                        Connection = fixedInfo.Connection,
                        InSavedState = fixedInfo.InSavedState,
                        InUse = fixedInfo.InUse,
                        MaxInternalSize = fixedInfo.MaxInternalSize,
                        Uuid = fixedInfo.Uuid
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private CommonVhdBackingInfo() {
        }

        /// <summary>
        /// Keeps the concrete variant matched, which callers need in order to tell the backings
        /// apart after flattening.
        /// </summary>
        public Type BackingType;
        public string Connection;
        public bool? InSavedState;
        public bool? InUse;
        public long? MaxInternalSize;
        /// <summary>
        /// Filled only for differencing backings and null for the other two.
        /// </summary>
        public string Parent;
        /// <summary>
        /// Null for fixed backings, since Create does not copy it for that variant.
        /// </summary>
        public long? SpaceUsedInByte;
        public string Uuid;
    }
}
