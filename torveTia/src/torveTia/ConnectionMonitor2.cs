using vi2 = VirtualInfrastructure;
using Threading = System.Threading;
using viutil = VirtualInfrastructure.Utils;
using Xml = System.Xml;
using Net = System.Net;

namespace torveTia
{
   /// <summary>
   /// Want to monitor the connection to the vCenter in the context of the VIClient
   /// environment as the IExtensionService does not monitor the context of the client. 
   /// So all vCenter calls are checked for state, but a later version might
   /// produce events for connection state transitions and take advantage of that.
   /// In a short term this monitoring is being done through a direct access to SoapServiverWrapper
   /// and the circumvention of accessibility through reflection.  This module should not
   /// be long lived as it's a stopgap in the path toward maturity. 
   /// </summary>
   class ConnectionMonitor2
   {
      /// <summary>
      /// This platform specific accessor is set up in static initializers and is
      /// established once.  Different platforms will have different cost per
      /// call.
      /// </summary>
      class SSWAccessor
      {
         static readonly System.Reflection.FieldInfo X_SSWField;
         static readonly System.Reflection.MethodInfo X_ConnectionStateGet;
         static readonly System.Reflection.MethodInfo X_ConnectionStateSet;
         static readonly System.Reflection.MethodInfo X_CheckConnectionStateChanged;
         object _soapService;


         static SSWAccessor()
         {
            // Both private types are looked up in the same assembly that defines Lock.
            string asmName = typeof(vi2::Lock).Assembly.FullName;

            string stName = "VirtualInfrastructure.Soap.SoapTransport, " + asmName;
            System.Type st = System.Type.GetType(stName, false);
            // If either type is missing, GetType returns null and the static initializer throws,
            // so the class becomes unusable for the whole process.
            X_SSWField = st.GetField("_soapService",
                                     System.Reflection.BindingFlags.NonPublic |
                                     System.Reflection.BindingFlags.Instance);

            string sswName = "VirtualInfrastructure.Soap.SoapServiceWrapper, " + asmName;
            System.Type ssw = System.Type.GetType(sswName, false);

            System.Reflection.PropertyInfo csP = ssw.GetProperty("ConnectionState",
                                                                 System.Reflection.BindingFlags.Instance |
                                                                 System.Reflection.BindingFlags.Public |
                                                                 System.Reflection.BindingFlags.NonPublic);
            // Passing true returns non-public accessors too.
            X_ConnectionStateGet = csP.GetGetMethod(true);
            X_ConnectionStateSet = csP.GetSetMethod(true);

            X_CheckConnectionStateChanged = ssw.GetMethod("CheckConnectionStateChanged",
                                                          System.Reflection.BindingFlags.Instance |
                                                          System.Reflection.BindingFlags.NonPublic);
         }


         public SSWAccessor(VmomiSupport.Services.ServiceInternal service)
         {
            _soapService = X_SSWField.GetValue(service.Transport);
         }


         public ConnectState ConnectionState
         {
            get
            {
               return (ConnectState)
                  X_ConnectionStateGet.Invoke(_soapService, null);
            }
            set
            {
               // The enum is boxed as int, the underlying type of the reflected property.
               X_ConnectionStateSet.Invoke(_soapService, new object[] { (int)value });
            }
         }


         public void CheckConnectionStateChanged(ConnectState oldState,
                                                 ConnectState newState)
         {
            X_CheckConnectionStateChanged.Invoke(
               _soapService, new object[] { (int)oldState, (int)newState });
         }
      }


      /// <summary>
      /// Values are passed as ints to the reflected members, so each number must keep its meaning
      /// on the other side.
      /// </summary>
      enum ConnectState
      {
         Unset = 0,
         Unconnected = 1,
         Disconnected = 2,
         Connected = 3,
      }


      #region ConnectionMonitor2 implementation
      /// <summary>
      /// Pings use their own connection group so closing it on retry does not drop the client's
      /// other pooled connections.
      /// </summary>
      private const string PING_CONNECTION_GROUP = "DORSALIXPingConnectionGroup";
      private const int PING_TIMEOUT_SECONDS = 30;
      private const int PING_TIMEOUT_MS = PING_TIMEOUT_SECONDS * 1000;
      private const int MAX_PHYSICAL_PING_TIMEOUT_ATTEMPTS = 3;


      System.Timers.Timer _pingTimer;
      readonly System.Net.IWebProxy _proxy;
      readonly ServiceDetailsImpl _service;
      readonly SSWAccessor _ssw;
      readonly Timing.ITiming _timing;


