/*
 * Keeps a tree of nodes that mirror managed objects and updates it from property collector
 * results. SyncRefresh and AsyncRefresh ask for the node's own refresh spec plus the common
 * fields. ProcessUpdate then hands each returned object to its registered node, makes a new child
 * for it, or defers it until its parent can be found, and finally prunes children that no longer
 * appear. Each node matches incoming properties against field descriptors, which store the values
 * and record assignments in the update context. Async results go through the inventory's queue to
 * FinishProcessing, which replays the context.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;

using torveTia.InventoryInternal.Helpers;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

using Vmomi;
using Vmomi.Core;
using Vmomi.Fault;

namespace torveTia
{
    [DebuggerDisplay("{_name}")]
    internal abstract class InventoryNodeBase : InventoryTreeNode
    {
        /// <summary>
        /// Maps one exact node type to an alternative property path, under which a field is exposed
        /// for subscriptions and recorded assignments.
        /// </summary>
        protected class FldAlias
        {
            public readonly Type NodeType;
            public readonly PropertyPath AltPath;

            public FldAlias(Type nodeType, PropertyPath altPath)
            {
                NodeType = nodeType;
                AltPath = altPath;
            }
        }

        /// <summary>
        /// Describes one property path a node consumes. The base Process only claims a matching
        /// property without storing it, so no later field sees it. Aliases and privacy affect only
        /// subscription support and the recorded path.
        /// </summary>
        protected class InventoryFld
        {
            public readonly PropertyPath Path;
            private FldAlias[] _aliases;
            private bool _private;

            public InventoryFld(PropertyPath path)
            {
                Path = path;                
            }

            /// <summary>
            /// Returning true stops ProcessLocalUpdate from offering the property to any further
            /// field.
            /// </summary>
            public virtual bool Process(InventoryUpdateContext ctx, InventoryNodeBase node, DynamicProperty prop, bool doDiff)
            {
                return (prop.Name == Path);
            }

            /// <summary>
            /// Replaces any earlier aliases and returns this so it can be chained inside the static
            /// field tables.
            /// </summary>
            public InventoryFld Alias(params FldAlias[] aliases)
            {
                _aliases = aliases;
                return this;
            }

            public InventoryFld MakePrivate()
            {
                _private = true;
                return this;
            }

            public bool Private
            {
                get { return _private; }
            }

            /// <summary>
            /// With aliases, the node's runtime type must equal an alias type exactly, and only
            /// that alias path is accepted. For any other node type the field supports no path at
            /// all, not even Path. For example, the common name field on a VMNodeImpl supports only
            /// the config name path.
            /// </summary>
            public bool SupportsPath(InventoryNodeBase node, PropertyPath path)
            {
                if (Private)
                {
                    return false;
                }

                if (_aliases != null)
                {
                    Type nodeType = node.GetType();
                    foreach (FldAlias alias in _aliases)
                    {
                        if (nodeType == alias.NodeType)
                        {
                            return alias.AltPath == path;
                        }
                    }
                    return false;
                }
                else
                {
                    return Path == path;
                }
            }

            /// <summary>
            /// Follows the same type matching as SupportsPath, so recorded paths line up with
            /// subscribable ones. A matching alias records a copy of the value under the alias
            /// path. Aliases with no match record nothing.
            /// </summary>
            protected void RecordAssign(InventoryUpdateContext ctx, InventoryNodeBase node, DynamicProperty prop)
            {
                if (_aliases != null)
                {
                    Type nodeType = node.GetType();
                    foreach (FldAlias alias in _aliases)
                    {
                        if (nodeType == alias.NodeType)
                        {
                            DynamicProperty altProp = new DynamicProperty();
                            altProp.Name = alias.AltPath;
                            altProp.Val = prop.Val;
                            ctx.RecordAssign(node, altProp);
                            break;
                        }
                    }
                }
                else
                {
                    ctx.RecordAssign(node, prop);
                }
            }
        }
        
        /// <summary>
        /// Field backed by read and write delegates on the concrete node type TObj.
        /// </summary>
        protected class InventoryObjFld<TObj, TFld> : InventoryFld
            where TObj: InventoryNodeBase
        {
            private readonly Func<TObj, TFld> _read;
            private readonly Action<TObj, TFld> _write;
            private readonly bool _doDeepEquals;
            private readonly bool _passThrough;

            public InventoryObjFld(PropertyPath path, Func<TObj, TFld> read, Action<TObj, TFld> write)
                : base(path)
            {
                _read = read;
                _write = write;

                // Values whose type implements IValueEssential are compared with
                // InventoryHelpers.DeepEquals, and all others with default equality.
                _doDeepEquals =  typeof(IValueEssential).IsAssignableFrom(typeof(TFld));
                // Fields holding managed objects are written on every update and never recorded as
                // assignments.
                _passThrough = typeof(ManagedObject).IsAssignableFrom(typeof(TFld));
            }

            public override bool Process(InventoryUpdateContext ctx, InventoryNodeBase node, DynamicProperty prop, bool doDiff)
            {
                if (Path == prop.Name)
                {
                    // These casts throw if the node is not a TObj or the value is not a TFld.
                    TObj objNode = (TObj) node;
                    TFld newVal = (TFld) prop.Val;
                    TFld oldVal = _read(objNode);

                    // doDiff is the node's initialized flag, so the first update writes and
                    // records every field. Later updates do so only on change. For example, an
                    // unchanged power state on a second refresh causes neither a write nor a
                    // record.
                    if (_passThrough || !doDiff || !AreEqual(oldVal, newVal))
                    {
                        _write(objNode, newVal);
                        if (!_passThrough)
                        {
                            RecordAssign(ctx, node, prop);
                        }
                    }

                    // Any path match claims the property, even when nothing changed.
                    return true;
                }
                else
                {
                    return false;
                }
            }

            private bool AreEqual(TFld x, TFld y)
            {
                if (_doDeepEquals)
                {
                    return InventoryHelpers.DeepEquals((IValueEssential)x, (IValueEssential)y);
                }
                else
                {
                    return EqualityComparer<TFld>.Default.Equals(x, y);
                }
            }
        }

        /// <summary>
        /// Key used for TryGetNode lookups and for pruning against retrieved results.
        /// </summary>
        private readonly ManagedObject _mo;
        
        private readonly InventoryDataImpl _inventory;
        private readonly InventoryNodeBase _parent;
        /// <summary>
        /// False until the first ProcessLocalUpdate finishes, which turns off change comparison for
        /// that first pass.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Created lazily; null means no children, and ChildCount reports 0.
        /// </summary>
        private List<InventoryTreeNode> _children;

        /*
         * Node properties
         */
        private string _name;

        /// <summary>
        /// Used for properties that no node field claimed, and appended to every refresh spec.
        /// Parent is private, so it is consumed but neither stored nor subscribable. On VMNodeImpl,
        /// Name is exposed under the VM config name path.
        /// </summary>
        private static readonly InventoryFld[] COMMON_FIELDS = new InventoryFld[] {
            new InventoryFld(VmomiSupport.MetaTypes.Vmomi.ManagedEntity.PropertyPath.Parent).MakePrivate(),
            new InventoryObjFld<InventoryNodeBase,string>(VmomiSupport.MetaTypes.Vmomi.ManagedEntity.PropertyPath.Name, node => node._name, (node, val) => node._name = val).
                Alias(new FldAlias(typeof(VMNodeImpl), VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Config.Name))
        };

        /// <summary>
        /// Called by ProcessUpdate on the refreshed node for returned objects that no registered
        /// node owns yet.
        /// </summary>
        protected abstract InventoryNodeBase CreateChildNode(ManagedObject managedObject);
        protected abstract bool IsDirectChild(ManagedObject managedObject) ;
        
        protected abstract InventoryFld[] NodeFields { get; }
        protected abstract Vmomi.Core.PropertyCollector.FilterSpec GetRefreshSpec();

        protected InventoryNodeBase(InventoryDataImpl owner, InventoryNodeBase parent, ManagedObject mo)
        {
            _inventory = owner;
            _parent = parent;
            _mo = mo;
        }


        /// <summary>
        /// Path under which child additions and removals are recorded; null means they are never
        /// recorded.
        /// </summary>
        protected virtual PropertyPath VirtualChildPath { get { return null;} }

        /// <summary>
        /// Both a child path and a subscription on it are needed before child changes are recorded.
        /// </summary>
        private bool NodeHasChildPathSubscription { get { return VirtualChildPath != null && Inventory.IsNodeSubscribed(this, VirtualChildPath); } }

        private void RecordChildChange(InventoryUpdateContext ctx, InventoryNodeBase childNode, bool trueIsAdd)
        {
            if (NodeHasChildPathSubscription)
            {
                if (trueIsAdd)
                {
                    ctx.RecordChildCreate(this, childNode);
                }
                else
                {
                    ctx.RecordChildDestroy(this, childNode);
                }
            }
        }

        /// <summary>
        /// The child is registered and linked before its properties are processed. Because it is
        /// still uninitialized, every one of its fields is recorded.
        /// </summary>
        private void ProcessNewChild(InventoryUpdateContext ctx, PropertyCollector.ObjectContent o)
        {
            InventoryNodeBase child = CreateChildNode(o.Obj);
            Inventory.RegisterNode(child);

            RecordChildChange(ctx, child, true);

            if (_children == null)
            {
                _children = new List<InventoryTreeNode>();
            }
            _children.Add(child);

            child.ProcessLocalUpdate(ctx, o);
        }

        /// <summary>
        /// Works depth first. Only the node removed from its parent is recorded with topLevel true,
        /// and its descendants with false. Each node is deregistered after its record.
        /// </summary>
        private void DestroyNode(InventoryUpdateContext ctx, bool topLevel)
        {
            if (_children != null)
            {
                foreach (InventoryNodeBase node in _children)
                {
                    node.DestroyNode(ctx, false);
                }
            }
			
            ctx.RecordDelete(this, topLevel);
            Inventory.DeregisterNode(this);
        }

        /// <summary>
        /// Iterates backwards so that RemoveAt does not skip the next entry. Children that survive
        /// are pruned recursively, so a grandchild missing from the context is destroyed even when
        /// its parent stays.
        /// </summary>
        private void PruneChildList(InventoryUpdateContext ctx)
        {
            if (_children != null)
            {
                for (int i = (_children.Count - 1); i >= 0; --i)
                {
                    InventoryNodeBase child = (InventoryNodeBase) _children[i];
                    if (!ctx.ContainsObject(child.ManagedObject))
                    {
                        _children.RemoveAt(i);
                        RecordChildChange(ctx, child, false);
                        child.DestroyNode(ctx, true);
                    }
                    else
                    {
                        child.PruneChildList(ctx);
                    }
                }
            }
        }

        /// <summary>
        /// Expects _children to be non-null, since it is called on the parent of an existing child.
        /// </summary>
        private void HandleChildDeleted(InventoryUpdateContext ctx, InventoryNodeBase child)
        {
            _children.Remove(child);
            RecordChildChange(ctx, child, false);
            child.DestroyNode(ctx, true);
        }

        /// <summary>
        /// The first pass dispatches each object to its registered node, to a new direct child, or
        /// to the deferred list. Deferred objects are then resolved in list order through
        /// FindParent. Each one is attached only if its parent node is registered by then, and is
        /// otherwise dropped.
        /// </summary>
        private void ProcessUpdate(InventoryUpdateContext ctx)
        {
            List<PropertyCollector.ObjectContent> danglers = null; //pathological OrderedDictionary case

            foreach (PropertyCollector.ObjectContent objContent in ctx.RawUpdates)
            {
                InventoryNodeBase node = Inventory.TryGetNode(objContent.Obj);
                if (node != null)
                {
                    node.ProcessLocalUpdate(ctx, objContent);
                }
                else if (IsDirectChild(objContent.Obj))
                {
                    ProcessNewChild(ctx, objContent);
                }
                else
                {
                    //most update props are received in-order (parents before children)
                    //but this emphatically doesn't hold true for dictionary types
                    //  LeaseId/LeaseInfo
                    //  CustomizationService.RegisteredCustomizations key   - reversed order

                    if (danglers == null)
                    {
                        danglers = new List<PropertyCollector.ObjectContent>();
                    }
                    danglers.Add(objContent);
                }
            }

            if (danglers != null)
            {
                foreach (PropertyCollector.ObjectContent dangler in danglers)
                {
                    ManagedEntity parent = InventoryHelpers.FindParent(dangler.Obj, dangler.PropSet);
                    InventoryNodeBase parentNode = Inventory.TryGetNode(parent);
                    if (parentNode != null)
                    {
                        parentNode.ProcessNewChild(ctx, dangler);
                    }
                }
            }

            // Pruning runs after additions, and newly added children are in the context, so they
            // survive.
            PruneChildList(ctx);
        }

        /// <summary>
        /// Hook for subclasses to adjust each raw property before it is matched against fields.
        /// </summary>
        protected virtual void PreprocessLocalUpdate(DynamicProperty prop)
        {
        }

        /// <summary>
        /// Node fields are tried first and common fields second, and the first field that claims a
        /// property wins. Unclaimed properties are ignored. The node is marked initialized only
        /// after all of them are processed.
        /// </summary>
        private void ProcessLocalUpdate(InventoryUpdateContext ctx, PropertyCollector.ObjectContent o)
        {
            foreach (DynamicProperty rawProp in (ArrayObject) o.PropSet)
            {
                PreprocessLocalUpdate(rawProp);
                bool handled = false;
                foreach (InventoryFld nodeProperty in NodeFields)
                {
                    if (nodeProperty.Process(ctx, this, rawProp, _initialized))
                    {
                        handled = true;
                        break;
                    }
                }

                if (!handled)
                {
                    foreach (InventoryFld commonProp in COMMON_FIELDS)
                    {
                        if (commonProp.Process(ctx, this, rawProp, _initialized))
                        {
                            break;
                        }
                    }
                }
            }

            _initialized = true;
        }

        private static PropertyCollector.PropertySpec GetCommonNodePropSpec()
        {
            return InventoryFld2PropSpec(COMMON_FIELDS);
        }

        /// <summary>
        /// Builds the spec from each field's real Path, not its alias paths.
        /// </summary>
        protected static PropertyCollector.PropertySpec InventoryFld2PropSpec(InventoryFld[] fields)
        {
            return PropertyCollectorOps.ToPropertySpec(
                Array.ConvertAll(fields, 
                    delegate(InventoryFld fld)
                    {
                        return fld.Path;
                    }
                )
            );
        }

        internal InventoryDataImpl Inventory
        {
            get { return _inventory; }
        }

        internal InventoryNodeBase ParentNode
        {
            get { return _parent; }
        }

        /// <summary>
        /// Multicast delegate maintained by the NodeRemovalListeners event accessors.
        /// </summary>
        private NotifyChange __removalListeners;

        internal bool HasRemovalListener { get { return __removalListeners != null; } }

        internal NotifyChange GetRemovalListeners()
        {
            return __removalListeners;
        }

        /// <summary>
        /// Accepts the child path, or any path a node or common field supports for this node's
        /// type.
        /// </summary>
        private bool VerifySupportedSubscriptionPath(PropertyPath path)
        {
            if (path == VirtualChildPath)
            {
                return true;
            }

            foreach (InventoryFld fld in NodeFields)
            {
                if (fld.SupportsPath(this, path))
                {
                    return true;
                }
            }

            foreach (InventoryFld fld in COMMON_FIELDS)
            {
                if (fld.SupportsPath(this, path))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Blocks on RetrieveContents and processes the result on the calling thread. Unlike
        /// FinishProcessing, it does not replay the context.
        /// </summary>
        internal void SyncRefresh()
        {
            PropertyCollector.FilterSpec fs = GetRefreshSpec();
            fs.PropSet.Append(GetCommonNodePropSpec());

            PropertyCollector.FilterSpecArray fsa = new PropertyCollector.FilterSpecArray();
            fsa.Append(fs);

            PropertyCollector.ObjectContentArray ocs = Inventory.Service.ExtensionSC.PropertyCollector.RetrieveContents(fsa);
            InventoryUpdateContext ctx = new InventoryUpdateContext(Inventory, ocs);
            ProcessUpdate(ctx);
        }

        /// <summary>
        /// Nodes that are no longer registered are not refreshed. A supplied callback receives this
        /// node and the invocation before the normal handling runs.
        /// </summary>
        internal void AsyncRefresh(RefreshCompleteHandler completionCallback)
        {
            if (!Inventory.ContainsNode(this))
            {
                return;
            }

            PropertyCollector.FilterSpec fs = GetRefreshSpec();
            fs.PropSet.Append(GetCommonNodePropSpec());

            PropertyCollector.FilterSpecArray fsa = new PropertyCollector.FilterSpecArray();
            fsa.Append(fs);

            MethodInvocationReturnHandler ret = null;

            if (completionCallback == null)
            {
                Inventory.Service.ExtensionSC.PropertyCollector.RetrieveContents(fsa, OnRefreshDataRetrieved);
            } 
            else
            {
                Inventory.Service.ExtensionSC.PropertyCollector.RetrieveContents(fsa, ret ??
                        (ret = (invoke =>
                        {
                            completionCallback(this, invoke);
                            OnRefreshDataRetrieved(invoke);
                        })));
            }
        }

        /// <summary>
        /// Errors other than ManagedObjectNotFound are logged and dropped. Not-found errors go on
        /// to FinishProcessing, which destroys the node. Nothing is queued if the node was
        /// deregistered in the meantime.
        /// </summary>
        private void OnRefreshDataRetrieved(MethodInvocation invocation)
        {
            if (invocation.Error != null && !(invocation.Error is ManagedObjectNotFound))
            {
                Logger.Log.Trace(invocation.Error);
                return;
            }

            InventoryNodeBase persistent = Inventory.TryGetNode(ManagedObject);
            if (persistent == null)
            {
                return;
            }

            Inventory.QueueProcessing(this, invocation);
        }

        /// <summary>
        /// On an error, an empty context is used and the node is removed through its parent, so a
        /// ParentNode is expected. Otherwise the returned contents are processed. In both cases the
        /// recorded changes are then replayed by the inventory.
        /// </summary>
        internal void FinishProcessing(MethodInvocation invocation)
        {
            InventoryUpdateContext ctx = null;

            if (invocation.Error != null)
            {
                ctx = new InventoryUpdateContext(Inventory, new PropertyCollector.ObjectContentArray());
                //This will cause the node to be destroyed
                ParentNode.HandleChildDeleted(ctx, this);
            }
            else
            {
                ctx = new InventoryUpdateContext(Inventory, (PropertyCollector.ObjectContentArray) invocation.ReturnValue);
                ProcessUpdate(ctx);
            }

            if (ctx != null)
            {
                Inventory.ReplayUpdate(ctx);
            }
        }

        /// <summary>
        /// Drops the list without recording destruction or deregistering the children.
        /// </summary>
        internal void ClearChildren()
        {
            _children = null;
        }

        InventoryData InventoryTreeNode.Owner
        {
            get { return _inventory; }
        }

        InventoryTreeNode InventoryTreeNode.ParentNode
        {
            get { return _parent; }
        }

        public ManagedObject ManagedObject
        {
            get { return _mo; }
        }

        public string Name
        {
            get { return _name; }
            protected set { _name = value; }
        }

        public event NotifyChange NodeRemovalListeners
        {
            add
            {
                __removalListeners = Delegate.Combine(__removalListeners, value) as NotifyChange;
            }
            remove
            {
                __removalListeners = Delegate.Remove(__removalListeners, value) as NotifyChange;
            }
        }

        public int ChildCount
        {
            get 
            {
                return (_children != null) ? _children.Count : 0; 
            }
        } 

        /// <summary>
        /// Creates the list on first access if needed and returns an ImmutableList wrapper around
        /// it.
        /// </summary>
        public ReadOnlyList<InventoryTreeNode> ChildNodes
        {
            get 
            {
                if(_children == null)
                {
                    _children = new List<InventoryTreeNode>();
                }
                return new ImmutableList<InventoryTreeNode>(_children);
            }
        }

        public void RefreshData()
        {
            AsyncRefresh(null);
        }

        /// <summary>The node's refresh fetches all its properties, so the paths asked for come along.</summary>
        public void RefreshData(PropertyPath[] path)
        {
            AsyncRefresh(null);
        }

        /// <summary>
        /// Subscriptions are stored by the inventory, keyed by this node and the path.
        /// </summary>
        public void SubscribePropertyListener(PropertyPath path, XhmUpdatesHandler handler)
        {
            Inventory.AddNodeHandler(this, path, handler);
        }

        public void UnsubscribePropertyListener(PropertyPath path, XhmUpdatesHandler handler)
        {
            Inventory.RemoveNodeHandler(this, path, handler);
        }
    }
}
