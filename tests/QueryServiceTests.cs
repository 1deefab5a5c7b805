using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using QueryService = EvteTo.VimServices.QueryService;
using EvteTo.VimServices.Query;
using QueryServiceStub;
using VirtualInfrastructure;
using Xunit;

namespace Tests
{
   public class QueryServiceTests : IDisposable
   {
      /// <summary>
      /// Hands the client whatever Ticket holds at the moment it logs in, so changing Ticket before
      /// a query changes the ticket sent.
      /// </summary>
      private class Tickets : SimpleDataSource<string>
      {
         public string Ticket;
         public string Next() { return Ticket; }
      }

      /// <summary>
      /// Matches documents whose type attribute is VirtualMachine and copies their attributes into
      /// each result item; against the setup that is vm-1 and vm-2 but not host-1.
      /// </summary>
      private const string VmQuery = "for $d in /doc[@type=\"VirtualMachine\"] return <item>{$d/@*}</item>";

      private readonly QueryServiceStandIn _server = new QueryServiceStandIn();
      private readonly Tickets _tickets = new Tickets { Ticket = "ticket-1" };
      /// <summary>
      /// Filled by the listener that Open attaches, which adds each event type under a lock.
      /// </summary>
      private readonly List<ServiceEventType> _events = new List<ServiceEventType>();

      /// <summary>
      /// xUnit builds a new instance for every test, so this setup and the server's state start
      /// over each time.
      /// </summary>
      public QueryServiceTests()
      {
         _server.ValidTickets.Add("ticket-1");
         _server.Items.Add(Item("VirtualMachine", "vm-1"));
         _server.Items.Add(Item("VirtualMachine", "vm-2"));
         _server.Items.Add(Item("HostSystem", "host-1"));
      }

      public void Dispose()
      {
         _server.Dispose();
      }

      internal static XElement Item(string type, string id)
      {
         // The name child is "<id>-name", which is what NamingQueryIsSentAsUrlWithLimit looks for
         // ("vm-2-name").
         return new XElement("item", new XAttribute("type", type), new XAttribute("id", id),
                             new XElement("name", id + "-name"));
      }

      private QueryService Open(QueryServiceStandIn server = null)
      {
         // Uses the fixture's server unless another is passed.
         QueryService service = Factory.NewQueryService((server ?? _server).Url);
         service.LoginSpec.AuthenticationTicketSource = _tickets;
         service.EventListeners += e => { lock (_events) _events.Add(e.EventType); };
         return service;
      }

      private static string[] Ids(ResultSet rs, int max = 10)
      {
         // Asks for at most max matches, fails the test if the result carries an error, and gives
         // each match as "type:id", e.g. "VirtualMachine:vm-1".
         MatchedResults mr = rs.GetMatches(max);
         Assert.Null(mr.Error);
         return mr.Matches.Select(m => m.MoType + ":" + m.MoId).ToArray();
      }

      [Fact]
      public void TicketLoginThenXQueryReturnsMatchingItems()
      {
         QueryService service = Open();
         string[] ids = Ids(service.Query(VmQuery, 10, LanguageId.OptimizedXQuery));

         Assert.Equal(new[] { "VirtualMachine:vm-1", "VirtualMachine:vm-2" }, ids);
         Assert.Equal(VmQuery, _server.ReceivedQueries.Single());
         Assert.Contains("GET /Query/Login?action=loginByTicket&ticket=ticket-1", _server.Requests);
         // With a limit of 1 the result set holds only one of the two machines.
         Assert.Equal(1, Ids(service.Query(VmQuery, 1, LanguageId.NaiveXQuery)).Length);
         Assert.Contains(ServiceEventType.ServerPinged, _events);
         Assert.NotNull(service.SessionCookie);

         // A later GetMatches goes on where the one before stopped.
         ResultSet paged = service.Query(VmQuery, 10, LanguageId.OptimizedXQuery);
         Assert.Equal(new[] { "VirtualMachine:vm-1" }, Ids(paged, 1));
         Assert.Equal(new[] { "VirtualMachine:vm-2" }, Ids(paged, 1));
      }

      [Fact]
      public void NamingQueryIsSentAsUrlWithLimit()
      {
         QueryService service = Open();

         string[] ids = Ids(service.Query("VirtualMachine?name=vm-2-name", 5, LanguageId.Url));

         Assert.Equal(new[] { "VirtualMachine:vm-2" }, ids);
         // A query in the Url language is sent as a GET with the limit appended as max, here
         // max=5.
         Assert.Contains("GET /Query/Query/VirtualMachine?name=vm-2-name&max=5", _server.Requests);

         // Each lookup releases its connection, so more lookups than the connection limit all answer.
         for (int i = 0; i < 3; i++)
            Assert.Contains("vm-2", service.ResourceByQueryString("VirtualMachine?name=vm-2-name"));
      }

      [Fact]
      public void NotFoundMeansNoMatch()
      {
         // No Datastore items exist, so the result is an empty match list rather than an
         // exception.
         Assert.Empty(Ids(Open().Query("/doc[@type=\"Datastore\"]", 10, LanguageId.NaiveXQuery)));
      }

