/*
 * A small always-on-top, semi-transparent window whose exit button asks the owner's callback and
 * closes itself only when it returns true.
 */
using System;
using System.Windows.Forms;

namespace pellaZa.RemoteConsole
{
   public partial class FormFullScreen : Form
   {
      private RemoteConsoleControl.EventCallback mOnExit;

      public FormFullScreen(RemoteConsoleControl.EventCallback onExit)
      {
         mOnExit = onExit;
         InitializeComponent();
      }

      private void OnExitFullScreen(object sender, EventArgs e)
      {
         if (mOnExit())
         {
            Close();
         }
      }
   }
}
