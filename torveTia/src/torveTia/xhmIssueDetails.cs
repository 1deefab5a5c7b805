using System;
using System.Web;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using VirtualInfrastructure.Utils.Net;
using VmomiSupport;
using Vmomi.Fault;

namespace torveTia
{
   /// <summary>
   /// Links a protocol version to the features a service at that version provides.
   /// </summary>
   class VersionFeatures
   {
      /// <summary>
      /// XHM version an up
      /// </summary>
      public readonly Version Version;
      /// <summary>
      /// What features are implemented, a logically 'ordered' (newest) last
      /// </summary>
      public readonly XhmFeatures Features;

      public VersionFeatures(Version ver, XhmFeatures features)
      {
         Version = ver;
         Features = features;
      }

      /// <summary>
      /// Simple API helper that returns the SOAP version ID that is linked with this version features
      /// </summary>
      public String SoapVersionId
      {
         // Two parts only, so version 1.1 gives "1.1" whatever the build or revision numbers are.
         get { return Version.ToString(2); }
      }
   }

   static class ServiceFeatures
   {
      /// <summary>
      /// A list of feature set that get accumulated, ordered from newest to oldest.
      /// If an XHM service implements 1.1 then it should additionally accept 1.0 stuff.
      /// 
      /// This table is used when making version selection (e.g. for dispatching between
      /// multiple XHM servers)
      /// </summary>
      public static readonly VersionFeatures[] Map = new []
      {
         new VersionFeatures 
         (
            new Version(1, 1),
            XhmFeatures.Conversion
         ),
         new VersionFeatures
         (
            new Version(1, 0),
            XhmFeatures.Baseline
         ),
      };
   }
   /// <summary>
   /// Xhm services that are not persisted - a now time server status towards the httpserver
   /// 
   /// Some components need to "see" the server status also at the vCampus side. The webapp
   /// uses this place to store such things.
   /// </summary>
   public class XhmVolatileData
   {
      private bool _converterConfigured;

      public bool ConverterConfigured
      {
         get { return _converterConfigured; }
         internal set { _converterConfigured = value; }
      }



   }
}
