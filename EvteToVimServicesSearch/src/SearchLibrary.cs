/*
 * Provides the search service implementation and helpers that build queries for powered-on virtual
 * machines. Utils.NewSearchService creates a SearchServiceImpl and calls RedirectTo, which sets
 * the startup service and a query service; only then does it give the constraint space a
 * constraint source. Every QuerySpecForPoweredOnVMs overload narrows its input to a property
 * descriptor and builds an And of a power-state constraint and a relational identity constraint.
 * SearchServiceImpl owns a constraint space, a factory and an expression dictionary that each
 * point back to it. It keeps known services keyed by instance uuid and relays query-service
 * connection events to its own listeners.
 */
using Inv = VirtualInfrastructure;
using System;
using System.Collections.Generic;
using VirtualInfrastructure.Utils;
using VmomiSupport;
using QSvc = EvteTo.VimServices.Query;
using EvteTo.VimServices.Search.InternalInterfaces;
using EvteTo.VimServices.Search.Impl;


namespace EvteTo.VimServices.Search {

   public class Utils {

      /// <summary>
      /// Descriptor whose path is the service instance's content property. It is assigned in the
      /// static constructor, so it is already set when any Utils member runs.
      /// </summary>
      public static PropertyDescriptor VcIdPropertyDescriptor;

      /// <summary>
      /// The descriptor is built through the internal interface because PathSpec is settable only
      /// there; callers then see it through the public PropertyDescriptor type.
      /// </summary>
      static Utils() {
         PropertyDescriptorInternal pdi = new PropertyDescriptorImpl();
         pdi.PathSpec = (Inv.PropertyPath)VmomiSupport.MetaTypes.Vmomi.ServiceInstance.PropertyPath.Content;
         VcIdPropertyDescriptor = pdi;
      }

      /// <summary>
      /// Order matters. RedirectTo must run first, because it sets the startup service, registers
      /// that service by uuid and creates the query service. The constraint source is attached
      /// after that. loginSpec is dereferenced inside RedirectTo, so it must not be null.
      /// </summary>
      public static SearchService NewSearchService(Service startupService, LoginSpec loginSpec) {
         var ssri = new SearchServiceImpl();
         ssri.RedirectTo(startupService, loginSpec);
         ssri.ConstraintSpace.Source = QSvc.Factory.NewConstraintSource();
         return ssri;
      }

      public static VimServerSpec NewVimServerSpec() {
         return new VimServerSpecImpl();
      }

      /// <summary>
      /// Extract matches of the Vim managed entities type from a result page.
      /// </summary>
      /// <param name="resultsPage">The results page from which the matched entities are to be extracted.</param>
      /// <returns>A list of the managed entities that matched the query, and were returned in the results page. The list is empty if none of the results correspond to a managed entity, or if the page argument is null.</returns>
      public static List<Vmomi.ManagedEntity> ToMatchedEntities(ResultsPage resultsPage) {
         if (resultsPage == null) {
            return new List<Vmomi.ManagedEntity>(0);
         }

         var results = resultsPage.Results;
         // Capacity is the full result count, so a page where every result is a managed entity
         // fills the list without regrowing. Other results are dropped, so the list can be shorter
         // than the page.
         var matches = new List<Vmomi.ManagedEntity>(results.Length);
         foreach (var res in results) {
            // The is test is false for null and for non-entity objects, so those results are
            // skipped instead of failing the cast.
            if (res.MatchedObject is Vmomi.ManagedEntity) {
               matches.Add((Vmomi.ManagedEntity)res.MatchedObject);
            }
         }
         return matches;
      }

