/*
 * Turns raw readings into display strings: Mil scales tenths to a percentage, and Storage converts
 * a value from an input unit to base units, picks the largest unit it reaches or a forced output
 * unit, and adds a localized label when one exists for that unit. The seven-argument Storage can
 * strip that label again, and the private wrappers fix arguments for kilo-based input in steps of
 * 1024 or 1000.
 */
using System;
using System.Collections.Generic;

namespace pellaZa.Common
{
    /// <summary>
    /// Format is a helper class for setting the formatting of different types of 
    /// display strings (Memory size, CPU Percentage, Storage Size, Bandwidth, etc.)
    /// </summary>
    public class Format
    {
        /// <summary>
        /// Value is read as tenths of a percent, so Mil(456, 1) gives "45.6%".
        /// </summary>
        public static String Mil(float value, int precision)
        {
            String format = "F" + precision;
            return (value / 10.0f).ToString(format) + "%";
        }

        public static String Storage(float value, int precision, String unitsIn, String unitsOut, String unitsBase, long kb)
        {
            // kb is the step between units; each larger unit is one more multiplication, so with
            // 1024 tb is 2^40.
            long mb = kb * kb;
            long gb = mb * kb;
            long tb = gb * kb;

            // Converts value to base units; any other unitsIn, including null, leaves value as
            // given.
            switch (unitsIn)
            {
                case "k":
                    value *= kb;
                    break;
                case "m":
                    value *= mb;
                    break;
                case "g":
                    value *= gb;
                    break;
                case "t":
                    value *= tb;
                    break;
            }

            String format = "F" + precision;
            String scale = "";

            // With unitsOut null the largest unit the value reaches wins; a given unitsOut forces
            // its unit even when the result is below 1. With kb 1024, 3,145,728 is below gb but
            // reaches mb, so it becomes 3 with scale "M".
            if (((value >= tb) && (unitsOut == null)) || (unitsOut == "t"))
            {
                value = value / tb;
                scale = "T";
            }
            else if (((value >= gb) && (unitsOut == null)) || (unitsOut == "g"))
            {
                value = value / gb;
                scale = "G";
            }
            else if (((value >= mb) && (unitsOut == null)) || (unitsOut == "m"))
            {
                value = value / mb;
                scale = "M";
            }
            else if (((value >= kb) && (unitsOut == null)) || (unitsOut == "k"))
            {
                value = value / kb;
                scale = "K";
            }
            else if (unitsBase != "")
            {
                scale = "";
            }

            // The key joins scale and unitsBase, e.g. "M" and "B" give "MB"; only a unitsBase of
            // "B" can match a case below, and any other key falls through to the bare number.
            String unit_format = "Common_Util_" + scale + unitsBase;

            switch (unit_format)
            {
                case "Common_Util_KB":
                    return String.Format(PluginResource.Common_Util_KB, value.ToString(format));
                case "Common_Util_MB":
                    return String.Format(PluginResource.Common_Util_MB, value.ToString(format));
                case "Common_Util_GB":
                    return String.Format(PluginResource.Common_Util_GB, value.ToString(format));
                case "Common_Util_TB":
                    return String.Format(PluginResource.Common_Util_TB, value.ToString(format));
                case "Common_Util_B":
                    return String.Format(PluginResource.Common_Util_B, value.ToString(format));
            }

            return value.ToString(format);
        }

        public static String Storage(float value, int precision, String unitsIn, String unitsOut, String unitsBase, long kb, bool showLabel)
        {
            String s = Storage(value, precision, unitsIn, unitsOut, unitsBase, kb);
            if (!showLabel && unitsBase != null && unitsBase.Length > 0)
            {
                int i = s.LastIndexOf(unitsBase);
                // Removes unitsBase along with the separator and, when present, the scale letter
                // before it, so "12 MB" becomes "12" and "500 B" becomes "500".
                if (i != -1 && i > 1)
                {
                    int start = "KMGT".IndexOf(s[i - 1]) != -1 ? i - 2 : i - 1;
                    s = s.Remove(start, s.Length - start);
                }
            }
            return s;
        }

        private static String Cpu(float value)
        {
            return Mil(value, 0);
        }

        private static String Mem(float value)
        {
            // With an empty base the result has no label: 2048 KB becomes 2,097,152 bytes, then 2
            // with scale "M", shown as "2".
            return Storage(value, 0, "k", null, "", 1024);
        }

        private static String Dsk(float value)
        {
            return Storage(value, 0, "k", null, "Bps", 1000);
        }

        private static String Net(float value)
        {
            return Storage(value, 0, "k", null, "bps", 1000);
        }
    }
}
