/*
 * Manages the connection to an extension server that rides on an existing VcService session. The
 * constructor takes an optional tp thumbprint from the URL query; when one is present, traffic
 * goes through an HTTP proxy on the VC host. Connect builds the extension service, fixed folder
 * objects and inventory once per service lifetime. It checks the server certificate thumbprint,
 * finds a SOAP version the server accepts, logs in with the VC session key, and builds inventory
 * and volatile data. Only then does it wire service events, observers and activation. Errors from
 * certificate discovery and the later steps are stored in ServiceError and Connect returns early,
 * but a thumbprint mismatch throws. After connecting, service events post IsConnected changes onto
 * the service's synchronization context.
 */
using System;
using System.Net;
using System.Threading;
using System.Security.Authentication;
using System.Runtime.CompilerServices;

using VirtualInfrastructure;
using VmomiSupport;
using MetaTypes = VmomiSupport.MetaTypes;
using VmomiSupport.Services;
using Vmomi.Fault;

using Soap = VirtualInfrastructure.Soap;
using System.Web;

namespace torveTia
{
    internal class ServiceDetailsImpl : ServiceDetails
    {
        /// <summary>
        /// Used when the "xhmtimeout" user option is absent.
        /// </summary>
        private const int DEFAULT_METHOD_TIME_OUT_SECS = 60;
        private const string THUMBPRINT_QUERY_PARAM = "tp";

        /// <summary>
        /// Set true at the end of a successful Connect and false by Disconnect, and changed in
        /// between by PostConnectionStatusChanged.
        /// </summary>
        private bool _isConnected;

        private ServiceInternal _extensionService;
        private readonly VcService _vcService;

        private readonly Uri _extensionUrl;
        private readonly string _vcUrl;

        private Dorsalix.ServiceInstance _serviceInstance;
        private Dorsalix.ServiceInstanceContent _siContent;

        private InventoryDataImpl _inventory;
        private torveTia.Permissions.HybridPermissionsServiceImpl _permissions;

        private InventoryObserver _invObserver;

        private Exception _initError;

        private Dorsalix.Folder _hostFolder;
        private Dorsalix.Folder _vmFolder;

        private ActivationManager _activationManager;

        /// <summary>
        /// Index into ServiceFeatures.Map; null until version negotiation succeeds, after which
        /// later Connect calls keep it.
        /// </summary>
        private int? _featureLevel;

        private XhmVolatileData _volatileData;
        private readonly Uri _proxyUri;
        private readonly string _expectedSSLThumbprint;
        /// <summary>
        /// Set once discovery has returned, even with a null result; left false when discovery
        /// throws, so the next Connect tries again.
        /// </summary>
        private bool _thumbprintVerified;
        /// <summary>
        /// Once set, every later Connect throws AuthenticationException.
        /// </summary>
        private bool _badThumbprint;

        #region PUBLIC INTERFACE

        //--------------------------------------------------------------------------------------------------------------
        // ServiceDetails members

        // tells us if the connection with the extension is currently active or not
        public bool IsConnected
        {
            get { return _isConnected; }
        }

        Service ServiceDetails.ExtensionService
        {
            get { return _extensionService; }
        }

        public VcService VCService
        {
            get { return _vcService; }
        }

        public Uri ExtensionUrl
        {
            get { return _extensionUrl; }
        }

        public string VCServerUrl
        {
            get { return _vcUrl; }
        }

        InventoryData ServiceDetails.Inventory
        {
            get { return _inventory; }
        }

        public XhmFeatures Features
        {
            get
            {
                // Before negotiation ServiceVersion is null, so Features reports Baseline.
                return ServiceVersion != null
                           ? ServiceVersion.Features
                           : XhmFeatures.Baseline;
            }
        }

        public Exception ServiceError
        {
            get { return _initError; }
            internal set { _initError = value; }
        }

        public Dorsalix.ServiceInstance ExtensionSI
        {
            get { return _serviceInstance; }
        }

