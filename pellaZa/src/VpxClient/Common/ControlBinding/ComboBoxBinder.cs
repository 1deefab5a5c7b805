/*
 * Keeps a combo box and an ISingleSelection in step. Bind fills the combo from the selection's
 * items and hooks events on both sides, and Unbind unhooks them and drops both references.
 * Selection changes are copied across by index, and a change to the item collection refills the
 * combo.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VpxClient.Common.ControlBinding
{
   /// <summary>
   /// Two-way binding of a combo box to a single selection: the combo lists the selection's items,
   /// and a choice on either side is copied to the other. The combo's Validating is passed on.
   /// </summary>
   internal class ComboBoxBinder : IComboBoxBinder, IControlBinder
   {
      private ComboBox mCombo;
      private ISingleSelection mData;
      private bool mBinded = false;

      public bool Binded { get { return mBinded; } }

      public event CancelEventHandler Validating;

      public void Bind(ComboBox combo, ISingleSelection data)
      {
         mCombo = combo;
         mData = data;
         FillCombo();
         mCombo.SelectedIndexChanged += new EventHandler(OnComboSelectedIndexChanged);
         mCombo.Validating += new CancelEventHandler(OnComboValidating);
         mData.SelectionChanged += new EventHandler(OnDataSelectionChanged);
         mData.CollectionChanged += new EventHandler(OnDataCollectionChanged);
         mBinded = true;
      }

      public void Unbind()
      {
         if (!mBinded)
            return;
         mCombo.SelectedIndexChanged -= new EventHandler(OnComboSelectedIndexChanged);
         mCombo.Validating -= new CancelEventHandler(OnComboValidating);
         mData.SelectionChanged -= new EventHandler(OnDataSelectionChanged);
         mData.CollectionChanged -= new EventHandler(OnDataCollectionChanged);
         mCombo = null;
         mData = null;
         mBinded = false;
      }

      private void FillCombo()
      {
         mCombo.BeginUpdate();
         mCombo.Items.Clear();
         foreach (object item in mData)
            mCombo.Items.Add(item);
         mCombo.EndUpdate();
         // An index of -1 leaves the combo with nothing chosen when the data has no valid
         // selection.
         mCombo.SelectedIndex = mData.HasValidSelection() ? mData.SelectedIndex : -1;
      }

      private void OnComboSelectedIndexChanged(object sender, EventArgs e)
      {
         // The inequality check stops the echo between the two sides. For example, when the user
         // picks index 2, the data is set to 2. The data's SelectionChanged then finds the combo
         // already at 2 and changes nothing.
         if (mData != null && mData.SelectedIndex != mCombo.SelectedIndex)
            mData.SelectedIndex = mCombo.SelectedIndex;
      }

      private void OnDataSelectionChanged(object sender, EventArgs e)
      {
         if (mCombo != null && mCombo.SelectedIndex != mData.SelectedIndex)
            mCombo.SelectedIndex = mData.SelectedIndex;
      }

      private void OnDataCollectionChanged(object sender, EventArgs e)
      {
         // mCombo is null after Unbind, so a collection event that arrives later does nothing.
         if (mCombo != null)
            FillCombo();
      }

      private void OnComboValidating(object sender, CancelEventArgs e)
      {
         // The event is raised with the binder as sender, not the combo. The same args object is
         // passed on, so a handler that sets Cancel still cancels the combo's validation.
         if (Validating != null)
            Validating(this, e);
      }
   }
}
