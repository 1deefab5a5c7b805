// Stand-in for the host client's data list (VpxClientCommon.ListViewData): a list view that gets
// a context like a view, fills itself for the context's managed object (AddItems), keeps one row
// per tag, and hands right-clicks, link clicks and Delete to its subclass.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.CustomControls;
using EvteTo.Vim.Ui.Framework;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace VpxClientCommon
{
   public class ListViewData : ListViewEx
   {
      protected VimContext mVimContext;
      protected ManagedObject mManagedObject;
      /// <summary>The rows by tag.</summary>
      protected Hashtable m_dictionary = new Hashtable();
      private Logger mLog;

      public Logger Log
      {
         get { return mLog ?? (mLog = new Logger(GetType().Name)); }
      }

      public ManagedObject ManagedObject
      {
         get { return mManagedObject; }
      }

      /// <summary>A new managed object in the context refills the list.</summary>
      public VimContext VimContext
      {
         get { return mVimContext; }
         set
         {
            mVimContext = value;
            ManagedObject mo = null;
            if (value != null && value.Data != null)
            {
               foreach (object property in value.Data.Properties)
               {
                  if (property is ManagedObject)
                  {
                     mo = (ManagedObject)property;
                     break;
                  }
               }
            }
            if (Equals(mo, mManagedObject))
            {
               return;
            }
            mManagedObject = mo;
            if (mo == null)
            {
               RemoveItems(true);
            }
            else
            {
               AddItems();
            }
         }
      }

      public virtual void AddItems()
      {
      }

      public void DoRefresh()
      {
         AddItems();
      }

      /// <summary>Adds a row for tag, filled by AddSubItems from obj.</summary>
      public virtual ListViewItem AddItem(object tag, object obj)
      {
         ListViewItem item = new ListViewItem();
         item.Tag = CreateItemInfo(tag);
         if (!AddSubItems(item, obj))
         {
            return null;
         }
         Items.Add(item);
         m_dictionary[tag] = item;
         return item;
      }

      public virtual bool AddSubItems(ListViewItem item, object obj)
      {
         return false;
      }

      public override void RemoveItems(bool updateCache)
      {
         base.RemoveItems(updateCache);
         m_dictionary.Clear();
      }

      /// <summary>The objects of the selected rows.</summary>
      public ArrayList GetSelection()
      {
         ArrayList selection = new ArrayList();
         foreach (ListViewItem item in SelectedItems)
         {
            selection.Add(GetItemTag(item));
         }
         return selection;
      }

      public virtual void SaveHeaderProp()
      {
      }

      public virtual void GetHeaderProp()
      {
      }

      public virtual void DoContextMenu(ListViewItem item, Point pt)
      {
      }

      public virtual void DoDefaultContextMenu(Point pt)
      {
      }

      public virtual bool DoDelete()
      {
         return false;
      }

      protected virtual void OnLinkLabelClicked(LinkObject linkObject)
      {
      }

      public void SetHitTestSizing(Win32.HitTestSizing hitTest)
      {
      }

      protected override void OnMouseUp(MouseEventArgs e)
      {
         base.OnMouseUp(e);
         if (e.Button != MouseButtons.Right)
         {
            return;
         }
         ListViewItem item = GetItemAt(e.X, e.Y);
         if (item == null)
         {
            DoDefaultContextMenu(e.Location);
         }
         else
         {
            DoContextMenu(item, e.Location);
         }
      }

      protected override void OnMouseClick(MouseEventArgs e)
      {
         base.OnMouseClick(e);
         ListViewHitTestInfo hit = HitTest(e.Location);
         TextObject cell = hit.SubItem != null ? hit.SubItem.Tag as TextObject : null;
         if (cell != null && cell.LinkData != null)
         {
            OnLinkLabelClicked(new LinkObject(cell.LinkLabelText, cell.LinkData));
         }
      }

      protected override void OnKeyDown(KeyEventArgs e)
      {
         base.OnKeyDown(e);
         if (e.KeyCode == Keys.Delete && EnableDelete)
         {
            DoDelete();
         }
      }

      #region Designer properties

      public object Content { get; set; }
      public object Owner { get; set; }
      public string Path { get; set; }
      public Control FilterControl { get; set; }

      #endregion
   }
}
