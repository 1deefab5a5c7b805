// Stand-in for the host client's certificate checking (VpxClient.Startup.Business, VpxClient.Certificate): the
// validator the host hands to plug-ins, trusting certificates whose thumbprint the user accepted.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using VirtualInfrastructure.Utils.Net;

namespace VpxClient.Certificate
{
   public class Validator
   {
      /// <summary>Thumbprints of certificates accepted although not trusted by the system.</summary>
      private readonly List<string> mIgnoreCertificateCollection = new List<string>();

      public bool IsAccepted(X509Certificate certificate)
      {
         string thumbprint = new X509Certificate2(certificate).Thumbprint;
         return mIgnoreCertificateCollection.Exists(t => string.Equals(t.Replace(":", ""), thumbprint, StringComparison.OrdinalIgnoreCase));
      }
   }
}

namespace VpxClient.Startup.Business
{
   public class SSLValidatorWrapper : ISSLValidator
   {
      private readonly VpxClient.Certificate.Validator _validator = new VpxClient.Certificate.Validator();

      public bool Validate(Uri url, X509Certificate certificate)
      {
         return _validator.IsAccepted(certificate);
      }
   }
}
