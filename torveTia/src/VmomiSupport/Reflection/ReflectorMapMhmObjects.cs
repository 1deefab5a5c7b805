/*
 * Registers a fixed set of types with a reflector that is passed in, so that the reflector can
 * create those types and read and write their properties. The types come from Dorsalix,
 * Dorsalix.Converter and two fault namespaces. Define is the only entry point and calls fifty-nine
 * numbered helpers in ascending order. Each helper gives the reflector some of three things for
 * one type: a list of field names bound to getter and setter delegates, a parameterless factory,
 * and a factory for the type's array wrapper. Every delegate is a static method that casts an
 * untyped object to one concrete type and touches a single property. The class keeps no state, and
 * the only object it shares is the singleton Instance.
 */
namespace VmomiSupport.Reflection
{
   using VirtualInfrastructure;
   using System;
   using Dorsalix;
   using Dorsalix.Converter;
   using Dorsalix.Fault;
   using Dorsalix.Converter.Fault;

   /// <summary>
   /// All the work is done in static helpers, so the single instance can be handed to any number of
   /// reflectors. The number N links DefineN to its GetN__, SetN__, CreateN and CreateArrayOfN
   /// members. Keep these in step when adding or renumbering a type. A delegate that points at
   /// another number's accessor still compiles, because the signatures match. It then fails with
   /// InvalidCastException the first time the reflector calls it on the registered type.
   /// </summary>
   public class ReflectorMapMhmObjects: IReflectorDefinition
   {
   
      /// <summary>
      /// The constructor is private, so Instance is the only object of this class and outside code
      /// must go through that field.
      /// </summary>
      private ReflectorMapMhmObjects()
      {
      }
      
      /// <summary>
      /// The static initializer creates this object the first time the class is touched, so it
      /// exists before any caller can invoke Define on it. The field is typed as the interface, so
      /// callers depend only on the Define method.
      /// </summary>
      public static readonly IReflectorDefinition Instance = new ReflectorMapMhmObjects();
      
      /// <summary>
      /// Registers every type against the single reflector r. Nothing checks r for null. In that
      /// case the first member call on r, which is the AddConstructor inside Define1, throws
      /// NullReferenceException before anything is registered. If a later helper throws, the types
      /// registered by the earlier helpers stay in r and the remaining helpers never run.
      /// </summary>
      public void Define(IReflector r)
      {
         // Calls 1 through 27 cover types declared directly in Dorsalix. A DefineN helper that
         // exists but is not called here never runs, so the reflector never learns its type.
         Define1(r);
         Define2(r);
         Define3(r);
         Define4(r);
         Define5(r);
         Define6(r);
         Define7(r);
         Define8(r);
         Define9(r);
         Define10(r);
         Define11(r);
         Define12(r);
         Define13(r);
         Define14(r);
         Define15(r);
         Define16(r);
         Define17(r);
         Define18(r);
         Define19(r);
         Define20(r);
         Define21(r);
         Define22(r);
         Define23(r);
         Define24(r);
         Define25(r);
         Define26(r);
         Define27(r);
         // Calls 28 through 50 cover the Dorsalix.Converter types: cloning, computer and target
         // specs, job and conversion parameters, helper-VM networking and connection credentials.
         Define28(r);
         Define29(r);
         Define30(r);
         Define31(r);
         Define32(r);
         Define33(r);
         Define34(r);
         Define35(r);
         Define36(r);
         Define37(r);
         Define38(r);
         Define39(r);
         Define40(r);
         Define41(r);
         Define42(r);
         Define43(r);
         Define44(r);
         Define45(r);
         Define46(r);
         Define47(r);
         Define48(r);
         Define49(r);
         Define50(r);
         // Calls 51 through 59 cover fault types: one from Dorsalix.Fault, then eight from
         // Dorsalix.Converter.Fault.
         Define51(r);
         Define52(r);
         Define53(r);
         Define54(r);
         Define55(r);
         Define56(r);
         Define57(r);
         Define58(r);
         Define59(r);
      }
      
