/*
 * Each test drives the plug-in through a PluginHost that opens the home view, and the inventory
 * tree found in that view is the entry point for every action. The helpers find tree nodes, click
 * tabs, buttons, links and menu items, and send shortcut keys. They also answer message boxes
 * started on the UI thread and read list rows and label texts joined by "|". A test selects a
 * node, acts, waits with Until for the inventory or the page to change, then checks what the stub
 * server recorded through Calls. The constructor waits until six nodes have loaded, and Dispose
 * releases the host, so every test starts from the same tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteTo.CustomControls;
using pellaZa;
using torveTia;
using VpxClientCommon;
using Xunit;
using ConnectionState = Vmomi.HostSystem.ConnectionState;
using PowerState = Vmomi.VirtualMachine.PowerState;

namespace Tests
{
   /// <summary>The plug-in's host and VM commands, its toolbars and property pages, driven through its inventory view.</summary>
   public class CommandsAndViewsTests : IDisposable
   {
      /// <summary>
      /// Owns the stub servers and the window; xUnit builds a new instance per test, so no state
      /// carries from one test to the next.
      /// </summary>
      private readonly PluginHost _host = new PluginHost();
      private readonly Control _view;
      private readonly NavTree _tree;

      public CommandsAndViewsTests()
      {
         _view = _host.OpenHomeView();
         // The home view must hold exactly one NavTree; Single throws if there are none or
         // several.
         _tree = _host.Get(() => PluginHost.All<NavTree>(_view).Single());
         // The count covers the root, both hosts and the three VMs; the F5 test relies on it when
         // it expects five after one VM is forgotten.
         _host.Until(() => Nodes().Count() == 6);
      }

      public void Dispose() { _host.Dispose(); }

      #region driving the screens

      /// <summary>
      /// A depth-first walk in which a node comes before its children; with no collection given, it
      /// starts at the tree's top nodes.
      /// </summary>
      private IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes = null)
      {
         foreach (TreeNode n in nodes ?? _tree.Nodes)
         {
            yield return n;
            foreach (TreeNode c in Nodes(n.Nodes)) yield return c;
         }
      }

      /// <summary>
      /// Gives null when no node has this text, which lets the removal tests wait for a node to
      /// disappear.
      /// </summary>
      private TreeNode Node(string name) { return _host.Get(() => Nodes().FirstOrDefault(n => n.Text == name)); }

      /// <summary>
      /// The cast throws when the node's inventory object is not a T.
      /// </summary>
      private T Inv<T>(string name) where T : class { return (T)NavTree.InventoryNodeFromNode(Node(name)); }

      /// <summary>
      /// Unlike Node, First throws when no node has the text.
      /// </summary>
      private void Select(string name) { _host.Run(() => _tree.SelectedNode = Nodes().First(n => n.Text == name)); }

      /// <summary>The page's tab with this text, shown; the page's view of type T in it.</summary>
      private T Tab<T>(string text) where T : Control
      {
         // Only a visible button is clicked, so a same-named tab on a hidden page is skipped.
         _host.Run(() => PluginHost.All<ButtonEx>(_view).First(b => b.Text == text && b.Visible).PerformClick());
         T view = null;
         // view is assigned inside the condition, so the wait also captures the first visible view
         // of type T once it appears.
         _host.Until(() => (view = PluginHost.All<T>(_view).FirstOrDefault(v => v.Visible)) != null);
         return view;
      }

      private void Click(string text) { _host.Run(() => PluginHost.All<Button>(_view).First(b => b.Text == text && b.Visible).PerformClick()); }

      private void ClickLink(string text)
      {
         _host.Run(() =>
         {
            LinkLabel link = PluginHost.All<LinkLabel>(_view).First(l => l.Text == text && l.Visible);
            // LinkLabel has no public click method; invoking its protected OnLinkClicked with the
            // first link raises LinkClicked as a mouse click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
         });
      }

      /// <summary>The enabled items of the plug-in's main menu, opened as the user opens it (built for the selected node).</summary>
      private List<ToolStripItem> MenuItems()
      {
         return _host.Get(() =>
         {
            // The menu is built in its opening handler; calling that handler directly fills the
            // items for the selected node without showing the menu.
            MenuItemManager.OnPluginMainMenuDropDownOpenning(PluginMainMenus.Instance.contextMenuPluginMainMenu, EventArgs.Empty);
            // Submenus are flattened so nested items are found by text, and disabled items are
            // dropped, so a test can assert that a command is not offered.
            return Items(PluginMainMenus.Instance.contextMenuPluginMainMenu.DropDownItems).Where(i => i.Enabled).ToList();
         });
      }

      private void Menu(string text) { _host.Run(() => MenuItems().First(i => i.Text == text).PerformClick()); }

      private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
      {
         foreach (ToolStripItem i in items)
         {
            yield return i;
            ToolStripMenuItem m = i as ToolStripMenuItem;
            // Only a ToolStripMenuItem has child items to descend into; other items are yielded
            // but not walked.
            if (m != null) foreach (ToolStripItem c in Items(m.DropDownItems)) yield return c;
         }
      }

      /// <summary>A key pressed in the inventory view's tree, handled from the tree up, as the message loop hands it on.</summary>
      private void Key(Keys keys)
      {
         // 0x100 is WM_KEYDOWN; wParam carries only the key code, and the modifiers reach the
         // handler through the keys argument.
         Message msg = Message.Create(_tree.Handle, 0x100, (IntPtr)(int)(keys & Keys.KeyCode), IntPtr.Zero);
         // ProcessCmdKey is protected, so reflection calls it; a control that does not handle the
         // key passes it to its parent, up to the view's shortcuts.
         typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_tree, new object[] { msg, keys });
      }

      /// <summary>Starts a on the UI thread, answers the message box it shows and returns the box's text.</summary>
      private string Answer(Action a, DialogResult answer)
      {
         // BeginInvoke queues the action instead of waiting for it, because a modal box would
         // block a synchronous call; this leaves the test free to answer the box.
         _host.Window.BeginInvoke(a);
         return _host.Box(answer.ToString());
      }

      /// <summary>The rows of the list in the view, a row's cells joined by "|".</summary>
      private string[] Rows(Control view)
      {
         // Empty cells still add a separator, so a VM without an address ends in "|".
         return _host.Get(() => PluginHost.All<ListView>(view).First().Items.Cast<ListViewItem>()
            .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray());
      }

      /// <summary>
      /// Tests wrap expected text in "|" so that it matches whole labels rather than parts of one.
      /// </summary>
      private string Texts(Control view) { return _host.Get(() => string.Join("|", PluginHost.All<Label>(view).Select(l => l.Text))); }

      /// <summary>
      /// Matching on the name's end ignores whatever prefix the server puts before the method name.
      /// </summary>
      private int Calls(string call) { return _host.Servers.Xhm.Calls().Count(c => c.EndsWith("." + call)); }

      #endregion

      [Fact]
      public void HostDisconnectAsksFirstAndConnectBringsTheHostBack()
      {
         Select("hv-02.lab.test");
         HostSystemNode host = Inv<HostSystemNode>("hv-02.lab.test");

         Assert.Equal("Disconnect host hv-02.lab.test?", Answer(() => Menu("Disconnect"), DialogResult.No));
         // Answering No must send nothing to the server.
         Assert.Equal(0, Calls("XhmDisconnectHost_Task"));

         Answer(() => Menu("Disconnect"), DialogResult.Yes);
         _host.Until(() => host.ConnectionState == ConnectionState.disconnected);
         // While the host is disconnected, the menu no longer offers Disconnect.
         Assert.DoesNotContain("Disconnect", MenuItems().Select(i => i.Text));

         Menu("Connect");
         _host.Until(() => host.ConnectionState == ConnectionState.connected);
         // Connect shows no confirmation box, so it is clicked without Answer.
         Assert.Equal(1, Calls("XhmReconnectHost_Task"));
      }

      [Fact]
      public void HostRebootFromItsSummaryAndShutdownByShortcut()
      {
         Select("hv-01.lab.test");
         Tab<pellaZa.PropViews.HostSummary>("Summary");
         Assert.Equal("Reboot host hv-01.lab.test?", Answer(() => ClickLink("Reboot"), DialogResult.Yes));
         // Rebooting hv-01 powers off web-01, which runs on it.
         _host.Until(() => Inv<VirtualMachineNode>("web-01").PowerState == PowerState.poweredOff);
         Assert.Equal(1, Calls("XhmRebootHost_Task"));

         Assert.Equal("Shut down host hv-01.lab.test?", Answer(() => Key(Keys.Control | Keys.Q), DialogResult.Yes));
         _host.Until(() => Inv<HostSystemNode>("hv-01.lab.test").ConnectionState == ConnectionState.notResponding);
      }

      [Fact]
      public void RemovingAHostTakesItOutOfTheTreeAndTheHostList()
      {
         Select("hv-02.lab.test");
         // Ctrl+R on a host asks to remove it from the inventory.
         Assert.Equal("Remove host hv-02.lab.test from the inventory?", Answer(() => Key(Keys.Control | Keys.R), DialogResult.Yes));
         // test-01 runs on hv-02, so it leaves the tree with its host.
         _host.Until(() => Node("hv-02.lab.test") == null && Node("test-01") == null);
         // The removed host's page leaves with it: the root's page is shown.
         ListViewEx hosts = _host.Get(() => PluginHost.All<ListViewEx>(Tab<pellaZa.PropViews.HostListView>("Hosts")).Single());
         // Only the remaining host stays in the host list.
         Assert.Equal(new[] { "hv-01.lab.test" }, _host.Get(() => hosts.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
      }

      [Fact]
      public void VmPowerCommandsFromTheToolbarAndTheMenu()
      {
         Select("db-01");
         VirtualMachineNode vm = Inv<VirtualMachineNode>("db-01");
         Click("Power On");
         _host.Until(() => vm.PowerState == PowerState.poweredOn);
         // The button of the state the VM is in stands pressed and sends nothing.
         _host.Until(() => PluginHost.All<ButtonEx>(_view).First(b => b.Text == "Power On" && b.Visible).State == EvteTo.CustomControls.ButtonState.Selected);
         // This click must send nothing: the two power-on calls counted below come from the first
         // click and the Ctrl+B resume.
         Click("Power On");

         Assert.Equal("Suspend virtual machine db-01?", Answer(() => Click("Suspend"), DialogResult.Yes));
         _host.Until(() => vm.PowerState == PowerState.suspended);

         // Ctrl+B resumes the suspended VM without asking.
         Key(Keys.Control | Keys.B);
         _host.Until(() => vm.PowerState == PowerState.poweredOn);
         Assert.Equal("Reset virtual machine db-01?", Answer(() => Menu("Reset"), DialogResult.Yes));
         _host.Until(() => Calls("XhmResetVM_Task") == 1);
         Assert.Equal(2, Calls("XhmPowerOnVM_Task"));
         Assert.Equal("Power off virtual machine db-01?", Answer(() => Menu("Power Off"), DialogResult.Yes));
         _host.Until(() => vm.PowerState == PowerState.poweredOff);
         // A powered-off VM cannot be converted; the box is answered OK.
         Assert.Equal("Only a running virtual machine can be converted. Power it on first.", Answer(() => Menu("Convert Virtual Machine..."), DialogResult.OK));

         // The toolbar's power-off button shuts the guest down.
         Select("web-01");
         // On a running VM, the toolbar's Power Off asks to shut the guest down.
         Assert.Equal("Shut down the guest operating system of web-01?", Answer(() => Click("Power Off"), DialogResult.Yes));
         _host.Until(() => Inv<VirtualMachineNode>("web-01").PowerState == PowerState.poweredOff);
         Assert.Equal(1, Calls("XhmShutdownVM_Task"));
      }

      [Fact]
      public void AShortcutActsOnTheNodeSelectedNow()
      {
         Select("web-01");
         Answer(() => Key(Keys.Control | Keys.E), DialogResult.Yes);
         _host.Until(() => Inv<VirtualMachineNode>("web-01").PowerState == PowerState.poweredOff);
         // Selecting another node and coming back checks that Ctrl+B acts on the node selected at
         // the time of the press; db-01 must stay off.
         Select("db-01");
         Select("web-01");
         Key(Keys.Control | Keys.B);
         _host.Until(() => Inv<VirtualMachineNode>("web-01").PowerState == PowerState.poweredOn);
         Assert.Equal(PowerState.poweredOff, Inv<VirtualMachineNode>("db-01").PowerState);
      }

      [Fact]
      public void SeveralVmsSelectedInTheListAreDeletedTogether()
      {
         Select("127.0.0.1");
         ListViewEx list = _host.Get(() => PluginHost.All<ListViewEx>(Tab<VMList>("Virtual Machines")).Single());
         ContextMenuStripEx menu = _host.Get(() =>
         {
            // Selects every row except web-01, that is db-01 and test-01.
            foreach (ListViewItem item in list.Items) item.Selected = item.Text != "web-01";
            // Builds the list's context menu directly from the inventory nodes of the selected
            // rows.
            return InventoryContextMenus.Compute(list.SelectedItems.Cast<ListViewItem>().Select(i => (InventoryTreeNode)list.GetItemTag(i)).ToList());
         });
         Assert.Equal("Delete the selected virtual machines and their files from disk?",
                      Answer(() => Items(menu.Items).First(i => i.Text == "Delete from Disk").PerformClick(), DialogResult.Yes));
         // Both selected VMs must leave the tree after a single confirmation.
         _host.Until(() => Node("db-01") == null && Node("test-01") == null);
      }

      [Fact]
      public void DeletingAVmAsksAndTakesItOutOfTheTree()
      {
         Select("db-01");
         // Answering No must keep db-01; only the second, confirmed Ctrl+R deletes it.
         Assert.Equal("Delete virtual machine db-01 and its files from disk?", Answer(() => Key(Keys.Control | Keys.R), DialogResult.No));
         Answer(() => Key(Keys.Control | Keys.R), DialogResult.Yes);
         _host.Until(() => Node("db-01") == null);
         Assert.Equal(1, Calls("Destroy_Task"));
      }

      [Fact]
      public void RenamingAVmInTheTree()
      {
         TreeNode node = Node("test-01");
         _host.Run(() =>
         {
            node.BeginEdit();
            // The typed name has spaces around it, and the node ends up named "test-02", so the
            // rename trims them.
            PluginHost.All<TextBox>(_tree).Single().Text = " test-02 ";
            node.EndEdit(false);
         });
         _host.Until(() => node.Text == "test-02");
      }

      [Fact]
      public void PagesListTheMachinesAndHostsAndSummarizeThem()
      {
         Select("127.0.0.1");
         // A row reads name|state|host|address; the address is empty for VMs whose guest reports
         // none.
         Assert.Equal(new[] { "web-01|Powered on|hv-01.lab.test|10.0.0.21", "db-01|Powered off|hv-01.lab.test|", "test-01|Suspended|hv-02.lab.test|" },
                      Rows(Tab<VMList>("Virtual Machines")));
         Assert.Equal(new[] { "hv-01.lab.test|Connected|9%|28%|32768.00 MB|8|4", "hv-02.lab.test|Connected|5%|12%|16384.00 MB|4|0" },
                      Rows(Tab<pellaZa.PropViews.HostListView>("Hosts")));

         Select("hv-02.lab.test");
         Assert.Equal(new[] { "test-01|Suspended|hv-02.lab.test|" }, Rows(Tab<VMList>("Virtual Machines")));
         // The host summary's labels show the host's vendor.
         Assert.Contains("|Contoso|", Texts(Tab<pellaZa.PropViews.HostSummary>("Summary")));

         Select("web-01");
         Assert.Contains("Windows Server 2008 R2|CPU:|2|Memory:|2.00 GB|State:|Powered on|Host:|hv-01.lab.test", Texts(Tab<VMSummaryView>("Summary")));
         Assert.Contains("|10.0.0.21|", Texts(Tab<VMSummaryView>("Summary")));

         // A VM with no guest data shows no address of the VM shown before.
         Select("db-01");
         VMSummaryView summary = Tab<VMSummaryView>("Summary");
         // Waits for db-01's memory to show, so the checks below read db-01's page and not what
         // was left from web-01.
         _host.Until(() => Texts(summary).Contains("|8.00 GB|"));
         Assert.DoesNotContain("10.0.0.21", Texts(summary));
         Assert.DoesNotContain("web-01.lab.test", Texts(summary));
      }

      [Fact]
      public void ACommandsTaskShowsInTasksAndEventsWithItsDetails()
      {
         Select("db-01");
         Click("Power On");
         _host.Until(() => Inv<VirtualMachineNode>("db-01").PowerState == PowerState.poweredOn);
         TasksEventsView tasks = Tab<TasksEventsView>("Tasks & Events");
         _host.Until(() => Rows(tasks).Length == 1);
         Assert.StartsWith("Power on virtual machine|db-01|Completed|", Rows(tasks)[0]);
         // Selecting the task's row fills the details shown below the list.
         _host.Run(() => PluginHost.All<ListView>(tasks).First().Items[0].Selected = true);
         _host.Until(() => Texts(tasks).Contains("|Power on virtual machine completed|"));
         Assert.Contains("|Status:|Completed|Name:|Power on virtual machine|Target:|db-01|Initiated by:|Administrator|", Texts(tasks));
      }

      [Fact]
      public void F5ReloadsTheTreeFromTheServer()
      {
         Select("test-01");
         // vm-3 is test-01; it is removed on the server only, so the tree learns of the change
         // only on reload.
         _host.Servers.Xhm.Forget("vm-3");
         // OnKeyDown is protected, so reflection raises KeyDown as the F5 key would.
         _host.Run(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_tree, new object[] { new KeyEventArgs(Keys.F5) }));
         _host.Until(() => Node("hv-02.lab.test") != null && Node("test-01") == null && Nodes().Count() == 5);
         // The selection, the page and the menu are on the root again.
         Assert.Equal("127.0.0.1", _host.Get(() => _tree.SelectedNode.Text));
         Tab<pellaZa.PropViews.HostListView>("Hosts");
         // The root's menu offers Add Host.
         Assert.Contains("Add Host...", MenuItems().Select(i => i.Text));
      }

      [Fact]
      public void ShowingAHostsSummaryRefreshesItFromTheServer()
      {
         // vm-2 is db-01; it leaves the tree only when showing the host's summary fetches fresh
         // data from the server.
         _host.Servers.Xhm.Forget("vm-2");
         Select("hv-01.lab.test");
         Tab<pellaZa.PropViews.HostSummary>("Summary");
         _host.Until(() => Node("db-01") == null);
      }

      [Fact]
      public void TheVmsGettingStartedPagePowersItOn()
      {
         Select("db-01");
         pellaZa.GettingStarted.VmHtmlView page = Tab<pellaZa.GettingStarted.VmHtmlView>("Getting Started");
         // PowerOnVM is called on the UI thread without clicking the page.
         _host.Run(page.PowerOnVM);
         _host.Until(() => Inv<VirtualMachineNode>("db-01").PowerState == PowerState.poweredOn);
      }

      [Fact]
      public void ATaskThatFailsOnTheServerIsReported()
      {
         VirtualMachineNode vm = Inv<VirtualMachineNode>("db-01");
         // The second PowerOn reaches the server after the VM is already on, and the server's
         // error is shown in a box answered OK.
         Assert.Equal("The operation is not allowed in the current power state (poweredOn)",
                      Answer(() => { pellaZa.Common.UiCommands.VirtualMachine.PowerOn(vm); pellaZa.Common.UiCommands.VirtualMachine.PowerOn(vm); }, DialogResult.OK));
      }
   }
}
