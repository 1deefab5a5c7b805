using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace pellaZa.AddHostWizard
{
   /// <summary>
   /// Asks the user whether to trust a certificate (or key) that could not be verified, showing
   /// its thumbprint. Run returns true only when the user chooses to connect.
   /// </summary>
   public class SSLInfoForm : Form
   {
      /// <summary>What the dialog shows: the main message, the thumbprint and the texts around it.</summary>
      public class Config
      {
         public readonly string MainMessage;
         public readonly string Thumbprint;
         public string ThumbprintMessage;
         public string ActionMessage;

         public Config(string mainMsg, string thumbprint)
         {
            MainMessage = mainMsg;
            Thumbprint = thumbprint;
         }
      }

      public static bool Run(IWin32Window owner, string message, X509Certificate2 cert)
      {
         Config cfg = new Config(message, cert.Thumbprint);
         cfg.ThumbprintMessage = cert.Subject + Environment.NewLine + PluginResource.SSLInfoForm_ThumbprintLabel;
         cfg.ActionMessage = PluginResource.AddHostWizard_NWzConnectionSettings_BadCert_bottom;
         return Run(owner, cfg);
      }

      public static bool Run(IWin32Window owner, Config cfg)
      {
         using (SSLInfoForm form = new SSLInfoForm(cfg))
         {
            return form.ShowDialog(owner) == DialogResult.OK;
         }
      }

      private SSLInfoForm(Config cfg)
      {
         Text = PluginResource.AddHostWizard_NWzConnectionSettings_SecurityAlert;
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MaximizeBox = false;
         MinimizeBox = false;
         ShowInTaskbar = false;
         StartPosition = FormStartPosition.CenterParent;
         ClientSize = new Size(420, 210);

         FlowLayoutPanel panel = new FlowLayoutPanel();
         panel.FlowDirection = FlowDirection.TopDown;
         panel.WrapContents = false;
         panel.Dock = DockStyle.Fill;
         panel.Padding = new Padding(10);
         panel.Controls.Add(NewLabel(cfg.MainMessage));
         panel.Controls.Add(NewLabel(cfg.ThumbprintMessage ?? PluginResource.SSLInfoForm_ThumbprintLabel));
         TextBox thumbprint = new TextBox();
         thumbprint.ReadOnly = true;
         thumbprint.Width = 390;
         thumbprint.Text = cfg.Thumbprint;
         panel.Controls.Add(thumbprint);
         panel.Controls.Add(NewLabel(cfg.ActionMessage));

         Button ok = new Button();
         ok.Text = PluginResource.SSLInfoForm_Connect;
         ok.DialogResult = DialogResult.OK;
         Button cancel = new Button();
         cancel.Text = PluginResource.SSLInfoForm_Cancel;
         cancel.DialogResult = DialogResult.Cancel;
         FlowLayoutPanel buttons = new FlowLayoutPanel();
         buttons.FlowDirection = FlowDirection.RightToLeft;
         buttons.Dock = DockStyle.Bottom;
         buttons.Height = 36;
         buttons.Controls.Add(cancel);
         buttons.Controls.Add(ok);

         Controls.Add(panel);
         Controls.Add(buttons);
         AcceptButton = ok;
         // Cancel is the default answer, as for the other certificate prompts.
         CancelButton = cancel;
         ActiveControl = cancel;
      }

      private static Label NewLabel(string text)
      {
         Label label = new Label();
         label.AutoSize = true;
         label.MaximumSize = new Size(390, 0);
         label.Margin = new Padding(0, 3, 0, 6);
         label.Text = text;
         return label;
      }
   }
}
