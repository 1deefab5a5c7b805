// Stand-in for the query web service that the query library (EvteToVimServicesQuery) talks to: a
// loopback HTTP listener on 127.0.0.1. An XQuery is evaluated by Debian's BaseX (`basex`), one call per query: a
// main-memory database holds each item as one document whose element is `doc` (the item's
// attributes and child elements), and the query runs on it after a prolog that declares the
// server's full-text function xhive:fts(node, 'pattern') and its distinct-nodes. The `item` elements it returns are the
// answer, up to the limit (404 when there is none; 400 with BaseX's message when BaseX refuses the
// query). A naming query (Type?property=value&max=N) is answered here: the items of that type
// whose properties have those values.
// Login by ticket or by the two-step SSPI exchange hands out a session cookie; every query
// needs a live session.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;
using System.Xml.XPath;

namespace QueryServiceStub
{
   public class QueryServiceStandIn : IDisposable
   {
      public const string SessionCookieName = "QuerySession";

      private readonly HttpListener _listener = new HttpListener();
      private readonly HashSet<string> _sessions = new HashSet<string>();
      private readonly HashSet<string> _challenges = new HashSet<string>();
      private readonly object _lock = new object();

      /// <summary>Tickets accepted by loginByTicket.</summary>
      public readonly HashSet<string> ValidTickets = new HashSet<string>();

      /// <summary>The inventory the queries are answered from: item elements with their property elements.</summary>
      public readonly List<XElement> Items = new List<XElement>();

      /// <summary>The method, path and query string of every request received, in order.</summary>
      public readonly List<string> Requests = new List<string>();

      /// <summary>Every query text received, in order (XQuery bodies and naming query paths).</summary>
      public readonly List<string> ReceivedQueries = new List<string>();

      /// <summary>When set, the next query request is answered with a redirect to this base URL.</summary>
      public string RedirectTo;

      public int Port { get; private set; }

      public string Url { get { return "http://127.0.0.1:" + Port + "/Query"; } }

      public QueryServiceStandIn(int port = 0)
      {
         Port = port != 0 ? port : FreePort();
         _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
         _listener.Start();
         new Thread(Serve) { IsBackground = true, Name = "QueryServiceStandIn" }.Start();
      }

      /// <summary>Loads items from an XML file whose root holds item elements.</summary>
      public void LoadItems(string path)
      {
         Items.AddRange(XDocument.Load(path).Root.Elements("item"));
      }

      /// <summary>Forgets every session, as a restarted server would.</summary>
      public void ExpireSessions()
      {
         lock (_lock) { _sessions.Clear(); }
      }

      public void Dispose()
      {
         _listener.Close();
      }

      private static int FreePort()
      {
         TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
         probe.Start();
         int port = ((IPEndPoint)probe.LocalEndpoint).Port;
         probe.Stop();
         return port;
      }

      private void Serve()
      {
         while (_listener.IsListening)
         {
            HttpListenerContext ctx;
            try { ctx = _listener.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
         }
      }

      private void Answer(HttpListenerContext ctx)
      {
         HttpListenerResponse response = ctx.Response;
         lock (_lock) { Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery); }
         try
         {
            string path = ctx.Request.Url.AbsolutePath;
            if (path.EndsWith("/Login"))
            {
               Login(ctx.Request, response);
            }
            else if (path.Contains("/Query/"))
            {
               Query(ctx.Request, response, path.Substring(path.LastIndexOf("/Query/") + 7));
            }
            else
            {
               response.StatusCode = 404;
            }
         }
         catch (Exception e)
         {
            response.StatusCode = 500;
            Write(response, e.Message);
         }
         response.Close();
      }

      private void Login(HttpListenerRequest request, HttpListenerResponse response)
      {
         switch (request.QueryString["action"])
         {
            case "loginByTicket":
               bool valid;
               lock (_lock) { valid = ValidTickets.Contains(request.QueryString["ticket"] ?? ""); }
               if (valid)
                  StartSession(response);
               else
                  response.StatusCode = 401;
               break;
            case "loginBySSPI":
               LoginBySspi(request, response);
               break;
            case "logout":
               lock (_lock) { _sessions.Remove(SessionOf(request) ?? ""); }
               break;
            default:
               response.StatusCode = 400;
               break;
         }
      }

      /// <summary>The first token gets a challenge; a token that answers a challenge gets a session.</summary>
      private void LoginBySspi(HttpListenerRequest request, HttpListenerResponse response)
      {
         string auth = request.Headers["Authorization"] ?? "";
         if (!auth.StartsWith("SSPI ") || auth.Length == 5)
         {
            response.StatusCode = 401;
            return;
         }
         string token = auth.Substring(5);
         bool answered;
         lock (_lock) { answered = _challenges.Remove(token); }
         if (answered)
         {
            StartSession(response);
            return;
         }
         string challenge = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
         lock (_lock) { _challenges.Add(challenge); }
         response.StatusCode = 401;
         response.AddHeader("Authenticate-ChallengeToken", challenge);
      }