      /// <summary>
      /// Creates a query that locates VM's known by a VC instance that are both powered on, and are related to a specified entity.
      /// </summary>
      /// <param name="searchService">The search service that the query will be submitted to.</param>
      /// <param name="obj">Related entity for which the query will locate VM's that are powered on, and are related to.</param>
      /// <param name="propPath">The property path of the property defined in the object model on the VirtualMachine type.</param>
      /// <returns>The query specification for locating powered on VM's related to entity 'obj'.</returns>
      /// <remarks>
      /// The property from the VirtualMachine type that has a relation to the supplied search target must be specified, and be supplied in the <paramref name="propPath"/> argument.
      /// </remarks>
      public static QuerySpec QuerySpecForPoweredOnVMs(SearchService searchService, Object obj, Inv.PropertyPath propPath) {
         // Resolves the path to a descriptor through the constraint space and defers to the
         // descriptor overload. No null check on obj happens on this route; it is passed on as
         // given.
         var prop = searchService.ConstraintSpace.PropertyDescriptorFor(propPath);
         return QuerySpecForPoweredOnVMs(searchService, obj, prop);
      }

      /// <summary>
      /// A null obj returns null before any lookup. Otherwise the name is resolved as a property of
      /// the VirtualMachine type, such as resourcePool or ancestorRp, as the resource-pool overload
      /// passes.
      /// </summary>
      public static QuerySpec QuerySpecForPoweredOnVMs(SearchService searchService, Object obj, string propName) {
         if (obj == null) {
            return null;
         }
         var prop = searchService.ConstraintSpace.PropertyDescriptorFor(typeof(Vmomi.VirtualMachine), propName);
         return QuerySpecForPoweredOnVMs(searchService, obj, prop);
      }

      /// <summary>
      /// Every other overload ends here. The query matches VMs whose runtime power state equals
      /// poweredOn and that reach, through prop, an object identical to obj. For example, with the
      /// resourcePool property and a pool P, it matches the running VMs whose resource pool is P.
      /// </summary>
      public static QuerySpec QuerySpecForPoweredOnVMs(SearchService searchService, Object obj, PropertyDescriptor prop) {
         var factory = searchService.Factory;

         var querySpec = factory.NewQuerySpec();

         // Query contraints for resource pool:
         // a. VM's power state is powered on (property constraint)
         // b. VM's resource pool is the specified resource pool (object identity constraint nested in a relational constraint)
         var constraint = factory.NewCompositeConstraint();
         // The composite is attached to the query spec first and filled in by the Add calls below.
         querySpec.Constraint = constraint;

         // Constraint on power state of the VM
         var powerOnConstraint = factory.NewSimplePropertyConstraint();
         powerOnConstraint.ComparisonOperator = ComparisonOperator.Equals;
         powerOnConstraint.ObjectProperty = VmomiSupport.MetaTypes.Vmomi.VirtualMachine.PropertyPath.Runtime.PowerState;
         // The comparison list holds exactly one value, so Equals tests the power state against
         // poweredOn alone.
         powerOnConstraint.ComparativeValues = new Object[] { Vmomi.VirtualMachine.PowerState.poweredOn };

         // Constraint on the resource-pool/host that the VM "belongs-to"
         var objectIdentityConstraint = factory.NewObjectIdentityConstraint();
         // Matches only the given object, whatever its type; callers pass resource pools, hosts or
         // other related entities.
         objectIdentityConstraint.Target = obj;

         // Maps the VirtualMachine property to a relationship, so the nested identity test is
         // applied to the object reached through that property rather than to the VM itself.
         var relConstraintDescriptor = searchService.ConstraintSpace.RelationshipDescriptorFor(prop);
         var relationalConstraint = factory.NewRelationalConstraint();
         relationalConstraint.NestedConstraint = objectIdentityConstraint;
         relationalConstraint.TypeRelationSpec.Add(relConstraintDescriptor);

         // Composite constraint
         constraint.Add(relationalConstraint);
         constraint.Add(powerOnConstraint);
         // And makes both the relation and the power state required; a running VM elsewhere or a
         // stopped VM under obj does not match.
         constraint.Conjoiner = ConstraintConjoiner.And;
         return querySpec;
      }

