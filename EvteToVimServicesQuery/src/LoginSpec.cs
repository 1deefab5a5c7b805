/*
 * Login settings; when a ticket source is set, login uses tickets, otherwise SSPI chosen by
 * LoginMethod.
 */
using VirtualInfrastructure;

namespace EvteTo.VimServices.Query
{
   public class LoginSpec
   {
      public string WebServicesUrl;

      [Optional]
      public SimpleDataSource<string> AuthenticationTicketSource;

      [Optional]
      public LoginMethod LoginMethod = LoginMethod.Ticketing;
   }
}
