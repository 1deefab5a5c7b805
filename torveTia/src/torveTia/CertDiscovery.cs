/*
 * Reads a server's certificate thumbprint using a worker that lives in a separate application
 * domain. The validation callback it installs, and any connection it opens, stay out of the
 * calling domain. Create builds the domain and a remoting proxy to the worker, and GetCertificate
 * forwards calls through that proxy. Dispose unloads the domain, which ends whatever the probe set
 * up there. The worker captures the thumbprint during the TLS handshake and still returns it when
 * the request then fails.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace torveTia
{
   /*
    * We need a way to test certificates without breaking the VIM API C# service that's
    * why the Discovery class. It's put in a separate appdomains an unloaded right after
    * the test to invalidate the sessions that will be initiated
    */
   internal class CertDiscovery : IDisposable
   {
      private AppDomain _ad;
      private Discovery _agent;

      private class Discovery : MarshalByRefObject
      {
         /// <summary>
         /// Returning null gives the remote object an unlimited lease, so the proxy held by
         /// CertDiscovery keeps working however long it sits idle between calls.
         /// </summary>
         public override Object InitializeLifetimeService()
         {
            return null;
         }

         public String GetCertificateThumb(Uri endPoint, Uri proxy)
         {
            String thumbPrint = null;
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(endPoint);
            if (null != proxy)
            {
               req.Proxy = new WebProxy(proxy);
            }
            // The callback is static per application domain, so replacing it here affects only the
            // probe domain. It records the thumbprint only for this request, and accepts the
            // certificate only when there are no policy errors.
            ServicePointManager.ServerCertificateValidationCallback =
                  delegate(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
                  {
                     var sender1 = sender as HttpWebRequest;
                     if (sender1 == req)
                        thumbPrint = certificate.GetCertHashString();
                     return sslPolicyErrors == SslPolicyErrors.None;
                  };
            // The response itself is discarded; the request exists to drive the handshake that
            // calls the callback.
            try
            {
               using (HttpWebResponse r = (HttpWebResponse)req.GetResponse())
               { }
            }
            catch (WebException)
            {
               // A WebException raised after a certificate was seen still yields the thumbprint,
               // for example a rejected certificate or an HTTP error status. Failures before any
               // certificate arrived are rethrown. For a plain HTTP endpoint the callback never
               // runs and null is returned.
               if (null == thumbPrint)
                  throw;
            }
            return thumbPrint;
         }
      }

      private CertDiscovery(AppDomain ad, Discovery agent)
      {
         _ad = ad;
         _agent = agent;
      }

      public static CertDiscovery Create()
      {
         AppDomain ad = null;
         AppDomainSetup ads = new AppDomainSetup();
         // The new domain resolves the worker's assembly from the directory that assembly was
         // loaded from.
         ads.ApplicationBase = Path.GetDirectoryName((typeof(Discovery)).Assembly.Location);
         ad = AppDomain.CreateDomain("CertDiscoveryDomain", null, ads);
         Discovery agent;
         try
         {
            agent = (Discovery)ad.CreateInstanceAndUnwrap(typeof(Discovery).Assembly.FullName, typeof(Discovery).FullName);
         }
         catch
         {
            UnloadDomainCatchAll(ad);
            throw;
         }
         return new CertDiscovery(ad, agent);
      }

      public String GetCertificate(Uri endPoint, Uri proxy)
      {
         var result = _agent.GetCertificateThumb(endPoint, proxy);
         return result;
      }

      #region IDisposable Members

      public void Dispose()
      {
         // Unloading once and then nulling the fields makes repeated Dispose calls do nothing.
         if (null != _ad)
         {
            UnloadDomainCatchAll(_ad);
            _ad = null;
            _agent = null;
         }
      }

      #endregion

      /// <summary>
      /// Unload failures are only logged, so disposal itself never throws.
      /// </summary>
      private static void UnloadDomainCatchAll(AppDomain ad)
      {
         try
         {
            AppDomain.Unload(ad);
         }
         catch (Exception ex)
         {
            Logger.Log.Trace(ex, "While trying to unload CertDiscoveryDomain");
         }
      }
   }
}