      /// <summary>
      /// Creates a query that locates all the powered on VM's under a resource pool
      /// </summary>
      /// <param name="searchService">The search service that the query will be submitted to.</param>
      /// <param name="rp">Root resource pool for which the query will locate VM's that are powered on.</param>
      /// <param name="recursive">When true, the query will locate VM's that are powered on, and are under 'rp', either directly, or indirectly through descendant resource pools.</param>
      /// <remarks>
      /// Use of this method requires that the target VC supports the property "VirtualMachine.ancestorRp".
      /// </remarks>
      public static QuerySpec QuerySpecForPoweredOnVMs(SearchService searchService, Vmomi.ResourcePool rp, bool recursive) {
         // Recursive uses ancestorRp, so VMs in descendant pools also match. Otherwise
         // resourcePool matches only VMs placed directly in rp.
         var propName = recursive ? "ancestorRp" : "resourcePool";
         return QuerySpecForPoweredOnVMs(searchService, rp, propName);
      }

      /// <summary>
      /// Creates a query that locates all powered on VM's on a host.
      /// </summary>
      /// <param name="searchService">The search service that the query will be submitted to.</param>
      /// <param name="host">Host for which the query will locate the powered on VM's.</param>
      /// <remarks>
      /// Use of this method requires that the target VC supports the property "VirtualMachine.runtime.host".
      /// </remarks>
      public static QuerySpec QuerySpecForPoweredOnVMs(SearchService searchService, Vmomi.HostSystem host) {
         // The Runtime.Host path is cast to the general path type so that the PropertyPath
         // overload is chosen and resolves it through the constraint space.
         return QuerySpecForPoweredOnVMs(searchService, host, (Inv.PropertyPath)VmomiSupport.MetaTypes.Vmomi.VirtualMachine.PropertyPath.Runtime.Host);
      }

   }

}

namespace EvteTo.VimServices.Search {

   /// <summary>
   /// Holds the state of one search session. Utils.NewSearchService creates it, and RedirectTo
   /// binds it to a startup service and a query service.
   /// </summary>
   class SearchServiceImpl : SearchServiceInternal {

      ConstraintSpaceInternal _constraintSpace;
      FactoryInternal _factory;
      Service _startupService;
      VimServices.QueryService _queryService;
      QueryExpressionDictionary _queryExpressions;

      /// <summary>
      /// Known services keyed by instance uuid. Adds and removes go through
      /// ModifyServiceCollection, which locks on this dictionary.
      /// </summary>
      IDictionary<string, Service> _servicesByUuid;
      /// <summary>
      /// Receives the ServiceEventArgs raised by OnQueryServiceEvent; subscribers attach through
      /// the EventListeners event.
      /// </summary>
      SyncNotifier<ServiceEventArgs> _eventListeners;
      /// <summary>
      /// Created on the first connection failure. The QueryService setter disposes and clears it
      /// when the query service is replaced.
      /// </summary>
      QueryServicePinger _queryServicePinger;

      /// <summary>
      /// Sets each collaborator's back-reference to this instance. The startup and query services
      /// stay null until RedirectTo or the setters assign them.
      /// </summary>
      internal SearchServiceImpl() {
         // A startup service is registered first, so the map usually starts with one entry.
         _servicesByUuid = new Dictionary<string, Service>(1);  //1==initial capacity hint

         _constraintSpace = new ConstraintSpaceImpl();
         _constraintSpace.Owner = this;

         _factory = new FactoryImpl();
         _factory.Owner = this;

         _queryExpressions = new QueryExpressionDictionaryImpl();
         _queryExpressions.SearchService = this;

         _eventListeners = new SyncNotifier<ServiceEventArgs>();
      }

      /// <summary>
      /// Falls back to Diagnostics.Unknown while no startup service is set, so the cookie assertion
      /// still has a target before RedirectTo.
      /// </summary>
      Diagnostics Diagnostics {
         get {
            if (_startupService == null) {
               return Diagnostics.Unknown;
            }
            return _startupService.VIDebug;
         }
      }