      public ConnectionMonitor2(ServiceDetailsImpl dorsalixService)
      {
         _service = dorsalixService;
         _proxy = dorsalixService.ProxyUri == null ? new Net::WebProxy() :
                  new Net::WebProxy(dorsalixService.ProxyUri);
         _ssw = new SSWAccessor(dorsalixService.ExtensionService);
         _pingTimer = new System.Timers.Timer();
         // One-shot timer: DoPhysicalPing sets a new interval and re-enables it after each
         // attempt, so pings never overlap.
         _pingTimer.AutoReset = false;
         _pingTimer.Elapsed += OnPhysicalPingTimerElapsed;
         _timing = Timing.Timings.ConnMon;

         dorsalixService.ActivationManager.Opened += ActivationManager_Opened;
         dorsalixService.ActivationManager.RegisterService(OnActivationEvent);
      }


      void ActivationManager_Opened(object sender, System.EventArgs e)
      {
         StartPhysicalPing();
      }


      void OnActivationEvent(ActivationState oldState, ActivationState newState)
      {
         switch (newState)
         {
            case ActivationState.Active:
               // The first Active after Open is skipped because Open has already started pinging
               // through the Opened event.
               if (oldState != ActivationState.Uninitialized)
                  StartPhysicalPing();
               break;

            case ActivationState.Sleep:
            case ActivationState.Hibernate:
               StopPhysicalPing();
               break;

            case ActivationState.Disposed:
               _pingTimer.Dispose();
               break;
         }
      }


      void OnPhysicalPingTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
      {
         DoPhysicalPing();
      }


      public void StartPhysicalPing()
      {
         _timing.Reset();
         _pingTimer.Interval = _timing.Current;
         _pingTimer.Enabled = true;
      }
      #endregion

      #region Implementation
      void StopPhysicalPing()
      {
         _pingTimer.Enabled = false;
      }


      void DoPhysicalPing()
      {
         ConnectState connState = _ssw.ConnectionState;
         // A Disconnected state is left alone and the timer is not rearmed, so pinging stops until
         // the next StartPhysicalPing.
         if (connState == ConnectState.Disconnected)
            return;

         // Disabling first keeps the timer from running during the ping, which can block for
         // several 30 second timeouts.
         _pingTimer.Enabled = false;

         if (PhysicalConnectionExists())
         {
            if (connState == ConnectState.Unconnected)
            {
               // Sets the state and then raises the change through the wrapper, so its listeners
               // see the connection come back.
               _ssw.ConnectionState = ConnectState.Connected;
               _ssw.CheckConnectionStateChanged(
                  ConnectState.Unconnected, 
                  ConnectState.Connected);

               // After recovery the backoff restarts from its first interval.
               _timing.Reset();
               _pingTimer.Interval = _timing.Current;
            }
            // else still connected
         } 
         else
         {
            if (connState == ConnectState.Connected)
            {
               _ssw.ConnectionState = ConnectState.Unconnected;
               _ssw.CheckConnectionStateChanged(
                  ConnectState.Connected, 
                  ConnectState.Unconnected);
            }

            // Each failed ping moves the timing to its next interval, even when the state was
            // already Unconnected.
            _timing.Advance();
            _pingTimer.Interval = _timing.Current;
         }

         _pingTimer.Enabled = true;
      }


      bool PhysicalConnectionExists()
      {
         bool pingSuccess;

         try
         {
            pingSuccess = PhysicalPingFetchFile(_service.ExtensionUrl);
         }
         catch (System.Exception x)
         {
            Log.Trace(
               string.Format("Physical ping for: {0} internal failure {1}",
                  _service.ExtensionUrl, x.Message), viutil::Log.TraceType.Error);
            pingSuccess = false;
         }
         return pingSuccess;
      }


