/*
 * Public contract of the search API. A SearchService session exposes the constraint space, which
 * describes what can be searched, and a Factory, which builds constraints and query and response
 * specs and, from those two specs, a SearchInstance. Constraints form a tree: composites join
 * nested constraints with And or Or, relational constraints carry a relationship list and a nested
 * constraint, and the leaves compare one property or name one object. A search's Results hands out
 * pages through ResultsRequest objects, each with a page and an error slot.
 */
using System;
using System.Collections.Generic;
using System.Net;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using VmomiSupport;

namespace EvteTo.VimServices {

   /// <summary>
   /// A search session over the query service of one or more management servers; disposing it
   /// logs out.
   /// </summary>
   public interface SearchService : IDisposable {
      ConstraintSpace ConstraintSpace { get; }

      Factory Factory { get; }

      SavedSearchCollection SavedSearches { get; }

      ConceptCollection Concepts { get; }

      ReadOnlyList<object> ValueSuggestions(ConstraintTokenDescriptor param);

      Cookie ServerSessionCookie { get; }

      Service[] ServiceCollection { get; }

      /// <summary>
      /// Takes one of the two CollectionModifyType values, Add or Remove, for the given service.
      /// </summary>
      void ModifyServiceCollection(Service service, CollectionModifyType op);

      event NotifyHandler<ServiceEventArgs> EventListeners;

      void RedirectTo(Service service, LoginSpec loginSpec);
   }

   public enum CollectionModifyType {
      Add,
      Remove,
   }

   /// <summary>
   /// Without a WebServicesUrl the query service is looked for on the management server's host.
   /// </summary>
   public class LoginSpec {
      public string WebServicesUrl;

      [Optional]
      public SimpleDataSource<string> AuthenticationTicketSource;

      /// <summary>
      /// Left unset, this enum field holds 0, which is BasicAuthentication, the first member.
      /// </summary>
      [Optional]
      public LoginMethod LoginMethod;
   }

   public enum LoginMethod {
      BasicAuthentication,
      SolutionUser,
   }

   public class ServiceEventArgs {
      public SearchService Sender;
      public ServiceEventType EventType;
   }

   public enum ServiceEventType {
      /// <summary>
      /// ConstraintConnectionRestored is the only member, and it is also the value an unset
      /// EventType holds.
      /// </summary>
      ConnectionRestored,
   }

   /// <summary>
   /// The searchable properties and relationships, from the query service's metadata.
   /// </summary>
   public interface ConstraintSpace {
      /// <summary>
      /// In the constraint space implementation, this returns the first property whose PathSpec
      /// equals the given path, or null when none does.
      /// </summary>
      PropertyDescriptor PropertyDescriptorFor(PropertyPath propPath);

      /// <summary>
      /// Matches by name on the provider type or on a base of it; when several properties match,
      /// the first in metadata order wins.
      /// </summary>
      PropertyDescriptor PropertyDescriptorFor(Type providerType, string propName);

      TypeRelationDescriptor RelationshipDescriptorFor(PropertyDescriptor prop);
   }

   public interface Factory {
      SearchService Owner { get; }

      SearchInstance NewSearch(QuerySpec querySpec, ResponseSpec resultsSpec);

      ConstraintDescriptor NewConstraintDescriptor(string title, PropertyPath[] propertySequence, ComparisonOperator[] ops, IDictionary<Enum, string> localizedLabels);

      Constraint NewConstraint(ConstraintDescriptor template);

      /// <summary>A keyword search over the text-searchable properties of the target type.</summary>
      Constraint NewConstraint(Type searchTarget, string searchText);

      CompositeConstraint NewCompositeConstraint();

      RelationalConstraint NewRelationalConstraint();

      ObjectIdentityConstraint NewObjectIdentityConstraint();

      SimplePropertyConstraint NewSimplePropertyConstraint();

      IList<RelationalConstraintDescriptor> NewRelationalConstraintDescriptorSet(ReadOnlyList<TypeRelationDescriptor> relationship, string propertyTitleModifierFormat);

      QuerySpec NewQuerySpec();

      ResponseSpec NewResponseSpec();
   }

   public interface SearchInstance {
      SearchService Source { get; }

      QuerySpec QuerySpec { get; }

      ResponseSpec ResultsSpec { get; }

      Results Results { get; }

      string Title { get; set; }

      SavedSearchReference SaveAs(string title);
   }

   public interface QuerySpec {
      Constraint Constraint { get; set; }

      ContainerShip ContainerShip { get; set; }
   }

   public interface ContainerShip {
      Vmomi.ManagedEntity Container { get; set; }

      bool Recursion { get; set; }
   }

   public interface ResponseSpec {
      /// <summary>
      /// Nullable, so leaving the page size unset is distinct from any number.
      /// </summary>
      int? PageSize { get; set; }

