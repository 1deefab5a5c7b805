/*
 * Defines a typed UI action over inventory tree nodes, configured through a fluent builder and
 * then evaluated and run against an action context's targets. The builder fills in a privilege
 * check, extra predicates, a kill switch and single or multi handlers on one action, which
 * ToAction returns. Eval turns the targets and aux data into an enabled, disabled or
 * no-permissions state. Execute runs the handlers on targets that pass the same permission and
 * predicate checks. When there is no multi handler, the action is enabled only if exactly one
 * target passes.
 */
namespace pellaZa.Common.Actions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using VmomiSupport;
    using Vmomi;
    using torveTia;
    using VirtualInfrastructure;

    internal class UiAction<T> : UiAction where T : class, InventoryTreeNode
    {
        /// <summary>
        /// Predicates added by Check. A target must satisfy every one, tried in order, after it
        /// passes the permission check.
        /// </summary>
        private List<Predicate<T>> _checks = new List<Predicate<T>>();
        /// <summary>
        /// Set by KillSwitch(false). It makes Eval return a dropped disabled state and makes
        /// Execute do nothing.
        /// </summary>
        private bool _killed;
        private Predicate<T> _securityCheck;
        /// <summary>
        /// Tests a single target against the context's aux data. When this is null, CheckAux
        /// accepts only null or empty aux data.
        /// </summary>
        private UIActionSingleExCheck<T> _auxCheck;
        private UIActionSingleEx<T> _single;
        private UIActionMulti<T> _multi;
        /// <summary>
        /// Passed into the disabled and no-permission states. Set by RemoveWhenDisabled.
        /// </summary>
        private bool _dropWhenUnavailable;

        /// <summary>
        /// Private, so instances come only from the builder that New returns.
        /// </summary>
        private UiAction(string name) : base(name)
        {
        }

        public static TypedActionBuilder New(string name)
        {
            return new TypedActionBuilder(name);
        }

        private ActionState NotAvailable
        {
            get
            {
                return ActionState.Disabled(this._dropWhenUnavailable);
            }
        }

        private ActionState NoPermissions
        {
            get
            {
                return ActionState.NoPermissions(this._dropWhenUnavailable);
            }
        }

        private bool CanDoMulti
        {
            get
            {
                return (this._multi != null);
            }
        }

        private bool CheckAux(ActionContext ctx)
        {
            if (this._auxCheck != null)
            {
                if (ctx.AuxData == null)
                {
                    return false;
                }
                // SingleOrDefault gives null for zero or several targets, so the aux check runs
                // only when there is exactly one target and it is of type T.
                T candidate = LQ.SingleOrDefault<InventoryTreeNode>(ctx.Targets) as T;
                if (candidate == null)
                {
                    return false;
                }
                return this._auxCheck(candidate, ctx.AuxData);
            }
            return !LQ.Any(ctx.AuxData);
        }

        private bool CheckPerm(T node)
        {
            // If no privilege is configured, every node passes.
            return ((this._securityCheck == null) || this._securityCheck(node));
        }

        private bool CheckChecks(T node)
        {
            foreach (Predicate<T> pred in this._checks)
            {
                if (!pred(node))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Nodes that are not of type T are skipped. A disconnected service on any T target ends
        /// evaluation as unavailable. With a multi handler, the first passing target enables the
        /// action. Without one, a second passing target makes it unavailable. Example: targets A,
        /// which lacks permission, and B, which passes, with no multi handler, give Enabled.
        /// </summary>
        public override ActionState Eval(ActionContext ctx)
        {
            if (this._killed)
            {
                return ActionState.Disabled(true);
            }
            if (!this.CheckAux(ctx))
            {
                return this.NotAvailable;
            }
            bool foundTarget = false;
            bool failedCheck = false;
            bool lacksPermission = false;
            foreach (InventoryTreeNode node in ctx.Targets)
            {
                T target = node as T;
                if (target != null)
                {
                    if (!target.Owner.Service.IsConnected)
                    {
                        return this.NotAvailable;
                    }
                    if (!this.CheckPerm(target))
                    {
                        lacksPermission = true;
                    }
                    else if (!this.CheckChecks(target))
                    {
                        failedCheck = true;
                    }
                    else
                    {
                        if (this.CanDoMulti)
                        {
                            return ActionState.Enabled();
                        }
                        if (foundTarget)
                        {
                            return this.NotAvailable;
                        }
                        foundTarget = true;
                    }
                }
            }
            if (foundTarget)
            {
                return ActionState.Enabled();
            }
            // No-permissions is reported only when some target lacked permission and none failed a
            // predicate. For example, one denied target plus one failing target gives
            // NotAvailable.
            if (!failedCheck && lacksPermission)
            {
                return this.NoPermissions;
            }
            return this.NotAvailable;
        }

        public override void Execute(ActionContext ctx)
        {
            // Execute repeats the permission and predicate checks but not the kill-free aux or
            // connection checks from Eval.
            if ((this._single != null) || (this._multi != null))
            {
                if (!this._killed)
                {
                    List<T> list = null;
                    foreach (InventoryTreeNode node in ctx.Targets)
                    {
                        T target = node as T;
                        if (((target != null) && this.CheckPerm(target)) && this.CheckChecks(target))
                        {
                            // Without a multi handler, the first passing target goes to the single
                            // handler and any later targets are ignored.
                            if (!this.CanDoMulti)
                            {
                                this._single(target, ctx.AuxData);
                                break;
                            }
                            if (list == null)
                            {
                                list = new List<T>();
                            }
                            list.Add(target);
                        }
                    }
                    if (list != null)
                    {
                        // With both handlers set, one passing target goes to the single handler
                        // with the context's aux data; two or more go to the multi handler.
                        if ((list.Count == 1) && (this._single != null))
                        {
                            this._single(list[0], ctx.AuxData);
                        }
                        else
                        {
                            // Without a single handler, the multi handler receives the list even
                            // when it holds one target.
                            this._multi(list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Configures one UiAction in place. Each method returns the builder, and ToAction hands
        /// out that same instance, so builder calls made after ToAction still change the returned
        /// action.
        /// </summary>
        public class TypedActionBuilder
        {
            private UiAction<T> _action;

            public TypedActionBuilder(string name)
            {
                this._action = new UiAction<T>(name);
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder Icon(string iconName)
            {
                this._action._iconName = iconName;
                return this;
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder Shortcut(Keys keys)
            {
                this._action._shortcut = keys;
                return this;
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder Privilege(MethodName name)
            {
                // Reads the privilege name from the first RequiresPrivilegeAttribute declared
                // directly on the method. A method without one makes the index into the empty
                // array throw.
                object[] customAttributes = name.MethodInfo.GetCustomAttributes(typeof(RequiresPrivilegeAttribute), false);
                string privilegeName = ((RequiresPrivilegeAttribute)customAttributes[0]).Name;
                PrivilegeId privId = new PrivilegeId(privilegeName);
                return this.Privilege(privId);
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder Privilege(PrivilegeId privId)
            {
                // Replaces any earlier privilege check, so only the last Privilege call takes
                // effect.
                this._action._securityCheck = delegate (T node) {
                    return HasPrivilege(node, privId);
                };
                return this;
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder Check(Predicate<T> check)
            {
                // Checks accumulate, and all of them must pass.
                this._action._checks.Add(check);
                return this;
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder RemoveWhenDisabled()
            {
                this._action._dropWhenUnavailable = true;
                return this;
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder KillSwitch(bool allowed)
            {
                // Passing false kills the action. A later call with true clears the kill.
                this._action._killed = !allowed;
                return this;
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder Execute(UIActionSingle<T> action)
            {
                // Wraps a plain single handler so that aux data is dropped. This overload sets no
                // aux check, so if none was set earlier, Eval requires empty aux data.
                this._action._single = delegate (T node, IList auxData) {
                    action(node);
                };
                return this;
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder Execute(UIActionSingleEx<T> action, UIActionSingleExCheck<T> auxCheck)
            {
                // Sets the handler and its aux check together. A null auxCheck leaves the action
                // requiring empty aux data.
                this._action._single = action;
                this._action._auxCheck = auxCheck;
                return this;
            }

            public pellaZa.Common.Actions.UiAction<T>.TypedActionBuilder Execute(UIActionMulti<T> action)
            {
                // When a single handler is also set, this handler decides Eval's result. Execute
                // then uses the single handler only when exactly one target passes.
                this._action._multi = action;
                return this;
            }

            public pellaZa.Common.Actions.UiAction<T> ToAction()
            {
                return this._action;
            }

            private static bool HasPrivilege(InventoryTreeNode node, PrivilegeId priv)
            {
                ManagedEntity entity;
                // For the tree's root node, the privilege is checked on the service's root folder
                // rather than on the node's managed object.
                if ((object)node == (object)node.Owner.Root)
                {
                    entity = node.Owner.Service.ExtensionSC.RootFolder;
                }
                else
                {
                    entity = (ManagedEntity)(object)node.ManagedObject;
                }
                return node.Owner.Service.Permissions.IsPrivilegeGrantedOnEntity(entity, priv);
            }
        }
    }
}