        public Dorsalix.ServiceInstanceContent ExtensionSC
        {
            get { return _siContent; }
        }

        //--------------------------------------------------------------------------------------------------------------
        // EVENT PROVIDER

        private NotifyHandler<ServiceDetails> _connectionStatusChangedHandler;

        public PermissionsService Permissions
        {
            get { return _permissions; }
        }

        public event NotifyHandler<ServiceDetails> ConnectionStatusChangedListener
        {
            add
            {
                _connectionStatusChangedHandler += value;
            }
            remove
            {
                _connectionStatusChangedHandler -= value;
            }
        }

        //--------------------------------------------------------------------------------------------------------------
        // activation

        public bool Active
        {
            // Delegates to the current activation manager; Disconnect replaces it with a new
            // instance.
            get { return _activationManager.Active; }
            set { _activationManager.Active = value; }
        }

        public XhmVolatileData VolatileData
        {
            get { return _volatileData; }
        }

        #endregion //PUBLIC INTERFACE

        #region INTERNAL INTERFACE

        internal ServiceInternal ExtensionService
        {
            get { return _extensionService; }
        }

        internal Dorsalix.Folder HostFolder
        {
            get { return _hostFolder; }
        }

        internal Dorsalix.Folder VmFolder
        {
            get { return _vmFolder; }
        }

        internal InventoryDataImpl Inventory
        {
            get { return _inventory; }
        }

        internal SynchronizationContext SyncContext
        {
            get {
                // Null before the first Connect and after Disconnect.
                return _extensionService == null
                           ? null
                           : _extensionService.SyncContext;
            }
        }

        internal ActivationManager ActivationManager
        {
            get { return _activationManager; }
        }

        internal InventoryObserver InventoryObserver
        {
            get { return _invObserver; }
        }

        internal VersionFeatures ServiceVersion
        {
            get
            {
                // Example: _featureLevel 1 returns ServiceFeatures.Map[1].
                return _featureLevel.HasValue
                           ? ServiceFeatures.Map[_featureLevel.Value]
                           : null;
            }
        }

        internal Uri ProxyUri
        {
            get { return _proxyUri; }
        }

        #endregion

        public ServiceDetailsImpl(
            string extensionUrl,  // [tp=thumbprint] URL info
            VcService vcService,
            int vcProxyPort
            ) 
        {
            Uri url = new Uri(extensionUrl);
            var query = HttpUtility.ParseQueryString(url.Query);
            string[] tps = query.GetValues(ServiceDetailsImpl.THUMBPRINT_QUERY_PARAM);
            if (tps != null && tps.Length > 0)
            {
                _expectedSSLThumbprint = tps[0];
                // strip the [tp=thumbprint] query info from the URL
                Uri newUrl = new UriBuilder(url.Scheme, url.Host, url.Port, url.AbsolutePath).Uri;

                Uri proxyUri = new UriBuilder(Uri.UriSchemeHttp, vcService.ConnectionInfo.Url.Host, vcProxyPort).Uri;

                _extensionUrl = newUrl;
                _proxyUri = proxyUri;

                VILayerUtils.ExcludeUriFromPreAuth(newUrl);
            } else
            {
                // Without tp there is no proxy and Connect skips the certificate check.
                _extensionUrl = url;
            }
            _isConnected = false;
            _vcService = vcService;
            _vcUrl = vcService.ConnectionInfo.Url.ToString();
            _activationManager = new ActivationManager(this);
            _volatileData = new XhmVolatileData();
        }

