using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using static Vmomi.Core.PropertyCollector;

namespace torveTia
{
    /// <summary>
    /// The context captures updates processing, especially generation of collector
    /// data from native Task result object, together with all associated artifacts of 
    /// processing of native updates. 
    /// 
    /// The context collects different updates related to the particular task result. 
    /// 
    /// Updates generated to client are fired in the order they were generated. 
    /// </summary>
    internal class InventoryUpdateContext
    {
        /// <summary>
        /// Keyed by managed object id; the constructor throws on a duplicate id in the incoming
        /// array.
        /// </summary>
        private readonly Dictionary<string, ObjectContent> _updates;
        private readonly InventoryDataImpl _ownwer;

        /// <summary>
        /// Created lazily by the first CreateUpdate; stays null when nothing is recorded, and
        /// GeneratedUpdates then yields nothing.
        /// </summary>
        private XhmObjectUpdateArray _generatedDiff = null;

        /// <summary>
        /// Caches result of last look-up in client registry. 
        /// For bigger update generations, most updates will refer to the same node. 
        /// </summary>
        private InventoryNodeBase _lastSeenNode;
        /// <summary>
        /// Only meaningful for _lastSeenNode; recomputed whenever a different node is asked about,
        /// so a subscription added mid-context for the same node is not seen.
        /// </summary>
        private bool _lastSeenNodeHasSubscribers;
        /// <summary>
        /// Caches the last update that was created or found. This caching is useful for tasks 
        /// that modify multiple properties - save a lot of look-ups. 
        /// </summary>
        private XhmObjectUpdate _lastTouchedChange;

        public InventoryUpdateContext(InventoryDataImpl owner, ObjectContentArray objs)
        {
            _updates = new Dictionary<string, ObjectContent>(objs.Count);
            foreach (ObjectContent c in objs)
            {
                // Add, not the indexer, so two contents for the same object fail here instead of
                // one silently replacing the other.
                _updates.Add(c.Obj.Id, c);
            }

            _ownwer = owner;
        }

        public IEnumerable<ObjectContent> RawUpdates { get { return _updates.Values; } }

        public IEnumerable<XhmObjectUpdate> GeneratedUpdates
        {
            get
            {
                // Lazy iterator: updates appended while enumerating would invalidate the
                // enumeration.
                if (_generatedDiff != null)
                {
                    foreach (XhmObjectUpdate c in _generatedDiff)
                    {
                        yield return c;
                    }
                }
            }
        }

        public bool ContainsObject(ManagedObject obj)
        {
            return _updates.ContainsKey(obj.Id);
        }

        public void RecordAssign(InventoryNodeBase node, Vmomi.DynamicProperty prop)
        {
            XhmObjectUpdate change = FindUpdate(node);
            // An existing update is extended even without subscribers, so a node already in the
            // diff keeps collecting all its property changes.
            if (HasSubscribers(node) || change != null)
            {
                if (change == null)
                {
                    // Modify is the kind for an unseen node; an existing update keeps its kind, so
                    // an Enter update can also gather assignments.
                    change = CreateUpdate(node, ObjectUpdate.Kind.modify);
                }

                AddChange(change, prop);
            }
        }

        public void RecordDelete(InventoryNodeBase node, bool topLevel)
        {
            XhmObjectUpdate ud = FindUpdate(node);
            if (ud != null)
            {
                // A child entry recorded silently under its parent becomes a top-level
                // notification once the node itself is deleted; its kind becomes Leave.
                ud.DoNotNotify = false;
                ud.Kind_ = ObjectUpdate.Kind.leave;
            }
            else
            {
                // Removal listeners alone are enough to record a Leave, because ReplayUpdate fires
                // them even when the node has no update handlers.
                if (HasSubscribers(node) || node.HasRemovalListener)
                {
                    CreateUpdate(node, ObjectUpdate.Kind.leave);
                }
            }
        }

