namespace pellaZa.Common.Actions {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using VirtualInfrastructure;
    using torveTia;

    // Delegate for single-selection action.
    internal delegate bool UIActionSingleExCheck<T>(T target , IList auxData) where T : InventoryTreeNode;

    // Delegate for single-selection action.
    internal delegate void UIActionSingleEx<T>(T target, IList auxData) where T : InventoryTreeNode;

    // Delegate for single-selection action.
    internal delegate void UIActionSingle<T>(T target) where T : InventoryTreeNode;

    // Delegate for multiple-selection action.
    internal delegate void UIActionMulti<T>(List<T> targets) where T : InventoryTreeNode;
}
