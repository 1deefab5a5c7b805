namespace pellaZa.Common.Actions
{
    using System.Collections;
    using System.Collections.Generic;
    using torveTia;

    /// <summary>
    /// A menu entry of any kind (action, separator or group); Name is its text.
    /// </summary>
    abstract class UiActionBase
    {
        protected UiActionBase(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// What an action is evaluated and run against: the selected inventory nodes, and the rows a
    /// list had selected (AuxData), if any.
    /// </summary>
    class ActionContext
    {
        public ActionContext(InventoryTreeNode target)
            : this(new InventoryTreeNode[] { target }, null)
        {
        }

        public ActionContext(IEnumerable<InventoryTreeNode> targets)
            : this(targets, null)
        {
        }

        public ActionContext(IEnumerable<InventoryTreeNode> targets, IList auxData)
        {
            Targets = targets;
            AuxData = auxData;
        }

        public IEnumerable<InventoryTreeNode> Targets { get; private set; }

        public IList AuxData { get; private set; }
    }
}
