/*
 * Keeps an int choice and a per-state enabled flag for bound controls. SetChoice stores a
 * different choice, marks Modified and raises ChoiceChanged. AddState and SetEnabled both record a
 * flag and raise EnabledChanged only when the state's effective flag flips. A state never recorded
 * reads as enabled, so first disabling state 3 raises the event, while first enabling it does not.
 */
using System;
using System.Collections.Generic;

namespace VpxClient.Common.ControlBinding
{
   /// <summary>
   /// A choice among int states. A state counts as enabled unless AddState or SetEnabled turned it
   /// off.
   /// </summary>
   public class IEnumImpl : IEnum
   {
      private int mChoice;
      private readonly Dictionary<int, bool> mEnabled = new Dictionary<int, bool>();

      public IEnumImpl(int choice)
      {
         mChoice = choice;
      }

      public bool Modified { get; set; }

      public event EventHandler ChoiceChanged;
      public event EventHandler EnabledChanged;

      public int GetChoice()
      {
         return mChoice;
      }

      public void SetChoice(int choice)
      {
         if (choice == mChoice)
            return;
         mChoice = choice;
         Modified = true;
         if (ChoiceChanged != null)
            ChoiceChanged(this, EventArgs.Empty);
      }

      public void AddState(int state, bool enabled)
      {
         SetEnabled(state, enabled);
      }

      public void SetEnabled(int state, bool enabled)
      {
         bool was = IsEnabled(state);
         mEnabled[state] = enabled;
         if (was != enabled && EnabledChanged != null)
            EnabledChanged(this, EventArgs.Empty);
      }

      public bool IsEnabled(int state)
      {
         bool enabled;
         return !mEnabled.TryGetValue(state, out enabled) || enabled;
      }
   }
}
