/*
 * Shows each connected service's inventory as a root of a sorted tree and keeps those roots in
 * step with the connection manager. The constructor adds roots for services already known and
 * subscribes to connection changes, which add or remove roots as they arrive. Adding marks a
 * service active and removing marks it inactive; showing or hiding the view does the same for the
 * service of each root. Selection changes are forwarded through SelectionChanged, F5 rebuilds all
 * roots and refreshes their inventories, and F2 or a label edit renames a virtual machine through
 * the UI commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Reflection;

using VpxClientCommon;
using VpxClientCommon.Util;
using pellaZa.Common;
using torveTia;
using VpxClient.Common;

// ReSharper disable once CheckNamespace
namespace pellaZa {

	public class NavView : ViewData {
		private IContainer components;
		public NavTree mTree;
		
		private ImageList mImageListIcons;

		public event SelectionChangedEventHandler SelectionChanged;

		public NavView() {
			InitializeComponent();
			InitializeImageList();

			// Overrides the 80 set in InitializeComponent, so inline edits allow up to 100
			// characters.
			mTree.MaxLengthInlineEditing = 100;

			ServerConnectionManager.Instance.ConnectedServerChanged += OnConnectedServerChanged;
			List<ServiceDetails> services = ServerConnectionManager.Instance.GetAllServices();
			foreach (ServiceDetails service in services) {
				// Passes initializing as true so no node is selected here; selecting a starting
				// node is left to EnsureServiceSelection.
				AddInventory(service, true);
			}

			mTree.AfterSelect += mTree_AfterSelect;
			mTree.AfterLabelEdit += mTree_AfterLabelEdit;
			mTree.KeyDown += mTree_KeyDown;
			mTree.TreeViewNodeSorter = new NodeSorter();
			mTree.Dock = DockStyle.Fill;
		}

		#region Navigation Tree test
		private TreeNode SelectedNode {
			get {
				return mTree.SelectedNode;
			}
		}

		public InventoryTreeNode SelectedInventoryNode {
			get {
				return mTree.SelectedInventoryNode;
			}
		}

		private void mTree_AfterSelect(object sender, TreeViewEventArgs e) {
			// Nothing is raised when the selection was cleared.
			if (SelectedNode == null) {
				return;
			}

			if (SelectionChanged != null) {
				SelectionChanged(this);
				// Focus is given back to the tree after the handlers run; this happens only when
				// there is a subscriber.
				mTree.Select();
			}
		}

		private void mTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
			if (e.Node == null)
				return;

			// Only virtual machine nodes are renamed here; for any other node the handler returns
			// without cancelling the edit.
			var node = NavTree.InventoryNodeFromNode(e.Node) as VirtualMachineNode;
			if (node == null)
				return;
			
			using (HourglassCursor.Scope())
				try {
					string oldName = node.Name;
					// A null label, which the TreeView reports when an edit ends with no change,
					// becomes empty and is cancelled like a blank or unchanged name; for example,
					// '  vm1 ' with old name 'vm1' trims to 'vm1' and is cancelled.
					string newName = (e.Label ?? "").Trim();
					if (newName.Length == 0 || newName == oldName) {
						e.CancelEdit = true;
						return;
					}
					UiCommands.VirtualMachine.Rename(node, newName);
					// The edit is cancelled after a successful rename too, so the TreeView does
					// not apply the typed text to the node itself.
					e.CancelEdit = true;
				}
				catch (Exception ex) {
					// A failed rename leaves the old label and shows the error.
					e.CancelEdit = true;
					Dialogs.ShowException(ex);
				}
		}

		private void mTree_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyData == Keys.F5) {
				// Refreshing can be quite expensive on complex inventories and turning off the
				// redraw optimizations helps a lot.
				List<ServiceDetails> services = new List<ServiceDetails>(GetNavViewXHMServices());

				mTree.NeedRedrawOptimizations = false;
				mTree.BeginUpdate();
				// The services were copied into a list first because GetNavViewXHMServices reads
				// mTree.Nodes lazily and these removals change that collection.
				for (int i = services.Count - 1; i >= 0; i--) {
					RemoveInventory(services[i]);
				}

				for (int i = 0; i < services.Count; i++) {
					AddInventory(services[i], true);
					// Each inventory is refreshed after its root is back in the tree.
					services[i].Inventory.ForceRefresh();
				}
				mTree.EndUpdate();
				mTree.NeedRedrawOptimizations = true;
				// Removing the roots can leave nothing selected, so the first root is selected
				// again.
				EnsureServiceSelection();
			} else if (e.KeyData == Keys.F2) {
				// Need to do our own F2 processing to match VI client
				if (SelectedNode != null) {
					// Starts inline editing of the selected node, which ends in
					// mTree_AfterLabelEdit.
					SelectedNode.BeginEdit();
				}
			}
		}

		void OnConnectedServerChanged(List<ChangedService> csList) {
			foreach (var cs in csList) {
				// Any change type other than Remove is treated as an added service.
				if (cs.Type == ChangedService.ChangeType.Remove)
					RemoveInventory(cs.Entity);
				else
					AddInventory(cs.Entity, false);
			}
		}

		private void AddInventory(ServiceDetails service, bool initializing) {
			mTree.AddRoot(service.Inventory.Root);
			service.Active = true;
			// If this legacy node happens to be selected then its contextmenu is not hooked
			if (!initializing && mTree.SelectedNode == null) {
				// Selects the top node when a root arrives later and nothing is selected.
				mTree.SelectedNode = mTree.TopNode;
			}
		}

		private void RemoveInventory(ServiceDetails service) {
			service.Active = false;
			mTree.RemoveRoot(service.Inventory.Root);
		}

		private void InitializeComponent() {
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NavView));
			this.mTree = new NavTree();
			this.mImageListIcons = new ImageList(this.components);
			this.SuspendLayout();
			// 
			// mTree
			// 
			this.mTree.AntiAliasedText = false;
			this.mTree.DisplayMessage = "";
			resources.ApplyResources(this.mTree, "mTree");
			this.mTree.EnableRedrawOptimizations = true;
			this.mTree.FireNodeAddedEvent = false;
			this.mTree.HideSelection = false;
			this.mTree.ImageList = this.mImageListIcons;
			this.mTree.IsSelectionOnly = false;
			this.mTree.MaxLengthInlineEditing = 80;
			this.mTree.Name = "mTree";
			this.mTree.PropagateUp = true;
			this.mTree.ShowLines = false;
			this.mTree.ShowNodeToolTips = true;
			this.mTree.TopLevelContextMenu = true;
			// 
			// mImageListIcons
			// 
			this.mImageListIcons.ColorDepth = ColorDepth.Depth8Bit;
			resources.ApplyResources(this.mImageListIcons, "mImageListIcons");
			this.mImageListIcons.TransparentColor = Color.Transparent;
			// 
			// NavView
			// 
			this.Controls.Add(this.mTree);
			this.Name = "NavView";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}

		private void InitializeImageList() {
			// sImageIDs is an instance field, so each NavView builds the table anew.
			if (sImageIDs == null) {
				Type type = typeof(TreeImages);
				FieldInfo[] fields = type.GetFields();
				// GetFields returns only public fields, so sIndex is skipped; the seven int fields
				// hold 200 to 206, giving 7 + 200 = 207 slots, of which indices 0 to 199 stay
				// null.
				sImageIDs = new string[fields.Length + TreeImages.Blank];
				foreach (FieldInfo field in fields) {
					if (field.FieldType == typeof(int)) {
						int val = (int)field.GetValue(null);
						sImageIDs[val] = field.Name;
					}
				}
			}
			// Null and unmatched names fall through to the blank image, so each slot adds one
			// image as long as the resources are non-null; Root, value 201, then lands at image
			// index 201.
			foreach (string name in sImageIDs) {
				Image image = GetImage(name);
				if (image != null) {
					mImageListIcons.Images.Add(image);
				}
			}
		}

		private Image GetImage(string name) {
			switch (name) {
				case "HostConnected": return PluginResource.host_connected_16x16;
				case "HostDisconnected": return PluginResource.host_disconnected_16x16;
				case "VirtualMachineOff": return PluginResource.PowerOffVM16;
				case "VirtualMachineOn": return PluginResource.PowerOnVM16;
				case "VirtualMachineSuspended": return PluginResource.SuspendVM16;
				case "Root": return PluginResource.VirtualCenter;
				default: break;
			}
			return PluginResource.blank;
		}
		#endregion Navigation Tree test

		public override void OnViewShown() {
			// Marks the service of every root in the tree active before the base handling; hiding
			// does the reverse.
			var ims = GetNavViewXHMServices();
			foreach (ServiceDetails service in ims) {
				service.Active = true;
			}
			base.OnViewShown();
		}

		public override void OnViewHidden() {
			var ims = GetNavViewXHMServices();
			foreach (ServiceDetails service in ims) {
				service.Active = false;
			}
			base.OnViewHidden();
		}

		public void EnsureServiceSelection() {
			// Picks the first root only when nothing is selected, and scrolls it into view.
			if ((SelectedNode == null) && (mTree.Nodes.Count > 0)) {
				mTree.SelectedNode = mTree.Nodes[0];
				mTree.SelectedNode.EnsureVisible();
			}
		}

		private string[] sImageIDs;

		private class NodeSorter : IComparer {
			public int Compare(object x, object y) {
				TreeNode nodeX = (TreeNode)x;
				TreeNode nodeY = (TreeNode)y;
				// Siblings are ordered by their text with string.CompareTo, which is
				// culture-sensitive; the casts assume only tree nodes are compared.
				return nodeX.Text.CompareTo(nodeY.Text);
			}
		}

		private IEnumerable<ServiceDetails> GetNavViewXHMServices() {
			foreach (TreeNode node in mTree.Nodes) {
				// Yields lazily, one service per root node, reached through the node's owner;
				// callers that change the tree while iterating must copy the results first.
				yield return NavTree.InventoryNodeFromNode(node).Owner.Service;
			}
		}
	}

	public class TreeImages {
		/// <summary>
		/// Static initializers run in text order, so Blank gets 200, Root 201 and so on up to
		/// HostDisconnected at 206; InitializeImageList makes these values the image indices.
		/// </summary>
		private static int sIndex = 200;
		public static int Blank = sIndex++;
		public static int Root = sIndex++;
		public static int HostConnected = sIndex++;
		public static int VirtualMachineOff = sIndex++;
		public static int VirtualMachineOn = sIndex++;
		public static int VirtualMachineSuspended = sIndex++;
		public static int HostDisconnected = sIndex++;
	}
}
