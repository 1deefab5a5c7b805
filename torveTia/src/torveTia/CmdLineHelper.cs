/*
 * Parses an integer command-line option, falling back to a default when the option is absent or
 * unusable.
 */
using System;
using System.Globalization;
using VirtualInfrastructure.Utils;

namespace torveTia
{
   internal static class CmdLineHelper
   {
      internal static int GetCmdLineInt(CommandLine cmdLine, String name, int @default)
      {
         if (null == cmdLine)
            return @default;
         String val = cmdLine.GetFirstValue(name);
         // Whitespace is trimmed first, then quotes, so the value " \"-5\" " gives -5. Whitespace
         // inside the quotes, as in "\" 5\"", fails the parse and yields the default, as does an
         // overflow.
         if (null != val)
            val = val.Trim().Trim('"');
         int result;
         if (!string.IsNullOrEmpty(val))
            if (Int32.TryParse(val, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result))
               return result;
         return @default;
      }
   }
}