      private bool PhysicalPingFetchFile(System.Uri target)
      {
         // When the request is made, and hence the ServicePoint 
         // is created, make sure to connect through the configured proxy server
         int timeoutCount = 0;
         int extractedTimeouts = 0;
         bool @continue;

         for (;;)
         {
            // Get the starting time
            var sw = new System.Diagnostics.Stopwatch();

            // Setup the request using the configured proxy if any
            using (viutil::WebDownload webdl = new viutil::WebDownload(target))
            {
               webdl.ConnetionTimeoutSecs = PING_TIMEOUT_SECONDS;
               Net::HttpWebRequest request = webdl.Request;

               if (request == null)
               {
                  Log.Trace("Physical ping request to URL failed: " + target);
                  // Without a request, reachability is unknown; this reports success, so the
                  // connection is not marked down.
                  return true;
               }

               request.ConnectionGroupName = PING_CONNECTION_GROUP;
               request.UseDefaultCredentials = true;
               request.KeepAlive = false;
               // Redirects are not followed; a 302 comes back as a protocol error that IsPingFail
               // counts as reachable.
               request.AllowAutoRedirect = false;
               request.Proxy = _proxy;

               sw.Start();
               try
               {
                  // This is the resource pointed at by the request uri
                  webdl.GetResponse();
                  sw.Stop();
                  Log.Trace(
                     string.Format("Physical ping OK for {0}",
                        target), viutil::Log.TraceType.Verbose);
                  return true;
               }
               catch (Net::WebException we)
               {
                  sw.Stop();

                  // Be careful about certain error codes that are treated
                  // as a success in the context of reachability
                  if (!IsPingFail(we))
                  {
                     Log.Trace(
                        string.Format("Physical ping OK for {0}", target),
                        viutil::Log.TraceType.Verbose);
                     return true;
                  }

                  // DORSALIX-155
                  // Version Ids can be left blank and disable seeking 
                  // the well known file in ExtensionService
                  // 
                  // One user request is to have a complete physical ping fail
                  // under certain conditions, because the The DORSALIX vCO plugin
                  // must have the URL to the well known file baked into them
                  if (we.Status == Net::WebExceptionStatus.NameResolutionFailure ||
                      we.Status == Net::WebExceptionStatus.ConnectFailure)
                  {
                     Log.Trace(
                        string.Format("Physical ping for: {0} failed with: {1}",
                           target, we.Status), viutil::Log.TraceType.Error);
                     return false;
                  }

                  // will try to do the ping again if the timeout was approximatly
                  // honored up to a maximum number of times
                  if (sw.ElapsedMilliseconds >= PING_TIMEOUT_MS)
                  {
                     ++extractedTimeouts;
                     @continue = extractedTimeouts < MAX_PHYSICAL_PING_TIMEOUT_ATTEMPTS;
                  }
                  else
                  {
                     @continue = timeoutCount == 0;
                  }

                  if (!@continue)
                  {
                     // extract additional diagnostic
                     var sb = new System.Text.StringBuilder();
                     var se = we.InnerException as System.Net.Sockets.SocketException;

                     sb.AppendFormat(
                        "Physical ping for: {0} failed with status '{1}'",
                        target, we.Status);

                     if (se != null)
                        sb.AppendFormat(", Socket Error: {0}", se.SocketErrorCode);

                     Log.Trace(sb.ToString(), we);
                     return false;   // ping failure not recoverable
                  }

                  // Counts every retry, so a second fast failure ends the loop.
                  ++timeoutCount;

                  // When a ping timeout has occurred and a retry attempt will be made,
                  // close the connection group which closes all associated connections
                  // and empties the pool. 
                  Net::ServicePoint servicePoint = request.ServicePoint;
                  if (servicePoint != null)
                     servicePoint.CloseConnectionGroup(PING_CONNECTION_GROUP);
               }
            }
         }
      }


      // Some QueryExtension responses are Ok in the sense that
      // we can talk to the server via HTTP responses, even if they don't indicate
      // what we wanted to fetch in the first place.

      static bool IsPingFail(Net::WebException we)
      {
         if (we == null)
            return false;

         switch (we.Status)
         {
            case Net::WebExceptionStatus.ReceiveFailure:
            case Net::WebExceptionStatus.ConnectionClosed:
            case Net::WebExceptionStatus.KeepAliveFailure:
            case Net::WebExceptionStatus.Timeout:
               return true;

            case Net::WebExceptionStatus.ProtocolError:
               Net::HttpWebResponse httpResp = we.Response as Net::HttpWebResponse;
               if (httpResp != null)
               {
                  // Certain http error codes are a success...
                  switch (httpResp.StatusCode)
                  {
                     case Net::HttpStatusCode.OK:
                     case Net::HttpStatusCode.Found:
                     case Net::HttpStatusCode.BadRequest:
                     case Net::HttpStatusCode.NotImplemented:
                        return false;
                     default:
                        return true;
                  }
               }
               // A protocol error without an HTTP response counts as reachable.
               return false;

            case Net::WebExceptionStatus.ConnectFailure:
               // XBM-140
               // Socket based failures happen when the target bodwith of the network
               // is lowered such that the creation of new connections fails:
               //
               // System.Net.WebException: Unable to connect to the remote server ---> 
               // System.Net.Sockets.SocketException: An operation on a socket could 
               // not be performed because the system lacked sufficient buffer space or 
               // because a queue was full.
               //
               // In spite of this, the well known extension file paing always worked
               // immediately afterward.  So we loose the ping, until it recovers...
               return true;
         }
         // Unlisted statuses count as failures.
         return true;
      }

      viutil::Logger Log { get { return viutil::Logger.Log; } }
      #endregion
   }
}
