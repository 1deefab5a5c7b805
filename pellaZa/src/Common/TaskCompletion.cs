using System;
using System.Windows.Forms;
using VirtualInfrastructure;
using VpxClientCommon.Util;
using torveTia;

namespace pellaZa.Common
{
    /// <summary>
    /// Return handlers for calls that start a server task. The handler reports a failed call at
    /// once; for a started task it follows the task on the management server until it ends, shows
    /// its error, and then (for the refreshing watchers) refreshes the inventory so the change shows.
    /// Handlers run on the UI thread, so the task is followed with a UI timer.
    /// </summary>
    internal static class TaskCompletion
    {
        private const int POLL_INTERVAL = 500;

        public static MethodInvocationReturnHandler GetWatcher()
        {
            return delegate(MethodInvocation mi) { Watch(mi, null); };
        }

        /// <summary>
        /// Refreshes the whole inventory of the call's extension service once the task ends.
        /// </summary>
        public static MethodInvocationReturnHandler GetRefreshingWatcher()
        {
            return delegate(MethodInvocation mi)
            {
                Watch(mi, delegate
                {
                    ServiceDetails service = XHMService.FromEntity(mi.Target);
                    if (service != null && service.Inventory != null)
                    {
                        service.Inventory.ForceRefresh();
                    }
                });
            };
        }

        /// <summary>
        /// Refreshes only the given node (for example the parent of a removed entity) once the task
        /// ends.
        /// </summary>
        public static MethodInvocationReturnHandler GetRefreshingWatcher(InventoryTreeNode node)
        {
            return delegate(MethodInvocation mi)
            {
                Watch(mi, delegate
                {
                    if (node != null)
                    {
                        node.RefreshData();
                    }
                });
            };
        }

        private static void Watch(MethodInvocation mi, MethodInvoker whenDone)
        {
            if (mi.Error != null)
            {
                Dialogs.ShowException(mi.Error);
                return;
            }
            Vmomi.Task task = mi.ReturnValue as Vmomi.Task;
            if (task == null)
            {
                if (whenDone != null)
                {
                    whenDone();
                }
                return;
            }
            // The extension's task is followed on the management server, where tasks are kept.
            ServiceDetails service = XHMService.FromEntity(mi.Target);
            Vmomi.Task watched = service != null && service.VCService != null ? Helper.FindVCTask(service, task) : task;

            Timer timer = new Timer();
            timer.Interval = POLL_INTERVAL;
            timer.Tick += delegate
            {
                Vmomi.TaskInfo info;
                try
                {
                    info = watched.GetInfo();
                }
                catch (Exception e)
                {
                    timer.Dispose();
                    Logger.Log.Trace(e, "Task watch failed");
                    return;
                }
                if (info == null || info.State_ == Vmomi.TaskInfo.State.queued || info.State_ == Vmomi.TaskInfo.State.running)
                {
                    return;
                }
                timer.Dispose();
                if (info.State_ == Vmomi.TaskInfo.State.error && info.Error != null)
                {
                    Dialogs.ShowException(info.Error);
                }
                if (whenDone != null)
                {
                    whenDone();
                }
            };
            timer.Start();
        }
    }
}