        public void Connect()
        {
            // make sure the session isn't timed out, is active before trying to establish a
            // connection as extension since we need the new SessionIsActive method now
            try {
                // Any exception from this call is swallowed and its result ignored, so Connect
                // goes on either way.
                _vcService.ServiceInstanceContent.SessionManager.SessionIsActive(
                    "fgd", "dfg");
            }
            catch { }

            // Cleared so ServiceError reflects only this attempt.
            _initError = null;

            // The service, objects, inventory and timeouts are created on the first call and after
            // Disconnect. Otherwise a later Connect reuses them and only retries verification,
            // negotiation and login.
            if (_extensionService == null)
            {
                ClientSpec clientSpec = ServiceManager.NewClientSpec();
                clientSpec.ProductName = "xhyper";
                clientSpec.VersionNumber = "1.0.0";
                clientSpec.InformalServerName = "MHM";
                clientSpec.Log = Logger.Log;
                clientSpec.SoapServiceInfo = new Soap.SoapServiceInfo(typeof(Dorsalix.ServiceInstance).Assembly);
                clientSpec.SoapServiceInfo.SoapServiceId = "xhm1";
                // Starts at the lowest version; the negotiation loop below overwrites it.
                clientSpec.SoapServiceInfo.SoapVersionId =
                    ServiceFeatures.Map[0].SoapVersionId;

                _extensionService = ServiceManager.NewExtensionService(clientSpec, this);
                ConnectionSpec connectionSpec = ServiceManager.NewConnectionSpec();
                connectionSpec.Url = _extensionUrl;
                if (_proxyUri != null)
                {
                    connectionSpec.Proxy = new WebProxy(_proxyUri);
                }

                _extensionService.EstablishConnection(connectionSpec);

                // Looks up fixed managed objects by their IDs on the new service.
                _serviceInstance = _extensionService.ManagedObjects.GetObject<Dorsalix.ServiceInstance>("XhmServiceInstance");
                _inventory = new InventoryDataImpl(this);

                _hostFolder =
                    _extensionService.ManagedObjects.GetObject<Dorsalix.Folder>("xhm-folder-hosts");
                _vmFolder =
                    _extensionService.ManagedObjects.GetObject<Dorsalix.Folder>("xhm-folder-vms");

                SetMethodTimeouts();
            }
            // The thumbprint is checked only for URLs that carried tp, and only until one
            // discovery succeeds.
            if (_expectedSSLThumbprint != null && _thumbprintVerified == false)
            {
                string discovered;
                using (CertDiscovery d = CertDiscovery.Create())
                {
                    try
                    {
                        discovered = d.GetCertificate(_extensionUrl, _proxyUri);
                    }
                    catch (Exception e)
                    {
                        _initError = e;
                        return;
                    }
 
                }
                _thumbprintVerified = true;
                // A null discovery result neither trusts a thumbprint nor marks it bad.
                if (discovered != null)
                {
                    if (discovered == _expectedSSLThumbprint)
                    {
                        VILayerUtils.TrustCertThumbprint(
                            ServerConnectionManager.Instance.SSLValidator,
                            _expectedSSLThumbprint);
                    }
                    else
                    {
                        _badThumbprint = true;
                    }
                }
            }
            if (_badThumbprint)
            {
                // Thrown rather than stored in ServiceError, so callers see the mismatch as an
                // exception.
                throw new AuthenticationException();
            }

            try
            {
                // Example with a map of three levels on a first Connect: level 0 fails with
                // "Unsupported version URI", so level 1 is tried; if level 2 also fails, the
                // counter reaches 3, which is not below the length, the error is rethrown and
                // stored in ServiceError.
                int newFeatureLevel = _featureLevel ?? 0;
                while (true )
                {
                _extensionService.ClientSpec.SoapServiceInfo.SoapVersionId =
                    ServiceFeatures.Map[newFeatureLevel].SoapVersionId;
                    try
                    {
                _siContent = _serviceInstance.RetrieveContent();
                        break;
                    }
                    catch (Exception e)
                    {
                        // After a level has been fixed by an earlier Connect, any failure is
                        // rethrown without trying other versions.
                        if (_featureLevel != null)
                {
                    // was already in use
                            throw;
                        }
                        if (IsVMODLVersionError(e))
                        {
                            newFeatureLevel++;
                            if (newFeatureLevel < ServiceFeatures.Map.Length)
                            {
                                continue;
                            }
                }
                        throw;
                    }
                }
                // Recorded only after RetrieveContent succeeds at that level.
                _featureLevel = newFeatureLevel;
                // Logs in by reusing the VC session's user name and key instead of separate
                // credentials.
                _siContent.SessionManager.LoginByVCSession(
                    _vcService.CurrentSession.UserName,
                    _vcService.CurrentSession.Key);
                _inventory.BuildSync();
                InitVolatileData();
            }
            catch (Exception e)
            {
                Logger.Log.Trace("failed to connect to xhyper management extension server", e);
                _initError = e;
                return;
            }

            // Listeners, the updates manager and observers are set up only after login, inventory
            // and volatile data have all succeeded.
            _extensionService.EventListeners += OnServiceEvent;
            _extensionService.UpdatesManager.PropertyCollector = _siContent.PropertyCollector;
            _extensionService.UpdatesManager.Enabled = true;

            _invObserver = new InventoryObserver(this);
            _permissions = new torveTia.Permissions.HybridPermissionsServiceImpl(this);

            new torveTia.Refresh.ChangeVersionRefresher(this); // he follows the inv. observer

            new ConnectionMonitor2(this);

            _activationManager.Open();

            _isConnected = true;
        }

