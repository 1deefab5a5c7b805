// Stand-in for the host client's navigation view (VpxClientCommon.NavView): a tree of the
// management server's inventory from a root folder, filled as nodes are expanded, showing the
// kinds of entity its style and filter ask for. Each node's Tag is its managed entity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using EvteTo.CustomControls;
using VirtualInfrastructure;

namespace VpxClientCommon
{
   public class NavView : ViewData
   {
      private readonly TreeView mTree = new TreeView();

      public event EventHandler SelectionChanged;

      public NavView()
      {
         mTree.Dock = DockStyle.Fill;
         mTree.HideSelection = false;
         mTree.BeforeExpand += delegate(object sender, TreeViewCancelEventArgs e) { Fill(e.Node); };
         mTree.AfterSelect += delegate
         {
            if (SelectionChanged != null)
            {
               SelectionChanged(this, EventArgs.Empty);
            }
         };
         Controls.Add(mTree);
      }

      public TreeView NavTree
      {
         get { return mTree; }
      }

      public TreeStyles TreeStyle { get; set; }
      public TreeFilters TreeFilter { get; set; }
      public bool CanShowVMs { get; set; }
      public bool AutoExpandAll { get; set; }
      public Options Behavior { get; set; }
      public bool SelectionOnlyMode { get; set; }
      public bool ShowDomainSelector { get; set; }

      /// <summary>The entity of the selected node; setting it selects the node already shown for it.</summary>
      public ManagedObject SelectedObject
      {
         get { return mTree.SelectedNode != null ? mTree.SelectedNode.Tag as ManagedObject : null; }
         set
         {
            TreeNode node = value == null ? null : Find(mTree.Nodes, value);
            mTree.SelectedNode = node;
         }
      }

      public void InitTree(Vmomi.Folder root)
      {
         mTree.BeginUpdate();
         mTree.Nodes.Clear();
         TreeNode top = MakeNode(root);
         mTree.Nodes.Add(top);
         mTree.EndUpdate();
         top.Expand();
      }

      private static TreeNode Find(TreeNodeCollection nodes, ManagedObject mo)
      {
         foreach (TreeNode node in nodes)
         {
            if (Equals(node.Tag, mo))
            {
               return node;
            }
            TreeNode found = Find(node.Nodes, mo);
            if (found != null)
            {
               return found;
            }
         }
         return null;
      }

      private TreeNode MakeNode(Vmomi.ManagedEntity entity)
      {
         TreeNode node = new TreeNode(Label(entity));
         node.Tag = entity;
         if (!(entity is Vmomi.HostSystem || entity is Vmomi.VirtualMachine))
         {
            node.Nodes.Add(new TreeNode());
         }
         return node;
      }

      private static string Label(Vmomi.ManagedEntity entity)
      {
         return Util.Helper.UnescapeSpecialCharacters(entity.GetName());
      }

      /// <summary>Replaces the placeholder child with the node's real children.</summary>
      private void Fill(TreeNode node)
      {
         if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
         {
            return;
         }
         node.Nodes.Clear();
         foreach (Vmomi.ManagedEntity child in Children((Vmomi.ManagedEntity)node.Tag))
         {
            node.Nodes.Add(MakeNode(child));
         }
      }

      private IEnumerable<Vmomi.ManagedEntity> Children(Vmomi.ManagedEntity entity)
      {
         List<Vmomi.ManagedEntity> result = new List<Vmomi.ManagedEntity>();
         List<object> items = new List<object>();
         if (entity is Vmomi.Folder)
         {
            items.AddRange(Items(((Vmomi.Folder)entity).GetChildEntity()));
         }
         else if (entity is Vmomi.Datacenter)
         {
            List<string> folders = new List<string>();
            if (TreeStyle != TreeStyles.FoldersOnly)
            {
               folders.Add("hostFolder");
            }
            if (TreeStyle == TreeStyles.FoldersOnly || CanShowVMs)
            {
               folders.Add("vmFolder");
            }
            foreach (string folder in folders)
            {
               Vmomi.Folder sub = (Vmomi.Folder)Get(entity, typeof(Vmomi.Datacenter), folder, typeof(Vmomi.Folder));
               if (sub != null)
               {
                  items.AddRange(Items(sub.GetChildEntity()));
               }
            }
         }
         else if (entity is Vmomi.ComputeResource)
         {
            items.AddRange(Items((IEnumerable)Get(entity, typeof(Vmomi.ComputeResource), "host", typeof(ManagedObjectArray))));
         }
         foreach (object item in items)
         {
            Vmomi.ManagedEntity child = item as Vmomi.ManagedEntity;
            if (child != null && Shows(child))
            {
               result.Add(child);
            }
         }
         return result;
      }

      private static IEnumerable<object> Items(IEnumerable items)
      {
         foreach (object item in items ?? new object[0])
         {
            yield return item;
         }
      }

      private static object Get(ManagedObject mo, Type provider, string wireName, Type type)
      {
         return mo.InvokePropertyGet(new PropertyPath(provider, wireName, type));
      }

      /// <summary>Whether the tree's style and filter show this kind of entity.</summary>
      private bool Shows(Vmomi.ManagedEntity entity)
      {
         if (entity is Vmomi.Folder)
         {
            return true;
         }
         switch (TreeStyle)
         {
            case TreeStyles.FoldersOnly:
               return entity is Vmomi.Datacenter;
            case TreeStyles.TreeFilter:
               if (entity is Vmomi.Datacenter)
               {
                  return (TreeFilter & TreeFilters.Dc) != 0;
               }
               if (entity is Vmomi.ClusterComputeResource)
               {
                  return (TreeFilter & TreeFilters.Cluster) != 0;
               }
               return (entity is Vmomi.ComputeResource || entity is Vmomi.HostSystem)
                  && (TreeFilter & TreeFilters.Host) != 0;
            default:
               return !(entity is Vmomi.VirtualMachine) || CanShowVMs;
         }
      }
   }

   public static class NavViewUtils
   {
      public static ManagedObject ToManagedObject(TreeNode node)
      {
         return node != null ? node.Tag as ManagedObject : null;
      }
   }
}
