// Stand-in for the host client's view base control (EvteTo.CustomControls.ViewEx): a user control
// with a view id that a property page can show and hide.
using System;
using System.Windows.Forms;
using EvteTo.Vim.Ui.Framework;

namespace EvteTo.CustomControls
{
   public class ViewEx : UserControl, VimView
   {
      public ViewID ViewID { get; set; }

      public ViewType ViewType { get; set; }

      public virtual void ShowView(bool show)
      {
         Visible = show;
      }

      /// <summary>
      /// A view whose handle is made while its parent has none gets the parent's handle first:
      /// Mono, unlike .NET, never moves a hidden child's early window under its parent later.
      /// </summary>
      protected override void CreateHandle()
      {
         if (Parent != null && !Parent.IsHandleCreated)
         {
            IntPtr unused = Parent.Handle;
         }
         base.CreateHandle();
      }
   }
}