      /// <summary>
      /// The explicit interface members expose the internal constraint space and factory under
      /// their public types.
      /// </summary>
      ConstraintSpace SearchService.ConstraintSpace {
         get {
            return ConstraintSpace;
         }
      }

      public SavedSearchCollection SavedSearches {
         get {
            throw new Exception("The method or operation is not implemented.");
         }
      }

      /// <summary>
      /// Retrieves a list of suggested values that are considered useful for the user to pick from.
      /// </summary>
      /// <param name="param">The constraint parameter that value suggestions are requested for.</param>
      public ReadOnlyList<object> ValueSuggestions(ConstraintTokenDescriptor param) {
         throw new Exception("The method or operation is not implemented.");
      }

      public ConceptCollection Concepts {
         get {
            throw new Exception("The method or operation is not implemented.");
         }
      }

      Factory SearchService.Factory {
         get {
            return Factory;
         }
      }

      public System.Net.Cookie ServerSessionCookie {
         get {
            if (_queryService == null) {
               Diagnostics.Assert(false, "QueryService not set");
               // Before a query service is set, the assertion reports it and callers receive null,
               // not an exception.
               return null;
            }
            return _queryService.SessionCookie;
         }
      }

      /// <summary>
      /// Builds a new array on each call. Later changes to the collection do not alter an array
      /// already returned.
      /// </summary>
      public Service[] ServiceCollection {
         get {
            var services = new Service[_servicesByUuid.Count];
            _servicesByUuid.Values.CopyTo(services, 0);
            return services;
         }
      }

      /// <summary>
      /// Null services, and services without instance content, are ignored because their uuid can't
      /// be read. Add replaces any earlier service with the same uuid. Remove of an unknown uuid
      /// does nothing, and other operation values change nothing.
      /// </summary>
      public void ModifyServiceCollection(Service service, CollectionModifyType op) {
         if (service == null || (service.ServiceInstanceContent == null)) {
            return;
         }

         var uuid = service.ServiceInstanceContent.About.InstanceUuid;
         // Locks on the dictionary itself so that adds and removes from different threads do not
         // interleave.
         lock (_servicesByUuid) {
            if (op == CollectionModifyType.Add) {
               _servicesByUuid[uuid] = service;
            } else if (op == CollectionModifyType.Remove) {
               if (_servicesByUuid.ContainsKey(uuid)) {
                  _servicesByUuid.Remove(uuid);
               }
            }
         }
      }

      /// <summary>
      /// Forwards subscriptions to the notifier's += and -= operators.
      /// </summary>
      public event Inv.NotifyHandler<ServiceEventArgs> EventListeners {
         add {
            _eventListeners += value;
         }
         remove {
            _eventListeners -= value;
         }
      }

      /// <summary>
      /// Sets the startup service first, which registers it by uuid. It then builds a query service
      /// for the resolved URL and assigns it through the QueryService setter, which moves the event
      /// subscription and the pinger cleanup over to it.
      /// </summary>
      public void RedirectTo(VmomiSupport.Service service, LoginSpec loginSpec) {
         StartupService = service;

         // A URL given in loginSpec wins. Otherwise the authority is the startup service's host,
         // or the queryService user option when that is specified, and it is formatted into an
         // http URL ending in /Query. For example, a host h with no colon becomes h:8080.
         var url = loginSpec.WebServicesUrl;
         if (url == null) {
            var authority = service.ConnectionInfo.Url.Host;
            if (service.UserOptions.IsSpecified("queryService")) {
               authority = service.UserOptions.GetValue("queryService");
            }
            // Any colon is read as a port separator, so an authority that already has a port is
            // used unchanged.
            if (authority.IndexOf(':') == -1) {
               // The QueryService listens on 8080 by default, if no port is explicitly specified.
               authority = authority + ":8080";
            }
            url = string.Format("http://{0}/Query", authority);
         }

         var qHost = url;
         VimServices.QueryService qs = QSvc.Factory.NewQueryService(qHost);

         // The ticket source and the converted login method are copied into the new service's
         // login spec before it is used.
         qs.LoginSpec.AuthenticationTicketSource = loginSpec.AuthenticationTicketSource;
         qs.LoginSpec.LoginMethod = ToQueryServiceLoginMethod(loginSpec.LoginMethod);

         // The query service reports through the same diagnostics as the startup service.
         qs.Diagnostics = service.VIDebug;

         QueryService = qs;
      }

