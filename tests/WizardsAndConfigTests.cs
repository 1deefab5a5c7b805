/*
 * Tests drive the plug-in's home view through its navigation tree, property tabs, wizards and
 * dialogs, and check what the screens and the simulated servers end up showing. The constructor
 * opens the view, finds its single NavTree and waits for the inventory before any test selects a
 * node. The helpers find controls by type, name or text under a root control, and read or change
 * them through _host.Get and _host.Run. Clicks that open a modal form are posted with BeginInvoke
 * so the test is not held up; the form is then found with Form<T>, Page<T> or _host.Box. A test
 * first selects a node, then opens a tab or toolbar command, because both depend on the selected
 * node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using pellaZa;
using pellaZa.AddHostWizard;
using pellaZa.Common.Controls;
using pellaZa.Converter;
using pellaZa.Converter.WzInternals;
using pellaZa.GettingStarted;
using pellaZa.HostConfig;
using pellaZa.HostConfig.EthernetVSwitches;
using pellaZa.Permissions;
using VpxClientCommon;
using VpxClientCommon.WizardFramework;
using EvteTo.CustomControls;
using torveTia;
using Xunit;

namespace Tests
{
   /// <summary>The plug-in's wizards, getting-started pages, host configuration and permissions, driven as a user would.</summary>
   public class WizardsAndConfigTests : IDisposable
   {
      /// <summary>
      /// xUnit builds a new instance of this class for each test and calls Dispose after it, so
      /// every test starts from a freshly opened view.
      /// </summary>
      private readonly PluginHost _host = new PluginHost();
      private readonly Control _view;
      private readonly NavTree _tree;

      public WizardsAndConfigTests()
      {
         _view = _host.OpenHomeView();
         _tree = _host.Get(() => PluginHost.All<NavTree>(_view).Single());
         // Waiting for all six nodes keeps Select from looking for a node that has not been loaded
         // yet.
         _host.Until(() => Nodes().Count() == 6);
      }

      public void Dispose() { _host.Dispose(); }

      #region driving the screens

      /// <summary>
      /// Yields nodes depth-first, each parent before its children; with no argument it walks the
      /// whole tree from the roots.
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
      /// First throws if no node has the text; with duplicate texts the node earliest in the
      /// depth-first walk is selected.
      /// </summary>
      private void Select(string name) { _host.Run(() => _tree.SelectedNode = Nodes().First(n => n.Text == name)); }

      /// <summary>Clicks the button with this text in the control once it is enabled, without waiting for what it opens.</summary>
      private void Click(Control root, string text)
      {
         Button button = null;
         // Only a visible and enabled button counts, so a click waits while a wizard has its Next
         // button disabled.
         _host.Until(() => (button = PluginHost.All<Button>(root).FirstOrDefault(b => b.Text == text && b.Visible && b.Enabled)) != null);
         // Posting the click and returning at once keeps the test free to answer whatever modal
         // dialog the button opens.
         _host.Window.BeginInvoke((Action)button.PerformClick);
      }

      /// <summary>The open form of type T, once it is shown.</summary>
      private T Form<T>() where T : Form
      {
         T form = null;
         // Hidden forms are skipped, so a form of the same type that is no longer shown is not
         // returned.
         _host.Until(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null);
         return form;
      }

      private void Type(Control root, string name, string text)
      {
         // Sets the text of the first control with this name; it throws if the root holds none.
         _host.Run(() => PluginHost.All<Control>(root).First(c => c.Name == name).Text = text);
      }

      /// <summary>Selects the role in the permission dialog.</summary>
      private void Pick(Form form, string role)
      {
         // If the role is not in the list, IndexOf gives -1 and the selection is cleared rather
         // than an error raised.
         _host.Run(() => { ComboBox roles = PluginHost.All<ComboBox>(form).Single(); roles.SelectedIndex = roles.Items.IndexOf(role); });
      }


      /// <summary>Shows the property tab with this text; its view of type T.</summary>
      private T Tab<T>(string text) where T : Control
      {
         // Requiring T to be visible skips a hidden view of the same type left over from a tab
         // shown earlier.
         Click(_view, text);
         T view = null;
         _host.Until(() => (view = PluginHost.All<T>(_view).FirstOrDefault(v => v.Visible)) != null);
         return view;
      }

      /// <summary>The list's rows, cells joined by ',' and rows by '|'.</summary>
      private string Rows(ListView list)
      {
         // For example, two rows of three cells give "Administrator,Administrator,This
         // object|operator,Read-only,This object".
         return _host.Get(() => string.Join("|", list.Items.Cast<ListViewItem>().Select(i => string.Join(",", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text)))));
      }

      /// <summary>Follows a link of the page as its browser reports it (Mono's browser has no engine to show the page).</summary>
      private void Link(Control page, string url)
      {
         WebBrowser browser = _host.Get(() => PluginHost.All<WebBrowser>(page).Single());
         // OnNavigating is protected, so it is reached by reflection; invoking it raises
         // Navigating with the link's address and a null target frame.
         MethodInfo navigating = typeof(WebBrowser).GetMethod("OnNavigating", BindingFlags.Instance | BindingFlags.NonPublic);
         // Posted, because the navigation handler can open a modal wizard.
         _host.Window.BeginInvoke((Action)(() => navigating.Invoke(browser, new object[] { new WebBrowserNavigatingEventArgs(new Uri(url), null) })));
      }

      /// <summary>Clicks the label with this name in the control.</summary>
      private void Press(Control root, string name)
      {
         // OnClick is protected on Control; invoking it raises the label's Click event without any
         // mouse input.
         MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
         _host.Run(() => onClick.Invoke(PluginHost.All<Label>(root).First(l => l.Name == name), new object[] { EventArgs.Empty }));
      }

      /// <summary>The wizard's page of type T, once it is shown.</summary>
      private T Page<T>(Form wizard) where T : Control
      {
         T page = null;
         _host.Until(() => (page = PluginHost.All<T>(wizard).FirstOrDefault(p => p.Visible)) != null);
         return page;
      }

      /// <summary>
      /// Clicks the wizard's Next until its page of type T shows, one click at a time: after the page was refused, a
      /// click that comes while the wizard still ends that validation (its message box closing) is ignored.
      /// </summary>
      private T NextUntil<T>(Form wizard) where T : Control
      {
         T page = null;
         // The flag allows at most one posted click at a time: it is set before posting and
         // cleared on the wizard's thread only after PerformClick returns.
         bool clicking = false;
         _host.Until(() =>
         {
            page = PluginHost.All<T>(wizard).FirstOrDefault(p => p.Visible);
            Button next = PluginHost.All<Button>(wizard).FirstOrDefault(b => b.Text == "Next >" && b.Visible && b.Enabled);
            // Once the page is visible no further click is posted, so the wizard never moves past
            // it.
            if (page == null && next != null && !clicking)
            {
               clicking = true;
               wizard.BeginInvoke((Action)(() => { next.PerformClick(); clicking = false; }));
            }
            return page != null;
         });
         return page;
      }

      /// <summary>Opens the convert wizard on web-01 from its toolbar and passes the credentials page (the source is prepared).</summary>
      private ConvertWz ConvertWebVm()
      {
         Select("web-01");
         Click(_view, "Convert Virtual Machine");
         ConvertWz wizard = Form<ConvertWz>();
         Type(wizard, "tbUser", "administrator");
         Type(wizard, "tbPassword", "secret");
         Click(wizard, "Next >");
         // The name page showing means the credentials were accepted.
         Page<CWzNamePage>(wizard);
         return wizard;
      }

      #endregion

      [Fact]
      public void AddHostWizardAcceptsTheCertificateRefusesAWrongPasswordAndAddsTheHostWithItsData()
      {
         // Add Host is run from the root node.
         Select("127.0.0.1");
         Click(_view, "Add Host");
         NWz wizard = Form<NWz>();
         Type(wizard, "mNetworkAddressHost", "hv-03.lab.test");
         Type(wizard, "mTextUsername", "admin");
         // A wrong password is entered first, so the certificate dialog is answered before the
         // refusal comes.
         Type(wizard, "mTextPassword", "wrong");
         Click(wizard, "Next >");
         Form ssl = Form<SSLInfoForm>();
         // The certificate dialog's single text box must contain this string.
         Assert.Contains("58EBAE4130481D0066B1CB9AECBA91154FD2189C", _host.Get(() => PluginHost.All<TextBox>(ssl).Single().Text));
         Click(ssl, "Connect");
         // The refusal arrives as a message box; answering OK leaves the wizard on its connection
         // page.
         Assert.Equal(PluginResource.AddHostWizard_NWzConnectionSettings_InvalidCredential, _host.Box("OK"));
         Type(wizard, "mTextPassword", "secret");
         // NextUntil is needed because a click made while the refusal is still being closed is
         // ignored.
         NextUntil<NWzHostSummary>(wizard);
         // The summary's info panel is filled after the page shows, so the test waits for its
         // first child controls.
         _host.Until(() => wizard.Controls.Find("mPanelInfo", true).Any(p => p.Controls.Count > 0));
         // The first two children are the caption and the value of the name row.
         Assert.Equal("Name:|hv-03.lab.test", _host.Get(() => string.Join("|", wizard.Controls.Find("mPanelInfo", true)[0].Controls.Cast<Control>().Take(2).Select(c => c.Text))));
         Click(wizard, "Next >");
         Click(wizard, "Finish");
         _host.Until(() => Nodes().Any(n => n.Text == "hv-03.lab.test"));

         // The added host's configuration shows its processors (the page divides by its CPU packages).
         Select("hv-03.lab.test");
         // The new host's Configuration tab is opened from its own tree node.
         Control config = Tab<pellaZa.HostConfig.HostConfig>("Configuration");
         _host.Until(() => PluginHost.All<ConfigSummaryRow>(config).Any(r => r.Visible && r.RowValue == "Xeon E5506"));
      }

      [Fact]
      public void ConnectingAHostTheServerKeepsNoAccountForAsksForItInTheAddHostWizard()
      {
         Select("hv-01.lab.test");
         HostSystemNode host = _host.Get(() => (HostSystemNode)NavTree.InventoryNodeFromNode(_tree.SelectedNode));
         // The host is disconnected on the server side, so Connect has to ask for credentials
         // again.
         host.ManagedObject.Disconnect();
         _host.Until(() => host.ConnectionState == Vmomi.HostSystem.ConnectionState.disconnected);

         // Posted, because Connect first shows a message box and then the wizard.
         _host.Window.BeginInvoke((Action)(() => pellaZa.Common.UiCommands.Host.Connect(host)));
         Assert.Equal("Incorrect user name or password for hv-01.lab.test", _host.Box("OK"));
         NWz wizard = Form<NWz>();
         // The host field is filled in with the host's name and disabled, so only the account can
         // be changed.
         Assert.Equal(new object[] { "hv-01.lab.test", false },
                      _host.Get(() => wizard.Controls.Find("mNetworkAddressHost", true).Select(c => new object[] { c.Text, c.Enabled }).Single()));
         Type(wizard, "mTextUsername", "administrator");
         Type(wizard, "mTextPassword", "secret");
         Click(wizard, "Next >");
         // This box appears because the host has no certificate.
         _host.Box("OK"); // the host has no certificate: connect unencrypted
         Page<NWzHostSummary>(wizard);
         Click(wizard, "Next >");
         Click(wizard, "Finish");
         // The wizard finishes by reconnecting the existing node rather than adding a new one.
         _host.Until(() => host.ConnectionState == Vmomi.HostSystem.ConnectionState.connected);
      }

      [Fact]
      public void ConvertWizardChecksTheAccountPreparesTheSourceAndConvertsItOntoTheChosenDatastore()
      {
         Select("web-01");
         Click(_view, "Convert Virtual Machine");
         ConvertWz wizard = Form<ConvertWz>();
         Type(wizard, "tbUser", "administrator");
         Type(wizard, "tbPassword", "wrong");
         Click(wizard, "Next >");
         // The account is checked on the first page, before any other page is reached.
         Assert.Equal("Incorrect user name or password for hv-01.lab.test", _host.Box("OK"));
         Type(wizard, "tbPassword", "secret");
         NextUntil<CWzNamePage>(wizard);
         Click(wizard, "Next >");
         Page<CWzTargetHostPage>(wizard);
         Click(wizard, "Next >");
         // The inaccessible old-lun is not offered; the types are the volumes'.
         ListView datastores = PluginHost.All<ListView>(Page<CWzDatastorePage>(wizard)).Single();
         // Only the two accessible datastores are listed.
         _host.Until(() => datastores.Items.Count == 2);
         // The fifth column of each row holds the volume's type.
         Assert.Equal(new[] { "[datastore1] VMFS3", "[nfs-iso] NFS" },
                      _host.Get(() => datastores.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[4].Text).ToArray()));
         // Selecting the second row chooses nfs-iso as the target.
         _host.Run(() => datastores.Items[1].Selected = true);
         Click(wizard, "Next >");
         Page<CWzSummaryPage>(wizard);
         Click(wizard, "Finish");
         // The name page's chosen location is the folder in which the converted machine is
         // expected to appear.
         Vmomi.Folder folder = (Vmomi.Folder)(object)wizard.Model.NameAndLoc.Value.Location;
         Vmomi.ManagedEntity converted = null;
         // The conversion runs after the wizard closes, so the test waits for a child named web-01
         // in that folder.
         _host.Until(() => (converted = folder.GetChildEntity().Cast<Vmomi.ManagedEntity>().FirstOrDefault(vm => vm.GetName() == "web-01")) != null);
         Vmomi.ManagedEntity datastore = (Vmomi.ManagedEntity)_host.Get(() =>
            ((VirtualInfrastructure.ArrayObject)converted.InvokePropertyGet(new VirtualInfrastructure.PropertyPath(typeof(Vmomi.VirtualMachine), "datastore"))).Cast<object>().Single());
         // The converted machine sits on the single datastore picked on the datastore page.
         Assert.Equal("nfs-iso", _host.Get(datastore.GetName));
      }

      [Fact]
      public void ConvertWizardOpensOnARunningVmWhoseGuestReportsNothing()
      {
         Select("db-01");
         VirtualMachineNode vm = _host.Get(() => (VirtualMachineNode)NavTree.InventoryNodeFromNode(_tree.SelectedNode));
         // The machine is powered on first; its guest then reports no address.
         Click(_view, "Power On");
         _host.Until(() => vm.PowerState == Vmomi.VirtualMachine.PowerState.poweredOn);
         Click(_view, "Convert Virtual Machine");
         ConvertWz wizard = Form<ConvertWz>();
         // With nothing reported, the address box stays empty and Windows is the chosen guest
         // type.
         Assert.Equal(new object[] { "", true }, _host.Get(() => new object[]
         {
            PluginHost.All<TextBox>(wizard).Single(t => t.Name == "tbAddress").Text, PluginHost.All<RadioButton>(wizard).Single(r => r.Name == "rbWindows").Checked
         }));
         Click(wizard, "Cancel");
         _host.Until(() => !wizard.Visible);
      }

      [Fact]
      public void ConvertWizardCancelledAfterThePrepareCleansUp()
      {
         // Cancel is clicked after the credentials page, where the source has been prepared.
         Click(ConvertWebVm(), "Cancel");
         // The Xhm server's call log must show the cleanup and no conversion task.
         _host.Until(() => _host.Servers.Xhm.Calls().Contains("XhmConverterConversionManager.XhmCleanupAfterConversion"));
         Assert.DoesNotContain("XhmConverterConversionManager.XhmConvertVM_Task", _host.Servers.Xhm.Calls());
      }

      [Fact]
      public void PermissionsTabAddsEditsAndRemovesAPermission()
      {
         Select("127.0.0.1");
         AclView view = Tab<AclView>("Permissions");
         AclList list = PluginHost.All<AclList>(view).Single();
         // The root starts with a single Administrator permission.
         _host.Until(() => Rows(list) == "Administrator,Administrator,This object");

         // AddAcl is posted because it opens a modal dialog.
         _host.Window.BeginInvoke((Action)list.AddAcl);
         FrmAclAdd add = Form<FrmAclAdd>();
         // The dialog's first text box takes the user name.
         _host.Run(() => PluginHost.All<TextBox>(add).First().Text = "operator");
         Pick(add, "Read-only");
         Click(add, "OK");
         // The new permission is appended as the last row.
         _host.Until(() => Rows(list).EndsWith("|operator,Read-only,This object"));

         // Row 1 is the added permission and must be selected before editing or removing.
         _host.Run(() => list.Items[1].Selected = true);
         _host.Window.BeginInvoke((Func<bool>)view.EditAcl);
         FrmAclEdit edit = Form<FrmAclEdit>();
         Pick(edit, "Virtual machine user");
         Click(edit, "OK");
         _host.Until(() => Rows(list).EndsWith("|operator,Virtual machine user,This object"));

         _host.Run(() => list.Items[1].Selected = true);
         _host.Window.BeginInvoke((Func<bool>)view.DoRemove);
         // Removal asks for confirmation, which is answered Yes.
         Assert.Equal("Remove the selected permission from this object?", _host.Box("Yes"));
         // After removal the list is back to its single starting row.
         _host.Until(() => Rows(list) == "Administrator,Administrator,This object");
      }

      [Fact]
      public void GettingStartedLinksAndButtonsRunTheirCommands()
      {
         Select("127.0.0.1");
         // The addhost link opens the Add Host wizard, which is cancelled at once.
         Link(Tab<RootHtmlView>("Getting Started"), "http://addhost/");
         Click(Form<NWz>(), "Cancel");

         Select("db-01");
         VmHtmlView page = Tab<VmHtmlView>("Getting Started");
         VirtualMachineNode vm = _host.Get(() => (VirtualMachineNode)NavTree.InventoryNodeFromNode(_tree.SelectedNode));
         // PowerOnVM is called directly, the same way the page's own button runs it.
         _host.Run(page.PowerOnVM);
         _host.Until(() => vm.PowerState == Vmomi.VirtualMachine.PowerState.poweredOn);

         // The page's parent is the tab container that keeps the tabs' closed state.
         PropViewBase tabs = _host.Get(() => (PropViewBase)page.Parent);
         // CloseTab is posted because it shows a message box, which is answered OK.
         _host.Window.BeginInvoke((Action)page.CloseTab);
         _host.Box("OK");
         // Both the stored flag and the tab's button have to change before the test goes on.
         _host.Until(() => tabs.TabDisabledInRegistry("Getting Started") && !PluginHost.All<ButtonEx>(_view).Any(b => b.Text == "Getting Started" && b.Visible));
         // Closed for the virtual machines only: the root's page keeps its tab.
         Select("127.0.0.1");
         // Tab would keep waiting if the root's Getting Started tab were gone too.
         Tab<RootHtmlView>("Getting Started");
         // Puts the virtual machines' tab back after the check.
         _host.Run(() => tabs.PutTabBack("Getting Started"));
      }

      [Fact]
      public void RootAndHostConvertLinksHandTheSessionToTheConverterPlugIn()
      {
         // Console output is captured because the converter plug-in reports the handed-over
         // session there.
         System.IO.StringWriter console = new System.IO.StringWriter();
         System.IO.TextWriter stdout = Console.Out;
         Console.SetOut(console);
         try
         {
            Select("127.0.0.1");
            Link(Tab<RootHtmlView>("Getting Started"), "http://exportvm/");
            Select("hv-02.lab.test");
            Link(Tab<HostHtmlView>("Getting Started"), "http://exportvm/");
            string import = "Converter plug-in: import of a machine the user chooses for Administrator on " + _host.Servers.VcUrl +
                            ", converter server https://127.0.0.1:9089/converter";
            // Each of the two links must print the same line, giving exactly two matches.
            _host.Until(() => console.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Count(l => l == import) == 2);
         }
         finally
         {
            // Restores the console even when the wait fails.
            Console.SetOut(stdout);
         }
      }

      [Fact]
      public void HostConfigurationShowsProcessorsSwitchesAndAdapters()
      {
         Select("hv-01.lab.test");
         Control config = Tab<pellaZa.HostConfig.HostConfig>("Configuration");
         // The processor row shows this host's CPU model.
         _host.Until(() => PluginHost.All<ConfigSummaryRow>(config).Any(r => r.Visible && r.RowValue == "Xeon E5520"));

         Press(config, "Networking");
         // The Networking view lists two virtual switches.
         _host.Until(() => PluginHost.All<VSwitchControl>(config).Count() == 2);
         _host.Run(() =>
         {
            // Only headers whose grandparent is the switches view are counted, leaving out other
            // header labels on the page.
            List<Control> headers = PluginHost.All<HeaderLabel>(config).Where(h => h.Parent.Parent is EthernetVSwitches).Cast<Control>().ToList();
            Assert.Equal(new[] { "Virtual Switch: External", "Virtual Switch: Internal" }, headers.Select(h => ((HeaderLabel)h).Caption));
            List<VSwitchControl> switches = PluginHost.All<VSwitchControl>(config).ToList();
            // The layout must stack each header above its own switch, with the first switch ending
            // above the second header.
            Assert.True(headers[0].Bottom <= switches[0].Top && switches[0].Bottom < headers[1].Top && headers[1].Bottom <= switches[1].Top);
         });

         // The info button of the Internal switch's port group pops up its name and VLAN.
         _host.Run(() => PluginHost.All<InfoButton>(PluginHost.All<VSwitchControl>(config).Last()).First().PerformClick());
         VpxClientCommon.Util.FormPopup popup = null;
         _host.Until(() => (popup = Application.OpenForms.OfType<VpxClientCommon.Util.FormPopup>().FirstOrDefault(f => f.Visible)) != null);
         // The popup's header text is followed by its label texts, giving "Internal|20|Internal".
         Assert.Equal("Internal|20|Internal", _host.Get(() => popup.HeaderText + "|" + string.Join("|", PluginHost.All<EvteTo.CustomControls.LabelEx>(popup).Select(l => l.Text))));
         // The popup is closed before moving to another view.
         _host.Run(popup.Close);

         Press(config, "Network Adapters");
         ListView adapters = PluginHost.All<ListView>(config).Single();
         // Contains is used because other adapters may be listed; the speed cell "1000 Mb, full
         // duplex" holds a comma of its own.
         _host.Until(() => Rows(adapters).Contains("NIC1,1000 Mb, full duplex,Negotiate,External,00:1A:64:11:22:01,Yes"));
      }
   }
}
