// Stand-in for the query web service that the query library (001) talks to: a loopback HTTP
// listener on 127.0.0.1. Nothing available evaluates XQuery, so a query is answered plainly: the
// items whose type is named in the query text, up to the limit (404 when there is none).
// Login by ticket or by the two-step SSPI exchange hands out a session cookie; every query
// needs a live session.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml.Linq;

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
               Query(ctx.Request, response, path.Substring(path.IndexOf("/Query/") + 7));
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
         lock (_lock)
         {
            matches = Items.Where(i => Regex.IsMatch(query, @"\b" + Regex.Escape((string)i.Attribute("type")) + @"\b"))
                           .Take(max).ToList();
         }
         if (matches.Count == 0)
         {
            response.StatusCode = 404;
            return;
         }
         response.ContentType = "text/xml; charset=utf-8";
         Write(response, new XElement("resultset", matches).ToString());
      }

      private static void Write(HttpListenerResponse response, string text)
      {
         byte[] bytes = Encoding.UTF8.GetBytes(text);
         response.ContentLength64 = bytes.Length;
         response.OutputStream.Write(bytes, 0, bytes.Length);
      }
   }
}
