/*
 * Builds localized validation messages by inserting a maximum name length or a bad network address
 * into resource format strings.
 */
using System;


namespace pellaZa.Converter.WzInternals
{
   internal static class Errors
   {
      public static String NameTooLong(int maxLength)
      { return String.Format(PluginResource.ConvWZ_NameAndLoc_Error_TooLong, maxLength.ToString()); }

      public static String BadNetAddress(String address)
      { return String.Format(PluginResource.ConvWZ_Credentials_Error_IPAddr_Bad, address); }
   }
}
