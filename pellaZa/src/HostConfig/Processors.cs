/*
 * Shows processor and system details for one selected host in a panel of labelled rows. Setting
 * SelectedHostNode fills the BIOS rows from the node's hardware data and the CPU and system rows
 * from its summary, then, while the panel is visible, subscribes to summary changes on the node.
 * Updates arrive in OnDataUpdate and go through Invoke to UpdateSummaryInfo, so only the summary
 * rows follow live changes. Hiding the panel drops the subscription, and showing it again
 * re-subscribes and re-reads the summary; mListenersAdded keeps the subscription from being added
 * twice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VirtualInfrastructure;

using EvteTo.CustomControls;

using static Vmomi.Core.PropertyCollector;
using Vmomi.Host;

using VmomiSupport;

using torveTia;

using pellaZa.Common;
using pellaZa.Common.Controls;

namespace pellaZa.HostConfig
{
   /// <summary>
   /// Summary description for Processors.
   /// </summary>
   internal class Processors : ViewEx
	{
		#region Designer telly
        private pellaZa.Common.Controls.HeaderLabel mGeneralHeaderLabel;
        private pellaZa.Common.Controls.HeaderLabel mSystemHeaderLabel;
        /// <summary>
        /// Every row starts at "--" from InitializeComponent and changes its text only through
        /// RowValue.
        /// </summary>
        private ConfigSummaryRow mRowModel;
        private ConfigSummaryRow mRowProcessorSpeed;
        private ConfigSummaryRow mRowProcessorSockets;
        private ConfigSummaryRow mProcessorCoresPerSocket;
        private ConfigSummaryRow mRowLogicalProcessors;
        private ConfigSummaryRow mRowManufacture;
        private ConfigSummaryRow mRowSystemModel;
        private ConfigSummaryRow mRowBiosVersion;
        private ConfigSummaryRow mRowReleaseDate;
        private pellaZa.Common.Controls.HeaderLabel mProcessorsHeaderLabel;
        #endregion

        public Processors()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        #region Data Update Members

        /// <summary>
        /// True while the Summary listener is registered on mHostNode; AddNodeListeners and
        /// RemoveNodeListeners check it, so a subscription is added at most once and removed only
        /// if present.
        /// </summary>
        private bool mListenersAdded = false;
        private HostSystemNode mHostNode;

        /// <summary>
        /// Gets or sets SelectedHostNode.
        /// Remember to set this property for this host node,
        /// since it determines what informatio to bring up.
        ///
        /// default: unset
        /// </summary>
        public HostSystemNode SelectedHostNode 
        {
        	get 
        	{
        		return mHostNode;
        	}
        	set 
        	{
                // Selecting the same node again, or passing null, changes nothing: the old node,
                // its subscription and the shown values all stay.
                if (mHostNode == value || value == null)
                {
                    return;
                }

                // The old node's listener must be removed before mHostNode is replaced, because
                // RemoveNodeListeners unsubscribes from whatever mHostNode holds at that moment.
                this.RemoveNodeListeners();
        		mHostNode = value;
        		this.AddNodeListeners();
        		// Both updates read the node's current cached data at once; the BIOS rows are
        		// filled only here, since the subscription covers the Summary property alone.
        		this.UpdateHardwareInfo(mHostNode.Hardware);
        		this.UpdateSummaryInfo(mHostNode.Summary);
		    }
		}

        /// <summary>
        /// Summary rows can be stale after the panel was hidden, so showing it re-reads
        /// mHostNode.Summary; AddNodeListeners runs first, and its own checks skip a second
        /// subscription.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Remove Node Listener if control not visible
            if (Visible && mHostNode != null)
            {
                // Control is going be visible, bring up latest data.
                AddNodeListeners();
                UpdateSummaryInfo(mHostNode.Summary);
            }
            else if (!Visible && mHostNode != null)
            {
                RemoveNodeListeners();
            }

            base.OnVisibleChanged(e);
        }

        private void AddNodeListeners()
        {
            // Subscribing only while visible keeps a hidden panel from receiving updates;
            // RefreshData after subscribing asks the node for data so the new listener gets a
            // first update.
            if (!mListenersAdded && mHostNode != null && Visible)
            {
                mHostNode.SubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary, new XhmUpdatesHandler(this.OnDataUpdate));
                // start to receive data
                mHostNode.RefreshData();
                mListenersAdded = true;
            }
        }

        private void RemoveNodeListeners()
        {
            if (mListenersAdded)
            {
                mHostNode.UnsubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary, new XhmUpdatesHandler(this.OnDataUpdate));
                mListenersAdded = false;
            }
        }

        /// <summary>
        /// Only modify updates for the currently selected node are used, and Invoke hands each row
        /// change to the control's UI thread.
        /// </summary>
        private void OnDataUpdate(XhmObjectUpdateArray updates)
        {
            foreach (XhmObjectUpdate update in updates)
            {
                // if 'update' belongs to this inventory node and
                // this is a Modify kind of update.
                if (update.Node == this.mHostNode && update.Kind_ == ObjectUpdate.Kind.modify)
                {
                    MethodInvoker uiAction = null;
                    Change change = null;

                    foreach (Change currentChange in update.ChangeSet)
                    {
                         change = currentChange;
                         if (change.Name == VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary)
                         {
                             // avoid creating new instance of MethodInvoker
                             // on every loop
                             if (uiAction == null)
                             {
                                 // The delegate is built once but captures the variable change,
                                 // not its value, so each synchronous Invoke sees the Summary
                                 // change of the current loop pass.
                                 uiAction = delegate
                                 { UpdateSummaryInfo(change.Val as Summary); } ;
                             }
                             Invoke(uiAction);
                         }
                    }
                }
            }
        }

        /// <summary>
        /// A missing summary or missing hardware block blanks the seven CPU and system rows but
        /// leaves the BIOS rows as they were.
        /// </summary>
        private void UpdateSummaryInfo(Summary summary)
        {
            if (summary == null || summary.Hardware == null)
            {
                this.mRowModel.RowValue = string.Empty;

                this.mRowProcessorSpeed.RowValue = string.Empty;
                this.mRowProcessorSockets.RowValue = string.Empty;
                this.mProcessorCoresPerSocket.RowValue = string.Empty;
                this.mRowLogicalProcessors.RowValue = string.Empty;

                this.mRowManufacture.RowValue = string.Empty;
                this.mRowSystemModel.RowValue = string.Empty;
            }
            else
            {
                // cpu info
                this.mRowModel.RowValue = summary.Hardware.CpuModel;

                // Cpu speed convert from MHZ to GHz
                float cpuMhz = summary.Hardware.CpuMhz / 1000.0f;
                // CpuMhz arrives in MHz, so 2394 becomes 2.394f before the resource format string
                // decides how it is printed.
                this.mRowProcessorSpeed.RowValue = string.Format(PluginResource.HostSummary_GHz, cpuMhz);

                this.mRowProcessorSockets.RowValue = summary.Hardware.NumCpuPkgs.ToString();
                // Integer division truncates: 12 cores over 2 packages shows 6, and 10 over 4
                // shows 2.
                this.mProcessorCoresPerSocket.RowValue = (summary.Hardware.NumCpuCores / summary.Hardware.NumCpuPkgs).ToString();
                this.mRowLogicalProcessors.RowValue = summary.Hardware.NumCpuThreads.ToString();

                // Processor type
                this.mRowManufacture.RowValue = summary.Hardware.Vendor;
                this.mRowSystemModel.RowValue = summary.Hardware.Model;
            }
        }

        /// <summary>
        /// Unlike the summary path, a null BIOS version or release date leaves that row's earlier
        /// text, such as the initial "--", instead of blanking it.
        /// </summary>
        private void UpdateHardwareInfo(HardwareInfo hardware)
        {
            if (hardware == null || hardware.BiosInfo == null)
            {
                this.mRowBiosVersion.RowValue = String.Empty;
                this.mRowReleaseDate.RowValue = String.Empty;
            }
            else
            {
                // BIOS Information
                BIOSInfo biosInfo = hardware.BiosInfo;
                if (biosInfo != null)
                {
                    if (biosInfo.BiosVersion != null)
                    {
                        this.mRowBiosVersion.RowValue = biosInfo.BiosVersion;
                    }
                    if (biosInfo.ReleaseDate != null)
                    {                            
                        // The release date is converted to UTC and printed with DateTime's
                        // default, culture-dependent ToString.
                        this.mRowReleaseDate.RowValue = biosInfo.ReleaseDate.Value.ToUniversalTime().ToString();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Unsubscribes from the last selected node whenever one was set, before the base class
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (mHostNode != null)
            {
                this.mHostNode.UnsubscribePropertyListener(VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary, new XhmUpdatesHandler(this.OnDataUpdate));
            }
            base.Dispose(disposing);
        }

        #region Designer methods
        /// <summary>
        /// Positions, sizes and captions of the rows and headers come from this class's resources
        /// via ApplyResources; only names, name column offsets and the "--" placeholder are set in
        /// code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Processors));
            this.mRowReleaseDate = new ConfigSummaryRow();
            this.mRowBiosVersion = new ConfigSummaryRow();
            this.mRowSystemModel = new ConfigSummaryRow();
            this.mRowManufacture = new ConfigSummaryRow();
            this.mRowLogicalProcessors = new ConfigSummaryRow();
            this.mProcessorCoresPerSocket = new ConfigSummaryRow();
            this.mRowProcessorSockets = new ConfigSummaryRow();
            this.mRowProcessorSpeed = new ConfigSummaryRow();
            this.mRowModel = new ConfigSummaryRow();
            this.mSystemHeaderLabel = new pellaZa.Common.Controls.HeaderLabel();
            this.mGeneralHeaderLabel = new pellaZa.Common.Controls.HeaderLabel();
            this.mProcessorsHeaderLabel = new pellaZa.Common.Controls.HeaderLabel();
            this.SuspendLayout();
            // 
            // mRowReleaseDate
            // 
            resources.ApplyResources(this.mRowReleaseDate, "mRowReleaseDate");
            this.mRowReleaseDate.Name = "mRowReleaseDate";
            this.mRowReleaseDate.NameLeft = 16;
            this.mRowReleaseDate.NameWidth = 200;
            this.mRowReleaseDate.RowValue = "--";
            // 
            // mRowBiosVersion
            // 
            resources.ApplyResources(this.mRowBiosVersion, "mRowBiosVersion");
            this.mRowBiosVersion.Name = "mRowBiosVersion";
            this.mRowBiosVersion.NameLeft = 16;
            this.mRowBiosVersion.NameWidth = 200;
            this.mRowBiosVersion.RowValue = "--";
            // 
            // mRowSystemModel
            // 
            resources.ApplyResources(this.mRowSystemModel, "mRowSystemModel");
            this.mRowSystemModel.Name = "mRowSystemModel";
            this.mRowSystemModel.NameLeft = 16;
            this.mRowSystemModel.NameWidth = 200;
            this.mRowSystemModel.RowValue = "--";
            // 
            // mRowManufacture
            // 
            resources.ApplyResources(this.mRowManufacture, "mRowManufacture");
            this.mRowManufacture.Name = "mRowManufacture";
            this.mRowManufacture.NameLeft = 16;
            this.mRowManufacture.NameWidth = 200;
            this.mRowManufacture.RowValue = "--";
            // 
            // mRowLogicalProcessors
            // 
            resources.ApplyResources(this.mRowLogicalProcessors, "mRowLogicalProcessors");
            this.mRowLogicalProcessors.Name = "mRowLogicalProcessors";
            this.mRowLogicalProcessors.NameLeft = 16;
            this.mRowLogicalProcessors.NameWidth = 200;
            this.mRowLogicalProcessors.RowValue = "--";
            // 
            // mProcessorCoresPerSocket
            // 
            resources.ApplyResources(this.mProcessorCoresPerSocket, "mProcessorCoresPerSocket");
            this.mProcessorCoresPerSocket.Name = "mProcessorCoresPerSocket";
            this.mProcessorCoresPerSocket.NameLeft = 16;
            this.mProcessorCoresPerSocket.NameWidth = 200;
            this.mProcessorCoresPerSocket.RowValue = "--";
            // 
            // mRowProcessorSockets
            // 
            resources.ApplyResources(this.mRowProcessorSockets, "mRowProcessorSockets");
            this.mRowProcessorSockets.Name = "mRowProcessorSockets";
            this.mRowProcessorSockets.NameLeft = 16;
            this.mRowProcessorSockets.NameWidth = 200;
            this.mRowProcessorSockets.RowValue = "--";
            // 
            // mRowProcessorSpeed
            // 
            resources.ApplyResources(this.mRowProcessorSpeed, "mRowProcessorSpeed");
            this.mRowProcessorSpeed.Name = "mRowProcessorSpeed";
            this.mRowProcessorSpeed.NameLeft = 16;
            this.mRowProcessorSpeed.NameWidth = 200;
            this.mRowProcessorSpeed.RowValue = "--";
            // 
            // mRowModel
            // 
            resources.ApplyResources(this.mRowModel, "mRowModel");
            this.mRowModel.Name = "mRowModel";
            this.mRowModel.NameLeft = 16;
            this.mRowModel.NameWidth = 200;
            this.mRowModel.RowValue = "--";
            // 
            // mSystemHeaderLabel
            // 
            resources.ApplyResources(this.mSystemHeaderLabel, "mSystemHeaderLabel");
            this.mSystemHeaderLabel.BorderStyle_ = pellaZa.Common.Controls.HeaderLabel.Style.DottedLine;
            this.mSystemHeaderLabel.CaptionTextAlign = pellaZa.Common.Controls.HeaderLabel.TextAlign.Left;
            this.mSystemHeaderLabel.Closed = false;
            this.mSystemHeaderLabel.Name = "mSystemHeaderLabel";
            // 
            // mGeneralHeaderLabel
            // 
            resources.ApplyResources(this.mGeneralHeaderLabel, "mGeneralHeaderLabel");
            this.mGeneralHeaderLabel.BorderStyle_ = pellaZa.Common.Controls.HeaderLabel.Style.DottedLine;
            this.mGeneralHeaderLabel.CaptionTextAlign = pellaZa.Common.Controls.HeaderLabel.TextAlign.Left;
            this.mGeneralHeaderLabel.Closed = false;
            this.mGeneralHeaderLabel.Name = "mGeneralHeaderLabel";
            // 
            // mProcessorsHeaderLabel
            // 
            resources.ApplyResources(this.mProcessorsHeaderLabel, "mProcessorsHeaderLabel");
            this.mProcessorsHeaderLabel.BorderStyle_ = pellaZa.Common.Controls.HeaderLabel.Style.Line;
            this.mProcessorsHeaderLabel.CaptionTextAlign = pellaZa.Common.Controls.HeaderLabel.TextAlign.Left;
            this.mProcessorsHeaderLabel.Closed = false;
            this.mProcessorsHeaderLabel.Name = "mProcessorsHeaderLabel";
            // 
            // Processors
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mRowReleaseDate);
            this.Controls.Add(this.mRowBiosVersion);
            this.Controls.Add(this.mRowSystemModel);
            this.Controls.Add(this.mRowManufacture);
            this.Controls.Add(this.mRowLogicalProcessors);
            this.Controls.Add(this.mProcessorCoresPerSocket);
            this.Controls.Add(this.mRowProcessorSockets);
            this.Controls.Add(this.mRowProcessorSpeed);
            this.Controls.Add(this.mRowModel);
            this.Controls.Add(this.mSystemHeaderLabel);
            this.Controls.Add(this.mGeneralHeaderLabel);
            this.Controls.Add(this.mProcessorsHeaderLabel);
            resources.ApplyResources(this, "$this");
            this.Name = "Processors";
            this.ResumeLayout(false);
        }
        #endregion
	}
}