      public Service StartupService {
         get {
            return _startupService;
         }
         set {
            // Assigning the current service again does nothing. A new service is added to the uuid
            // map, and the previous one stays registered.
            if (_startupService == value) {
               return;
            }

            _startupService = value;

            ModifyServiceCollection(_startupService, CollectionModifyType.Add);
         }
      }

      public IDictionary<string, Service> ServicesByUuid {
         get {
            return _servicesByUuid;
         }
      }

      public VimServices.QueryService QueryService {
         get {
            return _queryService;
         }
         set {
            // Replacing the service first unsubscribes from the old one and disposes any pinger
            // bound to it, then subscribes to the new one. The old service itself is not disposed
            // here.
            if (_queryService == value) {
               return;
            }

            if (_queryService != null) {
               _queryService.EventListeners -= OnQueryServiceEvent;
               if (_queryServicePinger != null) {
                  _queryServicePinger.Dispose();
                  _queryServicePinger = null;
               }
            }

            _queryService = value;

            if (_queryService != null) {
               _queryService.EventListeners += OnQueryServiceEvent;
            }
         }
      }

      public FactoryInternal Factory {
         get {
            return _factory;
         }
      }

      public ConstraintSpaceInternal ConstraintSpace {
         get {
            return _constraintSpace;
         }
      }

      public QueryExpressionDictionary QueryExpressionDictionary {
         get {
            return _queryExpressions;
         }            
      }

      /// <summary>
      /// Disposes the query service and the pinger when present; the fields keep their references
      /// afterwards.
      /// </summary>
      public void Dispose() {
         if (_queryService != null) {
            ((IDisposable)_queryService).Dispose();
         }

         if (_queryServicePinger != null) {
            _queryServicePinger.Dispose();
         }
      }

      /// <summary>
      /// Only ConnectionRestored reaches listeners, as a ServiceEventType with this instance as
      /// sender. ConnectionFailure starts a pinger on the current query service and raises nothing;
      /// other event types are ignored.
      /// </summary>
      void OnQueryServiceEvent(EvteTo.VimServices.Query.ServiceEventArgs qsEventArgs) {
         ServiceEventType? eventType = null;

         switch (qsEventArgs.EventType) {
            case QSvc.ServiceEventType.ConnectionRestored:
               eventType = ServiceEventType.ConnectionRestored;
               break;
            case QSvc.ServiceEventType.ConnectionFailure:
               // The null check keeps repeated failures from creating more than one pinger at a
               // time.
               if (_queryServicePinger == null) {
                  _queryServicePinger = new QueryServicePinger(_queryService);
                  _queryServicePinger.Enabled = true;
               }
               break;
         }
         if (eventType == null) {
            return;
         }

         var searchEventArgs = new ServiceEventArgs();
         searchEventArgs.Sender = this;
         searchEventArgs.EventType = (ServiceEventType)eventType;
         _eventListeners.Notify(searchEventArgs);
      }

      /// <summary>
      /// A solution-user login maps to ticketing. Every other login method falls through to SSPI
      /// negotiate.
      /// </summary>
      static QSvc.LoginMethod ToQueryServiceLoginMethod(LoginMethod loginMethod) {
         switch (loginMethod) {
            case LoginMethod.SolutionUser:
               return QSvc.LoginMethod.Ticketing;
            default:
               return QSvc.LoginMethod.SspiNegotiate;
         }
      }


   }

