/*
 * Shows the details of one selected task or event in a scrolling panel: a header of labelled
 * fields, a formatted description, and the other events that share its event chain. ShowTask or
 * ShowEvent fills the header and starts a RelatedEventShowProcess. That process asynchronously
 * creates an event history collector filtered by chain id, reads one page, and hands the events to
 * DisplayRelatedEvents, which builds the table rows. The fields _activeEvent, _activeTask and
 * _loading are shared between these steps: the active event is left out of the related list, and
 * _loading holds off UpdateTabs until the list is built. SelectedNode must be set before either
 * Show method, because every service lookup goes through it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using VpxClientCommon;
using EvteTo.CustomControls;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using Vmomi;
using VmomiSupport;
using Vmomi.Event;
using torveTia;
using pellaZa.Common;
using VpxClientCommon.Util;
using pellaZa.Common.Controls;
using ColumnStyle = System.Windows.Forms.ColumnStyle;
namespace pellaZa
{
    /// <summary>
    /// Displays task and event details.
    /// </summary>
    public class DetailsTaskView :
        VpxClientCommon.ViewData

    {
        private EvteTo.CustomControls.LinkLabelEx _lnkAssistance;

        /// <summary>
        /// Must be set before ShowTask or ShowEvent, since ShowEvent and the related-events process
        /// reach the server service through its Owner.
        /// </summary>
        private torveTia.InventoryTreeNode m_selectedNode = null; // the node to show events related
        private bool _loading = true; // updating contents - no eventupdates

        /// <summary>
        /// The event shown in the description panel. DisplayRelatedEvents compares keys against it
        /// to keep it out of the related list; null while a task is shown.
        /// </summary>
        private Vmomi.Event.Event _activeEvent = null;
        /// <summary>
        /// Set by ShowTask and cleared by ShowEvent and RemoveDetails, so at most one of this and
        /// _activeEvent is non-null at a time.
        /// </summary>
        private TaskInfo _activeTask = null;

        /// <summary>
        /// The most recently started lookup, handed to CancelableProcess.Run together with its
        /// replacement on the next ShowRelatedEvents call.
        /// </summary>
        private RelatedEventShowProcess _activeShowRelatedEvents = null;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The node to show information details
        /// </summary>
        public InventoryTreeNode SelectedNode
        {
            get { return m_selectedNode; }
            set { m_selectedNode = value; }
        }
        /// <summary>
        /// Header label of task panel
        /// </summary>
        public HeaderLabel HeaderLabel
        {
            get { return m_headerLabel; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DetailsTaskView()
        {
            // Must run first, because every following line touches controls that
            // InitializeComponent creates.
            InitializeComponent();

            m_headerLabel.Caption = PluginResource.DetailsTaskView_Task;
            m_headerLabel.ShowCloseButton();

            //enable autosize
            _pnlDescription.AutoSize = true;
            _pnlRelatedEvents.AutoSize = true;
            // Replaces row style 0 in place, so these panels must already carry at least one row
            // style from their resources.
            _pnlTechnicalDetails.RowStyles[0] = new RowStyle(SizeType.AutoSize);
            _pnlRelatedEvents.RowStyles[0] = new RowStyle(SizeType.AutoSize);
            _pnlTechnicalDetails.AutoSize = true;

            //limit score height
            Height = 150;

            //combine frame to editfields
            _staticFrame.ColumnStyles[1] = new ColumnStyle(SizeType.AutoSize);
        }

        /// <summary>
        /// Clears controls
        /// </summary>
        /// <param name="parent">Control to clear</param>
        private static void Clear(Control parent)
        {
            // The children are copied to an array before the collection is cleared, so the loop
            // below can dispose each one after it has been detached.
            Control[] controls = new Control[parent.Controls.Count];
            parent.Controls.CopyTo(controls, 0);
            parent.Controls.Clear();
            foreach (Control control in controls)
            {
                control.Dispose();
            }
        }

        /// <summary>
        /// Removes content of panels
        /// </summary>
        private static void ClearTable(TableLayoutPanel panel)
        {
            Clear(panel);

            // Zeroing the counts lets DisplayRelatedEvents grow the related table again from the
            // event count of the next list.
            panel.ColumnCount = 0;
            panel.RowCount = 0;
        }

        #region public functions

        /// <summary>
        /// Removes all detail contents. Hides details panel.
        /// </summary>
        public void RemoveDetails()
        {
            ClearTable(_pnlDescription);
            ClearTable(_pnlRelatedEvents);
            ClearTable(_pnlTechnicalDetails);

            _btnRelatedEvents.Visible = false;
            // Resets the radio pair to its designer state, with related events selected and
            // technical details not selected.
            _btnRelatedEvents.Checked = true;
            _btnTechnicalDetails.Visible = false;
            _btnTechnicalDetails.Checked = false;

            _staticScroll.Visible = false;
            _lblView.Visible = false;
            _lblDetailHeader.Visible = false;

            _activeEvent = null;
            _activeTask = null;

            // Nothing is loading after a reset, so UpdateTabs may act on the next call.
            _loading = false;
        }

        /// <summary>
        /// Displays Task header into details panel.
        /// </summary>
        /// <param name="ti">TaskInfo</param>
        /// <param name="name">Task name</param>
        /// <param name="target">Task target</param>
        /// <param name="status">Task status</param>
        /// <param name="reason">Task initiated by</param>
        public void ShowTask(TaskInfo ti, string name, string target, string status, string reason)
        {
            // Stays set until DisplayRelatedEvents reaches its finally block or RemoveDetails
            // runs; until then UpdateTabs does nothing.
            _loading = true;

            bool showTarget = !string.IsNullOrEmpty(target);

            _pnlTaskHeader.SuspendLayout();
            _lblTaskName.Text = name;
            if (showTarget) _lblTaskTarget.Text = target;
            _lblTaskInitiatedBy.Text = reason;
            _lblTaskStatus.Text = status;
            // A task error replaces the status text given by the caller with the multi-line fault
            // text from GetErrorText.
            if (ti.Error != null)
            {
                _lblTaskStatus.Text = DetailsTaskView.GetErrorText(ti.Error);
            }
            _pnlTaskTarget.Visible = showTarget;

            _pnlTaskDetails.Visible = true;
            _pnlEventHeader.Visible = false;
            _lblDescription.Visible = false;
            _pnlDescription.Visible = false;
            _pnlTaskHeader.ResumeLayout();

            _staticScroll.Visible = true;

            _activeEvent = null;
            _activeTask = ti;

            // Related events are fetched for the task's chain. With _activeEvent null, no event is
            // skipped from the list.
            ShowRelatedEvents(ti.EventChainId);
            DetailsTaskView.AutoDockResize(_pnlEventHeader);
        }

        /// <summary>
        /// Displayes all related events of chain. requires GetData.
        /// </summary>
        /// <param name="eventChainId">ChainId to display</param>
        public void ShowRelatedEvents(int eventChainId)
        {

            // Each call builds a fresh process. It passes the previously active one to Run along
            // with the new one, then records the new one so the next call can pass it in turn.
            RelatedEventShowProcess process = new RelatedEventShowProcess(this);
            process.EventChainId = eventChainId;
            process.Completed = null;
            CancelableProcess.Run(_activeShowRelatedEvents, process);
            _activeShowRelatedEvents = process;

        }

        private void DisplayRelatedEvents(EventArray events)
        {
            int row = 0;
            try
            {
                // The panel is emptied first, so an empty array, or the lone-event early return,
                // leaves no stale rows behind.
                Clear(_pnlRelatedEvents);


                if (events.Count > 0)
                {
                    //Do not display chain if theres just one event which is being currenlty displayed
                    if (events.Count == 1 && _activeEvent != null && _activeEvent.Key == events[0].Key)
                    {
                        return;
                    }

                    List<Control> controls = new List<Control>();

                    //add rows to table
                    if (_pnlRelatedEvents.RowCount < events.Count)
                        _pnlRelatedEvents.RowCount = events.Count;

                    while (_pnlRelatedEvents.RowStyles.Count < events.Count)
                    {
                        //automatic height!
                        _pnlRelatedEvents.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    }

                    // row advances only when ShowEvent actually emits a row. Example: for events
                    // A, B, C where B formats to an empty description, A lands in row 0 and C in
                    // row 1.
                    foreach (Vmomi.Event.Event e in events)
                    {
                        //skip active event
                        if (_activeEvent == null || e.Key != _activeEvent.Key)
                        {
                            if (ShowEvent(_pnlRelatedEvents, controls, row, e, false))
                                row++;
                        }
                    }

                    // All rows are attached in one AddRange after the list is built, not one
                    // control at a time.
                    _pnlRelatedEvents.Controls.AddRange(controls.ToArray());

                }
            }
            catch (Exception exc)
            {
                // A failure while building rows is shown in a dialog; the finally block below
                // still restores layout and the detail buttons.
                Dialogs.ShowException(exc);
            }
            finally
            {
                _pnlRelatedEvents.ResumeLayout();

                // Clearing _loading only after the list is built lets UpdateTabs switch panel
                // visibility on the final contents. It runs on every path, the early return for a
                // lone event included.
                _loading = false;

                EnableDetailButtons();
                UpdateTabs();
            }
        }

        /// <summary>
        /// Builds one table row as three cells: icon in column 0, creation time in column 1,
        /// description in column 2. It appends them to controls and leaves attaching them to the
        /// caller. Returns true only when a row was produced; force keeps the row even with an
        /// empty description.
        /// </summary>
        private bool ShowEvent(TableLayoutPanel panel, List<Control> controls, int row, Vmomi.Event.Event e, bool force)
        {

            // The description label
            Label description = new Label();
            description.UseMnemonic = false;
            description.AutoSize = true;

            // The description is looked up for every event, but it is used only for types other
            // than ExtendedEvent and EventEx. Those two types take the message the server has
            // already formatted.
            EventDescription.EventDetail eventDescription = m_selectedNode.Owner.Service.VCService.EntityDescriptions.GetEventDescription(e);
            string text;
            if (e is ExtendedEvent || e is EventEx)
            {
                text = e.FullFormattedMessage;
            }
            else
            {
                VpxDebug.Assert(eventDescription != null);
                // For other event types the text is a template whose {placeholders}
                // FormatLabelDescription fills in from the event's arguments.
                text = eventDescription.FullFormat;
            }

            // The time cell ends in ", " so it reads as a prefix to the description beside it.
            string createdtimeLabelText = e.CreatedTime.ToString() + ", ";
            description.Text = text;
            // The label text is set before formatting, but FormatLabelDescription overwrites it
            // with the substituted text, and that result drives the empty check below.
            FormatLabelDescription(e, text, description, this.SelectedNode.Owner.Service.VCService);
            // If the description is empty, don't display the event in the recent
            // task list
            if (description.Text.Length > 0 || force)
            {
                PictureBox icon = new PictureBox();
                icon.Image = PluginResource.icon_Events;
                icon.SizeMode = PictureBoxSizeMode.AutoSize;
                icon.Margin = new Padding(0, 0, 4, 0);
                panel.SetCellPosition(icon, new TableLayoutPanelCellPosition(0, row));

                Label time = CreateLabel(createdtimeLabelText);
                time.AutoSize = true;
                time.TextAlign = ContentAlignment.TopLeft;
                time.Margin = new Padding(0, 0, 0, 0);
                panel.SetCellPosition(time, new TableLayoutPanelCellPosition(1, row));
                controls.Add(time);

                description.Margin = new Padding(0, 0, 0, 0);
                pellaZa.Common.Helper.CalcSize(description, false, true);
                // Fill docking with top-left alignment lets the wrapped text grow the AutoSize row
                // downward.
                description.Dock = DockStyle.Fill;
                description.TextAlign = ContentAlignment.TopLeft;

                controls.Add(icon);
                controls.Add(description);
                panel.SetCellPosition(description, new TableLayoutPanelCellPosition(2, row));

                return true;
            }
            else
                description.Dispose();
            return false;
        }

        /// <summary>
        /// Displaye event header into details panel
        /// </summary>
        /// <param name="evt">Event or null</param>
        /// <param name="type">Event type</param>
        /// <param name="user">User</param>
        /// <param name="time">Time</param>
        /// <param name="task">Task</param>
        /// <param name="target">Target</param>
        public void ShowEvent(Vmomi.Event.Event evt, string type, string user, string time, string task, string target)
        {
            // Held until the related list is built, as in ShowTask; the header-only path below
            // returns without starting a lookup.
            _loading = true;

            bool ShowUser = !string.IsNullOrEmpty(user);
            bool ShowTask = !string.IsNullOrEmpty(task);
            bool ShowTarget = !string.IsNullOrEmpty(target);

            _pnlEventHeader.SuspendLayout();
            _lblEventType.Text = type;
            if (ShowUser) _lblEventUser.Text = user;
            _lblEventTime.Text = time;
            if (ShowTask) _lblEventTask.Text = task;
            if (ShowTarget) _lblEventTarget.Text = target;

            _pnlEventTarget.Visible = ShowTarget;
            _pnlEventTask.Visible = ShowTask;
            _pnlEventUser.Visible = ShowUser;
            _pnlTaskDetails.Visible = false;

            _pnlEventHeader.Visible = true;
            // With no event object, the description label and panel stay hidden and only the
            // header fields appear.
            _lblDescription.Visible = (evt != null);
            _pnlDescription.Visible = (evt != null);
            _pnlEventHeader.ResumeLayout();

            _staticScroll.Visible = true;

            // Set before ShowRelatedEvents runs, so the later DisplayRelatedEvents call leaves
            // this event out of the chain list.
            _activeEvent = evt;
            _activeTask = null;

            if (evt == null)
                return; // show only header


            Clear(_pnlDescription);

            List<Control> controls = new List<Control>();
            // force is true, so the main event always gets its row even when its formatted
            // description is empty.
            ShowEvent(_pnlDescription, controls, 0, evt, true);
            _pnlDescription.Controls.AddRange(controls.ToArray());

            ShowRelatedEvents(evt.ChainId);
            DetailsTaskView.AutoDockResize(_pnlEventHeader);

        }

        #endregion

        /// <summary>
        /// Replaces each {placeholder} in text with a value from Common.Helper.GetEventArgs,
        /// unescapes that value, and writes the result to label.Text. A placeholder whose value
        /// comes back empty is removed from the text, not kept.
        /// </summary>
        public static void FormatLabelDescription(Vmomi.Event.Event e, string text, Label label, VmomiSupport.Service service)
        {
            // Placeholders are braces around letters, digits, '.', ':' and '@', e.g. "{vm.name}". A
            // brace pair holding anything else stays in the text unchanged.
            Regex regex = new Regex("{[0-9a-zA-Z.:@]+}");
            MatchCollection matches = regex.Matches(text);
            foreach (Match match in matches)
            {
                // Strips the braces: "{vm.name}" becomes "vm.name".
                string replace = match.Value.Substring(1, match.Value.Length - 2);
                if (replace.Trim().Length == 0)
                {
                    continue;
                }
                string name = "";
                string value = "";
                string label2 = "";
                int pos = replace.IndexOf("@");
                // pos > 0 requires at least one character before '@'. For a leading '@', such as
                // "{@x}", pos is 0 and the whole inner text is passed on unsplit.
                if (pos > 0)
                {
                    label2 = replace.Substring(pos + 1);
                    // For "{vm:@entity}", pos is 3, so label2 becomes "entity" and replace becomes
                    // "vm"; a ':' just before '@' is dropped along with it.
                    replace = replace.Substring(0, replace[pos - 1] == ':' ? pos - 1 : pos);//Also remove the ':'
                }


                Common.Helper.GetEventArgs(e, replace, ref value, ref name, label2, service);
                if (value.Length > 0)
                    value = VpxClientCommon.Util.Helper.UnescapeSpecialCharacters(value);

                // string.Replace swaps every copy of the placeholder at once. When the same
                // placeholder occurs twice, the second match finds nothing left and is skipped.
                if (text.IndexOf(match.Value) != -1)
                    text = text.Replace(match.Value, value);
            }
            label.Text = text;
        }

        /// <summary>
        /// Builds an auto-sized label in the default font with the given style; the one-argument
        /// overload below uses the regular style.
        /// </summary>
        private static Label CreateLabel(string text, FontStyle fs)
        {
            return new Label { Text = text, Font = pellaZa.Common.Helper.CreateDefaultFont(fs), AutoSize = true };
        }

        private static Label CreateLabel(string text)
        {
            return CreateLabel(text, FontStyle.Regular);
        }

        /// <summary>
        /// Decides the detail header from what DisplayRelatedEvents just attached. If the related
        /// table holds any controls, the header label shows the related-events button text plus a
        /// colon, and the related panel is made visible.
        /// </summary>
        private void EnableDetailButtons()
        {
            // Counts the controls actually attached, so a chain whose only rows were skipped for
            // empty descriptions counts as having no related content.
            bool relatedContentVisible = _pnlRelatedEvents.Controls.Count > 0;
            bool techDetailsVisible = false;
            if (relatedContentVisible)
            {
                if (techDetailsVisible)
                {
                    // two tabs
                    _btnRelatedEvents.Visible = true;
                    _btnTechnicalDetails.Visible = true;
                    _btnRelatedEvents.Checked = true;
                    _lblView.Visible = true;
                    _lblDetailHeader.Visible = false;
                    return;
                }
            }

            _btnRelatedEvents.Visible = false;
            _btnTechnicalDetails.Visible = false;
            _lblView.Visible = false;
            // The header label is shown only when there is content to title.
            _lblDetailHeader.Visible = relatedContentVisible || techDetailsVisible;

            if (relatedContentVisible)
            {
                // Example: if the button text is "X", the header reads "X:".
                _lblDetailHeader.Text = _btnRelatedEvents.Text + ":";
                _pnlRelatedEvents.Visible = true;
            }
            if (techDetailsVisible)
            {
                _lblDetailHeader.Text = _btnTechnicalDetails.Text + ":";
                _pnlTechnicalDetails.Visible = true;
            }
        }
        /// <summary>
        /// Once loading has ended and no single header label is shown, each panel is visible only
        /// when its radio button is both visible and checked.
        /// </summary>
        private void UpdateTabs()
        {
            if (_loading)
                return;
            if (!_lblDetailHeader.Visible)
            {
                _pnlRelatedEvents.Visible = _btnRelatedEvents.Checked && _btnRelatedEvents.Visible;
                _pnlTechnicalDetails.Visible = _btnTechnicalDetails.Checked && _btnTechnicalDetails.Visible;
            }
        }

        /// <summary>
        /// Returns the multi-line fault text. If building it throws, the exception is logged and an
        /// empty string is returned, which leaves the status label blank.
        /// </summary>
        private static string GetErrorText(MethodFault fault)
        {
            string result = string.Empty;
            try
            {
                result = FaultParser.BuildMuitilineText(fault);
            }
            catch (Exception e)
            {
                VirtualInfrastructure.Utils.Log.Trace(e);
            }
            return result;
        }

        /// <summary>
        /// Resizes dock max or auto to contents.
        /// </summary>
        /// <param name="c">Control to resize</param>
        public static void AutoDockResize(Control c)
        {
            // A hidden control is left at its current size.
            if (!c.Visible)
                return;

            if (c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom)
            {

                int bottom = 0;

                foreach (Control sub in c.Controls)
                {
                    if (sub.Visible && bottom < sub.Bottom)
                        bottom = sub.Bottom;
                }

                if (c.Height != bottom)
                    c.Height = bottom;
            }
            else if (c.Dock == DockStyle.Left || c.Dock == DockStyle.Right)
            {
                int right = 0;

                foreach (Control sub in c.Controls)
                {
                    if (sub.Visible && right < sub.Right)
                        right = sub.Right;
                }

                if (c.Width != right)
                    c.Width = right;
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here; child controls go through
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailsTaskView));
            this._staticScroll = new System.Windows.Forms.Panel();
            this._staticFrame = new System.Windows.Forms.TableLayoutPanel();
            this._lnkAssistance = new EvteTo.CustomControls.LinkLabelEx();
            this._pnlDetailsHeader = new System.Windows.Forms.TableLayoutPanel();
            this._btnTechnicalDetails = new System.Windows.Forms.RadioButton();
            this._btnRelatedEvents = new System.Windows.Forms.RadioButton();
            this._lblView = new System.Windows.Forms.Label();
            this._lblDetailHeader = new System.Windows.Forms.Label();
            this._pnlTechnicalDetails = new System.Windows.Forms.TableLayoutPanel();
            this._pnlRelatedEvents = new System.Windows.Forms.TableLayoutPanel();
            this._pnlDescription = new System.Windows.Forms.TableLayoutPanel();
            this._lblDescription = new System.Windows.Forms.Label();
            this._pnlEventHeader = new System.Windows.Forms.FlowLayoutPanel();
            this._pnlEventType = new System.Windows.Forms.TableLayoutPanel();
            this._lblEventType = new System.Windows.Forms.Label();
            this._staticEventType = new System.Windows.Forms.Label();
            this._pnlEventUser = new System.Windows.Forms.TableLayoutPanel();
            this._lblEventUser = new System.Windows.Forms.Label();
            this._staticEventUser = new System.Windows.Forms.Label();
            this._pnlEventTime = new System.Windows.Forms.TableLayoutPanel();
            this._lblEventTime = new System.Windows.Forms.Label();
            this._staticEventTime = new System.Windows.Forms.Label();
            this._pnlEventTask = new System.Windows.Forms.TableLayoutPanel();
            this._lblEventTask = new System.Windows.Forms.Label();
            this._staticEventTask = new System.Windows.Forms.Label();
            this._pnlEventTarget = new System.Windows.Forms.TableLayoutPanel();
            this._lblEventTarget = new System.Windows.Forms.Label();
            this._staticEventTarget = new System.Windows.Forms.Label();
            this._pnlTaskDetails = new System.Windows.Forms.TableLayoutPanel();
            this._pnlTaskStatus = new System.Windows.Forms.TableLayoutPanel();
            this._staticTaskStatus = new System.Windows.Forms.Label();
            this._lblTaskStatus = new System.Windows.Forms.Label();
            this._pnlTaskHeader = new System.Windows.Forms.FlowLayoutPanel();
            this._pnlTaskName = new System.Windows.Forms.TableLayoutPanel();
            this._staticTaskName = new System.Windows.Forms.Label();
            this._lblTaskName = new System.Windows.Forms.Label();
            this._pnlTaskTarget = new System.Windows.Forms.TableLayoutPanel();
            this._staticTaskTarget = new System.Windows.Forms.Label();
            this._lblTaskTarget = new System.Windows.Forms.Label();
            this._pnlTaskInitiatedBy = new System.Windows.Forms.TableLayoutPanel();
            this._staticTaskInitiatedBy = new System.Windows.Forms.Label();
            this._lblTaskInitiatedBy = new System.Windows.Forms.Label();
            this.m_headerLabel = new pellaZa.Common.Controls.HeaderLabel();
            this._staticScroll.SuspendLayout();
            this._staticFrame.SuspendLayout();
            this._pnlDetailsHeader.SuspendLayout();
            this._pnlEventHeader.SuspendLayout();
            this._pnlEventType.SuspendLayout();
            this._pnlEventUser.SuspendLayout();
            this._pnlEventTime.SuspendLayout();
            this._pnlEventTask.SuspendLayout();
            this._pnlEventTarget.SuspendLayout();
            this._pnlTaskDetails.SuspendLayout();
            this._pnlTaskStatus.SuspendLayout();
            this._pnlTaskHeader.SuspendLayout();
            this._pnlTaskName.SuspendLayout();
            this._pnlTaskTarget.SuspendLayout();
            this._pnlTaskInitiatedBy.SuspendLayout();
            this.SuspendLayout();
            // 
            // _staticScroll
            // 
            this._staticScroll.Controls.Add(this._staticFrame);
            resources.ApplyResources(this._staticScroll, "_staticScroll");
            this._staticScroll.Name = "_staticScroll";
            // 
            // _staticFrame
            // 
            resources.ApplyResources(this._staticFrame, "_staticFrame");
            this._staticFrame.Controls.Add(this._lnkAssistance, 1, 0);
            this._staticFrame.Controls.Add(this._pnlDetailsHeader, 0, 4);
            this._staticFrame.Controls.Add(this._pnlTechnicalDetails, 0, 6);
            this._staticFrame.Controls.Add(this._pnlRelatedEvents, 0, 5);
            this._staticFrame.Controls.Add(this._pnlDescription, 0, 3);
            this._staticFrame.Controls.Add(this._lblDescription, 0, 2);
            this._staticFrame.Controls.Add(this._pnlEventHeader, 0, 1);
            this._staticFrame.Controls.Add(this._pnlTaskDetails, 0, 0);
            this._staticFrame.Name = "_staticFrame";
            // 
            // _lnkAssistance
            // 
            resources.ApplyResources(this._lnkAssistance, "_lnkAssistance");
            this._lnkAssistance.Name = "_lnkAssistance";
            this._staticFrame.SetRowSpan(this._lnkAssistance, 2);
            this._lnkAssistance.TabStop = true;
            // 
            // _pnlDetailsHeader
            // 
            resources.ApplyResources(this._pnlDetailsHeader, "_pnlDetailsHeader");
            this._pnlDetailsHeader.Controls.Add(this._btnTechnicalDetails, 2, 0);
            this._pnlDetailsHeader.Controls.Add(this._btnRelatedEvents, 1, 0);
            this._pnlDetailsHeader.Controls.Add(this._lblView, 0, 0);
            this._pnlDetailsHeader.Controls.Add(this._lblDetailHeader, 3, 0);
            this._pnlDetailsHeader.Name = "_pnlDetailsHeader";
            // 
            // _btnTechnicalDetails
            // 
            resources.ApplyResources(this._btnTechnicalDetails, "_btnTechnicalDetails");
            this._btnTechnicalDetails.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this._btnTechnicalDetails.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ButtonShadow;
            this._btnTechnicalDetails.Name = "_btnTechnicalDetails";
            this._btnTechnicalDetails.UseVisualStyleBackColor = false;
            // 
            // _btnRelatedEvents
            // 
            resources.ApplyResources(this._btnRelatedEvents, "_btnRelatedEvents");
            this._btnRelatedEvents.Checked = true;
            this._btnRelatedEvents.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this._btnRelatedEvents.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ButtonShadow;
            this._btnRelatedEvents.Name = "_btnRelatedEvents";
            this._btnRelatedEvents.TabStop = true;
            this._btnRelatedEvents.UseVisualStyleBackColor = false;
            // 
            // _lblView
            // 
            resources.ApplyResources(this._lblView, "_lblView");
            this._lblView.Name = "_lblView";
            // 
            // _lblDetailHeader
            // 
            resources.ApplyResources(this._lblDetailHeader, "_lblDetailHeader");
            this._lblDetailHeader.Name = "_lblDetailHeader";
            // 
            // _pnlTechnicalDetails
            // 
            resources.ApplyResources(this._pnlTechnicalDetails, "_pnlTechnicalDetails");
            this._pnlTechnicalDetails.Name = "_pnlTechnicalDetails";
            // 
            // _pnlRelatedEvents
            // 
            resources.ApplyResources(this._pnlRelatedEvents, "_pnlRelatedEvents");
            this._pnlRelatedEvents.Name = "_pnlRelatedEvents";
            // 
            // _pnlDescription
            // 
            resources.ApplyResources(this._pnlDescription, "_pnlDescription");
            this._pnlDescription.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this._pnlDescription.Name = "_pnlDescription";
            // 
            // _lblDescription
            // 
            resources.ApplyResources(this._lblDescription, "_lblDescription");
            this._lblDescription.Name = "_lblDescription";
            // 
            // _pnlEventHeader
            // 
            resources.ApplyResources(this._pnlEventHeader, "_pnlEventHeader");
            this._pnlEventHeader.Controls.Add(this._pnlEventType);
            this._pnlEventHeader.Controls.Add(this._pnlEventUser);
            this._pnlEventHeader.Controls.Add(this._pnlEventTime);
            this._pnlEventHeader.Controls.Add(this._pnlEventTask);
            this._pnlEventHeader.Controls.Add(this._pnlEventTarget);
            this._pnlEventHeader.Name = "_pnlEventHeader";
            // 
            // _pnlEventType
            // 
            resources.ApplyResources(this._pnlEventType, "_pnlEventType");
            this._pnlEventType.Controls.Add(this._lblEventType, 1, 0);
            this._pnlEventType.Controls.Add(this._staticEventType, 0, 0);
            this._pnlEventType.Name = "_pnlEventType";
            // 
            // _lblEventType
            // 
            resources.ApplyResources(this._lblEventType, "_lblEventType");
            this._lblEventType.Name = "_lblEventType";
            // 
            // _staticEventType
            // 
            resources.ApplyResources(this._staticEventType, "_staticEventType");
            this._staticEventType.Name = "_staticEventType";
            // 
            // _pnlEventUser
            // 
            resources.ApplyResources(this._pnlEventUser, "_pnlEventUser");
            this._pnlEventUser.Controls.Add(this._lblEventUser, 1, 0);
            this._pnlEventUser.Controls.Add(this._staticEventUser, 0, 0);
            this._pnlEventUser.Name = "_pnlEventUser";
            // 
            // _lblEventUser
            // 
            resources.ApplyResources(this._lblEventUser, "_lblEventUser");
            this._lblEventUser.Name = "_lblEventUser";
            // 
            // _staticEventUser
            // 
            resources.ApplyResources(this._staticEventUser, "_staticEventUser");
            this._staticEventUser.Name = "_staticEventUser";
            // 
            // _pnlEventTime
            // 
            resources.ApplyResources(this._pnlEventTime, "_pnlEventTime");
            this._pnlEventTime.Controls.Add(this._lblEventTime, 1, 0);
            this._pnlEventTime.Controls.Add(this._staticEventTime, 0, 0);
            this._pnlEventTime.Name = "_pnlEventTime";
            // 
            // _lblEventTime
            // 
            resources.ApplyResources(this._lblEventTime, "_lblEventTime");
            this._lblEventTime.Name = "_lblEventTime";
            // 
            // _staticEventTime
            // 
            resources.ApplyResources(this._staticEventTime, "_staticEventTime");
            this._staticEventTime.Name = "_staticEventTime";
            // 
            // _pnlEventTask
            // 
            resources.ApplyResources(this._pnlEventTask, "_pnlEventTask");
            this._pnlEventTask.Controls.Add(this._lblEventTask, 1, 0);
            this._pnlEventTask.Controls.Add(this._staticEventTask, 0, 0);
            this._pnlEventTask.Name = "_pnlEventTask";
            // 
            // _lblEventTask
            // 
            resources.ApplyResources(this._lblEventTask, "_lblEventTask");
            this._lblEventTask.Name = "_lblEventTask";
            // 
            // _staticEventTask
            // 
            resources.ApplyResources(this._staticEventTask, "_staticEventTask");
            this._staticEventTask.Name = "_staticEventTask";
            // 
            // _pnlEventTarget
            // 
            resources.ApplyResources(this._pnlEventTarget, "_pnlEventTarget");
            this._pnlEventTarget.Controls.Add(this._lblEventTarget, 1, 0);
            this._pnlEventTarget.Controls.Add(this._staticEventTarget, 0, 0);
            this._pnlEventTarget.Name = "_pnlEventTarget";
            // 
            // _lblEventTarget
            // 
            resources.ApplyResources(this._lblEventTarget, "_lblEventTarget");
            this._lblEventTarget.Name = "_lblEventTarget";
            this._lblEventTarget.TabStop = true;
            // 
            // _staticEventTarget
            // 
            resources.ApplyResources(this._staticEventTarget, "_staticEventTarget");
            this._staticEventTarget.Name = "_staticEventTarget";
            // 
            // _pnlTaskDetails
            // 
            resources.ApplyResources(this._pnlTaskDetails, "_pnlTaskDetails");
            this._pnlTaskDetails.Controls.Add(this._pnlTaskStatus, 0, 1);
            this._pnlTaskDetails.Controls.Add(this._pnlTaskHeader, 0, 0);
            this._pnlTaskDetails.Name = "_pnlTaskDetails";
            // 
            // _pnlTaskStatus
            // 
            resources.ApplyResources(this._pnlTaskStatus, "_pnlTaskStatus");
            this._pnlTaskStatus.Controls.Add(this._staticTaskStatus, 0, 0);
            this._pnlTaskStatus.Controls.Add(this._lblTaskStatus, 1, 0);
            this._pnlTaskStatus.Name = "_pnlTaskStatus";
            // 
            // _staticTaskStatus
            // 
            resources.ApplyResources(this._staticTaskStatus, "_staticTaskStatus");
            this._staticTaskStatus.Name = "_staticTaskStatus";
            // 
            // _lblTaskStatus
            // 
            resources.ApplyResources(this._lblTaskStatus, "_lblTaskStatus");
            this._lblTaskStatus.Name = "_lblTaskStatus";
            // 
            // _pnlTaskHeader
            // 
            resources.ApplyResources(this._pnlTaskHeader, "_pnlTaskHeader");
            this._pnlTaskHeader.Controls.Add(this._pnlTaskName);
            this._pnlTaskHeader.Controls.Add(this._pnlTaskTarget);
            this._pnlTaskHeader.Controls.Add(this._pnlTaskInitiatedBy);
            this._pnlTaskHeader.Name = "_pnlTaskHeader";
            // 
            // _pnlTaskName
            // 
            resources.ApplyResources(this._pnlTaskName, "_pnlTaskName");
            this._pnlTaskName.Controls.Add(this._staticTaskName, 0, 0);
            this._pnlTaskName.Controls.Add(this._lblTaskName, 1, 0);
            this._pnlTaskName.Name = "_pnlTaskName";
            // 
            // _staticTaskName
            // 
            resources.ApplyResources(this._staticTaskName, "_staticTaskName");
            this._staticTaskName.Name = "_staticTaskName";
            // 
            // _lblTaskName
            // 
            resources.ApplyResources(this._lblTaskName, "_lblTaskName");
            this._lblTaskName.Name = "_lblTaskName";
            // 
            // _pnlTaskTarget
            // 
            resources.ApplyResources(this._pnlTaskTarget, "_pnlTaskTarget");
            this._pnlTaskTarget.Controls.Add(this._staticTaskTarget, 0, 0);
            this._pnlTaskTarget.Controls.Add(this._lblTaskTarget, 1, 0);
            this._pnlTaskTarget.Name = "_pnlTaskTarget";
            // 
            // _staticTaskTarget
            // 
            resources.ApplyResources(this._staticTaskTarget, "_staticTaskTarget");
            this._staticTaskTarget.Name = "_staticTaskTarget";
            // 
            // _lblTaskTarget
            // 
            resources.ApplyResources(this._lblTaskTarget, "_lblTaskTarget");
            this._lblTaskTarget.Name = "_lblTaskTarget";
            this._lblTaskTarget.TabStop = true;
            // 
            // _pnlTaskInitiatedBy
            // 
            resources.ApplyResources(this._pnlTaskInitiatedBy, "_pnlTaskInitiatedBy");
            this._pnlTaskInitiatedBy.Controls.Add(this._staticTaskInitiatedBy, 0, 0);
            this._pnlTaskInitiatedBy.Controls.Add(this._lblTaskInitiatedBy, 1, 0);
            this._pnlTaskInitiatedBy.Name = "_pnlTaskInitiatedBy";
            // 
            // _staticTaskInitiatedBy
            // 
            resources.ApplyResources(this._staticTaskInitiatedBy, "_staticTaskInitiatedBy");
            this._staticTaskInitiatedBy.Name = "_staticTaskInitiatedBy";
            // 
            // _lblTaskInitiatedBy
            // 
            resources.ApplyResources(this._lblTaskInitiatedBy, "_lblTaskInitiatedBy");
            this._lblTaskInitiatedBy.Name = "_lblTaskInitiatedBy";
            // 
            // m_headerLabel
            // 
            this.m_headerLabel.BorderStyle_ = pellaZa.Common.Controls.HeaderLabel.Style.Box;
            this.m_headerLabel.Caption = null;
            this.m_headerLabel.CaptionTextAlign = pellaZa.Common.Controls.HeaderLabel.TextAlign.Left;
            this.m_headerLabel.Closed = false;
            resources.ApplyResources(this.m_headerLabel, "m_headerLabel");
            this.m_headerLabel.Name = "m_headerLabel";
            // 
            // DetailsTaskView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._staticScroll);
            this.Controls.Add(this.m_headerLabel);
            this.Name = "DetailsTaskView";
            this._staticScroll.ResumeLayout(false);
            this._staticScroll.PerformLayout();
            this._staticFrame.ResumeLayout(false);
            this._staticFrame.PerformLayout();
            this._pnlDetailsHeader.ResumeLayout(false);
            this._pnlDetailsHeader.PerformLayout();
            this._pnlEventHeader.ResumeLayout(false);
            this._pnlEventHeader.PerformLayout();
            this._pnlEventType.ResumeLayout(false);
            this._pnlEventType.PerformLayout();
            this._pnlEventUser.ResumeLayout(false);
            this._pnlEventUser.PerformLayout();
            this._pnlEventTime.ResumeLayout(false);
            this._pnlEventTime.PerformLayout();
            this._pnlEventTask.ResumeLayout(false);
            this._pnlEventTask.PerformLayout();
            this._pnlEventTarget.ResumeLayout(false);
            this._pnlEventTarget.PerformLayout();
            this._pnlTaskDetails.ResumeLayout(false);
            this._pnlTaskDetails.PerformLayout();
            this._pnlTaskStatus.ResumeLayout(false);
            this._pnlTaskStatus.PerformLayout();
            this._pnlTaskHeader.ResumeLayout(false);
            this._pnlTaskHeader.PerformLayout();
            this._pnlTaskName.ResumeLayout(false);
            this._pnlTaskName.PerformLayout();
            this._pnlTaskTarget.ResumeLayout(false);
            this._pnlTaskTarget.PerformLayout();
            this._pnlTaskInitiatedBy.ResumeLayout(false);
            this._pnlTaskInitiatedBy.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Ur controls
        private Label _lblView;
        private Label _lblDetailHeader;
        /// <summary>
        /// Holds the Related events and Technical details radio buttons, the View label, and the
        /// single detail header label in one row.
        /// </summary>
        private TableLayoutPanel _pnlDetailsHeader;
        private RadioButton _btnRelatedEvents;
        private RadioButton _btnTechnicalDetails;
        private TableLayoutPanel _pnlTechnicalDetails;
        private TableLayoutPanel _pnlDescription;
        private Label _lblDescription;
        private TableLayoutPanel _pnlRelatedEvents;
        private FlowLayoutPanel _pnlEventHeader;
        private TableLayoutPanel _pnlEventType;
        private Label _lblEventType;
        private Label _staticEventType;
        private TableLayoutPanel _pnlEventUser;
        private Label _lblEventUser;
        private Label _staticEventUser;
        private TableLayoutPanel _pnlEventTime;
        private Label _lblEventTime;
        private Label _staticEventTime;
        private TableLayoutPanel _pnlEventTask;
        private Label _lblEventTask;
        private Label _staticEventTask;
        private TableLayoutPanel _pnlEventTarget;
        private Label _lblEventTarget;
        private Label _staticEventTarget;
        private TableLayoutPanel _pnlTaskDetails;
        private Panel _staticScroll;
        /// <summary>
        /// Rows from top to bottom: task details (0), event header (1), description label (2),
        /// description panel (3), details header (4), related events (5), technical details (6).
        /// The assistance link sits in column 1 and spans rows 0 and 1.
        /// </summary>
        private TableLayoutPanel _staticFrame;
        private TableLayoutPanel _pnlTaskStatus;
        private Label _staticTaskStatus;
        private Label _lblTaskStatus;
        private FlowLayoutPanel _pnlTaskHeader;
        private TableLayoutPanel _pnlTaskName;
        private Label _staticTaskName;
        private Label _lblTaskName;
        private TableLayoutPanel _pnlTaskTarget;
        private Label _staticTaskTarget;
        private Label _lblTaskTarget;
        private TableLayoutPanel _pnlTaskInitiatedBy;
        private Label _staticTaskInitiatedBy;
        private Label _lblTaskInitiatedBy;

        private pellaZa.Common.Controls.HeaderLabel m_headerLabel;
        #endregion
        #region RelatedEventShowProcess

        /// <summary>
        /// CancelableProcess: Retrieve Related Events list
        /// </summary>
        public class RelatedEventShowProcess : CancelableProcess
        {

            /// <summary>
            /// The view whose SelectedNode supplies the event manager, and which receives the
            /// events read.
            /// </summary>
            private DetailsTaskView _view;
            private int _eventChainId;

            /// <summary>
            /// Context of process
            /// </summary>
            /// <param name="view">DetailsTaskView to update</param>
            public RelatedEventShowProcess(DetailsTaskView view)
            {
                _view = view;
            }

            /// <summary>
            /// EventChainId to retrieve
            /// </summary>
            public int EventChainId
            {
                get { return _eventChainId; }
                set { _eventChainId = value; }
            }

            /// <summary>
            /// Execute cancelable process
            /// </summary>
            protected override void DoRun()
            {
                // A chain id below 1, such as 0, completes at once without any server call, so
                // DisplayRelatedEvents is not called.
                if (_eventChainId < 1)
                {
                    OnCompletion();
                    return;
                }

                // The filter asks only for events in the given chain.
                EventFilterSpec filtering = new EventFilterSpec();
                filtering.EventChainId = _eventChainId;
                Vmomi.Event.EventManager evtManager = (Vmomi.Event.EventManager)
                    _view.SelectedNode.Owner.Service.VCService.ServiceInstanceContent.EventManager;
                // Asynchronous: the collector arrives in OnCreateCollector, not as a return value.
                evtManager.CreateCollector(filtering, new MethodInvocationReturnHandler(OnCreateCollector));
            }

            private EventHistoryCollector _historyCollector;
            private void OnCreateCollector(MethodInvocation mi)
            {
                // Stored before the cancel check, so DoCleanup, which removes it, sees the
                // collector whether or not the run was cancelled.
                _historyCollector = mi.ReturnValue as Vmomi.Event.EventHistoryCollector;

                if (HandleCancel())
                    return;

                if (mi.Error != null)
                {
                    // Unexpected
                    Dialogs.ShowException(mi.Error);
                    // An error ends the run after showing a dialog, without reading any events.
                    OnCompletion();
                    return;
                }
                if (_historyCollector == null)
                {
                    OnCompletion();
                    return;
                }
                // Requests up to 100 events in one call; no further pages are asked for, so longer
                // chains show at most 100 entries.
                _historyCollector.ReadNext(100, new MethodInvocationReturnHandler(OnReadNext));

            }
            private void OnReadNext(MethodInvocation mi)
            {
                try
                {
                    // When HandleCancel reports true, the view is left untouched; the finally
                    // block still completes the process.
                    if (HandleCancel())
                        return;

                    if (mi.Error != null)
                    {
                        // Unexpectederror
                        Dialogs.ShowException(mi.Error);
                        return;
                    }

                    // A null or non-array return value shows nothing, and DisplayRelatedEvents is
                    // not called.
                    Vmomi.Event.EventArray evList = mi.ReturnValue as Vmomi.Event.EventArray;
                    if (evList != null)
                    {
                        _view.DisplayRelatedEvents(evList);
                    }


                }
                finally
                {
                    // Completion runs on every path out of the try block, including cancellation
                    // and errors.
                    OnCompletion();
                }

            }
            /// <summary>
            /// Cleanups process
            /// </summary>
            protected override void DoCleanup()
            {
                if (_historyCollector != null)
                {
                    // Removes the server-side collector with no result handler; clearing the field
                    // afterwards keeps a second cleanup from removing it twice.
                    _historyCollector.Remove(null);
                    _historyCollector = null;
                }
            }

        }
        #endregion RelatedEvents
    }
}
