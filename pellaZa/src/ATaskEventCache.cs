/*
 * Keeps in-memory caches of server tasks and events whose identifiers start with a fixed prefix,
 * filled from property-collector updates handled by OnTaskUpdate and OnEventUpdate. Event updates
 * build a map from event chain ID to change tag, and a task moves from the pending cache to the
 * resolved task cache only once its chain has a tag, which TryResolveTask parses into a tree
 * position. Tasks and events arrive independently, so tasks seen before their events wait as
 * pending and are retried when events enter or new chains appear. Each cache change is raised on
 * TaskUpdateListener or EventUpdateListener as an UpdateArgs holding an Op and the changed items.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using Vmomi;
using Vmomi.Core;
using Event = Vmomi.Event;


namespace pellaZa{
  /// <summary>
  /// Signature shared by both listener events; the argument carries one Op and the affected
  /// objects.
  /// </summary>
  public delegate void TaskEventCacheChangedHandler(UpdateArgs u);

  /// <summary>
  /// Pairs a server task with the tree position that TryResolveTask parses from its event chain's
  /// change tag.
  /// </summary>
  public class TaskInfoEx {

    public TaskInfo info;

    public EntityType entity; // indicate the type of ui node

    public String entityId; // indicate the id of ui node

    public String entityName; // indicate the Name of ui node

    public String parentId; // id of the parent node, null for the root node

    /// <summary>
    /// Chosen by how many newline-separated segments the change tag has: 2 gives RootNode, 4 gives
    /// HostNode, and 5 or more gives VirtualMachineNode.
    /// </summary>
    public enum EntityType { RootNode, HostNode, VirtualMachineNode };


    public TaskInfoEx() { }

  }

 public partial class TaskEventCache {
     private readonly VmomiSupport.VcService mVcService;

     private HistoryCollector mTaskHistoryCollector;
     private HistoryCollector mEventHistoryCollector;

     /// <summary>
     /// Extension tasks whose event chain has no change tag yet; they move to mTaskCache once
     /// TryResolveTask succeeds for them.
     /// </summary>
     private readonly Dictionary<string /* task key */,
                       TaskInfo /* Pending task */>
     mPendingTasksCache;

     private readonly Dictionary<string /* task key */ ,
                       TaskInfoEx>
     mTaskCache;

     private readonly Dictionary<int /* eventID */, Event.Event>
     mEventCache;

     /// <summary>
     /// Maps an event chain ID to the change tag of the first extension event seen for that chain,
     /// because every Add is guarded by ContainsKey; TryResolveTask reads this map to place tasks.
     /// </summary>
     private readonly Dictionary<int /* chainID */, string /* ChgTag */> mChainID2AuxInfo;

     /// <summary>
     /// Set by the first enter update of each collector; whichever of the two loads second resolves
     /// the tasks that were waiting.
     /// </summary>
     private bool mTaskLoaded;
     private bool mEventLoaded;


     /// <summary>
     /// IsActive returns true for every instance; a cookie is captured before each asynchronous
     /// collector request and checked when that request completes.
     /// </summary>
     private class ActivationCookieHACK {
        public bool IsActive { get { return true; } }
     }



     /// <summary>
     /// The caches are allocated before the collector requests are issued, since completions and
     /// later updates write into them.
     /// </summary>
     public TaskEventCache(VmomiSupport.VcService vcService) {
        mVcService = vcService;
        mPendingTasksCache = new Dictionary<string, TaskInfo>();
        mTaskCache = new Dictionary<string, TaskInfoEx>();
        mEventCache = new Dictionary<int, Event.Event>();
        mChainID2AuxInfo = new Dictionary<int, string>();

        CreateTaskCollector();
        CreateEventCollector();

     }


     public event TaskEventCacheChangedHandler TaskUpdateListener;
     public event TaskEventCacheChangedHandler EventUpdateListener;

     /// <summary>
     /// Returns a new cookie on every read, so each request captures its own instance.
     /// </summary>
     private ActivationCookieHACK CurrentActivation {
         get {
             return new ActivationCookieHACK();
         }
     }


     /// <summary>
     /// Requests a task collector over the root folder and all its descendants, matching tasks in
     /// any of the four listed states; the result arrives in OnCreateCollectorComplete.
     /// </summary>
     private void CreateTaskCollector() {
        TaskFilterSpec fs = new TaskFilterSpec();
        fs.State = new TaskInfo.StateArray();
        fs.Entity = new TaskFilterSpec.ByEntity();
        fs.Entity.Entity = mVcService.Inventory.RootFolder;
        fs.Entity.Recursion = TaskFilterSpec.RecursionOption.all;

        fs.State.Append(TaskInfo.State.error);
        fs.State.Append(TaskInfo.State.success);
        fs.State.Append(TaskInfo.State.queued);
        fs.State.Append(TaskInfo.State.running);

        // Captured before the asynchronous call so the callback receives the cookie from the
        // moment the request was made.
        var activation = CurrentActivation;
        TaskManager taskManager = mVcService.ServiceInstanceContent.TaskManager;
        taskManager.CreateCollector(fs,
          delegate(MethodInvocation mi) {
            OnCreateCollectorComplete(activation, mi);
          });
     }


     /// <summary>
     /// Requests the event collector the same way as the task collector, over the whole inventory
     /// but without a state filter.
     /// </summary>
     private void CreateEventCollector() {
        Event.EventFilterSpec fs = new Event.EventFilterSpec();
        fs.Entity = new Event.EventFilterSpec.ByEntity();
        fs.Entity.Entity = mVcService.Inventory.RootFolder;
        fs.Entity.Recursion = Event.EventFilterSpec.RecursionOption.all;

        var activation = CurrentActivation;
        Event.EventManager taskManager = mVcService.ServiceInstanceContent.EventManager;
        taskManager.CreateCollector(fs,
           delegate(MethodInvocation mi) {
             OnCreateCollectorComplete(activation, mi); });
    }



    /// <summary>
    /// Shared completion for both collectors. For an inactive cookie an error is only traced and a
    /// created collector is removed. For an active one a missing permission is only traced, other
    /// errors are shown to the user, and on success the latest page size is set before
    /// OnCollectorSetPageComplete continues with the same cookie.
    /// </summary>
    private void OnCreateCollectorComplete(ActivationCookieHACK activation,
                                           MethodInvocation mi) {
        if (!activation.IsActive) {
           if (mi.Error != null) {
                VirtualInfrastructure.Utils.Log.Trace(mi.Error, "Error creating inactive collector");
                return;
           }
           HistoryCollector hisCollector = mi.ReturnValue as HistoryCollector;
           if (hisCollector != null) {
                hisCollector.Remove(Common.AsyncCompletion.SilentHandler);
                return;
           }
        } else if (mi.Error != null) {
            if (mi.Error is Vmomi.Fault.NoPermission) {
                VirtualInfrastructure.Utils.Log.Trace("No permission to create collector.",
                    mi.Error);
            } else {
                VpxClientCommon.Util.Dialogs.ShowException(mi.Error);
            }
            return;
        } else {
           // A direct cast: when no error is reported the return value is expected to be a
           // HistoryCollector, and any other type throws InvalidCastException.
           HistoryCollector collector = (HistoryCollector)mi.ReturnValue;

           // Asks the server to keep up to DEFAULT_PAGE_SIZE (1000) entries in the collector's
           // latest page.
           collector.SetLatestPageSize(DEFAULT_PAGE_SIZE,
              delegate(MethodInvocation mi2) {
                 OnCollectorSetPageComplete(activation, collector, mi2); });
        }
     }




    /// <summary>
    /// Builds a property filter for the single object obj, with an empty select set so nothing is
    /// traversed, and Skip false so obj's own properties at pagePath are reported.
    /// </summary>
    private static PropertyCollector.FilterSpec GetFilterSpec(ManagedObject
                                                              obj, PropertyPath pagePath) {
        PropertyCollector.FilterSpec fs = PropertyCollector.FilterSpec.NewInstance();

        fs.PropSet = PropertyCollectorOps.ToPropSpecs(pagePath);

        PropertyCollector.ObjectSpecArray objectSet = new PropertyCollector.ObjectSpecArray();
        PropertyCollector.ObjectSpec oSpec = new PropertyCollector.ObjectSpec();
        oSpec.Obj = obj;
        oSpec.Skip = false;
        oSpec.SelectSet = new PropertyCollector.SelectionSpecArray();
        objectSet.Append(oSpec);
        fs.ObjectSet = objectSet;

        return fs;
    }

    /// <summary>
    /// Passes every object update of every filter update to ProcessTaskUpdate, in arrival order.
    /// </summary>
    private void OnTaskUpdate(PropertyCollector.FilterUpdateArray fUpdates)
    {
        foreach (PropertyCollector.FilterUpdate f in fUpdates) {
            foreach (PropertyCollector.ObjectUpdate upd in f.ObjectSet) {
                ProcessTaskUpdate(upd);
            }
        }
    }


    /// <summary>
    /// An enter update carries the whole initial page; a modify update carries either a full
    /// reassignment of the latest page or changes to single elements.
    /// </summary>
    private void ProcessTaskUpdate(PropertyCollector.ObjectUpdate update) {
        if (update.Kind_ == PropertyCollector.ObjectUpdate.Kind.enter) {
            // Only ChangeSet[0] is read, so the initial page must be the first change.
            TaskProcessEnterAssign((TaskInfoArray)update.ChangeSet[0].Val);
        }
        else if (update.Kind_ == PropertyCollector.ObjectUpdate.Kind.modify) {
            foreach (PropertyCollector.Change change in update.ChangeSet) {
                if (change.Op_ == PropertyCollector.Change.Op.assign &&
                    change.Name == VmomiSupport.MetaTypes.Vmomi.TaskHistoryCollector.PropertyPath.LatestPage) {
                        TaskProcessAllTasksUpdate((TaskInfoArray)change.Val);
                } else {
                    // All other changes, including assigns to a single element's path, go to the
                    // partial handler.
                    TaskProcessSinglePartialUpdate(change);
                }
            }
        }
        // else: PropertyCollector.ObjectUpdate.Kind.leave can be ignored.
    }



    /// <summary>
    /// Handles the initial task page. If events already entered, chain tags exist and each
    /// extension task is resolved now; otherwise every extension task waits as pending and
    /// EventProcessEnterAssign drains them once events load.
    /// </summary>
    private void TaskProcessEnterAssign(TaskInfoArray tasks) {
        mTaskLoaded = true;
        if (mEventLoaded) {
           List<TaskInfoEx> newTasks = new List<TaskInfoEx>();
           foreach (TaskInfo task in tasks) {
                if (IsExtensionTask(task)) {
                TaskInfoEx newTask = TryResolveTask(task);

                if (newTask != null) {
                    mTaskCache.Add(task.Key, newTask);
                    newTasks.Add(newTask);
                } else {
                    mPendingTasksCache.Add(task.Key, task);
                }
                }
            }
            // Raised even when newTasks is empty, so listeners get an Enter for the initial load.
            NotifyTaskChange(Op.Enter, newTasks);
        } else {
            foreach (TaskInfo task in tasks) {
                if (IsExtensionTask(task)) {
                    mPendingTasksCache.Add(task.Key, task);
                }
            }
        }
    }



    /// <summary>
    /// For assign, the top element of the change name holds the task key and the nested property is
    /// applied in place to the cached TaskInfo, whether resolved or pending, but only resolved
    /// tasks are reported. Add resolves the new task or parks it as pending; remove drops it from
    /// whichever cache holds it.
    /// </summary>
    private void TaskProcessSinglePartialUpdate(PropertyCollector.Change change) {
        if (change.Op_ == PropertyCollector.Change.Op.assign) {
        string key = change.Name.Top.ArrayKey;

        TaskInfoEx newTaskInfoEx;
        TaskInfo oldTask;

        if (mTaskCache.TryGetValue(key, out newTaskInfoEx)) {
            oldTask = newTaskInfoEx.info;
        } else {
            // If the key is in neither cache, oldTask stays null and the change is ignored.
            mPendingTasksCache.TryGetValue(key, out oldTask);
        }

        if (oldTask != null) {
            PropertyPath prop = change.Name.NestedProperty;
            // Mutates the cached TaskInfo itself, so the TaskInfoEx already in mTaskCache sees the
            // change without being replaced.
            PropertyCollectorOps.ApplyChangeToDataObject(prop, change.Val, oldTask);
            if (newTaskInfoEx != null) { // the task is newTaskInfoEx!
                NotifyTaskChange(Op.Assign, new TaskInfoEx[] { newTaskInfoEx });
            }
        }
        } else if (change.Op_ == PropertyCollector.Change.Op.add) {
            TaskInfo info = change.Val as TaskInfo;
            if (IsExtensionTask(info)) {
                TaskInfoEx newEntry = TryResolveTask(info);
                if (newEntry != null) {
                    mTaskCache.Add(info.Key, newEntry);
                    NotifyTaskChange(Op.Add, new TaskInfoEx[] { newEntry });
                } else {
                    mPendingTasksCache.Add(info.Key, info);
                }
            }
        } else if (change.Op_ == PropertyCollector.Change.Op.remove) {
            // For removals the array key is read from the change name itself, not from its top
            // element as in assign.
            string key = change.Name.ArrayKey;
            TaskInfoEx oldTask;
            if (mTaskCache.TryGetValue(key, out oldTask)) {
                mTaskCache.Remove(key);
                NotifyTaskChange(Op.Remove, new TaskInfoEx[] { oldTask });
            } else {
                mPendingTasksCache.Remove(key);
            }
        }
    }




    /// <summary>
    /// Reconciles a full replacement of the latest page. Known tasks are taken out of mTaskCache
    /// and split into unchanged ones, which are kept, and changed ones, whose info is replaced;
    /// unknown ones are resolved or made pending. Whatever remains in mTaskCache was not in the
    /// page and is reported as removed, then the cache is rebuilt from the three lists.
    /// </summary>
    private void TaskProcessAllTasksUpdate(TaskInfoArray tasks) {
        // Pending is rebuilt from scratch, so pending tasks absent from the new page are dropped
        // without notification.
        mPendingTasksCache.Clear();
        // This list holds unchanged tasks, which are put back in the cache but not reported.
        List<TaskInfoEx> added = new List<TaskInfoEx>();
        List<TaskInfoEx> assigned = new List<TaskInfoEx>();
        List<TaskInfoEx> addition = new List<TaskInfoEx>();

        foreach (TaskInfo task in tasks) {
            if (IsExtensionTask(task)) {
                TaskInfoEx oldTask;
                if (mTaskCache.TryGetValue(task.Key, out oldTask)) {
                    mTaskCache.Remove(task.Key);
                    if (DeepEquals(oldTask.info, task))
                        added.Add(oldTask);
                    else {
                        oldTask.info = task;
                        assigned.Add(oldTask);
                    }
                }
                else {
                    var newEntry = TryResolveTask(task);
                    if (newEntry != null) {
                        addition.Add(newEntry);
                        continue;
                    }
                    mPendingTasksCache.Add(task.Key, task);
                }
            }
        }

        // Example: cache {A,B} and page {A changed, C resolvable} leave B behind, so removed=[B],
        // assigned=[A], addition=[C], and the cache becomes {A,C}.
        List<TaskInfoEx> removed = new List<TaskInfoEx>(mTaskCache.Values);
        mTaskCache.Clear();
        foreach (TaskInfoEx info in added)
            mTaskCache.Add(info.info.Key, info);
        foreach (TaskInfoEx info in assigned)
            mTaskCache.Add(info.info.Key, info);
        foreach (TaskInfoEx info in addition)
            mTaskCache.Add(info.info.Key, info);

        // Notifications go out in the order Remove, Assign, Add, each only when its list is
        // non-empty.
        if (removed.Count != 0)
            NotifyTaskChange(Op.Remove, removed);
        if (assigned.Count != 0)
            NotifyTaskChange(Op.Assign, assigned);
        if (addition.Count != 0)
            NotifyTaskChange(Op.Add, addition);
        }

    private static readonly char[] CHANGE_TAG_SPLITTER = { '\n' };

    /// <summary>
    /// Returns null when the task's chain has no tag yet, or when the tag splits into 1 or 3
    /// segments, which are logged. The first segment is never read. Example: tag "a\nb\nc\nd" gives
    /// a HostNode with parentId b, entityId c and name d; with five or more segments each field
    /// shifts one place right; with two, name and id are both strs[1].
    /// </summary>
    private TaskInfoEx TryResolveTask(TaskInfo info) {
        string tag;
        bool result = mChainID2AuxInfo.TryGetValue(info.EventChainId, out tag);

        if (! result) {

            return null;
        }

        string[] strs = tag.Split(CHANGE_TAG_SPLITTER);

        TaskInfoEx ti = new TaskInfoEx();
        ti.info = info;

        if (strs.Length == 2) {
            ti.entity = TaskInfoEx.EntityType.RootNode;
            ti.entityName = strs[1];
            ti.entityId = strs[1];
            ti.parentId = null;
        }
        else if(strs.Length == 4) {
            ti.entity = TaskInfoEx.EntityType.HostNode;
            ti.entityName = strs[3];
            ti.entityId = strs[2];
            ti.parentId = strs[1];
        }
        else if(strs.Length >= 5) {
            ti.entity = TaskInfoEx.EntityType.VirtualMachineNode;
            ti.entityName = strs[4];
            ti.entityId = strs[3];
            ti.parentId = strs[2];
        }
        else {
            torveTia.Logger.Log.Trace("illegal changeTag = " + tag);
            return null;
        }
        return ti;
    }

    /// <summary>
    /// Copies the items into a fresh UpdateArgs and raises TaskUpdateListener synchronously; with
    /// no subscriber the items are not enumerated.
    /// </summary>
    private void NotifyTaskChange(Op op, IEnumerable taskInfoEx)
    {
      if (TaskUpdateListener != null)
      {
          UpdateArgs updateArgs = new UpdateArgs();
          updateArgs.Op_ = op;
          foreach (Object obj in taskInfoEx)
              updateArgs.update.Append(obj);

          TaskUpdateListener(updateArgs);
      }
    }

    /// <summary>
    /// A task counts only when its DescriptionId begins with the fixed prefix, compared ordinally;
    /// a null task or null ID is excluded.
    /// </summary>
    private static bool IsExtensionTask(TaskInfo ti) {
      return ti != null &&
          ti.DescriptionId != null &&
          ti.DescriptionId.StartsWith("com.evteto.xhm", StringComparison.Ordinal);
    }

    /// <summary>
    /// The same reference or two nulls are equal, a null x against a non-null y is unequal, and
    /// otherwise IsEquivalent decides.
    /// </summary>
    private static bool DeepEquals(IValueEssential x, IValueEssential y) {
      if (ReferenceEquals(x, y)) {
        return true;
      }
      if (x == null) {
        return false;
      }
      return x.IsEquivalent(y);
    }

    /// <summary>
    /// enter becomes true if any update introduced a new chain tag or replaced the whole page;
    /// pending tasks are then retried once after all updates, not once per update.
    /// </summary>
    private void OnEventUpdate(PropertyCollector.FilterUpdateArray fUpdates) {
      bool enter = false;
      foreach (PropertyCollector.FilterUpdate f in fUpdates) {
        foreach (PropertyCollector.ObjectUpdate upd in f.ObjectSet) {
          enter |= ProcessEventUpdate(upd);
        }
      }
      // If we have just gotten a set of events, then we have to check for pending
      // tasks not connected.
      if (enter)
        DrainPendingTaskList(Op.Add);
    }



    /// <summary>
    /// Unlike the task path, any assign here is treated as a full page replacement.
    /// </summary>
    private bool ProcessEventUpdate(PropertyCollector.ObjectUpdate update) {
      bool enter = false;
      if (update.Kind_ == PropertyCollector.ObjectUpdate.Kind.enter) {
        EventProcessEnterAssign((Event.EventArray)update.ChangeSet[0].Val);
      } else if (update.Kind_ == PropertyCollector.ObjectUpdate.Kind.modify) {
        foreach (PropertyCollector.Change change in update.ChangeSet) {
          if (change.Op_ == PropertyCollector.Change.Op.assign) {
            EventProcessFullUpdate((Event.EventArray)change.Val);
            enter = true;
          } else {
            enter |= EventProcessPartialUpdate(change);
          }
        }
      }
      // else: PropertyCollector.ObjectUpdate.Kind.leave can be ignored.
      return enter;
    }


    /// <summary>
    /// Fills the event cache and chain map from the initial page. If tasks loaded first, pending
    /// tasks are drained with Enter; otherwise TaskProcessEnterAssign resolves them itself when it
    /// runs.
    /// </summary>
    private void EventProcessEnterAssign(Event.EventArray events) {
      mEventLoaded = true;
      foreach (Event.Event ev in events) {
        if (IsExtensionEvent(ev)) {
          mEventCache.Add(ev.Key, ev);
          if (! mChainID2AuxInfo.ContainsKey(ev.ChainId))
            mChainID2AuxInfo.Add(ev.ChainId, ev.ChangeTag);
        }
      }
      if (mTaskLoaded)
        DrainPendingTaskList(Op.Enter);
      // Every cached event is reported as Enter, and the notification is raised even when the page
      // held none.
      NotifyEventChange(Op.Enter, mEventCache.Values);
    }


    /// <summary>
    /// Returns true only when an added event brings a chain not yet mapped, which means pending
    /// tasks may now resolve.
    /// </summary>
    private bool EventProcessPartialUpdate(PropertyCollector.Change change) {
      bool enter = false;
      if (change.Op_ == PropertyCollector.Change.Op.add) {
        Event.Event evArg1 = change.Val as Event.Event;
        if (IsExtensionEvent(evArg1)) {
          mEventCache.Add(evArg1.Key, evArg1);

          if (! mChainID2AuxInfo.ContainsKey(evArg1.ChainId)) {
            enter = true;
            mChainID2AuxInfo.Add(evArg1.ChainId, evArg1.ChangeTag);
          }

          NotifyEventChange(Op.Add, new Event.Event[] { evArg1 });
        }
      } else if (change.Op_ == PropertyCollector.Change.Op.remove) {
        // Event array keys are numeric strings; a non-numeric key makes int.Parse throw
        // FormatException.
        int key = ParseEventArrayKey(change.Name.ArrayKey);
        Event.Event oldEvent;
        if (mEventCache.TryGetValue(key, out oldEvent)) {
          mEventCache.Remove(key);
          // Removing the event also removes its chain's tag, so later tasks on that chain stay
          // pending until a new tag arrives.
          if (mChainID2AuxInfo.ContainsKey(oldEvent.ChainId)) {
            mChainID2AuxInfo.Remove(oldEvent.ChainId);
          }
          NotifyEventChange(Op.Remove, new Event.Event[] { oldEvent });
        }
      }
      return enter;
    }


    /// <summary>
    /// Rebuilds the chain map and event cache from the new page. Events absent from it are reported
    /// as removed and new ones as added; events already cached are replaced with no notification.
    /// </summary>
    private void EventProcessFullUpdate(Event.EventArray events) {
      // Clearing first means tags of chains no longer in the page are forgotten.
      mChainID2AuxInfo.Clear();
      List<Event.Event> updated = new List<Event.Event>();
      List<Event.Event> added = new List<Event.Event>();
      foreach (Event.Event ev in events) {
        if (IsExtensionEvent(ev)) {
          if (mEventCache.Remove(ev.Key))
            updated.Add(ev);
          else
            added.Add(ev);

          if (! mChainID2AuxInfo.ContainsKey(ev.ChainId))
            mChainID2AuxInfo.Add(ev.ChainId, ev.ChangeTag);
        }
      }

      List<Event.Event> removed = new List<Event.Event>(mEventCache.Values);
      mEventCache.Clear();
      foreach (Event.Event ev in updated)
        mEventCache.Add(ev.Key, ev);
      foreach (Event.Event ev in added)
        mEventCache.Add(ev.Key, ev);

      if (removed.Count > 0)
        NotifyEventChange(Op.Remove, removed);
      if (added.Count > 0)
        NotifyEventChange(Op.Add, added);
    }



