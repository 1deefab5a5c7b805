/*
 * Shows a role's privileges as a checkable tree and reports which ones are checked. Init builds
 * the tree once: a single root node, then nested group nodes taken from each privilege's
 * dot-separated group name, then one leaf per privilege. SetRole clears every check and then
 * checks the privileges the given role holds, and PrivIds reads the checked privilege ids back.
 * Selecting or checking a node updates the summary label and, when tips are enabled, fills a tip
 * panel with checkboxes for dependent privileges from UiPrivilegeDependencies that write back into
 * the tree. Init must run before the other members, since the root node, _authMgr and
 * _descriptions all come from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VirtualInfrastructure;
using VmomiSupport;
using EvteTo.CustomControls;

using pellaZa.Permissions;
using torveTia;

namespace pellaZa.Permissions {
	//Control in which the privileges of a role are displayed as a tree.
	public class RolePrivilegeControl : UserControl {

		//
		// member data
		//

		private ServiceDetails _service;

		private Vmomi.AuthorizationManager _authMgr;

		private VimDescriptions _descriptions;

		/// <summary>
		/// Caches whether mTipPanel is visible, so ShowTip acts only on a real change; because it
		/// starts true, the ShowTip(false) call in Init actually hides the panel.
		/// </summary>
		private bool _tipShown = true;

		private System.Windows.Forms.Panel mTipPanel;

		private System.Windows.Forms.Label mTipLbl;

		private System.Windows.Forms.Panel mStaticDescPanel;

		private System.Windows.Forms.Label mPrivilegeSummary;

		private System.Windows.Forms.Label mStaticDescLabel;

		private EvteTo.CustomControls.TreeViewEx mTreePrivileges;

		private System.Windows.Forms.TableLayoutPanel mTopTableLayout;

		private System.Windows.Forms.Panel mTipTxtPanel;

		private System.Windows.Forms.Button mCheckNowBtn;

		private System.Windows.Forms.Label mPermissionNameLbl;

		private System.Windows.Forms.Label separator1;

		private bool mTipEnabled;

		/// <summary>
		/// Privilege list from the authorization manager, fetched on first use by Init, SetRole or
		/// PrivIds and reused afterwards.
		/// </summary>
		private Vmomi.AuthorizationManager.PrivilegeArray mPrivileges;

		//
		// constructors
		//

		public RolePrivilegeControl() {
			InitializeComponent();
		}

		//
		// public properties
		//

		public bool ReadOnly {
			get {
				return mTreePrivileges.ReadOnlyCheckBoxesEx;
			}
			set {
				mTreePrivileges.ReadOnlyCheckBoxesEx = value;
				// Only the true case changes colours; setting false leaves the background and
				// border as they were.
				if (value) {
					mTreePrivileges.BackColor = SystemColors.Control;
					mTreePrivileges.BorderStyle = BorderStyle.Fixed3D;
				}
			}
		}

		public bool TipEnabled {
			get {
				return mTipEnabled;
			}
			set {
				mTipEnabled = value;
				// Disabling also hides the tip at once, while enabling shows nothing until the
				// next select or check calls DisplayNodeTip.
				if (!mTipEnabled) {
					ShowTip(false);
				}
			}
		}

		// Controls the visibility of the tip panel.
		public void ShowTip(bool show) {
			if (show != _tipShown) {
				mTipPanel.Visible = show;
				_tipShown = show;
				mTreePrivileges.PostRefresh();
			}
		}

		// Initialization that only occurs once.
		public void Init(VmomiSupport.Service service) {
			_service = XHMService.FromVIService(service);

			_authMgr    = _service.ExtensionSC.AuthorizationManager;
			_descriptions = _service.VCService.EntityDescriptions;

			// Create the top-level node and all the privilege
			// group nodes. This is only done once.
			string netAppRoot = PluginResource.RolePrivilegeControl_AllPrivileges;
			// The root's tag is its display text; GetAllPrivilegesNode expects this to be the only
			// top-level node, and every group node hangs beneath it.
			AddNode(null, netAppRoot, netAppRoot);

			// Add privilege nodes into the hierarchy of privileges.
			if (mPrivileges == null) {
				mPrivileges = _authMgr.GetPrivilegeList();
			}
			foreach (Vmomi.AuthorizationManager.Privilege privilege in mPrivileges) {
				// Don't add system privileges.
				if (privilege.PrivGroupName != "System") {
					AddPrivilegeNode(privilege);
				}
			}
          
			mTreePrivileges.BeginUpdate();

			mTreePrivileges.Sort();

			mTreePrivileges.SetNodeCheckedState(mTreePrivileges.Nodes[0], false);

			mTreePrivileges.EndUpdate();

			mTreePrivileges.Nodes[0].Expand();

			// Tips start disabled after Init, so a caller has to set TipEnabled afterwards to turn
			// them on.
			mTipEnabled = false;
			ShowTip(false);
		}

		public void SetRole(Vmomi.AuthorizationManager.Role role) {
			mTreePrivileges.BeginUpdate();

			// Clearing first means a null role leaves every box unchecked and no check from a
			// previously shown role survives.
			ClearAllPrivileges();

			if (role != null) {
				if (mPrivileges == null) {
					mPrivileges = _authMgr.GetPrivilegeList();
				}
				foreach (Vmomi.AuthorizationManager.Privilege privilege in mPrivileges) {
					// Linear scan of the role's privilege ids for each known privilege, so the
					// cost is privileges times role entries.
					bool hasPrivilege = RoleHasPrivilege(role, privilege);
					CheckPrivilegeNode(privilege, hasPrivilege);
				}
			}

			mTreePrivileges.EndUpdate();
		}

		// Whether or not the privileges can be changed.
		[DefaultValue(true)]
		public bool Editable {
			get {
				return !mTreePrivileges.ReadOnlyCheckBoxesEx;
			}
			set {
				mTreePrivileges.ReadOnlyCheckBoxesEx = !value;
			}
		}

		private void AddPrivilegeNode(Vmomi.AuthorizationManager.Privilege privilege) {
			VpxClientCommon.VpxDebug.Assert(privilege != null);

			// Add in each group node.
			string id = "";
			TreeNode node = GetAllPrivilegesNode();

			// Each group level is tagged with the cumulative dotted path: group "A.B" yields a
			// node "A" with a child "A.B", and the privilege node is added under "A.B".
			string[] groupName = privilege.PrivGroupName.Split('.');
			foreach (string subgroup in groupName) {
				id += subgroup;
				node = AddGroupNode(node, id);
				id += '.';
			}

			AddNode(node, privilege.PrivId, _descriptions.GetPrivLabel(privilege.PrivId));
		}

		// Add a common group node - privileges for multiple services are
		// assigned to a common group.
		private TreeNode AddGroupNode(TreeNode parentNode, string id) {
			// See if we've already add this common group node.
			TreeNode groupNode = FindGroupNode(parentNode, id);
			// Otherwise, add it to the tree.
			if (groupNode == null) {
				// Reusing an existing child keeps a single node per group path, so privileges
				// sharing a group end up as siblings.
				groupNode = AddNode(parentNode, id, _descriptions.GetPrivLabel(id));
			}
			return groupNode;
		}
    
		private TreeNode FindGroupNode(TreeNode parentNode, string id) {
			TreeNode groupNode = null;
			// Only direct children are searched, which suffices because AddPrivilegeNode walks the
			// path one level at a time.
			foreach (TreeNode childNode in parentNode.Nodes) {
				VpxClientCommon.VpxDebug.Assert(childNode.Tag is string);
				if ((string) childNode.Tag == id) {
					groupNode = childNode;
					break;
				}
			}
			return groupNode;
		}

		private TreeNode GetAllPrivilegesNode() {
			VpxClientCommon.VpxDebug.Assert(mTreePrivileges.Nodes != null);
			VpxClientCommon.VpxDebug.Assert(mTreePrivileges.Nodes.Count == 1);
			TreeNode node = mTreePrivileges.Nodes[0];
			VpxClientCommon.VpxDebug.Assert(node != null);
			return node;
		}

		/// <summary>
		/// Every node tag is a string (the finders assert this): a privilege id, a group path, or
		/// the root's display text.
		/// </summary>
		private TreeNode AddNode(TreeNode parentNode, object tag, string text) {
			TreeNodeCollection nodes;
			if (parentNode != null) {
				nodes = parentNode.Nodes;
			} else {
				// Add to the tree if we supply a null parent node.
				nodes = mTreePrivileges.Nodes;
			}
			TreeNode newNode = mTreePrivileges.AddCheckedTreeNode(
				nodes, text, 0, false);
			newNode.Tag = tag;
			return newNode;
		}

		public StringArray PrivIds {
			get {
				StringArray result = new StringArray();
				if (mPrivileges == null) {
					mPrivileges = _authMgr.GetPrivilegeList();
				}
				foreach (Vmomi.AuthorizationManager.Privilege privilege in mPrivileges) {
					TreeNode node = FindPrivilegeNode(privilege);
					// Make sure the node is actually checked.
					if (node != null &&
						(mTreePrivileges.GetCheckBoxStateEx(node) == TreeViewEx.CheckBoxStateEx.Checked)) {
						result.Append(privilege.PrivId);
					}
				}
				return result;
			}
		}
    
		private void ClearAllPrivileges() {
			ClearAllPrivileges(mTreePrivileges.Nodes[0]);
		}

		/// <summary>
		/// Depth-first, so the whole subtree under the node is unchecked.
		/// </summary>
		private void ClearAllPrivileges(TreeNode node) {
			mTreePrivileges.SetNodeCheckedState(node, false);
			foreach(TreeNode childNode in node.Nodes) {
				ClearAllPrivileges(childNode);
			}
		}

		private void CheckPrivilegeNode(Vmomi.AuthorizationManager.Privilege privilege, bool hasPrivilege) {
			TreeNode node = FindPrivilegeNode(privilege);
			if (node != null) {
				mTreePrivileges.SetNodeCheckedState(node, hasPrivilege);
			} else {
				// A missing node is only expected for the System privileges that Init skips.
				VpxClientCommon.VpxDebug.Assert(privilege.PrivGroupName == "System");
			}
		}

		private void CheckPrivilegeNode(string privId, bool hasPrivilege) {
			TreeNode node = FindPrivilegeNode(GetAllPrivilegesNode(), privId);
			if (node != null) {
				mTreePrivileges.SetNodeCheckedState(node, hasPrivilege);
			}
		}

		// Find a privilege node starting at a particular parent node.
		private TreeNode FindPrivilegeNode(TreeNode parentNode, string id) {
			TreeNode foundNode = null;
			// Pre-order search in which a child is compared before its subtree is searched, so the
			// first match wins; group nodes are searched too, so an id equal to a group path would
			// return that group.
			foreach (TreeNode childNode in parentNode.Nodes) {
				VpxClientCommon.VpxDebug.Assert(childNode.Tag is string);
				if ((string) childNode.Tag == id) {
					foundNode = childNode;
					break;
				}
				foundNode = FindPrivilegeNode(childNode, id);
				if (foundNode != null) {
					break;
				}
			}
			return foundNode;
		}

		private TreeNode FindPrivilegeNode(Vmomi.AuthorizationManager.Privilege privilege) {
			return FindPrivilegeNode(GetAllPrivilegesNode(), privilege.PrivId);
		}
    
		private bool RoleHasPrivilege(Vmomi.AuthorizationManager.Role role,
									  Vmomi.AuthorizationManager.Privilege privilege) {
			bool found = false;
			foreach (string privId in role.Privilege) {
				if (privId == privilege.PrivId) {
					found = true;
					break;
				}
			}
			return found;
		}


		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RolePrivilegeControl));
			this.mTipPanel = new System.Windows.Forms.Panel();
			this.mTipTxtPanel = new System.Windows.Forms.Panel();
			this.mPermissionNameLbl = new System.Windows.Forms.Label();
			this.mTipLbl = new System.Windows.Forms.Label();
			this.mCheckNowBtn = new System.Windows.Forms.Button();
			this.separator1 = new System.Windows.Forms.Label();
			this.mStaticDescPanel = new System.Windows.Forms.Panel();
			this.mPrivilegeSummary = new System.Windows.Forms.Label();
			this.mStaticDescLabel = new System.Windows.Forms.Label();
			this.mTreePrivileges = new EvteTo.CustomControls.TreeViewEx();
			this.mTopTableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.mTipPanel.SuspendLayout();
			this.mStaticDescPanel.SuspendLayout();
			this.mTopTableLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// mTipPanel
			// 
			this.mTipPanel.Controls.Add(this.mTipTxtPanel);
			this.mTipPanel.Controls.Add(this.mPermissionNameLbl);
			this.mTipPanel.Controls.Add(this.mTipLbl);
			this.mTipPanel.Controls.Add(this.mCheckNowBtn);
			this.mTipPanel.Controls.Add(this.separator1);
			resources.ApplyResources(this.mTipPanel, "mTipPanel");
			this.mTipPanel.Name = "mTipPanel";
			// 
			// mTipTxtPanel
			// 
			resources.ApplyResources(this.mTipTxtPanel, "mTipTxtPanel");
			this.mTipTxtPanel.Name = "mTipTxtPanel";
			// 
			// mPermissionNameLbl
			// 
			resources.ApplyResources(this.mPermissionNameLbl, "mPermissionNameLbl");
			this.mPermissionNameLbl.Name = "mPermissionNameLbl";
			// 
			// mTipLbl
			// 
			resources.ApplyResources(this.mTipLbl, "mTipLbl");
			this.mTipLbl.Name = "mTipLbl";
			// 
			// mCheckNowBtn
			// 
			resources.ApplyResources(this.mCheckNowBtn, "mCheckNowBtn");
			this.mCheckNowBtn.Name = "mCheckNowBtn";
			this.mCheckNowBtn.UseVisualStyleBackColor = true;
			this.mCheckNowBtn.Click += new System.EventHandler(this.mCheckNowBtn_Click);
			// 
			// separator1
			// 
			resources.ApplyResources(this.separator1, "separator1");
			this.separator1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.separator1.Cursor = System.Windows.Forms.Cursors.Default;
			this.separator1.Name = "separator1";
			// 
			// mStaticDescPanel
			// 
			this.mStaticDescPanel.Controls.Add(this.mPrivilegeSummary);
			this.mStaticDescPanel.Controls.Add(this.mStaticDescLabel);
			resources.ApplyResources(this.mStaticDescPanel, "mStaticDescPanel");
			this.mStaticDescPanel.Name = "mStaticDescPanel";
			// 
			// mPrivilegeSummary
			// 
			resources.ApplyResources(this.mPrivilegeSummary, "mPrivilegeSummary");
			this.mPrivilegeSummary.AutoEllipsis = true;
			this.mPrivilegeSummary.Name = "mPrivilegeSummary";
			// 
			// mStaticDescLabel
			// 
			resources.ApplyResources(this.mStaticDescLabel, "mStaticDescLabel");
			this.mStaticDescLabel.Name = "mStaticDescLabel";
			// 
			// mTreePrivileges
			// 
			this.mTreePrivileges.AntiAliasedText = false;
			this.mTreePrivileges.BackColor = System.Drawing.Color.White;
			this.mTreePrivileges.CheckBoxesEx = true;
			this.mTreePrivileges.DisplayMessage = "";
			resources.ApplyResources(this.mTreePrivileges, "mTreePrivileges");
			this.mTreePrivileges.EnableRedrawOptimizations = true;
			this.mTreePrivileges.FireNodeAddedEvent = false;
			this.mTreePrivileges.IsSelectionOnly = true;
			this.mTreePrivileges.ItemHeight = 16;
			this.mTreePrivileges.MaxLengthInlineEditing = 80;
			this.mTreePrivileges.Name = "mTreePrivileges";
			this.mTreePrivileges.PropagateUp = true;
			this.mTreePrivileges.TopLevelContextMenu = false;
			this.mTreePrivileges.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.mTreePrivileges_AfterCheck);
			this.mTreePrivileges.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.mTreePrivileges_AfterSelect);
			// 
			// mTopTableLayout
			// 
			resources.ApplyResources(this.mTopTableLayout, "mTopTableLayout");
			this.mTopTableLayout.Controls.Add(this.mTreePrivileges, 0, 0);
			this.mTopTableLayout.Controls.Add(this.mTipPanel, 0, 2);
			this.mTopTableLayout.Controls.Add(this.mStaticDescPanel, 0, 1);
			this.mTopTableLayout.Name = "mTopTableLayout";
			// 
			// RolePrivilegeControl
			// 
			this.Controls.Add(this.mTopTableLayout);
			this.Name = "RolePrivilegeControl";
			resources.ApplyResources(this, "$this");
			this.mTipPanel.ResumeLayout(false);
			this.mTipPanel.PerformLayout();
			this.mStaticDescPanel.ResumeLayout(false);
			this.mTopTableLayout.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void mTreePrivileges_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			String mDescText = string.Empty;
			if (mTreePrivileges.SelectedNode != null)
			{
				// The root has no parent and its tag is not a privilege id, so it shows its own
				// label instead of a summary.
				if (mTreePrivileges.SelectedNode.Parent != null)
				{
					String nodeTag = (String)mTreePrivileges.SelectedNode.Tag;
					mDescText = _descriptions.GetPrivSummary(nodeTag);
				}
				else
				{
					mDescText = PluginResource.RolePrivilegeControl_AllPrivileges;
				}
			}

			// Measures the text wrapped to the label's width; the panel then needs the text height
			// plus the label's top offset repeated below it. For example, 40 px of text with the
			// label at Y=6 needs 52 px.
			SizeF size = VpxClientCommon.Util.Helper.GetTextExtent(mPrivilegeSummary, mDescText, false, mPrivilegeSummary.Width);
			int textLabelHeight = (int)size.Height;

			mPrivilegeSummary.Text = mDescText;
			int stickyHeight = textLabelHeight + (2 * mPrivilegeSummary.Location.Y);
			// The panel only ever grows; shorter text later keeps the larger height.
			if (stickyHeight > mStaticDescPanel.Height) {
				SuspendLayout();
				mStaticDescPanel.Height = stickyHeight;
				ResumeLayout();
			}

			DisplayNodeTip(e.Node);
		}

		private void mTreePrivileges_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			DisplayNodeTip(e.Node);
		}

		private void DisplayNodeTip(TreeNode node) {
			String privId = node.Tag as String;
			VpxClientCommon.VpxDebug.Assert(privId != null);
			bool isChecked = mTreePrivileges.GetCheckBoxStateEx(node) == TreeViewEx.CheckBoxStateEx.Checked;
			// The root label is chosen from the tree's selected node, not from the node argument;
			// having no selection counts as root.
			bool isRoot = true;
			if (mTreePrivileges.SelectedNode != null &&
				mTreePrivileges.SelectedNode.Parent != null) {
				isRoot = false;
			}
			if (mTipEnabled) {
				DisplayPrivilegeTip(isRoot, isChecked, privId);
			}
			mTreePrivileges.PostSelectNode(node);
		}

		private void DisplayPrivilegeTip(bool isRoot, bool isChecked, string privId) {
			// Returns null when privId has no dependency entry, in which case the panel is only
			// cleared and the tip is hidden.
			PrivilegeId[] dependencies = UiPrivilegeDependencies.GetDependencies(privId);
			ClearTipPanel();
			bool hasDependencies = false;
			if (dependencies != null) {
				hasDependencies = CreateTipChks(dependencies);
			}
			if (!isRoot) {
				mPermissionNameLbl.Text = GetIdAsUiPath(privId);
			} else {
				mPermissionNameLbl.Text = PluginResource.RolePrivilegeControl_AllPrivileges;
			}
			// The tip appears only for a checked node with at least one dependency, so unchecking
			// a node always hides it.
			ShowTip(isChecked ? hasDependencies : false);
		}

		private bool CreateTipChks(params PrivilegeId[] dependencies) {
			mTipTxtPanel.SuspendLayout();
			// Rows start 2 px down and advance by each checkbox's height minus 5, so neighbouring
			// rows overlap by 5 px.
			int yloc = 2;
			foreach (PrivilegeId privelegeId in dependencies) {
				String labelStr = GetIdAsUiPath(privelegeId);
				CheckBox chk = new CheckBox();
				chk.Text = labelStr;
				chk.Checked = IsPrivilegeChecked(privelegeId);
				chk.AutoSize = true;
				chk.Location = new Point(2, yloc);
				// The id string stored here is what OnTipCheckStateChanged reads back to find the
				// matching tree node.
				chk.Tag = privelegeId.Value;
				chk.CheckStateChanged += new System.EventHandler(OnTipCheckStateChanged);
				mTipTxtPanel.Controls.Add(chk);
				yloc += chk.Height - 5;
			}
			mTipTxtPanel.ResumeLayout();
			// An empty dependency array returns false, which keeps the tip hidden.
			return dependencies.Length > 0;
		}

		// Convert the CamelCase privilege ids into something more readable
		// for the user.
		private string GetIdAsUiPath(PrivilegeId privelegeId) {
			return GetIdAsUiPath(privelegeId.Value);
		}

		/// <summary>
		/// Builds a breadcrumb of labels for each cumulative prefix: "A.B.C" becomes the labels of
		/// "A", "A.B" and "A.B.C" joined by " &gt; ".
		/// </summary>
		private string GetIdAsUiPath(string privId) {
			string result = string.Empty;
			String[] levels = privId.Split('.');
			int lvl = 1;
			String j = String.Empty;
			foreach (String level in levels) {
				j += level;
				result += _descriptions.GetPrivLabel(j);
				j += '.';
				if (lvl < levels.Length) {
					result += " > ";
				}
				lvl++;
			}
			return result;
		}

		private void ClearTipPanel() {
			if (mTipTxtPanel.Controls.Count > 0) {
				foreach (Control control in mTipTxtPanel.Controls) {
					CheckBox chkBox = control as CheckBox;
					if (chkBox != null) {
						// Removing with a new delegate instance works because delegates compare
						// equal when their target and method match.
						chkBox.CheckStateChanged -= new System.EventHandler(OnTipCheckStateChanged);
					}
				}
				mTipTxtPanel.Controls.Clear();
			}
		}

		private void OnTipCheckStateChanged(object sender, System.EventArgs e) {
			CheckBox chkBox = sender as CheckBox;
			String privId = chkBox.Tag as String;
			// Mirrors the tip checkbox onto the tree node with the same id; an id missing from the
			// tree is ignored.
			CheckPrivilegeNode(privId, chkBox.Checked);
		}

		// return true if the privilege has been checked in the tree.
		private bool IsPrivilegeChecked(PrivilegeId privilege) {
			bool result = false;
			TreeNode node = FindPrivilegeNode(GetAllPrivilegesNode(), privilege.Value);
			if (node != null) {
				result = mTreePrivileges.GetCheckBoxStateEx(node) == TreeViewEx.CheckBoxStateEx.Checked;
			}
			return result;
		}


		private void mCheckNowBtn_Click(object sender, System.EventArgs e) {
			foreach (Control control in mTipTxtPanel.Controls) {
				CheckBox chkBox = control as CheckBox;
				if (chkBox != null) {
					// Each checkbox that flips to checked raises CheckStateChanged, which checks
					// its tree node; boxes already checked raise no event.
					chkBox.Checked = true;
				}
			}
		}
	}
}
