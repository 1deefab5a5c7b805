/*
 * Base for the nodes of an inventory tree; each node mirrors one managed object and fetches its
 * properties through the property collector. A node hooks its parent's membership and removal
 * events when it is built. When it leaves the parent, it unhooks, drops its property listeners and
 * raises its own removal event, so removal cascades down the tree. Listeners subscribe per
 * property path, and RefreshData turns the subscribed paths into a filter spec rooted at this
 * node's object. That spec goes out in an asynchronous RetrieveContents call, and the completion
 * handler feeds each returned property to the subclass's ProcessUpdateProperty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

using Vmomi;
using Vmomi.Core.PropertyCollector;

using VmomiSupport;

using Dorsalix;
using Xhm.VmomiSupport;

namespace torveTia
{
    /// <summary>
    /// Subclasses supply ProcessUpdateProperty to apply each fetched value. They may override
    /// GetAllEmptyProperty, CreatePropSet or the spec properties to change what is fetched.
    /// </summary>
    abstract class InventoryTreeNodeImpl : InternalInventoryTreeNode
    {
        /// <summary>
        /// Returned as the node's Name; it starts empty and nothing in this class assigns it.
        /// </summary>
        protected String mName = string.Empty;

        /// <summary>
        /// Number of children
        /// </summary>
        protected int mChildCount = 0;

        /// <summary>
        /// Children nodes
        /// </summary>
        protected Dictionary<string, InternalInventoryTreeNode> mChildNodes = new Dictionary<string, InternalInventoryTreeNode>();

        /// <summary>
        /// Parent of this node
        /// </summary>
        protected InternalInventoryTreeNode mParentNode = null;

        /// <summary>
        /// Owner of this node
        /// </summary>
        protected InventoryData mOwner = null;

        /// <summary>
        /// The managed object this node represents, and the root of every object spec the node
        /// builds.
        /// </summary>
        protected VirtualInfrastructure.ManagedObject mObject = null;

        /// <summary>
        /// Managed object of the parent node, copied at construction; it stays null for a root
        /// node.
        /// </summary>
        protected VirtualInfrastructure.ManagedObject mParent = null;

        private const int RETRIEVECONTENT_INTERVAL = 10000;

        /// <summary>
        /// Backing delegate for NodeRemovalListeners; it is invoked with this node as the argument
        /// when the node is detached.
        /// </summary>
        private NotifyChange mNodeRemovalHandler = null;

        /// <summary>
        /// Holds one NotificationInfo per property path string. It also serves as the lock for
        /// every access to itself, and it is the source of the paths RefreshData() requests.
        /// </summary>
        protected Dictionary<String, NotificationInfo> mPropertyListenerMap = new Dictionary<string, NotificationInfo>();

        private event InternalMoMembershipUpdatesHandler mChildrenMembershipChangedHandlers;

        /// <summary>
        /// Caches for sSpec and objSpecSet, built on first use and reused for every later request.
        /// </summary>
        private Vmomi.Core.PropertyCollector.SelectionSpecArray mSelectionSpecArr = null;

        private Vmomi.Core.PropertyCollector.ObjectSpecArray mObjectSpecArr = null;

        public InventoryTreeNodeImpl(InventoryData owner, InternalInventoryTreeNode parent, ManagedObject mo)
        {
            // Owner and managed object are required; parent may be null for a root node.
            Debug.Assert(owner!=null && mo!=null);

            mOwner = owner;
            mParentNode = parent;
            if(parent!=null)
            {
                mParent = parent.ManagedObject;
                // These subscriptions let the node notice when the parent reports it leaving or
                // when the parent itself is removed; DetachFromParent undoes both.
                parent.ChildrenMembershipChangedListeners += new InternalMoMembershipUpdatesHandler(OnParentNodeChanged);
                parent.NodeRemovalListeners += new NotifyChange(OnParentRemoved);
            }
            mObject = mo;
        }

        /// <summary>
        /// Initializes the content of this node.
        /// Example: Host, Name...
        /// </summary>
        public virtual void Initialize()
        {
            // The default GetAllEmptyProperty returns null; subclasses override it to list the
            // paths to load up front.
            PropertyPath[] emptyPropertyPaths = GetAllEmptyProperty();

            RefreshData(emptyPropertyPaths);
        }

        private void OnParentNodeChanged(InternalMoMembershipUpdateArray updates)
        {
            foreach (InternalMoMembershipUpdate updateObj in updates)
            {
                // Only a leave update naming this exact node matters; updates about sibling nodes
                // are ignored.
                if (updateObj.Kind_ == Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.leave
                    && updateObj.Node == this)
                {
                    DetachFromParent();

                    // On this path the listener map is cleared only when a removal handler is
                    // registered, whereas OnParentRemoved always clears it.
                    if (mNodeRemovalHandler != null)
                    {
                        lock (mPropertyListenerMap)
                        {
                            mPropertyListenerMap.Clear();
                        }

                        // Raising removal from this node lets its own children, which subscribed
                        // to NodeRemovalListeners, detach in turn.
                        mNodeRemovalHandler(this);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the parent node is removed; this node goes with it and passes the removal on
        /// to its own children.
        /// </summary>
        private void OnParentRemoved(Object sender)
        {
            DetachFromParent();

            lock (mPropertyListenerMap)
            {
                mPropertyListenerMap.Clear();
            }

            if (mNodeRemovalHandler != null)
            {
                mNodeRemovalHandler(this);
            }
        }

        private void DetachFromParent()
        {
            if (mParentNode != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method. mParentNode itself is left set.
                mParentNode.ChildrenMembershipChangedListeners -= new InternalMoMembershipUpdatesHandler(OnParentNodeChanged);
                mParentNode.NodeRemovalListeners -= new NotifyChange(OnParentRemoved);
            }
        }

        public virtual Vmomi.Core.PropertyCollector.FilterSpec FilterSpec
        {
            get
            {
                return CreateFilterSpec();
            }
        }

        /// <summary>
        /// Refreshes data of this node.
        /// </summary>
        public virtual void RefreshData()
        {
            // Each read of FilterSpec builds a new spec from the paths subscribed at that moment.
            Vmomi.Core.PropertyCollector.FilterSpec filterSpec = FilterSpec;

            if (filterSpec == null)
            {
                // Null means no path is subscribed, so no request is sent.
                return;
            }

            Vmomi.Core.PropertyCollector.FilterSpecArray specArr = new Vmomi.Core.PropertyCollector.FilterSpecArray();

            specArr.Append(filterSpec);

            mOwner.Service.SetCredentialHeader();

            // The call is asynchronous: results arrive in OnRetrieveContentComplete, so this
            // method returns before any property is applied.
            mOwner.Service.ExtensionSC.PropertyCollector.RetrieveContents(specArr,
                new MethodInvocationReturnHandler(OnRetrieveContentComplete));
        }

        /// <summary>
        /// Fetches exactly the given paths, regardless of subscriptions, using the same cached
        /// object spec and completion handler as RefreshData().
        /// </summary>
        public virtual void RefreshData(PropertyPath[] path)
        {
            Vmomi.Core.PropertyCollector.FilterSpec filterSpec = Vmomi.Core.PropertyCollector.FilterSpec.NewInstance();
            filterSpec.ObjectSet = objSpecSet;
            filterSpec.PropSet = VirtualInfrastructure.Utils.PropertyCollectorOps.ToPropSpecs(path);

            Vmomi.Core.PropertyCollector.FilterSpecArray specArr = new Vmomi.Core.PropertyCollector.FilterSpecArray();

            specArr.Append(filterSpec);

            mOwner.Service.SetCredentialHeader();

            mOwner.Service.ExtensionSC.PropertyCollector.RetrieveContents(specArr,
                new MethodInvocationReturnHandler(OnRetrieveContentComplete));
        }

        public virtual void SubscribePropertyListener(PropertyPath path, XhmUpdatesHandler handler)
        {
            lock (mPropertyListenerMap)
            {
                // Entries are keyed by path.Value, so two PropertyPath instances with the same
                // string share one entry. NotificationInfo ignores a handler already registered
                // for that path.
                if (mPropertyListenerMap.ContainsKey(path.Value))
                {
                    mPropertyListenerMap[path.Value].AddListener(handler);
                }
                else
                {
                    NotificationInfo notificationInfo = new NotificationInfo(path, handler);
                    mPropertyListenerMap.Add(path.Value, notificationInfo);
                }
            }
        }

        public virtual void UnsubscribePropertyListener(PropertyPath path, XhmUpdatesHandler handler)
        {
            lock (mPropertyListenerMap)
            {
                if (mPropertyListenerMap.ContainsKey(path.Value))
                {
                    mPropertyListenerMap[path.Value].RemoveListener(handler);
                    // Dropping an empty entry removes its path from the next CreatePropSet, so
                    // later refreshes stop requesting it.
                    if (!mPropertyListenerMap[path.Value].HasListener())
                    {
                        mPropertyListenerMap.Remove(path.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Handles return value of RetrieveContent
        /// </summary>
        protected void OnRetrieveContentComplete(VirtualInfrastructure.MethodInvocation mi)
        {
            // Failures are only traced: no listener hears about them and no property is processed.
            if (mi.Error != null)
            {
                Logger.Log.Trace(mi.Error);

                return;
            }

            ObjectContentArray proArr = mi.ReturnValue as ObjectContentArray;

            // Each ObjectContent is one object reached from this node's object through the
            // traversal. outObj.Obj is not passed on, so ProcessUpdateProperty sees only the name
            // and value of each property.
            foreach (ObjectContent outObj in proArr)
            {
                DynamicPropertyArray dynamicPropertyArray = outObj.PropSet;

                if (dynamicPropertyArray != null)
                {
                    foreach (DynamicProperty inObj in dynamicPropertyArray)
                    {
                        ProcessUpdateProperty(inObj);
                    }
                }
            }

            return;
        }

        public event InternalMoMembershipUpdatesHandler ChildrenMembershipChangedListeners
        {
            // Synchronized locks on this node instance, so concurrent adds and removes of handlers
            // run one at a time.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mChildrenMembershipChangedHandlers += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mChildrenMembershipChangedHandlers -= value;
            }
        }

        public event NotifyChange NodeRemovalListeners
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mNodeRemovalHandler += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mNodeRemovalHandler -= value;
            }
        }

        /// <summary>
        /// ServiceInstanceToHostSpec follows Content.Hosts from a ServiceInstance. Its select set
        /// names HostSystemToVMSpec, which the collector resolves to the second spec in this array,
        /// following each host's Vm property. A traversal spec applies only to objects of its Type.
        /// </summary>
        protected virtual SelectionSpecArray sSpec
        {
            get
            {
                if (mSelectionSpecArr == null)
                {
                    TraversalSpec serviceInstanceToHostSpec = TraversalSpec.NewInstance();
                    serviceInstanceToHostSpec.Name = "ServiceInstanceToHostSpec";
                    serviceInstanceToHostSpec.Type = typeof(Dorsalix.ServiceInstance);
                    serviceInstanceToHostSpec.Path = MetaTypes.Xhm.ServiceInstance.PropertyPath.Content.Hosts;
                    serviceInstanceToHostSpec.Skip = false;
                    serviceInstanceToHostSpec.SelectSet = new SelectionSpecArray();
                    SelectionSpec hostSystemToVM = new SelectionSpec();
                    hostSystemToVM.Name = "HostSystemToVMSpec";
                    // A bare SelectionSpec carries only a name and refers to the TraversalSpec
                    // with that name.
                    serviceInstanceToHostSpec.SelectSet.Append(hostSystemToVM);


                    TraversalSpec hostToVMSpec = TraversalSpec.NewInstance();
                    hostToVMSpec.Name = "HostSystemToVMSpec";
                    hostToVMSpec.Type = typeof(Dorsalix.HostSystem);
                    hostToVMSpec.Path = MetaTypes.Xhm.HostSystem.PropertyPath.Vm;
                    hostToVMSpec.Skip = false;
                    // An empty select set ends the traversal at the virtual machines.
                    hostToVMSpec.SelectSet = new SelectionSpecArray();

                    mSelectionSpecArr = new SelectionSpecArray();
                    mSelectionSpecArr.Append(serviceInstanceToHostSpec);
                    mSelectionSpecArr.Append(hostToVMSpec);
                }

                return mSelectionSpecArr;
            }
        }

        /// <summary>
        /// Holds a single object spec rooted at mObject. Skip false means the object's own
        /// properties are collected, not only those of objects reached through sSpec.
        /// </summary>
        protected virtual ObjectSpecArray objSpecSet
        {
            get
            {
                if (mObjectSpecArr == null)
                {
                    mObjectSpecArr = new ObjectSpecArray();

                    ObjectSpec objSpec = new ObjectSpec();
                    objSpec.Obj = mObject;
                    objSpec.Skip = false;
                    objSpec.SelectSet = sSpec;
                    mObjectSpecArr.Append(objSpec);
                }

                return mObjectSpecArr;
            }
        }

        protected void FireChildrenMembershipChanges(InternalMoMembershipUpdateArray updates)
        {
            if (updates != null && mChildrenMembershipChangedHandlers != null)
            {
                // Each handler is started on its own with BeginInvoke, because asynchronous
                // invocation needs a single-target delegate. Handlers run without the caller
                // waiting and in no set order.
                var delegateList = mChildrenMembershipChangedHandlers.GetInvocationList();

                foreach (var delegat in delegateList)
                {
                    InternalMoMembershipUpdatesHandler handlerInstance = (InternalMoMembershipUpdatesHandler)delegat;

                    handlerInstance.BeginInvoke(updates, null, this);
                }
            }
        }

        protected virtual FilterSpec CreateFilterSpec()
        {
            PropertySpecArray propSet = CreatePropSet();

            // With no subscriptions there is nothing to ask for; RefreshData() treats the null as
            // a reason to skip the call.
            if (propSet.Count == 0)
            {
                return null;
            }

            FilterSpec filterSpec = FilterSpec.NewInstance();

            filterSpec.ObjectSet = objSpecSet;
            filterSpec.PropSet = propSet;

            return filterSpec;
        }

        protected virtual PropertySpecArray CreatePropSet()
        {
            PropertySpecArray propSet = new PropertySpecArray();

            // The lock keeps SubscribePropertyListener and UnsubscribePropertyListener from
            // changing the map while it is enumerated.
            lock (mPropertyListenerMap)
            {
                foreach (NotificationInfo info in mPropertyListenerMap.Values)
                {
                    propSet.Append(info.ToPropertySpec());
                }
            }

            return propSet;
        }

        public abstract void ProcessUpdateProperty(DynamicProperty dProperty);

        protected virtual PropertyPath[] GetAllEmptyProperty()
        {
            return null;
        }

        /// <summary>
        /// Wraps one value as a one-element update array: a modify update for this node whose
        /// single change assigns newVal to path. That array is the type
        /// NotificationInfo.FireNotification delivers to listeners. Example: path Name with value
        /// "host1" gives one update of Kind modify with one change {Name, assign, "host1"}.
        /// </summary>
        protected virtual XhmObjectUpdateArray CreateUpdateInfoForNewAttri(PropertyPath path, Object newVal)
        {
            XhmObjectUpdate xhmObjectUpdate = XhmObjectUpdate.NewInstance();
            Vmomi.Core.PropertyCollector.Change change = Vmomi.Core.PropertyCollector.Change.NewInstance();
            xhmObjectUpdate.Node = this;
            xhmObjectUpdate.Kind_ = Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.modify;
            change.Name = path;
            change.Op_ = Vmomi.Core.PropertyCollector.Change.Op.assign;
            change.Val = newVal;
            xhmObjectUpdate.ChangeSet = new Vmomi.Core.PropertyCollector.ChangeArray();
            xhmObjectUpdate.ChangeSet.Append(change);

            XhmObjectUpdateArray updatesArr = new XhmObjectUpdateArray();

            updatesArr.Append(xhmObjectUpdate);

            return updatesArr;
        }

        #region XhmInventoryTreeNode Member

        InventoryData InventoryTreeNode.Owner
        {
            get { return mOwner; }
        }

        /// <summary>
        /// Returns the stored counter, which is kept apart from mChildNodes; nothing in this class
        /// updates it.
        /// </summary>
        int InventoryTreeNode.ChildCount
        {
            get { return mChildCount; }
        }

        VirtualInfrastructure.ManagedObject InventoryTreeNode.ManagedObject
        {
            get { return mObject; }
        }

        InventoryTreeNode InventoryTreeNode.ParentNode
        {
            get { return mParentNode; }
        }

        ReadOnlyList<InventoryTreeNode> InventoryTreeNode.ChildNodes
        {
            get
            {
                // Values are copied into a new list and wrapped, so callers can't change
                // mChildNodes through the result.
                List<InventoryTreeNode> childNodes = new List<InventoryTreeNode>();

                foreach (InventoryTreeNode node in mChildNodes.Values)
                {
                    childNodes.Add(node);
                }

                ImmutableList<InventoryTreeNode> rst = new ImmutableList<InventoryTreeNode>(childNodes);

                return rst;
            }
        }

        string InventoryTreeNode.Name
        {
            get { return mName; }
        }

        #endregion
    }
}
