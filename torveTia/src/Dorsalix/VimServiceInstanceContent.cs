/*
 * Holds a data record of references to the server's managers and inventory lists, the type
 * returned by the service instance's content calls. Each property is a plain field pair tagged
 * with FilteredAs, which gives its camel-case name. The casts in the getters and setters are to
 * the field's own type, so they convert nothing and cannot fail. Instances come from NewInstance,
 * which asks DataObject.New for the type. ServiceInstanceContentArray wraps ArrayObject with typed
 * access.
 */
using System;
using Vmomi;
using VirtualInfrastructure;

namespace Dorsalix {
   /// <summary>
   /// Content of service instance.
   /// </summary>
   [VmodlVersion("xhm.version.version1")]
   [Serializable]
   public class ServiceInstanceContent
      : DynamicData {
      /// <summary>
      /// The fields are protected, so a subclass can set them directly without going through the
      /// property setters.
      /// </summary>
      protected AuthorizationManager mAuthorizationManager;
      protected Converter.ConversionManager mConversionManager;
      protected Folder mRootFolder;
      protected SessionManager mSessionManager;
      protected UserDirectory mUserDirectory;
      protected HostSystemArray mHosts;
      protected VirtualMachineArray mVms;
      protected Vmomi.Core.PropertyCollector mPropertyCollector;
      protected AboutInfo mAbout;


      public static ServiceInstanceContent NewInstance() {
         // DataObject.New is given the type and its result is cast back; a return of any other
         // type would throw here.
         return (ServiceInstanceContent)DataObject.New(typeof(ServiceInstanceContent));
      }

      [FilteredAs("authorizationManager")]
      public AuthorizationManager AuthorizationManager {
         get {return (AuthorizationManager)mAuthorizationManager;}
         // No checks are made: null is stored as given, and that is how an absent reference is
         // represented.
         set {mAuthorizationManager = (AuthorizationManager)value;}
      }

      /// <summary>
      /// This property is marked Optional and tagged with version2, while AuthorizationManager,
      /// RootFolder and the other unmarked properties carry neither attribute.
      /// </summary>
      [FilteredAs("conversionManager")]
      [Optional]
      [VmodlVersion("xhm.version.version2")]
      public Converter.ConversionManager ConversionManager {
         get {return (Converter.ConversionManager)mConversionManager;}
         set {mConversionManager = (Converter.ConversionManager)value;}
      }

      [FilteredAs("rootFolder")]
      public Folder RootFolder {
         get {return (Folder)mRootFolder;}
         set {mRootFolder = (Folder)value;}
      }

      [FilteredAs("sessionManager")]
      public SessionManager SessionManager {
         get {return (SessionManager)mSessionManager;}
         set {mSessionManager = (SessionManager)value;}
      }

      [FilteredAs("userDirectory")]
      public UserDirectory UserDirectory {
         get {return (UserDirectory)mUserDirectory;}
         set {mUserDirectory = (UserDirectory)value;}
      }

      /// <summary>
      /// Hosts and Vms are typed array wrappers, also marked Optional; a null value and an empty
      /// array are distinct states.
      /// </summary>
      [FilteredAs("hosts")]
      [Optional]
      public HostSystemArray Hosts {
         get {return (HostSystemArray)mHosts;}
         set {mHosts = (HostSystemArray)value;}
      }

      [FilteredAs("vms")]
      [Optional]
      public VirtualMachineArray Vms {
         get {  return (VirtualMachineArray)mVms;  }
         set {  mVms = (VirtualMachineArray)value;  }

      }

      [FilteredAs("propertyCollector")]
      public Vmomi.Core.PropertyCollector PropertyCollector {
         get {return (Vmomi.Core.PropertyCollector)mPropertyCollector;}
         set {mPropertyCollector = (Vmomi.Core.PropertyCollector)value;}
      }

      [FilteredAs("about")]
      public AboutInfo About {
         get {return (AboutInfo)mAbout;}
         set {mAbout = (AboutInfo)value;}
      }
   }

   /// <summary>
   /// Array of service instance content
   /// </summary>
   [Serializable]
   public class ServiceInstanceContentArray : ArrayObject {
      public ServiceInstanceContentArray() {}

      public ServiceInstanceContentArray(int capacity) : base(capacity) {}

      public ServiceInstanceContentArray(ServiceInstanceContent[] c) : base(c) {}

      public static implicit operator ServiceInstanceContentArray (ServiceInstanceContent[] rhs) {
         return new ServiceInstanceContentArray(rhs);
      }

      /// <summary>
      /// A read-only typed indexer that hides the base one; each element is cast on read, so an
      /// element of another type throws.
      /// </summary>
      public new ServiceInstanceContent this[int index]{
         get {return (ServiceInstanceContent)base.GetElement(index);}
      }
      public void Append(ServiceInstanceContent item) { base.Append(item); }
      public void Insert(int index, ServiceInstanceContent val) { base.Insert(index, val); }
      public void Remove(ServiceInstanceContent item) { base.Remove(item); }
   }
}
