namespace pellaZa.Common.Controls {
    /// <summary>
    /// A navigation tree for wizard pages: the selected node stays marked while the user types in
    /// another control of the page.
    /// </summary>
    internal class FocusPreservingNavView : VpxClientCommon.NavView {
        public FocusPreservingNavView() {
            NavTree.HideSelection = false;
        }
    }
}
