/*
 * Builds the permission dialogs on a two-column table, with labels in column 0 and controls in
 * column 1, appending rows in the order they are added. FrmAclBase fills the role list from the
 * server and keeps a parallel list, so the combo box index maps back to a Role object. Subclasses
 * add their own rows and then call AddRoleRows, which puts role and propagate last. OK runs OnOK,
 * which must set DialogResult before the dialog closes; the add dialog overrides it to check names
 * first. After OK, the caller reads GetRole, Propagate or GetPermissionAssignments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Util = VpxClientCommon.Util;

namespace pellaZa.Permissions
{
   /// <summary>
   /// Common part of the permission dialogs: the role to assign, whether it propagates to child
   /// objects, and OK/Cancel. Subclasses add their own rows above.
   /// </summary>
   internal class FrmAclBase : Form
   {
      protected readonly VmomiSupport.Service mService;
      protected readonly TableLayoutPanel mTable = new TableLayoutPanel();
      private readonly ComboBox mRoles = new ComboBox();
      private readonly CheckBox mPropagate = new CheckBox();
      /// <summary>
      /// Kept in the same order as mRoles.Items, so combo index i is mRoleList[i]; any change to
      /// the combo items must be mirrored here.
      /// </summary>
      private readonly List<Vmomi.AuthorizationManager.Role> mRoleList = new List<Vmomi.AuthorizationManager.Role>();

      protected FrmAclBase(VmomiSupport.Service service, string title)
      {
         mService = service;
         Text = title;
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MaximizeBox = false;
         MinimizeBox = false;
         ShowInTaskbar = false;
         StartPosition = FormStartPosition.CenterParent;
         ClientSize = new Size(400, 190);

         mTable.ColumnCount = 2;
         mTable.Dock = DockStyle.Fill;
         mTable.Padding = new Padding(10);
         mTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
         mTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

         mRoles.DropDownStyle = ComboBoxStyle.DropDownList;
         mRoles.Dock = DockStyle.Fill;
         foreach (Vmomi.AuthorizationManager.Role role in PermUtils.GetRoles(service))
         {
            mRoleList.Add(role);
            mRoles.Items.Add(role.Name);
         }
         mPropagate.Text = PluginResource.FrmAcl_Propagate;
         mPropagate.AutoSize = true;
         // Propagation to child objects is on by default.
         mPropagate.Checked = true;

         Button ok = new Button();
         ok.Text = PluginResource.FrmAcl_OK;
         // OK has no DialogResult of its own, so the form stays open until OnOK sets one; Cancel's
         // DialogResult closes the dialog directly.
         ok.Click += delegate { OnOK(); };
         Button cancel = new Button();
         cancel.Text = PluginResource.SSLInfoForm_Cancel;
         cancel.DialogResult = DialogResult.Cancel;
         FlowLayoutPanel buttons = new FlowLayoutPanel();
         buttons.FlowDirection = FlowDirection.RightToLeft;
         buttons.Dock = DockStyle.Bottom;
         buttons.Height = 36;
         buttons.Controls.Add(cancel);
         // With RightToLeft flow, Cancel sits at the right edge and OK to its left.
         buttons.Controls.Add(ok);

         Controls.Add(mTable);
         Controls.Add(buttons);
         AcceptButton = ok;
         CancelButton = cancel;
      }

      /// <summary>Adds the role and propagate rows; called by subclasses after their own rows.</summary>
      protected void AddRoleRows()
      {
         AddRow(PluginResource.FrmAcl_Role, mRoles);
         // The checkbox takes only column 1 and leaves column 0 empty; RowCount++ reserves the row
         // as AddRow does.
         mTable.Controls.Add(mPropagate, 1, mTable.RowCount++);
      }

      protected void AddRow(string label, Control control)
      {
         Label l = new Label();
         l.Text = label;
         l.AutoSize = true;
         l.Anchor = AnchorStyles.Left;
         mTable.Controls.Add(l, 0, mTable.RowCount);
         // RowCount is read as the row index and then advanced, so each call uses one new row. In
         // FrmAclAdd, users are row 0, groups row 1, role row 2 and propagate row 3.
         mTable.Controls.Add(control, 1, mTable.RowCount++);
      }

      public bool Propagate
      {
         get { return mPropagate.Checked; }
         set { mPropagate.Checked = value; }
      }

      /// <summary>The selected role, or null when none is selected.</summary>
      public Vmomi.AuthorizationManager.Role GetRole()
      {
         // A SelectedIndex of -1 means nothing is chosen, and null is returned instead of indexing
         // the list.
         return mRoles.SelectedIndex < 0 ? null : mRoleList[mRoles.SelectedIndex];
      }

      public void SetRoleId(int roleId)
      {
         // FindIndex gives -1 when no role has this id, which clears the selection, so GetRole
         // then returns null.
         mRoles.SelectedIndex = mRoleList.FindIndex(delegate(Vmomi.AuthorizationManager.Role r) { return r.RoleId == roleId; });
      }

      public void ClearRoleSelection()
      {
         mRoles.SelectedIndex = -1;
      }

      /// <summary>Closes with OK once the input is complete; the base needs no more than a role or none.</summary>
      protected virtual void OnOK()
      {
         // Setting DialogResult on a modal form closes it.
         DialogResult = DialogResult.OK;
      }
   }

   /// <summary>Assigns a role to users and groups (names separated by ';') on an entity.</summary>
   internal class FrmAclAdd : FrmAclBase
   {
      private readonly TextBox mUsers = new TextBox();
      private readonly TextBox mGroups = new TextBox();

      public FrmAclAdd(VmomiSupport.Service service)
         : base(service, PluginResource.FrmAclAdd_Title)
      {
         mUsers.Dock = DockStyle.Fill;
         mGroups.Dock = DockStyle.Fill;
         AddRow(PluginResource.FrmAcl_Users, mUsers);
         AddRow(PluginResource.FrmAcl_Groups, mGroups);
         AddRoleRows();
      }

      /// <summary>
      /// Needs a role and at least one name; every name must be found by the server's user
      /// directory before the dialog closes.
      /// </summary>
      protected override void OnOK()
      {
         // The same parsing runs again in GetPermissionAssignments, so the names assigned are the
         // ones validated here as long as the text is unchanged.
         string[] users = UniqueNameList.ToArray(mUsers.Text);
         string[] groups = UniqueNameList.ToArray(mGroups.Text);
         if (GetRole() == null || users.Length + groups.Length == 0)
         {
            // Returning without a DialogResult keeps the dialog open, and no message is shown.
            return;
         }
         // Failures from both lists are collected so that one error names every unresolved user
         // and group, joined by "; ".
         List<string> failed = new List<string>();
         foreach (string name in users)
         {
            if (!ActiveDirectoryValidator.ValidateUserName(name, null, mService))
               failed.Add(name);
         }
         foreach (string name in groups)
         {
            if (!ActiveDirectoryValidator.ValidateGroupName(name, null, mService))
               failed.Add(name);
         }
         if (failed.Count > 0)
         {
            Util.Dialogs.ShowError(String.Format(PluginResource.ActiveDirectoryValidator_ErrorMessage_Format,
               String.Join("; ", failed.ToArray())), PluginResource.ActiveDirectoryValidator_Caption);
            return;
         }
         base.OnOK();
      }

      /// <summary>One permission per user and group, all with the chosen role and propagation.</summary>
      public Vmomi.AuthorizationManager.PermissionArray GetPermissionAssignments()
      {
         Vmomi.AuthorizationManager.PermissionArray perms = new Vmomi.AuthorizationManager.PermissionArray();
         AddPermissions(perms, UniqueNameList.ToArray(mUsers.Text), false);
         // Users come first with Group false, then groups with Group true.
         AddPermissions(perms, UniqueNameList.ToArray(mGroups.Text), true);
         return perms;
      }

      private void AddPermissions(Vmomi.AuthorizationManager.PermissionArray perms, string[] names, bool isGroup)
      {
         foreach (string name in names)
         {
            Vmomi.AuthorizationManager.Permission perm = new Vmomi.AuthorizationManager.Permission();
            perm.Principal = name;
            perm.Group = isGroup;
            // GetRole must be non-null here; OnOK ensures this before the dialog can close with
            // OK.
            perm.RoleId = GetRole().RoleId;
            perm.Propagate = Propagate;
            perms.Append(perm);
         }
      }
   }

   /// <summary>Changes the role and propagation of selected permissions.</summary>
   internal class FrmAclEdit : FrmAclBase
   {
      public FrmAclEdit(VmomiSupport.Service service)
         : base(service, PluginResource.FrmAclEdit_Title)
      {
         // Only the role rows are added, so the base OnOK closes the dialog even with no role
         // chosen, and GetRole then returns null.
         AddRoleRows();
      }
   }
}
