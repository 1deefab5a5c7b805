/*
 * Holds the library's shared logger and a small helper that reduces a URL to its host part.
 */
namespace torveTia {
   using VirtualInfrastructure;
   using System;
   using VirtualInfrastructure.Utils;
   using static Vmomi.Core.PropertyCollector;

   #region Logging

   public static class Logger {
      /// <summary>
      /// One shared logger instance, created when the Logger class is initialized.
      /// </summary>
      public static VirtualInfrastructure.Utils.Logger Log = new VirtualInfrastructure.Utils.Logger("Shaolin");
   }

   internal interface IDbgTraceSink {
      void Log(string s);
   }

   #endregion Logging

   #region Public Utilities
   
   public static class Util {

      #region Service Url Handling

      /// <summary>
      /// new Uri throws on a null string and on text that is not a valid absolute URI.
      /// </summary>
      public static string UrlToAddress(string url) {
         return UrlToAddress(new Uri(url));
      }

      public static string UrlToAddress(Uri url) {
         return url.Host;
      }

      #endregion Service Url Handling
   }

   #endregion
}
