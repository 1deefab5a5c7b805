/*
 * Reaches private state of the VI layer through reflection. ExcludeUriFromPreAuth adds a URI to a
 * static set held by WebRequestPatch. TrustCertThumbprint appends a certificate thumbprint to the
 * ignore list inside the given validator.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using VirtualInfrastructure.Utils;
using VirtualInfrastructure.Utils.Net;

namespace torveTia
{
   /// <summary>
   /// Patching of VILayer public objects.
   /// </summary>   
   static class VILayerUtils
   {
      public static void ExcludeUriFromPreAuth(Uri uri)
      {
         WRPatchProxy.AuthenticatedUris.Add(uri);
      }

      public static void TrustCertThumbprint(ISSLValidator validator, String thumbprint)
      {
         SSLValidatorProxy.AddTrustedThumbPrint(validator, thumbprint);
      }

      static class WRPatchProxy
      {
         /// <summary>
         /// Resolved once in the static constructor. Each read calls GetValue on the static field,
         /// so every call works on the current set.
         /// </summary>
         private static readonly FieldInfo X_authenticatedUrls;

         static WRPatchProxy()
         {
            var t = typeof(WebRequestPatch);
            X_authenticatedUrls = t.GetField("_authenticatedUrls", BindingFlags.NonPublic | BindingFlags.Static);
         }

         public static SyncSet<Uri> AuthenticatedUris 
         {
            get { return (SyncSet<Uri>)X_authenticatedUrls.GetValue(null); }
         }
      }

      static class SSLValidatorProxy
      {
         /// <summary>
         /// Walks from the wrapper to its inner validator and then to the list, checking the exact
         /// type name and a non-null result at each step. Any mismatch returns quietly, so the call
         /// does nothing when the validator's types differ.
         /// </summary>
         public static void AddTrustedThumbPrint(ISSLValidator validator, String thumbprint)
         {
            if (null == validator || String.IsNullOrEmpty(thumbprint))
               return;
            
            // SSLValidatorWrapper._validator
            // >> Validator.mIgnoreCertificateCollection [List<string> of thumbprints]
            
            var wrapper = validator.GetType();
            if ("VpxClient.Startup.Business.SSLValidatorWrapper" != wrapper.FullName)
               return;

            var innerField = wrapper.GetField("_validator", BindingFlags.Instance | BindingFlags.NonPublic);
            if (null == innerField)
               return;

            var certValidator = innerField.GetValue(validator);
            if (null == certValidator)
               return;

            wrapper = certValidator.GetType();
            if ("VpxClient.Certificate.Validator" != wrapper.FullName)
               return;

            var ignoreCertCollectionField = wrapper.GetField("mIgnoreCertificateCollection", BindingFlags.Instance | BindingFlags.NonPublic);
            if (null == ignoreCertCollectionField)
               return;

            var thumbPrintList = ignoreCertCollectionField.GetValue(certValidator);
            wrapper = thumbPrintList.GetType();
            // Add is found by name and invoked reflectively, so the list type is not needed at
            // compile time; if no Add method is found, nothing happens.
            var addMethod = wrapper.GetMethod("Add");
            if (null != addMethod)
               addMethod.Invoke(thumbPrintList, new object[] { thumbprint });
         }
      }
   }
}
