// Stand-in for the host client's session layer (VmomiSupport): update filters on a server's property collector,
// and the loop that waits for their updates and hands each to the handler of its filter.
using System;
using System.Collections.Generic;
using System.Threading;
using VirtualInfrastructure;
using PC = Vmomi.Core.PropertyCollector;

namespace VmomiSupport
{
   public delegate void UpdatesHandler(PC.FilterUpdateArray updates);

   public class UpdatesManager
   {
      private readonly Service _service;
      private readonly object _lock = new object();
      private readonly List<KeyValuePair<PC.PropertyFilter, UpdatesHandler>> _filters =
         new List<KeyValuePair<PC.PropertyFilter, UpdatesHandler>>();
      private bool _enabled;
      private Thread _loop;
      private string _version = "";

      internal UpdatesManager(Service service)
      {
         _service = service;
      }

      public PC PropertyCollector { get; set; }

      /// <summary>While enabled and a filter exists, a background loop waits for updates.</summary>
      public bool Enabled
      {
         get { return _enabled; }
         set
         {
            lock (_lock)
            {
               _enabled = value;
               StartLoopIfNeeded();
            }
         }
      }

      public PC.PropertyFilter CreateFilter(PC.FilterSpec spec, bool partialUpdates, UpdatesHandler handler)
      {
         // Made under the lock, so that its first updates, should the loop have them at once, wait for its handler.
         lock (_lock)
         {
            PC.PropertyFilter filter = PropertyCollector.CreateFilter(spec, partialUpdates);
            _filters.Add(new KeyValuePair<PC.PropertyFilter, UpdatesHandler>(filter, handler));
            StartLoopIfNeeded();
            return filter;
         }
      }

      /// <summary>Destroys every filter made for the handler.</summary>
      public void RemoveAssociatedFilters(UpdatesHandler handler)
      {
         List<PC.PropertyFilter> gone = new List<PC.PropertyFilter>();
         lock (_lock)
         {
            _filters.RemoveAll(f =>
            {
               bool match = f.Value == handler;
               if (match)
               {
                  gone.Add(f.Key);
               }
               return match;
            });
         }
         foreach (PC.PropertyFilter filter in gone)
         {
            try
            {
               filter.DestroyPropertyFilter();
            }
            catch (Exception e)
            {
               _service.Log.Trace(e, "DestroyPropertyFilter");
            }
         }
      }

      private void StartLoopIfNeeded()
      {
         if (_enabled && _filters.Count > 0 && _loop == null)
         {
            _loop = new Thread(WaitLoop) { IsBackground = true, Name = "UpdatesManager" };
            _loop.Start();
         }
      }

      private bool Running
      {
         get
         {
            lock (_lock)
            {
               if (_enabled && _filters.Count > 0)
               {
                  return true;
               }
               _loop = null;
               return false;
            }
         }
      }

      private void WaitLoop()
      {
         while (Running)
         {
            PC.UpdateSet set;
            try
            {
               set = PropertyCollector.WaitForUpdates(_version);
            }
            catch (Exception e)
            {
               _service.Log.Trace(e, "WaitForUpdates");
               Thread.Sleep(1000);
               continue;
            }
            if (set == null)
            {
               continue;
            }
            _version = set.Version;
            Deliver(set.FilterSet);
         }
      }

      /// <summary>Each handler gets, on the service's context, the updates of its own filters.</summary>
      private void Deliver(PC.FilterUpdateArray updates)
      {
         if (updates == null)
         {
            return;
         }
         Dictionary<UpdatesHandler, PC.FilterUpdateArray> byHandler = new Dictionary<UpdatesHandler, PC.FilterUpdateArray>();
         lock (_lock)
         {
            foreach (PC.FilterUpdate update in updates)
            {
               foreach (KeyValuePair<PC.PropertyFilter, UpdatesHandler> f in _filters)
               {
                  if (Equals(f.Key, update.Filter))
                  {
                     PC.FilterUpdateArray mine;
                     if (!byHandler.TryGetValue(f.Value, out mine))
                     {
                        byHandler[f.Value] = mine = new PC.FilterUpdateArray();
                     }
                     mine.Append(update);
                  }
               }
            }
         }
         foreach (KeyValuePair<UpdatesHandler, PC.FilterUpdateArray> h in byHandler)
         {
            UpdatesHandler handler = h.Key;
            PC.FilterUpdateArray mine = h.Value;
            _service.SyncContext.Post(delegate { handler(mine); }, null);
         }
      }
   }
}