   /// <summary>
   /// Holds one search: its owning service, query, response spec, title and result property set.
   /// Every property except Results is a plain field accessor.
   /// </summary>
   class SearchInstanceImpl : SearchInstanceInternal {

      SearchServiceInternal _source;
      QuerySpecInternal _querySpec;
      ResponseSpec _resultsSpec;
      ResultsInternal _results;
      string _title;
      Set<PropertyDescriptor> _resultPropertyDescriptors;

      /// <summary>
      /// Explicit members return the internal-typed properties under the public SearchInstance
      /// types.
      /// </summary>
      SearchService SearchInstance.Source {
         get {
            return Source;
         }
      }

      QuerySpec SearchInstance.QuerySpec {
         get {
            return QuerySpec;
         }
      }

      ResponseSpec SearchInstance.ResultsSpec {
         get {
            return ResultsSpec;
         }
      }

      public Results Results {
         get {
            // Results are created on first access and linked back to this search, so later reads
            // return the same object.
            if (_results == null) {
               _results = new ResultsImpl();
               _results.Search = this;
            }
            return _results;
         }
      }

      public string Title {
         get {
            return _title;
         }
         set {
            _title = value;
         }
      }

      SavedSearchReference SearchInstance.SaveAs(string title) {
         throw new Exception("The method or operation is not implemented.");
      }

      public SearchServiceInternal Source {
         get {
            return _source;
         }
         set {
            _source = value;
         }
      }

      public QuerySpecInternal QuerySpec {
         get {
            return _querySpec;
         }
         set {
            _querySpec = value;
         }
      }

      public ResponseSpec ResultsSpec {
         get {
            return _resultsSpec;
         }
         set {
            _resultsSpec = value;
         }
      }

      public Set<PropertyDescriptor> ResultPropertyDescriptors {
         get {
            return _resultPropertyDescriptors;
         }
         set {
            _resultPropertyDescriptors = value;
         }
      }
   }

   /// <summary>
   /// Internal view of a composite descriptor: its nested descriptors are combined by Conjoiner.
   /// </summary>
   interface CompositeConstraintDescriptorInternal : CompositeConstraintDescriptor, ConstraintDescriptorInternal {
      IList<ConstraintDescriptor> NestedDescriptors { get; set; }

      ConstraintConjoiner Conjoiner { get; set; }
   }

   /// <summary>
   /// Internal form of a constraint descriptor. It ties the descriptor to a search service and
   /// target type and lists its token format, default return properties, joins and equivalents.
   /// </summary>
   interface ConstraintDescriptorInternal : ConstraintDescriptor {
      SearchServiceInternal Owner { get; set; }

      System.Type SearchTarget { get; set; }

      string Name { get; set; }

      string PropertyTitle { get; set; }

      [Inv.Optional]
      string HelpText { get; set; }

      ReadOnlyList<ConstraintTokenDescriptor> SpecificationFormat { get; set; }

      ReadOnlyList<ReturnPropertySpecInternal> DefaultReturnProperties { get; set; }

      ReadOnlyList<QueryJoin> QueryJoins { get; set; }

      /// <summary>
      /// Only a getter is declared, so callers change the equivalents by editing the returned list.
      /// </summary>
      List<ConstraintDescriptorInternal> EquivalentConstraints { get; }
   }

   /// <summary>
   /// A constraint bound to its search and service. ParentConstraint is optional, and Spec supplies
   /// the descriptor whose tokens key ParamValues.
   /// </summary>
   interface ConstraintInternal : Constraint {
      SearchInstanceInternal SearchInstance { get; set; }

      SearchServiceInternal SearchService { get; set; }

      [Inv.Optional]
      ConstraintInternal ParentConstraint { get; set; }

