using System.Collections.Generic;
using System.Windows.Forms;
using EvteTo.CustomControls;
using VirtualInfrastructure;
using torveTia;
using static Vmomi.Core.PropertyCollector;
using XhmMeta = VmomiSupport.MetaTypes.Dorsalix;

namespace pellaZa {
	/// <summary>
	/// The inventory tree: one root per extension service, its hosts beneath it and each host's
	/// virtual machines beneath that. Each tree node's Tag is its inventory node. The tree listens
	/// to every node it shows, so hosts and machines that come and go, renames, connection and
	/// power state changes appear without a refresh. Images are the TreeImages slots of the
	/// image list NavView fills.
	/// </summary>
	public class NavTree : TreeViewEx {
		private readonly Dictionary<InventoryTreeNode, TreeNode> mNodes = new Dictionary<InventoryTreeNode, TreeNode>();
		private readonly XhmUpdatesHandler mUpdatesHandler;

		public NavTree() {
			CheckBoxes = false;
			LabelEdit = true;
			mUpdatesHandler = OnInventoryUpdates;
		}

		public bool NeedRedrawOptimizations {
			get { return EnableRedrawOptimizations; }
			set { EnableRedrawOptimizations = value; }
		}

		public InventoryTreeNode SelectedInventoryNode {
			get { return InventoryNodeFromNode(SelectedNode); }
		}

		public static InventoryTreeNode InventoryNodeFromNode(TreeNode node) {
			return node != null ? node.Tag as InventoryTreeNode : null;
		}

		public void AddRoot(RootNode root) {
			if (root == null || mNodes.ContainsKey(root)) {
				return;
			}
			Nodes.Add(Build(root));
		}

		public void RemoveRoot(RootNode root) {
			TreeNode treeNode;
			if (root != null && mNodes.TryGetValue(root, out treeNode)) {
				Forget(treeNode);
				// A tree already disposed with its window only stops listening.
				if (!IsDisposed) {
					RemoveNode(treeNode);
				}
			}
		}

		/// <summary>
		/// Only virtual machines can be renamed in place.
		/// </summary>
		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e) {
			if (!(InventoryNodeFromNode(e.Node) is VirtualMachineNode)) {
				e.CancelEdit = true;
			}
			base.OnBeforeLabelEdit(e);
		}

		private TreeNode Build(InventoryTreeNode node) {
			TreeNode treeNode = new TreeNode();
			treeNode.Tag = node;
			mNodes[node] = treeNode;
			Show(treeNode);
			foreach (PropertyPath path in WatchedPaths(node)) {
				node.SubscribePropertyListener(path, mUpdatesHandler);
			}
			foreach (InventoryTreeNode child in node.ChildNodes) {
				treeNode.Nodes.Add(Build(child));
			}
			return treeNode;
		}

		/// <summary>
		/// Stops listening to the nodes of a subtree that leaves the tree.
		/// </summary>
		private void Forget(TreeNode treeNode) {
			foreach (TreeNode child in treeNode.Nodes) {
				Forget(child);
			}
			InventoryTreeNode node = InventoryNodeFromNode(treeNode);
			if (node != null) {
				foreach (PropertyPath path in WatchedPaths(node)) {
					node.UnsubscribePropertyListener(path, mUpdatesHandler);
				}
				mNodes.Remove(node);
			}
		}

		/// <summary>
		/// Takes a subtree out of the tree. When it holds the selection, its parent is selected (none for
		/// a root), so that what follows the selection leaves the removed node too; Mono would keep the
		/// selection on a removed node without telling.
		/// </summary>
		private void RemoveNode(TreeNode treeNode) {
			for (TreeNode selected = SelectedNode; selected != null; selected = selected.Parent) {
				if (selected == treeNode) {
					SelectedNode = treeNode.Parent;
					break;
				}
			}
			treeNode.Remove();
		}

		/// <summary>
		/// The child list of roots and hosts, and what the node's text and image are made of.
		/// </summary>
		private static PropertyPath[] WatchedPaths(InventoryTreeNode node) {
			if (node is RootNode) {
				return new PropertyPath[] { (PropertyPath)XhmMeta.ServiceInstance.PropertyPath.Content.Hosts };
			}
			if (node is HostSystemNode) {
				return new PropertyPath[] {
					(PropertyPath)XhmMeta.HostSystem.PropertyPath.Vm,
					(PropertyPath)XhmMeta.HostSystem.PropertyPath.Name,
					(PropertyPath)XhmMeta.HostSystem.PropertyPath.Runtime.ConnectionState
				};
			}
			if (node is VirtualMachineNode) {
				return new PropertyPath[] {
					(PropertyPath)XhmMeta.VirtualMachine.PropertyPath.Config.Name,
					(PropertyPath)XhmMeta.VirtualMachine.PropertyPath.Runtime.PowerState
				};
			}
			return new PropertyPath[0];
		}

		private static void Show(TreeNode treeNode) {
			InventoryTreeNode node = InventoryNodeFromNode(treeNode);
			int image = TreeImages.Blank;
			if (node is RootNode) {
				image = TreeImages.Root;
			}
			else if (node is HostSystemNode) {
				image = ((HostSystemNode)node).ConnectionState == Vmomi.HostSystem.ConnectionState.connected
					? TreeImages.HostConnected : TreeImages.HostDisconnected;
			}
			else if (node is VirtualMachineNode) {
				switch (((VirtualMachineNode)node).PowerState) {
					case Vmomi.VirtualMachine.PowerState.poweredOn:
						image = TreeImages.VirtualMachineOn;
						break;
					case Vmomi.VirtualMachine.PowerState.suspended:
						image = TreeImages.VirtualMachineSuspended;
						break;
					default:
						image = TreeImages.VirtualMachineOff;
						break;
				}
			}
			if (treeNode.Text != node.Name) {
				treeNode.Text = node.Name;
			}
			treeNode.ImageIndex = image;
			treeNode.SelectedImageIndex = image;
		}

		private void OnInventoryUpdates(XhmObjectUpdateArray updates) {
			if (InvokeRequired) {
				BeginInvoke((MethodInvoker)delegate { OnInventoryUpdates(updates); });
				return;
			}
			foreach (XhmObjectUpdate update in updates) {
				InventoryTreeNode node = update.Node;
				if (node == null) {
					continue;
				}
				TreeNode treeNode;
				switch (update.Kind_) {
					case ObjectUpdate.Kind.enter:
						TreeNode parent;
						if (!mNodes.ContainsKey(node) && node.ParentNode != null && mNodes.TryGetValue(node.ParentNode, out parent)) {
							parent.Nodes.Add(Build(node));
						}
						break;
					case ObjectUpdate.Kind.leave:
						if (mNodes.TryGetValue(node, out treeNode) && !(node is RootNode)) {
							Forget(treeNode);
							RemoveNode(treeNode);
						}
						break;
					default:
						if (mNodes.TryGetValue(node, out treeNode)) {
							Show(treeNode);
						}
						break;
				}
			}
		}
	}
}