        public void RecordChildCreate(InventoryNodeBase parent, InventoryNodeBase newChild)
        {
            // Without parent subscribers the child's Enter is never recorded, so nobody is told of
            // it through this context.
            if (HasSubscribers(parent))
            {
                XhmObjectUpdate pud = FindUpdate(parent);
                if (pud == null)
                {
                    pud = CreateUpdate(parent, ObjectUpdate.Kind.modify);
                }

                // The child update goes into both the flat diff and the parent's related list;
                // DoNotNotify keeps ReplayUpdate from firing it twice.
                XhmObjectUpdate chud = CreateUpdate(newChild, ObjectUpdate.Kind.enter);
                chud.DoNotNotify = true;

                // If no related updates collection, create one. 
                if (pud.RelatedUpdates == null)
                {
                    pud.RelatedUpdates = new XhmObjectUpdateArray();
                }
                pud.RelatedUpdates.Append(chud);
            }
        }

        public void RecordChildDestroy(InventoryNodeBase parent, InventoryNodeBase dropChild)
        {
            if (HasSubscribers(parent))
            {
                XhmObjectUpdate pud = FindUpdate(parent);
                if (pud == null)
                {
                    pud = CreateUpdate(parent, ObjectUpdate.Kind.modify);
                }

                // Same double placement as child creation: delivered only as part of the parent's
                // batch.
                XhmObjectUpdate chud = CreateUpdate(dropChild, ObjectUpdate.Kind.leave);
                chud.DoNotNotify = true;

                if (pud.RelatedUpdates == null)
                {
                    pud.RelatedUpdates = new XhmObjectUpdateArray();
                }
                pud.RelatedUpdates.Append(chud);
            }
        }

        #region Internal

        private bool HasSubscribers(InventoryNodeBase node)
        {
            // Reference comparison; a null node compares against a null cache and reuses the stale
            // flag.
            if (node != _lastSeenNode)
            {
                _lastSeenNode = node;
                _lastSeenNodeHasSubscribers = _ownwer.IsNodeSubscribed(node);
            }

            return _lastSeenNodeHasSubscribers;
        }

        private XhmObjectUpdate FindUpdate(InventoryNodeBase node)
        {
            if (_generatedDiff == null)
            {
                return null;
            }

            // Fast path for consecutive lookups of the same node; correct because update nodes are
            // never reassigned after creation.
            if (_lastTouchedChange != null && _lastTouchedChange.Node == node)
            {
                return _lastTouchedChange;
            }

            // Linear scan, first match wins; CreateUpdate does not check for existing entries, so
            // only the first update per node is ever found.
            foreach (XhmObjectUpdate c in _generatedDiff)
            {
                if (c.Node == node)
                {
                    _lastTouchedChange = c;
                    return c;
                }
            }

            return null;
        }

        private XhmObjectUpdate CreateUpdate(InventoryNodeBase node, ObjectUpdate.Kind kind)
        {
            XhmObjectUpdate chud = new XhmObjectUpdate();

            chud.Node = node;
            chud.Kind_ = kind;
            chud.ChangeSet = new ChangeArray();

            if (_generatedDiff == null)
            {
                _generatedDiff = new XhmObjectUpdateArray();
            }

            _generatedDiff.Append(chud);
            // Makes the next FindUpdate for this node a cache hit, e.g. a Modify immediately
            // followed by several assignments.
            _lastTouchedChange = chud;

            return chud;
        }

        /// <summary>
        /// Adds change to change set.
        /// </summary> 
        static void AddChange(XhmObjectUpdate update, Vmomi.DynamicProperty prop)
        {
            // At most one change per property name: a second assignment overwrites the value of
            // the first rather than appending.
            foreach (Change c in update.ChangeSet)
            {
                if (c.Name == prop.Name)
                {
                    c.Op_ = Change.Op.assign;
                    c.Val = prop.Val;
                    return;
                }
            }

            Change ch = new Change();
            ch.Name = prop.Name;
            ch.Val = prop.Val;
            ch.Op_ = Change.Op.assign;

            update.ChangeSet.Append(ch);
        }

        #endregion // Internal
    }
}
