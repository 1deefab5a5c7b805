/*
 * Loads the plug-in through PluginHost and checks that it registers a home-view extension and then
 * a main-menu extension, in that order. It then checks that the home view is an InventoryView
 * whose NavTree, once filled and expanded, lists each host followed by its virtual machines.
 */
using System.Linq;
using System.Windows.Forms;
using EvteTo.VIClient.Plugins2;
using pellaZa;
using Xunit;

namespace Tests
{
   /// <summary>The plug-in (pellaZa) loaded into the host as the host client loads it.</summary>
   public class PluginTests
   {
      [Fact]
      public void LoadAddsTheHomeIconAndMenuAndTheIconShowsTheInventory()
      {
         using (PluginHost host = new PluginHost())
         {
            Assert.Equal(new[] { ExtensionPoints.Views.Home.Inventory, ExtensionPoints.Menus.Main.Inventory },
                         host.App.Extensions.Select(e => e.Key));

            Control view = host.OpenHomeView();

            Assert.IsType<InventoryView>(view);
            NavTree tree = host.Get(() => PluginHost.All<NavTree>(view).Single());
            // The tree fills some time after the view opens, so the test polls it on the UI thread
            // until there is one root with two host nodes.
            host.Until(() => tree.Nodes.Count == 1 && tree.Nodes[0].Nodes.Count == 2);
            host.Run(() => tree.Nodes[0].ExpandAll());
            // The SelectMany flattens each host into its own text followed by its children's
            // texts, so this order is host, its VMs, the next host, its VMs.
            Assert.Equal(new[] { "hv-01.lab.test", "db-01", "web-01", "hv-02.lab.test", "test-01" },
                         host.Get(() => tree.Nodes[0].Nodes.Cast<TreeNode>()
                            .SelectMany(h => new[] { h.Text }.Concat(h.Nodes.Cast<TreeNode>().Select(v => v.Text))).ToArray()));
         }
      }
   }
}
