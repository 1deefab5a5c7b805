// Stand-in for the host client's utility library (VirtualInfrastructure.Utils, .Utils.Net): web download and
// the SSL validator interface.
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace VirtualInfrastructure.Utils.Net
{
   /// <summary>Decides whether a server certificate is trusted.</summary>
   public interface ISSLValidator
   {
      bool Validate(Uri url, X509Certificate certificate);
   }
}

namespace VirtualInfrastructure.Utils
{
   /// <summary>One HTTP GET of a URL.</summary>
   public class WebDownload : IDisposable
   {
      private HttpWebResponse _response;

      public WebDownload(Uri url)
      {
         Request = WebRequestPatch.CreateHttpWebRequest(url);
         ConnetionTimeoutSecs = 100;
      }

      public HttpWebRequest Request { get; private set; }

      /// <summary>Seconds the request may take (name as the library spells it).</summary>
      public int ConnetionTimeoutSecs { get; set; }

      public HttpWebResponse GetResponse()
      {
         Request.Timeout = ConnetionTimeoutSecs * 1000;
         _response = (HttpWebResponse)Request.GetResponse();
         return _response;
      }

      public void Dispose()
      {
         if (_response != null)
         {
            _response.Close();
            _response = null;
         }
      }
   }
}
