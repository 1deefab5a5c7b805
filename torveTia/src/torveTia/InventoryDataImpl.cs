/*
 * Holds the client-side inventory: a registry of nodes keyed by managed object Id, a listener
 * chain for each subscribed node, and a queue of task results waiting to be processed. The
 * constructor builds and registers the root, and hooks the activation manager so that reaching
 * Disposed clears all of this state once. AddNodeHandler and RemoveNodeHandler maintain the
 * per-node chains, and IsNodeSubscribed reports on them to InventoryUpdateContext. ReplayUpdate
 * walks a context's generated updates, firing removal listeners for leave and the node's combined
 * handler for enter or modify. QueueProcessing runs FinishProcessing for one result at a time,
 * coalescing results that arrive while a drain is under way.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using static Vmomi.Core.PropertyCollector;

namespace torveTia
{
    /// <summary>
    /// This class both defines logical structure of the data seen from an XHM client and implements the NodeType's conventions on the structure. It is also where updates occur and they applied to the client's pov. The class includes
    /// primitives to support sync and async updates, whereas individual nodes determine what causes the updates to run.
    /// </summary>
    internal class InventoryDataImpl : InventoryData
    {
        #region Constants

        const int DEFAULT_REFRESH_SECs = 10;

        #endregion // Constants

        #region Fields, constructors, Dispose

        /// <summary>
        /// Supplies ExtensionSI for the root, the ActivationManager hooked in the constructor, and
        /// the ExtensionService that GetNode requires an entity to belong to.
        /// </summary>
        private readonly ServiceDetailsImpl _service;

        /// <summary>
        /// Maintains the pool of nodes with unique node IDs as decided by NodeType logic.
        /// MUST be modified only under <c>ServiceModule.Instance</c> lock! 
        /// </summary>
        private readonly Dictionary<string, InventoryNodeBase> _nodes;

        /// <summary>
        /// Maps a node to the head of its listener chain. A key exists only while the chain holds
        /// at least one subscription, because RemoveNodeHandler deletes the key when the chain
        /// empties, so key presence alone answers IsNodeSubscribed(node).
        /// </summary>
        private readonly Dictionary<InventoryTreeNode, UpdateListenerChain> _updateHandlers;

        /// <summary>
        /// Pending task results in arrival order. While a drain runs, index 0 is the item being
        /// processed, which is why the root case in QueueProcessing keeps index 0 when it discards
        /// the rest.
        /// </summary>
        private readonly List<QueueItem> _readyUpdates;

        /// <summary>
        /// Set once by Destroy and never reset; AddNodeHandler, RemoveNodeHandler and ForceRefresh
        /// do nothing once it is true.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// For a given extension connection this will represent info about the server that connection is anchored to
        /// </summary>
        private readonly RootNodeImpl _root;

        /// <summary>
        /// The collections must exist before the root is created and passed to RegisterNode, since
        /// registration writes into _nodes. The root is registered under its own managed object Id
        /// like any other node, so GetNode can return it.
        /// </summary>
        public InventoryDataImpl(ServiceDetailsImpl xhmService)
        {
            _service = xhmService;

            _nodes = new Dictionary<string, InventoryNodeBase>();
            _updateHandlers = new Dictionary<InventoryTreeNode, UpdateListenerChain>();
            _readyUpdates = new List<QueueItem>();
            _root = new RootNodeImpl(this, _service.ExtensionSI);

            RegisterNode(_root);
            _service.ActivationManager.RegisterService(OnActivationEvent);
        }

        /// <summary>
        /// Destroys the data once the service gets disposed.
        /// </summary>
        private void OnActivationEvent(ActivationState oldState, ActivationState newState)
        {
            // Every other transition is ignored; only the move into Disposed tears the data down.
            if (newState == ActivationState.Disposed)
            {
                Destroy();
            }
        }

        /// <summary>
        /// Runs its body at most once. Afterwards _nodes is empty, so GetNode, ContainsNode and
        /// TryGetNode find nothing, not even the root. If this runs during a QueueProcessing drain,
        /// the loop ends after its current item because the queue has been emptied.
        /// </summary>
        private void Destroy()
        {
            if (!_isDisposed)
            {
                _nodes.Clear();
                _updateHandlers.Clear();
                _readyUpdates.Clear();

                _root.ClearChildren();
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Synchronously refreshes the tree starting at the root node.
        /// </summary>
        public void BuildSync()
        {
            // Unlike ForceRefresh, this neither checks _isDisposed nor catches exceptions from the
            // refresh.
            _root.SyncRefresh();
        }

        /// <summary>
        /// Whether this data object is still valid for the specified service.
        /// </summary>
        public bool IsDisposed { get { return _isDisposed; } }

        /// <summary>
        /// Looks up by Id alone, without the service check that GetNode applies; returns null when
        /// no node is registered under mo.Id.
        /// </summary>
        internal InventoryNodeBase TryGetNode(ManagedObject mo)
        {
            InventoryNodeBase result;
            _nodes.TryGetValue(mo.Id, out result);
            return result;
        }

        /// <summary>
        /// Matches by key, not by reference, so any node object whose managed object Id is
        /// registered counts as contained.
        /// </summary>
        internal bool ContainsNode(InventoryTreeNode node)
        {
            string key = GetNodeKey(node);
            return _nodes.ContainsKey(key);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if a node with the same managed object Id is
        /// already registered, so each Id maps to exactly one node.
        /// </summary>
        internal void RegisterNode(InventoryNodeBase newNode)
        {
            _nodes.Add(GetNodeKey(newNode), newNode);
        }

        /// <summary>
        /// Removing an unknown key is a no-op. The node's entry in _updateHandlers is left in place
        /// here and is cleared separately, for example by a leave update in ReplayUpdate.
        /// </summary>
        internal void DeregisterNode(InventoryNodeBase node)
        {
            _nodes.Remove(GetNodeKey(node));
        }
        
        /// <summary>
        /// True when any handler is subscribed on any path.
        /// </summary>
        internal bool IsNodeSubscribed(InventoryNodeBase node)
        {
            return _updateHandlers.ContainsKey(node);
        }

        /// <summary>
        /// True only if some handler in the node's chain lists this exact path.
        /// </summary>
        internal bool IsNodeSubscribed(InventoryNodeBase node, PropertyPath propertyPath)
        {
            UpdateListenerChain chain;
            return _updateHandlers.TryGetValue(node, out chain) && chain.IsPathSubscribed(propertyPath);
        }

        /// <summary>
        /// Silently ignores null arguments, nodes not registered in _nodes, and calls after
        /// disposal. The first subscription for a node creates the chain head; later ones go
        /// through AddSubscription, which folds a repeat handler's path into its existing link
        /// instead of adding a second link.
        /// </summary>
        internal void AddNodeHandler(InventoryTreeNode node, PropertyPath path, XhmUpdatesHandler handler)
        {
            if(path == null || handler == null) return;
            if(!ContainsNode(node)) return;
            if(_isDisposed) return;

            UpdateListenerChain chain;
            if (_updateHandlers.TryGetValue(node, out chain))
            {
                chain.AddSubscription(node, handler, path);
            }
            else
            {
                _updateHandlers.Add(node, new UpdateListenerChain(handler, path));
            }
        }

        /// <summary>
        /// There is no registration check here, so a handler can still be removed after its node
        /// has been deregistered. RemoveSubscription returns the new head: null means the last
        /// subscription is gone and the key is dropped, while a different link means the old head
        /// was unlinked and the entry is repointed.
        /// </summary>
        internal void RemoveNodeHandler(InventoryTreeNode node, PropertyPath path, XhmUpdatesHandler handler)
        {
            if (path == null || handler == null) return;
            if (_isDisposed) return;

            UpdateListenerChain chain;
            if (_updateHandlers.TryGetValue(node, out chain))
            {
                UpdateListenerChain newChain = chain.RemoveSubscription(node, handler, path);
                if (newChain == null)
                {
                    _updateHandlers.Remove(node);
                }
                else if (newChain != chain)
                {
                    _updateHandlers[node] = newChain;
                }
            }
        }

        /// <summary>
        /// TryGetNode and GetNode use the managed object Id directly, so this key must stay in step
        /// with those lookups.
        /// </summary>
        private string GetNodeKey(InventoryTreeNode node)
        {
            return node.ManagedObject.Id;
        }

        #endregion // Fields, constructors, Dispose      

        #region Public API

        public ServiceDetailsImpl Service { get { return _service; } }

        /// <summary>
        /// Representes root node of the inventory tree. 
        /// </summary> 
        public RootNodeImpl Root { get { return _root; } }

        /// <summary>
        /// Replays updates in the order they were generated. Updates flagged DoNotNotify, such as
        /// the child entries InventoryUpdateContext records under a parent, are not delivered on
        /// their own; they reach listeners only inside the parent's RelatedUpdates.
        /// </summary>
        internal void ReplayUpdate(InventoryUpdateContext ctx)
        {
            foreach (XhmObjectUpdate generatedUpdate in ctx.GeneratedUpdates)
            {
                if (!generatedUpdate.DoNotNotify)
                {
                    XhmObjectUpdateArray allUpdates;
                    // A modify with an empty change set, as RecordChildCreate and
                    // RecordChildDestroy produce for a parent, delivers only its related updates.
                    // Otherwise the update comes first, followed by its related ones: with 2
                    // related updates the capacity is 1 + 2 = 3 and the order is update, related1,
                    // related2.
                    if (generatedUpdate.Kind_ == ObjectUpdate.Kind.modify &&
                        0 == generatedUpdate.ChangeSet.Count)
                    {
                        allUpdates = generatedUpdate.RelatedUpdates;
                    }
                    else
                    {
                        allUpdates = new XhmObjectUpdateArray(1 + (generatedUpdate.RelatedUpdates == null ? 0 : generatedUpdate.RelatedUpdates.Count));

                        allUpdates.Append(generatedUpdate);

                        if (generatedUpdate.RelatedUpdates != null)
                        {
                            foreach (XhmObjectUpdate relUpd in generatedUpdate.RelatedUpdates)
                            {
                                allUpdates.Append(relUpd);
                            }
                        }
                    }

                    switch (generatedUpdate.Kind_)
                    {
                        // A leave notifies the node's removal listeners and then drops its handler
                        // chain; the chain's handlers are not invoked with the leave update.
                        case ObjectUpdate.Kind.leave:
                            // Fire removal listener events...
                            NotifyChange notifier = ((InventoryNodeBase)generatedUpdate.Node).GetRemovalListeners();
                            if (notifier != null)
                            {
                                notifier(generatedUpdate.Node);
                            }
                            // ... and remove the node's update listeners
                            _updateHandlers.Remove(generatedUpdate.Node);
                            break;
                        // Each handler receives every update in allUpdates, whatever paths it
                        // subscribed to; nodes without a chain are skipped.
                        case ObjectUpdate.Kind.modify:
                        case ObjectUpdate.Kind.enter:
                            UpdateListenerChain updateListeners;
                            if (_updateHandlers.TryGetValue(generatedUpdate.Node, out updateListeners))
                            {
                                updateListeners.GetCallChain().Invoke(allUpdates);
                            }
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Only the call that finds the queue empty drains it. Calls made while a drain is running,
        /// for instance from inside FinishProcessing, enqueue their item and return at once.
        /// </summary>
        internal void QueueProcessing(InventoryNodeBase node, MethodInvocation invocation)
        {
            QueueItem item = new QueueItem(node, invocation);
            if (_readyUpdates.Count == 0)
            {
                _readyUpdates.Add(item);
            }
            else
            {
                // A root result makes all other waiting items redundant: with [A (running), B, C],
                // a root result leaves [A, Root]. A repeat for the node at the tail replaces that
                // tail item, so [A, B] plus B' gives [A, B'].
                if (node is RootNode)
                {
                    _readyUpdates.RemoveRange(1, _readyUpdates.Count - 1);
                    _readyUpdates.Add(item);
                }
                else if (node == _readyUpdates[_readyUpdates.Count - 1].Node)
                {
                    _readyUpdates[_readyUpdates.Count - 1] = item;
                }
                else
                {
                    // Unique node so queue it
                    _readyUpdates.Add(item);
                }

                return;
            }

            // Items appended during FinishProcessing are picked up by this same loop. A node
            // deregistered since it was queued is skipped, and an exception from FinishProcessing
            // is logged and swallowed so later items still run.
            do
            {
                QueueItem current = _readyUpdates[0];
                if (ContainsNode(current.Node))
                {
                    try
                    {
                        current.Node.FinishProcessing(current.Result);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log.Trace("Error while executing InventoryData.QueueProcessing()", ex);
                    }
                }

                // Removes by reference. If a repeat for the running node replaced index 0 while it
                // ran, this finds nothing, and the replacement stays at index 0 to run on the next
                // pass.
                _readyUpdates.Remove(current);
            } while (_readyUpdates.Count > 0);
        }

        #region Interface implementation

        /// <summary>
        /// The explicit interface members expose the same objects as the public properties, typed
        /// as the interface expects.
        /// </summary>
        ServiceDetails InventoryData.Service { get { return _service; } }

        RootNode InventoryData.Root { get { return _root; } }

        /// <summary>
        /// Applies only to nodes registered at the time of the call that are VirtualMachineNode
        /// instances; nodes registered later are not subscribed by this call.
        /// </summary>
        public void SubscribeListeningNodesPropertyChange(Type nodeType, PropertyPath path, XhmUpdatesHandler handler)
        {
            foreach (InventoryNodeBase node in _nodes.Values)
            {
                if (node is VirtualMachineNode)
                {
                    node.SubscribePropertyListener(path, handler);
                }
            }
        }

        /// <summary>
        /// Visits the VirtualMachineNode instances registered now, which can differ from the set
        /// visited at subscribe time.
        /// </summary>
        public void UnsubscribeListeningNodesPropertyChange(Type nodeType, PropertyPath path, XhmUpdatesHandler handler)
        {
            foreach (InventoryNodeBase node in _nodes.Values)
            {
                if (node is VirtualMachineNode)
                {
                    node.UnsubscribePropertyListener(path, handler);
                }
            }
        }

        /// <summary>
        /// Returns an empty string, never null, when GetNode finds nothing: a null entity, an
        /// entity from another service, or an unregistered Id.
        /// </summary>
        public string GetName(ManagedObject entity)
        {
            InventoryTreeNode node = GetNode(entity);
            if (node != null)
            {
                return node.Name;
            }

            return string.Empty; // for Null compatibility
        }

        /// <summary>
        /// The service check stops an Id from a different service from matching a node here, since
        /// the _nodes keys carry no service.
        /// </summary>
        public InventoryTreeNode GetNode(ManagedObject entity)
        {
            if(entity == null || entity.Service != Service.ExtensionService) return null;
            InventoryNodeBase node;
            _nodes.TryGetValue(entity.Id, out node);
            return node;
        }

        /// <summary>
        /// Returns null both for unknown entities and for nodes without a parent node.
        /// </summary>
        public ManagedObject GetParent(ManagedObject entity)
        {
            InventoryTreeNode node = GetNode(entity);
            if (node != null && node.ParentNode != null)
            {
                return node.ParentNode.ManagedObject;
            }

            return null;
        }

        /// <summary>
        /// Builds a fresh list from the registry on each call, in dictionary enumeration order;
        /// nodes registered afterwards do not appear in the returned list.
        /// </summary>
        public ReadOnlyList<VirtualMachineNode> GetVMs()
        {
            // Scan server data for all Virtual Machine nodes 
            List<VirtualMachineNode> vms = new List<VirtualMachineNode>();
            foreach (InventoryNodeBase node in _nodes.Values)
            {
                VirtualMachineNode vm = node as VirtualMachineNode;
                if (vm != null)
                {
                    vms.Add(vm);
                }
            }

            return new ImmutableList<VirtualMachineNode>(vms);
        }

        /// <summary>
        /// Starts an asynchronous refresh from the root. It does nothing after disposal, and an
        /// exception raised while starting the refresh is logged rather than thrown.
        /// </summary>
        public void ForceRefresh()
        {
            if (!_isDisposed)
            {
                try
                {
                    Root.AsyncRefresh(null);
                }
                catch (Exception ex)
                {
                    Logger.Log.Trace("Error while executing InventoryData.ForceRefresh()", ex);
                }
            }
        }

        #endregion

        #endregion // Public API

        /// <summary>
        /// <p>Data structure to maintain linear collection of change listnes.</p>
        /// <p>The linked list is split at the first element to avoid additional boxing in case of single subscription.</p>
        /// </summary>
        private class UpdateListenerChain
        {
            #region Fields

            /// <summary>
            /// One link per distinct handler. A handler's paths live in _onePath while it has one;
            /// a second path moves them into _manyPaths and nulls _onePath, and they stay in the
            /// list even if removals bring it back to one. Exactly one of the two is non-null.
            /// </summary>
            private readonly XhmUpdatesHandler _handler;
            private PropertyPath _onePath;
            private List<PropertyPath> _manyPaths;
            /// <summary>
            /// Next link, or null at the tail. New handlers are appended here, so the chain keeps
            /// subscription order.
            /// </summary>
            private UpdateListenerChain _next;

            #endregion

            #region Constructor
            
            public UpdateListenerChain(XhmUpdatesHandler handler, PropertyPath path)
            {
                _handler = handler;
                _onePath = path;
            }
            
            #endregion // Constructor

            #region Public methods

            public void AddSubscription(InventoryTreeNode ourNode, XhmUpdatesHandler handler, PropertyPath path) 
            { 
                AddSubscription(ourNode, this, handler, path);
            }

            /// <summary>
            /// Walks to the link whose handler is equal to the given one by delegate equality and
            /// adds the path there; if no link matches, a new link is appended at the tail. A path
            /// is appended even if it is already present: adding p twice for h gives [p, p], and
            /// one removal then leaves h still subscribed on p.
            /// </summary>
            private static
            void AddSubscription(InventoryTreeNode ourNode, UpdateListenerChain current, 
                                 XhmUpdatesHandler handler, PropertyPath path)
            {
                while (true) 
                {
                    if (current._handler == handler) 
                    {
                        if (current._onePath != null) 
                        {
                            current._manyPaths = new List<PropertyPath>(2);
                            current._manyPaths.Add(current._onePath);
                            current._manyPaths.Add(path);
                            current._onePath = null;
                        }
                        else 
                        {
                            current._manyPaths.Add(path);
                        }
                        break;
                    }

                    if (current._next == null) 
                    {
                        current._next = new UpdateListenerChain(handler, path);
                        break;
                    }
                    current = current._next;
                }
            }

            /// <returns>New head of the chain</returns>
            public UpdateListenerChain RemoveSubscription(InventoryTreeNode ourNode, XhmUpdatesHandler handler, PropertyPath path)
            {
                return RemoveSubscription(ourNode, this, handler, path);
            }

            /// <returns>New head of the chain</returns>
            private static UpdateListenerChain RemoveSubscription(InventoryTreeNode ourNode, UpdateListenerChain starting, 
                                     XhmUpdatesHandler handler, PropertyPath path) 
            {
                UpdateListenerChain current = starting;
                UpdateListenerChain previous = null;

                do 
                {
                    if (current._handler == handler) 
                    {
                        bool removeThisHandler = false;

                        if (current._onePath != null) 
                        {
                            if (current._onePath == path) 
                            {
                                removeThisHandler = true;
                            }
                        }
                        else 
                        {
                            current._manyPaths.Remove(path);
                            removeThisHandler = (current._manyPaths.Count == 0);
                        }

                        if (removeThisHandler) 
                        {
                            if (previous != null) 
                            {
                                previous._next = current._next;
                                return starting;
                            }
                            else 
                            {
                                return current._next;
                            }
                        }
                        else 
                        {
                            return starting;
                        }
                    }

                    previous = current;
                    current = current._next;
                } while (current != null);
                
                return starting;
            }

            /// <returns>
            /// Call chain of all listeners attached to this node.
            /// </returns>
            public XhmUpdatesHandler GetCallChain() 
            {
                return GetCallChain(this);
            }

            /// <summary>
            /// Combines the handlers in chain order into one multicast delegate; each handler
            /// appears once, however many paths it holds. The chain passed in always has at least
            /// one link, so the result is not null.
            /// </summary>
            private static XhmUpdatesHandler GetCallChain(UpdateListenerChain current) 
            {
                XhmUpdatesHandler result = null;
                do 
                {
                    result += current._handler;
                    current = current._next;
                } while (current != null);

                return result;
            }

            public bool IsPathSubscribed(PropertyPath path) { return IsPathSubscribed(this, path); }

            /// <summary>
            /// Stops at the first link holding the path, whichever handler it belongs to.
            /// </summary>
            private static bool IsPathSubscribed(UpdateListenerChain current, PropertyPath path) 
            {
                do 
                {
                    bool result;
                    if (current._onePath != null)
                    {
                        result = current._onePath == path;
                    }
                    else 
                    {
                        result = current._manyPaths.Contains(path);
                    }

                    if (result) 
                    {
                        return true;
                    }

                    current = current._next;

                } while (current != null);
                    
                return false;
            }

            #endregion // Public methods
        }

        /// <summary>
        /// Represents a reply to a task as received from VC/ESX.
        /// </summary>
        private class QueueItem
        {
            /// <summary>
            /// The node whose FinishProcessing receives Result when this item reaches the front of
            /// the queue.
            /// </summary>
            public readonly InventoryNodeBase Node;
            public readonly MethodInvocation Result;

            public QueueItem(InventoryNodeBase node, MethodInvocation invocation)
            {
                Node = node;
                Result = invocation;
            }
        }
    }
}
