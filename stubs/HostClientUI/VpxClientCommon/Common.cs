// Stand-in for small parts of the host client's common UI library (VpxClientCommon): debug
// assertions, the wait cursor, cancelable background processes, window-message constants and the
// settings enums of the navigation view, a message banner, the task monitor and the fault text.
using System;
using System.Drawing;
using System.Windows.Forms;
using VirtualInfrastructure.Utils;

namespace VpxClientCommon
{
   public static class VpxDebug
   {
      public static readonly Logger Log = new Logger("VpxDebug");

      public static void Assert(bool condition)
      {
         Assert(condition, "", "");
      }

      public static void Assert(bool condition, string message)
      {
         Assert(condition, message, "");
      }

      /// <summary>A failed assertion is traced, not thrown.</summary>
      public static void Assert(bool condition, string message, string detail)
      {
         if (!condition)
         {
            Log.Trace("Assertion failed: " + message + " " + detail);
         }
      }
   }

   /// <summary>Shows the wait cursor until disposed.</summary>
   public sealed class HourglassCursor : IDisposable
   {
      private readonly Cursor mPrevious;

      private HourglassCursor()
      {
         mPrevious = Cursor.Current;
         Cursor.Current = Cursors.WaitCursor;
      }

      public static HourglassCursor Scope()
      {
         return new HourglassCursor();
      }

      public void Dispose()
      {
         Cursor.Current = mPrevious;
      }
   }

   /// <summary>
   /// A background process that a newer one can supersede: Run cancels the previous process and
   /// starts the new one; the process's callbacks ask HandleCancel whether to stop.
   /// </summary>
   public abstract class CancelableProcess
   {
      private volatile bool mCanceled;
      private bool mCleanedUp;

      /// <summary>Called when the process has completed.</summary>
      public MethodInvoker Completed { get; set; }

      public static void Run(CancelableProcess previous, CancelableProcess next)
      {
         if (previous != null)
         {
            previous.mCanceled = true;
         }
         next.DoRun();
      }

      protected abstract void DoRun();

      protected virtual void DoCleanup()
      {
      }

      /// <summary>True (after cleaning up) when the process was canceled.</summary>
      protected bool HandleCancel()
      {
         if (!mCanceled)
         {
            return false;
         }
         Cleanup();
         return true;
      }

      protected void OnCompletion()
      {
         Cleanup();
         if (!mCanceled && Completed != null)
         {
            Completed();
         }
      }

      private void Cleanup()
      {
         lock (this)
         {
            if (mCleanedUp)
            {
               return;
            }
            mCleanedUp = true;
         }
         DoCleanup();
      }
   }

   public static class Win32
   {
      public const int WM_KEYDOWN = 0x0100;

      public enum HitTestSizing { None }
   }

   /// <summary>How a navigation view behaves.</summary>
   [Flags]
   public enum Options { None = 0 }

   /// <summary>What a navigation view's tree shows.</summary>
   public enum TreeStyles { FullTree, FoldersOnly, TreeFilter }

   /// <summary>The kinds of object a filtered navigation tree shows (TreeStyles.TreeFilter).</summary>
   [Flags]
   public enum TreeFilters
   {
      Undefined = 0, Dc = 1, Cluster = 2, Host = 4, FoldersOnly = 8,
      HostAndUp = Dc | Cluster | Host | FoldersOnly
   }
}

namespace VpxClientCommon
{
   /// <summary>A strip at the top of a view showing a message, with a warning icon when asked.</summary>
   public class Banner : Panel
   {
      private readonly Label mText = new Label();
      private readonly PictureBox mIcon = new PictureBox();

      public Banner(bool border)
      {
         BorderStyle = border ? BorderStyle.FixedSingle : BorderStyle.None;
         BackColor = SystemColors.Info;
         mIcon.Dock = DockStyle.Left;
         mIcon.Width = 20;
         mIcon.SizeMode = PictureBoxSizeMode.CenterImage;
         mText.Dock = DockStyle.Fill;
         mText.TextAlign = ContentAlignment.MiddleLeft;
         Controls.Add(mText);
         Controls.Add(mIcon);
      }

      public void SetMsg(string message, bool warning, bool showIcon)
      {
         mText.Text = message;
         mIcon.Image = showIcon ? (warning ? SystemIcons.Warning : SystemIcons.Information).ToBitmap() : null;
      }
   }

   /// <summary>Waits, with the wait cursor, until a server task has ended.</summary>
   public static class TaskMonitor
   {
      public enum Options { none, handleErrors }

      /// <summary>With handleErrors, a failed task's error is shown to the user.</summary>
      public static void Watch(Vmomi.Task task, Options options)
      {
         Vmomi.TaskInfo info;
         using (HourglassCursor.Scope())
         {
            while (true)
            {
               info = task.GetInfo();
               if (info.State_ != Vmomi.TaskInfo.State.queued && info.State_ != Vmomi.TaskInfo.State.running)
               {
                  break;
               }
               Application.DoEvents();
               System.Threading.Thread.Sleep(100);
            }
         }
         if (options == Options.handleErrors && info.State_ == Vmomi.TaskInfo.State.error && info.Error != null)
         {
            Util.Dialogs.ShowException(info.Error);
         }
      }
   }
}

namespace VpxClientCommon
{
   public static class FaultParser
   {
      /// <summary>The fault's message, then the message of each fault it wraps, one per line.</summary>
      public static string BuildMuitilineText(VirtualInfrastructure.MethodFault fault)
      {
         System.Text.StringBuilder text = new System.Text.StringBuilder();
         for (Exception e = fault; e != null; e = e.InnerException)
         {
            if (text.Length > 0)
            {
               text.Append(Environment.NewLine);
            }
            text.Append(e.Message);
         }
         return text.ToString();
      }
   }
}
