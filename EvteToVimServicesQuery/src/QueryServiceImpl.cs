/*
 * Runs queries against an HTTP query service under a cookie session. Query and SessionCookie first
 * call LoginIfNecessary, which logs in by ticket or by an SSPI handshake and collects the returned
 * cookies in _cookies; each later request built by CreateQueryRequest carries those cookies. All
 * HTTP traffic goes through Process, which records the response, redirect target or error and
 * raises connection events. ExecuteQuery reacts to a redirect by replacing the base URL and to an
 * unauthorized reply by clearing the login flag, then re-enters Query so the whole call starts
 * over. Dispose logs out.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using EvteTo.VimServices;
using EvteTo.VimServices.Query;
using VpxClient.SSPI;
using VirtualInfrastructure.Utils;
using VirtualInfrastructure;

namespace EvteTo.VimServices.Query
{
   internal class QueryServiceImpl : QueryService
   {
      /// <summary>
      /// Base URL for all login and query paths; diagnostics and logger start from the static
      /// defaults through the field initializers.
      /// </summary>
      public QueryServiceImpl(string url)
      {
         _url = url;
         _eventListeners = new SyncNotifier<ServiceEventArgs>();
      }

      /// <summary>
      /// Returns logger instance
      /// </summary>
      public Diagnostics Diagnostics
      {
         get
         {
            return _diagnostics;
         }
         // A null value falls back to the shared default diagnostics, and a null Log on it to the
         // default logger, so this setter never leaves _logger null.
         set
         {
            _diagnostics = value;
            if (_diagnostics == null)
            {
               _diagnostics = DEFAULT_DEBUG;
            }

            _logger = _diagnostics.Log;
            if (_logger == null)
            {
               _logger = DEFAULT_LOGGER;
            }
         }
      }

      /// <summary>
      /// Returns login spec
      /// </summary>
      public LoginSpec LoginSpec
      {
         // Created on first read, so the read in LoginIfNecessary ensures _loginSpec exists before
         // the login methods use the field directly.
         get
         {
            if (_loginSpec == null)
            {
               _loginSpec = new LoginSpec();
            }
            return _loginSpec;
         }
      }

      /// <summary>
      /// Returns session cookie
      /// </summary>
      public Cookie SessionCookie
      {
         // Logs in first if needed; returns the first cookie the login collected, or asserts and
         // returns null when there is none.
         get
         {
            LoginIfNecessary();
            if (_cookies == null || _cookies.Count == 0)
            {
               _diagnostics.Assert(false, "couldn't get session cookie for the query service");
               return null;
            }
            else
            {
               return _cookies[0];
            }
         }
      }


      #region Public methods

      /// <summary>
      /// Ensures a session, then routes both XQuery ids to the POST path; Url, Generic and any
      /// other value go to the GET naming path.
      /// </summary>
      public ResultSet Query(string query, int maxNumResults, LanguageId method)
      {
	      LoginIfNecessary();
	  
	      switch (method)
	      {
	         case LanguageId.NaiveXQuery:
	         case LanguageId.OptimizedXQuery:
	            return ExecuteXQuery(query, maxNumResults);
	         case LanguageId.Url:
	         default:
	            return ExecuteNamingQuery(query, maxNumResults);
	      }
      }

      public bool PingServer()
      {
         // Requests a fixed test path without logging in; session cookies are sent only if an
         // earlier login stored them.
         HttpWebRequest wq = CreateQueryRequest("xyz?test=true", "GET");

         WebRequestResult result = Process(wq);
         if (result.Response != null) result.Response.Close();

         // True when Process recorded no error, which includes a redirect with a Location header;
         // a call whose GetResponse threw counts as failure.
         return result.Error == null;
      }

      public string ResourceByQueryString(string query)
      {
         HttpWebRequest wq = CreateQueryRequest(query, "GET");
         WebRequestResult result = Process(wq);

         // Fetches without logging in. Any response GetResponse returned is read to the end and
         // returned, even one Process marked with an error; only a thrown request becomes an
         // exception wrapping the original error.
         if (result.Response != null)
         {
            Stream buffer = result.Response.GetResponseStream();
            using (StreamReader rsp = new StreamReader(buffer))
            {
               return rsp.ReadToEnd();
            }
         }
         else
         {
            String message = String.Format(Strings.ResourceLookupError, query);
            throw new Exception(message, result.Error);
         }
      }

      public event NotifyHandler<ServiceEventArgs> EventListeners
      {
         add { _eventListeners += value; }
         remove { _eventListeners -= value; }
      }

      #endregion
      #region Private methods


      private ResultSet ExecuteNamingQuery(string query, int maxNumResults)
      {
         // Appends the result cap, e.g. query "x?a=1" with 20 gives "x?a=1&max=20" under
         // {_url}/Query/.
         string maxQuery = string.Format("{0}&max={1}", query, maxNumResults);
         HttpWebRequest wq = CreateQueryRequest(maxQuery, "GET");

         // Passes the query without the cap so a retry through Query rebuilds it rather than
         // appending a second max.
         return ExecuteQuery(query, maxNumResults, wq, LanguageId.Url);
      }

      private ResultSet ExecuteXQuery(string xquery, int maxNumResults)
      {
         HttpWebRequest wq = CreateQueryRequest("query", "POST");
         Byte[] requestBytes = CreateQueryPostBody(xquery, maxNumResults);

         // ContentLength must be set before the request stream is opened; a WebException here
         // means no connection, so it is reported as ConnectionFailure and rethrown.
         wq.ContentLength = requestBytes.Length;
         Stream reqStream;
         try { reqStream = wq.GetRequestStream(); }
         catch (WebException) { NotifyConnectionState(false); throw; }
         reqStream.Write(requestBytes, 0, requestBytes.Length);
         reqStream.Close();

         // Either XQuery id routes back to ExecuteXQuery on retry, so NaiveXQuery stands for both
         // here.
         return ExecuteQuery(xquery, maxNumResults, wq, LanguageId.NaiveXQuery);
      }

      private ResultSet ExecuteQuery
         (string query, int maxNumResults, HttpWebRequest wq, LanguageId method)
      {
         wq.AllowAutoRedirect = false; // We want to manage redirection
         WebRequestResult result = Process(wq);

         if (result.RedirectedUrl != null)
         {
            // redirect case, set the new url and retry one more time.
            result.Response.Close();
            // The Location value becomes the base for all later requests; Query re-enters while
            // still logged in, so no new login happens.
            _url = result.RedirectedUrl;
            return Query(query, maxNumResults, method);
         }

         HttpWebResponse wr = result.Response;

         // GetResponse throws WebException for error statuses; the reply it carries is taken so a
         // null-match or unauthorized answer can still be handled, and any other error is
         // rethrown.
         if (result.Error is WebException)
         {
            wr = ((WebException)result.Error).Response as HttpWebResponse;
            bool nullResponse = Utils.IsNullMatchResponse(wr);
            bool sessionUnauthorized = Utils.IsSessionUnauthorizedResponse(wr);
            if (!nullResponse && !sessionUnauthorized)
            {
               throw result.Error;
            }
         }

         if (Utils.IsSessionUnauthorizedResponse(wr))
         {
            // re-login and retry it again.
            wr.Close();
            // Clearing the flag makes the Query call below log in again; because _cookies is still
            // set, that login raises SessionCookieUpdated.
            _loggedIn = false;
            return Query(query, maxNumResults, method);
         }

         // The result set takes over the response and reads it only when matches are requested.
         return new ResultSetImpl(wr, this);
      }

      #endregion


      private static Byte[] CreateQueryPostBody
         (string xquery, int maxNumResults)
      {
         // Must be encoded to go in a POST
         string strQuery = Uri.EscapeDataString(xquery);

         // Form body, e.g. xquery "a b" with 10 gives "query=a%20b&maxresult=10"; the bytes are
         // UTF-8 to match the declared charset.
         string body = string.Format("query={0}&maxresult={1}",
                                     strQuery, maxNumResults.ToString());

         UTF8Encoding encoding = new UTF8Encoding();
         return encoding.GetBytes(body);
      }

      private void LoginIfNecessary()
      {
         if (_loggedIn)
         {
            return;
         }
         // Leftover cookies mean this is a re-login, the only case that raises
         // SessionCookieUpdated; clearing them lets the login build a fresh collection.
         bool updatingCookie = _cookies != null;
         _cookies = null;

         // A ticket source wins over LoginMethod; without one SSPI is used, and the default
         // Ticketing method then maps to Negotiate.
         if (LoginSpec.AuthenticationTicketSource != null)
         {
            LoginByTicketing();
         }
         else
         {
            LoginBySSPI();
         }

         // Reached only when the login method returned without throwing; a failed login leaves the
         // flag false, so the next call tries again.
         _loggedIn = true;

         if (updatingCookie)
         {
            NotifyEvent(ServiceEventType.SessionCookieUpdated);
         }
      }

      private void NotifyEvent(ServiceEventType eventType)
      {
         ServiceEventArgs args = new ServiceEventArgs();
         args.EventType = eventType;
         args.Sender = this;
         _eventListeners.Notify(args);
      }

      /// <summary>
      /// Raises ConnectionFailure when a request got no reply after the last one did, and
      /// ConnectionRestored on the first reply after that.
      /// </summary>
      private void NotifyConnectionState(bool replied)
      {
         // Acts only on a change of state: from not failed, replied=false sets the flag and raises
         // ConnectionFailure, further failures stay silent, and the next replied=true clears it
         // and raises ConnectionRestored.
         if (replied == _connectionFailed)
         {
            _connectionFailed = !replied;
            NotifyEvent(replied ? ServiceEventType.ConnectionRestored : ServiceEventType.ConnectionFailure);
         }
      }

      private void LoginBySSPI()
      {
         Credential.Package credentialType =
             ToSspiCredentialType(_loginSpec.LoginMethod);

         ClientCredential clientCred = new ClientCredential(credentialType);
         string server = string.Empty;

         // Kerberos is given the credential's own name as target; Negotiate gets an empty server
         // string.
         if (credentialType == Credential.Package.Kerberos)
         {
            server = clientCred.Name;
         }

         ClientContext clientContext = new ClientContext(clientCred, server,
                                                         ClientContext.ContextAttributeFlags.None);

         String url = String.Format("{0}/Login?action=loginBySSPI", _url);

         // Handshake loop: each pass sends the current context token as an SSPI Authorization
         // header; 200 ends login, 401 with a challenge token feeds it into the context and loops
         // while a new token results, anything else throws.
         while (true)
         {
            HttpWebRequest wq = CreateWebRequest("GET", url);
            String authenticate = Convert.ToBase64String(clientContext.Token);
            wq.Headers["Authorization"] = String.Format("SSPI {0}", authenticate);

            _logger.Trace(String.Format("Making LoginSSPIRequest: Request URL = {0}", url));

            // ProcessLoginRequest adds each round's reply cookies to _cookies and sends them on
            // the next round.
            WebRequestResult result = ProcessLoginRequest(wq);
            HttpWebResponse wr = result.Response;
            if (Utils.IsOkResponse(wr))
            {
               _logger.Trace("LoginSSPIRequest is completed successfully.");
               wr.Close();
               return;
            }
            if (Utils.IsSessionUnauthorizedResponse(wr))
            {

               string challengeToken = wr.Headers["Authenticate-ChallengeToken"];
               // ThrowAuthenticationError always throws, so a missing challenge header ends the
               // loop here.
               if (challengeToken == null)
               {
                  ThrowAuthenticationError(result.Error);
               }

               Byte[] base64Data = Convert.FromBase64String(challengeToken);
               clientContext.Initialize(base64Data);

               if (clientContext.Token != null)
               {
                  wr.Close();
                  continue;
               }
            }
            // Reached when the reply is neither OK nor unauthorized, or when the context yields no
            // further token.
            ThrowAuthenticationError(result.Error);
         }
      }

      private void LoginByTicketing()
      {
         string ticket;
         try
         {
            ticket = _loginSpec.AuthenticationTicketSource.Next();
         }
         catch (System.Exception e)
         {
            // Any failure from the ticket source is wrapped, with the service URL in the message.
            string message = string.Format(Strings.AuthTicketError, _url);
            throw new Exception(message, e);
         }

         string validationStr = "{0}/Login?action=loginByTicket&ticket={1}";
         String url = String.Format(validationStr, _url, ticket);

         // The trace shows "***" in place of the ticket so the ticket text does not reach the log.
         _logger.Trace(String.Format("Making LoginByTicketRequest: Request URL = {0}",
                                     String.Format(validationStr, _url, "***")));

         WebRequestResult result = ProcessLoginUrl(url);
         if (Utils.IsOkResponse(result.Response))
         {
            _logger.Trace("LoginByTicketRequest is completed successfully.");
         }

         // Follows one redirect: the Location value replaces _url in the login template and the
         // ticket is sent again; _url itself is not changed.
         if (result.RedirectedUrl != null)
         {
            result.Response.Close();
            url = String.Format(validationStr, result.RedirectedUrl, ticket);
            result = ProcessLoginUrl(url);
         }

         // An unauthorized answer from either call fails the login; other error replies were
         // already rejected inside ProcessLoginRequest.
         if (Utils.IsSessionUnauthorizedResponse(result.Response))
         {
            ThrowAuthenticationError(result.Error);
         }
         result.Response.Close();
      }

      private WebRequestResult ProcessLoginUrl(string url)
      {
         HttpWebRequest wq = CreateWebRequest("GET", url);
         return ProcessLoginRequest(wq);
      }

      /// <summary>
      /// Response comes from the normal reply or, when the server answered unauthorized, from the
      /// exception; every other recorded error throws through ThrowAuthenticationError.
      /// </summary>
      private WebRequestResult ProcessLoginRequest(HttpWebRequest wq)
      {
         WebRequestResult result = new WebRequestResult();

         // A fresh container per request, seeded from _cookies so cookies from earlier rounds are
         // sent.
         wq.CookieContainer = new CookieContainer();
         if (_cookies != null)
         {
            wq.CookieContainer.Add(_cookies);
         }

         result = Process(wq);
         if (result.Error is WebException)
         {
            HttpWebResponse wr = ((WebException)result.Error).Response as HttpWebResponse;
            if (Utils.IsSessionUnauthorizedResponse(wr))
            {
               result.Response = wr;
            }
            else
            {
               ThrowAuthenticationError(result.Error);
            }
         }
         else if (result.Error != null)
         {
            ThrowAuthenticationError(result.Error);
         }

         // Reply cookies accumulate in _cookies, created on first use, so later login rounds and
         // queries send them.
         if (result.Response != null)
         {
            if (_cookies == null)
            {
               _cookies = new CookieCollection();
            }
            _cookies.Add(result.Response.Cookies);
         }

         return result;
      }

      /// <summary>
      /// Only SspiKerberos selects Kerberos; Ticketing and SspiNegotiate both map to Negotiate.
      /// </summary>
      private static Credential.Package ToSspiCredentialType(LoginMethod loginMethod)
      {
         switch (loginMethod)
         {
            case LoginMethod.SspiKerberos:
               return VpxClient.SSPI.Credential.Package.Kerberos;
            default:
               return VpxClient.SSPI.Credential.Package.Negotiate;
         }
      }

      /// <summary>
      /// Always throws; the failure, when known, is kept as the inner exception.
      /// </summary>
      private static void ThrowAuthenticationError(Exception error)
      {
         if (error == null)
         {
            throw new Exception(Strings.LoginError);
         }
         else
         {
            throw new Exception(Strings.LoginError, error);
         }
      }

      /// <summary>
      /// Best effort: the result is only logged, and cookies are dropped either way.
      /// </summary>
      private void Logout()
      {
         if (!_loggedIn)
         {
            return;
         }

         string logoutStr = "{0}/Login?action=logout";
         String url = String.Format(logoutStr, _url);

         _logger.Trace(String.Format("Making LogoutRequest: Request URL = {0}", url));

         HttpWebRequest wq = CreateWebRequest("GET", url);
         wq.CookieContainer = new CookieContainer();
         wq.CookieContainer.Add(_cookies);

         WebRequestResult result = Process(wq);
         if (result.Error == null && Utils.IsOkResponse(result.Response))
         {
            _logger.Trace("LogoutRequest is completed successfully.");
         }
         if (result.Response != null) result.Response.Close();

         _cookies = null;
         _loggedIn = false;
      }

      private WebRequestResult Process(HttpWebRequest wq)
      {
         WebRequestResult result = new WebRequestResult();
         result.Request = wq;

         HttpWebResponse wr = null;
         // GetResponse throws WebException for error statuses, so on that path Response stays null
         // and any reply is reachable only through the exception.
         try
         {
            wr = (HttpWebResponse)wq.GetResponse();
            result.Response = wr;
            NotifyConnectionState(true);
         }
         catch (Exception e)
         {
            // A WebException still carrying a response means the server answered, so it counts as
            // a reply; anything else counts as no reply.
            NotifyConnectionState(e is WebException && ((WebException)e).Response != null);
            LogError(wq, wr, e);
            result.Error = e;
            return result;
         }
         finally
         {
            // Runs on both paths, so ServerPinged follows every call made through here.
            NotifyEvent(ServiceEventType.ServerPinged);
         }

         if (!Utils.IsOkResponse(wr))
         {
            LogError(wq, wr, null);
         }
         result.RedirectedUrl = null;
         // A 301 or 302 yields a redirect target when Location is present, otherwise an
         // InvalidQueryResponse; 200 and 401 pass with no error, and any other status is recorded
         // as InvalidQueryResponse.
         if (wr.StatusCode == HttpStatusCode.Found || wr.StatusCode == HttpStatusCode.MovedPermanently)
         {
            string redirectUrl = wr.Headers.Get("Location");
            if (!String.IsNullOrEmpty(redirectUrl))
            {
               result.RedirectedUrl = redirectUrl;
            }
            else
            {
               result.Error = new InvalidQueryResponse(wr);
            }
         }
         else if (wr.StatusCode != HttpStatusCode.OK && wr.StatusCode != HttpStatusCode.Unauthorized)
         {
            result.Error = new InvalidQueryResponse(wr);
         }
         return result;
      }

      private void LogError(WebRequest wq, WebResponse wr, Exception e)
      {
         // The label is the exception type name, or ResponseCodeError for a reply with a bad
         // status.
         string method = e != null ? e.GetType().Name : "ResponseCodeError";
         // Only the URL up to its path and the header names are logged, so query-string values and
         // header values stay out of the log.
         _logger.Trace(String.Format("ProcessQueryServiceRequest {0}: \n\tRequest URL = {1}\n\tRequest Headers = {2}",
                                     method, wq.RequestUri.GetLeftPart(UriPartial.Path),
                                     String.Join(", ", wq.Headers.AllKeys)));

         if (wr != null)
         {
            // Reads the whole response body into the log, consuming the response stream.
            StreamReader sr = new StreamReader(wr.GetResponseStream());
            string strResponse = sr.ReadToEnd();
            _logger.Trace(string.Format("ProcessQueryServiceRequest {0}: \n\tResponse Headers = {1}\n\tResponse Body = {2}",
                                       method, String.Join(", ", wr.Headers.AllKeys), strResponse));
         }
         else
         {
            _logger.Trace(String.Format("ProcessQueryServiceRequest {0}: Response was null", method));
         }
      }

      private HttpWebRequest CreateQueryRequest(string query, string method)
      {
	   // Builds {_url}/Query/{query} with the query text inserted as given, and attaches the
	   // session cookies in a new container.
	   string urlStr = "{0}/Query/{1}";
         string url = String.Format(urlStr, _url, query);
         HttpWebRequest webRequest = CreateWebRequest(method, url);
         webRequest.CookieContainer = new CookieContainer();
         if (_cookies != null)
         {
            webRequest.CookieContainer.Add(_cookies);
         }
	      return webRequest;
      }

      private static HttpWebRequest CreateWebRequest(string method, string url)
      {
         HttpWebRequest webRequest = WebRequestPatch.CreateHttpWebRequest(new Uri(url));
         webRequest.Method = method;

         // Every request declares a form-encoded UTF-8 body, waits up to 60000 ms (60 s) and gets
         // an empty WebProxy with no proxy address.
         webRequest.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
         webRequest.Proxy = new WebProxy();
         webRequest.Timeout = 60000;
         return webRequest;
      }

      public void Dispose()
      {
         // Disposing ends the server session through Logout when logged in.
         Logout();
      }

      /// <summary>
      /// Base URL for every request; ExecuteQuery replaces it with a redirect's Location value.
      /// </summary>
      private string _url;

      private LoginSpec _loginSpec;
      /// <summary>
      /// Session cookies from login; null means none yet, and every query request attaches them.
      /// </summary>
      private CookieCollection _cookies;
      /// <summary>
      /// Cleared by an unauthorized query reply and by Logout so the next call logs in again.
      /// </summary>
      private bool _loggedIn;
      /// <summary>
      /// True after a request got no reply, until the next reply arrives.
      /// </summary>
      private bool _connectionFailed;
      private Logger _logger = DEFAULT_LOGGER;
      private Diagnostics _diagnostics = DEFAULT_DEBUG;

      private SyncNotifier<ServiceEventArgs> _eventListeners;

      /// <summary>
      /// Static defaults shared by all instances, used whenever no diagnostics or logger are set.
      /// </summary>
      private static Logger DEFAULT_LOGGER = new Logger("QuerySrv");
      private static Diagnostics DEFAULT_DEBUG = new Diagnostics(DEFAULT_LOGGER);
   }
}
