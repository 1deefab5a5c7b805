/*
 * Keeps one property-collector filter over the whole inventory while the service is active and
 * passes its updates to every registered handler. Handlers and the property paths they need are
 * added before activation. On becoming Active, the collected paths go into a filter spec rooted at
 * the root folder; on leaving Active, that filter is removed.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using VmomiSupport;
using MetaTypes = VmomiSupport.MetaTypes;
using Xhm = Dorsalix;

namespace torveTia
{
   internal class InventoryObserver
   {
      public InventoryObserver(ServiceDetailsImpl owner)
      {
         Service = owner;
         _requestedProps = new Vmomi.Core.PropertyCollector.PropertySpecArray();
         _handlers = new List<UpdatesHandler>();
         Service.ActivationManager.RegisterService(OnActivationEvent);
      }

      /// <summary>
      /// Only transitions into or out of Active do anything; a change between two other states is
      /// ignored.
      /// </summary>
      private void
      OnActivationEvent(ActivationState oldState, ActivationState newState)
      {
         if (newState == ActivationState.Active) {
            Service.ExtensionService.UpdatesManager.CreateFilter(
               GetInventoryTraversingFilterSpec(), true, OnUpdates
            );
            return;
         }
         if (oldState == ActivationState.Active) {
            Service.ExtensionService.UpdatesManager.RemoveAssociatedFilters(OnUpdates);
         }
      }

      public void
      AddUpdateHandler(UpdatesHandler handler, params PropertyPath[] paths)
      {
         // Registration is refused while Active because the requested properties are read only
         // when the filter is created.
         if (Service.ActivationManager.Active) { throw new InvalidOperationException(); }
         foreach (PropertyPath path in paths) {
            PropertyCollectorOps.Merge2ndInto1st(_requestedProps, path);
         }
         // Paths are still merged for a duplicate handler, but the handler is stored once, so it
         // runs once per update.
         if (!_handlers.Contains(handler)) { _handlers.Add(handler); }
      }

      private void OnUpdates(Vmomi.Core.PropertyCollector.FilterUpdateArray updates)
      {
         for (int ix = 0; ix < _handlers.Count; ++ix) { _handlers[ix](updates); }
      }

      private Vmomi.Core.PropertyCollector.FilterSpec
      GetInventoryTraversingFilterSpec()
      {
         // The selection spec named folder-node points back at this traversal, so
         // Folder.ChildEntity is followed recursively through nested folders.
         Vmomi.Core.PropertyCollector.TraversalSpec traversal =
            Vmomi.Core.PropertyCollector.TraversalSpec.NewInstance();
         traversal.Type = typeof (Xhm.Folder);
         traversal.Path = MetaTypes.Dorsalix.Folder.PropertyPath.ChildEntity;
         traversal.Name = "folder-node";
         
         Vmomi.Core.PropertyCollector.SelectionSpec spec =
            Vmomi.Core.PropertyCollector.SelectionSpec.NewInstance();
         spec.Name = traversal.Name;
         traversal.SelectSet.Append(spec);

         Vmomi.Core.PropertyCollector.ObjectSpec objectSpec =
            Vmomi.Core.PropertyCollector.ObjectSpec.NewInstance();
         objectSpec.Obj = Service.ExtensionSC.RootFolder;
         objectSpec.SelectSet.Append(traversal);

         Vmomi.Core.PropertyCollector.FilterSpec fspec =
            Vmomi.Core.PropertyCollector.FilterSpec.NewInstance();
         fspec.ObjectSet.Append(objectSpec);

         fspec.PropSet = _requestedProps;
         return (fspec);
      }

      public readonly ServiceDetailsImpl Service;
      private List<UpdatesHandler>       _handlers;
      private Vmomi.Core.PropertyCollector.PropertySpecArray _requestedProps;
   }
}