        public void Disconnect()
        {
            // The activation manager is disposed and replaced even when no service was ever
            // created.
            _activationManager.Dispose();
            _activationManager = new ActivationManager(this);

            if (_extensionService != null)
            {
                // The extension service field is cleared after disposal, so a later Connect sets
                // up a new service.
                _extensionService.Dispose();
                _extensionService = null;
            }

            // Changed directly, without raising ConnectionStatusChanged.
            _isConnected = false;
        }

        internal void FireConnectionStatusChanged()
        {
            // Raises handlers at once on the caller's thread, unlike PostConnectionStatusChanged,
            // which defers to the sync context.
            if (_connectionStatusChangedHandler != null)
            {
                _connectionStatusChangedHandler(this);
            }
        }

        private void SetMethodTimeouts()
        {
            // Example: with no "xhmtimeout" option every listed method gets 60 s and the two
            // conversion methods get 600 s.
            int timeout = CmdLineHelper.GetCmdLineInt(VCService.UserOptions, "xhmtimeout", DEFAULT_METHOD_TIME_OUT_SECS);
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.ServiceInstance.AddStandaloneHost] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.ServiceInstance.RetrieveContent] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.HostSystem.Destroy] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.HostSystem.Disconnect] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.HostSystem.Reboot] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.HostSystem.Reconnect] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.HostSystem.Shutdown] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.VirtualMachine.Destroy] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.VirtualMachine.PowerOff] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.VirtualMachine.PowerOn] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.VirtualMachine.Reconfigure] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.VirtualMachine.Rename] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.VirtualMachine.Reset] = timeout;
            _extensionService.MethodTimeouts[MetaTypes.Dorsalix.VirtualMachine.Suspend] = timeout;
			_extensionService.MethodTimeouts[MetaTypes.Dorsalix.Converter.ConversionManager.PrepareForConversion] = timeout * 10;
			_extensionService.MethodTimeouts[MetaTypes.Dorsalix.Converter.ConversionManager.CleanupAfterConversion] = timeout * 10;
		}

        private void PostConnectionStatusChanged(bool newState)
        {
            // Post queues the work, so the flag change and handlers run later on the service's
            // context thread, not in the service event handler.
            SyncContext.Post(
                delegate
                    {
                        _isConnected = newState;

                        if (_connectionStatusChangedHandler != null)
                        {
                            _connectionStatusChangedHandler(this);
                        }
                    },
                null);
        }

        /// <summary>
        /// Issues the call without waiting; errors in the reply are traced by SilentWatcher, and
        /// exceptions while issuing it are traced under the "VmomiPing" tag.
        /// </summary>
        private void DoAsyncVmomiPing()
        {
            try {
                if (ServiceVersion.Version > new Version(1, 0)) {
                    ExtensionSI.Ping (MethodCompletion.SilentWatcher);
                } else {
                    ExtensionSC.AuthorizationManager.RemoveRole (-69, true, MethodCompletion.SilentWatcher);
                }
            }
            catch (Exception e)
            {
                _extensionService.Log.Trace(e, "VmomiPing");
            }
        }

        /// <summary>
        /// Chooses the call by service version like the asynchronous form, but waits for it and
        /// lets exceptions reach the caller.
        /// </summary>
        private void DoSyncVmomiPing()
        {
            if (ServiceVersion.Version > new Version(1, 0))
            {
                ExtensionSI.Ping();
            } else {
                ExtensionSC.AuthorizationManager.RemoveRole(-69, true);
            }
        }

        /// <summary>
        /// Failure events always post a disconnected state; a completed request posts connected
        /// only if the client was disconnected and the synchronous ping did not fail with an
        /// authentication error.
        /// </summary>
        private void OnServiceEvent(ServiceEventArgs args)
        {
            switch (args.EventType)
            {
                case ServiceEventType.RequestAborting:
                case ServiceEventType.RequestFailed:
                case ServiceEventType.RequestRetrying:
                    PostConnectionStatusChanged(false);
                    break;
                case ServiceEventType.RequestCompleted:
                    // [HOSTD-8184] - we were overloading the extension with requests to the VC, this was blocking
                    // the UI. So we changed the ping, and also, we ping only again if the connection with the
                    // VC wasn't established.
                    if (_isConnected)
                    {
                        break;
                    }

                    try
                    {
                        // we're sync because we need to know we have connectivity before enabling other pollers
                        DoSyncVmomiPing();
                    }
                    catch (Exception ex)
                    {
                        if (IsAuthenticationError(ex))
                        {
                            // An authentication failure leaves the state as it is; any other ping
                            // exception falls through and still posts connected.
                            break;
                        }
                    }
                    PostConnectionStatusChanged(true);
                    break;
            }
        }

        private void InitVolatileData()
        {
            // Filled in a new object and swapped in at the end, so readers never see half-set
            // data.
            XhmVolatileData newData = new XhmVolatileData();
            // For services at version 1.0 or lower ConverterConfigured keeps its default value.
            if (ServiceVersion.Version > new Version(1, 0))
            {
                PropertyRetriever pr = PropertyRetriever.GetSync(
                    _siContent.ConversionManager,
                    new PropertyPath[]
                    { 
                        MetaTypes.Dorsalix.Converter.ConversionManager.PropertyPath.ConverterConfigured
                    });
                newData.ConverterConfigured = (bool)pr[MetaTypes.Dorsalix.Converter.ConversionManager.PropertyPath.ConverterConfigured];
            }

            _volatileData = newData; // an observer may try accessing it
        }

        private static bool IsVMODLVersionError(Exception e)
        {
            // Matches on the message prefix with an ordinal comparison, not on an exception type.
            return e.Message.StartsWith("Unsupported version URI", StringComparison.Ordinal);
        }

        private static bool IsAuthenticationError(Exception e)
        {
            // Accepts NotAuthenticated either thrown directly or as the inner exception of a
            // SilentException.
            return e is NotAuthenticated
                    ||
                   (e is VirtualInfrastructure.Exceptions.SilentException
                    && e.InnerException != null
                    && e.InnerException is NotAuthenticated);
        }

        /// <summary>
        /// Installs a synchronization context on the current thread on construction and puts back
        /// the previous one on Dispose, for use in a using block.
        /// </summary>
        private struct SyncContextSwitcher : IDisposable
        {
            private readonly SynchronizationContext _oldContext;
            private readonly SynchronizationContext _newContext;

            public SyncContextSwitcher(SynchronizationContext newContext)
            {
                _newContext = newContext;
                _oldContext = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(_newContext);
            }

            public void Dispose()
            {
                SynchronizationContext.SetSynchronizationContext(_oldContext);
            }
        }
    }
}
