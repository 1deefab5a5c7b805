// Example of the search library (EvteToVimServicesQuery and EvteToVimServicesSearch): starts the
// query-service stand-in on 127.0.0.1 with the items of items.xml, opens a search service on it,
// runs a keyword search over the virtual machines' names and prints the query sent and the result
// pages.
// Usage: SearchExample [keywords]   (default: web)
using System;
using System.IO;
using EvteTo.VimServices;
using QueryServiceStub;
using VirtualInfrastructure;
using VmomiSupport;
using SearchUtils = EvteTo.VimServices.Search.Utils;

namespace SearchExample {
   class Program {
      class Ticket : SimpleDataSource<string> {
         public string Next() { return "example-ticket"; }
      }

      static int Main(string[] args) {
         string keywords = args.Length > 0 ? args[0] : "web";
         using (QueryServiceStandIn queryService = new QueryServiceStandIn()) {
            queryService.ValidTickets.Add("example-ticket");
            queryService.LoadItems(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "items.xml"));

            Service host = ServiceManager.NewExtensionService(ServiceManager.NewClientSpec(), null);
            LoginSpec login = new LoginSpec { WebServicesUrl = queryService.Url, AuthenticationTicketSource = new Ticket() };
            using (SearchService searchService = SearchUtils.NewSearchService(host, login)) {
               Factory factory = searchService.Factory;
               QuerySpec query = factory.NewQuerySpec();
               query.Constraint = factory.NewConstraint(typeof(Vmomi.VirtualMachine), keywords);
               ResponseSpec response = factory.NewResponseSpec();
               // A page size of two makes even a few matches spread over several pages for the
               // loop below.
               response.PageSize = 2;
               Results results = factory.NewSearch(query, response).Results;

               // Page 0 is requested first so that a failed search ends the program before
               // anything else is printed, and so that ReceivedQueries[0] holds a query when it is
               // read.
               ResultsRequest first = results.RetrievePage(0);
               if (first.Error != null) {
                  Console.WriteLine("Search failed: " + first.Error.Message);
                  return 1;
               }
               Console.WriteLine("Query sent:\n" + queryService.ReceivedQueries[0] + "\n");
               // Every page is retrieved again here, page 0 included.
               for (int page = 0; page < results.AvailablePageCount; page++) {
                  Console.WriteLine("Page {0}:", page);
                  foreach (ResultItem item in results.RetrievePage(page).ResultsPage.Results) {
                     string matched = string.Join(", ", Array.ConvertAll(item.MatchedProperties, p => p.Title));
                     // When no property titles matched, the joined string is empty and the line
                     // shows only the object.
                     Console.WriteLine("  {0}{1}", item.MatchedObject, matched.Length > 0 ? "  (" + keywords + " in " + matched + ")" : "");
                  }
               }
            }
         }
         // Returns 0 on success; a failed first page returns 1 above.
         return 0;
      }
   }
}