      ConstraintDescriptorInternal Spec { get; set; }

      IDictionary<ConstraintTokenDescriptor, object> ParamValues { get; set; }
   }

   enum ConstraintKind {
      Unclassified = 0,
      Textual = 1,
   }

   /// <summary>
   /// Lookups that Utils relies on: PropertyDescriptorFor resolves a path or a type and name, and
   /// RelationshipDescriptorFor turns a property into the relation used by relational constraints.
   /// </summary>
   interface ConstraintSpaceInternal : ConstraintSpace {
      SearchServiceInternal Owner { get; set; }

      QSvc.ConstraintSource Source { get; set; }

      ReadOnlyList<PropertyDescriptorInternal> PropertyDescriptors(System.Type searchTarget, System.Type propertyType);

      ReadOnlyList<PropertyDescriptorInternal> TextSearchProperties(System.Type searchTarget);

      ReadOnlyList<TypeRelationDescriptor> RelationshipsFor(System.Type relationshipSource);

      TypeRelationDescriptorInternal RelationshipDescriptorFor(PropertyDescriptor prop);

      TypeRelationDescriptorInternal RelationshipDescriptorById(string id);

      PropertyDescriptorInternal PropertyDescriptorFor(Inv.PropertyPath propPath);

      PropertyDescriptorInternal PropertyDescriptorFor(System.Type providerType, string propName);

      System.Type TypeByAlias(string alias);

      TypeDescriptorInternal DescriptorFor(System.Type type);
   }

   /// <summary>
   /// Describes one token of a constraint's format: its name, value type, position and role, with
   /// an optional property and optional labeled values.
   /// </summary>
   interface ConstraintTokenDescriptorInternal : ConstraintTokenDescriptor {
      string Name { get; set; }

      System.Type Type { get; set; }

      int Position { get; set; }

      ConstraintTokenRole Role { get; set; }

      [Inv.Optional]
      PropertyDescriptorInternal Property { get; set; }

      [Inv.Optional]
      ReadOnlyList<TokenValueDescriptor> LabeledValues { get; set; }
   }

   enum ConstraintTokenRole {
      Unknown = 0,
      Operator = 1,
   }

   /// <summary>
   /// Adds the Owner back-reference, plus composite and relational constructors, to the public
   /// factory.
   /// </summary>
   interface FactoryInternal : Factory {
      SearchServiceInternal Owner { get; set; }

      CompositeConstraintInternal NewCompositeConstraint();

      RelationalConstraintInternal NewRelationalConstraint();
   }

   /// <summary>
   /// PathSpec is optional; Utils sets it to build VcIdPropertyDescriptor.
   /// </summary>
   interface PropertyDescriptorInternal : PropertyDescriptor {
      string Name { get; set; }

      System.Type ProviderType { get; set; }

      string Title { get; set; }

      string FullTitle { get; set; }

      System.Type ValueType { get; set; }

      [Inv.Optional]
      Inv.PropertyPath PathSpec { get; set; }

      bool IsCardinalityMultiple { get; }

      ReadOnlyMap<string, string> MiscAttributes { get; set; }
   }

   interface PropertyValueInternal : PropertyValue {
      object Provider { get; set; }

      PropertyDescriptor Descriptor { get; set; }

      object Value { get; set; }
   }

   /// <summary>
   /// Expression text per query language, keyed by descriptor, token value, property, type or
   /// relation. The type and relation forms can only be read.
   /// </summary>
   interface QueryExpressionDictionary {
      SearchServiceInternal SearchService { get; set; }

      string this[ConstraintDescriptor descriptor, QSvc.LanguageId ql] { get; set; }

      string this[TokenValueDescriptor descriptor, QSvc.LanguageId ql] { get; set; }

      string this[PropertyDescriptor prop, QSvc.LanguageId ql] { get; set; }

      string this[System.Type type, QSvc.LanguageId ql] { get; }

