/*
 * Drives the plug-in's VM configuration forms end to end through PluginHost. Each test starts a
 * host, opens the inventory tree, finds a node, and launches a modal form with Open. It then sets
 * private controls reached by reflection through Field, moves through pages with Next, Show and
 * Finish, and reads the resulting configuration back from the node's managed object. Forms are
 * touched only inside host.Run or host.Get, so the work runs on the UI thread. Every wait for
 * asynchronous work goes through host.Until. Devices turns a configuration into strings, so one
 * comparison checks device order, controller and unit, backing path and disk size in KB.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using pellaZa;
using pellaZa.Common;
using pellaZa.VMConfig;
using pellaZa.VMConfig.HWzInternals;
using pellaZa.VMConfig.HWzInternals.CdRom;
using pellaZa.VMConfig.HWzInternals.HardDisk;
using pellaZa.VMConfig.NWZInternals;
using torveTia;
using VpxClientCommon.WizardFramework;
using Xunit;
using Dev = Vmomi.Vm.Device;

namespace Tests
{
   /// <summary>The VM configuration screens: the new-VM wizard, the settings editor and its add-hardware wizard.</summary>
   public class VmConfigTests
   {
      /// <summary>
      /// Adapter index 2 expects a synthetic card on the internal network. Index 0 expects no
      /// network device at all, because the null entry is dropped before comparing.
      /// </summary>
      [Theory]
      [InlineData(2, "VirtualSyntheticCard Internal")]
      [InlineData(0, null)]
      public void NewVmWizardCreatesTheVmWithTheDevicesAskedFor(int adapter, string nic)
      {
         using (PluginHost host = new PluginHost())
         {
            NavTree tree = Tree(host);
            HostSystemNode hv1 = Node<HostSystemNode>(host, tree, "hv-01.lab.test");
            NWz wiz = Open<NWz>(host, () => UiCommands.Host.CreateVM(hv1));
            // The name is typed with surrounding spaces; the VM is later found by the name
            // "app-01", so only the trimmed name is expected to reach the VM.
            host.Run(() => Field<TextBox>(Current(host, wiz), "tbName").Text = " app-01 ");
            // Next clicks the wizard's accept button and waits for a visible page of the given
            // type, so a skipped or blocked page ends in a timeout.
            TocWzPage page = Next<NWzMemoryPage>(host, wiz);
            host.Run(() => Field<EvteTo.CustomControls.MemoryControlLight>(page, "memoryControlLight1").ValueMB = 1024);
            page = Next<NWzNetworkPage>(host, wiz);
            host.Run(() =>
            {
               Field<ComboBox>(page, "cbAdapterType").SelectedIndex = adapter;
               Field<ComboBox>(page, "cbNetwork").SelectedIndex = 1;
            });
            Next<NWzDiskTypePage>(host, wiz);
            page = Next<NWzNewDiskPage>(host, wiz);
            host.Run(() =>
            {
               Field<RadioButton>(page, "rbFixedDisk").Checked = true;
               Field<TextBox>(page, "tbDiskName").Text = "app-01";
               // 20L << 30 is 20 GiB in bytes (21474836480), which the device string below reports
               // as 20971520 KB.
               Field<EvteTo.CustomControls.DiskCapControl>(page, "dsDiskSize").Value = 20L << 30;
            });
            Next<NWzOSInstallationPage>(host, wiz);
            page = Next<NWzInstallMediaPage>(host, wiz);
            host.Run(() => Field<TextBox>(page, "tbImagePath").Text = @"D:\ISO\ws2008r2.iso");
            page = Next<NWzSummaryPage>(host, wiz);
            // The summary's second column must contain the VM name before the wizard is finished.
            Assert.Contains("app-01", host.Get(() => PluginHost.All<ListView>(page).Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text)));
            host.Run(() => ((Button)wiz.AcceptButton).PerformClick());

            // The new VM reaches the tree only after the server has created it, so Node polls
            // until a node with that name exists.
            Vmomi.Vm.ConfigInfo config = Node<VirtualMachineNode>(host, tree, "app-01").ManagedObject.GetConfig();
            Assert.Equal(1024, config.Hardware.MemoryMB);
            // The expected disk path combines the D:\VHDs folder with the typed disk name plus
            // ".vhd". When nic is null, the Where removes it and only the disk and CD drive
            // remain.
            Assert.Equal(new[] { nic, "VirtualDisk 200:0 " + System.IO.Path.Combine(@"D:\VHDs", "app-01.vhd") + " 20971520", @"VirtualCdrom 201:0 D:\ISO\ws2008r2.iso" }.Where(d => d != null),
                         Devices(config));
         }
      }

      [Fact]
      public void SettingsEditorReconfiguresTheVmWithTheChangedSettings()
      {
         using (PluginHost host = new PluginHost())
         {
            NavTree tree = Tree(host);
            VirtualMachineNode db = Node<VirtualMachineNode>(host, tree, "db-01");
            ConfigEditor ce = Open<ConfigEditor>(host, () => UiCommands.VirtualMachine.Edit(db, null));
            // Show selects the list item whose text starts with the given name and returns the
            // page placed in the hardware panel.
            Control page = Show(host, ce, "CPUs");
            host.Run(() =>
            {
               // The CPU count is chosen by its item text. The minimum and maximum appear below as
               // CpuAllocation.Reservation and Limit, which are compared as longs.
               Field<ComboBox>(page, "mCmbCPUs").SelectedItem = "2";
               Field<NumericUpDown>(page, "mSpinMin").Value = 10;
               Field<NumericUpDown>(page, "mSpinMax").Value = 50;
            });
            page = Show(host, ce, "Memory");
            host.Run(() => Field<EvteTo.CustomControls.MemoryControl>(page, "mMemoryControl").ValueMB = 4096);
            page = Show(host, ce, "Hard Disk 1");
            // 80.00 GB is the existing disk's 83886080 KB (80 × 1048576) as the page shows it.
            Assert.Equal("80.00 GB", host.Get(() => Field<Label>(page, "lblDiskMax").Text));
            // Picking device node index 1 is expected to move the first disk from unit 200:0 to
            // 200:1.
            host.Run(() => Field<ComboBox>(page, "cmbDeviceNode").SelectedIndex = 1);
            page = Show(host, ce, "CD/DVD Drive 1");
            host.Run(() =>
            {
               Field<RadioButton>(page, "mRadFile").Checked = true;
               Field<TextBox>(page, "mTxtISO").Text = @"D:\ISO\sql2008.iso";
            });
            page = Show(host, ce, "Floppy Drive 1");
            host.Run(() =>
            {
               Field<RadioButton>(page, "radFileExisting").Checked = true;
               Field<TextBox>(page, "txtPathExisting").Text = @"D:\VFD\drivers.vfd";
            });
            page = Show(host, ce, "Network Adapter 1");
            host.Run(() => Field<ComboBox>(page, "mCmbModern").SelectedIndex = 1);
            Show(host, ce, "SCSI Controller 0");
            // The editor's second tab holds the options panel; the first control in that panel
            // holds the VM name box.
            host.Run(() => Field<TabControl>(ce, "tabs").SelectedIndex = 1);
            host.Run(() => Field<TextBox>(Field<Panel>(ce, "mPnlOptions").Controls[0], "mTxtVmName").Text = "db-02");
            // Ok waits until the reconfigure call has reached the server, so the configuration
            // read next already holds the edits.
            Ok(host, ce);
            Vmomi.Vm.ConfigInfo config = db.ManagedObject.GetConfig();
            Assert.Equal(new object[] { "db-02", 2, 10L, 50L, 4096 }, new object[] { config.Name, config.Hardware.NumCPU,
                         config.CpuAllocation.Reservation, config.CpuAllocation.Limit, config.Hardware.MemoryMB });
            Assert.Equal(new[] { @"VirtualDisk 200:1 D:\VMs\db-01\db-01.vhd 83886080", @"VirtualDisk 1001:0 D:\VMs\db-01\data.vhd 104857600",
                                 @"VirtualCdrom 201:0 D:\ISO\sql2008.iso", @"VirtualFloppy D:\VFD\drivers.vfd", "VirtualEmulatedCard External" },
                         Devices(config));
         }
      }

      [Fact]
      public void ARefusedMemorySizeKeepsItsPageAndIsNotSaved()
      {
         using (PluginHost host = new PluginHost())
         {
            VirtualMachineNode db = Node<VirtualMachineNode>(host, Tree(host), "db-01");
            ConfigEditor ce = Open<ConfigEditor>(host, () => UiCommands.VirtualMachine.Edit(db, null));
            Control page = Show(host, ce, "Memory");
            // 10241 MB is odd, so it is not a multiple of 2 MB.
            host.Run(() => Field<EvteTo.CustomControls.MemoryControl>(page, "mMemoryControl").ValueMB = 10241);
            ListView list = Field<ListView>(ce, "mListViewHardware");
            // BeginInvoke posts the selection instead of running it, because leaving the page
            // shows a modal message box. An Invoke would block until that box closed, while the
            // test has to answer it through Box.
            host.Window.BeginInvoke((Action)(() => list.Items.Cast<ListViewItem>().Single(i => i.Text.StartsWith("CPUs")).Selected = true));
            Assert.StartsWith("Memory must be a multiple of 2 MB", host.Box("OK"));
            // After the box is answered, the Memory item is expected to be selected again and its
            // page to stay in the hardware panel.
            host.Until(() => list.SelectedItems.Count == 1 && list.SelectedItems[0].Text.StartsWith("Memory") && Field<Panel>(ce, "pnlHardware").Controls.Contains(page));

            // The OK click is posted for the same reason: it raises the same message box, which
            // the next line answers.
            host.Window.BeginInvoke((Action)Field<Button>(ce, "btnOK").PerformClick);
            Assert.StartsWith("Memory must be a multiple of 2 MB", host.Box("OK"));
            Assert.True(host.Get(() => ce.Visible));
            // Xhm.Calls records the server calls. With no reconfigure, the refused size was never
            // sent and the memory stays at 8192 MB.
            Assert.DoesNotContain("XhmVirtualMachine.XhmReconfigVM_Task", host.Servers.Xhm.Calls());
            Assert.Equal(8192, db.ManagedObject.GetConfig().Hardware.MemoryMB);
            // The editor is still open after the refused OK, so it is closed here.
            host.Run(() => ce.Close());
         }
      }

      [Fact]
      public void AddHardwareWizardAddsCdDiskAndNicThatReconfigureSends()
      {
         // web-01, powered off here, has no SCSI controller.
         XElement data = XElement.Load(ManagementServersStub.ManagementServers.DefaultDataFile);
         // The power state is changed in the loaded data before PluginHost starts the servers from
         // it.
         data.Descendants("vm").Single(v => (string)v.Attribute("name") == "web-01").SetAttributeValue("powerState", "poweredOff");
         using (PluginHost host = new PluginHost(data))
         {
            NavTree tree = Tree(host);
            VirtualMachineNode web = Node<VirtualMachineNode>(host, tree, "web-01");
            ConfigEditor ce = Open<ConfigEditor>(host, () => UiCommands.VirtualMachine.Edit(web, null));

            // AddHardware opens the wizard from the editor's Add button, picks the device type,
            // and returns the page that follows.
            TocWzPage page = AddHardware(host, ce, "Hard Disk");
            host.Run(() => Field<RadioButton>(page, "mRadioButtonNewDisk").Checked = true);
            page = Next<HDDiskCapacityPage>(host, page.ParentForm);
            // 10L << 30 is 10 GiB, which shows up below as 10485760 KB.
            host.Run(() => Field<EvteTo.CustomControls.DiskCapControl>(page, "mDiskCapControl").Value = 10L << 30);
            page = Next<HDAdvancedOptionsPage>(host, page.ParentForm);
            host.Run(() =>
            {
               VirtualDeviceNodesControl nodes = Field<VirtualDeviceNodesControl>(page, "mVirtualDeviceNodes");
               Field<RadioButton>(nodes, "mRadioButtonUseScsi").Checked = true;
               ComboBox scsi = Field<ComboBox>(nodes, "mComboBoxScsiNodes");
               // The SCSI node is matched by its full item text, including the trailing space.
               scsi.SelectedItem = scsi.Items.Cast<object>().Single(i => i.ToString() == "SCSI (0:0) ");
            });
            // Finish steps to the summary page, accepts it, and waits until the wizard is hidden
            // before the next device is added.
            Finish(host, page.ParentForm);

            page = AddHardware(host, ce, "CD/DVD Drive");
            host.Run(() => Field<RadioButton>(page, "mRadioButtonIsoImage").Checked = true);
            page = Next<CdRomIsoImagePage>(host, page.ParentForm);
            host.Run(() => Field<TextBox>(page, "mTextBoxIsoImage").Text = @"D:\ISO\tools.iso");
            Next<CdRomAdvancedPage>(host, page.ParentForm);
            Finish(host, page.ParentForm);

            page = AddHardware(host, ce, "Network Adapter");
            // Index 1 selects the second named network, which the node's network list later
            // reports as Internal.
            host.Run(() => Field<ComboBox>(page, "mComboBoxNamedNetwork").SelectedIndex = 1);
            Finish(host, page.ParentForm);

            Ok(host, ce);
            Vmomi.Vm.ConfigInfo config = web.ManagedObject.GetConfig();
            // The controller's key is read from the saved configuration because the controller is
            // added only by the reconfigure; the disk's expected string is built from it.
            int scsi0 = config.Hardware.Device.OfType<Dev.VirtualSCSIController>().Single(c => c.BusNumber == 0).Key;
            // Skip(3) drops the first three non-controller devices, leaving the three added ones
            // in the order they were added.
            Assert.Equal(new[] { "VirtualDisk " + scsi0 + @":0 D:\VHDs\web-01.vhd 10485760", @"VirtualCdrom 200:1 D:\ISO\tools.iso", "VirtualSyntheticCard Internal" },
                         Devices(config).Skip(3));
            // The node's network list updates after the reconfigure, so it is polled until the new
            // network follows the existing one.
            host.Until(() => Networks(web) == "External,Internal");

            // The editor opened again shows the new controller and the disk on it.
            ce = Open<ConfigEditor>(host, () => UiCommands.VirtualMachine.Edit(web, null));
            Show(host, ce, "SCSI Controller 0");
            // Show returns the disk's page; the device-node box text names the controller slot the
            // disk sits on.
            Assert.Equal("SCSI (0:0) Hard Disk 2", host.Get(() => Field<ComboBox>(Show(host, ce, "Hard Disk 2"), "cmbDeviceNode").Text));
            host.Run(() => ce.Close());
         }
      }

      [Fact]
      public void TheFirstHostDrivePickedForANewCdDriveEnablesNext()
      {
         using (PluginHost host = new PluginHost())
         {
            VirtualMachineNode db = Node<VirtualMachineNode>(host, Tree(host), "db-01");
            ConfigEditor ce = Open<ConfigEditor>(host, () => UiCommands.VirtualMachine.Edit(db, null));
            TocWzPage page = AddHardware(host, ce, "CD/DVD Drive");
            host.Run(() => Field<RadioButton>(page, "mRadioButtonPhysicalDrive").Checked = true);
            page = Next<CdRomDevicePage>(host, page.ParentForm);
            // The wizard's accept button serves as Next, and it is expected to stay disabled on
            // the drive page until a host drive is picked.
            Button next = (Button)page.ParentForm.AcceptButton;
            Assert.False(host.Get(() => next.Enabled));
            host.Run(() => Field<ComboBox>(page, "mComboBoxDrives").SelectedIndex = 0);
            Assert.True(host.Get(() => next.Enabled));
            // Both forms are closed without finishing, so no change is sent.
            host.Run(() => { page.ParentForm.Close(); ce.Close(); });
         }
      }

      [Fact]
      public void RemovingDevicesInTheEditorTakesThemOffTheVm()
      {
         using (PluginHost host = new PluginHost())
         {
            NavTree tree = Tree(host);
            VirtualMachineNode db = Node<VirtualMachineNode>(host, tree, "db-01");
            ConfigEditor ce = Open<ConfigEditor>(host, () => UiCommands.VirtualMachine.Edit(db, null));
            // Hard Disk 1 is clicked twice. The expected devices still hold it, so a second Remove
            // on an item already marked is expected to undo the removal, while Hard Disk 2 and the
            // network adapter are removed.
            foreach (string device in new[] { "Hard Disk 1", "Hard Disk 2", "Network Adapter 1", "Hard Disk 1" })
            {
               Show(host, ce, device);
               host.Run(() => Field<Button>(ce, "btnRemove").PerformClick());
            }
            Ok(host, ce);

            Vmomi.Vm.ConfigInfo config = db.ManagedObject.GetConfig();
            Assert.Equal(new[] { @"VirtualDisk 200:0 D:\VMs\db-01\db-01.vhd 83886080", "VirtualCdrom 201:0 E:", "VirtualFloppy " }, Devices(config));
            // With the only network adapter removed, the node's network list is polled until it is
            // empty.
            host.Until(() => Networks(db) == "");
         }
      }

      /// <summary>What the new-VM wizard accepts, checked against what the host offers (32 GB memory, C: and D:, drive E:).</summary>
      [Fact]
      public void NewVmModelTakesOnlyWhatTheHostOffers()
      {
         using (PluginHost host = new PluginHost())
         {
            HostSystemNode hv1 = Node<HostSystemNode>(host, Tree(host), "hv-01.lab.test");
            // The wizard is created and initialized on the UI thread but never shown; only its
            // model is used.
            NWzViewModel m = host.Get(() => { NWz wiz = new NWz(hv1); wiz.Initialize(); return wiz.Model; });
            // The model loads the host's data asynchronously, so validation is tried only after
            // the state reaches Complete.
            host.Until(() => m.State == NWzViewModel.LoadState.Complete);
            // Each entry must return false. An entry joined by && is false if either part refuses,
            // so it does not show which of its two calls refused.
            Func<bool>[] refused =
            {
               () => m.MemoryMB.ValidateAndSet(1023), () => m.MemoryMB.ValidateAndSet(32770),
               () => m.VMLocation.ValidateAndSet(@"Q:\VMs"), () => m.VMLocation.ValidateAndSet(@"VMs"),
               () => m.Disk.ValidateAndSet(new NWzViewModel.DiskNewSpec("a.vhd", null, 700L << 20, NWzViewModel.DiskType.Fixed)),
               () => m.Disk.ValidateAndSet(new NWzViewModel.DiskNewSpec("a.vhd", null, 2L << 20, NWzViewModel.DiskType.Dynamic))
                     && m.Install.ValidateAndSet(new NWzViewModel.InstallSpecPhysicalMedia("F:")),
               () => m.Install.ValidateAndSet(new NWzViewModel.InstallSpecMountIso(@"Q:\setup.iso")),
               () => m.Disk.ValidateAndSet(new NWzViewModel.DiskNewSpec("a.vhd", null, 700L << 20, NWzViewModel.DiskType.Dynamic)) && m.DiskQuerySizeWarning(),
            };
            // new bool[refused.Length] is an all-false array of the same length, so every entry
            // must be refused. All of them run in order within one UI-thread call.
            Assert.Equal(new bool[refused.Length], host.Get(() => refused.Select(f => f()).ToArray()));
            // 32768 MB is the host's full 32 GB and is accepted, while 32770 was refused above.
            Assert.True(host.Get(() => m.MemoryMB.ValidateAndSet(32768) && m.VMLocation.ValidateAndSet(@"C:\VMs") &&
                                       m.Install.ValidateAndSet(new NWzViewModel.InstallSpecMountIso(@"E:\setup.iso")) &&
                                       m.Install.ValidateAndSet(new NWzViewModel.InstallSpecPhysicalMedia("E:")) &&
                                       m.Disk.ValidateAndSet(new NWzViewModel.DiskExistingSpec(@"D:\VHDs\old.vhd"))));
            // After the existing VHD is chosen, GetSpec is expected to hold exactly one device
            // change, the disk.
            Dev.VirtualDeviceSpec disk = host.Get(() => m.GetSpec()).DeviceChange.Cast<Dev.VirtualDeviceSpec>().Single();
            // An existing disk is expected to carry no file operation. The test also expects
            // Install.Value to read null after the install choices accepted above, and the disk
            // backing to be the dynamic VHD type.
            Assert.Equal(new object[] { null, null, typeof(Dorsalix.VhdDynamicBackingInfo) },
                         new object[] { disk.FileOperation_, m.Install.Value, disk.Device.Backing.GetType() });
         }
      }

      private static NavTree Tree(PluginHost host)
      {
         Control view = host.OpenHomeView();
         NavTree tree = host.Get(() => PluginHost.All<NavTree>(view).Single());
         // The tree is filled asynchronously; Expand runs only after one root with two hosts is
         // present, so their child nodes are there to expand.
         host.Until(() => tree.Nodes.Count == 1 && tree.Nodes[0].Nodes.Count == 2);
         host.Run(() => tree.Nodes[0].ExpandAll());
         return tree;
      }

      private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
      {
         // The nodes are flattened depth first, each node before its descendants.
         return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
      }

      private static T Node<T>(PluginHost host, NavTree tree, string name) where T : class, InventoryTreeNode
      {
         T node = null;
         // Nodes are matched by their Tag, which holds the inventory object, rather than by their
         // tree text. Only the first match of the type and name is returned.
         host.Until(() => (node = Nodes(tree.Nodes).Select(n => n.Tag).OfType<T>().FirstOrDefault(n => n.Name == name)) != null);
         return node;
      }

      /// <summary>Starts a command that shows a modal form; returns the form once it shows.</summary>
      private static T Open<T>(PluginHost host, Action command) where T : Form
      {
         // The command is posted with BeginInvoke so that Run returns before the modal form starts
         // its own message loop. Invoking the command directly would block until the form closed.
         host.Run(() => host.Window.BeginInvoke(command));
         T form = null;
         host.Until(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null);
         return form;
      }

      /// <summary>Selects the editor's hardware item and returns the page it shows.</summary>
      private static Control Show(PluginHost host, ConfigEditor editor, string item)
      {
         return host.Get(() =>
         {
            // Single throws if no item, or more than one item, starts with the given text.
            Field<ListView>(editor, "mListViewHardware").Items.Cast<ListViewItem>().Single(i => i.Text.StartsWith(item)).Selected = true;
            // The page for the selected item is expected to be the only control in the hardware
            // panel, at index 0.
            return Field<Panel>(editor, "pnlHardware").Controls[0];
         });
      }

      /// <summary>Clicks the editor's OK and waits for the reconfigure to reach the server.</summary>
      private static void Ok(PluginHost host, ConfigEditor editor)
      {
         host.Run(() => Field<Button>(editor, "btnOK").PerformClick());
         // The check polls the server's recorded calls, so it waits out the asynchronous send but
         // not the task's completion.
         host.Until(() => host.Servers.Xhm.Calls().Contains("XhmVirtualMachine.XhmReconfigVM_Task"));
      }

      /// <summary>Opens the editor's add-hardware wizard, picks the device type and returns its first page.</summary>
      private static TocWzPage AddHardware(PluginHost host, ConfigEditor editor, string type)
      {
         // The Add button shows the wizard modally, so it goes through Open rather than a direct
         // click.
         HWz wizard = Open<HWz>(host, () => Field<Button>(editor, "btnAdd").PerformClick());
         host.Run(() => Field<ListView>(Current(host, wizard), "mListViewDeviceTypes").Items.Cast<ListViewItem>().Single(i => i.Text == type).Selected = true);
         // TocWzPage as the type accepts whichever page the chosen device type leads to.
         return Next<TocWzPage>(host, wizard);
      }

      /// <summary>Goes on to the summary page and finishes the wizard.</summary>
      private static void Finish(PluginHost host, Form wizard)
      {
         Next<HWzSummaryPage>(host, wizard);
         host.Run(() => ((Button)wizard.AcceptButton).PerformClick());
         // The wizard is hidden once it is done, so waiting for that keeps the next step from
         // finding the old wizard.
         host.Until(() => !wizard.Visible);
      }

      private static TocWzPage Current(PluginHost host, Form wizard)
      {
         // Single throws unless exactly one page of the wizard is visible.
         return host.Get(() => PluginHost.All<TocWzPage>(wizard).Single(p => p.Visible));
      }

      /// <summary>Clicks Next and waits for the page of the type to show.</summary>
      private static T Next<T>(PluginHost host, Form wizard) where T : TocWzPage
      {
         host.Run(() => ((Button)wizard.AcceptButton).PerformClick());
         T page = null;
         // If the current page is already of type T, this returns at once without waiting for the
         // click to take effect.
         host.Until(() => (page = PluginHost.All<T>(wizard).FirstOrDefault(p => p.Visible)) != null);
         return page;
      }

      /// <summary>The devices other than controllers: type, controller:unit, backing file or device, disk size.</summary>
      private static string[] Devices(Vmomi.Vm.ConfigInfo config)
      {
         // Controllers are left out, so only their keys appear, inside the other devices' strings.
         // For example, a disk on controller 200 at unit 0 with 20971520 KB gives "VirtualDisk
         // 200:0 <path> 20971520".
         return config.Hardware.Device.Cast<Dev.VirtualDevice>().Where(d => !(d is Dev.VirtualController)).Select(d =>
         {
            object b = d.Backing;
            // Connection is tried before FileName and then DeviceName, and the first property the
            // backing type has is used. A backing that is null, or one with none of these
            // properties, adds no text.
            PropertyInfo file = b == null ? null : b.GetType().GetProperty("Connection") ?? b.GetType().GetProperty("FileName") ?? b.GetType().GetProperty("DeviceName");
            // A device with no controller key gets no slot part. A matched property whose value is
            // null still adds a space, which gives entries such as "VirtualFloppy ".
            return d.GetType().Name + (d.ControllerKey != null ? " " + d.ControllerKey + ":" + d.UnitNumber : "") +
                   (file != null ? " " + file.GetValue(b, null) : "") + (d is Dev.VirtualDisk ? " " + ((Dev.VirtualDisk)d).CapacityInKB : "");
         }).ToArray();
      }

      /// <summary>The networks the VM's node lists (its summary's Networks), joined by ','.</summary>
      private static string Networks(VirtualMachineNode vm)
      {
         // An empty list joins to an empty string, which the removal test waits for.
         return string.Join(",", vm.Network.Cast<Vmomi.Network.Summary>().Select(n => n.Name));
      }

      private static T Field<T>(object o, string name)
      {
         // The loop walks the base types because GetField on a type does not return private fields
         // declared in its base classes.
         for (Type t = o.GetType(); t != null; t = t.BaseType)
         {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return (T)f.GetValue(o);
         }
         // Reached when no type in the chain declares the name. A field of the wrong type fails
         // earlier, in the cast.
         throw new ArgumentException(name);
      }
   }
}
