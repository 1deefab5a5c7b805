// Stand-in for the host client's UI helpers (VpxClientCommon.Util): message dialogs, text
// measuring, entity-name helpers and the pop-up form. Dialogs show a plain MessageBox.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VpxClientCommon.Util
{
   public static class Dialogs
   {
      private static IWin32Window Owner
      {
         get { return Form.ActiveForm; }
      }

      public static void ShowError(string message)
      {
         ShowError(message, "Error");
      }

      public static void ShowError(string message, string caption)
      {
         MessageBox.Show(Owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      public static void ShowInfo(string message, string caption)
      {
         MessageBox.Show(Owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }

      public static DialogResult ShowWarning(string message, string caption)
      {
         return ShowWarning(message, caption, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
      }

      public static DialogResult ShowWarning(string message, string caption, MessageBoxButtons buttons,
         MessageBoxDefaultButton defaultButton)
      {
         return ShowWarning(Owner, message, caption, buttons, defaultButton);
      }

      public static DialogResult ShowWarning(IWin32Window owner, string message, string caption,
         MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
      {
         return MessageBox.Show(owner, message, caption, buttons, MessageBoxIcon.Warning, defaultButton);
      }

      public static DialogResult ShowYesNoQs(string message, string caption)
      {
         return MessageBox.Show(Owner, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      }

      public static void ShowException(Exception e)
      {
         ShowException(Owner, e, null);
      }

      public static void ShowException(Exception e, string caption)
      {
         MessageBox.Show(Owner, e.Message, caption ?? "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      public static void ShowException(IWin32Window owner, Exception e)
      {
         ShowException(owner, e, null);
      }

      /// <summary>Shows the exception's message, after message when one is given.</summary>
      public static void ShowException(IWin32Window owner, Exception e, string message)
      {
         string text = string.IsNullOrEmpty(message) ? e.Message : message + Environment.NewLine + e.Message;
         MessageBox.Show(owner, text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
   }

   public static class DialogBox
   {
      public static DialogResult ShowDialog(MessageBoxIcon icon, MessageBoxButtons buttons,
         MessageBoxDefaultButton defaultButton, string message, string caption)
      {
         return MessageBox.Show(Form.ActiveForm, message, caption, buttons, icon, defaultButton);
      }

      /// <summary>A dialog the host lets the user turn off under hintKey; here it is always shown.</summary>
      public static DialogResult ShowHintDialog(MessageBoxIcon icon, MessageBoxButtons buttons,
         MessageBoxDefaultButton defaultButton, string message, string caption, string hintKey,
         DialogResult hintResult)
      {
         return ShowDialog(icon, buttons, defaultButton, message, caption);
      }
   }

   public static class Helper
   {
      /// <summary>Undoes the escapes the server puts in entity names (%2f, %5c, %25).</summary>
      public static string UnescapeSpecialCharacters(string name)
      {
         if (name == null)
         {
            return null;
         }
         return name.Replace("%2f", "/").Replace("%2F", "/").Replace("%5c", "\\").Replace("%5C", "\\")
            .Replace("%25", "%");
      }

      /// <summary>
      /// True when location holds no entity of type named name (other than self); otherwise
      /// conflict is set to the name found.
      /// </summary>
      public static bool ValidateEntityNameUniqueness(string name, Type type, Vmomi.ManagedEntity self,
         Vmomi.Folder location, ref string conflict)
      {
         if (location == null)
         {
            return true;
         }
         foreach (Vmomi.ManagedEntity child in location.GetChildEntity())
         {
            if (type.IsInstanceOfType(child) && !Equals(child, self)
               && string.Equals(UnescapeSpecialCharacters(child.GetName()), name, StringComparison.OrdinalIgnoreCase))
            {
               conflict = child.GetName();
               return false;
            }
         }
         return true;
      }

      public static SizeF GetTextExtent(Control control, string text, bool antiAliasedText)
      {
         using (Graphics g = control.CreateGraphics())
         {
            return g.MeasureString(text, control.Font);
         }
      }

      /// <summary>The size of text wrapped at width.</summary>
      public static SizeF GetTextExtent(Control control, string text, bool antiAliasedText, int width)
      {
         using (Graphics g = control.CreateGraphics())
         {
            return g.MeasureString(text, control.Font, width);
         }
      }
   }

   public static class FormDefaults
   {
      public static void OnFormDisposed(object sender, EventArgs e)
      {
      }
   }

   /// <summary>A borderless window with a header that opens under a control and closes when left.</summary>
   public class FormPopup : Form
   {
      private readonly Label mHeader = new Label();

      public FormPopup()
      {
         FormBorderStyle = FormBorderStyle.FixedToolWindow;
         ShowInTaskbar = false;
         StartPosition = FormStartPosition.Manual;
         mHeader.Dock = DockStyle.Top;
         mHeader.Font = new Font(Font, FontStyle.Bold);
         Controls.Add(mHeader);
      }

      public FormPopup(Control invokedFrom) : this()
      {
      }

      public string HeaderText
      {
         get { return mHeader.Text; }
         set { mHeader.Text = value; }
      }

      public void Show(Control anchor)
      {
         Point below = anchor.PointToScreen(new Point(0, anchor.Height));
         Location = below;
         base.Show(anchor.FindForm());
      }

      protected override void OnDeactivate(EventArgs e)
      {
         base.OnDeactivate(e);
         Close();
      }
   }
}

namespace VpxClientCommon.Localization
{
   public static class I18N
   {
      /// <summary>True when the text has only ASCII characters.</summary>
      public static bool IsEnglishText(string text)
      {
         foreach (char c in text ?? "")
         {
            if (c > 127)
            {
               return false;
            }
         }
         return true;
      }
   }
}
