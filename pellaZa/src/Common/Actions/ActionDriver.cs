/*
 * Builds context menus from a tree of action descriptors and runs actions bound to keyboard
 * shortcuts. Each UiAction is evaluated against an ActionContext to get an ActionState. That state
 * decides whether its menu item is dropped, disabled with an optional permissions tooltip, or
 * wired to Execute on click. Groups become submenus built recursively, and separators are
 * collapsed so none lead, trail or repeat.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using EvteTo.CustomControls;

namespace pellaZa.Common.Actions
{
	static class ActionDriver
	{
		public static ContextMenuStripEx BuildMenu(ActionContext ctx, UiActionBase[] descriptors)
		{
			var res = new ContextMenuStripEx();
			res.Items.AddRange(BuildMenuItems(ctx, descriptors));
			return res;
		}

		/// <summary>
		/// Descriptors that are not UiAction get Enabled, so the result stays index-aligned with
		/// descriptors. BuildMenuItems relies on states[i] describing descriptors[i].
		/// </summary>
		public static ActionState[] Eval(ActionContext ctx, UiActionBase[] descriptors)
		{
			var res = new ActionState[descriptors.Length];
			for (int i = 0; i < descriptors.Length; ++i)
			{
				UiAction uiAction = descriptors[i] as UiAction;
				res[i] = uiAction != null ? uiAction.Eval(ctx) : ActionState.Enabled();
			}
			return res;
		}

		/// <summary>
		/// Searches depth-first in array order, recursing into groups. It returns true at the first
		/// action with a matching shortcut even when that action is disabled and not executed, so
		/// the key counts as handled and any later match is skipped.
		/// </summary>
		public static bool ExecuteByShortcut(Keys shortcut, ActionContext ctx, UiActionBase[] descriptors)
		{
			foreach (UiActionBase descriptor in descriptors)
			{
				UiAction descr = descriptor as UiAction;
				if (descr != null)
				{
					if (descr.ActionShortcut != shortcut)
						continue;

					if (descr.Eval(ctx).IsEnabled)
						descr.Execute(ctx);
					return true;
				}

				UiActionGroup group = descriptor as UiActionGroup;
				if (group != null && ExecuteByShortcut(shortcut, ctx, group.Children))
					return true;
			}
			return false;
		}

		static ToolStripItem[] BuildMenuItems(ActionContext ctx, UiActionBase[] descriptors)
		{
			if (descriptors == null)
				return new ToolStripItem[0];

			var items = new List<ToolStripItem>();
			ActionState[] states = Eval(ctx, descriptors);
			// Starting as true suppresses a separator before the first visible item.
			bool prevItemWasSep = true;
			for (int i = 0; i < descriptors.Length; ++i)
			{
				if (descriptors[i] is UiSeparator)
				{
					if (!prevItemWasSep)
					{
						items.Add(new ToolStripSeparator());
						prevItemWasSep = true;
					}
					continue;
				}

				UiAction uiAction = descriptors[i] as UiAction;
				if (uiAction != null)
				{
					// Removed actions leave prevItemWasSep unchanged, so separators around them
					// still collapse: [A, sep, removed B, sep, C] yields A, sep, C.
					if (states[i].ShouldRemove)
						continue;

					ToolStripMenuItem menuItem = UiActionToMenuItem(ctx, uiAction, states[i]);
					items.Add(menuItem);
					prevItemWasSep = false;
					continue;
				}

				UiActionGroup group = descriptors[i] as UiActionGroup;
				if (group != null)
				{
					var groupItem = new ToolStripMenuItem(group.Name);
					ToolStripItem[] subitems = BuildMenuItems(ctx, group.Children);
					groupItem.DropDownItems.AddRange(subitems);
					// A submenu is disabled when none of its subitems is an enabled non-separator
					// item, which includes a group with no visible children.
					groupItem.Enabled = AnyEnabled(subitems);
					items.Add(groupItem);
					prevItemWasSep = false;
				}
			}
			// Drops a separator left as the last item, since the flag is only true at the end if a
			// separator was added last.
			if (prevItemWasSep && items.Count > 0)
				items.RemoveAt(items.Count - 1);
			return items.ToArray();
		}

		static bool AnyEnabled(IEnumerable<ToolStripItem> items)
		{
			foreach (ToolStripItem item in items)
			{
				if (item.Enabled && !(item is ToolStripSeparator))
					return true;
			}
			return false;
		}

		static ToolStripMenuItem UiActionToMenuItem(ActionContext ctx, UiAction action, ActionState state)
		{
			var res = new ToolStripMenuItem();
			res.Text = action.Name;
			if (!string.IsNullOrEmpty(action.IconName))
				res.Image = (System.Drawing.Image)PluginResource.ResourceManager.GetObject(action.IconName);
			res.ShortcutKeys = action.ActionShortcut;
			// IsEnabled holds only when no flag is set at all. Click is attached only to enabled
			// items, so disabled entries have no handler.
			if (!state.IsEnabled)
			{
				res.Enabled = false;
				if (state.BadPermissions)
					res.ToolTipText = PluginResource.UiActionsDriver_Error_NotEnoughPermissions;
			}
			else
			{
				res.Click += (s, e) => action.Execute(ctx);
			}
			return res;
		}
	}

	struct ActionState
	{
		/// <summary>
		/// Bit flags combined by the factories below. Every non-enabled state includes Disable.
		/// </summary>
		enum IntState
		{
			Enabled = 0,
			Disable = 1 << 0,
			Remove = 1 << 1,
			NoPermissions = 1 << 2,
		}

		public static ActionState Enabled()
		{
			return new ActionState(IntState.Enabled);
		}

		public static ActionState Disabled(bool remove)
		{
			return new ActionState(IntState.Disable | (remove ? IntState.Remove : 0));
		}

		public static ActionState NoPermissions(bool remove)
		{
			return new ActionState(IntState.Disable | IntState.NoPermissions | (remove ? IntState.Remove : 0));
		}

		ActionState(IntState state)
		{
			_state = state;
		}

		public bool IsEnabled
		{
			// Compares against zero rather than testing the Disable bit, so any flag makes the
			// state not enabled.
			get { return _state == IntState.Enabled; }
		}

		public bool BadPermissions
		{
			get { return (_state & IntState.NoPermissions) == IntState.NoPermissions; }
		}

		public bool ShouldRemove
		{
			get { return (_state & IntState.Remove) == IntState.Remove; }
		}

		public static explicit operator bool(ActionState state)
		{
			return state.IsEnabled;
		}

		readonly IntState _state;
	}

	class UiSeparator : UiActionBase
	{
		/// <summary>
		/// The constructor is private, so every separator is the shared Instance. BuildMenuItems
		/// recognises separators by their type.
		/// </summary>
		UiSeparator() : base("-") {}
		public static readonly UiSeparator Instance = new UiSeparator();
	}

	class UiActionGroup : UiActionBase
	{
		public UiActionGroup(string name, params UiActionBase[] actions) : base(name)
		{
			Children = actions;
		}

		public readonly UiActionBase[] Children;
	}

	abstract class UiAction : UiActionBase
	{
		protected UiAction(string name) : base(name) {}

		public string IconName { get { return _iconName; } }

		public Keys ActionShortcut { get { return _shortcut; } }

		public abstract ActionState Eval(ActionContext ctx);
		/// <summary>
		/// Wraps the node in a new ActionContext and forwards to the abstract Eval.
		/// </summary>
		public ActionState Eval(torveTia.InventoryTreeNode node)
		{
			return Eval(new ActionContext(node));
		}

		public abstract void Execute(ActionContext ctx);

		protected string _iconName;
		protected Keys _shortcut;
	}
}
