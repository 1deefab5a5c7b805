/*
 * Maps device option types to display names and icons for the device lists, and provides debug
 * helpers that dump the public properties of device specs via reflection. The name table is filled
 * once by the static constructor and wrapped as synchronized. Types that are not in the table fall
 * back to their type name, and a trace is written.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;



namespace pellaZa.VMConfig.HWzInternals
{
   class VirtualDevicePresentation
   {
      private static Hashtable mDeviceNameTable;

      static VirtualDevicePresentation()
      {
         // Wrapped as synchronized so threads can read the shared static table at the same time.
         mDeviceNameTable = Hashtable.Synchronized(new Hashtable());

         LoadStrings();
      }

      public static string LookupDisplayName(Type type)
      {
         string displayName;

         // A type that is not in the table logs a trace and shows its own type name.
         if (mDeviceNameTable.ContainsKey(type))
         {
            displayName = mDeviceNameTable[type] as string;
         }
         else
         {
            VirtualInfrastructure.Utils.Log.Trace("HWz LookupDisplayName: no entry for '" + type.Name + "'");
            displayName = type.Name;
         }

         return displayName;
      }

      /// <summary>
      /// Both network card option types map to the same name. Hashtable.Add throws on a duplicate
      /// key, so each type may appear only once.
      /// </summary>
      private static void LoadStrings()
      {
         mDeviceNameTable.Add(typeof(Vmomi.Vm.Device.VirtualCdromOption), PluginResource.HWz_DeviceType_Cdrom);
         mDeviceNameTable.Add(typeof(Vmomi.Vm.Device.VirtualDiskOption), PluginResource.HWz_DeviceType_HardDisk);
         mDeviceNameTable.Add(typeof(Dorsalix.VirtualEmulatedCardOption), PluginResource.HWz_DeviceType_Ethernet);
         mDeviceNameTable.Add(typeof(Dorsalix.VirtualSyntheticCardOption), PluginResource.HWz_DeviceType_Ethernet);
      }

      /// <summary>
      /// Any type not listed here has no icon and returns null.
      /// </summary>
      public static Image GetDeviceIcon(Type type)
      {
         if (type == typeof(Vmomi.Vm.Device.VirtualCdromOption))
         {
            return PluginResource.cdrom;
         }
         else if (type == typeof(Dorsalix.VirtualEmulatedCardOption) || 
                  type == typeof(Dorsalix.VirtualSyntheticCardOption) )
         {
            return PluginResource.nic;
         }
         else if (type == typeof(Vmomi.Vm.Device.VirtualDiskOption))
         {
            return PluginResource.disk;
         }
         
         return null;
      }

      /// <summary>
      /// Calls to this method are compiled out unless DEBUG is defined where the call is made.
      /// </summary>
      [Conditional("DEBUG")]
      public static void ShowSpecSummary(Vmomi.Vm.Device.VirtualDeviceSpec spec)
      {
         if (spec == null)
         {
            return;
         }

         string ctl = (object.ReferenceEquals(null, spec.Device.ControllerKey)) ? string.Empty : spec.Device.ControllerKey.Value.ToString();

         string message = "";
         AppendPropertyList(spec.Device, ref message);
         if (null != spec.Device.Backing)
         {
            AppendPropertyList(spec.Device.Backing, ref message);
         }
         if (null != spec.Device.Connectable)
         {
            AppendPropertyList(spec.Device.Connectable, ref message);
         }
         AppendPropertyList(spec.Operation_, ref message);

         // Operation and file operation lines are added only when the device has a backing; a null
         // value is written as "(null)".
         if (null != spec.Device && null != spec.Device.Backing)
         {
            message += "\nVirtualDeviceSpec.Operation = ";
            if (spec.Operation_ != null)
            {
               message += spec.Operation_.Value.ToString() + "\n";
            }
            else
            {
               message += "(null)";
            }

            message += "\nVirtualDeviceSpec.FileOperation = ";
            if (spec.FileOperation_ != null)
            {
               message += spec.FileOperation_.Value.ToString();
            }
            else
            {
               message += "(null)";
            }
         }
      }

      /// <summary>
      /// Adds one line per public property in the form "Type::Property = value". The object must
      /// not be null, because GetType is called on it.
      /// </summary>
      protected static void AppendPropertyList(Object obj, ref string message)
      {
         Type type = obj.GetType();
         PropertyInfo[] props = type.GetProperties();

         message += "\n";

         string propVal = string.Empty;
         string propName;
         object val;

         foreach (PropertyInfo prop in props)
         {
            propName = prop.Name;

            val = prop.GetValue(obj, null);
            propVal = ObjectToString(val);

            message += string.Format("{0}::{1} = {2}\n", type.Name, propName, propVal);
         }
      }

      /// <summary>
      /// Null values are written as "&lt;undefined&gt;"; all other values use ToString.
      /// </summary>
      private static string ObjectToString(object propVal)
      {
         string val = string.Empty;

         if (!object.ReferenceEquals(null, propVal))
         {
            val = propVal.ToString();
         }
         else
         {
            val = "<undefined>";
         }

         return val;
      }


      /// <summary>
      /// Shows the property dump in a message box owned by the active form. Calls are compiled out
      /// unless DEBUG is defined.
      /// </summary>
      [Conditional("DEBUG")]
      public void ShowDebugInfoBox(Object item)
      {
         string message = string.Empty;
         AppendPropertyList(item, ref message);

         MessageBox.Show(Form.ActiveForm, message, item.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }

   }
}