      private void StartSession(HttpListenerResponse response)
      {
         string session = Guid.NewGuid().ToString("N");
         lock (_lock) { _sessions.Add(session); }
         response.AppendCookie(new Cookie(SessionCookieName, session, "/"));
      }

      private string SessionOf(HttpListenerRequest request)
      {
         Cookie cookie = request.Cookies[SessionCookieName];
         return cookie == null ? null : cookie.Value;
      }

      private void Query(HttpListenerRequest request, HttpListenerResponse response, string rest)
      {
         if (request.QueryString["test"] == "true")
         {
            return;
         }
         string redirect = Interlocked.Exchange(ref RedirectTo, null);
         if (redirect != null)
         {
            response.StatusCode = 302;
            response.RedirectLocation = redirect;
            return;
         }
         bool known;
         lock (_lock) { known = _sessions.Contains(SessionOf(request) ?? ""); }
         if (!known)
         {
            response.StatusCode = 401;
            return;
         }

         string query;
         int max;
         if (request.HttpMethod == "POST")
         {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            query = form["query"];
            max = int.Parse(form["maxresult"] ?? "100");
         }
         else
         {
            query = HttpUtility.UrlDecode(rest + request.Url.Query);
            max = int.Parse(request.QueryString["max"] ?? "100");
         }
         lock (_lock) { ReceivedQueries.Add(query); }

         List<XElement> matches;
         if (request.HttpMethod == "POST")
         {
            string error;
            matches = Evaluate(query, out error);
            if (matches == null)
            {
               response.StatusCode = 400;
               Write(response, error);
               return;
            }
         }
         else
         {
            lock (_lock)
            {
               matches = Items.Where(i => (string)i.Attribute("type") == rest &&
                                          request.QueryString.AllKeys.All(k => k == "max" || i.XPathSelectElements(k).Any(e => e.Value == request.QueryString[k])))
                              .ToList();
            }
         }
         matches = matches.Take(max).ToList();
         if (matches.Count == 0)
         {
            response.StatusCode = 404;
            return;
         }
         response.ContentType = "text/xml; charset=utf-8";
         Write(response, new XElement("resultset", matches).ToString());
      }

      /// <summary>The full-text function of the server, put before every XQuery: the pattern's words
      /// (ORed, '*' a wildcard, '\' escaping the next character) or its quoted phrase, in any case; and
      /// the server's distinct-nodes (a draft XQuery function that BaseX lacks), which the queries call
      /// as local:distinct-nodes.</summary>
      private const string FtsProlog =
         "declare namespace xhive = \"urn:query-service-stand-in:xhive\";\n" +
         "declare function local:distinct-nodes($nodes) { $nodes/. };\n" +
         "declare function xhive:fts($node, $pattern as xs:string) as xs:boolean {\n" +
         "  let $text := replace(replace(replace($pattern, '\\\\(.)', '$1'), '([\\\\.])', '\\\\$1'), '\\*', '.*')\n" +
         "  let $words := if (starts-with($text, '\"')) then replace($text, '\"', '') else tokenize($text, '\\s+')[. != 'OR']\n" +
         "  return $node contains text { $words } any using wildcards\n" +
         "};\n";

      /// <summary>Runs the query in one basex call on a main-memory database of the items; gives the
      /// items it returns, or null with BaseX's message when BaseX refuses it.</summary>
      private List<XElement> Evaluate(string query, out string error)
      {
         XElement commands;
         lock (_lock)
         {
            commands = new XElement("commands",
               new XElement("set", new XAttribute("option", "mainmem"), "true"),
               new XElement("set", new XAttribute("option", "serializer"), "indent=no"),
               new XElement("create-db", new XAttribute("name", "items")),
               Items.Select((item, n) => new XElement("add", new XAttribute("path", n + ".xml"),
                                                      new XElement("doc", item.Attributes(), item.Elements()))),
               new XElement("xquery", FtsProlog + query.Replace("distinct-nodes(", "local:distinct-nodes(")));
         }
         string script = Path.GetTempFileName();
         try
         {
            File.WriteAllText(script, commands.ToString(SaveOptions.DisableFormatting));
            ProcessStartInfo start = new ProcessStartInfo("basex", "-c \"" + script + "\"")
            {
               UseShellExecute = false,
               RedirectStandardOutput = true,
               RedirectStandardError = true,
               StandardOutputEncoding = Encoding.UTF8
            };
            using (Process basex = Process.Start(start))
            {
               Task<string> errors = basex.StandardError.ReadToEndAsync();
               string output = basex.StandardOutput.ReadToEnd();
               basex.WaitForExit();
               error = errors.Result;
               if (basex.ExitCode != 0)
               {
                  return null;
               }
               return XElement.Parse("<answer>" + output + "</answer>").Elements("item").ToList();
            }
         }
         finally
         {
            File.Delete(script);
         }
      }

      private static void Write(HttpListenerResponse response, string text)
      {
         byte[] bytes = Encoding.UTF8.GetBytes(text);
         response.ContentLength64 = bytes.Length;
         response.OutputStream.Write(bytes, 0, bytes.Length);
      }
   }
}