      int MaxResultsCount { get; set; }

      IList<PropertyPath> PropertiesToRetrieve { get; set; }

      OrderingCriteria OrderingCriteria { get; set; }
   }

   public interface OrderingCriteria {
      OrderingType Type { get; set; }

      IList<PropertyPath> ApplicableProperties { get; set; }
   }

   public enum OrderingType {
   }

   public delegate void ResultsListener(ResultsRequest request);

   /// <summary>
   /// The pages of a search; the first retrieval runs the query.
   /// </summary>
   public interface Results {
      SearchInstance Search { get; }

      int AvailablePageCount { get; }

      ResultsRequest RetrievePage(int? pageNumber);

      /// <summary>Returns at once; the listener gets the filled-in request from a pool thread.</summary>
      ResultsRequest RetrievePage(int? pageNumber, ResultsListener notifiee);
   }

   public interface ResultsRequest {
      ResultsPage ResultsPage { get; }

      Exception Error { get; }
   }

   public interface ResultsPage {
      SearchInstance Search { get; }

      int PageNumber { get; }

      ResultItem[] Results { get; }
   }

   public interface ResultItem {
      object MatchedObject { get; }

      PropertyDescriptor[] MatchedProperties { get; }
   }

   public interface Constraint {
      ConstraintDescriptor Spec { get; }

      /// <summary>
      /// Keyed by token descriptors, the same element type that the spec's SpecificationFormat
      /// lists.
      /// </summary>
      IDictionary<ConstraintTokenDescriptor, object> ParamValues { get; }

      Type SearchTarget { get; set; }
   }

   public interface CompositeConstraint : Constraint {
      /// <summary>
      /// Hides the base Spec with the narrower composite descriptor type; through a plain
      /// Constraint reference, the base member is the one called.
      /// </summary>
      new CompositeConstraintDescriptor Spec { get; }

      Constraint[] NestedConstraints { get; set; }

      ConstraintConjoiner Conjoiner { get; set; }

      void Add(Constraint constraint);

      void Remove(Constraint constraint);
   }

   public interface RelationalConstraint : Constraint {
      IList<TypeRelationDescriptor> TypeRelationSpec { get; set; }

      Constraint NestedConstraint { get; set; }
   }

   public interface SimplePropertyConstraint : Constraint {
      ComparisonOperator ComparisonOperator { get; set; }

      PropertyPath ObjectProperty { get; set; }

      /// <summary>
      /// When these are written as a naming-service query, only the first element is used and the
      /// operator must be Equals.
      /// </summary>
      object[] ComparativeValues { get; set; }
   }

   public interface ObjectIdentityConstraint : Constraint {
      object Target { get; set; }
   }

   public enum ConstraintConjoiner {
      /// <summary>
      /// And is the value 0, so an unset conjoiner means And; the naming query writer flattens only
      /// And composites and rejects Or.
      /// </summary>
      And,
      Or,
   }

   /// <summary>Match is the keyword (text) comparison.</summary>
   public enum ComparisonOperator {
      /// <summary>
      /// Unknown is 0, the value an unset operator holds.
      /// </summary>
      Unknown,
      Equals,
      NotEquals,
      Match,
   }

   public interface ConstraintDescriptor {
      Type SearchTarget { get; }

      ReadOnlyList<ConstraintTokenDescriptor> SpecificationFormat { get; }
   }

   public interface CompositeConstraintDescriptor : ConstraintDescriptor {
   }

   public interface RelationalConstraintDescriptor : ConstraintDescriptor {
   }

   public interface ConstraintTokenDescriptor {
      string Name { get; }
   }

   public interface TokenValueDescriptor {
      string Label { get; }
   }

   public interface PropertyDescriptor {
      string Name { get; }

      string Title { get; }

      Type ProviderType { get; }

      Type ValueType { get; }

      PropertyPath PathSpec { get; }
   }

   public interface PropertyValue {
      PropertyDescriptor Descriptor { get; }

      object Value { get; }
   }

   public interface TypeRelationDescriptor {
      /// <summary>
      /// The key for relationship lookups: the constraint space indexes relationships by it, and
      /// the query expression dictionary finds a relationship's mapping by comparing against it.
      /// </summary>
      string Id { get; }

      string Title { get; }

      /// <summary>
      /// The property that leads from RelationshipSource to RelationshipTarget; the constraint
      /// space finds a relationship by comparing this against a property descriptor.
      /// </summary>
      PropertyDescriptor Relationship { get; }

      Type RelationshipSource { get; }

      Type RelationshipTarget { get; }
   }

   public interface VimServerSpec {
   }

   public interface SavedSearchCollection {
   }

   public interface SavedSearchReference {
   }

   public interface ConceptCollection {
   }
}