      [Fact]
      public void RefusedQueryIsReported()
      {
         WebException e = Assert.Throws<WebException>(() => Open().Query("for $d in /doc[", 10, LanguageId.NaiveXQuery));
         // The unclosed bracket makes the server answer 400, which reaches the caller as a
         // WebException carrying that response.
         Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)e.Response).StatusCode);
      }

      [Fact]
      public void ExpiredSessionLogsInAgainAndRetries()
      {
         QueryService service = Open();
         Ids(service.Query(VmQuery, 10, LanguageId.NaiveXQuery));
         // The client's cookie is no longer valid after this, so the next query must log in by
         // ticket a second time before it can succeed.
         _server.ExpireSessions();

         Assert.Equal(2, Ids(service.Query(VmQuery, 10, LanguageId.NaiveXQuery)).Length);
         Assert.Equal(2, _server.Requests.Count(r => r.Contains("loginByTicket")));
         Assert.Contains(ServiceEventType.SessionCookieUpdated, _events);
      }

      [Fact]
      public void RedirectMovesTheServiceToTheNewServer()
      {
         using (QueryServiceStandIn other = new QueryServiceStandIn())
         {
            other.ValidTickets.Add("ticket-1");
            other.Items.Add(Item("VirtualMachine", "vm-9"));
            // The first server sends the client on to the other one; both queries are answered by
            // vm-9, and the first server receives no query at all.
            _server.RedirectTo = other.Url;
            QueryService service = Open();

            Assert.Equal(new[] { "VirtualMachine:vm-9" }, Ids(service.Query(VmQuery, 10, LanguageId.NaiveXQuery)));
            Assert.Equal(new[] { "VirtualMachine:vm-9" }, Ids(service.Query(VmQuery, 10, LanguageId.NaiveXQuery)));
            Assert.Empty(_server.ReceivedQueries);
         }
      }

      [Fact]
      public void SspiLoginAnswersTheChallenge()
      {
         // No ticket source is set, so the login goes by SSPI; the two loginBySSPI requests are
         // the first try and the answer to the server's challenge.
         QueryService service = Factory.NewQueryService(_server.Url);
         service.LoginSpec.LoginMethod = LoginMethod.SspiNegotiate;

         Assert.Equal(2, Ids(service.Query(VmQuery, 10, LanguageId.NaiveXQuery)).Length);
         Assert.Equal(2, _server.Requests.Count(r => r.Contains("loginBySSPI")));
      }

      [Fact]
      public void RefusedTicketIsALoginError()
      {
         _tickets.Ticket = "forged";
         // The server does not list "forged" in ValidTickets, so the login fails and the query is
         // never run.
         Exception e = Assert.Throws<Exception>(() => Open().Query("VirtualMachine", 10, LanguageId.NaiveXQuery));
         Assert.StartsWith("Authentication failure", e.Message);
      }

      [Fact]
      public void PingAndLogout()
      {
         QueryService service = Open();
         Assert.True(service.PingServer());
         Ids(service.Query("VirtualMachine", 10, LanguageId.NaiveXQuery));

         // Disposing twice still sends only one logout request.
         service.Dispose();
         service.Dispose();

         Assert.Equal(1, _server.Requests.Count(r => r.EndsWith("/Login?action=logout")));
         // Once the server is gone, PingServer reports false instead of throwing.
         _server.Dispose();
         Assert.False(Factory.NewQueryService(_server.Url).PingServer());
      }
   }

   public class ConstraintMetadataTests
   {
      /// <summary>
      /// A new source is built for each test.
      /// </summary>
      private readonly ConstraintSource _source = Factory.NewConstraintSource();

      [Fact]
      public void ConstraintsAreGroupedByTarget()
      {
         Constraint power = _source.ConstraintsFor("VirtualMachine").Single(c => c.Id == "vmPowerState");

         Assert.Equal("Power State", power.PropertyTitle);
         Assert.Equal(new[] { "power", "state" }, power.Synonyms.ToArray());
         Assert.Equal(LanguageId.NaiveXQuery, power.QueryExpressions[0].Key);
         ParameterSpec state = power.ParameterSpec[0];
         Assert.Equal("enum", state.Type);
         Assert.Null(state.Role);
         Assert.Equal("Powered On", state.Value[0].Label);
         Assert.Equal("poweredOn", state.Value[0].Literals[0].Value);
         // A null target gives the same number of constraints as "Object", while an unknown type
         // gives none.
         Assert.Equal(_source.ConstraintsFor(null).Count, _source.ConstraintsFor("Object").Count);
         Assert.Empty(_source.ConstraintsFor("NoSuchType"));
      }

      [Fact]
      public void MappingsAndRelationshipsResolve()
      {
         PropertyMapping power = _source.PropertyMappings.Single(p => p.Name == "powerState");
         Assert.Equal("runtime.powerState", power.Path);
         Assert.Equal("VirtualMachine", power.ProviderType);
         Assert.Equal("string", _source.PropertyMappings.First(p => p.Name == "name").MiscAttributes["type"]);

         TypeMapping datastore = _source.TypeMappings.Single(t => t.Type == "Datastore");
         Assert.Equal("Datastore", datastore.Alias);
         Assert.Equal("Virtual Machine", _source.TypeMappings.Single(t => t.Type == "VirtualMachine").Title);

         TypeRelationship vmHost = _source.TypeRelationships.Single(r => r.Id == "vmHost");
         // The relationship names its inverse by id and reads the host from the VM's runtime.host
         // property.
         Assert.Equal("hostVm", vmHost.InverseRelationship);
         Assert.Equal("runtime.host", vmHost.PropertyName);
      }
   }
}
