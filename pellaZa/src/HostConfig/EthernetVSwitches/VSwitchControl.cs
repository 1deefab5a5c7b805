/*
 * Draws a virtual network switch as a three-column diagram: port-group boxes on the left, a narrow
 * switch bar in the middle, and a box of physical adapters on the right, joined by wires. The data
 * comes either from a live switch (NetworkInfo, VirtualSwitch and a VM lookup) or from a switch
 * configuration (NetworkConfig and VirtualSwitch.Config); RefreshDiagram picks the source by
 * whether mSwitch is set. Each refresh rebuilds the group objects, measures them, arranges them in
 * LayoutDiagram, sizes the control in AdjustSize and invalidates it. OnPaint then draws each group
 * through a PaintContext that caches brushes and pens for one paint pass. Collapse and info
 * buttons are real child controls added to this control, so every refresh disposes them first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Vmomi.Host;
using Dorsalix;
using VirtualInfrastructure;
using torveTia;

namespace pellaZa.HostConfig.EthernetVSwitches
{
    public class VSwitchControl : Control
    {
        #region Data
        #region Drawing state
        /// <summary>
        /// Size this control would like to be.
        /// </summary>
        private Size? mIdealSize = null;

        /// <summary>
        /// Cached fonts; they can be customized through <see cref="NormalFont"/> and <see cref="SmallFont"/>.
        /// </summary>
        private Font _normalFont;
        /// <summary>
        /// Both fonts are owned by this control: DisposeSwitchResources disposes whatever font is
        /// in these fields, including one assigned through the setters.
        /// </summary>
        private Font _smallFont;
        /// <summary>
        /// Lazily filled cache indexed by the integer value of SwitchImage; see GetImage.
        /// </summary>
        private Image[] mSwitchImages;
        /// <summary>
        /// Product line taken from the host or about-info; it is only passed on to
        /// Util.GetPortGroupVnic when classifying port groups.
        /// </summary>
        private string mProductLineId;
        #endregion

        #region Model and layout
        // The switch we draw for.
        private NetworkInfo mNetworkInfo;
        /// <summary>
        /// Set only by the live-data constructor; RefreshDiagram uses null here to choose the
        /// configuration path instead.
        /// </summary>
        private VirtualSwitch mSwitch;

        /// <summary>
        /// Searched by the Name of each value, not by key, in GetVMsForPortGroup.
        /// </summary>
        private Dictionary<string, NameVMsPair> mNetworks;
        /// <summary>
        /// Used by DescribeVM to turn a VM into its name and power state; VMs missing here are left
        /// out of the diagram.
        /// </summary>
        private Dictionary<VirtualMachine, VirtualMachineInfo> mVirtualMachines;
        /// <summary>
        /// Null in configuration mode, which makes IsHostConnected false and disables port-group
        /// info buttons.
        /// </summary>
        private HostSystemNode mHNode;
        private NetworkSystem mNetworkSystem;
        private NetworkConfig mNetworkConfig;
        /// <summary>
        /// Set only by the configuration constructor, together with mNetworkConfig.
        /// </summary>
        private VirtualSwitch.Config mSwitchConfig;

        // Layout props
        private int mPortGroupRectHeight;
        /// <summary>
        /// Null means no minimum was requested; LayoutDiagram then uses the measured ideal width.
        /// </summary>
        private int? mMinPortGroupWidth;
        /// <summary>
        /// Widest measured port group, but never below 175; recomputed on every LayoutDiagram.
        /// </summary>
        private int mIdealPortGroupWidth;
        #endregion

        #region Components
        /// <summary>
        /// Kept across refreshes; RefreshDiagram only resets its wire extent.
        /// </summary>
        private SwitchBox mSwitchBox;
        private List<ItemPortGroup> mPortGroups;
        private AdapterGroup mAdapterGroup;
        /// <summary>
        /// Only disposed here; InitializeComponent does not assign it.
        /// </summary>
        private IContainer components;
        #endregion
        #endregion

        /// <summary>
        /// True only in live mode with a host whose connection state is connected; decides whether
        /// port-group info buttons start enabled.
        /// </summary>
        private bool IsHostConnected
        {
            get
            {
                return mHNode != null && mHNode.ConnectionState == Vmomi.HostSystem.ConnectionState.connected;
            }
        }

        /// <summary>
        /// Always true, so a VM port group's summary includes its VLAN ID whenever that ID is
        /// non-zero.
        /// </summary>
        private bool SupportsVLan
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The width the port groups need on their own, before MinPortGroupWidth is applied.
        /// </summary>
        public int IdealPortGroupWidth
        {
            get
            {
                return mIdealPortGroupWidth;
            }
        }

        [Localizable(true)]
        public Font NormalFont
        {
            get
            {
                return _normalFont;
            }
            set
            {
                _normalFont = value;
            }
        }

        [Localizable(true)]
        public Font SmallFont
        {
            get
            {
                return _smallFont;
            }
            set
            {
                _smallFont = value;
            }
        }

        /// <summary>
        /// Creates each image at most once: the array is sized to the number of SwitchImage names
        /// (11), so every enum value can be used as an index. Values with no case in GetSwitchImage
        /// throw ArgumentException on first use.
        /// </summary>
        private Image GetImage(SwitchImage image)
        {
            if (mSwitchImages == null)
            {
                mSwitchImages = new Image[Enum.GetNames(typeof(SwitchImage)).Length];
            }
            int index = (int)image;
            if (mSwitchImages[index] == null)
            {
                mSwitchImages[index] = GetSwitchImage(image);
            }
            return mSwitchImages[index];
        }

        /// <summary>
        /// Maps each drawable SwitchImage to its plugin resource; NONE maps to a blank image, which
        /// the layouts also use as the reference size for a row's icon.
        /// </summary>
        private static Image GetSwitchImage(SwitchImage imageKind)
        {
            switch (imageKind)
            {
                case SwitchImage.NONE:
                    return PluginResource.blank;
                case SwitchImage.VirtualMachineOff:
                    return PluginResource.PowerOffVM16;
                case SwitchImage.VirtualMachineSuspended:
                    return PluginResource.SuspendVM16;
                case SwitchImage.VirtualMachineOn:
                    return PluginResource.PowerOnVM16;
                case SwitchImage.Network:
                    return PluginResource.network;
                case SwitchImage.WireBroken:
                    return PluginResource.iconWireBroken;
                case SwitchImage.WireOn:
                    return PluginResource.iconWireConnected;
                case SwitchImage.Adapter:
                    return PluginResource.iconNetworkAdapter;
                case SwitchImage.Host:
                    return PluginResource.host_connected_16x16;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Resolves the font enum to the current property values, so fonts changed through
        /// NormalFont or SmallFont take effect on the next measure or paint.
        /// </summary>
        private Font GetFont(SwitchControlFont font)
        {
            switch (font)
            {
                case SwitchControlFont.Normal:
                    return NormalFont;
                case SwitchControlFont.Small:
                    return SmallFont;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Sets the fields to null after disposing, so a second call does nothing.
        /// </summary>
        private void DisposeSwitchResources()
        {
            if (_normalFont != null)
            {
                _normalFont.Dispose();
                _normalFont = null;
            }
            if (_smallFont != null)
            {
                _smallFont.Dispose();
                _smallFont = null;
            }
        }

        /// <summary>
        /// Child controls such as collapse and info buttons belong to Controls and are disposed by
        /// the base class; this method disposes only the container and the two cached fonts.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                DisposeSwitchResources();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent runs first so that any font the resources apply is kept; only fonts
        /// still missing get defaults. The normal font is a clone of the shared DefaultFont,
        /// because DisposeSwitchResources disposes it and the shared instance must stay usable. The
        /// small font is 7 points in the same family.
        /// </summary>
        private void InitResources()
        {
            InitializeComponent();
            if (_normalFont == null)
            {
                _normalFont = (Font)DefaultFont.Clone();
            }
            if (_smallFont == null)
            {
                _smallFont = new Font(_normalFont.FontFamily, 7f, GraphicsUnit.Point);
            }
        }

        /// <summary>
        /// Live-data mode: VMs, physical NICs with info buttons and the host's own port group are
        /// shown. hNode must not be null, because its product info is read here.
        /// </summary>
        public VSwitchControl(NetworkInfo networkInfo, VirtualSwitch vSwitch, NetworkSystem networkSystem, Dictionary<string, NameVMsPair> networks, Dictionary<VirtualMachine, VirtualMachineInfo> virtualMachines, HostSystemNode hNode, NetCapabilities netCapabilities)
        {
            mNetworkInfo = networkInfo;
            mSwitch = vSwitch;
            mNetworkSystem = networkSystem;
            mNetworks = networks;
            mVirtualMachines = virtualMachines;
            mHNode = hNode;
            mProductLineId = mHNode.ProductInfo.ProductLineId;
            Init();
        }

        /// <summary>
        /// Configuration mode: port groups and adapters come from the configuration only, with no
        /// VM rows, no host row and no info buttons.
        /// </summary>
        public VSwitchControl(NetworkConfig networkCfg, VirtualSwitch.Config vSwitchConfig, Vmomi.AboutInfo aboutInfo, NetCapabilities netCapabilities)
        {
            mNetworkConfig = networkCfg;
            mSwitchConfig = vSwitchConfig;
            mProductLineId = aboutInfo.ProductLineId;
            Init();
        }

        /// <summary>
        /// Double buffering avoids flicker from the many small lines drawn per paint. AutoSize lets
        /// AdjustSize resize the control to its preferred size after each layout.
        /// </summary>
        private void Init()
        {
            InitResources();
            mSwitchBox = new SwitchBox();
            DoubleBuffered = true;
            AutoSize = true;
            RefreshDiagram();
        }

        /// <summary>
        /// Full rebuild. Child buttons are disposed from the last index down, because disposing a
        /// child removes it from Controls and a forward loop would skip entries. A fresh
        /// AdapterGroup and port-group list replace the old ones, and the switch wire is reset so a
        /// stale extent is not drawn when no port group has a connected row.
        /// </summary>
        public void RefreshDiagram()
        {
            SuspendLayout();
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                Controls[i].Dispose();
            }
            ResumeLayout();

            mAdapterGroup = new AdapterGroup(this);
            mPortGroups = new List<ItemPortGroup>();
            mSwitchBox.ResetWire();

            if (mSwitch != null)
            {
                InitPortGroupsFromNetworkInfo();
                InitAdaptersFromNetworkInfo();
            }
            else
            {
                InitPortGroupsFromNetworkConfig();
                InitAdaptersFromSwitchConfig();
            }

            LayoutDiagram();
            Invalidate();
        }

        /// <summary>
        /// Adds an adapter row with two free-text labels and no physical NIC, so no info button.
        /// Only the adapter column and the switch height are recomputed; port groups keep their
        /// place.
        /// </summary>
        public void AddAdapter(string name, string bandwidth, string usage, ConnectionState state)
        {
            mAdapterGroup.AddAdapter(name, bandwidth, usage, state, null);
            ReLayoutAdapters();
            Invalidate();
        }

        /// <summary>
        /// Does nothing when no adapter has that name; otherwise only the first match is removed
        /// and the adapter column is laid out again.
        /// </summary>
        public void RemoveAdapter(string name)
        {
            if (mAdapterGroup.RemoveAdapterByName(name))
            {
                ReLayoutAdapters();
                Invalidate();
            }
        }

        /// <summary>
        /// The getter falls back to the ideal width when no minimum is set. The setter returns
        /// early for an unchanged value and re-runs the layout only when the new minimum is wider
        /// than what the port groups need.
        /// </summary>
        public int MinPortGroupWidth
        {
            get
            {
                return mMinPortGroupWidth ?? mIdealPortGroupWidth;
            }
            set
            {
                if (mMinPortGroupWidth.HasValue && mMinPortGroupWidth.Value == value)
                {
                    return;
                }
                mMinPortGroupWidth = value;
                if (value > mIdealPortGroupWidth)
                {
                    LayoutDiagram();
                }
            }
        }

        /// <summary>
        /// Stacks the port groups with 8-pixel gaps and places the switch bar and adapter box to
        /// their right, 2 pixels apart. The first pass only totals sizes: heights 40 and 60 give 40
        /// + 8 + 60 = 108. The second pass measures again and hands each group its rectangle, all
        /// sharing one width. The switch bar is 18 wide and as tall as the taller column. The
        /// adapter box is at least 150 wide.
        /// </summary>
        private void LayoutDiagram()
        {
            Size portGroupsSize = new Size();
            Size adaptersSize;

            // The Graphics object is only needed for text measurement and is disposed at the end
            // of the block.
            using (Graphics graphics = CreateGraphics())
            {
                MeasureContext mc = new MeasureContext(graphics, this);

                for (int i = 0; i < mPortGroups.Count; i++)
                {
                    Size size = mPortGroups[i].Measure(mc);
                    portGroupsSize.Height += size.Height;
                    if (i != 0)
                    {
                        portGroupsSize.Height += 8;
                    }
                    portGroupsSize.Width = Math.Max(portGroupsSize.Width, size.Width);
                }

                // Example: groups measuring 120 and 160 wide give an ideal width of 175; a
                // MinPortGroupWidth of 200 would widen every group to 200.
                mIdealPortGroupWidth = Math.Max(portGroupsSize.Width, 175);
                if (mMinPortGroupWidth.HasValue && mMinPortGroupWidth.Value > mIdealPortGroupWidth)
                {
                    portGroupsSize.Width = mMinPortGroupWidth.Value;
                }
                else
                {
                    portGroupsSize.Width = mIdealPortGroupWidth;
                }

                Rectangle portGroupRect = new Rectangle(SwitchLook.SwitchControlPadding.Left, SwitchLook.SwitchControlPadding.Top, portGroupsSize.Width, 0);
                for (int i = 0; i < mPortGroups.Count; i++)
                {
                    // ItemPortGroup caches its measurement after the first call, so measuring
                    // again here returns the same sizes as the first pass.
                    Size size = mPortGroups[i].Measure(mc);
                    portGroupRect.Height = size.Height;
                    mPortGroups[i].Arrange(portGroupRect);
                    portGroupRect.Offset(0, size.Height + 8);
                }

                adaptersSize = mAdapterGroup.Measure(mc);
                if (adaptersSize.Width < 150)
                {
                    adaptersSize.Width = 150;
                }
            }

            Rectangle portGroupsRect = new Rectangle(SwitchLook.SwitchControlPadding.Left, SwitchLook.SwitchControlPadding.Top, portGroupsSize.Width, portGroupsSize.Height);
            mPortGroupRectHeight = portGroupsSize.Height;

            // The switch bar spans the full diagram height, so its bottom is also the lowest point
            // of the content, which AdjustSize relies on.
            int switchHeight = Math.Max(portGroupsRect.Height, adaptersSize.Height);
            Rectangle switchRect = new Rectangle(portGroupsRect.Right + 2, portGroupsRect.Top, 18, switchHeight);
            mSwitchBox.Arrange(switchRect);

            Rectangle adaptersRect = new Rectangle(switchRect.Right + 2, switchRect.Top, adaptersSize.Width, adaptersSize.Height);
            mAdapterGroup.Arrange(adaptersRect);

            // Searching from the bottom group upward finds the lowest connected row in the
            // diagram. The vertical wire inside the switch bar then runs from the adapters' first
            // row down to that row, one pixel past it. When no group has a connected visible row,
            // the wire stays reset and is not drawn.
            for (int i = mPortGroups.Count - 1; i >= 0; i--)
            {
                int connector = -1;
                ItemPortGroup portGroup = mPortGroups[i];
                if (portGroup != null)
                {
                    connector = portGroup.GetConnectorPosition();
                }
                if (connector != -1)
                {
                    mSwitchBox.SetWireExtent(mAdapterGroup.GetConnectorPosition(), connector + 1);
                    break;
                }
            }

            AdjustSize();
        }

        /// <summary>
        /// The preferred size is the adapter box's right edge and the switch bar's bottom edge,
        /// plus the control padding. Size is only set when this value changed and AutoSize is on,
        /// which avoids needless resize events.
        /// </summary>
        private void AdjustSize()
        {
            Size size = new Size(mAdapterGroup.ArrangeRect.Right + SwitchLook.SwitchControlPadding.Right, mSwitchBox.LayoutRect.Bottom + SwitchLook.SwitchControlPadding.Bottom);
            if (!mIdealSize.HasValue || mIdealSize.Value != size)
            {
                mIdealSize = size;
                if (AutoSize)
                {
                    Size = PreferredSize;
                }
            }
        }

        /// <summary>
        /// The proposed size is ignored; the control always asks for the size its last layout
        /// computed.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return mIdealSize.Value;
        }

        /// <summary>
        /// Relayout for adapter changes only: the adapter box keeps its left edge beside the switch
        /// bar, and the switch bar is resized to the taller of the stored port-group height and the
        /// new adapter height. The vertical wire extent is not recomputed here.
        /// </summary>
        private void ReLayoutAdapters()
        {
            using (Graphics graphics = CreateGraphics())
            {
                Size adaptersSize = mAdapterGroup.Measure(new MeasureContext(graphics, this));
                Rectangle adaptersRect = new Rectangle(mSwitchBox.LayoutRect.Right + 2, mSwitchBox.LayoutRect.Top, adaptersSize.Width, adaptersSize.Height);
                mAdapterGroup.Arrange(adaptersRect);

                int switchHeight = Math.Max(mPortGroupRectHeight, adaptersRect.Height);
                Rectangle switchRect = mSwitchBox.LayoutRect;
                switchRect.Height = switchHeight;
                mSwitchBox.Arrange(switchRect);

                AdjustSize();
            }
        }

        /// <summary>
        /// A collapse or expand changes one group's height and so shifts every group below it,
        /// which is why the full layout runs rather than a local one.
        /// </summary>
        private void OnPortGroupExpandedChanged()
        {
            LayoutDiagram();
            Invalidate();
        }

        /// <summary>
        /// The switch bar is painted first so the wires the groups draw to its centre appear on top
        /// of its fill. Disposing the PaintContext releases the brushes and pens it created during
        /// this paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (PaintContext pc = new PaintContext(e.Graphics, e.ClipRectangle, this))
            {
                mSwitchBox.Paint(pc);
                for (int i = 0; i < mPortGroups.Count; i++)
                {
                    mPortGroups[i].Paint(pc);
                }
                mAdapterGroup.Paint(pc);
            }
        }

        /// <summary>
        /// A switch without port groups gets a single placeholder group with a message. Otherwise
        /// each port group is classified by Util.GetPortGroupVnic: VM groups list their VMs,
        /// service-console groups show the NIC and address details. Port groups of any other type
        /// are not shown.
        /// </summary>
        private void InitPortGroupsFromNetworkInfo()
        {
            if (mSwitch.Portgroup.Count == 0)
            {
                mPortGroups.Add(new SpecialPortGroup(this, PluginResource.VSwitchControl_NoPortgroups));
                return;
            }

            for (int i = 0; i < mSwitch.Portgroup.Count; i++)
            {
                PortGroup portGroup = mSwitch.Portgroup[i];
                VirtualNic vnic = null;
                Util.PortGroupType type = Util.GetPortGroupVnic(portGroup, mNetworkInfo, ref vnic, mProductLineId);
                switch (type)
                {
                    case Util.PortGroupType.VirtualMachine:
                        string name = portGroup.Spec.Name;
                        mPortGroups.Add(new StandardPortGroup(this, portGroup, GetVMsForPortGroup(name), vnic));
                        break;
                    case Util.PortGroupType.ServiceConsole:
                        mPortGroups.Add(new StandardPortGroup(this, type, portGroup, vnic));
                        break;
                }
            }
        }

        /// <summary>
        /// First value whose Name equals the port-group name wins. Null, when none matches, makes
        /// the port group show only its VLAN summary.
        /// </summary>
        private VirtualMachineArray GetVMsForPortGroup(string portGroupName)
        {
            foreach (NameVMsPair pair in mNetworks.Values)
            {
                if (pair.Name == portGroupName)
                {
                    return pair.VMs;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false, with neutral outputs, when the VM is not in mVirtualMachines or its info
        /// is null; the caller then leaves the VM out. Only a powered-on VM counts as connected and
        /// gets a wire; powered-off, suspended and unknown states draw no wire.
        /// </summary>
        private bool DescribeVM(VirtualMachine vm, out string vmName, out SwitchImage stateImage, out ConnectionState connectState)
        {
            VirtualMachineInfo info = null;
            if (!mVirtualMachines.TryGetValue(vm, out info) || info == null)
            {
                vmName = null;
                stateImage = SwitchImage.NONE;
                connectState = ConnectionState.Disconnected;
                return false;
            }

            vmName = info.Name;
            switch (info.PowerState)
            {
                case Vmomi.VirtualMachine.PowerState.poweredOn:
                    stateImage = SwitchImage.VirtualMachineOn;
                    connectState = ConnectionState.Connected;
                    break;
                case Vmomi.VirtualMachine.PowerState.poweredOff:
                    stateImage = SwitchImage.VirtualMachineOff;
                    connectState = ConnectionState.Disconnected;
                    break;
                case Vmomi.VirtualMachine.PowerState.suspended:
                    stateImage = SwitchImage.VirtualMachineSuspended;
                    connectState = ConnectionState.Disconnected;
                    break;
                default:
                    stateImage = SwitchImage.NONE;
                    connectState = ConnectionState.Disconnected;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Every physical NIC is listed as connected and keeps its PhysicalNic, which makes
        /// AdapterGroup create an info button for it.
        /// </summary>
        private void InitAdaptersFromNetworkInfo()
        {
            foreach (PhysicalNic pnic in mSwitch.Pnic)
            {
                string name = pnic.Device;
                mAdapterGroup.AddAdapter(name, null, null, ConnectionState.Connected, pnic);
            }

            // Only the first virtual NIC is checked. When its Portgroup value equals this switch's
            // Name, a host group is appended below the other port groups. The group shows the NIC
            // device as its message and the host node's name with a host icon, both wired to the
            // switch.
            if (mNetworkInfo.Vnic != null && mNetworkInfo.Vnic.Count > 0 && mNetworkInfo.Vnic[0].Portgroup == mSwitch.Name)
            {
                SpecialPortGroup hostGroup = new SpecialPortGroup(this, mNetworkInfo.Vnic[0].Device);
                hostGroup.AddItem(mHNode.Name, Color.Black, SwitchImage.Host, ConnectionState.Connected);
                mPortGroups.Add(hostGroup);
            }
        }

        /// <summary>
        /// NetworkConfig holds port groups of every switch, so those belonging to another switch
        /// name are skipped. The remaining ones are classified as in live mode, with the same two
        /// types kept.
        /// </summary>
        private void InitPortGroupsFromNetworkConfig()
        {
            foreach (PortGroup.Config pgConfig in mNetworkConfig.Portgroup)
            {
                if (pgConfig.Spec.VswitchName != mSwitchConfig.Name)
                {
                    continue;
                }

                VirtualNic.Config vnicConfig = null;
                Util.PortGroupType type = Util.GetPortGroupVnic(pgConfig.Spec, mNetworkConfig, ref vnicConfig, mProductLineId);
                switch (type)
                {
                    case Util.PortGroupType.VirtualMachine:
                        mPortGroups.Add(new StandardPortGroup(this, pgConfig));
                        break;
                    case Util.PortGroupType.ServiceConsole:
                        mPortGroups.Add(new StandardPortGroup(this, type, pgConfig, vnicConfig));
                        break;
                }
            }
        }

        /// <summary>
        /// A simple bridge contributes its single NIC and a bond bridge each of its NICs. Any other
        /// or null bridge adds nothing, and the adapter box then shows its "no adapters" message.
        /// </summary>
        private void InitAdaptersFromSwitchConfig()
        {
            VirtualSwitch.Bridge bridge = mSwitchConfig.Spec.Bridge;

            VirtualSwitch.SimpleBridge simpleBridge = bridge as VirtualSwitch.SimpleBridge;
            if (simpleBridge != null)
            {
                mAdapterGroup.AddAdapter(simpleBridge.NicDevice, null, null, ConnectionState.Connected, null);
                return;
            }

            VirtualSwitch.BondBridge bondBridge = bridge as VirtualSwitch.BondBridge;
            if (bondBridge != null)
            {
                foreach (string device in bondBridge.NicDevice)
                {
                    mAdapterGroup.AddAdapter(device, null, null, ConnectionState.Connected, null);
                }
            }
        }

        /// <summary>
        /// VLAN 0 yields an empty string, which makes AddItem drop a summary row holding only that
        /// text. 4095 is shown with the localized "all" text. Otherwise the number is used; with
        /// the prefix, 10 becomes "VLAN ID: 10".
        /// </summary>
        private static string DescribeVLanID(int vLanID, bool addPrefix)
        {
            if (vLanID == 0)
            {
                return string.Empty;
            }
            string text = vLanID == 4095 ? PluginResource.Common_Util_All : vLanID.ToString();
            if (!addPrefix)
            {
                return text;
            }
            return "VLAN ID: " + text;
        }

        private static string DescribePortGroupType(Util.PortGroupType portType)
        {
            switch (portType)
            {
                case Util.PortGroupType.VirtualMachine:
                    return PluginResource.VSwitchControl_VMPortGroup;
                case Util.PortGroupType.ServiceConsole:
                    return PluginResource.VSwitchControl_ServiceConsolePort;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Joins with the separator only when both parts are non-empty; otherwise returns the
        /// non-empty one. "a", " : ", "b" gives "a : b"; "a", " : ", null gives "a"; two empty
        /// parts give b.
        /// </summary>
        private static string CombineStrings(string a, string separator, string b)
        {
            bool aEmpty = string.IsNullOrEmpty(a);
            if (aEmpty || string.IsNullOrEmpty(b))
            {
                return aEmpty ? b : a;
            }
            return a + separator + b;
        }

        /// <summary>
        /// Null becomes an empty string. Every caller passes 40: a 45-character name comes back as
        /// its first 40 characters followed by "...", and a shorter name is returned as is.
        /// </summary>
        private static string TrimStringToLength(string s, int length)
        {
            if (s == null)
            {
                return string.Empty;
            }
            if (s.Length <= length)
            {
                return s;
            }
            return s.Substring(0, 40) + "...";
        }

        private static List<string> GetIPv6Addresses(VirtualNic.Specification vnic)
        {
            List<string> addresses = new List<string>();
            return addresses;
        }

        /// <summary>
        /// Applies this control's resource values to its own properties.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VSwitchControl));
            SuspendLayout();
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            BackgroundImage = null;
            ResumeLayout(false);
        }

        /// <summary>
        /// Passes measuring calls to the owning control's image and font caches. It wraps a
        /// Graphics it does not dispose; the creator of the Graphics remains responsible for it.
        /// </summary>
        private class MeasureContext
        {
            private VSwitchControl mResourceProvider;
            private readonly Graphics mGraphics;

            public MeasureContext(Graphics g, VSwitchControl resourceProvider)
            {
                mGraphics = g;
                mResourceProvider = resourceProvider;
            }

            public Image GetImage(SwitchImage image)
            {
                return mResourceProvider.GetImage(image);
            }

            public Font GetFont(SwitchControlFont font)
            {
                return mResourceProvider.GetFont(font);
            }

            public Size MeasureText(string text, SwitchControlFont font)
            {
                // Rounds the floating-point string size up, so measured text is never clipped by a
                // whole-pixel layout.
                return Size.Ceiling(mGraphics.MeasureString(text, GetFont(font)));
            }

            public Size MeasureText(string text, Font font)
            {
                return Size.Ceiling(mGraphics.MeasureString(text, font));
            }

            protected Graphics GraphicsInternal
            {
                get
                {
                    return mGraphics;
                }
            }
        }

        /// <summary>
        /// Adds drawing helpers and a per-paint cache of brushes and pens. Everything obtained
        /// through GetBrush or GetPen is owned by this context and disposed with it, so callers
        /// must not keep or dispose those objects themselves.
        /// </summary>
        private class PaintContext : MeasureContext, IDisposable
        {
            private const int CACHE_DEFAULT_SIZE = 6;

            private readonly Rectangle mClipRect;
            private IDisposable[] mCachedResources;
            private int mCachedCount;

            public PaintContext(Graphics g, Rectangle clipRect, VSwitchControl resourceProvider)
                : base(g, resourceProvider)
            {
                mClipRect = clipRect;
            }

            public Graphics Graphics
            {
                get
                {
                    return GraphicsInternal;
                }
            }

            /// <summary>
            /// Reports whether a rectangle touches the clip region of the current paint.
            /// </summary>
            public bool IsVisible(Rectangle r)
            {
                return !Rectangle.Intersect(r, mClipRect).IsEmpty;
            }

            /// <summary>
            /// Skips null or empty text, which lets rows with no label be drawn without extra
            /// checks.
            /// </summary>
            public void DrawText(string text, SwitchControlFont font, Color color, int x, int y)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    GraphicsInternal.DrawString(text, GetFont(font), GetBrush(color), x, y);
                }
            }

            /// <summary>
            /// NONE draws nothing. Images are drawn at their own pixel size so the image's
            /// resolution setting cannot scale them.
            /// </summary>
            public void DrawImage(SwitchImage image, int x, int y)
            {
                if (image != SwitchImage.NONE)
                {
                    Image img = GetImage(image);
                    GraphicsInternal.DrawImage(img, x, y, img.Width, img.Height);
                }
            }

            /// <summary>
            /// Reuses a cached brush of the same colour, or creates one and registers it for
            /// disposal.
            /// </summary>
            public SolidBrush GetBrush(Color color)
            {
                SolidBrush brush = GetCachedBrush(color);
                if (brush == null)
                {
                    brush = new SolidBrush(color);
                    AddObject(brush);
                }
                return brush;
            }

            public Pen GetPen(Color color)
            {
                return GetPen(color, 1f);
            }

            /// <summary>
            /// A cached pen is reused only when both colour and width match, so a 1-pixel and a
            /// 2-pixel pen of the same colour are separate entries.
            /// </summary>
            public Pen GetPen(Color color, float width)
            {
                Pen pen = GetCachedPen(color, width);
                if (pen == null)
                {
                    pen = new Pen(color, width);
                    AddObject(pen);
                }
                return pen;
            }

            /// <summary>
            /// Starts with 6 slots and doubles when full; adding a seventh object grows the array
            /// to 12.
            /// </summary>
            private void AddObject(IDisposable o)
            {
                if (mCachedResources == null)
                {
                    mCachedResources = new IDisposable[CACHE_DEFAULT_SIZE];
                }
                if (mCachedCount == mCachedResources.Length)
                {
                    IDisposable[] grown = new IDisposable[mCachedResources.Length * 2];
                    Array.Copy(mCachedResources, grown, mCachedResources.Length);
                    mCachedResources = grown;
                }
                mCachedResources[mCachedCount++] = o;
            }

            /// <summary>
            /// Scans the whole array, including unused slots; those are null and fail the type
            /// test, so only registered brushes can match.
            /// </summary>
            private SolidBrush GetCachedBrush(Color color)
            {
                if (mCachedResources != null)
                {
                    for (int i = 0; i < mCachedResources.Length; i++)
                    {
                        SolidBrush brush = mCachedResources[i] as SolidBrush;
                        if (brush != null && brush.Color == color)
                        {
                            return brush;
                        }
                    }
                }
                return null;
            }

            private Pen GetCachedPen(Color color, float width)
            {
                if (mCachedResources != null)
                {
                    for (int i = 0; i < mCachedResources.Length; i++)
                    {
                        Pen pen = mCachedResources[i] as Pen;
                        if (pen != null && pen.Color == color && pen.Width == width)
                        {
                            return pen;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Disposes only the registered objects and drops the array, so a later call does
            /// nothing.
            /// </summary>
            void IDisposable.Dispose()
            {
                if (mCachedResources != null)
                {
                    for (int i = 0; i < mCachedCount; i++)
                    {
                        mCachedResources[i].Dispose();
                    }
                    mCachedCount = 0;
                    mCachedResources = null;
                }
            }
        }

        /// <summary>
        /// A box with an optional title set into its top border. Subclasses size and place their
        /// content through MeasureContent, ArrangeContent and PaintContent, while this class adds
        /// internal padding, border and the space the title takes. Measure and Arrange must be
        /// called in that order, since Arrange uses the title spacing that Measure computes.
        /// </summary>
        private class GroupBoxBase
        {
            private readonly string mBoxTitle;
            private readonly Padding mInternalPadding;
            private Size mHeaderSize;
            /// <summary>
            /// Lower half of the title height: the title is centred on the top border, so content
            /// starts that far below the top.
            /// </summary>
            private int mExtraPaddingTop;
            private int mMinHeaderWidth;
            /// <summary>
            /// The title cannot change, so its size is measured only on the first Measure.
            /// </summary>
            private bool mMeasuredOnce;
            private Rectangle mArrangeRect;
            private Rectangle mContentRect;

            public Rectangle ArrangeRect
            {
                get
                {
                    return mArrangeRect;
                }
            }

            public Rectangle ContentRect
            {
                get
                {
                    return mContentRect;
                }
            }

            protected GroupBoxBase(string boxTitle, Padding internalPadding)
            {
                mBoxTitle = boxTitle;
                mInternalPadding = internalPadding;
            }

            /// <summary>
            /// Content size plus internal padding, widened to fit the title plus 6 pixels, then
            /// plus the border and the title's lower half. Example: a 13-pixel-high title gives an
            /// extra top of 13 − 13 / 2 = 7. An untitled box measures a sample string, so titled
            /// and untitled boxes get the same spacing.
            /// </summary>
            public Size Measure(MeasureContext mc)
            {
                Size size = MeasureContent(mc);

                if (!mMeasuredOnce)
                {
                    if (string.IsNullOrEmpty(mBoxTitle))
                    {
                        mHeaderSize = mc.MeasureText("AzMmZzYyHh", SwitchControlFont.Small);
                    }
                    else
                    {
                        mHeaderSize = mc.MeasureText(mBoxTitle, SwitchControlFont.Small);
                    }
                    mMinHeaderWidth = mHeaderSize.Width + 6;
                    mExtraPaddingTop = mHeaderSize.Height - mHeaderSize.Height / 2;
                    mMeasuredOnce = true;
                }

                size.Width += mInternalPadding.Horizontal;
                size.Height += mInternalPadding.Vertical;
                if (size.Width < mMinHeaderWidth)
                {
                    size.Width = mMinHeaderWidth;
                }
                size.Width += SwitchLook.GroupBoxBorderSize.Horizontal;
                size.Height += SwitchLook.GroupBoxBorderSize.Bottom + mExtraPaddingTop;
                return size;
            }

            /// <summary>
            /// Reverses Measure: the padding, border and title space are subtracted from the given
            /// rectangle to find the content area, which ArrangeContent then uses.
            /// </summary>
            public void Arrange(Rectangle arrangeRect)
            {
                mArrangeRect = arrangeRect;
                arrangeRect.Width -= mInternalPadding.Horizontal + SwitchLook.GroupBoxBorderSize.Horizontal;
                arrangeRect.Height -= mInternalPadding.Vertical + SwitchLook.GroupBoxBorderSize.Bottom + mExtraPaddingTop;
                arrangeRect.Offset(mInternalPadding.Left + SwitchLook.GroupBoxBorderSize.Left, mExtraPaddingTop + mInternalPadding.Top);
                mContentRect = arrangeRect;
                ArrangeContent();
            }

            protected virtual void ArrangeContent()
            {
            }

            protected virtual Size MeasureContent(MeasureContext mc)
            {
                return new Size();
            }

            /// <summary>
            /// With a title, the top border is drawn in two parts that leave a gap from 3 pixels
            /// inside the left border to the end of the title, and the title is drawn in that gap
            /// centred on the line. Right and bottom lines sit one pixel inside the rectangle so
            /// they stay within it.
            /// </summary>
            public void Paint(PaintContext pc)
            {
                Rectangle rect = mArrangeRect;
                Graphics g = pc.Graphics;
                Pen pen = pc.GetPen(SwitchLook.GroupBoxBorderColor, SwitchLook.GroupBoxBorderSize.All);

                if (!string.IsNullOrEmpty(mBoxTitle))
                {
                    int top = rect.Top;
                    int titleLeft = rect.Left + SwitchLook.GroupBoxBorderSize.Left + 3;
                    int titleRight = titleLeft + mHeaderSize.Width;
                    int bottom = rect.Bottom - 1;
                    int right = rect.Right - 1;
                    int left = rect.Left;

                    g.DrawLine(pen, left, top, titleLeft, top);
                    g.DrawLine(pen, titleRight, top, right, top);
                    g.DrawLine(pen, left, top, left, bottom);
                    g.DrawLine(pen, left, bottom, right, bottom);
                    g.DrawLine(pen, right, bottom, right, top);
                    g.DrawString(mBoxTitle, pc.GetFont(SwitchControlFont.Small), pc.GetBrush(SwitchLook.GroupBoxTitleColor), titleLeft, rect.Top - mHeaderSize.Height / 2);
                }
                else
                {
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }

                PaintContent(pc);
            }

            protected virtual void PaintContent(PaintContext pc)
            {
            }
        }

        /// <summary>
        /// A titled box of text rows, each with an optional right-aligned icon and an optional wire
        /// to the switch bar. The first rows up to mCollapseRegionStart stay visible; rows after it
        /// can be hidden with a collapse button. Items must be added before the first Measure,
        /// because the sizes are computed only once.
        /// </summary>
        private class ItemPortGroup : GroupBoxBase
        {
            private readonly VSwitchControl mOwner;
            private bool mLayoutPropsInited;
            private int mItemHeight;
            private int mTextOffsetY;
            private int mImageOffsetY;
            private int mWireOffsetY;
            private Size mCollapsedSize;
            private Size mExpandedSize;
            private Button mCollapseButton;
            private Button mInfoButton;
            private List<PortGroupItem> mItems = new List<PortGroupItem>();
            /// <summary>
            /// Index of the last row that stays visible when collapsed; -1 means the group cannot
            /// collapse and has no collapse button.
            /// </summary>
            private int mCollapseRegionStart = -1;
            /// <summary>
            /// Index of the row that gets a dashed separator drawn above it; -1 means none.
            /// </summary>
            private int mSeparatorAfterItem = -1;
            private bool mExpanded = true;

            protected VSwitchControl Owner
            {
                get
                {
                    return mOwner;
                }
            }

            /// <summary>
            /// A row with neither text nor an image is dropped, which silently removes empty
            /// summaries.
            /// </summary>
            public void AddItem(string info, Color color, SwitchImage image, ConnectionState connectState)
            {
                if (string.IsNullOrEmpty(info) && image == SwitchImage.NONE)
                {
                    return;
                }
                mItems.Add(new PortGroupItem(info, color, image, connectState));
            }

            /// <summary>
            /// Marks the current last row as the last always-visible one, so it must be called
            /// after those rows are added and before the collapsible ones.
            /// </summary>
            public void BeginExpandableRegion()
            {
                mCollapseRegionStart = mItems.Count - 1;
            }

            /// <summary>
            /// The separator goes above the next row to be added.
            /// </summary>
            public void AddSeparator()
            {
                mSeparatorAfterItem = mItems.Count;
            }

            protected ItemPortGroup(VSwitchControl owner, string boxTitle, Padding internalPadding)
                : base(boxTitle, internalPadding)
            {
                mOwner = owner;
            }

            protected virtual bool SupportsInfoButton
            {
                get
                {
                    return false;
                }
            }

            protected virtual Button CreateInfoButton()
            {
                return null;
            }

            /// <summary>
            /// Row height is the taller of the sample text and the blank icon, and text and icon
            /// are centred in it. The wire row is (height − 2) / 2 + 2, so a 16-pixel row puts its
            /// wire 9 pixels down.
            /// </summary>
            private void InitLayoutMetrics(MeasureContext mc)
            {
                int imageHeight = mc.GetImage(SwitchImage.NONE).Height;
                int textHeight = mc.MeasureText("AzMmZzYyHh", SwitchControlFont.Normal).Height;
                mItemHeight = Math.Max(textHeight, imageHeight);
                mTextOffsetY = (mItemHeight - textHeight) / 2;
                mImageOffsetY = (mItemHeight - imageHeight) / 2;
                mWireOffsetY = (mItemHeight - 2) / 2 + 2;
            }

            /// <summary>
            /// Width is the widest text, plus the icon width and 3 pixels for rows with an icon.
            /// Rows are 3 pixels apart. Example: 16-pixel rows, 5 items, last fixed row 1: expanded
            /// height 5·16 + 4·3 = 92, collapsed 2·16 + 1·3 = 35.
            /// </summary>
            protected override Size MeasureContent(MeasureContext mc)
            {
                if (!mLayoutPropsInited)
                {
                    InitLayoutMetrics(mc);

                    int width = 0;
                    int imageWidth = mc.GetImage(SwitchImage.NONE).Width + 3;
                    for (int i = 0; i < mItems.Count; i++)
                    {
                        PortGroupItem item = mItems[i];
                        Size textSize = mc.MeasureText(item.Text, SwitchControlFont.Normal);
                        if (item.Image != SwitchImage.NONE)
                        {
                            textSize.Width += imageWidth;
                        }
                        width = Math.Max(width, textSize.Width);
                    }

                    mExpandedSize = new Size(width, mItems.Count * mItemHeight);
                    if (mItems.Count > 1)
                    {
                        mExpandedSize.Height += (mItems.Count - 1) * 3;
                    }

                    if (mCollapseRegionStart != -1)
                    {
                        mCollapsedSize = new Size(width, (mCollapseRegionStart + 1) * mItemHeight + mCollapseRegionStart * 3);
                    }
                    else
                    {
                        mCollapsedSize = mExpandedSize;
                    }

                    mLayoutPropsInited = true;
                }

                return mExpanded ? mExpandedSize : mCollapsedSize;
            }

            /// <summary>
            /// Buttons are created once and added to the owner's Controls, so RefreshDiagram
            /// disposes them with the rest. Each Arrange only moves them: the collapse button sits
            /// left of the last fixed row and the info button left of the first row, each shifted
            /// by its offset.
            /// </summary>
            protected override void ArrangeContent()
            {
                if (mCollapseRegionStart != -1)
                {
                    if (mCollapseButton == null)
                    {
                        mCollapseButton = new CollapseButton();
                        mCollapseButton.Click += new EventHandler(CollapseButtonClick);
                        Owner.Controls.Add(mCollapseButton);
                    }
                    mCollapseButton.Location = GetButtonPlacement(mCollapseRegionStart, mCollapseButton, SwitchLook.PortGroupCollapsCollapseButtonOffset);
                }

                if (SupportsInfoButton)
                {
                    if (mInfoButton == null)
                    {
                        mInfoButton = CreateInfoButton();
                        if (mInfoButton != null)
                        {
                            Owner.Controls.Add(mInfoButton);
                        }
                    }
                    if (mInfoButton != null)
                    {
                        mInfoButton.Location = GetButtonPlacement(0, mInfoButton, SwitchLook.PortGroupInfoButtonOffset);
                    }
                }
            }

            /// <summary>
            /// Only the rows that are visible in the current state are drawn. A connected row gets
            /// a 2-pixel wire from the box's right edge to the switch centre. A broken row gets
            /// only a stub from the switch bar's left edge. Both draw their wire icon 7 pixels left
            /// of the switch bar. Disconnected rows get no wire.
            /// </summary>
            protected override void PaintContent(PaintContext pc)
            {
                Graphics g = pc.Graphics;
                int switchLeft = mOwner.mSwitchBox.LayoutRect.X;
                int switchCenter = mOwner.mSwitchBox.CenterX;
                Rectangle content = ContentRect;
                int visibleCount = mExpanded ? mItems.Count : mCollapseRegionStart + 1;
                int itemTop = content.Top;

                for (int i = 0; i < visibleCount; i++)
                {
                    PortGroupItem item = mItems[i];

                    if (i == mSeparatorAfterItem)
                    {
                        int separatorY = itemTop - (int)Math.Ceiling(1.5);
                        using (Pen separatorPen = new Pen(SwitchLook.SeparatorColor))
                        {
                            separatorPen.DashPattern = SwitchLook.SeparatorPattern;
                            g.DrawLine(separatorPen, content.Left, separatorY, content.Right, separatorY);
                        }
                    }

                    pc.DrawText(item.Text, SwitchControlFont.Normal, item.Color, content.Left, itemTop + mTextOffsetY);

                    if (item.Image != SwitchImage.NONE)
                    {
                        Image image = pc.GetImage(item.Image);
                        g.DrawImage(image, content.Right - image.Width, itemTop + mImageOffsetY, image.Width, image.Height);
                    }

                    if (item.ConnectState != ConnectionState.Disconnected)
                    {
                        int wireY = itemTop + mWireOffsetY;
                        int wireImageY = itemTop + mImageOffsetY + 2;
                        int wireStart;
                        SwitchImage wireImage;
                        if (item.ConnectState == ConnectionState.Connected)
                        {
                            wireImage = SwitchImage.WireOn;
                            wireStart = content.Right;
                        }
                        else
                        {
                            wireImage = SwitchImage.WireBroken;
                            wireStart = switchLeft;
                        }
                        g.DrawLine(pc.GetPen(SwitchLook.WireColor, 2f), wireStart, wireY, switchCenter, wireY);
                        pc.DrawImage(wireImage, switchLeft - 7, wireImageY);
                    }

                    itemTop += mItemHeight + 3;
                }
            }

            /// <summary>
            /// Puts the button just left of the content, centred on the given row, then applies the
            /// look's offset.
            /// </summary>
            private Point GetButtonPlacement(int itemIndex, Button btn, Size offset)
            {
                Rectangle itemRect = GetItemRect(itemIndex);
                Point location = new Point(ContentRect.Left - btn.Width, itemRect.Top + (itemRect.Height - btn.Height) / 2);
                location += offset;
                return location;
            }

            /// <summary>
            /// Row rectangles follow the same 3-pixel spacing as painting, so button positions
            /// match the drawn rows.
            /// </summary>
            private Rectangle GetItemRect(int itemIndex)
            {
                Rectangle content = ContentRect;
                int offsetY = itemIndex * (mItemHeight + 3);
                return new Rectangle(content.Left, content.Top + offsetY, content.Width, mItemHeight);
            }

            /// <summary>
            /// Only flips the state; the measured sizes for both states are already cached, and the
            /// owner re-runs the whole layout.
            /// </summary>
            private void CollapseButtonClick(object sender, EventArgs args)
            {
                mExpanded = !mExpanded;
                Owner.OnPortGroupExpandedChanged();
            }

            /// <summary>
            /// Returns the wire height of the lowest visible row that has a wire, or -1 when none
            /// does. LayoutDiagram uses it as the bottom end of the switch bar's vertical wire.
            /// </summary>
            public int GetConnectorPosition()
            {
                int last = mExpanded ? mItems.Count - 1 : mCollapseRegionStart;
                for (int i = last; i >= 0; i--)
                {
                    PortGroupItem item = mItems[i];
                    if (item.ConnectState != ConnectionState.Disconnected)
                    {
                        return GetItemRect(i).Top + mWireOffsetY;
                    }
                }
                return -1;
            }

            private class PortGroupItem
            {
                public string Text;
                public Color Color;
                public SwitchImage Image;
                public ConnectionState ConnectState;

                public PortGroupItem(string text, Color color, SwitchImage switchImage, ConnectionState connectState)
                {
                    Text = text;
                    Color = color;
                    Image = switchImage;
                    ConnectState = connectState;
                }
            }
        }

        /// <summary>
        /// The standard box for a VM or service-console port group. The first row is the name with
        /// a network icon, wired to the switch, followed by a summary row and optional detail rows.
        /// Only instances built from live PortGroup objects get an info button, since the popup
        /// needs mPortGroup.
        /// </summary>
        private class StandardPortGroup : ItemPortGroup
        {
            private readonly PortGroup mPortGroup;
            private readonly VirtualNic mVnic;
            private readonly Util.PortGroupType mPortType;
            private readonly bool _supportInfoButton;

            /// <summary>
            /// VM port group. With no VMs, only the name and a VLAN summary are shown; the summary
            /// is dropped when the VLAN is 0. With VMs, the summary counts them and adds the VLAN
            /// ID when it is non-zero. Name and summary stay visible, and the VM rows after a
            /// separator can be collapsed. VMs that DescribeVM cannot resolve are skipped, so the
            /// count can exceed the rows.
            /// </summary>
            public StandardPortGroup(VSwitchControl owner, string portGroupName, int vlanID, VirtualMachineArray VMs)
                : base(owner, DescribePortGroupType(Util.PortGroupType.VirtualMachine), SwitchLook.PortGroupInternalPadding)
            {
                mPortType = Util.PortGroupType.VirtualMachine;
                AddName(portGroupName);

                if (VMs == null || VMs.Count == 0)
                {
                    AddSummary(DescribeVLanID(vlanID, true));
                    return;
                }

                string summary;
                if (vlanID == 0 || !owner.SupportsVLan)
                {
                    summary = string.Format(PluginResource.VSwitchControl_VM, VMs.Count.ToString());
                }
                else
                {
                    summary = string.Format(PluginResource.VSwitchControl_VMVLANID, VMs.Count.ToString(), DescribeVLanID(vlanID, false));
                }
                AddSummary(summary);
                BeginExpandableRegion();
                AddSeparator();

                for (int i = 0; i < VMs.Count; i++)
                {
                    VirtualMachine vm = VMs[i];
                    string vmName;
                    SwitchImage stateImage;
                    ConnectionState connectState;
                    if (Owner.DescribeVM(vm, out vmName, out stateImage, out connectState))
                    {
                        AddVM(vmName, stateImage, connectState);
                    }
                }
            }

            /// <summary>
            /// Configuration mode passes no VMs, so the group shows only its name and VLAN summary.
            /// </summary>
            public StandardPortGroup(VSwitchControl owner, PortGroup.Config pgConfig)
                : this(owner, pgConfig.Spec.Name, pgConfig.Spec.VlanId, (VirtualMachineArray)null)
            {
            }

            /// <summary>
            /// Live mode adds the VM rows and keeps the port group and virtual NIC for the info
            /// popup.
            /// </summary>
            public StandardPortGroup(VSwitchControl owner, PortGroup pg, VirtualMachineArray VMs, VirtualNic vnic)
                : this(owner, pg.Spec.Name, pg.Spec.VlanId, VMs)
            {
                mPortGroup = pg;
                mVnic = vnic;
                _supportInfoButton = true;
            }

            /// <summary>
            /// Service-console port group. Its summary combines NIC id, IPv4 address and VLAN, for
            /// example "nicA : addr | VLAN ID: 5", with empty parts left out by CombineStrings. The
            /// first IPv6 address is always shown and any further ones fall in the collapsible
            /// region.
            /// </summary>
            public StandardPortGroup(VSwitchControl owner, Util.PortGroupType type, string name, string nicId, int vLandId, string ipv4Address, List<string> ipv6Addresses)
                : base(owner, DescribePortGroupType(type), SwitchLook.PortGroupInternalPadding)
            {
                mPortType = type;
                AddName(name);

                string summary = CombineStrings(nicId, " : ", ipv4Address);
                summary = CombineStrings(summary, " | ", DescribeVLanID(vLandId, true));
                AddSummary(summary);

                if (ipv6Addresses.Count > 0)
                {
                    AddAddress(ipv6Addresses[0]);
                    if (ipv6Addresses.Count > 1)
                    {
                        BeginExpandableRegion();
                        for (int i = 1; i < ipv6Addresses.Count; i++)
                        {
                            AddAddress(ipv6Addresses[i]);
                        }
                    }
                }
            }

            /// <summary>
            /// Configuration mode; vnicConfig must not be null, because its device and IP are read.
            /// </summary>
            public StandardPortGroup(VSwitchControl owner, Util.PortGroupType pgType, PortGroup.Config pgConfig, VirtualNic.Config vnicConfig)
                : this(owner, pgType, pgConfig.Spec.Name, vnicConfig.Device, pgConfig.Spec.VlanId, vnicConfig.Spec.Ip.IpAddress, GetIPv6Addresses(vnicConfig.Spec))
            {
            }

            /// <summary>
            /// Live mode; vnic must not be null, because its device and IP are read before the
            /// fields are set.
            /// </summary>
            public StandardPortGroup(VSwitchControl owner, Util.PortGroupType pgType, PortGroup pg, VirtualNic vnic)
                : this(owner, pgType, pg.Spec.Name, vnic.Device, pg.Spec.VlanId, vnic.Spec.Ip.IpAddress, GetIPv6Addresses(vnic.Spec))
            {
                mPortGroup = pg;
                mVnic = vnic;
                _supportInfoButton = true;
            }

            /// <summary>
            /// Names longer than 40 characters are shortened with "...".
            /// </summary>
            protected void AddName(string name)
            {
                AddItem(TrimStringToLength(name, 40), SwitchLook.PortGroupNameColor, SwitchImage.Network, ConnectionState.Connected);
            }

            /// <summary>
            /// Summary rows have no icon and no wire.
            /// </summary>
            protected void AddSummary(string summary)
            {
                AddItem(summary, SwitchLook.PortGroupSummaryColor, SwitchImage.NONE, ConnectionState.Disconnected);
            }

            protected void AddVM(string name, SwitchImage stateImage, ConnectionState connectState)
            {
                AddItem(TrimStringToLength(name, 40), SwitchLook.VMNameColor, stateImage, connectState);
            }

            protected void AddAddress(string address)
            {
                AddItem(address, SwitchLook.PortGroupAddressColor, SwitchImage.NONE, ConnectionState.Disconnected);
            }

            protected override bool SupportsInfoButton
            {
                get
                {
                    return _supportInfoButton;
                }
            }

            /// <summary>
            /// The button starts disabled unless the host is connected.
            /// </summary>
            protected override Button CreateInfoButton()
            {
                InfoButton button = new InfoButton();
                button.Enabled = Owner.IsHostConnected;
                button.Click += new EventHandler(InfoButtonClick);
                return button;
            }

            /// <summary>
            /// Opens the port-group popup anchored to the clicked button, passing the live port
            /// group, its type, its virtual NIC and the owner's switch.
            /// </summary>
            private void InfoButtonClick(object sender, EventArgs e)
            {
                InfoButton button = (InfoButton)sender;
                button.State = EvteTo.CustomControls.ButtonState.Enabled;
                FormPopupPortGroup popup = new FormPopupPortGroup(button, mPortGroup, mPortType, mVnic, Owner.mSwitch);
                popup.Show(button);
            }
        }

        /// <summary>
        /// A box with one message row, wired to the switch, and an info button only when one is
        /// passed in. The message-only constructor has no title, so the box is drawn as a plain
        /// rectangle.
        /// </summary>
        private class SpecialPortGroup : ItemPortGroup
        {
            private Button mInfoButton;

            public SpecialPortGroup(VSwitchControl owner, string title, string message, Color color, SwitchImage image, ConnectionState state, Button infoButton)
                : base(owner, title, SwitchLook.PortGroupInternalPadding)
            {
                AddItem(message, color, image, state);
                mInfoButton = infoButton;
            }

            public SpecialPortGroup(VSwitchControl owner, string message)
                : this(owner, null, message, SwitchLook.SpecialPortGroupDefaultMessageColor, SwitchImage.Network, ConnectionState.Connected, null)
            {
            }

            protected override bool SupportsInfoButton
            {
                get
                {
                    return mInfoButton != null;
                }
            }

            protected override Button CreateInfoButton()
            {
                return mInfoButton;
            }
        }

        /// <summary>
        /// The vertical bar between port groups and adapters: a border-coloured rectangle with a
        /// 2-pixel inset fill, plus a vertical wire between the two stored heights when they
        /// differ.
        /// </summary>
        private class SwitchBox
        {
            private int mWireStart;
            private int mWireEnd;
            private Rectangle mLayoutRect;

            public Rectangle LayoutRect
            {
                get
                {
                    return mLayoutRect;
                }
            }

            public void Arrange(Rectangle rect)
            {
                mLayoutRect = rect;
            }

            public void Paint(PaintContext context)
            {
                Rectangle rect = mLayoutRect;
                context.Graphics.FillRectangle(context.GetBrush(SwitchLook.SwitchBoxBorderColor), rect);
                rect.Inflate(-2, -2);
                context.Graphics.FillRectangle(context.GetBrush(SwitchLook.SwitchBoxColor), rect);

                if (mWireStart != mWireEnd)
                {
                    int centerX = CenterX;
                    context.Graphics.DrawLine(context.GetPen(SwitchLook.WireColor, 2f), centerX, mWireStart, centerX, mWireEnd);
                }
            }

            public void SetWireExtent(int wireStartY, int wireEndY)
            {
                mWireStart = wireStartY;
                mWireEnd = wireEndY;
            }

            public void ResetWire()
            {
                mWireStart = mWireEnd = 0;
            }

            public int CenterX
            {
                get
                {
                    return mLayoutRect.Left + mLayoutRect.Width / 2;
                }
            }
        }

        /// <summary>
        /// The right-hand box listing adapters in columns: connector, icon, name and two labels.
        /// Column widths are measured and then turned into x positions. The result is cached until
        /// an adapter is added or removed. Each row can be wired to a common vertical bus that
        /// joins the switch bar at the first row's height.
        /// </summary>
        private class AdapterGroup : GroupBoxBase
        {
            /// <summary>
            /// Left edge the column positions currently include, so a new Arrange shifts them only
            /// by the difference and not twice.
            /// </summary>
            private int mReferenceLeft;
            private int[] mColumnOffsets;
            private Size? mMeasuredSize;
            private bool mLayoutPropsInited;
            private int mItemHeight;
            private int mTextOffsetY;
            private int mImageOffsetY;
            private int mWireOffsetY;
            private readonly VSwitchControl mOwner;
            private List<AdapterItem> mItems = new List<AdapterItem>();

            public AdapterGroup(VSwitchControl owner)
                : base(PluginResource.VSwitchControl_NetWorkAdapters, SwitchLook.AdapterGroupInternalPadding)
            {
                mOwner = owner;
            }

            /// <summary>
            /// Every adapter uses the adapter icon. Passing a PhysicalNic makes ArrangeContent
            /// create an info button for the row.
            /// </summary>
            public void AddAdapter(string name, string labelOne, string labelTwo, ConnectionState state, PhysicalNic pnic)
            {
                mItems.Add(new AdapterItem(name, labelOne, labelTwo, SwitchImage.Adapter, state, pnic));
                InvalidateMeasure();
            }

            /// <summary>
            /// Only the first matching name is removed, and its button is disposed, which takes it
            /// off the owner's controls.
            /// </summary>
            public bool RemoveAdapterByName(string name)
            {
                for (int i = 0; i < mItems.Count; i++)
                {
                    AdapterItem item = mItems[i];
                    if (item.Name == name)
                    {
                        if (item.infoButton != null)
                        {
                            item.infoButton.Dispose();
                        }
                        mItems.RemoveAt(i);
                        InvalidateMeasure();
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Wire height of the first row: the point where the adapter bus meets the switch bar,
            /// used as the top of the switch's vertical wire.
            /// </summary>
            public int GetConnectorPosition()
            {
                return ContentRect.Top + mWireOffsetY;
            }

            private void InvalidateMeasure()
            {
                mMeasuredSize = null;
            }

            /// <summary>
            /// Text columns take the widest text, the icon column the blank icon width, and the
            /// connector column 15 pixels; columns are 3 pixels apart. Example widths 15, 16, 40,
            /// 30, 20 give a width of 121 + 4·3 = 133. They become offsets 0, 18, 37, 80, 113.
            /// Offsets are relative to 0 here, so mReferenceLeft is reset for ArrangeContent to
            /// shift them.
            /// </summary>
            protected override Size MeasureContent(MeasureContext mc)
            {
                if (mMeasuredSize.HasValue)
                {
                    return mMeasuredSize.Value;
                }

                InitLayoutMetrics(mc);

                if (mItems.Count > 0)
                {
                    for (int i = 0; i < mItems.Count; i++)
                    {
                        AdapterItem item = mItems[i];
                        UpdateTextColumnWidth(Column.Name, item.Name, mc);
                        UpdateTextColumnWidth(Column.LabelOne, item.LabelOne, mc);
                        UpdateTextColumnWidth(Column.LabelTwo, item.LabelTwo, mc);
                    }
                    mColumnOffsets[Column.Image] = mc.GetImage(SwitchImage.NONE).Width;
                    mColumnOffsets[Column.Connector] = 15;

                    int width = 0;
                    for (int i = 0; i < mColumnOffsets.Length; i++)
                    {
                        width += mColumnOffsets[i];
                    }
                    width += (mColumnOffsets.Length - 1) * 3;
                    // Rows are 3 pixels apart: 3 adapters of 16 pixels need 3·16 + 2·3 = 54.
                    int height = mItems.Count * mItemHeight + (mItems.Count - 1) * 3;
                    mMeasuredSize = new Size(width, height);

                    // Turn the column widths into column offsets.
                    int previousWidth = 0;
                    for (int i = 1; i < mColumnOffsets.Length; i++)
                    {
                        int columnWidth = mColumnOffsets[i];
                        // Each column starts after the previous column's start, its width and a
                        // 3-pixel gap. The connector column still holds its width, 15, when the
                        // icon column is placed, so the icon column starts at 18.
                        mColumnOffsets[i] = mColumnOffsets[i - 1] + previousWidth + 3;
                        previousWidth = columnWidth;
                    }
                    // The connector column itself starts at the box's left edge.
                    mColumnOffsets[Column.Connector] = 0;
                }
                else
                {
                    // With no adapters the box is sized for the message, and at least as tall as
                    // one icon so the wire to the switch still lines up.
                    Size size = mc.MeasureText(NoAdaptersMessage, SwitchControlFont.Normal);
                    size.Height = Math.Max(size.Height, mc.GetImage(SwitchImage.NONE).Height);
                    mMeasuredSize = size;
                }

                mReferenceLeft = 0;
                return mMeasuredSize.Value;
            }

            /// <summary>
            /// The offsets array is recreated on every measure, so widths of removed adapters do
            /// not linger. Row metrics depend only on the fonts and are computed once, like in
            /// ItemPortGroup.
            /// </summary>
            private void InitLayoutMetrics(MeasureContext mc)
            {
                mColumnOffsets = new int[Column.COUNT];
                if (!mLayoutPropsInited)
                {
                    int imageHeight = mc.GetImage(SwitchImage.NONE).Height;
                    int textHeight = mc.MeasureText("AzMmZzYyHh", SwitchControlFont.Normal).Height;
                    mItemHeight = Math.Max(textHeight, imageHeight);
                    mTextOffsetY = (mItemHeight - textHeight) / 2;
                    mImageOffsetY = (mItemHeight - imageHeight) / 2;
                    mWireOffsetY = (mItemHeight - 2) / 2 + 2;
                    mLayoutPropsInited = true;
                }
            }

            /// <summary>
            /// Empty labels leave the column width unchanged, so a column with no text stays 0 wide
            /// and only its gap remains.
            /// </summary>
            private void UpdateTextColumnWidth(int column, string text, MeasureContext mc)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    mColumnOffsets[column] = Math.Max(mColumnOffsets[column], mc.MeasureText(text, SwitchControlFont.Normal).Width);
                }
            }

            /// <summary>
            /// Shifts the column offsets to absolute x positions in the control. Each row with a
            /// physical NIC gets its info button placed 5 pixels right of the box, centred on that
            /// row.
            /// </summary>
            protected override void ArrangeContent()
            {
                Rectangle content = ContentRect;
                int shift = content.Left - mReferenceLeft;
                for (int i = 0; i < mColumnOffsets.Length; i++)
                {
                    mColumnOffsets[i] += shift;
                }
                mReferenceLeft = content.Left;

                int itemTop = content.Top;
                for (int i = 0; i < mItems.Count; i++)
                {
                    AdapterItem item = mItems[i];
                    if (item.pnic != null)
                    {
                        if (item.infoButton == null)
                        {
                            item.infoButton = CreatePNicInfoButton(item.pnic);
                        }
                        item.infoButton.Location = new Point(content.Right + 5, itemTop + (mItemHeight - item.infoButton.Height) / 2);
                    }
                    itemTop += mItemHeight + 3;
                }
            }

            /// <summary>
            /// The button is added to the owner's controls, so RefreshDiagram disposes it, but it
            /// is created disabled and hidden. Its click handler only resets the button state.
            /// </summary>
            private Button CreatePNicInfoButton(PhysicalNic physicalNic)
            {
                InfoButton button = new InfoButton();
                button.Click += new EventHandler((object sender, EventArgs args) =>
                {
                    InfoButton infoButton = (InfoButton)sender;
                    infoButton.State = EvteTo.CustomControls.ButtonState.Enabled;
                });
                button.Enabled = false;
                button.Visible = false;
                mOwner.Controls.Add(button);
                return button;
            }

            /// <summary>
            /// Each connected row draws a horizontal wire from the connector column 15 pixels right
            /// with the connected icon. A broken row's wire stops 4 pixels short with the broken
            /// icon. A vertical bus joins the first row to the lowest wired row. A final line runs
            /// left from the connector column to the switch centre, and the switch's wire icon is
            /// drawn there whether or not any adapter exists.
            /// </summary>
            protected override void PaintContent(PaintContext pc)
            {
                Rectangle content = ContentRect;
                Pen wirePen = pc.GetPen(SwitchLook.WireColor, 2f);
                Graphics g = pc.Graphics;
                int connectorY = content.Top + mWireOffsetY;

                if (mItems.Count == 0)
                {
                    pc.DrawText(NoAdaptersMessage, SwitchControlFont.Normal, SwitchLook.AdapterGroupItemColor, content.Left, content.Top + mTextOffsetY);
                }
                else
                {
                    int itemTop = content.Top;
                    int lastWireY = -1;
                    int wireEnd = mColumnOffsets[Column.Connector] + 15;
                    Font font = pc.GetFont(SwitchControlFont.Normal);
                    Brush brush = pc.GetBrush(SwitchLook.AdapterGroupItemColor);

                    for (int i = 0; i < mItems.Count; i++)
                    {
                        AdapterItem item = mItems[i];
                        pc.DrawImage(item.Image, mColumnOffsets[Column.Image], itemTop + mImageOffsetY);

                        int textY = itemTop + mTextOffsetY;
                        g.DrawString(item.Name, font, brush, mColumnOffsets[Column.Name], textY);
                        g.DrawString(item.LabelOne, font, brush, mColumnOffsets[Column.LabelOne], textY);
                        g.DrawString(item.LabelTwo, font, brush, mColumnOffsets[Column.LabelTwo], textY);

                        if (item.ConnectState != ConnectionState.Disconnected)
                        {
                            int wireY = itemTop + mWireOffsetY;
                            int wireImageY = itemTop + mImageOffsetY + 2;
                            lastWireY = wireY;

                            int wireRight;
                            int wireImageX;
                            SwitchImage wireImage;
                            if (item.ConnectState == ConnectionState.Connected)
                            {
                                wireImageX = wireEnd - 11;
                                wireRight = wireEnd;
                                wireImage = SwitchImage.WireOn;
                            }
                            else
                            {
                                wireImageX = wireEnd - 12;
                                wireRight = wireEnd - 4;
                                wireImage = SwitchImage.WireBroken;
                            }
                            g.DrawLine(wirePen, mColumnOffsets[Column.Connector], wireY, wireRight, wireY);
                            pc.DrawImage(wireImage, wireImageX, wireImageY);
                        }

                        itemTop += mItemHeight + 3;
                    }

                    if (lastWireY != -1)
                    {
                        // The bus reaches one pixel past both ends so it meets the 2-pixel
                        // horizontal wires without a gap.
                        g.DrawLine(wirePen, mColumnOffsets[Column.Connector], connectorY - 1, mColumnOffsets[Column.Connector], lastWireY + 1);
                    }
                }

                g.DrawLine(wirePen, mColumnOffsets[Column.Connector], connectorY, mOwner.mSwitchBox.CenterX, connectorY);
                pc.DrawImage(SwitchImage.WireOn, mOwner.mSwitchBox.LayoutRect.Right - 9, content.Top + mImageOffsetY + 2);
            }

            private static string NoAdaptersMessage
            {
                get
                {
                    return PluginResource.VSwitchControl_Noadapters;
                }
            }

            /// <summary>
            /// One adapter row. infoButton is created lazily by ArrangeContent and only when pnic
            /// is set.
            /// </summary>
            private class AdapterItem
            {
                public SwitchImage Image;
                public string Name;
                public string LabelOne;
                public string LabelTwo;
                public ConnectionState ConnectState;
                public Button infoButton;
                public PhysicalNic pnic;

                public AdapterItem(string name, string labelOne, string labelTwo, SwitchImage image, ConnectionState state, PhysicalNic pnic)
                {
                    Image = image;
                    Name = name;
                    LabelOne = labelOne;
                    LabelTwo = labelTwo;
                    ConnectState = state;
                    this.pnic = pnic;
                }
            }

            /// <summary>
            /// Column indexes into mColumnOffsets, in left-to-right drawing order; COUNT sizes the
            /// array.
            /// </summary>
            private static class Column
            {
                public const int Connector = 0;
                public const int Image = 1;
                public const int Name = 2;
                public const int LabelOne = 3;
                public const int LabelTwo = 4;
                public const int COUNT = 5;
            }
        }

        /// <summary>
        /// How a row is wired to the switch: Connected draws a full wire, Broken a short stub with
        /// a broken-wire icon, and Disconnected no wire.
        /// </summary>
        public enum ConnectionState
        {
            Connected = 0,
            Disconnected = 1,
            Broken = 2,
        }

        /// <summary>
        /// Values are used as indexes into the image cache, whose size is the number of names here,
        /// so values must stay 0-based and contiguous.
        /// </summary>
        private enum SwitchImage
        {
            NONE = 0,
            VirtualMachineOff = 1,
            VirtualMachineSuspended = 2,
            VirtualMachineOn = 3,
            Network = 4,
            WireOn = 5,
            WireBroken = 6,
            Adapter = 7,
            Host = 8,
            AutoBridge = 9,
            NAT = 10,
        }
    }
}
