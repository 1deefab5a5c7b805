/*
 * Builds VM configuration specs, parses MAC strings and looks up guest OS descriptors, and decides
 * whether a device of a given option type may be added to a VM. ConfigHelpers copies a VM's
 * current ConfigInfo into a new ConfigSpec, with each device cloned, relabeled and grouped by
 * kind. It also turns colon-separated MAC strings into a number and finds guest OS descriptors by
 * id. ConfigLimitChecker reads a ConfigEditor's options once in its constructor to fix add, remove
 * and update permissions and the NIC maxima. IsDeviceAllowed then checks the editor's pending
 * DeviceChange list against controller capacities on every call. It also refreshes the NIC counts
 * that the two Is...CardAddAllowed methods read, so those give current answers only after it has
 * run.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure.Utils;
using VpxClientCommon;
namespace pellaZa.VMConfig
{
    public class EvteTo_OUIs
    {
        public const ulong Static = 0x005056; // 20566
    }

    class ConfigHelpers
    {
        /// <summary>
        /// Length of a fully padded colon address: six two-digit groups plus five colons, 12 + 5 =
        /// 17. ParseMACAddress pads any shorter colon-form input.
        /// </summary>
        private const int MAC_ADDRESS_MAX_LENGTH = 17;
        /// <summary>
        /// Six groups of one or two hex digits joined by colons, anchored at both ends; this is the
        /// only format ParseMACAddress accepts.
        /// </summary>
        private const string COLON_MAC_FORMAT = "^([0-9a-fA-F]{1,2}:){5}[0-9a-fA-F]{1,2}$";
        /// <summary>
        /// Same six-group shape, but the groups are separated by a hyphen, whitespace or dot
        /// instead of a colon.
        /// </summary>
        private const string NO_COLON_MAC_FORMAT = "^([0-9a-fA-F]{1,2}[-\\s.]){5}[0-9a-fA-F]{1,2}$";
        /// <summary>
        /// Twelve hex digits with no separators.
        /// </summary>
        private const string NO_SEPARATED_MAC_FORMAT = "^[0-9a-fA-F]{12}$";
        private const string MAC_ADDRESS_ONLY_ZEROES = "^(0{1,2}[\\s.-:]?){5}0{1,2}$";

        /// <summary>
        /// When set, FindGOS traces each descriptor it compares; its not-found trace is written
        /// whether or not this is set.
        /// </summary>
        public static bool DebugSpew;
        public static long SmallestValidMaxFileSize
        {
            // The 256L literal keeps the multiplication in long arithmetic, so the product does
            // not wrap even when Gigabyte is an int constant.
            get { return (256L * pellaZa.Common.Constants.Gigabyte); }
        }

        public static string StringifyEnum (object enumval)
        {
            return (VirtualInfrastructure.Utils.TypeOps.ServerGivenEnumName (enumval));
        }

        /// <summary>
        /// Linear search that returns the first spec whose device key equals key, or null when none
        /// match. Every spec in the array must have a non-null Device, since its Key is read
        /// without a check.
        /// </summary>
        public static Vmomi.Vm.Device.VirtualDeviceSpec FindDevice (Vmomi.Vm.Device.VirtualDeviceSpecArray specs, int key)
        {
            foreach (Vmomi.Vm.Device.VirtualDeviceSpec vds in specs)
            {
                if (vds.Device.Key.Equals (key))
                {
                    return (vds);
                }
            }
            return (null);
        }

        /// <summary>
        /// Builds a fresh ConfigSpec from the VM's current ConfigInfo. Each device is cloned into a
        /// spec, relabeled by kind, passed to registrar when one is given, and appended to
        /// DeviceChange grouped by kind. A subset of the general, file and CPU allocation settings
        /// is then copied across.
        /// </summary>
        public static Vmomi.Vm.ConfigSpec CreateSpec (Vmomi.Vm.ConfigInfo info, DeviceSpecRegistrar registrar)
        {
            Vmomi.Vm.ConfigSpec newspec;
            newspec = Vmomi.Vm.ConfigSpec.NewInstance ();

            // Disk, floppy, NIC and CD-ROM numbering starts at 1, SCSI controller numbering at 0.
            // For example, two disks become prefix+1 and prefix+2, and the first SCSI controller
            // labelled L becomes "L 0".
            int i_disk = 1;
            int i_floppy = 1;
            int i_nic = 1;
            int i_cdrom = 1;
            int i_scsi = 0;

            // One bucket per device kind. Devices of any other kind get no bucket and so never
            // reach DeviceChange, though registrar still sees them.
            Dictionary<String, List<Vmomi.Vm.Device.VirtualDeviceSpec>> devlists = new Dictionary<string, List<Vmomi.Vm.Device.VirtualDeviceSpec>>();
            List<Vmomi.Vm.Device.VirtualDeviceSpec> dev_floppy = new List<Vmomi.Vm.Device.VirtualDeviceSpec>();
            List<Vmomi.Vm.Device.VirtualDeviceSpec> dev_disk = new List<Vmomi.Vm.Device.VirtualDeviceSpec>();
            List<Vmomi.Vm.Device.VirtualDeviceSpec> dev_nic = new List<Vmomi.Vm.Device.VirtualDeviceSpec>();
            List<Vmomi.Vm.Device.VirtualDeviceSpec> dev_cdrom = new List<Vmomi.Vm.Device.VirtualDeviceSpec>();
            List<Vmomi.Vm.Device.VirtualDeviceSpec> dev_scsi = new List<Vmomi.Vm.Device.VirtualDeviceSpec>();
            List<Vmomi.Vm.Device.VirtualDeviceSpec> dev_ide = new List<Vmomi.Vm.Device.VirtualDeviceSpec>();
            devlists.Add ("Floppy", dev_floppy);
            devlists.Add ("Disk", dev_disk);
            devlists.Add ("NIC", dev_nic);
            devlists.Add ("CDROM", dev_cdrom);
            devlists.Add ("SCSI", dev_scsi);
            devlists.Add ("IDE", dev_ide);

            foreach (Vmomi.Vm.Device.VirtualDevice vdev in info.Hardware.Device)
            {
                Vmomi.Vm.Device.VirtualDeviceSpec vds = new Vmomi.Vm.Device.VirtualDeviceSpec ();
                // Operation is cleared, so the spec carries the device without an add, remove or
                // edit request.
                vds.Operation_ = null;
                vds.Device = (Vmomi.Vm.Device.VirtualDevice) vdev.ValueClone ();
                Vmomi.Vm.Device.VirtualDevice newdev = vds.Device;

                if (newdev is Vmomi.Vm.Device.VirtualDisk)
                {
                    newdev.DeviceInfo.Label = PluginResource.CfgHelpers_VirtualDisk + i_disk;
                    devlists["Disk"].Add (vds);
                    i_disk++;
                }
                else if (newdev is Vmomi.Vm.Device.VirtualFloppy)
                {
                    newdev.DeviceInfo.Label = PluginResource.CfgHelpers_VirtualFloppy + i_floppy;
                    devlists["Floppy"].Add (vds);
                    i_floppy++;
                }
                else if (newdev is Vmomi.Vm.Device.VirtualEthernetCard)
                {
                    newdev.DeviceInfo.Label = PluginResource.CfgHelpers_VirtualNic + i_nic;
                    devlists["NIC"].Add (vds);
                    i_nic++;
                }
                else if (newdev is Vmomi.Vm.Device.VirtualCdrom)
                {
                    newdev.DeviceInfo.Label = PluginResource.CfgHelpers_VirtualCDRom + i_cdrom;
                    devlists["CDROM"].Add (vds);
                    i_cdrom++;
                }
                else if (newdev is Vmomi.Vm.Device.VirtualSCSIController)
                {
                    // SCSI controllers keep their existing label and gain a space and a zero-based
                    // index.
                    newdev.DeviceInfo.Label = newdev.DeviceInfo.Label + " " + i_scsi;
                    devlists["SCSI"].Add (vds);
                    i_scsi++;
                }
                else if (newdev is Vmomi.Vm.Device.VirtualIDEController)
                {
                    // IDE controllers are grouped but keep their labels unchanged.
                    devlists["IDE"].Add (vds);
                }

                // registrar runs after relabeling, so it sees the new label. It runs for every
                // device, bucketed or not.
                if (registrar != null)
                {
                    registrar (vds);
                }
            }

            // Add the devices to the spec in the "correct" order, so that the controller objects are registered with
            // the VSphere server (e.g. IDE controllers appear in the order they are in the spec, that is,
            // PrimaryMaster, PrimarySlave, SecondaryMaster, SecondarySlave). This emulates behavior
            // found in the VIC vSphere Client 4.0.

            foreach (KeyValuePair<String, List<Vmomi.Vm.Device.VirtualDeviceSpec>> kvp in devlists)
            {
                // Within each bucket, specs keep the order the devices had in
                // info.Hardware.Device.
                if (kvp.Value.Count > 0)
                {
                    foreach (Vmomi.Vm.Device.VirtualDeviceSpec vds in kvp.Value)
                    {
                        newspec.DeviceChange.Append (vds);
                    }
                }
            }

            newspec.GuestId = info.GuestId;
            newspec.Name = info.Name;

            newspec.NumCPUs = info.Hardware.NumCPU;
            newspec.MemoryMB = info.Hardware.MemoryMB;

            // New FileInfo and allocation objects are created and filled field by field rather
            // than assigned from info, so only the listed fields are carried over.
            newspec.Files = Vmomi.Vm.FileInfo.NewInstance ();
            newspec.Files.VmPathName = info.Files.VmPathName;
            newspec.Files.SnapshotDirectory = info.Files.SnapshotDirectory;

            newspec.CpuAllocation = Vmomi.ResourceAllocationInfo.NewInstance ();
            newspec.CpuAllocation.Reservation = info.CpuAllocation.Reservation;
            newspec.CpuAllocation.Shares = Vmomi.SharesInfo.NewInstance ();
            newspec.CpuAllocation.Shares.Shares = info.CpuAllocation.Shares.Shares;
            newspec.CpuAllocation.Limit = info.CpuAllocation.Limit;

            return (newspec);
        }

        /// <summary>
        /// Calls a parameterless method named NewInstance on t through reflection; the Vmomi types
        /// in this file expose NewInstance as their factory. DeclaredOnly means the method must be
        /// declared on t itself, not inherited, or InvokeMember throws MissingMethodException.
        /// </summary>
        public static object NewInstanceOf (Type t)
        {
            object[] parms = new object[0];
            object o = t.InvokeMember(
                            "NewInstance",
                            System.Reflection.BindingFlags.InvokeMethod |
                            System.Reflection.BindingFlags.Static |
                            System.Reflection.BindingFlags.DeclaredOnly |
                            System.Reflection.BindingFlags.Instance |
                            System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                            null,
                            null,
                            parms);

            return o;
        }

        // Pads every group to two digits, e.g. "0:50:56:1:2:3" into "00:50:56:01:02:03"
        private static string CompleteMACAddress (string mac)
        {
            // Each one- or two-digit hex run becomes a two-digit group followed by a colon, so the
            // input's own separators are replaced. The caller has already matched
            // COLON_MAC_FORMAT, so there are exactly six runs.
            System.Text.StringBuilder sb = new System.Text.StringBuilder ();

            // Matches any group of numbers/letters of 1 or 2 characters.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex ("[0-9a-fA-F]{1,2}");
            System.Text.RegularExpressions.MatchCollection matches = regex.Matches (mac);
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                // If there was 1 character only, then we add a 0 prefix
                if (match.ToString ().Length == 1)
                {
                    sb.Append ("0").Append (match).Append (":");
                }
                else
                {
                    sb.Append (match).Append (":");
                }
            }
            // Removes the trailing colon.
            return sb.ToString ().Substring (0, sb.Length - 1);
        }

        /// <summary>
        /// Returns the address as a 48-bit value held in a ulong, or 0 when mac is null, does not
        /// match COLON_MAC_FORMAT, or fails hex conversion. For example, " 0:50:56:1:2:3 " is
        /// trimmed, padded to 00:50:56:01:02:03, stripped to 005056010203 and read as hex
        /// 0x005056010203.
        /// </summary>
        public static ulong ParseMACAddress (string mac)
        {
            if (mac != null)
            {
                mac = mac.Trim ();
                if (System.Text.RegularExpressions.Regex.IsMatch (mac, COLON_MAC_FORMAT))
                {
                    // Only a fully padded address reaches 17 characters, so any shorter match has
                    // at least one single-digit group to pad.
                    if (mac.Length < MAC_ADDRESS_MAX_LENGTH)
                    {
                        mac = CompleteMACAddress (mac);
                    }
                    mac = mac.Replace (":", string.Empty);
                    try
                    {
                        // Twelve hex digits fit in 48 bits, well within a ulong.
                        ulong val = Convert.ToUInt64 (mac, 16);
                        return (val);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return (0);
        }

        /// <summary>
        /// Returns the first descriptor whose Id equals gosid, ignoring case, or null after
        /// scanning the whole list.
        /// </summary>
        public static Vmomi.Vm.GuestOsDescriptor FindGOS (string gosid, Vmomi.Vm.ConfigOption options)
        {
            if (DebugSpew)
                Log.Trace ("ConfigHelpers.FindGOS searching for guest id '" + gosid + "':");
            foreach (Vmomi.Vm.GuestOsDescriptor gos in options.GuestOSDescriptor)
            {
                if (string.Compare (gos.Id, gosid, true) == 0)
                {
                    if (DebugSpew)
                        Log.Trace ("...found '" + gos.Id + "', match (early returning)");
                    return (gos);
                }
                else
                {
                    if (DebugSpew)
                        Log.Trace ("...found '" + gos.Id + "', not a match");
                }
            }
            Log.Trace ("... '" + gosid + "' NOT FOUND.");
            return (null);
        }

        /// <summary>
        /// With useDefault, a missing id falls back to the descriptor at
        /// options.GuestOSDefaultIndex instead of null. Without it, this behaves like the
        /// two-argument overload.
        /// </summary>
        public static Vmomi.Vm.GuestOsDescriptor FindGOS (string gosid, Vmomi.Vm.ConfigOption options, bool useDefault)
        {
            Vmomi.Vm.GuestOsDescriptor gos = FindGOS (gosid, options);

            if (useDefault && (gos == null))
            {
                gos = options.GuestOSDescriptor[options.GuestOSDefaultIndex];
            }

            return (gos);
        }

        /// <summary>
        /// Callback that CreateSpec invokes once per cloned device spec, after its label is set; a
        /// null registrar is skipped.
        /// </summary>
        public delegate void DeviceSpecRegistrar (Vmomi.Vm.Device.VirtualDeviceSpec devspec);
    }

    /// <summary>
    /// Works out which device changes a ConfigEditor may make. The constructor fixes permissions
    /// and NIC maxima once from the editor's options, and IsDeviceAllowed re-counts the editor's
    /// pending device list on every call.
    /// </summary>
    public class ConfigLimitChecker
    {
        public int MaximumSCSIControllers { get { return (mMaxSCSIControllers); } }
        public int MaximumSyntheticEthernetCards { get { return (mMaxSyntheticEthernetCards); } }
        public int MaximumEmulatedEthernetCards { get { return (mMaxEmulatedEthernetCards); } }
        public int MaximumIDEperBus { get { return (mMaxIDEperBus); } }
        public int MaximumSCSIperBus { get { return (mMaxSCSIperBus); } }
        public int MaximumSCSIPassthroughPerBus { get { return (mMaxSCSIPassthroughPerBus); } }

        public bool AllowAdd { get { return (mAllowAdd); } }
        public bool AllowRemove { get { return (mAllowRemove); } }
        public bool AllowUpdate { get { return (mAllowUpdate); } }

        protected bool DebugSpew;

        /// <summary>
        /// SCSI capacity in IsDeviceAllowed is this value times mMaxSCSIperBus, which is 64 * 4 =
        /// 256 nodes with the defaults, however many SCSI controllers exist. InitialScan does not
        /// change either value.
        /// </summary>
        protected int mMaxSCSIControllers = 64;
        protected int mMaxSyntheticEthernetCards;
        protected int mMaxEmulatedEthernetCards;
        protected int mMaxIDEperBus;
        protected int mMaxSCSIperBus = 4;
        protected int mMaxSCSIPassthroughPerBus;

        protected bool mAllowAdd = true;
        protected bool mAllowRemove = true;
        protected bool mAllowUpdate = true;

        protected ConfigEditor mCE;
        protected Vmomi.Vm.ConfigOption mConfig;
        protected Vmomi.Vm.VirtualHardwareOption mHardware;

        protected Vmomi.Vm.Device.VirtualIDEControllerOption mOptIDE;
        protected Vmomi.Vm.Device.VirtualSCSIControllerOption mOptSCSI;

        /// <summary>
        /// Counts of synthetic and emulated NICs in the pending spec. Each IsDeviceAllowed call
        /// resets and recounts them, and they are zero before the first call.
        /// </summary>
        private int mNumEmulatedCard;
        private int mNumSyntheticCard;
        /// <summary>
        /// The editor's options must already be loaded before construction, because the options and
        /// hardware options are read here and InitialScan dereferences them at once.
        /// </summary>
        public ConfigLimitChecker (ConfigEditor ce)
        {
            mCE = ce;
            mConfig = ce.Options;
            mHardware = ce.Options.HardwareOptions;
            InitialScan ();
        }

        protected void InitialScan ()
        {
            // A read-only device list forbids all three operations, whatever the power state.
            if (mHardware.DeviceListReadonly)
            {
                mAllowAdd = false;
                mAllowRemove = false;
                mAllowUpdate = false;
            }

            bool pnp = false;

            // If several IDE or SCSI controller options are listed, the last one found is kept.
            foreach (Vmomi.Vm.Device.VirtualDeviceOption devopt in mHardware.VirtualDeviceOption)
            {
                if (devopt is Vmomi.Vm.Device.VirtualIDEControllerOption)
                {
                    mOptIDE = (Vmomi.Vm.Device.VirtualIDEControllerOption)devopt;
                }
                else if (devopt is Vmomi.Vm.Device.VirtualSCSIControllerOption)
                {
                    mOptSCSI = (Vmomi.Vm.Device.VirtualSCSIControllerOption)devopt;
                }
                else if (devopt is Dorsalix.VirtualSyntheticCardOption)
                {
                    Dorsalix.VirtualSyntheticCardOption e1000devcfg = (Dorsalix.VirtualSyntheticCardOption)devopt;
                    // Maxima come from the option's NumEthernetCards range. A card kind with no
                    // option keeps 0, which makes its Is...AddAllowed check false.
                    mMaxSyntheticEthernetCards = e1000devcfg.NumEthernetCards.Max;
                }
                else if (devopt is Dorsalix.VirtualEmulatedCardOption)
                {
                    Dorsalix.VirtualEmulatedCardOption emulataedipdevcfg = (Dorsalix.VirtualEmulatedCardOption)devopt;
                    mMaxEmulatedEthernetCards = emulataedipdevcfg.NumEthernetCards.Max;
                }

                // A single plug-and-play option anywhere in the list is enough to keep adding
                // possible on a running VM.
                if (devopt.PlugAndPlay == true)
                {
                    pnp = true;
                }
            }

            // Any state other than poweredOff, including suspended, counts as on here.
            bool vmOn = (mCE.VMPowerState != Vmomi.VirtualMachine.PowerState.poweredOff);
            if (vmOn && (pnp == false))
            {
                mAllowAdd = false;
            }

            // The IDE per-bus value is hard-capped rather than taken from the server.

            mMaxIDEperBus = 2;
        }

        /// <summary>
        /// Reads counts that only IsDeviceAllowed refreshes. Before that call they are 0, so this
        /// returns true whenever the maximum is above 0.
        /// </summary>
        public bool IsEmulatedCardAddAllowed ()
        {
            if (MaximumEmulatedEthernetCards > mNumEmulatedCard)
            {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Same rule for synthetic cards: true while the counted cards are below the maximum read
        /// in InitialScan.
        /// </summary>
        public bool IsSytheticCardAddAllowed ()
        {
            if (MaximumSyntheticEthernetCards > mNumSyntheticCard)
            {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Convenience overload that discards the reason text.
        /// </summary>
        public bool IsDeviceAllowed (System.Type deviceOptionType)
        {
            String reason = string.Empty;
            return (IsDeviceAllowed (deviceOptionType, ref reason));
        }

        /// <summary>
        /// Decides whether a device whose option type is deviceOptionType may be added now, and
        /// overwrites reason. reason starts with a header and collects one line per problem, or is
        /// replaced by the OK message on success. Most checks set ok to false and carry on, so
        /// several reasons can build up; only a disallowed add and a type with no usable option
        /// return at once.
        /// </summary>
        public bool IsDeviceAllowed (System.Type deviceOptionType, ref string reason)
        {
            bool ok = true;
            reason = PluginResource.CfgEdit_ConfigLimitChecker_ReasonHeader;
            reason += Environment.NewLine + Environment.NewLine;
            // Step one, if Allow Add is false, no good.
            if (mAllowAdd == false)
            {
                ok = false;
                reason += PluginResource.CfgEdit_ConfigLimitChecker_ReasonAddNotSupported;
                reason += Environment.NewLine;
                return (false);
            }

            // A suspended VM fails the check, but the remaining checks still run and add their
            // reasons.
            if (mCE.VMPowerState == Vmomi.VirtualMachine.PowerState.suspended)
            {
                ok = false;
                reason += PluginResource.CfgEdit_ConfigLimitChecker_ReasonVMSuspended;
                reason += Environment.NewLine;
            }

            bool vmOn = (mCE.VMPowerState != Vmomi.VirtualMachine.PowerState.poweredOff);

            // Any Ethernet card option type needs at least one network on the target.
            if (((typeof (Vmomi.Vm.Device.VirtualEthernetCardOption)).IsAssignableFrom (deviceOptionType)) && (mCE.Target.Network.Count < 1))
            {
                ok = false;
                reason += PluginResource.CfgEdit_ConfigLimitChecker_ReasonNoVMNetwork;
                reason += Environment.NewLine;
            }

            // Cache one nice ControllerType for each enumerated controller type.

            Vmomi.Vm.Device.VirtualDeviceOption hasIDE = null;
            Vmomi.Vm.Device.VirtualDeviceOption hasSCSI = null;
            Vmomi.Vm.Device.VirtualDeviceOption hasnoController = null;
            bool sawPNPDevice = false;
            Type addDeviceType = null;

            foreach (Vmomi.Vm.Device.VirtualDeviceOption vdo in mHardware.VirtualDeviceOption)
            {
                // Only non-deprecated options of the requested type, or a subtype of it, are
                // considered.
                if ((vdo.Deprecated == false) && (deviceOptionType.IsAssignableFrom (vdo.GetType ())))
                {
                    // On a running VM, an option that is not plug-and-play cannot be used. It only
                    // sets sawPNPDevice, which later selects the hot-add message.
                    if ((vmOn) && (vdo.PlugAndPlay == false))
                    {
                        sawPNPDevice = true;
                    }
                    else if (vdo.ControllerType == typeof (Vmomi.Vm.Device.VirtualSCSIController))
                    {
                        // The first option per controller kind wins. addDeviceType ends up as the
                        // type of whichever kind was recorded last.
                        if (hasSCSI == null)
                        {
                            hasSCSI = vdo;
                            addDeviceType = vdo.Type;
                        }
                    }
                    else if (vdo.ControllerType == typeof (Vmomi.Vm.Device.VirtualIDEController))
                    {
                        if (hasIDE == null)
                        {
                            hasIDE = vdo;
                            addDeviceType = vdo.Type;
                        }
                    }
                    else
                    {
                        if (hasnoController == null)
                        {
                            hasnoController = vdo;
                            addDeviceType = vdo.Type;
                        }
                    }
                }
            }

            // At this point we have our opt (which is a generic device option of some sort,
            // cached controller options (whichever ones were supported).

            if ((hasIDE == null) && (hasSCSI == null) && (hasnoController == null))
            {
                // No usable option at all. If some options matched but were blocked by the running
                // VM, report no hot-add and keep checking; otherwise the type is unsupported and
                // the method returns.
                if (sawPNPDevice)
                {
                    ok = false;
                    reason += PluginResource.CfgEdit_ConfigLimitChecker_ReasonNoDeviceHotAdd;
                    reason += Environment.NewLine;
                }
                else
                {
                    ok = false;
                    reason += PluginResource.CfgEdit_ConfigLimitChecker_ReasonDeviceUnsupported;
                    reason += Environment.NewLine;
                    return (false);
                }
            }

            List<int> IDEKeys = new List<int> (2);
            List<int> SCSIKeys = new List<int> ();

            // Gather all the controller keys, devices and logic about
            // whether this removed card or port op is legit
            // will be decided later

            foreach (Vmomi.Vm.Device.VirtualDeviceSpec ds in mCE.OutSpec.DeviceChange)
            {
                // With the VM off, pending removals are skipped, so their controllers and slots
                // count as freed. With it on, removed entries are still counted.
                if (vmOn == false)
                {
                    if (ds.Operation_ == Vmomi.Vm.Device.VirtualDeviceSpec.Operation.remove)
                    {
                        continue;
                    }
                }

                if (ds.Device is Vmomi.Vm.Device.VirtualIDEController)
                {
                    IDEKeys.Add (ds.Device.Key);
                }
                else if (ds.Device is Vmomi.Vm.Device.VirtualSCSIController)
                {
                    SCSIKeys.Add (ds.Device.Key);
                }
            }

            // Now, go through the list of everything, and how many devices are
            // attached to each controller type. Limit the ones we care about.

            int IDEDevices = mMaxIDEperBus * IDEKeys.Count;
            // IDE capacity scales with the IDE controllers in the spec, e.g. 2 controllers give 2
            // * 2 = 4 nodes. SCSI capacity stays at 4 * 64 = 256 with the defaults.
            int SCSIDevices = mMaxSCSIperBus * mMaxSCSIControllers;

            // Do those counts now.

            int usedIDEDevices = 0;
            int usedSCSIDevices = 0;

            // Reset here so IsEmulatedCardAddAllowed and IsSytheticCardAddAllowed reflect this
            // call's counts.
            mNumEmulatedCard = 0;
            mNumSyntheticCard = 0;

            foreach (Vmomi.Vm.Device.VirtualDeviceSpec ds in mCE.OutSpec.DeviceChange)
            {
                if (vmOn == false)
                {
                    if (ds.Operation_ == Vmomi.Vm.Device.VirtualDeviceSpec.Operation.remove)
                    {
                        continue;
                    }
                }
                // ControllerKey may be null; such devices count toward no controller.
                int? key = ds.Device.ControllerKey;
                // NIC cards are counted only when a usable option was found above.
                if (addDeviceType != null)
                {
                    Type deviceType = ds.Device.GetType ();
                    if (typeof (Dorsalix.VirtualSyntheticCard).IsAssignableFrom (deviceType))
                    {
                        mNumSyntheticCard++;
                    }
                    else if (typeof (Dorsalix.VirtualEmulatedCard).IsAssignableFrom (deviceType))
                    {
                        mNumEmulatedCard++;
                    }
                }

                if (key != null)
                {
                    if (IDEKeys.Contains (key.Value))
                    {
                        usedIDEDevices++;
                        continue;
                    }
                    // A key of 0 or less means an orphaned device; it is counted against the SCSI nodes.
                    else if (key <= 0)
                    {
                        usedSCSIDevices++;
                        continue;
                    }

                    // Devices on a controller that is neither IDE nor SCSI fall through uncounted.
                    if (SCSIKeys.Contains (key.Value))
                    {
                        usedSCSIDevices++;
                        continue;
                    }
                }
            }

            // A NIC add passes if either card kind still has room. For example, synthetic max 4
            // with 4 counted, but emulated max 2 with 1 counted, is still allowed.
            if (typeof (Dorsalix.VirtualEmulatedCardOption).IsAssignableFrom (deviceOptionType)
                || typeof (Dorsalix.VirtualSyntheticCardOption).IsAssignableFrom (deviceOptionType))
            {
                bool nicOk;
                if (!IsSytheticCardAddAllowed ())
                {
                    nicOk = IsEmulatedCardAddAllowed ();
                }
                else
                {
                    nicOk = true;
                }
                if (!nicOk)
                {
                    ok = false;
                    reason += string.Format (PluginResource.CfgEdit_ConfigLimitChecker_ReasonMaxNumNic,
                        MaximumSyntheticEthernetCards, MaximumEmulatedEthernetCards);
                }
            }
            // Now, if the device we want to add is IDE constrained, and it's full, complain.
            if ((hasIDE != null) && (hasSCSI != null))
            {
                // When both controller kinds are available, the add fails only if both are full.
                // For example, 4 of 4 IDE nodes used with 3 of 256 SCSI nodes used still passes.
                if ((usedIDEDevices >= IDEDevices) && (usedSCSIDevices >= SCSIDevices))
                {
                    ok = false;
                    reason += PluginResource.CfgEdit_ConfigLimitChecker_ReasonNoIDEOrSCSINodes;
                    reason += Environment.NewLine;
                }
            }
            else if (hasIDE != null)
            {
                if (usedIDEDevices >= IDEDevices)
                {
                    ok = false;
                    reason += PluginResource.CfgEdit_ConfigLimitChecker_ReasonNoIDENodes;
                    reason += Environment.NewLine;
                }
            }
            else if ((hasSCSI != null) && (usedSCSIDevices >= SCSIDevices))
            {
                ok = false;
                reason += PluginResource.CfgEdit_ConfigLimitChecker_ReasonNoSCSINodes;
                reason += Environment.NewLine;
            }

            // Options with no controller skip every node check. On success, the collected header
            // and reasons are dropped in favour of the OK message.
            if (ok)
            {
                reason = PluginResource.HWz_TypePage_Information_OKAddDevice;
            }

            return (ok);
        }
    }
}
