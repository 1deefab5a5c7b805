/*
 * Collects RDP connection settings (host, optional virtual machine, user, password, screen size,
 * color depth, full screen) and hands control back through two callbacks. The screen-size track
 * bar and color-depth combo box act as indexes into the static tables, and the properties read the
 * chosen entries from them. The first InitConnection overload must run before Connect is clicked,
 * because it stores the connect callback. The parameterless overload reuses that callback and
 * locks host and VM so only credentials can change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VpxClientCommon;

namespace pellaZa.RemoteConsole
{
   public partial class RDPConnectControl : UserControl
   {
      private const int WM_KEYDOWN = 0x0100;

      /// <summary>
      /// Track bar positions map to these sizes; position 2, the starting value, is 1024x768.
      /// </summary>
      private static Size[] RDP_SCREEN_SIZE = new Size[] {
         new Size(640, 480), 
         new Size(800, 600), 
         new Size(1024, 768), 
         new Size(1152, 864), 
         new Size(1280, 720), 
         new Size(1280, 800), 
         new Size(1280, 1024), 
         new Size(1440, 900), 
         new Size(1600, 1200), 
         new Size(1680, 1050), 
         new Size(1920, 1440), 
         new Size(2048, 1536) };

      /// <summary>
      /// Indexed by the color depth combo box's selected item, so its three items must stay in this
      /// order; index 1 gives 16.
      /// </summary>
      private static int[] COLOR_DEPTH = new int[] { 8, 16, 32 };
      private RemoteConsoleControl.EventCallback mOnConnect;
      private RemoteConsoleControl.EventCallback mOnCancel;

      public RDPConnectControl()
      {
         InitializeComponent();
         // Maximum follows the table length so every position has a size: 12 entries give
         // positions 0 to 11.
         trackBarScreenSize.Maximum = RDP_SCREEN_SIZE.Length - 1;
         trackBarScreenSize.Value = 2;
         lblScreenSizeValue.Text = String.Format(PluginResource.OpenConsole_ResolutionName, RDP_SCREEN_SIZE[trackBarScreenSize.Value].Width, RDP_SCREEN_SIZE[trackBarScreenSize.Value].Height);
         this.comboBoxColorDepth.SelectedIndex = 1;
         SetBtnConnectState();
      }

      public void InitConnection(string host, string vm, RemoteConsoleControl.EventCallback onConnect, RemoteConsoleControl.EventCallback onCancel)
      {
         mOnConnect = onConnect;
         // Without a cancel callback, Cancel and the full screen option are disabled and mOnCancel
         // stays unset.
         if (onCancel == null)
         {
            btnCancel.Enabled = false;
            this.checkBoxFullScreen.Enabled = false;
         }
         else
         {
            mOnCancel = onCancel;
         }
         textBoxHost.Text = host;
         if (vm == null)
         {
            // Item 0 is the combo box's built-in entry, which VmName reports as null, meaning the
            // host itself.
            comboBoxVm.SelectedIndex = 0;
         }
         else
         {
            comboBoxVm.Items.Add(vm);
            comboBoxVm.SelectedIndex = comboBoxVm.Items.Count - 1;
         }
         textBoxUser.Focus();
         Visible = true;
      }
      public void InitConnection()
      {
         VpxDebug.Assert(mOnConnect != null);
         // Reconnecting keeps the earlier target, so only the credentials can be edited.
         textBoxHost.Enabled = comboBoxVm.Enabled = false;
         textBoxPassword.Focus();
         Visible = true;
      }

      private void OnConnect_Clicked(object sender, EventArgs e)
      {
         if (textBoxHost.Text == "")
         {
            textBoxHost.Focus();
            return;
         }
         if (textBoxUser.Text == "")
         {
            textBoxUser.Focus();
            return;
         }
         // A true result clears the password; on false the control is shown again for another
         // attempt.
         if (mOnConnect())
         {
            textBoxPassword.Text = "";
         }
         else
         {
            Visible = true;
         }
      }

      private void OnCancel_Clicked(object sender, EventArgs e)
      {
         // A false result keeps the control open and clears both credential fields for new input.
         if (!mOnCancel())
         {
            textBoxPassword.Text = textBoxUser.Text = "";
            textBoxUser.Focus();
         }
      }
      private void OnScreenSizeChanged(object sender, EventArgs e)
      {
         lblScreenSizeValue.Text = String.Format(PluginResource.OpenConsole_ResolutionName, RDP_SCREEN_SIZE[trackBarScreenSize.Value].Width, RDP_SCREEN_SIZE[trackBarScreenSize.Value].Height);
      }

      public String Host
      {
         get
         {
            // The empty-host check in OnConnect_Clicked tests the untrimmed text, so a host of
            // only spaces passes it yet reads back here as empty.
            return textBoxHost.Text.Trim();
         }
         set
         {
            textBoxHost.Text = value;
         }
      }
      public String VmName
      {
         get
         {
            if (comboBoxVm.SelectedIndex == 0)
            {
               return null;
            }
            return comboBoxVm.SelectedItem as string;
         }
         set
         {
            if (value == null)
            {
               comboBoxVm.SelectedIndex = 0;
            }
            else
            {
               int index = comboBoxVm.Items.IndexOf(value);
               // A value found only at index 0, or not found at all, is appended and selected; for
               // example, a new name added to a list of 2 items becomes index 2.
               if (index > 0)
               {
                  comboBoxVm.SelectedIndex = index;
               }
               else
               {
                  comboBoxVm.Items.Add(value);
                  comboBoxVm.SelectedIndex = comboBoxVm.Items.Count - 1;
               }
            }
         }
      }
      public String Username
      {
         get
         {
            return textBoxUser.Text;
         }
      }
      public String Password
      {
         get
         {
            return textBoxPassword.Text;
         }
      }
      public Size ScreenSize
      {
         get
         {
            return RDP_SCREEN_SIZE[trackBarScreenSize.Value];
         }
      }
      public Boolean FullScreen
      {
         get
         {
            return checkBoxFullScreen.Checked;
         }
      }
      public int ColorDepth
      {
         get
         {
            return COLOR_DEPTH[comboBoxColorDepth.SelectedIndex];
         }
      }
      private void SetBtnConnectState()
      {
         if (String.IsNullOrEmpty(Username))
         {
            btnConnect.Enabled = false;
         }
         else
         {
            btnConnect.Enabled = true;
         }
      }

      private void textBoxUser_TextChanged(object sender, EventArgs e)
      {
         SetBtnConnectState();
      }

      /// <summary>
      /// Sees Enter from any child field before normal key handling, which makes Enter the connect
      /// shortcut.
      /// </summary>
      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
         // PerformClick does nothing while Connect is disabled, and then the key still goes to
         // the base handler.
         if (msg.Msg == WM_KEYDOWN && keyData == Keys.Enter)
         {
            btnConnect.PerformClick();
            if (btnConnect.Enabled)
            {
               return true;
            }
         }
         
         return base.ProcessCmdKey(ref msg, keyData);
      }
   }
}
