/*
 * Keeps a WinForms CheckBox and an IBoolean switch in step in both directions: ticking the box
 * sets the switch's state, and changes to the switch's state or enabled flag are pushed back to
 * the box. Bind copies the initial state and hooks the handlers; Unbind unhooks them and drops
 * both references.
 */
using System;
using System.Windows.Forms;

namespace VpxClient.Common.ControlBinding
{
   internal class CheckBoxBinder : ICheckBoxBinder, IControlBinder
   {
      public CheckBoxBinder()
      {
      }

      private CheckBox mCheckBox;
      private IBoolean mBoolSwitch;
      private bool mBinded = false;

      public bool Binded { get { return mBinded; } }

      public void Bind(IBoolean boolSwitch, CheckBox checkBox)
      {
         checkBox.ThreeState = false;
         // The initial state is copied before the handlers are hooked, so this assignment does not
         // write back into the switch.
         checkBox.Checked = boolSwitch.State;
         this.mCheckBox = checkBox;
         this.mBoolSwitch = boolSwitch;
         this.HookEventHandlers();
         this.mBinded = true;
      }
      private void HookEventHandlers()
      {
         this.mCheckBox.CheckedChanged += new EventHandler(OnCheckedChanged);
         this.mBoolSwitch.EnabledChanged += new EventHandler(OnBoolSwitch_EnabledChanged);
         this.mBoolSwitch.StateChanged += new EventHandler(OnBoolSwitch_StateChanged);
      }
      private void UnookEventHandlers()
      {
         // Removal works because delegates for the same method on the same instance compare equal.
         this.mCheckBox.CheckedChanged -= new EventHandler(OnCheckedChanged);
         this.mBoolSwitch.EnabledChanged -= new EventHandler(OnBoolSwitch_EnabledChanged);
         this.mBoolSwitch.StateChanged -= new EventHandler(OnBoolSwitch_StateChanged);
      }
      public void Unbind()
      {
         this.UnookEventHandlers();
         this.mCheckBox = null;
         this.mBoolSwitch = null;
         this.mBinded = false;
      }

      private void OnCheckedChanged(object sender, EventArgs e)
      {
         if (this.mBoolSwitch != null && this.mCheckBox != null)
            if (this.mBoolSwitch.State != this.mCheckBox.Checked)
               this.mBoolSwitch.State = this.mCheckBox.Checked;
      }
      private void OnBoolSwitch_EnabledChanged(object sender, EventArgs e)
      {
         if (this.mBoolSwitch != null && this.mCheckBox != null)
            this.mCheckBox.Enabled = this.mBoolSwitch.Enabled;
      }
      private void OnBoolSwitch_StateChanged(object sender, EventArgs e)
      {
         if (this.mBoolSwitch != null && this.mCheckBox != null)
            this.mCheckBox.Checked = this.mBoolSwitch.State;
      }
   }
}
