using System;
using System.Management;

using System.Windows.Forms;
using EvteTo.CustomControls;
using VpxClientCommon.Util;

using System.Drawing;
using Vmomi;
using VpxClientCommon;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;

using VI = VirtualInfrastructure;
using Host = Vmomi.Host;
using Vm = Vmomi.Vm;
using Event = Vmomi.Event;
using torveTia;

namespace pellaZa.Common
{
    /// <summary>
    /// This class contains all the helper functions for Xhm Plugin.
    /// 
    /// Note: In general, eveything inside <see cref="VpxClient.Common.Globals"/> should
    /// not be used because they are initialized when the main Viclient.exe starts. 
    /// For PellaZa, during untility mode, we shouldn't be using any of the utilty
    /// class inside Vicilient.
    /// 
    /// Instead, print out debug messages using <see cref="Tracing.TraceWriter"/>.
    /// 
    /// </summary>
    public class Helper {

        // The purpose of this class is to collect all the helper functions.
        // All functions should be defined as public static functions.
        //
        // Experiment all you want to and add fuctions to this classs to be used
        // by all Pages and Wizards.

        public const string mfloppyPage = "Floppy";
        public const string mCDROMPage = "CDROM";

        #region Helper fuctions for SummaryView pages
        public static string FormatHostConnectionState(Host.RuntimeInfo runtimeInfo)
        {
            // Overload that only unpacks the connection state from the runtime info; runtimeInfo
            // must not be null.
            return FormatHostConnectionState(runtimeInfo.ConnectionState);
        }

        public static string FormatHostConnectionState(HostSystem.ConnectionState connectionState)
        {
            // Any state not listed below, including one added to the enum later, yields an empty
            // string rather than a label.
            string text = string.Empty;
            switch (connectionState)
            {
                case HostSystem.ConnectionState.connected:
                    text = PluginResource.HostSummary_Connected;
                    break;
                case HostSystem.ConnectionState.notResponding:
                    text = PluginResource.HostSummary_NotResponding;
                    break;
                case HostSystem.ConnectionState.disconnected:
                    text = PluginResource.HostSummary_Disconnected;
                    break;
            }
            return text;
        }

        public static string FormatVmPowerState(VirtualMachine.PowerState powerState)
        {
            // Power states other than on, off and suspended come back as an empty string.
            string text = string.Empty;
            switch (powerState)
            {
                case VirtualMachine.PowerState.poweredOn:
                    text = PluginResource.SummaryView_PoweredOn;
                    break;

                case VirtualMachine.PowerState.poweredOff:
                    text = PluginResource.SummaryView_PoweredOff;
                    break;

                case VirtualMachine.PowerState.suspended:
                    text = PluginResource.SummaryView_Suspended;
                    break;
            }
            return text;
        }

        public const char DELIMITER = '\n';

        #endregion

        #region Helper methods for making custom controls
        // We craete label this way in order to benfit from Microsoft's coding style

        /// <summary>
        /// A default font - used throughout the entire appllcation
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static Font CreateDefaultFont(FontStyle fs)
        {
            // Fixed face and size, so labels built here match regardless of the parent control's
            // font.
            return new Font("Tahoma", 8.25f, fs);
        }

        /// <summary>
        /// Resizes the supplied widget to exactly
        /// major that required to show the existing
        /// text (at the desired degree of anti-aliasing)
        /// </summary>
        /// <param name="c"></param>
        /// <param name="antiAliasedText"></param>
        /// <param name="extendText"></param>
        public static void CalcSize(Control c, bool antiAliasedText, bool extendText)
        {
            // antiAliasedText is false by default. 
            // We should pass in false if we don't want AntiAliased Text.
            SizeF size = VpxClientCommon.Util.Helper.GetTextExtent(c, c.Text + (extendText ? "A" : ""), antiAliasedText);
            // Casting truncates the measured extent, so a width of 42.7 becomes 42 pixels.
            c.Size = new Size((int)size.Width, (int)size.Height);
        }

