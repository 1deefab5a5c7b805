/*
 * Keeps a group of radio buttons and an IEnum in step both ways. Bind first pushes the current
 * choice and enabled flags to the buttons, and only then attaches handlers, so those initial check
 * changes do not call back into the choice. Unbind detaches the same handlers and nulls both
 * fields, and from then on each handler does nothing.
 */
using System;
using System.Windows.Forms;

namespace VpxClient.Common.ControlBinding
{
   /// <summary>
   /// Binds a group of radio buttons to a choice: each button's Tag holds the choice it stands for.
   /// Checking a button sets the choice; the choice and its enabled states set the buttons.
   /// </summary>
   internal class RadioGroupBinder : IRadioGroupBinder, IControlBinder
   {
      private IEnum mChoice;
      private RadioButton[] mGroup;

      public void Bind(IEnum ichoice, params RadioButton[] group)
      {
         mChoice = ichoice;
         mGroup = group;
         OnChoiceChanged(this, EventArgs.Empty);
         OnEnabledChanged(this, EventArgs.Empty);
         foreach (RadioButton radio in mGroup)
            radio.CheckedChanged += new EventHandler(OnCheckedChanged);
         mChoice.ChoiceChanged += new EventHandler(OnChoiceChanged);
         mChoice.EnabledChanged += new EventHandler(OnEnabledChanged);
      }

      public void Unbind()
      {
         if (mChoice == null)
            return;
         foreach (RadioButton radio in mGroup)
            radio.CheckedChanged -= new EventHandler(OnCheckedChanged);
         mChoice.ChoiceChanged -= new EventHandler(OnChoiceChanged);
         mChoice.EnabledChanged -= new EventHandler(OnEnabledChanged);
         mChoice = null;
         mGroup = null;
      }

      private static int ValueOf(RadioButton radio)
      {
         // A null Tag converts to 0.
         return Convert.ToInt32(radio.Tag);
      }

      private void OnCheckedChanged(object sender, EventArgs e)
      {
         RadioButton radio = (RadioButton)sender;
         // Comparing first avoids a loop: SetChoice raises ChoiceChanged, which rechecks the
         // buttons and fires CheckedChanged again. A button being unchecked is ignored, since the
         // one being checked reports the choice.
         if (mChoice != null && radio.Checked && mChoice.GetChoice() != ValueOf(radio))
            mChoice.SetChoice(ValueOf(radio));
      }

      private void OnChoiceChanged(object sender, EventArgs e)
      {
         if (mChoice == null)
            return;
         foreach (RadioButton radio in mGroup)
            radio.Checked = ValueOf(radio) == mChoice.GetChoice();
      }

      private void OnEnabledChanged(object sender, EventArgs e)
      {
         if (mChoice == null)
            return;
         foreach (RadioButton radio in mGroup)
            radio.Enabled = mChoice.IsEnabled(ValueOf(radio));
      }
   }
}
