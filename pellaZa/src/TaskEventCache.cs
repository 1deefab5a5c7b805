using System.Collections.Generic;
using VirtualInfrastructure;
using Vmomi;
using Vmomi.Core;

namespace pellaZa
{
    /// <summary>
    /// The second half of the cache: once a history collector shows its latest page, a property
    /// filter on that page feeds its changes to OnTaskUpdate or OnEventUpdate.
    /// </summary>
    public partial class TaskEventCache
    {
        private void OnCollectorSetPageComplete(ActivationCookieHACK activation, HistoryCollector collector,
                                                MethodInvocation mi)
        {
            if (mi.Error != null)
            {
                VirtualInfrastructure.Utils.Log.Trace(mi.Error, "Error setting the collector page size");
                return;
            }
            if (!activation.IsActive)
            {
                collector.Remove(Common.AsyncCompletion.SilentHandler);
                return;
            }
            if (collector is Vmomi.Event.EventHistoryCollector)
            {
                mEventHistoryCollector = collector;
                mVcService.UpdatesManager.CreateFilter(
                    GetFilterSpec(collector, VmomiSupport.MetaTypes.Vmomi.Event.EventHistoryCollector.PropertyPath.LatestPage),
                    true, OnEventUpdate);
            }
            else
            {
                mTaskHistoryCollector = collector;
                mVcService.UpdatesManager.CreateFilter(
                    GetFilterSpec(collector, VmomiSupport.MetaTypes.Vmomi.TaskHistoryCollector.PropertyPath.LatestPage),
                    true, OnTaskUpdate);
            }
        }
    }

    /// <summary>
    /// One task and event cache per management server, made when a view first asks for it and kept
    /// for the session, so every task and event view of that server shares the same collectors.
    /// </summary>
    internal class TaskEventCacheManager
    {
        public static readonly TaskEventCacheManager Instance = new TaskEventCacheManager();

        private readonly Dictionary<VmomiSupport.VcService, TaskEventCache> mCaches =
            new Dictionary<VmomiSupport.VcService, TaskEventCache>();

        private TaskEventCacheManager()
        {
        }

        public TaskEventCache GetTaskEventCache(VmomiSupport.VcService vcService)
        {
            TaskEventCache cache;
            if (!mCaches.TryGetValue(vcService, out cache))
            {
                cache = new TaskEventCache(vcService);
                mCaches.Add(vcService, cache);
            }
            return cache;
        }
    }
}
