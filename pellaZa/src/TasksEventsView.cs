/*
 * Stacks a task view and an event view in the same filled area, under a row of two radio buttons
 * drawn as buttons. Only the view of the checked button is visible. Both views receive every
 * SelectNode, so switching between them shows the same node without setting it again.
 */
using System.Windows.Forms;
using VpxClientCommon;
using torveTia;

namespace pellaZa
{
    /// <summary>
    /// The tasks and events tab: two buttons switch between the task list and the event list, both
    /// filtered to the selected node.
    /// </summary>
    internal class TasksEventsView : ViewData
    {
        private readonly StatusTaskView mTasks = new StatusTaskView();
        private readonly EventView mEvents = new EventView();
        private readonly RadioButton mTasksButton = new RadioButton();
        private readonly RadioButton mEventsButton = new RadioButton();

        public TasksEventsView()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Top;
            buttons.AutoSize = true;
            InitButton(mTasksButton, "Tasks");
            InitButton(mEventsButton, "Events");
            buttons.Controls.Add(mTasksButton);
            buttons.Controls.Add(mEventsButton);
            mTasks.Dock = DockStyle.Fill;
            mEvents.Dock = DockStyle.Fill;
            mEvents.Visible = false;
            Controls.Add(mTasks);
            Controls.Add(mEvents);
            // The button panel is added last so that docking reserves the top strip for it before
            // the filled views take the remaining space.
            Controls.Add(buttons);
            mTasksButton.Checked = true;
        }

        public InventoryTreeNode SelectNode
        {
            get { return mTasks.SelectNode; }
            set
            {
                mTasks.SelectNode = value;
                mEvents.SelectNode = value;
            }
        }

        private void InitButton(RadioButton button, string text)
        {
            button.Appearance = Appearance.Button;
            button.AutoSize = true;
            button.Text = text;
            // One toggle raises CheckedChanged on both buttons, one unchecking and one checking.
            // The handler reads both states, so either call leaves exactly the checked button's
            // view visible.
            button.CheckedChanged += delegate
            {
                mTasks.Visible = mTasksButton.Checked;
                mEvents.Visible = mEventsButton.Checked;
            };
        }
    }
}