      string this[TypeRelationDescriptor relation, QSvc.LanguageId ql] { get; }
   }

   /// <summary>
   /// Joins a constraint descriptor to an entity type through a relationship that is looked up by
   /// RelationshipId; the expression is optional.
   /// </summary>
   interface QueryJoin {
      ConstraintDescriptorInternal ConstraintDescriptor { get; set; }

      string Id { get; set; }

      string RelationshipId { get; set; }

      TypeRelationDescriptorInternal Relationship { get; }

      System.Type EntityType { get; set; }

      [Inv.Optional]
      string Expression { get; set; }
   }

   interface QuerySpecInternal : QuerySpec {
      ConstraintInternal Constraint { get; set; }
   }

   interface RelationalConstraintDescriptorInternal : RelationalConstraintDescriptor, ConstraintDescriptorInternal {
      ReadOnlyList<TypeRelationDescriptor> Relationship { get; set; }

      ConstraintDescriptor ConstraintOnRelationshipTarget { get; set; }
   }

   interface ResultItemInternal : ResultItem {
      SearchInstanceInternal Search { get; set; }

      object MatchedObject { get; set; }

      ReadOnlyList<PropertyValue> Properties { get; set; }

      List<PropertyDescriptor> MatchedProperties { get; set; }
   }

   /// <summary>
   /// TotalResultsCount is nullable so that an unknown total differs from zero.
   /// </summary>
   interface ResultsInternal : Results {
      SearchInstanceInternal Search { get; set; }

      int? TotalResultsCount { get; set; }
   }

   interface ResultsPageInternal : ResultsPage {
      SearchInstance Search { get; set; }

      int PageNumber { get; set; }

      List<ResultItemInternal> Results { get; set; }
   }

   /// <summary>
   /// Error is optional and is present when the page request fails.
   /// </summary>
   interface ResultsRequestInternal : ResultsRequest {
      Results PageOwner { get; set; }

      ResultsPage ResultsPage { get; set; }

      [Inv.Optional]
      Exception Error { get; set; }
   }

   interface ReturnPropertySpecInternal {
      string ProviderId { get; set; }

      PropertyDescriptor PropertyDescriptor { get; set; }
   }

   interface SearchInstanceInternal : SearchInstance {
      SearchServiceInternal Source { get; set; }

      QuerySpecInternal QuerySpec { get; set; }

      ResponseSpec ResultsSpec { get; set; }

      Set<PropertyDescriptor> ResultPropertyDescriptors { get; set; }
   }

   /// <summary>
   /// Internal contract that SearchServiceImpl implements: the startup service, the uuid map, the
   /// query service and the typed collaborators, plus disposal.
   /// </summary>
   interface SearchServiceInternal : SearchService, IDisposable {
      Service StartupService { get; set; }

      IDictionary<string, Service> ServicesByUuid { get; }

      VimServices.QueryService QueryService { get; set; }

      FactoryInternal Factory { get; }

      ConstraintSpaceInternal ConstraintSpace { get; }

      QueryExpressionDictionary QueryExpressionDictionary { get; }
   }

   interface TokenValueDescriptorInternal : TokenValueDescriptor {
      string Label { get; set; }
   }

   interface TypeDescriptorInternal {
      System.Type Type { get; set; }

      string Alias { get; set; }

      string Title { get; set; }
   }

   /// <summary>
   /// Relation between types built on a linking property. InverseRelationship can only be read and
   /// pairs with InverseRelationshipId.
   /// </summary>
   interface TypeRelationDescriptorInternal : TypeRelationDescriptor {
      ConstraintSpaceInternal ConstraintSpace { get; set; }

      string Id { get; set; }

      PropertyDescriptorInternal Relationship { get; set; }

      bool IsCardinalityMultiple { get; }

      string InverseRelationshipId { get; set; }

      TypeRelationDescriptorInternal InverseRelationship { get; }
   }

}