        /// <summary>
        /// Add a Label at (x,y) with appropriate Font style
        /// </summary>
        /// <param name="c"> The control that will contain the label</param>
        /// <param name="x"> The x position of the label</param>
        /// <param name="y"> The y Position of the label</param>
        /// <param name="text"> The text of the label</param>
        /// <param name="fs"> The font style</param>
        /// <param name="useDefaultFont"></param>
        /// <returns></returns>
        public static LabelEx AddLabel(Control c, int x, int y, string text, FontStyle fs, bool useDefaultFont)
        {
            LabelEx label = new LabelEx();
            label.Text = text;

            if (useDefaultFont)
            {
                // A new Font is created for each label and is not shared.
                label.Font = CreateDefaultFont(fs);
            }
            else
            {
                // Keeps the label's inherited family and size and only swaps the style.
                label.Font = new Font(label.Font, fs);
            }

            label.AntiAliasedText = false;
            label.Location = new Point(x, y);
            // Sizing must come after Text and Font are set, because the extent is measured from
            // both.
            Helper.CalcSize(label, false, false);
            c.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// Adds a Label at (x,y) with appropriate font style and width
        /// </summary>
        /// <remarks>
        /// The width is given precedence over the length of the text. Use this when you want more
        /// control over the width of the label.
        /// </remarks>
        /// <param name="c"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="text"></param>
        /// <param name="fs"></param>
        /// <param name="width"></param>
        /// <param name="useDefaultFont"></param>
        /// <returns></returns>
        public static LabelEx AddLabel(Control c, int x, int y, string text, FontStyle fs, int width, bool useDefaultFont)
        {
            LabelEx label = new LabelEx();
            label.Text = text;
            if (useDefaultFont)
            {
                label.Font = CreateDefaultFont(fs);
            }
            else
            {
                label.Font = new Font(label.Font, fs);
            }

            label.AntiAliasedText = false;
            label.Location = new Point(x, y);
            // A single "A" is measured only to get one line's height; the width comes from the
            // caller.
            SizeF size = VpxClientCommon.Util.Helper.GetTextExtent(label, "A", false);
            label.Size = new Size(width, (int)size.Height);
            c.Controls.Add(label);
            return label;
        }

        #endregion

        #region Helper functions for handling events
        public delegate void CleanUpEntityResourcesDelegate(Vmomi.ManagedEntity entity);


        public static void ReplaceNewLine(ref string s, char c)
        {
            // A null string is left untouched.
            if (s != null)
            {
                //replace \r\n => \n => ' '
                s = s.Replace("\r\n", c.ToString()).Replace('\n', c);
            }
        }


        /// <summary>
        /// Returns the second-to-last value of the property path as the argument object, or a
        /// ManagedObject in its place; the display text goes out through name and path. Any
        /// exception returns whatever arg held so far, which may be null.
        /// </summary>
        public static object GetEventArgs(Event.Event e, string token, ref string name, ref string path, string lookup, VmomiSupport.Service service)
        {
            object arg = null;

            try
            {
                object[] values = VI.Utils.PropertyOps.ValuesByServerGivenPropertyName(e, token);


                // We care only what is at the end
                object val = values[values.Length - 1];

                if (val is String)
                {
                    name = (String)val;
                    // A lookup such as "enum.X" turns the raw string into the catalog key
                    // "X.<value>.label".
                    if (lookup.IndexOf("enum.") >= 0)
                    {
                        // First find the message for the enum
                        string enumName = string.Format("{0}.{1}.label", lookup.Substring(lookup.IndexOf(".") + 1), val);
                        name = ((VmomiSupport.VcService)service).CatalogManager.LocalizedMessageFor(enumName, null);
                    }
                }
                else if (val is bool)
                {
                    name = ((bool)val) == true ? "true" : "false";
                }
                else if (val is System.Enum)
                {
                    // Other enum types leave name unchanged.
                    if (val is VirtualMachine.FaultToleranceState)
                    {
                        VI.EnumList list = new VI.EnumList(typeof(VirtualMachine.FaultToleranceState), "FaultTolerance.State.");
                        name = list.Val(val); // localized val
                    }
                }
                else if (val != null)
                {
                    name = val.ToString();
                }

                // peek the previous item, if there is one
                if (values.Length - 2 < 0)
                {
                    // With a single-element path there is no parent argument, and the name string
                    // itself is returned as the result.
                    return name;
                }
                arg = values[values.Length - 2];
                if (arg is Event.EntityEventArgument)
                {
                    VI.ManagedObject refObject = GetAssociatedEntity((Event.EntityEventArgument)arg);
                    if (refObject != null)
                    {
                        // Only when the entity resolves are path and arg replaced; otherwise the
                        // raw argument is returned.
                        path = refObject.Suid;
                        // We return the VI object
                        arg = refObject;
                    }
                }
                else if (arg is TaskInfo)
                {
                    // We check the token (or the property indicated in the token by the
                    // server)
                    if (VI.Utils.PropertyOps.PropertyByServerGivenName(e.GetType(), token).Name == "DescriptionId")
                    {
                        name = ((VmomiSupport.VcService)(VmomiSupport.Service)service).EntityDescriptions.GetTaskMetaDataLabel(((Vmomi.TaskInfo)arg).DescriptionId);
                    }
                }
            }
            catch
            {
                return arg;
            }
            return arg;
        }

        public static string FormatEventDescription(Event.Event e, string text, VmomiSupport.Service service)
        {
            // Only the text after the first "|" is treated as the message template.
            if (text.IndexOf("|") != -1)
            {
                text = text.Substring(text.IndexOf("|") + 1);
            }
            // Each pass looks for the next "{" after i, so i must be moved past any substituted
            // text to avoid rescanning it.
            for (int i = text.IndexOf("{"); i != -1; i = text.IndexOf("{", i + 1))
            {
                // Isolate the token including { } 
                int j = text.IndexOf("}", i);
                if (j != -1)
                {
                    // The whole placeholder, braces included, is what gets replaced.
                    string placeholder = text.Substring(i, j - i + 1);
                    // Isolate the token
                    string token = text.Substring(i + 1, j - i - 1);
                    string lookup = "";

                    if (token.Trim().Length != 0)
                    {
                        // Check to see if we have extra specifiers
                        if (token.IndexOf("@") > 0)
                        {
                            // A@B => A is the token B is the name for enum lookups
                            lookup = token.Substring(token.IndexOf("@") + 1);
                            // Also drops the character just before "@", so "vm.name @enum.X"
                            // yields the token "vm.name".
                            token = token.Substring(0, token.IndexOf("@") - 1);
                        }
                        string name = "";
                        string path = "";

                        GetEventArgs(e, token, ref name, ref path, lookup, service);
                        if (name.Length > 0)
                        {
                            name = VpxClientCommon.Util.Helper.UnescapeSpecialCharacters(name);
                        }
                        // Substitute the value 
                        text = text.Replace(placeholder, name);
                        // Moves i to the end of the inserted value; with an empty value i moves
                        // back one, and the next search starts at the same spot.
                        i += (name.Length - 1);
                    }
                }

                // Stops once i reaches the last character, since no full placeholder can follow.
                if (i >= (text.Length - 1))
                    break;
            }

            return text;
        }

        private static VI.ManagedObject GetAssociatedEntity(Vmomi.Event.EntityEventArgument eeArg)
        {
            //The ordering of these checks is done by class.  For instance,
            //a NetworkEventArgument extends HostEventArugment.  We need 
            //to make sure that we do the check for a NetworkEventArgument
            //before HostEventArgument
            if (eeArg is Vmomi.Event.AlarmEventArgument)
            {
                // Checks must run from subclass to base class, because "is" also matches base
                // types and an earlier base check would hide the more specific argument.
                return ((Vmomi.Event.AlarmEventArgument)eeArg).Alarm;
            }
            else if (eeArg is Vmomi.Event.ComputeResourceEventArgument)
            {
                return ((Vmomi.Event.ComputeResourceEventArgument)eeArg).ComputeResource;
            }
            else if (eeArg is Vmomi.Event.DatacenterEventArgument)
            {
                return ((Vmomi.Event.DatacenterEventArgument)eeArg).Datacenter;
            }
            else if (eeArg is Vmomi.Event.FolderEventArgument)
            {
                return ((Vmomi.Event.FolderEventArgument)eeArg).Folder;
            }
            else if (eeArg is Vmomi.Event.HostEventArgument)
            {
                return ((Vmomi.Event.HostEventArgument)eeArg).Host;
            }
            else if (eeArg is Vmomi.Event.ManagedEntityEventArgument)
            {
                return ((Vmomi.Event.ManagedEntityEventArgument)eeArg).Entity;
            }
            else if (eeArg is Vmomi.Event.ScheduledTaskEventArgument)
            {
                return ((Vmomi.Event.ScheduledTaskEventArgument)eeArg).ScheduledTask;
            }
            else if (eeArg is Vmomi.Event.VmEventArgument)
            {
                return ((Vmomi.Event.VmEventArgument)eeArg).Vm;
            }

            // Argument types not listed here give null, and the caller keeps the raw argument.
            return null;
        }

        #endregion

        #region Helper functions to work with VirtualCenter Managed Object
        public static void DestroyManagedEntity(InventoryTreeNode entityNode, CleanUpEntityResourcesDelegate cleanup)
        {
            if (entityNode != null)
            {
                // Only virtual machines are checked, and only poweredOn blocks deletion; suspended
                // machines go ahead.
                if (entityNode.ManagedObject is Dorsalix.VirtualMachine)
                {//check if VM is powered off
                    VirtualMachineNode vmNode = (VirtualMachineNode)entityNode;
                    if (vmNode.PowerState == VirtualMachine.PowerState.poweredOn)
                    {
                        Dialogs.ShowError(PluginResource.Common_Util_VmNotPoweredOff, PluginResource.Common_Util_Warning);
                        return;
                    }
                }
                try
                {
                    //if a delegate function is suppplied then we
                    //call it (this is used by DataList and DataStore
                    //so that Sessions for associated VMs are released
                    if (cleanup != null)
                    {
                        // Cleanup runs before Destroy so that sessions tied to the entity are
                        // released while it still exists.
                        cleanup((ManagedEntity)entityNode.ManagedObject);
                    }
                    ((ManagedEntity)entityNode.ManagedObject).Destroy(TaskCompletion.GetRefreshingWatcher(entityNode.ParentNode));
                }
                catch (Exception e)
                {
                    // Errors from either the cleanup or the destroy call are shown to the user and
                    // not rethrown.
                    Dialogs.ShowException(e);
                }
            }
        }

        public static Task FindVCTask(ServiceDetails service, Task extensionTask)
        {
            // Looks the task up on the console's own service by the id of the extension's task.
            return ((VmomiSupport.Service)service.VCService).ManagedObjects.GetObject<Task>(extensionTask.Id);
        }

        public static bool IsDeviceExisting<T>(Vm.ConfigInfo info) where T : Vm.Device.VirtualDevice
        {
            // No config info counts as the device being absent.
            if (info == null)
            {
                return false;
            }
            foreach (Vm.Device.VirtualDevice device in info.Hardware.Device)
            {
                // Matches subclasses of T as well.
                if (device is T)
                {
                    return true;
                }
            }
            return false;
        }


        #endregion
        #region Helper functions to check system settings
        public static bool Is64bitPlatform()
        {
            ConnectionOptions oConn = new ConnectionOptions();
            ManagementScope oMs = new ManagementScope("\\\\localhost", oConn);

            //get the processor address width
            ObjectQuery oQuery = new ObjectQuery("select AddressWidth from Win32_Processor");

            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
            ManagementObjectCollection oReturnCollection = oSearcher.Get();

            string strAddressWdith = null;
            // With several processors the last one reported decides.
            foreach (ManagementObject oReturn in oReturnCollection)
            {
                strAddressWdith = oReturn["AddressWidth"].ToString();

            }

            // If the query returns no processors the string stays null and this line throws.
            return strAddressWdith.CompareTo("64") == 0;

        }

        #endregion

        #region VM Helper functions
        public static bool IsVmToolRunning(VirtualMachineNode vmNode)
        {
            return true;
        }
        #endregion
        #region Helper functions to work with features
        public static bool HasFeature(InventoryTreeNode node, XhmFeatures feature)
        {
            // True only when every bit of feature is set, so a combined flag needs all of its
            // parts.
            return (node.Owner.Service.Features & feature) == feature;
        }
        #endregion
    }
}
