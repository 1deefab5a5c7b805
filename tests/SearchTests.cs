/*
 * Runs the search service end to end against a local query server. The constructor loads that
 * server with four virtual machines and one host, then builds a search service bound to a
 * host-client service whose instance uuid is "vc-1". Each test builds constraints through the
 * service's factory and runs them with the two Search helpers. It then checks both the matches
 * that come back and the query text the server last received (Sent). Matches turns a page into
 * "Type:id" strings so that assertions compare plain arrays. xUnit creates and disposes a fresh
 * instance per test, so no server state carries over between tests.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using EvteTo.VimServices;
using QueryServiceStub;
using VirtualInfrastructure;
using Xunit;
using SearchUtils = EvteTo.VimServices.Search.Utils;
using VmMeta = VmomiSupport.MetaTypes.Vmomi.VirtualMachine;

namespace Tests
{
   /// <summary>A host-client service to a management server of the given instance uuid, with the given options.</summary>
   internal class HostService : VmomiSupport.Service
   {
      /// <summary>
      /// Only About.InstanceUuid is filled in. The paging test shows that items whose sourceId
      /// equals this uuid come back bound to this service, while items from other servers come back
      /// with no service.
      /// </summary>
      private readonly Vmomi.ServiceInstanceContent _content = Vmomi.ServiceInstanceContent.NewInstance();

      /// <summary>
      /// The URL only satisfies the base constructor. The options are parsed into UserOptions,
      /// which is how the query-format test passes "-queryFormat".
      /// </summary>
      public HostService(string instanceUuid, params string[] options) : base(new Uri("https://127.0.0.1/sdk"))
      {
         _content.About = Vmomi.AboutInfo.NewInstance();
         _content.About.InstanceUuid = instanceUuid;
         UserOptions = new VirtualInfrastructure.Utils.CommandLine(options);
      }

      public override Vmomi.ServiceInstanceContent ServiceInstanceContent { get { return _content; } }
   }

   /// <summary>The search library (EvteToVimServicesSearch) through its public calls, against the query-service stand-in.</summary>
   public class SearchTests : IDisposable
   {
      /// <summary>
      /// Next always returns the one value the constructor adds to the server's ValidTickets, so
      /// every login of the search service is accepted.
      /// </summary>
      private class Tickets : SimpleDataSource<string>
      {
         public string Next() { return "ticket-1"; }
      }

      private readonly QueryServiceStandIn _server = new QueryServiceStandIn();
      private readonly HostService _host = new HostService("vc-1");
      private readonly SearchService _search;
      private readonly Factory _factory;

      /// <summary>
      /// The data is chosen for the assertions below. vm-1 and vm-4 share the name web-01 but
      /// differ in sourceId. vm-1 and vm-2 run on host-1, which is named esx-01. vm-2 is the only
      /// powered-off machine.
      /// </summary>
      public SearchTests()
      {
         _server.ValidTickets.Add("ticket-1");
         _server.Items.Add(Vm("vm-1", "web-01", "poweredOn", "host-1", "vc-1"));
         _server.Items.Add(Vm("vm-2", "db-01", "poweredOff", "host-1", "vc-1"));
         _server.Items.Add(Vm("vm-3", "web-03", "poweredOn", "host-2", "vc-1"));
         _server.Items.Add(Vm("vm-4", "web-01", "poweredOn", "host-9", "vc-2"));
         _server.Items.Add(new XElement("item", new XAttribute("type", "HostSystem"), new XAttribute("id", "host-1"), new XAttribute("sourceId", "vc-1"),
                                        new XElement("name", "esx-01")));
         _search = SearchUtils.NewSearchService(_host, new LoginSpec { WebServicesUrl = _server.Url, AuthenticationTicketSource = new Tickets() });
         _factory = _search.Factory;
      }

      /// <summary>
      /// The search service is disposed before the server it was connected to.
      /// </summary>
      public void Dispose()
      {
         _search.Dispose();
         _server.Dispose();
      }

      private static XElement Vm(string id, string name, string powerState, string host, string sourceId)
      {
         return new XElement("item", new XAttribute("type", "VirtualMachine"), new XAttribute("id", id), new XAttribute("sourceId", sourceId),
                             new XElement("name", name), new XElement("runtime", new XElement("powerState", powerState), new XElement("host", host)));
      }

      /// <summary>
      /// Builds a single-value equality constraint on the "name" property of the given type, which
      /// the server receives as name="...".
      /// </summary>
      private SimplePropertyConstraint NameIs(Type type, string name)
      {
         SimplePropertyConstraint constraint = _factory.NewSimplePropertyConstraint();
         constraint.ComparisonOperator = ComparisonOperator.Equals;
         constraint.ObjectProperty = new PropertyPath(type, "name");
         constraint.ComparativeValues = new object[] { name };
         return constraint;
      }

      private Results Search(Constraint constraint, int? pageSize, params PropertyPath[] properties)
      {
         QuerySpec query = _factory.NewQuerySpec();
         query.Constraint = constraint;
         return Search(query, pageSize, properties);
      }

      /// <summary>
      /// A null pageSize leaves the page size unset; the tests that pass null read every match from
      /// page 0. Each listed property is requested in the response; with none requested, matches
      /// still come back.
      /// </summary>
      private Results Search(QuerySpec query, int? pageSize, params PropertyPath[] properties)
      {
         ResponseSpec response = _factory.NewResponseSpec();
         response.PageSize = pageSize;
         foreach (PropertyPath property in properties)
            response.PropertiesToRetrieve.Add(property);
         return _factory.NewSearch(query, response).Results;
      }

      /// <summary>Each matched object, starred when one of its properties matched the constraint.</summary>
      private static string[] Matches(ResultsRequest request)
      {
         Assert.Null(request.Error);
         // MatchedObject prints as "Type:id". A star marks results that carry at least one matched
         // property.
         return request.ResultsPage.Results.Select(r => r.MatchedObject + (r.MatchedProperties.Length > 0 ? "*" : "")).ToArray();
      }

      /// <summary>
      /// Last throws when the server has received no query yet, so every use must follow a
      /// retrieval.
      /// </summary>
      private string Sent { get { return _server.ReceivedQueries.Last(); } }

      [Fact]
      public void SimplePropertySearchIsSentAsXQueryAndPaged()
      {
         // A page size of 1 over the two web-01 machines (vm-1 and vm-4) gives two pages.
         Results results = Search(NameIs(typeof(Vmomi.VirtualMachine), "web-01"), 1, new PropertyPath(typeof(Vmomi.VirtualMachine), "name"));

         // With null, RetrievePage returns the next page: page 0 here, then page 1 on the second
         // call.
         ResultsRequest first = results.RetrievePage(null);

         Assert.Contains("let $targetSet := /doc[@type=\"VirtualMachine\" and name=\"web-01\"]", Sent);
         Assert.Contains("<name>{data($target/name)}</name>", Sent);
         Assert.Equal(2, results.AvailablePageCount);
         Assert.Equal(new[] { "VirtualMachine:vm-1*" }, Matches(first));
         Assert.Equal(new[] { "VirtualMachine:vm-4*" }, Matches(results.RetrievePage(null)));
         // Both pages were served from the one query that was sent, so paging does not send a new
         // query.
         Assert.Single(_server.ReceivedQueries);
         // Objects of a known server come from its service; the others are detached.
         Assert.Same(_host, ((ManagedObject)first.ResultsPage.Results[0].MatchedObject).Service);
         // Page 1 is retrieved again by index and holds vm-4, whose sourceId "vc-2" differs from
         // the service's "vc-1".
         Assert.Null(((ManagedObject)results.RetrievePage(1).ResultsPage.Results[0].MatchedObject).Service);
      }

      [Fact]
      public void RelationalConstraintSearchesThroughTheRelatedType()
      {
         // The relation comes from the descriptor of runtime.host, so the nested HostSystem
         // constraint is joined to virtual machines through that property.
         RelationalConstraint onHost = _factory.NewRelationalConstraint();
         PropertyDescriptor host = _search.ConstraintSpace.PropertyDescriptorFor(VmMeta.PropertyPath.Runtime.Host);
         onHost.TypeRelationSpec.Add(_search.ConstraintSpace.RelationshipDescriptorFor(host));
         onHost.NestedConstraint = NameIs(typeof(Vmomi.HostSystem), "esx-01");

         // vm-1 and vm-2 run on host-1 (esx-01). They are unstarred because the matched name
         // belongs to the host, not to the machines.
         Assert.Equal(new[] { "VirtualMachine:vm-1", "VirtualMachine:vm-2" }, Matches(Search(onHost, null).RetrievePage(0)));
         Assert.Contains("let $hostSet := /doc[@type=\"HostSystem\" and name=\"esx-01\"]", Sent);
         Assert.Contains("let $hostVmSet := /doc[@type=\"VirtualMachine\" and runtime/host=$hostSet/@id]", Sent);
         Assert.Contains("let $targetSet := $hostVmSet", Sent);
         Assert.Contains("let $host := /doc[@type=\"HostSystem\" and @id=$target/runtime/host]", Sent);
      }

      [Fact]
      public void PoweredOnVmsOfAHostCombineObjectIdentityAndPowerState()
      {
         // The host object is taken from the host service's own managed objects, so its id and the
         // service's uuid become @id and @sourceId in the query.
         Vmomi.HostSystem host = (Vmomi.HostSystem)_host.ManagedObjects[typeof(Vmomi.HostSystem), "host-1"];

         Results results = Search(SearchUtils.QuerySpecForPoweredOnVMs(_search, host), null, VmMeta.PropertyPath.Runtime.PowerState);

         // Only vm-1 passes both sets: vm-2 is powered off, vm-3 is on host-2, and vm-4 is on
         // host-9 under vc-2.
         Assert.Equal(new[] { "VirtualMachine:vm-1*" }, Matches(results.RetrievePage(0)));
         Assert.Contains("let $hostSet := /doc[@type=\"HostSystem\" and @id=\"host-1\" and @sourceId=\"vc-1\"]", Sent);
         Assert.Contains("let $targetSet := ($hostVmSet) intersect (/doc[@type=\"VirtualMachine\" and runtime/powerState=\"poweredOn\"])", Sent);
      }

      [Fact]
      public void EitherOfTwoConstraintsIsTheirUnion()
      {
         CompositeConstraint either = _factory.NewCompositeConstraint();
         // Or makes the result the union of the two name matches; distinct-nodes keeps an item
         // matched by both from appearing twice.
         either.Conjoiner = ConstraintConjoiner.Or;
         either.Add(NameIs(typeof(Vmomi.VirtualMachine), "db-01"));
         either.Add(NameIs(typeof(Vmomi.VirtualMachine), "web-03"));

         Assert.Equal(new[] { "VirtualMachine:vm-2", "VirtualMachine:vm-3" }, Matches(Search(either, null).RetrievePage(0)));
         Assert.Contains("distinct-nodes(", Sent);
      }

      [Fact]
      public void KeywordSearchArrivesThroughTheListener()
      {
         // A keyword constraint on a type becomes a full-text match on its name with wildcards on
         // both sides, so "web" finds all three web machines.
         Constraint keyword = _factory.NewConstraint(typeof(Vmomi.VirtualMachine), "web");
         ResultsRequest received = null;
         using (ManualResetEvent done = new ManualResetEvent(false))
         {
            // The callback overload returns at once; the request arrives later on another thread,
            // so the test waits up to 30 seconds for it.
            Search(keyword, null).RetrievePage(0, r => { received = r; done.Set(); });
            Assert.True(done.WaitOne(30000));
         }

         Assert.Contains("let $targetSet := /doc[@type=\"VirtualMachine\" and xhive:fts(name, '*web*')]", Sent);
         Assert.Equal(new[] { "VirtualMachine:vm-1*", "VirtualMachine:vm-3*", "VirtualMachine:vm-4*" }, Matches(received));

         // The server keeps a slash in a name as %2f, so the keyword is escaped the same way, once.
         _server.Items.Add(Vm("vm-5", "app%2f01", "poweredOn", "host-1", "vc-1"));
         // The search for "app/01" matches only the stored "app%2f01"; escaping twice would search
         // for "%252f" and find nothing.
         Assert.Equal(new[] { "VirtualMachine:vm-5*" }, Matches(Search(_factory.NewConstraint(typeof(Vmomi.VirtualMachine), "app/01"), null).RetrievePage(0)));
      }

      [Theory]
      [InlineData("naive", "where $target/name=\"web-01\"")]
      [InlineData("naming", "VirtualMachine?name=web-01")]
      public void QueryFormatOptionPicksTheQueryWriter(string format, string expected)
      {
         // RedirectTo switches the search to a new host service whose options select the query
         // writer; the server and login stay the same.
         _search.RedirectTo(new HostService("vc-1", "-queryFormat", format), new LoginSpec { WebServicesUrl = _server.Url, AuthenticationTicketSource = new Tickets() });

         // Both web-01 machines match because the server does not filter by sourceId.
         Assert.Equal(2, Matches(Search(NameIs(typeof(Vmomi.VirtualMachine), "web-01"), null).RetrievePage(0)).Length);
         Assert.Contains(expected, Sent);
      }

      [Fact]
      public void LostQueryServiceStartsThePingerAndItsReturnIsReported()
      {
         // The port is saved so that a new server can listen at the same URL the search service
         // already uses.
         int port = _server.Port;
         ServiceEventType? reported = null;
         _search.EventListeners += e => reported = e.EventType;
         Constraint web = NameIs(typeof(Vmomi.VirtualMachine), "web-01");
         // Disposing the server makes the next search fail, which the search reports in the
         // request's Error rather than by throwing.
         _server.Dispose();

         Assert.NotNull(Search(web, null).RetrievePage(0).Error);
         // The pinger is private, so reflection reads its Enabled flag to show the failure turned
         // it on.
         object pinger = _search.GetType().GetField("_queryServicePinger", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_search);
         Assert.True((bool)pinger.GetType().GetProperty("Enabled").GetValue(pinger));

         using (QueryServiceStandIn restarted = new QueryServiceStandIn(port))
         {
            restarted.ValidTickets.Add("ticket-1");
            // Items copied from the disposed server give the restarted one the same data.
            restarted.Items.AddRange(_server.Items);
            Assert.Equal(2, Matches(Search(web, null).RetrievePage(0)).Length);
            // The pinger's finding the server again raises ConnectionRestored through
            // EventListeners.
            Assert.Equal(ServiceEventType.ConnectionRestored, reported);

            // Moving to another query service disposes the pinger; the old service's replies no longer reach it.
            EvteTo.VimServices.QueryService old = (EvteTo.VimServices.QueryService)_search.GetType().GetProperty("QueryService").GetValue(_search);
            _search.RedirectTo(new HostService("vc-1"), new LoginSpec { WebServicesUrl = restarted.Url, AuthenticationTicketSource = new Tickets() });
            Assert.True(old.PingServer());
         }
      }
   }
}
