/*
 * Shows the physical network adapters of one host in a grouped list and keeps that list current
 * with a property poller. Setting SelectedHostNode picks the cached poller for that host, or
 * creates one for the host's network system; each host keeps one poller. The poller calls OnUpdate
 * with changes to NetworkInfo. OnUpdate stores the info and uses Invoke to run RefreshData on the
 * UI thread. RefreshData rebuilds the list with one row per physical NIC, grouped under categories
 * named after PCI devices. Visibility changes switch the current poller on and off, and removing a
 * host node destroys that host's poller.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using EvteTo.CustomControls;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using Vim = VmomiSupport.MetaTypes.Vmomi;
using Vmomi;
using VmomiSupport;
using Vmomi.Core;
using static Vmomi.Core.PropertyCollector;
using PropSpec = Vmomi.Core.PropertyCollector.PropertySpec;
using torveTia;
using Vmomi.Host;

namespace pellaZa.HostConfig
{
   /// <summary>
   /// Lists the physical network adapters of the selected host.
   /// </summary>
   internal class NetworkAdapter : ViewEx
   {
      /// <summary>
      /// The interval in milliseconds the propertypoller sleeps before
      /// issueing the next poll
      /// </summary>
      private const int POLL_INTERVAL = 10000; // 10 sec


      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      private ListViewEx mAdaptersList;
      private ColumnHeaderEx mDeviceColumnHeader;
      private ColumnHeaderEx mSpeedColumnHeader;
      private ColumnHeaderEx mConfiguredColumnHeader;
      private ColumnHeaderEx mVSwitchColumnHeader;
      private ColumnHeaderEx mMACAddressColumnHeader;
      private ColumnHeaderEx mWakeOnLANSupported;

      /// <summary>
      /// Host whose adapters are listed; it is set only through SelectedHostNode, which never
      /// accepts null.
      /// </summary>
      private HostSystemNode mSelectedHostNode;
      /// <summary>
      /// Network system of the selected host. CreateFilterSpec reads it, so it must be assigned
      /// before a poller is built.
      /// </summary>
      private NetworkSystem mNetworkSystem;
      /// <summary>
      /// Most recent NetworkInfo received by OnUpdate. RefreshData and AssociatedSwitch read it,
      /// and it keeps its old value when an update does not carry that property.
      /// </summary>
      private NetworkInfo mNetworkInfo;

      /// <summary>
      /// The refresh engine for the network info
      /// </summary>
      private PropertyPoller_PCImpl mPoller;
      /// <summary>
      /// Cache of pollers keyed by host node. An entry stays until OnHostNodeRemoved destroys its
      /// poller.
      /// </summary>
      private Dictionary<HostSystemNode, PropertyPoller_PCImpl> mPollers =
         new Dictionary<HostSystemNode, PropertyPoller_PCImpl>();

      public NetworkAdapter()
      {
         InitializeComponent();

         // Load category bitmap
         mDeviceColumnHeader.ColumnImage       = PluginResource.iconNetworkAdapter;
         // This runs after InitializeComponent, which sets ColumnImage to null, so the bitmap
         // assigned above is the one that stays.
         mDeviceColumnHeader.ColumnImageCount  = 1 ;
      }

      public HostSystemNode SelectedHostNode
      {
         get { return mSelectedHostNode; }
         set
         {
            // Reselecting the same node, or passing null or a node with no ManagedObject, changes
            // nothing.
            if (Object.ReferenceEquals(mSelectedHostNode, value) || value == null
                || value.ManagedObject == null)
            {
               return;
            }

            if (mSelectedHostNode != null && mPoller != null)
            {
               // Pauses the previous host's poller so that only the displayed host is polled.
               mPoller.Enabled = false;
            }
            mSelectedHostNode = value;
            mNetworkSystem = mSelectedHostNode.NetworkSystem;

            // Read poller from hashtable if it exists
            if (mPollers.ContainsKey(mSelectedHostNode))
            {
               mPoller = mPollers[mSelectedHostNode];
            }
            else if (mNetworkSystem != null)
            {
               // A new poller watches the NetworkInfo of mNetworkSystem every POLL_INTERVAL ms (10
               // s) and reports to OnUpdate.
               mPoller = new PropertyPoller_PCImpl(POLL_INTERVAL,
                                          this.CreateFilterSpec(),
                                          new NotifyHandler<ObjectContentArray>(OnUpdate),
                                          mSelectedHostNode.Owner.Service,
                                          true);
               // Keep a cache of the poller. Otherwise, poller will be shutdown
               // and recreated each time view's visibility is changed.
               mPollers.Add(mSelectedHostNode, mPoller);
               // The removal handler is attached only here, when a poller is first created and
               // cached, so it is attached once per node.
               mSelectedHostNode.NodeRemovalListeners += OnHostNodeRemoved;
            }
            else
            {
               // A host with no network system gets no poller, and the list is not refreshed for
               // it.
               mPoller = null;
            }

            // While hidden, the poller is left disabled; OnVisibleChanged starts it later.
            if (mPoller != null && Visible == true)
            {
               mPoller.Enabled = true;
               mPoller.RetrieveData();
            }
         }
      }

      /// <summary>
      /// Create a filter spec for the property collector to monitor network data object changes.
      /// </summary>
      /// <returns>A FilterSpec built for property collector</returns>
      private FilterSpec CreateFilterSpec()
      {
         // Builds a filter with a single object, the network system. Skip is false, so the
         // object's own properties are reported, and the property set is limited to NetworkInfo.
         FilterSpec fSpec = FilterSpec.NewInstance();
         ObjectSpec oSpec = ObjectSpec.NewInstance();
         oSpec.Obj = mNetworkSystem;
         oSpec.Skip = false;
         fSpec.ObjectSet.Append(oSpec);

         // Specify the property to monitor
         PropSpec[] pArray =  PropertyCollectorOps.ToPropSpecs(
                  new PropertyPath[] { Vim.Host.NetworkSystem.PropertyPath.NetworkInfo });
         fSpec.PropSet = pArray;
      
         return fSpec;
      }

      /// <summary>
      /// Called by the poller with changed objects. After each object that carried NetworkInfo, the
      /// list is redrawn through Invoke, because the list control belongs to the UI thread.
      /// </summary>
      private void OnUpdate(ObjectContentArray oArr)
      {
         foreach (ObjectContent propChange in oArr)
         {
            DynamicPropertyArray props = propChange.PropSet;
            foreach (DynamicProperty prop in props)
            {
               if (prop.Name == Vim.Host.NetworkSystem.PropertyPath.NetworkInfo)
               {
                  //Update cache
                  mNetworkInfo = prop.Val as NetworkInfo;
               }
            }

            if (mNetworkInfo != null)
            {
               Invoke(new MethodInvoker(() => {
                  this.RefreshData();
               }));
            }
         }
      }

      private void RefreshData()
      {
         // The list is not touched until at least one NetworkInfo has arrived.
         if (mNetworkInfo == null)
         {
            return;
         }

         HardwareInfo hwInfo = mSelectedHostNode.Hardware;
         // Maps PCI device Id to device name so each NIC can be grouped by its hardware. Ids must
         // be unique, because Hashtable.Add throws on a repeated key.
         Hashtable pciDevices = new Hashtable(32);
         if (hwInfo != null)
         {
            foreach (PciDevice pciDevice in hwInfo.PciDevice)
            {
               pciDevices.Add(pciDevice.Id, pciDevice.DeviceName);
            }
         }

         PhysicalNicArray pnics = mNetworkInfo.Pnic;

         // 1. Hash the pnics to categories based on their names
         // 2. Get the category. If the category does not exist in our
         // category list, add it to the list.
         // 3. Finally add the pnics to its category
         Hashtable categories = new Hashtable(4);

         // Init data store
         ClearPageData();

         foreach (PhysicalNic pnic in pnics)
         {
            RefreshPnic(pnic, pciDevices, categories);
         }
      }

      private void ClearPageData()
      {
         mAdaptersList.Items.Clear();
      }

      private void RefreshPnic(PhysicalNic pNic, Hashtable pciDevices, Hashtable categories)
      {
         string device = pNic.Device;
         String pci = pNic.Pci;

         ListViewItem nicListItem = null;
         // Adds the row for the NIC's device name with image index 0, and tags it with the
         // PhysicalNic object.
         nicListItem = mAdaptersList.AddItem(device, 0);
         mAdaptersList.SetItemTag(nicListItem, pNic);

         // Actual link state. If LinkSpeed is null or SpeedMb is 0, the column shows the down
         // label; otherwise, for example, 1000 with Duplex true is formatted with the full-duplex
         // string.
         PhysicalNic.LinkSpeedDuplex speedDuplex = pNic.LinkSpeed;
         String val = PluginResource.HostConfig_NetworkAdapters_down;
         if (speedDuplex != null)
         {
            int speed = speedDuplex.SpeedMb;
            if (speed != 0)
            {
               bool isFullDuplex = speedDuplex.Duplex;
               val = System.String.Format(isFullDuplex ? PluginResource.HostConfig_NetworkAdapters_ParamsFull
                                                       : PluginResource.HostConfig_NetworkAdapters_ParamsHalf, speed);
            }
         }
         mAdaptersList.AddSubItem(nicListItem, val, 0);

         // Configured speed from the NIC's spec. It shows the negotiate label when the helper
         // reports auto link speed, and otherwise the configured speed and duplex in the same
         // format as the actual speed.
         speedDuplex = pNic.Spec.LinkSpeed;
         if (EthernetVSwitches.Util.IsAutoLinkSpeedConfigured(speedDuplex))
         {
            val = PluginResource.HostConfig_NetworkAdapters_Negotiate;
         }
         else
         {
            int speed = speedDuplex.SpeedMb;
            bool isFullDuplex = speedDuplex.Duplex;
            val = System.String.Format(isFullDuplex ? PluginResource.HostConfig_NetworkAdapters_ParamsFull
                                                    : PluginResource.HostConfig_NetworkAdapters_ParamsHalf, speed);

         }
         mAdaptersList.AddSubItem(nicListItem, val, 0);

         String associateSwitch = this.AssociatedSwitch(device);
         mAdaptersList.AddSubItem(nicListItem, associateSwitch, 0);

         // Add ':' explicitly to MacAddress if necessary
         if (!string.IsNullOrEmpty(pNic.Mac) && pNic.Mac.IndexOf(":") == -1)
         {
            // Inserts a colon every two characters, working from the end so later positions are
            // not shifted. "001122334455" gets colons at 10, 8, 6, 4 and 2, which gives
            // "00:11:22:33:44:55". The result is written back into pNic.Mac.
            int insertPos = pNic.Mac.Length - 2;
            int cnt = 1;
            while (cnt < 6)
            {
               pNic.Mac = pNic.Mac.Insert(insertPos, ":");
               cnt++;
               insertPos = insertPos - 2;
            }
         }
         mAdaptersList.AddSubItem(nicListItem, pNic.Mac, 0);

         String wol;
         if (pNic.WakeOnLanSupported) 
            wol = PluginResource.HostConfig_Adapters_Yes;
         else
            wol = PluginResource.HostConfig_Adapters_No;

         mAdaptersList.AddSubItem(nicListItem, wol, 0);

         mAdaptersList.Items.Add(nicListItem);

         // Add the NE to its proper category
         String pciName;
         // The category is named after the PCI device name found by the NIC's Pci Id, or after the
         // NIC's device name when none is found. If hardware info is missing, each NIC gets a
         // category of its own.
         pciName = (String)pciDevices[pci];
         if (System.String.IsNullOrEmpty(pciName))
            pciName = pNic.Device;
         if (!System.String.IsNullOrEmpty(pciName))
         {
            ListViewItem category;
            if (categories.Contains(pciName))
            {
               category = (ListViewItem)categories[pciName];
            }
            else
            {
               category = mAdaptersList.AddCategory(pciName);
               categories.Add(pciName, category);
            }
            // Puts the NIC row under its category, creating the category row on the first NIC that
            // needs it.
            mAdaptersList.SetParentItem(nicListItem, category, true);
         }        
      }

      /// <summary>
      /// Returns the name of the switch that uses the NIC with this device name. Standard vswitches
      /// are searched before proxy switches, so a NIC listed in both gets the vswitch name. The
      /// none label is returned when there is no match or no network info.
      /// </summary>
      public String AssociatedSwitch(String nicId)
      {
         if (mNetworkInfo != null)
         {
            if (mNetworkInfo.Vswitch != null)
            {
               foreach (VirtualSwitch vSwitch in mNetworkInfo.Vswitch)
               {
                  foreach(PhysicalNic pNic in vSwitch.Pnic)
                  {
                     if (pNic.Device.Equals(nicId))
                     {
                        return vSwitch.Name;
                     }
                  }
               }
            }
            if (mNetworkInfo.ProxySwitch != null)
            {
               foreach (HostProxySwitch proxy in mNetworkInfo.ProxySwitch)
               {
                  foreach (PhysicalNic pNic in proxy.Pnic)
                  {
                     if (pNic.Device.Equals(nicId))
                     {
                        return proxy.DvsName;
                     }
                  }
               }
            }
         }
         return PluginResource.HostConfig_NetworkAdapters_None;
      }

      #region Refresh Engine
      /// <summary>
      /// When shown, enables the current poller and calls RetrieveData to fetch data again; when
      /// hidden, disables it so a hidden view does not poll.
      /// </summary>
      protected override void OnVisibleChanged(EventArgs e)
      {
         if (Visible && mPoller != null)
         {
            mPoller.Enabled = true;
            mPoller.RetrieveData();
         }
         else if (!Visible && mPoller != null)
         {
            mPoller.Enabled = false;
         }
         base.OnVisibleChanged(e);
      }

      /// <summary>
      /// Destroys the removed node's cached poller and removes its entry, so selecting that node
      /// again builds a new poller.
      /// </summary>
      private void OnHostNodeRemoved(object sender)
      {
         HostSystemNode node = sender as HostSystemNode;
         if (mPollers.ContainsKey(node))
         {
            PropertyPoller_PCImpl poller = mPollers[node];
            poller.Destroy();
            mPollers.Remove(node);
         }
      #endregion

      }

      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkAdapter));
         this.mAdaptersList = new EvteTo.CustomControls.ListViewEx();
         this.mDeviceColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mSpeedColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mConfiguredColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mVSwitchColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mMACAddressColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mWakeOnLANSupported = new EvteTo.CustomControls.ColumnHeaderEx();
         this.SuspendLayout();
         // 
         // mAdaptersList
         // 
         this.mAdaptersList.AllowColumnReorder = true;
         this.mAdaptersList.AlwaysFireBeforeAfterSelectEvent = false;
         resources.ApplyResources(this.mAdaptersList, "mAdaptersList");
         this.mAdaptersList.AntiAliasedText = false;
         this.mAdaptersList.ApplyMultiSelectionChanges = false;
         this.mAdaptersList.AutoResizeVertical = false;
         this.mAdaptersList.AutoSizeColumn = false;
         this.mAdaptersList.AutoSizeLastCol = false;
         this.mAdaptersList.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.mAdaptersList.CacheFilteredItems = false;
         this.mAdaptersList.CanSelectColumn = true;
         this.mAdaptersList.CanSelectSubItem = true;
         this.mAdaptersList.CanShowHeaderContextMenu = true;
         this.mAdaptersList.CategoryFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.mAdaptersList.CenterDraw = true;
         this.mAdaptersList.ChangeSelectionOnRightClick = true;
         this.mAdaptersList.CollapseExpandColumn = null;
         this.mAdaptersList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mDeviceColumnHeader,
            this.mSpeedColumnHeader,
            this.mConfiguredColumnHeader,
            this.mVSwitchColumnHeader,
            this.mMACAddressColumnHeader,
            this.mWakeOnLANSupported});
         this.mAdaptersList.ColumnsEx.Add(this.mDeviceColumnHeader);
         this.mAdaptersList.ColumnsEx.Add(this.mSpeedColumnHeader);
         this.mAdaptersList.ColumnsEx.Add(this.mConfiguredColumnHeader);
         this.mAdaptersList.ColumnsEx.Add(this.mVSwitchColumnHeader);
         this.mAdaptersList.ColumnsEx.Add(this.mMACAddressColumnHeader);
         this.mAdaptersList.ColumnsEx.Add(this.mWakeOnLANSupported);
         this.mAdaptersList.ComboBoxAutoSuggest = false;
         this.mAdaptersList.DefaultFilterColumns = null;
         this.mAdaptersList.DefaultImageColumn = 0;
         this.mAdaptersList.DefaultImageColumnIndex = -1;
         this.mAdaptersList.DefaultInlineEditColumnIndex = -1;
         this.mAdaptersList.DefaultShowFiltering = false;
         this.mAdaptersList.DesignProp = true;
         this.mAdaptersList.DisplayMessage = "";
         this.mAdaptersList.DoubleBuffer = true;
         this.mAdaptersList.DrawGrid = false;
         this.mAdaptersList.EnableClipboardCopying = true;
         this.mAdaptersList.EnableContextMenu = true;
         this.mAdaptersList.EnableDelete = false;
         this.mAdaptersList.EnableDrag = true;
         this.mAdaptersList.EnableRename = true;
         this.mAdaptersList.EnableSetRedraw = true;
         this.mAdaptersList.EnableShowInView = false;
         this.mAdaptersList.EnableShowInViewColor = false;
         this.mAdaptersList.EnableSubitemSelection = false;
         this.mAdaptersList.EndDrag = false;
         this.mAdaptersList.EndTrack = false;
         this.mAdaptersList.EscapeEdit = false;
         this.mAdaptersList.FullRowSelect = true;
         this.mAdaptersList.HasEmbeddedControls = false;
         this.mAdaptersList.HasFilterControl = false;
         this.mAdaptersList.HeaderColumnsWidthProp = "";
         this.mAdaptersList.HeaderControlHeight = 17;
         this.mAdaptersList.HeaderControlIntegral = 1;
         this.mAdaptersList.HeaderDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
         this.mAdaptersList.InitialExpandState = true;
         this.mAdaptersList.InsertItems = false;
         this.mAdaptersList.IntegralHeight = false;
         this.mAdaptersList.ItemHeight = 17;
         this.mAdaptersList.Loading = false;
         this.mAdaptersList.MatrixView = false;
         this.mAdaptersList.MaxLengthInlineEditing = 80;
         this.mAdaptersList.Name = "mAdaptersList";
         this.mAdaptersList.PropagateCheckboxStates = true;
         this.mAdaptersList.RemoveSelectionOnClick = true;
         this.mAdaptersList.RemovingItems = false;
         this.mAdaptersList.SavePropWhenDestroyed = false;
         this.mAdaptersList.SavePropWhenModified = true;
         this.mAdaptersList.ShowLines = false;
         this.mAdaptersList.SortedColumnProp = "";
         this.mAdaptersList.SubitemSelectionIndex = -1;
         this.mAdaptersList.TopLevelContextMenu = true;
         this.mAdaptersList.UseCompatibleStateImageBehavior = false;
         this.mAdaptersList.UseDefaultLinkColor = true;
         this.mAdaptersList.UseHeaderFont = true;
         this.mAdaptersList.UseInitialExpandState = true;
         this.mAdaptersList.View = System.Windows.Forms.View.Details;
         // 
         // mDeviceColumnHeader
         // 
         this.mDeviceColumnHeader.AllowDuplicateText = true;
         this.mDeviceColumnHeader.AntiAliasedText = false;
         this.mDeviceColumnHeader.CanCollapseExpand = false;
         this.mDeviceColumnHeader.CanDisposeFont = true;
         this.mDeviceColumnHeader.CanDrag = true;
         this.mDeviceColumnHeader.CanEdit = false;
         this.mDeviceColumnHeader.CanEditMultiSelect = false;
         this.mDeviceColumnHeader.CanResize = true;
         this.mDeviceColumnHeader.CanShowHide = true;
         this.mDeviceColumnHeader.CanSort = true;
         this.mDeviceColumnHeader.CheckBoxImage = null;
         this.mDeviceColumnHeader.CheckBoxImageCount = 5;
         this.mDeviceColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         this.mDeviceColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
         this.mDeviceColumnHeader.CollapseExpandImage = null;
         this.mDeviceColumnHeader.CollapseExpandImageCount = 2;
         this.mDeviceColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
         this.mDeviceColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
         this.mDeviceColumnHeader.ColumnImage = null;
         this.mDeviceColumnHeader.ColumnImageCount = 1;
         this.mDeviceColumnHeader.ColumnImageCountEx = 1;
         this.mDeviceColumnHeader.ColumnImageEx = null;
         this.mDeviceColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Integer;
         this.mDeviceColumnHeader.Custom = false;
         this.mDeviceColumnHeader.Disabled = false;
         this.mDeviceColumnHeader.HasCheckBox = false;
         this.mDeviceColumnHeader.HasMultiLineText = false;
         this.mDeviceColumnHeader.HasRadioButton = false;
         this.mDeviceColumnHeader.HdrColumnImageCount = 1;
         this.mDeviceColumnHeader.HdrImageIndex = 0;
         this.mDeviceColumnHeader.HeaderImage = null;
         this.mDeviceColumnHeader.Hidden = false;
         this.mDeviceColumnHeader.ImageOffset = 4;
         this.mDeviceColumnHeader.IntegralHeight = false;
         this.mDeviceColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.SystemDefault;
         this.mDeviceColumnHeader.LinkColor = System.Drawing.Color.Blue;
         this.mDeviceColumnHeader.LinkLabel = false;
         this.mDeviceColumnHeader.RadioButtonImage = null;
         this.mDeviceColumnHeader.RadioButtonImageCount = 6;
         this.mDeviceColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
         this.mDeviceColumnHeader.Selected = false;
         this.mDeviceColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
         this.mDeviceColumnHeader.TagEx = null;
         resources.ApplyResources(this.mDeviceColumnHeader, "mDeviceColumnHeader");
         this.mDeviceColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
         this.mDeviceColumnHeader.TextEx = "Device";
         this.mDeviceColumnHeader.TextWrap = false;
         this.mDeviceColumnHeader.ToolTip = null;
         this.mDeviceColumnHeader.TransparentColor = System.Drawing.Color.Empty;
         this.mDeviceColumnHeader.ValidateValue = false;
         this.mDeviceColumnHeader.WidthEx = 60;
         // 
         // mSpeedColumnHeader
         // 
         this.mSpeedColumnHeader.AllowDuplicateText = true;
         this.mSpeedColumnHeader.AntiAliasedText = false;
         this.mSpeedColumnHeader.CanCollapseExpand = false;
         this.mSpeedColumnHeader.CanDisposeFont = true;
         this.mSpeedColumnHeader.CanDrag = true;
         this.mSpeedColumnHeader.CanEdit = false;
         this.mSpeedColumnHeader.CanEditMultiSelect = false;
         this.mSpeedColumnHeader.CanResize = true;
         this.mSpeedColumnHeader.CanShowHide = true;
         this.mSpeedColumnHeader.CanSort = true;
         this.mSpeedColumnHeader.CheckBoxImage = null;
         this.mSpeedColumnHeader.CheckBoxImageCount = 5;
         this.mSpeedColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         this.mSpeedColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
         this.mSpeedColumnHeader.CollapseExpandImage = null;
         this.mSpeedColumnHeader.CollapseExpandImageCount = 2;
         this.mSpeedColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
         this.mSpeedColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
         this.mSpeedColumnHeader.ColumnImage = null;
         this.mSpeedColumnHeader.ColumnImageCount = 1;
         this.mSpeedColumnHeader.ColumnImageCountEx = 1;
         this.mSpeedColumnHeader.ColumnImageEx = null;
         this.mSpeedColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Integer;
         this.mSpeedColumnHeader.Custom = false;
         this.mSpeedColumnHeader.Disabled = false;
         this.mSpeedColumnHeader.HasCheckBox = false;
         this.mSpeedColumnHeader.HasMultiLineText = false;
         this.mSpeedColumnHeader.HasRadioButton = false;
         this.mSpeedColumnHeader.HdrColumnImageCount = 1;
         this.mSpeedColumnHeader.HdrImageIndex = 0;
         this.mSpeedColumnHeader.HeaderImage = null;
         this.mSpeedColumnHeader.Hidden = false;
         this.mSpeedColumnHeader.ImageOffset = 4;
         this.mSpeedColumnHeader.IntegralHeight = false;
         this.mSpeedColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.SystemDefault;
         this.mSpeedColumnHeader.LinkColor = System.Drawing.Color.Blue;
         this.mSpeedColumnHeader.LinkLabel = false;
         this.mSpeedColumnHeader.RadioButtonImage = null;
         this.mSpeedColumnHeader.RadioButtonImageCount = 6;
         this.mSpeedColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
         this.mSpeedColumnHeader.Selected = false;
         this.mSpeedColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
         this.mSpeedColumnHeader.TagEx = null;
         resources.ApplyResources(this.mSpeedColumnHeader, "mSpeedColumnHeader");
         this.mSpeedColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
         this.mSpeedColumnHeader.TextEx = "Speed";
         this.mSpeedColumnHeader.TextWrap = false;
         this.mSpeedColumnHeader.ToolTip = null;
         this.mSpeedColumnHeader.TransparentColor = System.Drawing.Color.Empty;
         this.mSpeedColumnHeader.ValidateValue = false;
         this.mSpeedColumnHeader.WidthEx = 60;
         // 
         // mConfiguredColumnHeader
         // 
         this.mConfiguredColumnHeader.AllowDuplicateText = true;
         this.mConfiguredColumnHeader.AntiAliasedText = false;
         this.mConfiguredColumnHeader.CanCollapseExpand = false;
         this.mConfiguredColumnHeader.CanDisposeFont = true;
         this.mConfiguredColumnHeader.CanDrag = true;
         this.mConfiguredColumnHeader.CanEdit = false;
         this.mConfiguredColumnHeader.CanEditMultiSelect = false;
         this.mConfiguredColumnHeader.CanResize = true;
         this.mConfiguredColumnHeader.CanShowHide = true;
         this.mConfiguredColumnHeader.CanSort = true;
         this.mConfiguredColumnHeader.CheckBoxImage = null;
         this.mConfiguredColumnHeader.CheckBoxImageCount = 5;
         this.mConfiguredColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         this.mConfiguredColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
         this.mConfiguredColumnHeader.CollapseExpandImage = null;
         this.mConfiguredColumnHeader.CollapseExpandImageCount = 2;
         this.mConfiguredColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
         this.mConfiguredColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
         this.mConfiguredColumnHeader.ColumnImage = null;
         this.mConfiguredColumnHeader.ColumnImageCount = 1;
         this.mConfiguredColumnHeader.ColumnImageCountEx = 1;
         this.mConfiguredColumnHeader.ColumnImageEx = null;
         this.mConfiguredColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Integer;
         this.mConfiguredColumnHeader.Custom = false;
         this.mConfiguredColumnHeader.Disabled = false;
         this.mConfiguredColumnHeader.HasCheckBox = false;
         this.mConfiguredColumnHeader.HasMultiLineText = false;
         this.mConfiguredColumnHeader.HasRadioButton = false;
         this.mConfiguredColumnHeader.HdrColumnImageCount = 1;
         this.mConfiguredColumnHeader.HdrImageIndex = 0;
         this.mConfiguredColumnHeader.HeaderImage = null;
         this.mConfiguredColumnHeader.Hidden = false;
         this.mConfiguredColumnHeader.ImageOffset = 4;
         this.mConfiguredColumnHeader.IntegralHeight = false;
         this.mConfiguredColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.SystemDefault;
         this.mConfiguredColumnHeader.LinkColor = System.Drawing.Color.Blue;
         this.mConfiguredColumnHeader.LinkLabel = false;
         this.mConfiguredColumnHeader.RadioButtonImage = null;
         this.mConfiguredColumnHeader.RadioButtonImageCount = 6;
         this.mConfiguredColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
         this.mConfiguredColumnHeader.Selected = false;
         this.mConfiguredColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
         this.mConfiguredColumnHeader.TagEx = null;
         resources.ApplyResources(this.mConfiguredColumnHeader, "mConfiguredColumnHeader");
         this.mConfiguredColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
         this.mConfiguredColumnHeader.TextEx = "Configured";
         this.mConfiguredColumnHeader.TextWrap = false;
         this.mConfiguredColumnHeader.ToolTip = null;
         this.mConfiguredColumnHeader.TransparentColor = System.Drawing.Color.Empty;
         this.mConfiguredColumnHeader.ValidateValue = false;
         this.mConfiguredColumnHeader.WidthEx = 60;
         // 
         // mVSwitchColumnHeader
         // 
         this.mVSwitchColumnHeader.AllowDuplicateText = true;
         this.mVSwitchColumnHeader.AntiAliasedText = false;
         this.mVSwitchColumnHeader.CanCollapseExpand = false;
         this.mVSwitchColumnHeader.CanDisposeFont = true;
         this.mVSwitchColumnHeader.CanDrag = true;
         this.mVSwitchColumnHeader.CanEdit = false;
         this.mVSwitchColumnHeader.CanEditMultiSelect = false;
         this.mVSwitchColumnHeader.CanResize = true;
         this.mVSwitchColumnHeader.CanShowHide = true;
         this.mVSwitchColumnHeader.CanSort = true;
         this.mVSwitchColumnHeader.CheckBoxImage = null;
         this.mVSwitchColumnHeader.CheckBoxImageCount = 5;
         this.mVSwitchColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         this.mVSwitchColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
         this.mVSwitchColumnHeader.CollapseExpandImage = null;
         this.mVSwitchColumnHeader.CollapseExpandImageCount = 2;
         this.mVSwitchColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
         this.mVSwitchColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
         this.mVSwitchColumnHeader.ColumnImage = null;
         this.mVSwitchColumnHeader.ColumnImageCount = 1;
         this.mVSwitchColumnHeader.ColumnImageCountEx = 1;
         this.mVSwitchColumnHeader.ColumnImageEx = null;
         this.mVSwitchColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Integer;
         this.mVSwitchColumnHeader.Custom = false;
         this.mVSwitchColumnHeader.Disabled = false;
         this.mVSwitchColumnHeader.HasCheckBox = false;
         this.mVSwitchColumnHeader.HasMultiLineText = false;
         this.mVSwitchColumnHeader.HasRadioButton = false;
         this.mVSwitchColumnHeader.HdrColumnImageCount = 1;
         this.mVSwitchColumnHeader.HdrImageIndex = 0;
         this.mVSwitchColumnHeader.HeaderImage = null;
         this.mVSwitchColumnHeader.Hidden = false;
         this.mVSwitchColumnHeader.ImageOffset = 4;
         this.mVSwitchColumnHeader.IntegralHeight = false;
         this.mVSwitchColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.SystemDefault;
         this.mVSwitchColumnHeader.LinkColor = System.Drawing.Color.Blue;
         this.mVSwitchColumnHeader.LinkLabel = false;
         this.mVSwitchColumnHeader.RadioButtonImage = null;
         this.mVSwitchColumnHeader.RadioButtonImageCount = 6;
         this.mVSwitchColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
         this.mVSwitchColumnHeader.Selected = false;
         this.mVSwitchColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
         this.mVSwitchColumnHeader.TagEx = null;
         resources.ApplyResources(this.mVSwitchColumnHeader, "mVSwitchColumnHeader");
         this.mVSwitchColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
         this.mVSwitchColumnHeader.TextEx = "Switch";
         this.mVSwitchColumnHeader.TextWrap = false;
         this.mVSwitchColumnHeader.ToolTip = null;
         this.mVSwitchColumnHeader.TransparentColor = System.Drawing.Color.Empty;
         this.mVSwitchColumnHeader.ValidateValue = false;
         this.mVSwitchColumnHeader.WidthEx = 60;
         // 
         // mMACAddressColumnHeader
         // 
         this.mMACAddressColumnHeader.AllowDuplicateText = true;
         this.mMACAddressColumnHeader.AntiAliasedText = false;
         this.mMACAddressColumnHeader.CanCollapseExpand = false;
         this.mMACAddressColumnHeader.CanDisposeFont = true;
         this.mMACAddressColumnHeader.CanDrag = true;
         this.mMACAddressColumnHeader.CanEdit = false;
         this.mMACAddressColumnHeader.CanEditMultiSelect = false;
         this.mMACAddressColumnHeader.CanResize = true;
         this.mMACAddressColumnHeader.CanShowHide = true;
         this.mMACAddressColumnHeader.CanSort = true;
         this.mMACAddressColumnHeader.CheckBoxImage = null;
         this.mMACAddressColumnHeader.CheckBoxImageCount = 5;
         this.mMACAddressColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         this.mMACAddressColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
         this.mMACAddressColumnHeader.CollapseExpandImage = null;
         this.mMACAddressColumnHeader.CollapseExpandImageCount = 2;
         this.mMACAddressColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
         this.mMACAddressColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
         this.mMACAddressColumnHeader.ColumnImage = null;
         this.mMACAddressColumnHeader.ColumnImageCount = 1;
         this.mMACAddressColumnHeader.ColumnImageCountEx = 1;
         this.mMACAddressColumnHeader.ColumnImageEx = null;
         this.mMACAddressColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Integer;
         this.mMACAddressColumnHeader.Custom = false;
         this.mMACAddressColumnHeader.Disabled = false;
         this.mMACAddressColumnHeader.HasCheckBox = false;
         this.mMACAddressColumnHeader.HasMultiLineText = false;
         this.mMACAddressColumnHeader.HasRadioButton = false;
         this.mMACAddressColumnHeader.HdrColumnImageCount = 1;
         this.mMACAddressColumnHeader.HdrImageIndex = 0;
         this.mMACAddressColumnHeader.HeaderImage = null;
         this.mMACAddressColumnHeader.Hidden = false;
         this.mMACAddressColumnHeader.ImageOffset = 4;
         this.mMACAddressColumnHeader.IntegralHeight = false;
         this.mMACAddressColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.SystemDefault;
         this.mMACAddressColumnHeader.LinkColor = System.Drawing.Color.Blue;
         this.mMACAddressColumnHeader.LinkLabel = false;
         this.mMACAddressColumnHeader.RadioButtonImage = null;
         this.mMACAddressColumnHeader.RadioButtonImageCount = 6;
         this.mMACAddressColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
         this.mMACAddressColumnHeader.Selected = false;
         this.mMACAddressColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
         this.mMACAddressColumnHeader.TagEx = null;
         resources.ApplyResources(this.mMACAddressColumnHeader, "mMACAddressColumnHeader");
         this.mMACAddressColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
         this.mMACAddressColumnHeader.TextEx = "MAC Address";
         this.mMACAddressColumnHeader.TextWrap = false;
         this.mMACAddressColumnHeader.ToolTip = null;
         this.mMACAddressColumnHeader.TransparentColor = System.Drawing.Color.Empty;
         this.mMACAddressColumnHeader.ValidateValue = false;
         this.mMACAddressColumnHeader.WidthEx = 60;
         // 
         // mWakeOnLANSupported
         // 
         this.mWakeOnLANSupported.AllowDuplicateText = true;
         this.mWakeOnLANSupported.AntiAliasedText = false;
         this.mWakeOnLANSupported.CanCollapseExpand = false;
         this.mWakeOnLANSupported.CanDisposeFont = true;
         this.mWakeOnLANSupported.CanDrag = true;
         this.mWakeOnLANSupported.CanEdit = false;
         this.mWakeOnLANSupported.CanEditMultiSelect = false;
         this.mWakeOnLANSupported.CanResize = true;
         this.mWakeOnLANSupported.CanShowHide = true;
         this.mWakeOnLANSupported.CanSort = true;
         this.mWakeOnLANSupported.CheckBoxImage = null;
         this.mWakeOnLANSupported.CheckBoxImageCount = 5;
         this.mWakeOnLANSupported.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         this.mWakeOnLANSupported.CheckBoxTransparentColor = System.Drawing.Color.Empty;
         this.mWakeOnLANSupported.CollapseExpandImage = null;
         this.mWakeOnLANSupported.CollapseExpandImageCount = 2;
         this.mWakeOnLANSupported.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
         this.mWakeOnLANSupported.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
         this.mWakeOnLANSupported.ColumnImage = null;
         this.mWakeOnLANSupported.ColumnImageCount = 1;
         this.mWakeOnLANSupported.ColumnImageCountEx = 1;
         this.mWakeOnLANSupported.ColumnImageEx = null;
         this.mWakeOnLANSupported.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Integer;
         this.mWakeOnLANSupported.Custom = false;
         this.mWakeOnLANSupported.Disabled = false;
         this.mWakeOnLANSupported.HasCheckBox = false;
         this.mWakeOnLANSupported.HasMultiLineText = false;
         this.mWakeOnLANSupported.HasRadioButton = false;
         this.mWakeOnLANSupported.HdrColumnImageCount = 1;
         this.mWakeOnLANSupported.HdrImageIndex = 0;
         this.mWakeOnLANSupported.HeaderImage = null;
         this.mWakeOnLANSupported.Hidden = false;
         this.mWakeOnLANSupported.ImageOffset = 4;
         this.mWakeOnLANSupported.IntegralHeight = false;
         this.mWakeOnLANSupported.LinkBehavior = EvteTo.CustomControls.LinkBehavior.SystemDefault;
         this.mWakeOnLANSupported.LinkColor = System.Drawing.Color.Blue;
         this.mWakeOnLANSupported.LinkLabel = false;
         this.mWakeOnLANSupported.RadioButtonImage = null;
         this.mWakeOnLANSupported.RadioButtonImageCount = 6;
         this.mWakeOnLANSupported.RadioButtonTransparentColor = System.Drawing.Color.Empty;
         this.mWakeOnLANSupported.Selected = false;
         this.mWakeOnLANSupported.SortOrder = System.Windows.Forms.SortOrder.None;
         this.mWakeOnLANSupported.TagEx = null;
         resources.ApplyResources(this.mWakeOnLANSupported, "mWakeOnLANSupported");
         this.mWakeOnLANSupported.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
         this.mWakeOnLANSupported.TextEx = "Wake on LAN Supported";
         this.mWakeOnLANSupported.TextWrap = false;
         this.mWakeOnLANSupported.ToolTip = null;
         this.mWakeOnLANSupported.TransparentColor = System.Drawing.Color.Empty;
         this.mWakeOnLANSupported.ValidateValue = false;
         this.mWakeOnLANSupported.WidthEx = 60;
         // 
         // NetworkAdapter
         // 
         this.BackColor = System.Drawing.SystemColors.Window;
         this.Controls.Add(this.mAdaptersList);
         resources.ApplyResources(this, "$this");
         this.Name = "NetworkAdapter";
         this.ResumeLayout(false);

      }
      #endregion
   }
}
