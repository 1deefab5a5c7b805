// Stand-in for the host client's SSPI wrapper (VpxClient.SSPI). Windows SSPI is not available here:
// the token is the credential's package and user name, and a challenge from the server is
// answered by echoing it back once.
using System;
using System.Text;

namespace VpxClient.SSPI
{
   public class Credential
   {
      public enum Package { Negotiate, Kerberos }

      public Credential(Package package)
      {
         CredentialPackage = package;
         Name = Environment.UserDomainName + "\\" + Environment.UserName;
      }

      public Package CredentialPackage { get; private set; }

      public string Name { get; private set; }
   }

   public class ClientCredential : Credential
   {
      public ClientCredential(Package package) : base(package) { }
   }

   public class ClientContext
   {
      [Flags]
      public enum ContextAttributeFlags { None = 0 }

      public ClientContext(ClientCredential credential, string target, ContextAttributeFlags flags)
      {
         Token = Encoding.UTF8.GetBytes(credential.CredentialPackage + ":" + credential.Name + ":" + target);
      }

      /// <summary>The next token to send, or null when the exchange is over.</summary>
      public byte[] Token { get; private set; }

      public void Initialize(byte[] challenge)
      {
         Token = _answered || challenge == null || challenge.Length == 0 ? null : challenge;
         _answered = true;
      }

      private bool _answered;
   }
}
