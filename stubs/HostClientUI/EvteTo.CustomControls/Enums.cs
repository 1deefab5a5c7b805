// Stand-in for the host client's custom-control library (EvteTo.CustomControls): the enums and
// event types its controls use. Written from the plug-in's callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvteTo.CustomControls
{
   public enum ViewID
   {
      Unknown, DEFAULT, Home, Inventory, PropView, CONSOLE, GettingStartedView, VmListView,
      HostListView, TasksEventsView, AclView, SummaryView, ConfigView, Max
   }

   public enum ViewType { Default, Toolbar, NavView, Details, Sliding }

   public enum ButtonState { Enabled, Disabled, Selected }

   public enum ButtonTextOptions { Default, TextBeside, Image }

   public enum ButtonStyle { Normal, Normal_ImageOnly }

   public enum ColumnStyle { Text, ImageText, Integer, Meter, Fixed, Resizeable }

   public enum CheckBoxState { NoCheckBox, Unchecked, Checked }

   public enum TextBoxType { None, Default }

   public enum HeaderDrawStyle { Default, Auto, VISA }

   public enum LinkBehavior { SystemDefault, HoverUnderline }

   [Flags]
   public enum ItemStyle { Normal = 0, Expanded = 1 }

   public class ItemSelectionChangedEventArgs : EventArgs
   {
      public ItemSelectionChangedEventArgs(ListViewItem item, bool isSelected)
      {
         Item = item;
         IsSelected = isSelected;
      }

      public ListViewItem Item { get; private set; }

      public bool IsSelected { get; private set; }
   }

   public delegate void ItemSelectionChangedExEventHandler(ItemSelectionChangedEventArgs e);

   public class ContextMenuEventArgs : EventArgs
   {
      public ContextMenuEventArgs(ListViewItem item, Point location)
      {
         Item = item;
         Location = location;
      }

      /// <summary>The row under the mouse, or null over empty space.</summary>
      public ListViewItem Item { get; private set; }

      public Point Location { get; private set; }
   }

   public delegate void ContextMenuEventHandler(object sender, ContextMenuEventArgs e);

   public class ListViewEventArgs : EventArgs
   {
      public ListViewEventArgs(ListViewItem item)
      {
         Item = item;
      }

      public ListViewItem Item { get; private set; }
   }

   public delegate void ListViewEventHandler(object sender, ListViewEventArgs e);

   public class ListViewCancelEventArgs : System.ComponentModel.CancelEventArgs
   {
      public ListViewCancelEventArgs(ListViewItem item)
      {
         Item = item;
      }

      public ListViewItem Item { get; private set; }
   }

   public delegate void ListViewCancelEventHandler(object sender, ListViewCancelEventArgs e);
}
