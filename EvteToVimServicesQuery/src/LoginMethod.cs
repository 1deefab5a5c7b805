/*
 * Ways to log in; SSPI login uses Kerberos for SspiKerberos and Negotiate otherwise.
 */
namespace EvteTo.VimServices.Query
{
	public enum LoginMethod
	{ 
      Ticketing,
      SspiKerberos,
      SspiNegotiate
	};
}
