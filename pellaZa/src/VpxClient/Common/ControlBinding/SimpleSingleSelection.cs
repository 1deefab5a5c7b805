using System;
using System.Collections;

namespace VpxClient.Common.ControlBinding
{
   /// <summary>
   /// A list of items of one type with at most one of them selected. SelectedIndex -1 means no
   /// selection; changing the list or the selection raises the matching event.
   /// </summary>
   public class SimpleSingleSelection : ISingleSelection
   {
      private readonly Type mItemType;
      private readonly ArrayList mItems = new ArrayList();
      private int mSelectedIndex = -1;

      public SimpleSingleSelection(Type itemType)
      {
         mItemType = itemType;
      }

      public event EventHandler CollectionChanged;
      public event EventHandler SelectionChanged;

      public void Add(object item)
      {
         if (!mItemType.IsInstanceOfType(item))
            throw new ArgumentException("Item is not a " + mItemType.Name, "item");
         mItems.Add(item);
         if (CollectionChanged != null)
            CollectionChanged(this, EventArgs.Empty);
      }

      public void Clear()
      {
         mItems.Clear();
         if (CollectionChanged != null)
            CollectionChanged(this, EventArgs.Empty);
         SelectedIndex = -1;
      }

      public IEnumerator GetEnumerator()
      {
         return mItems.GetEnumerator();
      }

      public bool HasValidSelection()
      {
         return mSelectedIndex >= 0 && mSelectedIndex < mItems.Count;
      }

      public bool IsEmptySet { get { return mItems.Count == 0; } }

      public int SelectedIndex
      {
         get { return mSelectedIndex; }
         set
         {
            if (value < -1 || value >= mItems.Count)
               throw new ArgumentOutOfRangeException("value");
            if (value == mSelectedIndex)
               return;
            mSelectedIndex = value;
            if (SelectionChanged != null)
               SelectionChanged(this, EventArgs.Empty);
         }
      }

      /// <summary>Null when nothing is selected; setting an item not in the list clears the selection.</summary>
      public object SelectedItem
      {
         get { return HasValidSelection() ? mItems[mSelectedIndex] : null; }
         set { SelectedIndex = value == null ? -1 : mItems.IndexOf(value); }
      }
   }
}
