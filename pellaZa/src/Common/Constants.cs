/*
 * Gives byte sizes as 64-bit values, each unit being 1024 times the one below it.
 */
using System;

namespace pellaZa.Common
{
   public class Constants
   {
      public static Int64 Gigabyte { get { return 1024 * Constants.Megabyte; } }
      public static Int64 Megabyte { get { return 1024 * Constants.Kilobyte; } }
      public static Int64 Kilobyte { get { return 1024; } }
   }
}