/// <summary>
/// Retries every pending task; resolved ones move to mTaskCache and are reported with op. The move
/// happens after the loop because removing from mPendingTasksCache while enumerating its Values
/// would throw.
/// </summary>
private void DrainPendingTaskList(Op op) {

        List<TaskInfoEx> added = null;
        foreach (TaskInfo ti in mPendingTasksCache.Values) {
            TaskInfoEx ns = TryResolveTask(ti);

            if (ns != null) {
                if (added == null)
                {
                    added = new List<TaskInfoEx>();
                }
                added.Add(ns);
            }
        }

        // If this is an enter/list operation, then we want to make sure we
        // get an empty list operation down the pipeline, in case this function
        // returns an empty list.
        if (op == Op.Enter && added == null)
        {
            added = new List<TaskInfoEx>();
        }

        if (added != null) {
            foreach (TaskInfoEx info in added) {
                mTaskCache.Add(info.info.Key, info);
                mPendingTasksCache.Remove(info.info.Key);
            }

            NotifyTaskChange(op, added);
        }

}



/// <summary>
/// Event counterpart of NotifyTaskChange, returning early when there is no subscriber.
/// </summary>
private void NotifyEventChange(Op op, IEnumerable entities) {
    if (EventUpdateListener == null)
        return;

      UpdateArgs updateArgs = new UpdateArgs();
      updateArgs.Op_ = op;
      foreach (Object obj in entities)
          updateArgs.update.Append(obj);

      EventUpdateListener(updateArgs);

}


    private static int ParseEventArrayKey(string arrayKey) {
      // Apparently arrayKeys are all base-10 numbers, so this seems wasteful. They
      // probably want it that way in case they want to change the database columns
      // into strings in the future.
      return int.Parse(arrayKey, NumberStyles.Integer,
                       CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Unlike IsExtensionTask, this StartsWith uses the current culture's comparison.
    /// </summary>
    private static bool IsExtensionEvent(Vmomi.Event.Event e) {
        return (e != null &&
                e.ChangeTag != null &&
                e.ChangeTag.StartsWith("com.evteto.xhm"));
    }


    private static int DEFAULT_PAGE_SIZE = 1000;



    /// <summary>
    /// Returns a snapshot copy, or null rather than an empty list when nothing is cached, so
    /// callers must check for null.
    /// </summary>
    public List<TaskInfoEx> GetAllTask() {
      if (mTaskCache.Count != 0)
      {
          List<TaskInfoEx> task = new List<TaskInfoEx>(mTaskCache.Values);
          return task;
      }
      else
          return null;
    }

    /// <summary>
    /// Follows the same null-when-empty rule as GetAllTask.
    /// </summary>
    public List<Vmomi.Event.Event> GetAllEvent() {
      if (mEventCache.Count != 0)
      {
          List<Vmomi.Event.Event> ev = new List<Vmomi.Event.Event>(mEventCache.Values);
          return ev;
      }
      else return null;
    }
  }
}
