/*
 * Sets a navigation view's default selection by walking down from the first root through
 * single-child nodes until a predicate accepts one or the chain branches or ends.
 */
using System;
using System.Windows.Forms;

using VirtualInfrastructure;
using VpxClientCommon;

namespace pellaZa.Converter.WzInternals {
    internal static class CWzUtils {
        public static void SelectDefault(VpxClientCommon.NavView navView, Predicate<ManagedObject> check) {
            // An empty tree leaves the selection unchanged.
            if (navView.NavTree.Nodes != null && navView.NavTree.Nodes.Count > 0) {
                TreeNode root = navView.NavTree.Nodes[0];
                if (root != null) {
                    navView.SelectedObject = FindDefault(root, check);
                }
            }
        }

        /// <summary>
        /// Example: if the root has only child A, and A has children B and C, it returns A whether
        /// check(A) holds or not.
        /// </summary>
        private static ManagedObject FindDefault(TreeNode node, Predicate<ManagedObject> check) {
            ManagedObject o;
            do {
                node.Expand();
                // A root with no children or several is returned without calling check.
                if (node.Nodes.Count == 1) {
                    node = node.Nodes[0];
                    o = NavViewUtils.ToManagedObject(node);
                    continue;
                } else {
                    return NavViewUtils.ToManagedObject(node);
                }
            } while (!check(o));
            return o;
        }
    }
}