      /// <summary>
      /// Folder gets a factory and an array factory but no field list. The reflector can create
      /// Folder objects and arrays of them, but this map gives it no access to any of their
      /// properties. This is Dorsalix.Folder, a different type from the Vmomi.Folder that Define47
      /// uses for ManagedVmLocation.VmFolder.
      /// </summary>
      static void Define1(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Folder), new ReflectorConstructor(Create1));
         r.AddArrayConstructor(typeof(FolderArray), new ReflectorArrayConstructor(CreateArrayOf1));
      }
      
      /// <summary>
      /// Returns a new default-constructed Folder on each call and never caches or shares an
      /// instance. Every CreateN in this class follows the same rule for its own type.
      /// </summary>
      static object Create1() {
         return new Dorsalix.Folder();
      }
      
      /// <summary>
      /// Passes the capacity asked for by the reflector straight to the FolderArray constructor.
      /// Nothing here checks the range, so what happens with zero or a negative value depends on
      /// FolderArray. Every CreateArrayOfN below forwards its capacity in the same way.
      /// </summary>
      static object CreateArrayOf1(int capacity) {
         return new FolderArray(capacity);
      }
      
      /// <summary>
      /// HostPersistData exposes two fields. Each ReflectorFieldInfo pairs the name string the
      /// reflector knows the field by with delegates to the matching property. The compiler never
      /// checks that string against the property, so a misspelt name compiles without error. The
      /// list is created with capacity 2, which equals the number of Adds, so it never grows.
      /// Fields, factory and array factory are all registered under the same Type t.
      /// </summary>
      static void Define2(IReflector r) {
         // fi and fis start out null and are reassigned below. fi is only a temporary handle for
         // each new entry, and the list keeps every entry that was added.
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.HostPersistData);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(2);
         fi = new ReflectorFieldInfo("connectState", new ReflectorFieldGetter(Get2__ConnectState), new ReflectorFieldSetter(Set2__ConnectState));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("connectSpec", new ReflectorFieldGetter(Get2__ConnectSpec), new ReflectorFieldSetter(Set2__ConnectSpec));
         fis.Add(fi);
         // The finished list is handed over in a single call, after all its entries have been
         // added.
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.HostPersistData), new ReflectorConstructor(Create2));
         r.AddArrayConstructor(typeof(HostPersistDataArray), new ReflectorArrayConstructor(CreateArrayOf2));
      }
      
      /// <summary>
      /// Casts src to HostPersistData before reading it. An object of any other type throws
      /// InvalidCastException, and a null src throws NullReferenceException on the member access.
      /// Every getter in this class follows the same rule for its own type.
      /// </summary>
      static object Get2__ConnectState(object src) {
         return (((Dorsalix.HostPersistData)(src))).ConnectState;
      }
      
      /// <summary>
      /// The cast from object must match Vmomi.HostSystem.ConnectionState. A cast from object
      /// applies no user-defined conversions. A value of another type throws InvalidCastException
      /// before the assignment runs, so the property keeps its previous value.
      /// </summary>
      static void Set2__ConnectState(object dst, object fieldValue) {
         (((Dorsalix.HostPersistData)(dst))).ConnectState = (Vmomi.HostSystem.ConnectionState)fieldValue;
      }
      
      static object Get2__ConnectSpec(object src) {
         return (((Dorsalix.HostPersistData)(src))).ConnectSpec;
      }
      
      /// <summary>
      /// The declared type is Vmomi.Host.ConnectSpec, which lies outside Dorsalix. This map
      /// registers no factory for it, so the value must already exist as that type when it reaches
      /// this setter.
      /// </summary>
      static void Set2__ConnectSpec(object dst, object fieldValue) {
         (((Dorsalix.HostPersistData)(dst))).ConnectSpec = (Vmomi.Host.ConnectSpec)fieldValue;
      }
      
      static object Create2() {
         return new Dorsalix.HostPersistData();
      }
      
      static object CreateArrayOf2(int capacity) {
         return new HostPersistDataArray(capacity);
      }
      
      /// <summary>
      /// HostSystem is registered with factories only. HostSystemArray is the declared type of
      /// ServiceInstanceContent.Hosts (see Set8__Hosts), so the capacity factory registered here is
      /// the one for that property's type.
      /// </summary>
      static void Define3(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.HostSystem), new ReflectorConstructor(Create3));
         r.AddArrayConstructor(typeof(HostSystemArray), new ReflectorArrayConstructor(CreateArrayOf3));
      }
      
      static object Create3() {
         return new Dorsalix.HostSystem();
      }
      
      static object CreateArrayOf3(int capacity) {
         return new HostSystemArray(capacity);
      }
      
      /// <summary>
      /// Registers only an array factory. This map gives no element factory and no fields for the
      /// elements of HostSystem.TermServiceStateArray, only a way to build the wrapper with a
      /// requested capacity.
      /// </summary>
      static void Define4(IReflector r) {
         r.AddArrayConstructor(typeof(Dorsalix.HostSystem.TermServiceStateArray), new ReflectorArrayConstructor(CreateArrayOf4));
      }
      
      static object CreateArrayOf4(int capacity) {
         return new Dorsalix.HostSystem.TermServiceStateArray(capacity);
      }
      
      /// <summary>
      /// Three string fields, uuid, hostResource and deviceId, added in that order to a list of
      /// capacity 3. This is Dorsalix.RawDiskBackingInfo. It is a different type from
      /// VhdBackingOption.RawDiskBackingOption, which Define17 registers.
      /// </summary>
      static void Define5(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.RawDiskBackingInfo);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(3);
         fi = new ReflectorFieldInfo("uuid", new ReflectorFieldGetter(Get5__Uuid), new ReflectorFieldSetter(Set5__Uuid));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("hostResource", new ReflectorFieldGetter(Get5__HostResource), new ReflectorFieldSetter(Set5__HostResource));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("deviceId", new ReflectorFieldGetter(Get5__DeviceId), new ReflectorFieldSetter(Set5__DeviceId));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.RawDiskBackingInfo), new ReflectorConstructor(Create5));
         r.AddArrayConstructor(typeof(RawDiskBackingInfoArray), new ReflectorArrayConstructor(CreateArrayOf5));
      }
      
      /// <summary>
      /// VhdDifferencingBackingInfo, VhdDynamicBackingInfo and VhdFixedBackingInfo also have a
      /// field named uuid, and each has its own getter. Each getter casts to one concrete type, so
      /// one type's accessor cannot serve another's entry.
      /// </summary>
      static object Get5__Uuid(object src) {
         return (((Dorsalix.RawDiskBackingInfo)(src))).Uuid;
      }
      
      /// <summary>
      /// A string setter stores null as it is. A boxed non-string, such as a boxed int, throws
      /// InvalidCastException, and the setter never converts the value to text.
      /// </summary>
      static void Set5__Uuid(object dst, object fieldValue) {
         (((Dorsalix.RawDiskBackingInfo)(dst))).Uuid = (string)fieldValue;
      }
      
      static object Get5__HostResource(object src) {
         return (((Dorsalix.RawDiskBackingInfo)(src))).HostResource;
      }
      
      static void Set5__HostResource(object dst, object fieldValue) {
         (((Dorsalix.RawDiskBackingInfo)(dst))).HostResource = (string)fieldValue;
      }
      
      static object Get5__DeviceId(object src) {
         return (((Dorsalix.RawDiskBackingInfo)(src))).DeviceId;
      }
      
      static void Set5__DeviceId(object dst, object fieldValue) {
         (((Dorsalix.RawDiskBackingInfo)(dst))).DeviceId = (string)fieldValue;
      }
      
      static object Create5() {
         return new Dorsalix.RawDiskBackingInfo();
      }
      
      static object CreateArrayOf5(int capacity) {
         return new RawDiskBackingInfoArray(capacity);
      }
      
      /// <summary>
      /// SSLCertificateData has a single field, data, with a capacity 1 list. Its array wrapper
      /// SSLCertificateDataArray is also the declared type of
      /// ConversionSourceSSLVerification.SslCertificate in Define58, so this array factory covers
      /// that fault field as well.
      /// </summary>
      static void Define6(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.SSLCertificateData);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(1);
         fi = new ReflectorFieldInfo("data", new ReflectorFieldGetter(Get6__Data), new ReflectorFieldSetter(Set6__Data));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.SSLCertificateData), new ReflectorConstructor(Create6));
         r.AddArrayConstructor(typeof(SSLCertificateDataArray), new ReflectorArrayConstructor(CreateArrayOf6));
      }
      
      static object Get6__Data(object src) {
         return (((Dorsalix.SSLCertificateData)(src))).Data;
      }
      
      /// <summary>
      /// The value must already be a VirtualInfrastructure.Binary or null. A cast from object
      /// ignores user-defined conversions, so a raw byte[] throws InvalidCastException here even if
      /// Binary declares a conversion from byte[].
      /// </summary>
      static void Set6__Data(object dst, object fieldValue) {
         (((Dorsalix.SSLCertificateData)(dst))).Data = (VirtualInfrastructure.Binary)fieldValue;
      }
      
      static object Create6() {
         return new Dorsalix.SSLCertificateData();
      }
      
      static object CreateArrayOf6(int capacity) {
         return new SSLCertificateDataArray(capacity);
      }
      
      /// <summary>
      /// ServiceInstance gets factories only and no fields. Folder, HostSystem, SessionManager,
      /// VirtualMachine and ConversionManager follow the same pattern in this map.
      /// </summary>
      static void Define7(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.ServiceInstance), new ReflectorConstructor(Create7));
         r.AddArrayConstructor(typeof(ServiceInstanceArray), new ReflectorArrayConstructor(CreateArrayOf7));
      }
      
      static object Create7() {
         return new Dorsalix.ServiceInstance();
      }
      
      static object CreateArrayOf7(int capacity) {
         return new ServiceInstanceArray(capacity);
      }
      
      /// <summary>
      /// One of two nine-field lists; the other is in Define47. Its capacity of 9 matches the nine
      /// Adds. Several declared types come from Vmomi or Vmomi.Core. Among them, only the Dorsalix
      /// types get factories in this map: ConversionManager in Define39, Folder in Define1,
      /// SessionManager in Define9, HostSystemArray in Define3 and VirtualMachineArray in Define24.
      /// </summary>
      static void Define8(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.ServiceInstanceContent);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(9);
         fi = new ReflectorFieldInfo("authorizationManager", new ReflectorFieldGetter(Get8__AuthorizationManager), new ReflectorFieldSetter(Set8__AuthorizationManager));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("conversionManager", new ReflectorFieldGetter(Get8__ConversionManager), new ReflectorFieldSetter(Set8__ConversionManager));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("rootFolder", new ReflectorFieldGetter(Get8__RootFolder), new ReflectorFieldSetter(Set8__RootFolder));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("sessionManager", new ReflectorFieldGetter(Get8__SessionManager), new ReflectorFieldSetter(Set8__SessionManager));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("userDirectory", new ReflectorFieldGetter(Get8__UserDirectory), new ReflectorFieldSetter(Set8__UserDirectory));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("hosts", new ReflectorFieldGetter(Get8__Hosts), new ReflectorFieldSetter(Set8__Hosts));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("vms", new ReflectorFieldGetter(Get8__Vms), new ReflectorFieldSetter(Set8__Vms));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("propertyCollector", new ReflectorFieldGetter(Get8__PropertyCollector), new ReflectorFieldSetter(Set8__PropertyCollector));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("about", new ReflectorFieldGetter(Get8__About), new ReflectorFieldSetter(Set8__About));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.ServiceInstanceContent), new ReflectorConstructor(Create8));
         r.AddArrayConstructor(typeof(ServiceInstanceContentArray), new ReflectorArrayConstructor(CreateArrayOf8));
      }
      
      static object Get8__AuthorizationManager(object src) {
         return (((Dorsalix.ServiceInstanceContent)(src))).AuthorizationManager;
      }
      
      /// <summary>
      /// The declared type is Vmomi.AuthorizationManager. The cast accepts any object whose runtime
      /// type is assignable to it, and it accepts null.
      /// </summary>
      static void Set8__AuthorizationManager(object dst, object fieldValue) {
         (((Dorsalix.ServiceInstanceContent)(dst))).AuthorizationManager = (Vmomi.AuthorizationManager)fieldValue;
      }
      
      static object Get8__ConversionManager(object src) {
         return (((Dorsalix.ServiceInstanceContent)(src))).ConversionManager;
      }
      
      /// <summary>
      /// This is Dorsalix.Converter.ConversionManager, the same type that Define39 gives a factory
      /// for.
      /// </summary>
      static void Set8__ConversionManager(object dst, object fieldValue) {
         (((Dorsalix.ServiceInstanceContent)(dst))).ConversionManager = (Dorsalix.Converter.ConversionManager)fieldValue;
      }
      
      static object Get8__RootFolder(object src) {
         return (((Dorsalix.ServiceInstanceContent)(src))).RootFolder;
      }
      
      /// <summary>
      /// RootFolder is typed Dorsalix.Folder, not Vmomi.Folder. A Vmomi.Folder instance passes this
      /// cast only if its runtime type is also assignable to Dorsalix.Folder.
      /// </summary>
      static void Set8__RootFolder(object dst, object fieldValue) {
         (((Dorsalix.ServiceInstanceContent)(dst))).RootFolder = (Dorsalix.Folder)fieldValue;
      }
      
      static object Get8__SessionManager(object src) {
         return (((Dorsalix.ServiceInstanceContent)(src))).SessionManager;
      }
      
      static void Set8__SessionManager(object dst, object fieldValue) {
         (((Dorsalix.ServiceInstanceContent)(dst))).SessionManager = (Dorsalix.SessionManager)fieldValue;
      }
      
      static object Get8__UserDirectory(object src) {
         return (((Dorsalix.ServiceInstanceContent)(src))).UserDirectory;
      }
      
      static void Set8__UserDirectory(object dst, object fieldValue) {
         (((Dorsalix.ServiceInstanceContent)(dst))).UserDirectory = (Vmomi.UserDirectory)fieldValue;
      }
      
      static object Get8__Hosts(object src) {
         return (((Dorsalix.ServiceInstanceContent)(src))).Hosts;
      }
      
      /// <summary>
      /// Expects the HostSystemArray wrapper object produced by CreateArrayOf3, not a plain
      /// HostSystem[]. A CLR array cannot be cast to a user-declared type from object, so a
      /// HostSystem[] throws InvalidCastException here.
      /// </summary>
      static void Set8__Hosts(object dst, object fieldValue) {
         (((Dorsalix.ServiceInstanceContent)(dst))).Hosts = (Dorsalix.HostSystemArray)fieldValue;
      }
      
      static object Get8__Vms(object src) {
         return (((Dorsalix.ServiceInstanceContent)(src))).Vms;
      }
      
      /// <summary>
      /// As with Hosts, the value must be the VirtualMachineArray wrapper from CreateArrayOf24 or
      /// null. A bare VirtualMachine[] fails the cast.
      /// </summary>
      static void Set8__Vms(object dst, object fieldValue) {
         (((Dorsalix.ServiceInstanceContent)(dst))).Vms = (Dorsalix.VirtualMachineArray)fieldValue;
      }
      
      static object Get8__PropertyCollector(object src) {
         return (((Dorsalix.ServiceInstanceContent)(src))).PropertyCollector;
      }
      
      /// <summary>
      /// The declared type comes from Vmomi.Core, not Dorsalix, and this map registers no factory
      /// for it.
      /// </summary>
      static void Set8__PropertyCollector(object dst, object fieldValue) {
         (((Dorsalix.ServiceInstanceContent)(dst))).PropertyCollector = (Vmomi.Core.PropertyCollector)fieldValue;
      }
      
      static object Get8__About(object src) {
         return (((Dorsalix.ServiceInstanceContent)(src))).About;
      }
      
      static void Set8__About(object dst, object fieldValue) {
         (((Dorsalix.ServiceInstanceContent)(dst))).About = (Vmomi.AboutInfo)fieldValue;
      }
      
      static object Create8() {
         return new Dorsalix.ServiceInstanceContent();
      }
      
      static object CreateArrayOf8(int capacity) {
         return new ServiceInstanceContentArray(capacity);
      }
      
      /// <summary>
      /// SessionManager gets factories only. ServiceInstanceContent.SessionManager is declared with
      /// this same Dorsalix type.
      /// </summary>
      static void Define9(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.SessionManager), new ReflectorConstructor(Create9));
         r.AddArrayConstructor(typeof(SessionManagerArray), new ReflectorArrayConstructor(CreateArrayOf9));
      }
      
      static object Create9() {
         return new Dorsalix.SessionManager();
      }
      
      static object CreateArrayOf9(int capacity) {
         return new SessionManagerArray(capacity);
      }
      
      /// <summary>
      /// VfdFloppyBackingInfo itself gets only factories. Its two nested backing types follow in
      /// Define11 and Define12, each with its own field list.
      /// </summary>
      static void Define10(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.VfdFloppyBackingInfo), new ReflectorConstructor(Create10));
         r.AddArrayConstructor(typeof(VfdFloppyBackingInfoArray), new ReflectorArrayConstructor(CreateArrayOf10));
      }
      
      static object Create10() {
         return new Dorsalix.VfdFloppyBackingInfo();
      }
      
      static object CreateArrayOf10(int capacity) {
         return new VfdFloppyBackingInfoArray(capacity);
      }
      
      /// <summary>
      /// ImageBackingInfo is nested inside VfdFloppyBackingInfo, so both the element type and the
      /// array type are named through the outer type. Its two fields, parentInstanceId and
      /// instanceId, are both strings and sit in a list of capacity 2.
      /// </summary>
      static void Define11(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(2);
         fi = new ReflectorFieldInfo("parentInstanceId", new ReflectorFieldGetter(Get11__ParentInstanceId), new ReflectorFieldSetter(Set11__ParentInstanceId));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("instanceId", new ReflectorFieldGetter(Get11__InstanceId), new ReflectorFieldSetter(Set11__InstanceId));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo), new ReflectorConstructor(Create11));
         r.AddArrayConstructor(typeof(VfdFloppyBackingInfo.ImageBackingInfoArray), new ReflectorArrayConstructor(CreateArrayOf11));
      }
      
      static object Get11__ParentInstanceId(object src) {
         return (((Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)(src))).ParentInstanceId;
      }
      
      /// <summary>
      /// Either string field can be set on its own. These accessors do not tie parentInstanceId to
      /// instanceId or check one against the other.
      /// </summary>
      static void Set11__ParentInstanceId(object dst, object fieldValue) {
         (((Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)(dst))).ParentInstanceId = (string)fieldValue;
      }
      
      static object Get11__InstanceId(object src) {
         return (((Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)(src))).InstanceId;
      }
      
      static void Set11__InstanceId(object dst, object fieldValue) {
         (((Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)(dst))).InstanceId = (string)fieldValue;
      }
      
      static object Create11() {
         return new Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo();
      }
      
      static object CreateArrayOf11(int capacity) {
         return new VfdFloppyBackingInfo.ImageBackingInfoArray(capacity);
      }
      
      /// <summary>
      /// DeviceBackingInfo shares the field name instanceId with ImageBackingInfo but has its own
      /// accessor pair, Get12__ and Set12__, because each casts to its own nested type.
      /// </summary>
      static void Define12(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(1);
         fi = new ReflectorFieldInfo("instanceId", new ReflectorFieldGetter(Get12__InstanceId), new ReflectorFieldSetter(Set12__InstanceId));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo), new ReflectorConstructor(Create12));
         r.AddArrayConstructor(typeof(VfdFloppyBackingInfo.DeviceBackingInfoArray), new ReflectorArrayConstructor(CreateArrayOf12));
      }
      
      static object Get12__InstanceId(object src) {
         return (((Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo)(src))).InstanceId;
      }
      
      static void Set12__InstanceId(object dst, object fieldValue) {
         (((Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo)(dst))).InstanceId = (string)fieldValue;
      }
      
      static object Create12() {
         return new Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo();
      }
      
      static object CreateArrayOf12(int capacity) {
         return new VfdFloppyBackingInfo.DeviceBackingInfoArray(capacity);
      }
      
      /// <summary>
      /// VhdBackingOption and its four nested option types in Define14 through Define17 register
      /// factories only. This map exposes no fields on any of them.
      /// </summary>
      static void Define13(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.VhdBackingOption), new ReflectorConstructor(Create13));
         r.AddArrayConstructor(typeof(VhdBackingOptionArray), new ReflectorArrayConstructor(CreateArrayOf13));
      }
      
      static object Create13() {
         return new Dorsalix.VhdBackingOption();
      }
      
      static object CreateArrayOf13(int capacity) {
         return new VhdBackingOptionArray(capacity);
      }
      
      /// <summary>
      /// This fixed-disk option is nested in VhdBackingOption. Its array wrapper is named through
      /// the outer type, like the other three nested options.
      /// </summary>
      static void Define14(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.VhdBackingOption.VhdFixedBackingOption), new ReflectorConstructor(Create14));
         r.AddArrayConstructor(typeof(VhdBackingOption.VhdFixedBackingOptionArray), new ReflectorArrayConstructor(CreateArrayOf14));
      }
      
      static object Create14() {
         return new Dorsalix.VhdBackingOption.VhdFixedBackingOption();
      }
      
      static object CreateArrayOf14(int capacity) {
         return new VhdBackingOption.VhdFixedBackingOptionArray(capacity);
      }
      
      static void Define15(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.VhdBackingOption.VhdDifferencingBackingOption), new ReflectorConstructor(Create15));
         r.AddArrayConstructor(typeof(VhdBackingOption.VhdDifferencingBackingOptionArray), new ReflectorArrayConstructor(CreateArrayOf15));
      }
      
      static object Create15() {
         return new Dorsalix.VhdBackingOption.VhdDifferencingBackingOption();
      }
      
      static object CreateArrayOf15(int capacity) {
         return new VhdBackingOption.VhdDifferencingBackingOptionArray(capacity);
      }
      
      static void Define16(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.VhdBackingOption.VhdDynamicBackingOption), new ReflectorConstructor(Create16));
         r.AddArrayConstructor(typeof(VhdBackingOption.VhdDynamicBackingOptionArray), new ReflectorArrayConstructor(CreateArrayOf16));
      }
      
      static object Create16() {
         return new Dorsalix.VhdBackingOption.VhdDynamicBackingOption();
      }
      
      static object CreateArrayOf16(int capacity) {
         return new VhdBackingOption.VhdDynamicBackingOptionArray(capacity);
      }
      
      /// <summary>
      /// RawDiskBackingOption is nested in VhdBackingOption. It is a different type from the
      /// RawDiskBackingInfo registered in Define5, even though the names are close.
      /// </summary>
      static void Define17(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.VhdBackingOption.RawDiskBackingOption), new ReflectorConstructor(Create17));
         r.AddArrayConstructor(typeof(VhdBackingOption.RawDiskBackingOptionArray), new ReflectorArrayConstructor(CreateArrayOf17));
      }
      
      static object Create17() {
         return new Dorsalix.VhdBackingOption.RawDiskBackingOption();
      }
      
      static object CreateArrayOf17(int capacity) {
         return new VhdBackingOption.RawDiskBackingOptionArray(capacity);
      }
      
      /// <summary>
      /// Seven fields, capacity 7. Compared with VhdDynamicBackingInfo in Define19, this list adds
      /// parent. VhdFixedBackingInfo in Define20 also drops spaceUsedInByte. The shared names each
      /// get their own numbered accessors, because each casts to a different type.
      /// </summary>
      static void Define18(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.VhdDifferencingBackingInfo);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(7);
         fi = new ReflectorFieldInfo("spaceUsedInByte", new ReflectorFieldGetter(Get18__SpaceUsedInByte), new ReflectorFieldSetter(Set18__SpaceUsedInByte));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("uuid", new ReflectorFieldGetter(Get18__Uuid), new ReflectorFieldSetter(Set18__Uuid));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("connection", new ReflectorFieldGetter(Get18__Connection), new ReflectorFieldSetter(Set18__Connection));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("parent", new ReflectorFieldGetter(Get18__Parent), new ReflectorFieldSetter(Set18__Parent));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("inSavedState", new ReflectorFieldGetter(Get18__InSavedState), new ReflectorFieldSetter(Set18__InSavedState));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("inUse", new ReflectorFieldGetter(Get18__InUse), new ReflectorFieldSetter(Set18__InUse));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("maxInternalSize", new ReflectorFieldGetter(Get18__MaxInternalSize), new ReflectorFieldSetter(Set18__MaxInternalSize));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.VhdDifferencingBackingInfo), new ReflectorConstructor(Create18));
         r.AddArrayConstructor(typeof(VhdDifferencingBackingInfoArray), new ReflectorArrayConstructor(CreateArrayOf18));
      }
      
      /// <summary>
      /// Returns a long? as object. A null value comes back as a null reference and a present value
      /// as a boxed long, never as a boxed Nullable. Set18__SpaceUsedInByte can therefore take the
      /// result back unchanged.
      /// </summary>
      static object Get18__SpaceUsedInByte(object src) {
         return (((Dorsalix.VhdDifferencingBackingInfo)(src))).SpaceUsedInByte;
      }
      
      /// <summary>
      /// Unboxing to long? accepts only null or a boxed long. A boxed int, for example 512 read
      /// from a 32-bit source, throws InvalidCastException here and is not widened. Callers must
      /// supply the exact numeric type.
      /// </summary>
      static void Set18__SpaceUsedInByte(object dst, object fieldValue) {
         (((Dorsalix.VhdDifferencingBackingInfo)(dst))).SpaceUsedInByte = (long?)fieldValue;
      }
      
      static object Get18__Uuid(object src) {
         return (((Dorsalix.VhdDifferencingBackingInfo)(src))).Uuid;
      }
      
      static void Set18__Uuid(object dst, object fieldValue) {
         (((Dorsalix.VhdDifferencingBackingInfo)(dst))).Uuid = (string)fieldValue;
      }
      
      static object Get18__Connection(object src) {
         return (((Dorsalix.VhdDifferencingBackingInfo)(src))).Connection;
      }
      
      static void Set18__Connection(object dst, object fieldValue) {
         (((Dorsalix.VhdDifferencingBackingInfo)(dst))).Connection = (string)fieldValue;
      }
      
      static object Get18__Parent(object src) {
         return (((Dorsalix.VhdDifferencingBackingInfo)(src))).Parent;
      }
      
      /// <summary>
      /// parent is a plain string. These accessors do not resolve it to another backing object or
      /// check that it points anywhere.
      /// </summary>
      static void Set18__Parent(object dst, object fieldValue) {
         (((Dorsalix.VhdDifferencingBackingInfo)(dst))).Parent = (string)fieldValue;
      }
      
      /// <summary>
      /// A bool? round trip works like this: null comes back as a null reference, and true comes
      /// back as a boxed bool that the matching setter accepts.
      /// </summary>
      static object Get18__InSavedState(object src) {
         return (((Dorsalix.VhdDifferencingBackingInfo)(src))).InSavedState;
      }
      
      /// <summary>
      /// Accepts null or a boxed bool. A string such as "true" is not parsed and throws
      /// InvalidCastException, so nothing is assigned.
      /// </summary>
      static void Set18__InSavedState(object dst, object fieldValue) {
         (((Dorsalix.VhdDifferencingBackingInfo)(dst))).InSavedState = (bool?)fieldValue;
      }
      
      static object Get18__InUse(object src) {
         return (((Dorsalix.VhdDifferencingBackingInfo)(src))).InUse;
      }
      
      static void Set18__InUse(object dst, object fieldValue) {
         (((Dorsalix.VhdDifferencingBackingInfo)(dst))).InUse = (bool?)fieldValue;
      }
      
      static object Get18__MaxInternalSize(object src) {
         return (((Dorsalix.VhdDifferencingBackingInfo)(src))).MaxInternalSize;
      }
      
      /// <summary>
      /// Follows the same unboxing rule as spaceUsedInByte: 4096L is accepted, while 4096 as a
      /// boxed int throws.
      /// </summary>
      static void Set18__MaxInternalSize(object dst, object fieldValue) {
         (((Dorsalix.VhdDifferencingBackingInfo)(dst))).MaxInternalSize = (long?)fieldValue;
      }
      
      static object Create18() {
         return new Dorsalix.VhdDifferencingBackingInfo();
      }
      
      static object CreateArrayOf18(int capacity) {
         return new VhdDifferencingBackingInfoArray(capacity);
      }
      
      /// <summary>
      /// Six fields, capacity 6. This is the Define18 list without parent. Each accessor is
      /// declared again with the 19 prefix, so its cast targets VhdDynamicBackingInfo.
      /// </summary>
      static void Define19(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.VhdDynamicBackingInfo);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(6);
         fi = new ReflectorFieldInfo("spaceUsedInByte", new ReflectorFieldGetter(Get19__SpaceUsedInByte), new ReflectorFieldSetter(Set19__SpaceUsedInByte));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("uuid", new ReflectorFieldGetter(Get19__Uuid), new ReflectorFieldSetter(Set19__Uuid));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("connection", new ReflectorFieldGetter(Get19__Connection), new ReflectorFieldSetter(Set19__Connection));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("inSavedState", new ReflectorFieldGetter(Get19__InSavedState), new ReflectorFieldSetter(Set19__InSavedState));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("inUse", new ReflectorFieldGetter(Get19__InUse), new ReflectorFieldSetter(Set19__InUse));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("maxInternalSize", new ReflectorFieldGetter(Get19__MaxInternalSize), new ReflectorFieldSetter(Set19__MaxInternalSize));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.VhdDynamicBackingInfo), new ReflectorConstructor(Create19));
         r.AddArrayConstructor(typeof(VhdDynamicBackingInfoArray), new ReflectorArrayConstructor(CreateArrayOf19));
      }
      
      static object Get19__SpaceUsedInByte(object src) {
         return (((Dorsalix.VhdDynamicBackingInfo)(src))).SpaceUsedInByte;
      }
      
      /// <summary>
      /// Needs a boxed long or null, just as on the differencing type. A boxed int throws
      /// InvalidCastException before the property changes.
      /// </summary>
      static void Set19__SpaceUsedInByte(object dst, object fieldValue) {
         (((Dorsalix.VhdDynamicBackingInfo)(dst))).SpaceUsedInByte = (long?)fieldValue;
      }
      
      static object Get19__Uuid(object src) {
         return (((Dorsalix.VhdDynamicBackingInfo)(src))).Uuid;
      }
      
      static void Set19__Uuid(object dst, object fieldValue) {
         (((Dorsalix.VhdDynamicBackingInfo)(dst))).Uuid = (string)fieldValue;
      }
      
      static object Get19__Connection(object src) {
         return (((Dorsalix.VhdDynamicBackingInfo)(src))).Connection;
      }
      
      static void Set19__Connection(object dst, object fieldValue) {
         (((Dorsalix.VhdDynamicBackingInfo)(dst))).Connection = (string)fieldValue;
      }
      
      static object Get19__InSavedState(object src) {
         return (((Dorsalix.VhdDynamicBackingInfo)(src))).InSavedState;
      }
      
      static void Set19__InSavedState(object dst, object fieldValue) {
         (((Dorsalix.VhdDynamicBackingInfo)(dst))).InSavedState = (bool?)fieldValue;
      }
      
      static object Get19__InUse(object src) {
         return (((Dorsalix.VhdDynamicBackingInfo)(src))).InUse;
      }
      
      static void Set19__InUse(object dst, object fieldValue) {
         (((Dorsalix.VhdDynamicBackingInfo)(dst))).InUse = (bool?)fieldValue;
      }
      
      static object Get19__MaxInternalSize(object src) {
         return (((Dorsalix.VhdDynamicBackingInfo)(src))).MaxInternalSize;
      }
      
      static void Set19__MaxInternalSize(object dst, object fieldValue) {
         (((Dorsalix.VhdDynamicBackingInfo)(dst))).MaxInternalSize = (long?)fieldValue;
      }
      
      static object Create19() {
         return new Dorsalix.VhdDynamicBackingInfo();
      }
      
      static object CreateArrayOf19(int capacity) {
         return new VhdDynamicBackingInfoArray(capacity);
      }
      
      /// <summary>
      /// Five fields, capacity 5. This is the only VHD backing info in this map with no
      /// spaceUsedInByte entry, so no accessor under that name is registered for this type.
      /// </summary>
      static void Define20(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.VhdFixedBackingInfo);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(5);
         fi = new ReflectorFieldInfo("uuid", new ReflectorFieldGetter(Get20__Uuid), new ReflectorFieldSetter(Set20__Uuid));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("connection", new ReflectorFieldGetter(Get20__Connection), new ReflectorFieldSetter(Set20__Connection));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("inSavedState", new ReflectorFieldGetter(Get20__InSavedState), new ReflectorFieldSetter(Set20__InSavedState));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("inUse", new ReflectorFieldGetter(Get20__InUse), new ReflectorFieldSetter(Set20__InUse));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("maxInternalSize", new ReflectorFieldGetter(Get20__MaxInternalSize), new ReflectorFieldSetter(Set20__MaxInternalSize));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.VhdFixedBackingInfo), new ReflectorConstructor(Create20));
         r.AddArrayConstructor(typeof(VhdFixedBackingInfoArray), new ReflectorArrayConstructor(CreateArrayOf20));
      }
      
      static object Get20__Uuid(object src) {
         return (((Dorsalix.VhdFixedBackingInfo)(src))).Uuid;
      }
      
      static void Set20__Uuid(object dst, object fieldValue) {
         (((Dorsalix.VhdFixedBackingInfo)(dst))).Uuid = (string)fieldValue;
      }
      
      static object Get20__Connection(object src) {
         return (((Dorsalix.VhdFixedBackingInfo)(src))).Connection;
      }
      
      static void Set20__Connection(object dst, object fieldValue) {
         (((Dorsalix.VhdFixedBackingInfo)(dst))).Connection = (string)fieldValue;
      }
      
      static object Get20__InSavedState(object src) {
         return (((Dorsalix.VhdFixedBackingInfo)(src))).InSavedState;
      }
      
      static void Set20__InSavedState(object dst, object fieldValue) {
         (((Dorsalix.VhdFixedBackingInfo)(dst))).InSavedState = (bool?)fieldValue;
      }
      
      static object Get20__InUse(object src) {
         return (((Dorsalix.VhdFixedBackingInfo)(src))).InUse;
      }
      
      static void Set20__InUse(object dst, object fieldValue) {
         (((Dorsalix.VhdFixedBackingInfo)(dst))).InUse = (bool?)fieldValue;
      }
      
      static object Get20__MaxInternalSize(object src) {
         return (((Dorsalix.VhdFixedBackingInfo)(src))).MaxInternalSize;
      }
      
      /// <summary>
      /// maxInternalSize is long? here as on the other two VHD types, so the same exact-type
      /// unboxing rule applies.
      /// </summary>
      static void Set20__MaxInternalSize(object dst, object fieldValue) {
         (((Dorsalix.VhdFixedBackingInfo)(dst))).MaxInternalSize = (long?)fieldValue;
      }
      
      static object Create20() {
         return new Dorsalix.VhdFixedBackingInfo();
      }
      
      static object CreateArrayOf20(int capacity) {
         return new VhdFixedBackingInfoArray(capacity);
      }
      
      /// <summary>
      /// VirtualEmulatedCard gets factories only, and its nested NetworkBackingInfo has its own
      /// entry in Define22. Define25 and Define26 repeat the same shape for VirtualSyntheticCard.
      /// </summary>
      static void Define21(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.VirtualEmulatedCard), new ReflectorConstructor(Create21));
         r.AddArrayConstructor(typeof(VirtualEmulatedCardArray), new ReflectorArrayConstructor(CreateArrayOf21));
      }
      
      static object Create21() {
         return new Dorsalix.VirtualEmulatedCard();
      }
      
      static object CreateArrayOf21(int capacity) {
         return new VirtualEmulatedCardArray(capacity);
      }
      
      /// <summary>
      /// VirtualEmulatedCard.NetworkBackingInfo and VirtualSyntheticCard.NetworkBackingInfo
      /// (Define26) are different nested types with the same simple name. Their accessors cannot be
      /// swapped, because each casts to its own outer type's nested class.
      /// </summary>
      static void Define22(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.VirtualEmulatedCard.NetworkBackingInfo);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(1);
         fi = new ReflectorFieldInfo("instanceId", new ReflectorFieldGetter(Get22__InstanceId), new ReflectorFieldSetter(Set22__InstanceId));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.VirtualEmulatedCard.NetworkBackingInfo), new ReflectorConstructor(Create22));
         r.AddArrayConstructor(typeof(VirtualEmulatedCard.NetworkBackingInfoArray), new ReflectorArrayConstructor(CreateArrayOf22));
      }
      
      static object Get22__InstanceId(object src) {
         return (((Dorsalix.VirtualEmulatedCard.NetworkBackingInfo)(src))).InstanceId;
      }
      
      static void Set22__InstanceId(object dst, object fieldValue) {
         (((Dorsalix.VirtualEmulatedCard.NetworkBackingInfo)(dst))).InstanceId = (string)fieldValue;
      }
      
      static object Create22() {
         return new Dorsalix.VirtualEmulatedCard.NetworkBackingInfo();
      }
      
      static object CreateArrayOf22(int capacity) {
         return new VirtualEmulatedCard.NetworkBackingInfoArray(capacity);
      }
      
      /// <summary>
      /// Four option-valued fields in a list of capacity 4. supportedOUI and macType share the
      /// Vmomi.Option.ChoiceOption type, wakeOnLanEnabled is a BoolOption and numEthernetCards is
      /// an IntOption. None of these Vmomi.Option types gets a factory in this map.
      /// </summary>
      static void Define23(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.VirtualEmulatedCardOption);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(4);
         fi = new ReflectorFieldInfo("supportedOUI", new ReflectorFieldGetter(Get23__SupportedOUI), new ReflectorFieldSetter(Set23__SupportedOUI));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("macType", new ReflectorFieldGetter(Get23__MacType), new ReflectorFieldSetter(Set23__MacType));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("wakeOnLanEnabled", new ReflectorFieldGetter(Get23__WakeOnLanEnabled), new ReflectorFieldSetter(Set23__WakeOnLanEnabled));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("numEthernetCards", new ReflectorFieldGetter(Get23__NumEthernetCards), new ReflectorFieldSetter(Set23__NumEthernetCards));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.VirtualEmulatedCardOption), new ReflectorConstructor(Create23));
         r.AddArrayConstructor(typeof(VirtualEmulatedCardOptionArray), new ReflectorArrayConstructor(CreateArrayOf23));
      }
      
      static object Get23__SupportedOUI(object src) {
         return (((Dorsalix.VirtualEmulatedCardOption)(src))).SupportedOUI;
      }
      
      static void Set23__SupportedOUI(object dst, object fieldValue) {
         (((Dorsalix.VirtualEmulatedCardOption)(dst))).SupportedOUI = (Vmomi.Option.ChoiceOption)fieldValue;
      }
      
      static object Get23__MacType(object src) {
         return (((Dorsalix.VirtualEmulatedCardOption)(src))).MacType;
      }
      
      static void Set23__MacType(object dst, object fieldValue) {
         (((Dorsalix.VirtualEmulatedCardOption)(dst))).MacType = (Vmomi.Option.ChoiceOption)fieldValue;
      }
      
      static object Get23__WakeOnLanEnabled(object src) {
         return (((Dorsalix.VirtualEmulatedCardOption)(src))).WakeOnLanEnabled;
      }
      
      /// <summary>
      /// wakeOnLanEnabled holds a BoolOption object, not a bool. A boxed true therefore throws
      /// InvalidCastException here.
      /// </summary>
      static void Set23__WakeOnLanEnabled(object dst, object fieldValue) {
         (((Dorsalix.VirtualEmulatedCardOption)(dst))).WakeOnLanEnabled = (Vmomi.Option.BoolOption)fieldValue;
      }
      
      static object Get23__NumEthernetCards(object src) {
         return (((Dorsalix.VirtualEmulatedCardOption)(src))).NumEthernetCards;
      }
      
      /// <summary>
      /// numEthernetCards holds an IntOption object, not a count. Passing a boxed int such as 2
      /// throws InvalidCastException.
      /// </summary>
      static void Set23__NumEthernetCards(object dst, object fieldValue) {
         (((Dorsalix.VirtualEmulatedCardOption)(dst))).NumEthernetCards = (Vmomi.Option.IntOption)fieldValue;
      }
      
      static object Create23() {
         return new Dorsalix.VirtualEmulatedCardOption();
      }
      
      static object CreateArrayOf23(int capacity) {
         return new VirtualEmulatedCardOptionArray(capacity);
      }
      
      /// <summary>
      /// VirtualMachine gets factories only. VirtualMachineArray is the declared type of
      /// ServiceInstanceContent.Vms, which Set8__Vms assigns.
      /// </summary>
      static void Define24(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.VirtualMachine), new ReflectorConstructor(Create24));
         r.AddArrayConstructor(typeof(VirtualMachineArray), new ReflectorArrayConstructor(CreateArrayOf24));
      }
      
      static object Create24() {
         return new Dorsalix.VirtualMachine();
      }
      
      static object CreateArrayOf24(int capacity) {
         return new VirtualMachineArray(capacity);
      }
      
      /// <summary>
      /// VirtualSyntheticCard gets factories only, mirroring VirtualEmulatedCard in Define21.
      /// </summary>
      static void Define25(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.VirtualSyntheticCard), new ReflectorConstructor(Create25));
         r.AddArrayConstructor(typeof(VirtualSyntheticCardArray), new ReflectorArrayConstructor(CreateArrayOf25));
      }
      
      static object Create25() {
         return new Dorsalix.VirtualSyntheticCard();
      }
      
      static object CreateArrayOf25(int capacity) {
         return new VirtualSyntheticCardArray(capacity);
      }
      
      /// <summary>
      /// One string field, instanceId, bound to the synthetic card's nested NetworkBackingInfo. The
      /// array wrapper is named through VirtualSyntheticCard.
      /// </summary>
      static void Define26(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.VirtualSyntheticCard.NetworkBackingInfo);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(1);
         fi = new ReflectorFieldInfo("instanceId", new ReflectorFieldGetter(Get26__InstanceId), new ReflectorFieldSetter(Set26__InstanceId));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.VirtualSyntheticCard.NetworkBackingInfo), new ReflectorConstructor(Create26));
         r.AddArrayConstructor(typeof(VirtualSyntheticCard.NetworkBackingInfoArray), new ReflectorArrayConstructor(CreateArrayOf26));
      }
      
      static object Get26__InstanceId(object src) {
         return (((Dorsalix.VirtualSyntheticCard.NetworkBackingInfo)(src))).InstanceId;
      }
      
      static void Set26__InstanceId(object dst, object fieldValue) {
         (((Dorsalix.VirtualSyntheticCard.NetworkBackingInfo)(dst))).InstanceId = (string)fieldValue;
      }
      
      static object Create26() {
         return new Dorsalix.VirtualSyntheticCard.NetworkBackingInfo();
      }
      
      static object CreateArrayOf26(int capacity) {
         return new VirtualSyntheticCard.NetworkBackingInfoArray(capacity);
      }
      
      /// <summary>
      /// Same field names, value types and order as Define23, but bound to
      /// VirtualSyntheticCardOption. The two lists cannot share accessors, because each getter and
      /// setter casts to its own option type.
      /// </summary>
      static void Define27(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.VirtualSyntheticCardOption);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(4);
         fi = new ReflectorFieldInfo("supportedOUI", new ReflectorFieldGetter(Get27__SupportedOUI), new ReflectorFieldSetter(Set27__SupportedOUI));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("macType", new ReflectorFieldGetter(Get27__MacType), new ReflectorFieldSetter(Set27__MacType));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("wakeOnLanEnabled", new ReflectorFieldGetter(Get27__WakeOnLanEnabled), new ReflectorFieldSetter(Set27__WakeOnLanEnabled));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("numEthernetCards", new ReflectorFieldGetter(Get27__NumEthernetCards), new ReflectorFieldSetter(Set27__NumEthernetCards));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.VirtualSyntheticCardOption), new ReflectorConstructor(Create27));
         r.AddArrayConstructor(typeof(VirtualSyntheticCardOptionArray), new ReflectorArrayConstructor(CreateArrayOf27));
      }
      
      static object Get27__SupportedOUI(object src) {
         return (((Dorsalix.VirtualSyntheticCardOption)(src))).SupportedOUI;
      }
      
      static void Set27__SupportedOUI(object dst, object fieldValue) {
         (((Dorsalix.VirtualSyntheticCardOption)(dst))).SupportedOUI = (Vmomi.Option.ChoiceOption)fieldValue;
      }
      
      static object Get27__MacType(object src) {
         return (((Dorsalix.VirtualSyntheticCardOption)(src))).MacType;
      }
      
      static void Set27__MacType(object dst, object fieldValue) {
         (((Dorsalix.VirtualSyntheticCardOption)(dst))).MacType = (Vmomi.Option.ChoiceOption)fieldValue;
      }
      
      static object Get27__WakeOnLanEnabled(object src) {
         return (((Dorsalix.VirtualSyntheticCardOption)(src))).WakeOnLanEnabled;
      }
      
      static void Set27__WakeOnLanEnabled(object dst, object fieldValue) {
         (((Dorsalix.VirtualSyntheticCardOption)(dst))).WakeOnLanEnabled = (Vmomi.Option.BoolOption)fieldValue;
      }
      
      static object Get27__NumEthernetCards(object src) {
         return (((Dorsalix.VirtualSyntheticCardOption)(src))).NumEthernetCards;
      }
      
      static void Set27__NumEthernetCards(object dst, object fieldValue) {
         (((Dorsalix.VirtualSyntheticCardOption)(dst))).NumEthernetCards = (Vmomi.Option.IntOption)fieldValue;
      }
      
      static object Create27() {
         return new Dorsalix.VirtualSyntheticCardOption();
      }
      
      static object CreateArrayOf27(int capacity) {
         return new VirtualSyntheticCardOptionArray(capacity);
      }
      
      /// <summary>
      /// CloningParams links three sub-objects: target (TargetVmSpec, Define44), storageParams
      /// (StorageParams, Define43) and basicHardwareParams (the nested BasicHardwareParams,
      /// Define29). The name basicHardwareParams maps to the property BasicHardwareParams_. A
      /// nested type and a property in the same class cannot share a name, and the nested type
      /// already uses BasicHardwareParams.
      /// </summary>
      static void Define28(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.CloningParams);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(3);
         fi = new ReflectorFieldInfo("target", new ReflectorFieldGetter(Get28__Target), new ReflectorFieldSetter(Set28__Target));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("storageParams", new ReflectorFieldGetter(Get28__StorageParams), new ReflectorFieldSetter(Set28__StorageParams));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("basicHardwareParams", new ReflectorFieldGetter(Get28__BasicHardwareParams_), new ReflectorFieldSetter(Set28__BasicHardwareParams_));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.CloningParams), new ReflectorConstructor(Create28));
         r.AddArrayConstructor(typeof(CloningParamsArray), new ReflectorArrayConstructor(CreateArrayOf28));
      }
      
      static object Get28__Target(object src) {
         return (((Dorsalix.Converter.CloningParams)(src))).Target;
      }
      
      static void Set28__Target(object dst, object fieldValue) {
         (((Dorsalix.Converter.CloningParams)(dst))).Target = (Dorsalix.Converter.TargetVmSpec)fieldValue;
      }
      
      static object Get28__StorageParams(object src) {
         return (((Dorsalix.Converter.CloningParams)(src))).StorageParams;
      }
      
      static void Set28__StorageParams(object dst, object fieldValue) {
         (((Dorsalix.Converter.CloningParams)(dst))).StorageParams = (Dorsalix.Converter.StorageParams)fieldValue;
      }
      
      static object Get28__BasicHardwareParams_(object src) {
         return (((Dorsalix.Converter.CloningParams)(src))).BasicHardwareParams_;
      }
      
      /// <summary>
      /// The declared type is the nested CloningParams.BasicHardwareParams that Define29 registers.
      /// The trailing underscore is only on the property, and the field name string has none.
      /// </summary>
      static void Set28__BasicHardwareParams_(object dst, object fieldValue) {
         (((Dorsalix.Converter.CloningParams)(dst))).BasicHardwareParams_ = (Dorsalix.Converter.CloningParams.BasicHardwareParams)fieldValue;
      }
      
      static object Create28() {
         return new Dorsalix.Converter.CloningParams();
      }
      
      static object CreateArrayOf28(int capacity) {
         return new CloningParamsArray(capacity);
      }
      
      /// <summary>
      /// Three nullable numbers: numCPUs and numCoresPerSocket are int?, while memoryMB is long?.
      /// Because unboxing needs the exact type, numCPUs must receive a boxed int and memoryMB a
      /// boxed long.
      /// </summary>
      static void Define29(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.CloningParams.BasicHardwareParams);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(3);
         fi = new ReflectorFieldInfo("numCPUs", new ReflectorFieldGetter(Get29__NumCPUs), new ReflectorFieldSetter(Set29__NumCPUs));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("numCoresPerSocket", new ReflectorFieldGetter(Get29__NumCoresPerSocket), new ReflectorFieldSetter(Set29__NumCoresPerSocket));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("memoryMB", new ReflectorFieldGetter(Get29__MemoryMB), new ReflectorFieldSetter(Set29__MemoryMB));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.CloningParams.BasicHardwareParams), new ReflectorConstructor(Create29));
         r.AddArrayConstructor(typeof(CloningParams.BasicHardwareParamsArray), new ReflectorArrayConstructor(CreateArrayOf29));
      }
      
      static object Get29__NumCPUs(object src) {
         return (((Dorsalix.Converter.CloningParams.BasicHardwareParams)(src))).NumCPUs;
      }
      
      /// <summary>
      /// A boxed int such as 4 is accepted. A boxed 4L or a boxed short throws
      /// InvalidCastException, because unboxing to int? requires the underlying type to be exactly
      /// int.
      /// </summary>
      static void Set29__NumCPUs(object dst, object fieldValue) {
         (((Dorsalix.Converter.CloningParams.BasicHardwareParams)(dst))).NumCPUs = (int?)fieldValue;
      }
      
      static object Get29__NumCoresPerSocket(object src) {
         return (((Dorsalix.Converter.CloningParams.BasicHardwareParams)(src))).NumCoresPerSocket;
      }
      
      /// <summary>
      /// These accessors do not check that numCoresPerSocket divides numCPUs or is at most numCPUs.
      /// Any int or null is stored.
      /// </summary>
      static void Set29__NumCoresPerSocket(object dst, object fieldValue) {
         (((Dorsalix.Converter.CloningParams.BasicHardwareParams)(dst))).NumCoresPerSocket = (int?)fieldValue;
      }
      
      static object Get29__MemoryMB(object src) {
         return (((Dorsalix.Converter.CloningParams.BasicHardwareParams)(src))).MemoryMB;
      }
      
      /// <summary>
      /// For memoryMB the rule runs the other way: 2048L is accepted, and 2048 as a boxed int
      /// throws.
      /// </summary>
      static void Set29__MemoryMB(object dst, object fieldValue) {
         (((Dorsalix.Converter.CloningParams.BasicHardwareParams)(dst))).MemoryMB = (long?)fieldValue;
      }
      
      static object Create29() {
         return new Dorsalix.Converter.CloningParams.BasicHardwareParams();
      }
      
      static object CreateArrayOf29(int capacity) {
         return new CloningParams.BasicHardwareParamsArray(capacity);
      }
      
      /// <summary>
      /// ComputerSpec has one field, location, declared as its nested ComputerLocation (Define31).
      /// The other nested types, LiveComputerLocation, VmLocation, HostedVmLocation,
      /// ThirdPartyHostedLocation and HyperVComputerLocation, are registered separately in Define32
      /// through Define37.
      /// </summary>
      static void Define30(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.ComputerSpec);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(1);
         fi = new ReflectorFieldInfo("location", new ReflectorFieldGetter(Get30__Location), new ReflectorFieldSetter(Set30__Location));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.ComputerSpec), new ReflectorConstructor(Create30));
         r.AddArrayConstructor(typeof(ComputerSpecArray), new ReflectorArrayConstructor(CreateArrayOf30));
      }
      
      static object Get30__Location(object src) {
         return (((Dorsalix.Converter.ComputerSpec)(src))).Location;
      }
      
      /// <summary>
      /// Stores any object whose runtime type is assignable to ComputerSpec.ComputerLocation, and
      /// null. Other objects throw InvalidCastException before the assignment.
      /// </summary>
      static void Set30__Location(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec)(dst))).Location = (Dorsalix.Converter.ComputerSpec.ComputerLocation)fieldValue;
      }
      
      static object Create30() {
         return new Dorsalix.Converter.ComputerSpec();
      }
      
      static object CreateArrayOf30(int capacity) {
         return new ComputerSpecArray(capacity);
      }
      
      /// <summary>
      /// ComputerLocation gets factories only, with no fields in this map.
      /// </summary>
      static void Define31(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.ComputerSpec.ComputerLocation), new ReflectorConstructor(Create31));
         r.AddArrayConstructor(typeof(ComputerSpec.ComputerLocationArray), new ReflectorArrayConstructor(CreateArrayOf31));
      }
      
      static object Create31() {
         return new Dorsalix.Converter.ComputerSpec.ComputerLocation();
      }
      
      static object CreateArrayOf31(int capacity) {
         return new ComputerSpec.ComputerLocationArray(capacity);
      }
      
      /// <summary>
      /// Seven fields, capacity 7. port is int? and verifyPeer is bool?. The other five, including
      /// password and sslThumbprint, are strings that these accessors pass through without any
      /// change.
      /// </summary>
      static void Define32(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.ComputerSpec.LiveComputerLocation);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(7);
         fi = new ReflectorFieldInfo("hostname", new ReflectorFieldGetter(Get32__Hostname), new ReflectorFieldSetter(Set32__Hostname));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("port", new ReflectorFieldGetter(Get32__Port), new ReflectorFieldSetter(Set32__Port));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("username", new ReflectorFieldGetter(Get32__Username), new ReflectorFieldSetter(Set32__Username));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("password", new ReflectorFieldGetter(Get32__Password), new ReflectorFieldSetter(Set32__Password));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("osType", new ReflectorFieldGetter(Get32__OsType), new ReflectorFieldSetter(Set32__OsType));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("verifyPeer", new ReflectorFieldGetter(Get32__VerifyPeer), new ReflectorFieldSetter(Set32__VerifyPeer));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("sslThumbprint", new ReflectorFieldGetter(Get32__SslThumbprint), new ReflectorFieldSetter(Set32__SslThumbprint));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.ComputerSpec.LiveComputerLocation), new ReflectorConstructor(Create32));
         r.AddArrayConstructor(typeof(ComputerSpec.LiveComputerLocationArray), new ReflectorArrayConstructor(CreateArrayOf32));
      }
      
      static object Get32__Hostname(object src) {
         return (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(src))).Hostname;
      }
      
      static void Set32__Hostname(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(dst))).Hostname = (string)fieldValue;
      }
      
      static object Get32__Port(object src) {
         return (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(src))).Port;
      }
      
      /// <summary>
      /// port must arrive as a boxed int or null. A port given as text, such as "8080", throws
      /// InvalidCastException and is not parsed.
      /// </summary>
      static void Set32__Port(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(dst))).Port = (int?)fieldValue;
      }
      
      static object Get32__Username(object src) {
         return (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(src))).Username;
      }
      
      static void Set32__Username(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(dst))).Username = (string)fieldValue;
      }
      
      static object Get32__Password(object src) {
         return (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(src))).Password;
      }
      
      /// <summary>
      /// These accessors keep password as an ordinary string property. They do not mask, encode or
      /// clear it.
      /// </summary>
      static void Set32__Password(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(dst))).Password = (string)fieldValue;
      }
      
      static object Get32__OsType(object src) {
         return (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(src))).OsType;
      }
      
      static void Set32__OsType(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(dst))).OsType = (string)fieldValue;
      }
      
      static object Get32__VerifyPeer(object src) {
         return (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(src))).VerifyPeer;
      }
      
      /// <summary>
      /// verifyPeer is bool?, so three states can be stored: true, false and null.
      /// </summary>
      static void Set32__VerifyPeer(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(dst))).VerifyPeer = (bool?)fieldValue;
      }
      
      static object Get32__SslThumbprint(object src) {
         return (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(src))).SslThumbprint;
      }
      
      static void Set32__SslThumbprint(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.LiveComputerLocation)(dst))).SslThumbprint = (string)fieldValue;
      }
      
      static object Create32() {
         return new Dorsalix.Converter.ComputerSpec.LiveComputerLocation();
      }
      
      static object CreateArrayOf32(int capacity) {
         return new ComputerSpec.LiveComputerLocationArray(capacity);
      }
      
      /// <summary>
      /// This is ComputerSpec.VmLocation. It is a different type from TargetVmSpec.VmLocation in
      /// Define46, and the qualified names keep the two registrations apart.
      /// </summary>
      static void Define33(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.ComputerSpec.VmLocation), new ReflectorConstructor(Create33));
         r.AddArrayConstructor(typeof(ComputerSpec.VmLocationArray), new ReflectorArrayConstructor(CreateArrayOf33));
      }
      
      static object Create33() {
         return new Dorsalix.Converter.ComputerSpec.VmLocation();
      }
      
      static object CreateArrayOf33(int capacity) {
         return new ComputerSpec.VmLocationArray(capacity);
      }
      
      /// <summary>
      /// Five string fields, capacity 5. type is declared string even though Define35 registers
      /// HostedVmLocation.VmTypeArray, so the setter for type accepts only a string or null.
      /// </summary>
      static void Define34(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.ComputerSpec.HostedVmLocation);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(5);
         fi = new ReflectorFieldInfo("configFilePath", new ReflectorFieldGetter(Get34__ConfigFilePath), new ReflectorFieldSetter(Set34__ConfigFilePath));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("password", new ReflectorFieldGetter(Get34__Password), new ReflectorFieldSetter(Set34__Password));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("networkUsername", new ReflectorFieldGetter(Get34__NetworkUsername), new ReflectorFieldSetter(Set34__NetworkUsername));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("networkPassword", new ReflectorFieldGetter(Get34__NetworkPassword), new ReflectorFieldSetter(Set34__NetworkPassword));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("type", new ReflectorFieldGetter(Get34__Type), new ReflectorFieldSetter(Set34__Type));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.ComputerSpec.HostedVmLocation), new ReflectorConstructor(Create34));
         r.AddArrayConstructor(typeof(ComputerSpec.HostedVmLocationArray), new ReflectorArrayConstructor(CreateArrayOf34));
      }
      
      static object Get34__ConfigFilePath(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(src))).ConfigFilePath;
      }
      
      static void Set34__ConfigFilePath(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(dst))).ConfigFilePath = (string)fieldValue;
      }
      
      static object Get34__Password(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(src))).Password;
      }
      
      /// <summary>
      /// password, networkUsername and networkPassword are independent string fields. Setting one
      /// does not clear or change the others.
      /// </summary>
      static void Set34__Password(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(dst))).Password = (string)fieldValue;
      }
      
      static object Get34__NetworkUsername(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(src))).NetworkUsername;
      }
      
      static void Set34__NetworkUsername(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(dst))).NetworkUsername = (string)fieldValue;
      }
      
      static object Get34__NetworkPassword(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(src))).NetworkPassword;
      }
      
      static void Set34__NetworkPassword(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(dst))).NetworkPassword = (string)fieldValue;
      }
      
      static object Get34__Type(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(src))).Type;
      }
      
      static void Set34__Type(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HostedVmLocation)(dst))).Type = (string)fieldValue;
      }
      
      static object Create34() {
         return new Dorsalix.Converter.ComputerSpec.HostedVmLocation();
      }
      
      static object CreateArrayOf34(int capacity) {
         return new ComputerSpec.HostedVmLocationArray(capacity);
      }
      
      /// <summary>
      /// Registers only an array factory, for HostedVmLocation.VmTypeArray. No element factory and
      /// no fields are registered here for the elements of that array.
      /// </summary>
      static void Define35(IReflector r) {
         r.AddArrayConstructor(typeof(ComputerSpec.HostedVmLocation.VmTypeArray), new ReflectorArrayConstructor(CreateArrayOf35));
      }
      
      static object CreateArrayOf35(int capacity) {
         return new ComputerSpec.HostedVmLocation.VmTypeArray(capacity);
      }
      
      /// <summary>
      /// ThirdPartyHostedLocation gets factories only, with no fields in this map.
      /// </summary>
      static void Define36(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.ComputerSpec.ThirdPartyHostedLocation), new ReflectorConstructor(Create36));
         r.AddArrayConstructor(typeof(ComputerSpec.ThirdPartyHostedLocationArray), new ReflectorArrayConstructor(CreateArrayOf36));
      }
      
      static object Create36() {
         return new Dorsalix.Converter.ComputerSpec.ThirdPartyHostedLocation();
      }
      
      static object CreateArrayOf36(int capacity) {
         return new ComputerSpec.ThirdPartyHostedLocationArray(capacity);
      }
      
      /// <summary>
      /// Eight fields, capacity 8. Compared with LiveComputerLocation (Define32), it keeps
      /// hostname, port, username, password, verifyPeer and sslThumbprint, adds vmName and vmGUID,
      /// and drops osType.
      /// </summary>
      static void Define37(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.ComputerSpec.HyperVComputerLocation);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(8);
         fi = new ReflectorFieldInfo("hostname", new ReflectorFieldGetter(Get37__Hostname), new ReflectorFieldSetter(Set37__Hostname));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("port", new ReflectorFieldGetter(Get37__Port), new ReflectorFieldSetter(Set37__Port));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("username", new ReflectorFieldGetter(Get37__Username), new ReflectorFieldSetter(Set37__Username));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("password", new ReflectorFieldGetter(Get37__Password), new ReflectorFieldSetter(Set37__Password));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("vmName", new ReflectorFieldGetter(Get37__VmName), new ReflectorFieldSetter(Set37__VmName));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("vmGUID", new ReflectorFieldGetter(Get37__VmGUID), new ReflectorFieldSetter(Set37__VmGUID));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("verifyPeer", new ReflectorFieldGetter(Get37__VerifyPeer), new ReflectorFieldSetter(Set37__VerifyPeer));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("sslThumbprint", new ReflectorFieldGetter(Get37__SslThumbprint), new ReflectorFieldSetter(Set37__SslThumbprint));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.ComputerSpec.HyperVComputerLocation), new ReflectorConstructor(Create37));
         r.AddArrayConstructor(typeof(ComputerSpec.HyperVComputerLocationArray), new ReflectorArrayConstructor(CreateArrayOf37));
      }
      
      static object Get37__Hostname(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(src))).Hostname;
      }
      
      static void Set37__Hostname(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(dst))).Hostname = (string)fieldValue;
      }
      
      static object Get37__Port(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(src))).Port;
      }
      
      /// <summary>
      /// This is its own int? port, separate from the one in Define32. It has the same exact-type
      /// unboxing rule.
      /// </summary>
      static void Set37__Port(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(dst))).Port = (int?)fieldValue;
      }
      
      static object Get37__Username(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(src))).Username;
      }
      
      static void Set37__Username(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(dst))).Username = (string)fieldValue;
      }
      
      static object Get37__Password(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(src))).Password;
      }
      
      static void Set37__Password(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(dst))).Password = (string)fieldValue;
      }
      
      static object Get37__VmName(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(src))).VmName;
      }
      
      static void Set37__VmName(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(dst))).VmName = (string)fieldValue;
      }
      
      static object Get37__VmGUID(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(src))).VmGUID;
      }
      
      /// <summary>
      /// vmGUID is stored as a string. These accessors do not parse it into System.Guid or check
      /// its format.
      /// </summary>
      static void Set37__VmGUID(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(dst))).VmGUID = (string)fieldValue;
      }
      
      static object Get37__VerifyPeer(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(src))).VerifyPeer;
      }
      
      static void Set37__VerifyPeer(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(dst))).VerifyPeer = (bool?)fieldValue;
      }
      
      static object Get37__SslThumbprint(object src) {
         return (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(src))).SslThumbprint;
      }
      
      static void Set37__SslThumbprint(object dst, object fieldValue) {
         (((Dorsalix.Converter.ComputerSpec.HyperVComputerLocation)(dst))).SslThumbprint = (string)fieldValue;
      }
      
      static object Create37() {
         return new Dorsalix.Converter.ComputerSpec.HyperVComputerLocation();
      }
      
      static object CreateArrayOf37(int capacity) {
         return new ComputerSpec.HyperVComputerLocationArray(capacity);
      }
      
      /// <summary>
      /// ConversionJobSpec ties together name and description strings, source (ComputerSpec,
      /// Define30), conversionParams (ConversionParams, Define40) and shutdownSource as a bool?.
      /// The list capacity of 5 matches the five Adds.
      /// </summary>
      static void Define38(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.ConversionJobSpec);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(5);
         fi = new ReflectorFieldInfo("name", new ReflectorFieldGetter(Get38__Name), new ReflectorFieldSetter(Set38__Name));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("description", new ReflectorFieldGetter(Get38__Description), new ReflectorFieldSetter(Set38__Description));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("source", new ReflectorFieldGetter(Get38__Source), new ReflectorFieldSetter(Set38__Source));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("conversionParams", new ReflectorFieldGetter(Get38__ConversionParams), new ReflectorFieldSetter(Set38__ConversionParams));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("shutdownSource", new ReflectorFieldGetter(Get38__ShutdownSource), new ReflectorFieldSetter(Set38__ShutdownSource));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.ConversionJobSpec), new ReflectorConstructor(Create38));
         r.AddArrayConstructor(typeof(ConversionJobSpecArray), new ReflectorArrayConstructor(CreateArrayOf38));
      }
      
      static object Get38__Name(object src) {
         return (((Dorsalix.Converter.ConversionJobSpec)(src))).Name;
      }
      
      static void Set38__Name(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionJobSpec)(dst))).Name = (string)fieldValue;
      }
      
      static object Get38__Description(object src) {
         return (((Dorsalix.Converter.ConversionJobSpec)(src))).Description;
      }
      
      static void Set38__Description(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionJobSpec)(dst))).Description = (string)fieldValue;
      }
      
      static object Get38__Source(object src) {
         return (((Dorsalix.Converter.ConversionJobSpec)(src))).Source;
      }
      
      /// <summary>
      /// The declared type is ComputerSpec, so a bare location object such as a
      /// LiveComputerLocation throws InvalidCastException unless its type derives from
      /// ComputerSpec.
      /// </summary>
      static void Set38__Source(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionJobSpec)(dst))).Source = (Dorsalix.Converter.ComputerSpec)fieldValue;
      }
      
      static object Get38__ConversionParams(object src) {
         return (((Dorsalix.Converter.ConversionJobSpec)(src))).ConversionParams;
      }
      
      static void Set38__ConversionParams(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionJobSpec)(dst))).ConversionParams = (Dorsalix.Converter.ConversionParams)fieldValue;
      }
      
      static object Get38__ShutdownSource(object src) {
         return (((Dorsalix.Converter.ConversionJobSpec)(src))).ShutdownSource;
      }
      
      /// <summary>
      /// shutdownSource takes null, true or false. null is stored as it is and does not default to
      /// false.
      /// </summary>
      static void Set38__ShutdownSource(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionJobSpec)(dst))).ShutdownSource = (bool?)fieldValue;
      }
      
      static object Create38() {
         return new Dorsalix.Converter.ConversionJobSpec();
      }
      
      static object CreateArrayOf38(int capacity) {
         return new ConversionJobSpecArray(capacity);
      }
      
      /// <summary>
      /// ConversionManager gets factories only. ServiceInstanceContent.ConversionManager is
      /// declared with this type.
      /// </summary>
      static void Define39(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.ConversionManager), new ReflectorConstructor(Create39));
         r.AddArrayConstructor(typeof(ConversionManagerArray), new ReflectorArrayConstructor(CreateArrayOf39));
      }
      
      static object Create39() {
         return new Dorsalix.Converter.ConversionManager();
      }
      
      static object CreateArrayOf39(int capacity) {
         return new ConversionManagerArray(capacity);
      }
      
      /// <summary>
      /// Seven fields, capacity 7: five bool? flags (doClone, doInstallTools, doUninstallAgent,
      /// powerOnTargetVM, removeRestoreCheckpoints) plus the cloningParams and
      /// helperVmNetworkParams objects from Define28 and Define41.
      /// </summary>
      static void Define40(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.ConversionParams);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(7);
         fi = new ReflectorFieldInfo("doClone", new ReflectorFieldGetter(Get40__DoClone), new ReflectorFieldSetter(Set40__DoClone));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("cloningParams", new ReflectorFieldGetter(Get40__CloningParams), new ReflectorFieldSetter(Set40__CloningParams));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("doInstallTools", new ReflectorFieldGetter(Get40__DoInstallTools), new ReflectorFieldSetter(Set40__DoInstallTools));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("doUninstallAgent", new ReflectorFieldGetter(Get40__DoUninstallAgent), new ReflectorFieldSetter(Set40__DoUninstallAgent));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("powerOnTargetVM", new ReflectorFieldGetter(Get40__PowerOnTargetVM), new ReflectorFieldSetter(Set40__PowerOnTargetVM));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("removeRestoreCheckpoints", new ReflectorFieldGetter(Get40__RemoveRestoreCheckpoints), new ReflectorFieldSetter(Set40__RemoveRestoreCheckpoints));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("helperVmNetworkParams", new ReflectorFieldGetter(Get40__HelperVmNetworkParams), new ReflectorFieldSetter(Set40__HelperVmNetworkParams));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.ConversionParams), new ReflectorConstructor(Create40));
         r.AddArrayConstructor(typeof(ConversionParamsArray), new ReflectorArrayConstructor(CreateArrayOf40));
      }
      
      static object Get40__DoClone(object src) {
         return (((Dorsalix.Converter.ConversionParams)(src))).DoClone;
      }
      
      /// <summary>
      /// Each flag setter unboxes to bool?, so null is stored as null and not as false. A reader of
      /// ConversionParams sees these as different values.
      /// </summary>
      static void Set40__DoClone(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionParams)(dst))).DoClone = (bool?)fieldValue;
      }
      
      static object Get40__CloningParams(object src) {
         return (((Dorsalix.Converter.ConversionParams)(src))).CloningParams;
      }
      
      /// <summary>
      /// Set independently of doClone. These accessors do not require cloningParams to be present
      /// when doClone is true.
      /// </summary>
      static void Set40__CloningParams(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionParams)(dst))).CloningParams = (Dorsalix.Converter.CloningParams)fieldValue;
      }
      
      static object Get40__DoInstallTools(object src) {
         return (((Dorsalix.Converter.ConversionParams)(src))).DoInstallTools;
      }
      
      static void Set40__DoInstallTools(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionParams)(dst))).DoInstallTools = (bool?)fieldValue;
      }
      
      static object Get40__DoUninstallAgent(object src) {
         return (((Dorsalix.Converter.ConversionParams)(src))).DoUninstallAgent;
      }
      
      static void Set40__DoUninstallAgent(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionParams)(dst))).DoUninstallAgent = (bool?)fieldValue;
      }
      
      static object Get40__PowerOnTargetVM(object src) {
         return (((Dorsalix.Converter.ConversionParams)(src))).PowerOnTargetVM;
      }
      
      static void Set40__PowerOnTargetVM(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionParams)(dst))).PowerOnTargetVM = (bool?)fieldValue;
      }
      
      static object Get40__RemoveRestoreCheckpoints(object src) {
         return (((Dorsalix.Converter.ConversionParams)(src))).RemoveRestoreCheckpoints;
      }
      
      static void Set40__RemoveRestoreCheckpoints(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionParams)(dst))).RemoveRestoreCheckpoints = (bool?)fieldValue;
      }
      
      static object Get40__HelperVmNetworkParams(object src) {
         return (((Dorsalix.Converter.ConversionParams)(src))).HelperVmNetworkParams;
      }
      
      static void Set40__HelperVmNetworkParams(object dst, object fieldValue) {
         (((Dorsalix.Converter.ConversionParams)(dst))).HelperVmNetworkParams = (Dorsalix.Converter.HelperVmNetworkParams)fieldValue;
      }
      
      static object Create40() {
         return new Dorsalix.Converter.ConversionParams();
      }
      
      static object CreateArrayOf40(int capacity) {
         return new ConversionParamsArray(capacity);
      }
      
      /// <summary>
      /// useDhcp plus the nested StaticNetworkParams (Define42). The name staticNetworkParams maps
      /// to StaticNetworkParams_, for the same nested-type name clash seen in Define28. Each field
      /// is set independently, so these accessors accept useDhcp and static parameters together.
      /// </summary>
      static void Define41(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.HelperVmNetworkParams);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(2);
         fi = new ReflectorFieldInfo("useDhcp", new ReflectorFieldGetter(Get41__UseDhcp), new ReflectorFieldSetter(Set41__UseDhcp));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("staticNetworkParams", new ReflectorFieldGetter(Get41__StaticNetworkParams_), new ReflectorFieldSetter(Set41__StaticNetworkParams_));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.HelperVmNetworkParams), new ReflectorConstructor(Create41));
         r.AddArrayConstructor(typeof(HelperVmNetworkParamsArray), new ReflectorArrayConstructor(CreateArrayOf41));
      }
      
      static object Get41__UseDhcp(object src) {
         return (((Dorsalix.Converter.HelperVmNetworkParams)(src))).UseDhcp;
      }
      
      static void Set41__UseDhcp(object dst, object fieldValue) {
         (((Dorsalix.Converter.HelperVmNetworkParams)(dst))).UseDhcp = (bool?)fieldValue;
      }
      
      static object Get41__StaticNetworkParams_(object src) {
         return (((Dorsalix.Converter.HelperVmNetworkParams)(src))).StaticNetworkParams_;
      }
      
      /// <summary>
      /// The declared type is the nested HelperVmNetworkParams.StaticNetworkParams, and the
      /// trailing underscore appears only on the property name.
      /// </summary>
      static void Set41__StaticNetworkParams_(object dst, object fieldValue) {
         (((Dorsalix.Converter.HelperVmNetworkParams)(dst))).StaticNetworkParams_ = (Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)fieldValue;
      }
      
      static object Create41() {
         return new Dorsalix.Converter.HelperVmNetworkParams();
      }
      
      static object CreateArrayOf41(int capacity) {
         return new HelperVmNetworkParamsArray(capacity);
      }
      
      /// <summary>
      /// Five fields: hostname, subnetMask and gateway as strings, and dnsServers and dnsSuffixes
      /// as StringArray. These accessors store the address strings exactly as given and check no
      /// format.
      /// </summary>
      static void Define42(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(5);
         fi = new ReflectorFieldInfo("hostname", new ReflectorFieldGetter(Get42__Hostname), new ReflectorFieldSetter(Set42__Hostname));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("subnetMask", new ReflectorFieldGetter(Get42__SubnetMask), new ReflectorFieldSetter(Set42__SubnetMask));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("gateway", new ReflectorFieldGetter(Get42__Gateway), new ReflectorFieldSetter(Set42__Gateway));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("dnsServers", new ReflectorFieldGetter(Get42__DnsServers), new ReflectorFieldSetter(Set42__DnsServers));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("dnsSuffixes", new ReflectorFieldGetter(Get42__DnsSuffixes), new ReflectorFieldSetter(Set42__DnsSuffixes));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams), new ReflectorConstructor(Create42));
         r.AddArrayConstructor(typeof(HelperVmNetworkParams.StaticNetworkParamsArray), new ReflectorArrayConstructor(CreateArrayOf42));
      }
      
      static object Get42__Hostname(object src) {
         return (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(src))).Hostname;
      }
      
      static void Set42__Hostname(object dst, object fieldValue) {
         (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(dst))).Hostname = (string)fieldValue;
      }
      
      static object Get42__SubnetMask(object src) {
         return (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(src))).SubnetMask;
      }
      
      static void Set42__SubnetMask(object dst, object fieldValue) {
         (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(dst))).SubnetMask = (string)fieldValue;
      }
      
      static object Get42__Gateway(object src) {
         return (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(src))).Gateway;
      }
      
      static void Set42__Gateway(object dst, object fieldValue) {
         (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(dst))).Gateway = (string)fieldValue;
      }
      
      static object Get42__DnsServers(object src) {
         return (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(src))).DnsServers;
      }
      
      /// <summary>
      /// StringArray is the wrapper type, not string[]. A plain string[] throws
      /// InvalidCastException, because a cast from object considers no user-defined conversions.
      /// </summary>
      static void Set42__DnsServers(object dst, object fieldValue) {
         (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(dst))).DnsServers = (StringArray)fieldValue;
      }
      
      static object Get42__DnsSuffixes(object src) {
         return (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(src))).DnsSuffixes;
      }
      
      static void Set42__DnsSuffixes(object dst, object fieldValue) {
         (((Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams)(dst))).DnsSuffixes = (StringArray)fieldValue;
      }
      
      static object Create42() {
         return new Dorsalix.Converter.HelperVmNetworkParams.StaticNetworkParams();
      }
      
      static object CreateArrayOf42(int capacity) {
         return new HelperVmNetworkParams.StaticNetworkParamsArray(capacity);
      }
      
      /// <summary>
      /// StorageParams has one string field, vmxDatastoreName, with capacity 1.
      /// </summary>
      static void Define43(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.StorageParams);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(1);
         fi = new ReflectorFieldInfo("vmxDatastoreName", new ReflectorFieldGetter(Get43__VmxDatastoreName), new ReflectorFieldSetter(Set43__VmxDatastoreName));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.StorageParams), new ReflectorConstructor(Create43));
         r.AddArrayConstructor(typeof(StorageParamsArray), new ReflectorArrayConstructor(CreateArrayOf43));
      }
      
      static object Get43__VmxDatastoreName(object src) {
         return (((Dorsalix.Converter.StorageParams)(src))).VmxDatastoreName;
      }
      
      static void Set43__VmxDatastoreName(object dst, object fieldValue) {
         (((Dorsalix.Converter.StorageParams)(dst))).VmxDatastoreName = (string)fieldValue;
      }
      
      static object Create43() {
         return new Dorsalix.Converter.StorageParams();
      }
      
      static object CreateArrayOf43(int capacity) {
         return new StorageParamsArray(capacity);
      }
      
      /// <summary>
      /// TargetVmSpec has name, location (the nested VmLocation, Define46), productVersion and
      /// hardwareVersion. productVersion maps to ProductVersion_ and is declared string, even
      /// though Define45 registers TargetVmSpec.ProductVersionArray. Its setter therefore accepts
      /// only a string or null.
      /// </summary>
      static void Define44(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.TargetVmSpec);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(4);
         fi = new ReflectorFieldInfo("name", new ReflectorFieldGetter(Get44__Name), new ReflectorFieldSetter(Set44__Name));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("location", new ReflectorFieldGetter(Get44__Location), new ReflectorFieldSetter(Set44__Location));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("productVersion", new ReflectorFieldGetter(Get44__ProductVersion_), new ReflectorFieldSetter(Set44__ProductVersion_));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("hardwareVersion", new ReflectorFieldGetter(Get44__HardwareVersion), new ReflectorFieldSetter(Set44__HardwareVersion));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.TargetVmSpec), new ReflectorConstructor(Create44));
         r.AddArrayConstructor(typeof(TargetVmSpecArray), new ReflectorArrayConstructor(CreateArrayOf44));
      }
      
      static object Get44__Name(object src) {
         return (((Dorsalix.Converter.TargetVmSpec)(src))).Name;
      }
      
      static void Set44__Name(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec)(dst))).Name = (string)fieldValue;
      }
      
      static object Get44__Location(object src) {
         return (((Dorsalix.Converter.TargetVmSpec)(src))).Location;
      }
      
      /// <summary>
      /// The declared type is TargetVmSpec.VmLocation, not ComputerSpec.VmLocation. An instance of
      /// the latter fails this cast unless it is also assignable to the former.
      /// </summary>
      static void Set44__Location(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec)(dst))).Location = (Dorsalix.Converter.TargetVmSpec.VmLocation)fieldValue;
      }
      
      static object Get44__ProductVersion_(object src) {
         return (((Dorsalix.Converter.TargetVmSpec)(src))).ProductVersion_;
      }
      
      static void Set44__ProductVersion_(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec)(dst))).ProductVersion_ = (string)fieldValue;
      }
      
      static object Get44__HardwareVersion(object src) {
         return (((Dorsalix.Converter.TargetVmSpec)(src))).HardwareVersion;
      }
      
      static void Set44__HardwareVersion(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec)(dst))).HardwareVersion = (string)fieldValue;
      }
      
      static object Create44() {
         return new Dorsalix.Converter.TargetVmSpec();
      }
      
      static object CreateArrayOf44(int capacity) {
         return new TargetVmSpecArray(capacity);
      }
      
      /// <summary>
      /// Registers only an array factory, for TargetVmSpec.ProductVersionArray, with no element
      /// factory or fields.
      /// </summary>
      static void Define45(IReflector r) {
         r.AddArrayConstructor(typeof(TargetVmSpec.ProductVersionArray), new ReflectorArrayConstructor(CreateArrayOf45));
      }
      
      static object CreateArrayOf45(int capacity) {
         return new TargetVmSpec.ProductVersionArray(capacity);
      }
      
      /// <summary>
      /// TargetVmSpec.VmLocation gets factories only. It is not the same type as
      /// ComputerSpec.VmLocation from Define33.
      /// </summary>
      static void Define46(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.TargetVmSpec.VmLocation), new ReflectorConstructor(Create46));
         r.AddArrayConstructor(typeof(TargetVmSpec.VmLocationArray), new ReflectorArrayConstructor(CreateArrayOf46));
      }
      
      static object Create46() {
         return new Dorsalix.Converter.TargetVmSpec.VmLocation();
      }
      
      static object CreateArrayOf46(int capacity) {
         return new TargetVmSpec.VmLocationArray(capacity);
      }
      
      /// <summary>
      /// Nine fields, capacity 9. There is a vimConnect spec (Define48), four object references
      /// typed from Vmomi (Folder, HostSystem, ResourcePool, ComputeResource) and four matching
      /// name strings. The object and name forms are separate fields, and these accessors neither
      /// derive one from the other nor check that they agree.
      /// </summary>
      static void Define47(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.TargetVmSpec.ManagedVmLocation);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(9);
         fi = new ReflectorFieldInfo("vimConnect", new ReflectorFieldGetter(Get47__VimConnect), new ReflectorFieldSetter(Set47__VimConnect));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("vmFolder", new ReflectorFieldGetter(Get47__VmFolder), new ReflectorFieldSetter(Set47__VmFolder));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("host", new ReflectorFieldGetter(Get47__Host), new ReflectorFieldSetter(Set47__Host));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("resourcePool", new ReflectorFieldGetter(Get47__ResourcePool), new ReflectorFieldSetter(Set47__ResourcePool));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("computeResource", new ReflectorFieldGetter(Get47__ComputeResource), new ReflectorFieldSetter(Set47__ComputeResource));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("vmFolderName", new ReflectorFieldGetter(Get47__VmFolderName), new ReflectorFieldSetter(Set47__VmFolderName));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("hostName", new ReflectorFieldGetter(Get47__HostName), new ReflectorFieldSetter(Set47__HostName));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("resourcePoolName", new ReflectorFieldGetter(Get47__ResourcePoolName), new ReflectorFieldSetter(Set47__ResourcePoolName));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("computeResourceName", new ReflectorFieldGetter(Get47__ComputeResourceName), new ReflectorFieldSetter(Set47__ComputeResourceName));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.TargetVmSpec.ManagedVmLocation), new ReflectorConstructor(Create47));
         r.AddArrayConstructor(typeof(TargetVmSpec.ManagedVmLocationArray), new ReflectorArrayConstructor(CreateArrayOf47));
      }
      
      static object Get47__VimConnect(object src) {
         return (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(src))).VimConnect;
      }
      
      static void Set47__VimConnect(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(dst))).VimConnect = (Dorsalix.Converter.VimConnectionSpec)fieldValue;
      }
      
      static object Get47__VmFolder(object src) {
         return (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(src))).VmFolder;
      }
      
      /// <summary>
      /// The declared type is Vmomi.Folder, not the Dorsalix.Folder registered in Define1. An
      /// object of the Dorsalix type passes only if its runtime type is also assignable to
      /// Vmomi.Folder.
      /// </summary>
      static void Set47__VmFolder(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(dst))).VmFolder = (Vmomi.Folder)fieldValue;
      }
      
      static object Get47__Host(object src) {
         return (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(src))).Host;
      }
      
      /// <summary>
      /// Host is a Vmomi.HostSystem, not the Dorsalix.HostSystem registered in Define3. The same
      /// assignability rule decides whether the cast succeeds.
      /// </summary>
      static void Set47__Host(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(dst))).Host = (Vmomi.HostSystem)fieldValue;
      }
      
      static object Get47__ResourcePool(object src) {
         return (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(src))).ResourcePool;
      }
      
      static void Set47__ResourcePool(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(dst))).ResourcePool = (Vmomi.ResourcePool)fieldValue;
      }
      
      static object Get47__ComputeResource(object src) {
         return (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(src))).ComputeResource;
      }
      
      static void Set47__ComputeResource(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(dst))).ComputeResource = (Vmomi.ComputeResource)fieldValue;
      }
      
      static object Get47__VmFolderName(object src) {
         return (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(src))).VmFolderName;
      }
      
      /// <summary>
      /// vmFolderName is a plain string, stored whether or not VmFolder is also set.
      /// </summary>
      static void Set47__VmFolderName(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(dst))).VmFolderName = (string)fieldValue;
      }
      
      static object Get47__HostName(object src) {
         return (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(src))).HostName;
      }
      
      static void Set47__HostName(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(dst))).HostName = (string)fieldValue;
      }
      
      static object Get47__ResourcePoolName(object src) {
         return (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(src))).ResourcePoolName;
      }
      
      static void Set47__ResourcePoolName(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(dst))).ResourcePoolName = (string)fieldValue;
      }
      
      static object Get47__ComputeResourceName(object src) {
         return (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(src))).ComputeResourceName;
      }
      
      static void Set47__ComputeResourceName(object dst, object fieldValue) {
         (((Dorsalix.Converter.TargetVmSpec.ManagedVmLocation)(dst))).ComputeResourceName = (string)fieldValue;
      }
      
      static object Create47() {
         return new Dorsalix.Converter.TargetVmSpec.ManagedVmLocation();
      }
      
      static object CreateArrayOf47(int capacity) {
         return new TargetVmSpec.ManagedVmLocationArray(capacity);
      }
      
      /// <summary>
      /// One field, credentials, declared as the nested VimCredentials (Define49). The cookie-based
      /// SessionVimCredentials is registered separately in Define50.
      /// </summary>
      static void Define48(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.VimConnectionSpec);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(1);
         fi = new ReflectorFieldInfo("credentials", new ReflectorFieldGetter(Get48__Credentials), new ReflectorFieldSetter(Set48__Credentials));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.VimConnectionSpec), new ReflectorConstructor(Create48));
         r.AddArrayConstructor(typeof(VimConnectionSpecArray), new ReflectorArrayConstructor(CreateArrayOf48));
      }
      
      static object Get48__Credentials(object src) {
         return (((Dorsalix.Converter.VimConnectionSpec)(src))).Credentials;
      }
      
      /// <summary>
      /// The cast targets VimCredentials, so a SessionVimCredentials value is accepted only if its
      /// type derives from VimCredentials. The setter does not look at which kind of credentials it
      /// received.
      /// </summary>
      static void Set48__Credentials(object dst, object fieldValue) {
         (((Dorsalix.Converter.VimConnectionSpec)(dst))).Credentials = (Dorsalix.Converter.VimConnectionSpec.VimCredentials)fieldValue;
      }
      
      static object Create48() {
         return new Dorsalix.Converter.VimConnectionSpec();
      }
      
      static object CreateArrayOf48(int capacity) {
         return new VimConnectionSpecArray(capacity);
      }
      
      /// <summary>
      /// VimCredentials gets factories only, with no fields in this map.
      /// </summary>
      static void Define49(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.VimConnectionSpec.VimCredentials), new ReflectorConstructor(Create49));
         r.AddArrayConstructor(typeof(VimConnectionSpec.VimCredentialsArray), new ReflectorArrayConstructor(CreateArrayOf49));
      }
      
      static object Create49() {
         return new Dorsalix.Converter.VimConnectionSpec.VimCredentials();
      }
      
      static object CreateArrayOf49(int capacity) {
         return new VimConnectionSpec.VimCredentialsArray(capacity);
      }
      
      /// <summary>
      /// One string field, cookie, in a list of capacity 1. These accessors pass the string through
      /// without any change.
      /// </summary>
      static void Define50(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(1);
         fi = new ReflectorFieldInfo("cookie", new ReflectorFieldGetter(Get50__Cookie), new ReflectorFieldSetter(Set50__Cookie));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials), new ReflectorConstructor(Create50));
         r.AddArrayConstructor(typeof(VimConnectionSpec.SessionVimCredentialsArray), new ReflectorArrayConstructor(CreateArrayOf50));
      }
      
      static object Get50__Cookie(object src) {
         return (((Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials)(src))).Cookie;
      }
      
      static void Set50__Cookie(object dst, object fieldValue) {
         (((Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials)(dst))).Cookie = (string)fieldValue;
      }
      
      static object Create50() {
         return new Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials();
      }
      
      static object CreateArrayOf50(int capacity) {
         return new VimConnectionSpec.SessionVimCredentialsArray(capacity);
      }
      
      /// <summary>
      /// XhmServerFault gets factories only. It is the only type here from Dorsalix.Fault, and the
      /// faults after it come from Dorsalix.Converter.Fault.
      /// </summary>
      static void Define51(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Fault.XhmServerFault), new ReflectorConstructor(Create51));
         r.AddArrayConstructor(typeof(XhmServerFaultArray), new ReflectorArrayConstructor(CreateArrayOf51));
      }
      
      static object Create51() {
         return new Dorsalix.Fault.XhmServerFault();
      }
      
      static object CreateArrayOf51(int capacity) {
         return new XhmServerFaultArray(capacity);
      }
      
      /// <summary>
      /// ConverterError gets factories only, with no fields in this map.
      /// </summary>
      static void Define52(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.Fault.ConverterError), new ReflectorConstructor(Create52));
         r.AddArrayConstructor(typeof(ConverterErrorArray), new ReflectorArrayConstructor(CreateArrayOf52));
      }
      
      static object Create52() {
         return new Dorsalix.Converter.Fault.ConverterError();
      }
      
      static object CreateArrayOf52(int capacity) {
         return new ConverterErrorArray(capacity);
      }
      
      /// <summary>
      /// Two fields: causeMessage as a string and cause as VirtualInfrastructure.MethodFault. One
      /// fault object can therefore carry another inside it.
      /// </summary>
      static void Define53(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.Fault.ConverterServerError);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(2);
         fi = new ReflectorFieldInfo("causeMessage", new ReflectorFieldGetter(Get53__CauseMessage), new ReflectorFieldSetter(Set53__CauseMessage));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("cause", new ReflectorFieldGetter(Get53__Cause), new ReflectorFieldSetter(Set53__Cause));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.Fault.ConverterServerError), new ReflectorConstructor(Create53));
         r.AddArrayConstructor(typeof(ConverterServerErrorArray), new ReflectorArrayConstructor(CreateArrayOf53));
      }
      
      static object Get53__CauseMessage(object src) {
         return (((Dorsalix.Converter.Fault.ConverterServerError)(src))).CauseMessage;
      }
      
      static void Set53__CauseMessage(object dst, object fieldValue) {
         (((Dorsalix.Converter.Fault.ConverterServerError)(dst))).CauseMessage = (string)fieldValue;
      }
      
      static object Get53__Cause(object src) {
         return (((Dorsalix.Converter.Fault.ConverterServerError)(src))).Cause;
      }
      
      /// <summary>
      /// Stores the nested fault as given, including null. This setter does not walk or flatten a
      /// chain of causes, so a cause that itself holds a cause keeps both levels.
      /// </summary>
      static void Set53__Cause(object dst, object fieldValue) {
         (((Dorsalix.Converter.Fault.ConverterServerError)(dst))).Cause = (VirtualInfrastructure.MethodFault)fieldValue;
      }
      
      static object Create53() {
         return new Dorsalix.Converter.Fault.ConverterServerError();
      }
      
      static object CreateArrayOf53(int capacity) {
         return new ConverterServerErrorArray(capacity);
      }
      
      /// <summary>
      /// Two version strings, currentVersion and supportedVersion, in a list of capacity 2. These
      /// accessors do no version parsing or comparison.
      /// </summary>
      static void Define54(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.Fault.UnsupportedConverterVersion);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(2);
         fi = new ReflectorFieldInfo("currentVersion", new ReflectorFieldGetter(Get54__CurrentVersion), new ReflectorFieldSetter(Set54__CurrentVersion));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("supportedVersion", new ReflectorFieldGetter(Get54__SupportedVersion), new ReflectorFieldSetter(Set54__SupportedVersion));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.Fault.UnsupportedConverterVersion), new ReflectorConstructor(Create54));
         r.AddArrayConstructor(typeof(UnsupportedConverterVersionArray), new ReflectorArrayConstructor(CreateArrayOf54));
      }
      
      static object Get54__CurrentVersion(object src) {
         return (((Dorsalix.Converter.Fault.UnsupportedConverterVersion)(src))).CurrentVersion;
      }
      
      static void Set54__CurrentVersion(object dst, object fieldValue) {
         (((Dorsalix.Converter.Fault.UnsupportedConverterVersion)(dst))).CurrentVersion = (string)fieldValue;
      }
      
      static object Get54__SupportedVersion(object src) {
         return (((Dorsalix.Converter.Fault.UnsupportedConverterVersion)(src))).SupportedVersion;
      }
      
      static void Set54__SupportedVersion(object dst, object fieldValue) {
         (((Dorsalix.Converter.Fault.UnsupportedConverterVersion)(dst))).SupportedVersion = (string)fieldValue;
      }
      
      static object Create54() {
         return new Dorsalix.Converter.Fault.UnsupportedConverterVersion();
      }
      
      static object CreateArrayOf54(int capacity) {
         return new UnsupportedConverterVersionArray(capacity);
      }
      
      /// <summary>
      /// AgentNotFound has no fields in this map, and neither do AgentRebootPending and
      /// ConversionInProgress, which follow it.
      /// </summary>
      static void Define55(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.Fault.AgentNotFound), new ReflectorConstructor(Create55));
         r.AddArrayConstructor(typeof(AgentNotFoundArray), new ReflectorArrayConstructor(CreateArrayOf55));
      }
      
      static object Create55() {
         return new Dorsalix.Converter.Fault.AgentNotFound();
      }
      
      static object CreateArrayOf55(int capacity) {
         return new AgentNotFoundArray(capacity);
      }
      
      /// <summary>
      /// AgentRebootPending gets only its factory and array factory.
      /// </summary>
      static void Define56(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.Fault.AgentRebootPending), new ReflectorConstructor(Create56));
         r.AddArrayConstructor(typeof(AgentRebootPendingArray), new ReflectorArrayConstructor(CreateArrayOf56));
      }
      
      static object Create56() {
         return new Dorsalix.Converter.Fault.AgentRebootPending();
      }
      
      static object CreateArrayOf56(int capacity) {
         return new AgentRebootPendingArray(capacity);
      }
      
      /// <summary>
      /// ConversionInProgress gets only its factory and array factory.
      /// </summary>
      static void Define57(IReflector r) {
         r.AddConstructor(typeof(Dorsalix.Converter.Fault.ConversionInProgress), new ReflectorConstructor(Create57));
         r.AddArrayConstructor(typeof(ConversionInProgressArray), new ReflectorArrayConstructor(CreateArrayOf57));
      }
      
      static object Create57() {
         return new Dorsalix.Converter.Fault.ConversionInProgress();
      }
      
      static object CreateArrayOf57(int capacity) {
         return new ConversionInProgressArray(capacity);
      }
      
      /// <summary>
      /// Four fields: hostname and sslThumbprint as strings, selfSigned as a bool?, and
      /// sslCertificate as Dorsalix.SSLCertificateDataArray. Define6 registers the array factory
      /// for that last type and the data field of its elements.
      /// </summary>
      static void Define58(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.Fault.ConversionSourceSSLVerification);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(4);
         fi = new ReflectorFieldInfo("hostname", new ReflectorFieldGetter(Get58__Hostname), new ReflectorFieldSetter(Set58__Hostname));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("sslThumbprint", new ReflectorFieldGetter(Get58__SslThumbprint), new ReflectorFieldSetter(Set58__SslThumbprint));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("selfSigned", new ReflectorFieldGetter(Get58__SelfSigned), new ReflectorFieldSetter(Set58__SelfSigned));
         fis.Add(fi);
         fi = new ReflectorFieldInfo("sslCertificate", new ReflectorFieldGetter(Get58__SslCertificate), new ReflectorFieldSetter(Set58__SslCertificate));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.Fault.ConversionSourceSSLVerification), new ReflectorConstructor(Create58));
         r.AddArrayConstructor(typeof(ConversionSourceSSLVerificationArray), new ReflectorArrayConstructor(CreateArrayOf58));
      }
      
      static object Get58__Hostname(object src) {
         return (((Dorsalix.Converter.Fault.ConversionSourceSSLVerification)(src))).Hostname;
      }
      
      static void Set58__Hostname(object dst, object fieldValue) {
         (((Dorsalix.Converter.Fault.ConversionSourceSSLVerification)(dst))).Hostname = (string)fieldValue;
      }
      
      static object Get58__SslThumbprint(object src) {
         return (((Dorsalix.Converter.Fault.ConversionSourceSSLVerification)(src))).SslThumbprint;
      }
      
      static void Set58__SslThumbprint(object dst, object fieldValue) {
         (((Dorsalix.Converter.Fault.ConversionSourceSSLVerification)(dst))).SslThumbprint = (string)fieldValue;
      }
      
      static object Get58__SelfSigned(object src) {
         return (((Dorsalix.Converter.Fault.ConversionSourceSSLVerification)(src))).SelfSigned;
      }
      
      /// <summary>
      /// selfSigned follows the usual bool? rule: null, true or false are accepted, and text is not
      /// parsed.
      /// </summary>
      static void Set58__SelfSigned(object dst, object fieldValue) {
         (((Dorsalix.Converter.Fault.ConversionSourceSSLVerification)(dst))).SelfSigned = (bool?)fieldValue;
      }
      
      static object Get58__SslCertificate(object src) {
         return (((Dorsalix.Converter.Fault.ConversionSourceSSLVerification)(src))).SslCertificate;
      }
      
      /// <summary>
      /// Needs the SSLCertificateDataArray wrapper. A single SSLCertificateData or a plain
      /// SSLCertificateData[] throws InvalidCastException.
      /// </summary>
      static void Set58__SslCertificate(object dst, object fieldValue) {
         (((Dorsalix.Converter.Fault.ConversionSourceSSLVerification)(dst))).SslCertificate = (Dorsalix.SSLCertificateDataArray)fieldValue;
      }
      
      static object Create58() {
         return new Dorsalix.Converter.Fault.ConversionSourceSSLVerification();
      }
      
      static object CreateArrayOf58(int capacity) {
         return new ConversionSourceSSLVerificationArray(capacity);
      }
      
      /// <summary>
      /// The last registration, with one string field, connectionErrorMessage. A new type goes in a
      /// helper with the next number, together with a matching call at the end of Define.
      /// </summary>
      static void Define59(IReflector r) {
         ReflectorFieldInfo fi = null;
         System.Collections.Generic.List<ReflectorFieldInfo> fis = null;
         Type t = typeof(Dorsalix.Converter.Fault.ConverterConnectionError);
         fis = new System.Collections.Generic.List<ReflectorFieldInfo>(1);
         fi = new ReflectorFieldInfo("connectionErrorMessage", new ReflectorFieldGetter(Get59__ConnectionErrorMessage), new ReflectorFieldSetter(Set59__ConnectionErrorMessage));
         fis.Add(fi);
         r.AddFields(t, fis);
         r.AddConstructor(typeof(Dorsalix.Converter.Fault.ConverterConnectionError), new ReflectorConstructor(Create59));
         r.AddArrayConstructor(typeof(ConverterConnectionErrorArray), new ReflectorArrayConstructor(CreateArrayOf59));
      }
      
      static object Get59__ConnectionErrorMessage(object src) {
         return (((Dorsalix.Converter.Fault.ConverterConnectionError)(src))).ConnectionErrorMessage;
      }
      
      static void Set59__ConnectionErrorMessage(object dst, object fieldValue) {
         (((Dorsalix.Converter.Fault.ConverterConnectionError)(dst))).ConnectionErrorMessage = (string)fieldValue;
      }
      
      static object Create59() {
         return new Dorsalix.Converter.Fault.ConverterConnectionError();
      }
      
      /// <summary>
      /// Like every array factory here, returns a new wrapper on each call and passes the capacity
      /// through unchanged.
      /// </summary>
      static object CreateArrayOf59(int capacity) {
         return new ConverterConnectionErrorArray(capacity);
      }
   }
}
