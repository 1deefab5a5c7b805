// Stand-in for the host client's toolbar base (VpxClientCommon.Toolbars.ToolbarBase): a row of
// buttons by id; a click goes to OnButtonClicked.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.CustomControls;
using EvteTo.Vim.Ui.Framework;
using ButtonState = EvteTo.CustomControls.ButtonState;

namespace VpxClientCommon.Toolbars
{
   public class ToolbarBase : UserControl, VimToolBar
   {
      private readonly FlowLayoutPanel mRow = new FlowLayoutPanel();
      private readonly ToolTip mToolTip = new ToolTip();
      private readonly Dictionary<string, ButtonEx> mButtons = new Dictionary<string, ButtonEx>();

      public ToolbarBase()
      {
         Dock = DockStyle.Fill;
         mRow.Dock = DockStyle.Fill;
         mRow.WrapContents = false;
         Controls.Add(mRow);
      }

      public ButtonEx AddButton(string id, string text, string toolTip, Image image)
      {
         ButtonEx button = new ButtonEx();
         button.ID = id;
         button.Text = text;
         button.Image = image;
         button.TextImageRelation = TextImageRelation.ImageBeforeText;
         button.AutoSize = true;
         button.FlatStyle = FlatStyle.Flat;
         button.FlatAppearance.BorderSize = 0;
         mToolTip.SetToolTip(button, toolTip);
         button.Click += delegate { OnButtonClicked(button); };
         mButtons[id] = button;
         mRow.Controls.Add(button);
         return button;
      }

      public void AddSeparator()
      {
         mRow.Controls.Add(new Label { Width = 2, Height = 24, BorderStyle = BorderStyle.Fixed3D });
      }

      public ButtonEx GetButton(string id)
      {
         ButtonEx button;
         return mButtons.TryGetValue(id, out button) ? button : null;
      }

      public void ChangeButtonState(string id, ButtonState state)
      {
         ButtonEx button = GetButton(id);
         if (button != null)
         {
            button.State = state;
         }
      }

      public virtual void OnButtonClicked(ButtonEx button)
      {
      }

      public virtual void ViewActivated()
      {
      }
   }
}
