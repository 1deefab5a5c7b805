/*
 * A NumericUpDown that commits typed text on every change and refuses letters, punctuation,
 * symbols and whitespace, so digits and control keys such as Backspace still get through.
 */
using System;
using System.Windows.Forms;

namespace pellaZa.VMConfig
{
   public class NumericUpDownEx : NumericUpDown
   {
      public NumericUpDownEx():base()
      {}

      protected override void OnTextBoxTextChanged(object source, EventArgs e)
      {
         base.OnTextBoxTextChanged(source, e);
         // Empty text is skipped so clearing the field does not trigger validation.
         if (Text != null && Text.Length > 0)
            ValidateEditText();
      }

      protected override void OnKeyPress(KeyPressEventArgs e)
      {
         base.OnKeyPress(e);
         if(char.IsLetter(e.KeyChar) || char.IsPunctuation(e.KeyChar) || char.IsSymbol(e.KeyChar) || char.IsWhiteSpace(e.KeyChar))
            e.Handled = true;
      }
   }
}
