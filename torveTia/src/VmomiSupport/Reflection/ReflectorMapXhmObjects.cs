/*
 * Hands a reflector the delegates it needs to build a fixed set of Dorsalix data types and to read
 * and write their named fields as plain objects. Define is the single entry point: it runs
 * twenty-four private steps in turn, and each step works on one type. A step may pass the
 * reflector a list of named getter and setter pairs, a parameterless factory for the type, and a
 * factory for the matching array type that takes a capacity. The class keeps no state of its own,
 * so the reflector passed to Define is the only thing the steps share.
 */
namespace VmomiSupport.Reflection {
    using System.Collections.Generic;

    /// <summary>
    /// Apart from Define and the private constructor, every method is a private static helper.
    /// Within this class the helpers are reached only through the delegates that Define hands to
    /// the reflector.
    /// </summary>
    public class ReflectorMapXhmObjects
        : VirtualInfrastructure.IReflectorDefinition
    {
        /// <summary>
        /// This is the one shared instance, and it is typed as the definition interface, so callers
        /// can only call Define on it. The class has no fields, so calling Define on it again
        /// simply hands the same delegates to the reflector a second time.
        /// </summary>
        public static readonly VirtualInfrastructure.IReflectorDefinition Instance =
            new ReflectorMapXhmObjects();

        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain a definition from this
        /// class.
        /// </summary>
        private ReflectorMapXhmObjects()
        {
        }

        /// <summary>
        /// Runs every per-type step against r in a fixed sequence. No step reads anything another
        /// step produced, so the order passes no data between them; it only sets the order in which
        /// r receives the registrations. r must not be null, because Define1 dereferences it at
        /// once.
        /// </summary>
        public void Define(VirtualInfrastructure.IReflector r)
        {
            // Define2 and Define21 register HostSystemArray and VirtualMachineArray, which are the
            // types held in ServiceInstanceContent's hosts and vms fields. If a call is dropped
            // from this list, that step's types get no factories or fields, and nothing here
            // reports it.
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
        }

        /// <summary>
        /// Registers HostPersistData with two named fields, a factory for a single instance and a
        /// factory for HostPersistDataArray. Each field name string is the property name with a
        /// lowercase first letter. Changing the string changes the name that r is given, while
        /// renaming the property only touches the delegate bodies.
        /// </summary>
        private static void Define1(VirtualInfrastructure.IReflector r)
        {
            // One local is reused for every entry. Each ReflectorFieldInfo is built fresh and
            // added to the list before the variable is overwritten, so the entries stay distinct.
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            // objType is used only for AddFields. The constructor registrations below repeat the
            // typeof, so both must change together if the type changes.
            var objType = typeof(Dorsalix.HostPersistData);

            // The capacity of 2 matches the two Add calls below. It is only a sizing hint for
            // List, so a third Add would still work and the list would grow.
            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(2);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "connectState", Get1__ConnectState, Set1__ConnectState);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "connectSpec", Get1__ConnectSpec, Set1__ConnectSpec);
            fields.Add(field);
            // All field entries reach r in one call, passed together with HostPersistData's type.
            // The order of the Add calls sets their order in that list.
            r.AddFields(objType, fields);

            // Create1 is wrapped so that r can get a blank HostPersistData with no arguments,
            // ready for the setters.
            r.AddConstructor(
                typeof(Dorsalix.HostPersistData), new VirtualInfrastructure.ReflectorConstructor(Create1));
            // The array factory is registered against the wrapper type HostPersistDataArray, not
            // against HostPersistData.
            r.AddArrayConstructor(
                typeof(Dorsalix.HostPersistDataArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf1));
        }

        /// <summary>
        /// Casts src and returns ConnectState as object. A src of another type throws
        /// InvalidCastException, and a null src passes the cast but throws NullReferenceException
        /// on the property read.
        /// </summary>
        private static object Get1__ConnectState(object src)
        {
            return ((Dorsalix.HostPersistData)src).ConnectState;
        }

        /// <summary>
        /// The cast to Vmomi.HostSystem.ConnectionState runs before the property is assigned. A
        /// value of any other type therefore throws InvalidCastException and leaves ConnectState as
        /// it was.
        /// </summary>
        private static void Set1__ConnectState(object dst, object fieldValue)
        {
            ((Dorsalix.HostPersistData)dst).ConnectState =
                (Vmomi.HostSystem.ConnectionState)fieldValue;
        }

        private static object Get1__ConnectSpec(object src)
        {
            // Returns the property value typed as object, without copying it or checking it.
            return ((Dorsalix.HostPersistData)src).ConnectSpec;
        }

        /// <summary>
        /// Same pattern as Set1__ConnectState. A value that is not a Vmomi.Host.ConnectSpec throws
        /// before the setter runs, so a failed set leaves the earlier spec in place.
        /// </summary>
        private static void Set1__ConnectSpec(object dst, object fieldValue)
        {
            ((Dorsalix.HostPersistData)dst).ConnectSpec =
                (Vmomi.Host.ConnectSpec)fieldValue;
        }

        /// <summary>
        /// Uses the public parameterless constructor. HostPersistData must keep one for this
        /// factory to compile.
        /// </summary>
        private static object Create1()
        {
            return new Dorsalix.HostPersistData();
        }

        /// <summary>
        /// Passes capacity through unchanged, with no range check, so any limits on it are set by
        /// HostPersistDataArray's constructor.
        /// </summary>
        private static object CreateArrayOf1(int capacity)
        {
            return new Dorsalix.HostPersistDataArray(capacity);
        }

        /// <summary>
        /// HostSystem gets factories but no field list, so r is given no named fields for it. The
        /// HostSystemArray registered here is also the declared type of
        /// ServiceInstanceContent.Hosts.
        /// </summary>
        private static void Define2(VirtualInfrastructure.IReflector r)
        {
            r.AddConstructor(
                typeof(Dorsalix.HostSystem), new VirtualInfrastructure.ReflectorConstructor(Create2));
            r.AddArrayConstructor(
                typeof(Dorsalix.HostSystemArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf2));
        }

        private static object Create2()
        {
            // A blank HostSystem. Its contents can only be filled through other registrations,
            // because this class registers no setters for it.
            return new Dorsalix.HostSystem();
        }

        private static object CreateArrayOf2(int capacity)
        {
            // Produces the wrapper type that Set6__Hosts requires.
            return new Dorsalix.HostSystemArray(capacity);
        }

        /// <summary>
        /// Only an array factory is registered here. TermServiceState gets no constructor and no
        /// fields, so this class lets r build arrays of that type but not a single element of it.
        /// </summary>
        private static void Define3(VirtualInfrastructure.IReflector r)
        {
            r.AddArrayConstructor(
                typeof(Dorsalix.HostSystem.TermServiceStateArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf3));
        }

        private static object CreateArrayOf3(int capacity)
        {
            // The array type is nested inside HostSystem, whose own factories come from Define2.
            return new Dorsalix.HostSystem.TermServiceStateArray(capacity);
        }

        /// <summary>
        /// Registers RawDiskBackingInfo with three string fields. It carries none of the size or
        /// state flags that the VHD infos in Define15 to Define17 have.
        /// </summary>
        private static void Define4(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.RawDiskBackingInfo);

            // Sized 3 for uuid, hostResource and deviceId below.
            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(3);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "uuid", Get4__Uuid, Set4__Uuid);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "hostResource", Get4__HostResource, Set4__HostResource);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "deviceId", Get4__DeviceId, Set4__DeviceId);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.RawDiskBackingInfo), new VirtualInfrastructure.ReflectorConstructor(Create4));
            r.AddArrayConstructor(
                typeof(Dorsalix.RawDiskBackingInfoArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf4));
        }

        private static object Get4__Uuid(object src)
        {
            // Returns the string reference as it is; a null Uuid comes back as null.
            return ((Dorsalix.RawDiskBackingInfo)src).Uuid;
        }

        /// <summary>
        /// The string cast accepts null and stores it. A value of another type, such as a boxed
        /// Guid, throws InvalidCastException and is not converted to text.
        /// </summary>
        private static void Set4__Uuid(object dst, object fieldValue)
        {
            ((Dorsalix.RawDiskBackingInfo)dst).Uuid = (string)fieldValue;
        }

        private static object Get4__HostResource(object src)
        {
            // Same as the uuid getter, for HostResource.
            return ((Dorsalix.RawDiskBackingInfo)src).HostResource;
        }

        private static void Set4__HostResource(object dst, object fieldValue)
        {
            ((Dorsalix.RawDiskBackingInfo)dst).HostResource = (string)fieldValue;
        }

        private static object Get4__DeviceId(object src)
        {
            return ((Dorsalix.RawDiskBackingInfo)src).DeviceId;
        }

        /// <summary>
        /// DeviceId follows the same string-only rule as the other two fields of this type.
        /// </summary>
        private static void Set4__DeviceId(object dst, object fieldValue)
        {
            ((Dorsalix.RawDiskBackingInfo)dst).DeviceId = (string)fieldValue;
        }

        private static object Create4()
        {
            // A blank RawDiskBackingInfo, which r can fill with the three setters above.
            return new Dorsalix.RawDiskBackingInfo();
        }

        private static object CreateArrayOf4(int capacity)
        {
            return new Dorsalix.RawDiskBackingInfoArray(capacity);
        }

        /// <summary>
        /// ServiceInstance gets factories only. The fields that go with it are registered on
        /// ServiceInstanceContent in Define6.
        /// </summary>
        private static void Define5(VirtualInfrastructure.IReflector r)
        {
            r.AddConstructor(
                typeof(Dorsalix.ServiceInstance), new VirtualInfrastructure.ReflectorConstructor(Create5));
            r.AddArrayConstructor(
                typeof(Dorsalix.ServiceInstanceArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf5));
        }

        private static object Create5()
        {
            return new Dorsalix.ServiceInstance();
        }

        private static object CreateArrayOf5(int capacity)
        {
            return new Dorsalix.ServiceInstanceArray(capacity);
        }

        /// <summary>
        /// Registers ServiceInstanceContent. Its four fields hold objects rather than scalars: the
        /// hosts and vms arrays, whose types Define2 and Define21 register, a property collector,
        /// and an about record from the Vmomi types.
        /// </summary>
        private static void Define6(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.ServiceInstanceContent);

            // Sized 4 for the four Adds below.
            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(4);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "hosts", Get6__Hosts, Set6__Hosts);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "vms", Get6__Vms, Set6__Vms);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "propertyCollector", Get6__PropertyCollector, Set6__PropertyCollector);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "about", Get6__About, Set6__About);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.ServiceInstanceContent), new VirtualInfrastructure.ReflectorConstructor(Create6));
            r.AddArrayConstructor(
                typeof(Dorsalix.ServiceInstanceContentArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf6));
        }

        private static object Get6__Hosts(object src)
        {
            return ((Dorsalix.ServiceInstanceContent)src).Hosts;
        }

        /// <summary>
        /// Requires the HostSystemArray wrapper itself. A plain HostSystem[] is a different type,
        /// so the cast throws InvalidCastException; a cast from object never applies user-defined
        /// conversions.
        /// </summary>
        private static void Set6__Hosts(object dst, object fieldValue)
        {
            ((Dorsalix.ServiceInstanceContent)dst).Hosts =
                (Dorsalix.HostSystemArray)fieldValue;
        }

        private static object Get6__Vms(object src)
        {
            return ((Dorsalix.ServiceInstanceContent)src).Vms;
        }

        /// <summary>
        /// Same rule as Set6__Hosts: fieldValue must be a VirtualMachineArray, the type that
        /// CreateArrayOf21 produces.
        /// </summary>
        private static void Set6__Vms(object dst, object fieldValue)
        {
            ((Dorsalix.ServiceInstanceContent)dst).Vms =
                (Dorsalix.VirtualMachineArray)fieldValue;
        }

        private static object Get6__PropertyCollector(object src)
        {
            return ((Dorsalix.ServiceInstanceContent)src).PropertyCollector;
        }

        /// <summary>
        /// The value is cast to Vmomi.Core.PropertyCollector. This class registers no factory for
        /// that type, so it has to be built elsewhere before it is set here.
        /// </summary>
        private static void Set6__PropertyCollector(object dst, object fieldValue)
        {
            ((Dorsalix.ServiceInstanceContent)dst).PropertyCollector =
                (Vmomi.Core.PropertyCollector)fieldValue;
        }

        private static object Get6__About(object src)
        {
            return ((Dorsalix.ServiceInstanceContent)src).About;
        }

        /// <summary>
        /// Expects a Vmomi.AboutInfo. As with the property collector, this class gives r no factory
        /// for that type.
        /// </summary>
        private static void Set6__About(object dst, object fieldValue)
        {
            ((Dorsalix.ServiceInstanceContent)dst).About =
                (Vmomi.AboutInfo)fieldValue;
        }

        private static object Create6()
        {
            return new Dorsalix.ServiceInstanceContent();
        }

        private static object CreateArrayOf6(int capacity)
        {
            return new Dorsalix.ServiceInstanceContentArray(capacity);
        }

        /// <summary>
        /// VfdFloppyBackingInfo has no fields of its own here. Its two nested backing types get
        /// their own steps in Define8 and Define9.
        /// </summary>
        private static void Define7(VirtualInfrastructure.IReflector r)
        {
            r.AddConstructor(
                typeof(Dorsalix.VfdFloppyBackingInfo), new VirtualInfrastructure.ReflectorConstructor(Create7));
            r.AddArrayConstructor(
                typeof(Dorsalix.VfdFloppyBackingInfoArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf7));
        }

        private static object Create7()
        {
            return new Dorsalix.VfdFloppyBackingInfo();
        }

        private static object CreateArrayOf7(int capacity)
        {
            return new Dorsalix.VfdFloppyBackingInfoArray(capacity);
        }

        /// <summary>
        /// Registers the nested image backing type with two string ids. The name instanceId also
        /// appears in Define9, Define19 and Define23, and each time it is passed with a different
        /// type.
        /// </summary>
        private static void Define8(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo);

            // Sized 2 for parentInstanceId and instanceId.
            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(2);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "parentInstanceId", Get8__ParentInstanceId, Set8__ParentInstanceId);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "instanceId", Get8__InstanceId, Set8__InstanceId);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo),
                new VirtualInfrastructure.ReflectorConstructor(Create8));
            r.AddArrayConstructor(
                typeof(Dorsalix.VfdFloppyBackingInfo.ImageBackingInfoArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf8));
        }

        private static object Get8__ParentInstanceId(object src)
        {
            return ((Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)src).ParentInstanceId;
        }

        /// <summary>
        /// Only a string or null passes the cast. Any other value throws before ParentInstanceId
        /// changes.
        /// </summary>
        private static void Set8__ParentInstanceId(object dst, object fieldValue)
        {
            ((Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)dst).ParentInstanceId = (string)fieldValue;
        }

        private static object Get8__InstanceId(object src)
        {
            return ((Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)src).InstanceId;
        }

        /// <summary>
        /// Same string-only rule as Set8__ParentInstanceId.
        /// </summary>
        private static void Set8__InstanceId(object dst, object fieldValue)
        {
            ((Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo)dst).InstanceId = (string)fieldValue;
        }

        private static object Create8()
        {
            return new Dorsalix.VfdFloppyBackingInfo.ImageBackingInfo();
        }

        private static object CreateArrayOf8(int capacity)
        {
            return new Dorsalix.VfdFloppyBackingInfo.ImageBackingInfoArray(capacity);
        }

        /// <summary>
        /// The device backing carries only instanceId, one field fewer than the image backing in
        /// Define8, so the list is sized 1.
        /// </summary>
        private static void Define9(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo);

            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(1);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "instanceId", Get9__InstanceId, Set9__InstanceId);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo),
                new VirtualInfrastructure.ReflectorConstructor(Create9));
            r.AddArrayConstructor(
                typeof(Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfoArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf9));
        }

        private static object Get9__InstanceId(object src)
        {
            return ((Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo)src).InstanceId;
        }

        /// <summary>
        /// Writes the device backing's own InstanceId. It is cast to this nested type, so passing
        /// an ImageBackingInfo as dst throws InvalidCastException even though that type has a
        /// property with the same name.
        /// </summary>
        private static void Set9__InstanceId(object dst, object fieldValue)
        {
            ((Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo)dst).InstanceId = (string)fieldValue;
        }

        private static object Create9()
        {
            return new Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfo();
        }

        private static object CreateArrayOf9(int capacity)
        {
            return new Dorsalix.VfdFloppyBackingInfo.DeviceBackingInfoArray(capacity);
        }

        /// <summary>
        /// VhdBackingOption gets factories only. Define11 to Define14 do the same for the four
        /// option types nested inside it, and none of the five has a field list.
        /// </summary>
        private static void Define10(VirtualInfrastructure.IReflector r)
        {
            r.AddConstructor(
                typeof(Dorsalix.VhdBackingOption), new VirtualInfrastructure.ReflectorConstructor(Create10));
            r.AddArrayConstructor(
                typeof(Dorsalix.VhdBackingOptionArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf10));
        }

        private static object Create10()
        {
            return new Dorsalix.VhdBackingOption();
        }

        private static object CreateArrayOf10(int capacity)
        {
            return new Dorsalix.VhdBackingOptionArray(capacity);
        }

        private static void Define11(VirtualInfrastructure.IReflector r)
        {
            // The fixed option type is nested in VhdBackingOption, so typeof names the outer type
            // as well.
            r.AddConstructor(
                typeof(Dorsalix.VhdBackingOption.VhdFixedBackingOption),
                new VirtualInfrastructure.ReflectorConstructor(Create11));
            r.AddArrayConstructor(
                typeof(Dorsalix.VhdBackingOption.VhdFixedBackingOptionArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf11));
        }

        private static object Create11()
        {
            return new Dorsalix.VhdBackingOption.VhdFixedBackingOption();
        }

        private static object CreateArrayOf11(int capacity)
        {
            return new Dorsalix.VhdBackingOption.VhdFixedBackingOptionArray(capacity);
        }

        private static void Define12(VirtualInfrastructure.IReflector r)
        {
            // Same factory-only registration, for the differencing option.
            r.AddConstructor(
                typeof(Dorsalix.VhdBackingOption.VhdDifferencingBackingOption),
                new VirtualInfrastructure.ReflectorConstructor(Create12));
            r.AddArrayConstructor(
                typeof(Dorsalix.VhdBackingOption.VhdDifferencingBackingOptionArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf12));
        }

        private static object Create12()
        {
            return new Dorsalix.VhdBackingOption.VhdDifferencingBackingOption();
        }

        private static object CreateArrayOf12(int capacity)
        {
            return new Dorsalix.VhdBackingOption.VhdDifferencingBackingOptionArray(capacity);
        }

        private static void Define13(VirtualInfrastructure.IReflector r)
        {
            // Same factory-only registration, for the dynamic option.
            r.AddConstructor(
                typeof(Dorsalix.VhdBackingOption.VhdDynamicBackingOption),
                new VirtualInfrastructure.ReflectorConstructor(Create13));
            r.AddArrayConstructor(
                typeof(Dorsalix.VhdBackingOption.VhdDynamicBackingOptionArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf13));
        }

        private static object Create13()
        {
            return new Dorsalix.VhdBackingOption.VhdDynamicBackingOption();
        }

        private static object CreateArrayOf13(int capacity)
        {
            return new Dorsalix.VhdBackingOption.VhdDynamicBackingOptionArray(capacity);
        }

        /// <summary>
        /// This RawDiskBackingOption is nested in VhdBackingOption, while the RawDiskBackingInfo of
        /// Define4 is a top-level Dorsalix type. They are separate types with separate
        /// registrations.
        /// </summary>
        private static void Define14(VirtualInfrastructure.IReflector r)
        {
            r.AddConstructor(
                typeof(Dorsalix.VhdBackingOption.RawDiskBackingOption),
                new VirtualInfrastructure.ReflectorConstructor(Create14));
            r.AddArrayConstructor(
                typeof(Dorsalix.VhdBackingOption.RawDiskBackingOptionArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf14));
        }

        private static object Create14()
        {
            return new Dorsalix.VhdBackingOption.RawDiskBackingOption();
        }

        private static object CreateArrayOf14(int capacity)
        {
            return new Dorsalix.VhdBackingOption.RawDiskBackingOptionArray(capacity);
        }

        /// <summary>
        /// Registers the differencing VHD info with seven fields, the most of any type here. Of the
        /// three VHD infos it is the only one with a parent field, and it shares spaceUsedInByte
        /// with the dynamic info in Define16.
        /// </summary>
        private static void Define15(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.VhdDifferencingBackingInfo);

            // Sized 7 for the seven Adds below. Their order sets the order of the entries passed
            // to r.
            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(7);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "spaceUsedInByte", Get15__SpaceUsedInByte, Set15__SpaceUsedInByte);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "uuid", Get15__Uuid, Set15__Uuid);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "connection", Get15__Connection, Set15__Connection);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "parent", Get15__Parent, Set15__Parent);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "inSavedState", Get15__InSavedState, Set15__InSavedState);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "inUse", Get15__InUse, Set15__InUse);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "maxInternalSize", Get15__MaxInternalSize, Set15__MaxInternalSize);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.VhdDifferencingBackingInfo), new VirtualInfrastructure.ReflectorConstructor(Create15));
            r.AddArrayConstructor(
                typeof(Dorsalix.VhdDifferencingBackingInfoArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf15));
        }

        /// <summary>
        /// Returns a long? boxed as object. When it has a value the result is a boxed long, so 4096
        /// comes back as a boxed long 4096. When it is empty the result is a null reference, not a
        /// boxed empty nullable.
        /// </summary>
        private static object Get15__SpaceUsedInByte(object src)
        {
            return ((Dorsalix.VhdDifferencingBackingInfo)src).SpaceUsedInByte;
        }

        /// <summary>
        /// Unboxes to long?, which accepts only null or a boxed long. A boxed int such as 4096
        /// throws InvalidCastException, because unboxing never widens, so callers must box a long.
        /// </summary>
        private static void Set15__SpaceUsedInByte(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDifferencingBackingInfo)dst).SpaceUsedInByte = (long?)fieldValue;
        }

        private static object Get15__Uuid(object src)
        {
            return ((Dorsalix.VhdDifferencingBackingInfo)src).Uuid;
        }

        private static void Set15__Uuid(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDifferencingBackingInfo)dst).Uuid = (string)fieldValue;
        }

        private static object Get15__Connection(object src)
        {
            return ((Dorsalix.VhdDifferencingBackingInfo)src).Connection;
        }

        /// <summary>
        /// Connection is a plain string. Null is stored as is, and a non-string value throws.
        /// </summary>
        private static void Set15__Connection(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDifferencingBackingInfo)dst).Connection = (string)fieldValue;
        }

        private static object Get15__Parent(object src)
        {
            return ((Dorsalix.VhdDifferencingBackingInfo)src).Parent;
        }

        /// <summary>
        /// Parent exists only on the differencing info. Define16 and Define17 give no accessor for
        /// it, so r gets no parent field for those two types.
        /// </summary>
        private static void Set15__Parent(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDifferencingBackingInfo)dst).Parent = (string)fieldValue;
        }

        private static object Get15__InSavedState(object src)
        {
            return ((Dorsalix.VhdDifferencingBackingInfo)src).InSavedState;
        }

        /// <summary>
        /// The same unboxing rule applies to bool?. Null leaves the flag with no value, a boxed
        /// bool sets it, and a string such as "true" throws instead of being parsed.
        /// </summary>
        private static void Set15__InSavedState(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDifferencingBackingInfo)dst).InSavedState = (bool?)fieldValue;
        }

        private static object Get15__InUse(object src)
        {
            return ((Dorsalix.VhdDifferencingBackingInfo)src).InUse;
        }

        /// <summary>
        /// Same rule as InSavedState: only null or a boxed bool.
        /// </summary>
        private static void Set15__InUse(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDifferencingBackingInfo)dst).InUse = (bool?)fieldValue;
        }

        private static object Get15__MaxInternalSize(object src)
        {
            return ((Dorsalix.VhdDifferencingBackingInfo)src).MaxInternalSize;
        }

        /// <summary>
        /// Like spaceUsedInByte, this needs a boxed long or null. A boxed double such as 1.0E9
        /// throws and is not truncated.
        /// </summary>
        private static void Set15__MaxInternalSize(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDifferencingBackingInfo)dst).MaxInternalSize = (long?)fieldValue;
        }

        private static object Create15()
        {
            return new Dorsalix.VhdDifferencingBackingInfo();
        }

        private static object CreateArrayOf15(int capacity)
        {
            return new Dorsalix.VhdDifferencingBackingInfoArray(capacity);
        }

        /// <summary>
        /// The dynamic VHD info takes the differencing list from Define15 without parent, leaving
        /// six fields in the same relative order.
        /// </summary>
        private static void Define16(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.VhdDynamicBackingInfo);

            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(6);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "spaceUsedInByte", Get16__SpaceUsedInByte, Set16__SpaceUsedInByte);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "uuid", Get16__Uuid, Set16__Uuid);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "connection", Get16__Connection, Set16__Connection);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "inSavedState", Get16__InSavedState, Set16__InSavedState);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "inUse", Get16__InUse, Set16__InUse);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "maxInternalSize", Get16__MaxInternalSize, Set16__MaxInternalSize);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.VhdDynamicBackingInfo), new VirtualInfrastructure.ReflectorConstructor(Create16));
            r.AddArrayConstructor(
                typeof(Dorsalix.VhdDynamicBackingInfoArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf16));
        }

        /// <summary>
        /// An empty value returns null, and a set value returns a boxed long that
        /// Set16__SpaceUsedInByte accepts back unchanged. A get followed by a set therefore leaves
        /// the value as it was.
        /// </summary>
        private static object Get16__SpaceUsedInByte(object src)
        {
            return ((Dorsalix.VhdDynamicBackingInfo)src).SpaceUsedInByte;
        }

        private static void Set16__SpaceUsedInByte(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDynamicBackingInfo)dst).SpaceUsedInByte = (long?)fieldValue;
        }

        private static object Get16__Uuid(object src)
        {
            return ((Dorsalix.VhdDynamicBackingInfo)src).Uuid;
        }

        private static void Set16__Uuid(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDynamicBackingInfo)dst).Uuid = (string)fieldValue;
        }

        private static object Get16__Connection(object src)
        {
            return ((Dorsalix.VhdDynamicBackingInfo)src).Connection;
        }

        private static void Set16__Connection(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDynamicBackingInfo)dst).Connection = (string)fieldValue;
        }

        private static object Get16__InSavedState(object src)
        {
            return ((Dorsalix.VhdDynamicBackingInfo)src).InSavedState;
        }

        private static void Set16__InSavedState(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDynamicBackingInfo)dst).InSavedState = (bool?)fieldValue;
        }

        private static object Get16__InUse(object src)
        {
            return ((Dorsalix.VhdDynamicBackingInfo)src).InUse;
        }

        private static void Set16__InUse(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDynamicBackingInfo)dst).InUse = (bool?)fieldValue;
        }

        private static object Get16__MaxInternalSize(object src)
        {
            return ((Dorsalix.VhdDynamicBackingInfo)src).MaxInternalSize;
        }

        /// <summary>
        /// Same boxed-long-or-null rule as in Define15, applied to the dynamic info.
        /// </summary>
        private static void Set16__MaxInternalSize(object dst, object fieldValue)
        {
            ((Dorsalix.VhdDynamicBackingInfo)dst).MaxInternalSize = (long?)fieldValue;
        }

        private static object Create16()
        {
            return new Dorsalix.VhdDynamicBackingInfo();
        }

        private static object CreateArrayOf16(int capacity)
        {
            return new Dorsalix.VhdDynamicBackingInfoArray(capacity);
        }

        /// <summary>
        /// The fixed VHD info drops spaceUsedInByte as well as parent. That leaves five fields, in
        /// the order used in Define16.
        /// </summary>
        private static void Define17(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.VhdFixedBackingInfo);

            // Sized 5 for the five Adds below.
            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(5);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "uuid", Get17__Uuid, Set17__Uuid);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "connection", Get17__Connection, Set17__Connection);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "inSavedState", Get17__InSavedState, Set17__InSavedState);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "inUse", Get17__InUse, Set17__InUse);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "maxInternalSize", Get17__MaxInternalSize, Set17__MaxInternalSize);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.VhdFixedBackingInfo), new VirtualInfrastructure.ReflectorConstructor(Create17));
            r.AddArrayConstructor(
                typeof(Dorsalix.VhdFixedBackingInfoArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf17));
        }

        private static object Get17__Uuid(object src)
        {
            return ((Dorsalix.VhdFixedBackingInfo)src).Uuid;
        }

        private static void Set17__Uuid(object dst, object fieldValue)
        {
            ((Dorsalix.VhdFixedBackingInfo)dst).Uuid = (string)fieldValue;
        }

        private static object Get17__Connection(object src)
        {
            return ((Dorsalix.VhdFixedBackingInfo)src).Connection;
        }

        private static void Set17__Connection(object dst, object fieldValue)
        {
            ((Dorsalix.VhdFixedBackingInfo)dst).Connection = (string)fieldValue;
        }

        private static object Get17__InSavedState(object src)
        {
            return ((Dorsalix.VhdFixedBackingInfo)src).InSavedState;
        }

        private static void Set17__InSavedState(object dst, object fieldValue)
        {
            ((Dorsalix.VhdFixedBackingInfo)dst).InSavedState = (bool?)fieldValue;
        }

        private static object Get17__InUse(object src)
        {
            return ((Dorsalix.VhdFixedBackingInfo)src).InUse;
        }

        /// <summary>
        /// Only null or a boxed bool passes. A boxed int such as 1 throws, because unboxing to
        /// bool? does not convert numbers.
        /// </summary>
        private static void Set17__InUse(object dst, object fieldValue)
        {
            ((Dorsalix.VhdFixedBackingInfo)dst).InUse = (bool?)fieldValue;
        }

        private static object Get17__MaxInternalSize(object src)
        {
            return ((Dorsalix.VhdFixedBackingInfo)src).MaxInternalSize;
        }

        /// <summary>
        /// Same boxed-long-or-null rule as in the other two VHD infos.
        /// </summary>
        private static void Set17__MaxInternalSize(object dst, object fieldValue)
        {
            ((Dorsalix.VhdFixedBackingInfo)dst).MaxInternalSize = (long?)fieldValue;
        }

        private static object Create17()
        {
            return new Dorsalix.VhdFixedBackingInfo();
        }

        private static object CreateArrayOf17(int capacity)
        {
            return new Dorsalix.VhdFixedBackingInfoArray(capacity);
        }

        /// <summary>
        /// VirtualEmulatedCard gets factories only. Its nested NetworkBackingInfo gets a field in
        /// Define19.
        /// </summary>
        private static void Define18(VirtualInfrastructure.IReflector r)
        {
            r.AddConstructor(
                typeof(Dorsalix.VirtualEmulatedCard), new VirtualInfrastructure.ReflectorConstructor(Create18));
            r.AddArrayConstructor(
                typeof(Dorsalix.VirtualEmulatedCardArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf18));
        }

        private static object Create18()
        {
            return new Dorsalix.VirtualEmulatedCard();
        }

        private static object CreateArrayOf18(int capacity)
        {
            return new Dorsalix.VirtualEmulatedCardArray(capacity);
        }

        /// <summary>
        /// Registers the emulated card's nested NetworkBackingInfo. Define23 registers a different
        /// type with the same simple name nested in VirtualSyntheticCard, and typeof keeps the two
        /// apart.
        /// </summary>
        private static void Define19(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.VirtualEmulatedCard.NetworkBackingInfo);

            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(1);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "instanceId", Get19__InstanceId, Set19__InstanceId);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.VirtualEmulatedCard.NetworkBackingInfo),
                new VirtualInfrastructure.ReflectorConstructor(Create19));
            r.AddArrayConstructor(
                typeof(Dorsalix.VirtualEmulatedCard.NetworkBackingInfoArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf19));
        }

        private static object Get19__InstanceId(object src)
        {
            return ((Dorsalix.VirtualEmulatedCard.NetworkBackingInfo)src).InstanceId;
        }

        /// <summary>
        /// Casting to the emulated card's nested type means a synthetic card's NetworkBackingInfo
        /// passed as dst throws InvalidCastException.
        /// </summary>
        private static void Set19__InstanceId(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualEmulatedCard.NetworkBackingInfo)dst).InstanceId = (string)fieldValue;
        }

        private static object Create19()
        {
            return new Dorsalix.VirtualEmulatedCard.NetworkBackingInfo();
        }

        private static object CreateArrayOf19(int capacity)
        {
            return new Dorsalix.VirtualEmulatedCard.NetworkBackingInfoArray(capacity);
        }

        /// <summary>
        /// Registers the emulated card options. Each of the four fields holds an option object from
        /// Vmomi.Option rather than a raw value: two are choice options, one is a bool option and
        /// one is an int option.
        /// </summary>
        private static void Define20(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.VirtualEmulatedCardOption);

            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(4);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "supportedOUI", Get20__SupportedOUI, Set20__SupportedOUI);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "macType", Get20__MacType, Set20__MacType);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "wakeOnLanEnabled", Get20__WakeOnLanEnabled, Set20__WakeOnLanEnabled);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "numEthernetCards", Get20__NumEthernetCards, Set20__NumEthernetCards);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.VirtualEmulatedCardOption), new VirtualInfrastructure.ReflectorConstructor(Create20));
            r.AddArrayConstructor(
                typeof(Dorsalix.VirtualEmulatedCardOptionArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf20));
        }

        private static object Get20__SupportedOUI(object src)
        {
            return ((Dorsalix.VirtualEmulatedCardOption)src).SupportedOUI;
        }

        /// <summary>
        /// supportedOUI and macType both use ChoiceOption, so a value meant for one field also
        /// passes the cast for the other. Only the field name string tells them apart.
        /// </summary>
        private static void Set20__SupportedOUI(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualEmulatedCardOption)dst).SupportedOUI =
                (Vmomi.Option.ChoiceOption)fieldValue;
        }

        private static object Get20__MacType(object src)
        {
            return ((Dorsalix.VirtualEmulatedCardOption)src).MacType;
        }

        private static void Set20__MacType(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualEmulatedCardOption)dst).MacType =
                (Vmomi.Option.ChoiceOption)fieldValue;
        }

        private static object Get20__WakeOnLanEnabled(object src)
        {
            return ((Dorsalix.VirtualEmulatedCardOption)src).WakeOnLanEnabled;
        }

        /// <summary>
        /// Takes a BoolOption object, not a bool, so a boxed true throws InvalidCastException here.
        /// </summary>
        private static void Set20__WakeOnLanEnabled(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualEmulatedCardOption)dst).WakeOnLanEnabled =
                (Vmomi.Option.BoolOption)fieldValue;
        }

        private static object Get20__NumEthernetCards(object src)
        {
            return ((Dorsalix.VirtualEmulatedCardOption)src).NumEthernetCards;
        }

        /// <summary>
        /// Likewise this needs an IntOption, and a boxed int such as 4 fails the cast.
        /// </summary>
        private static void Set20__NumEthernetCards(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualEmulatedCardOption)dst).NumEthernetCards =
                (Vmomi.Option.IntOption)fieldValue;
        }

        private static object Create20()
        {
            return new Dorsalix.VirtualEmulatedCardOption();
        }

        private static object CreateArrayOf20(int capacity)
        {
            return new Dorsalix.VirtualEmulatedCardOptionArray(capacity);
        }

        /// <summary>
        /// VirtualMachine gets factories only. VirtualMachineArray from CreateArrayOf21 is the type
        /// that Set6__Vms requires.
        /// </summary>
        private static void Define21(VirtualInfrastructure.IReflector r)
        {
            r.AddConstructor(
                typeof(Dorsalix.VirtualMachine), new VirtualInfrastructure.ReflectorConstructor(Create21));
            r.AddArrayConstructor(
                typeof(Dorsalix.VirtualMachineArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf21));
        }

        private static object Create21()
        {
            return new Dorsalix.VirtualMachine();
        }

        private static object CreateArrayOf21(int capacity)
        {
            return new Dorsalix.VirtualMachineArray(capacity);
        }

        /// <summary>
        /// VirtualSyntheticCard gets factories only. Its nested NetworkBackingInfo gets a field in
        /// Define23.
        /// </summary>
        private static void Define22(VirtualInfrastructure.IReflector r)
        {
            r.AddConstructor(
                typeof(Dorsalix.VirtualSyntheticCard), new VirtualInfrastructure.ReflectorConstructor(Create22));
            r.AddArrayConstructor(
                typeof(Dorsalix.VirtualSyntheticCardArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf22));
        }

        private static object Create22()
        {
            return new Dorsalix.VirtualSyntheticCard();
        }

        private static object CreateArrayOf22(int capacity)
        {
            return new Dorsalix.VirtualSyntheticCardArray(capacity);
        }

        /// <summary>
        /// The synthetic card's nested NetworkBackingInfo, with the single instanceId field,
        /// mirroring Define19 for the emulated card.
        /// </summary>
        private static void Define23(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.VirtualSyntheticCard.NetworkBackingInfo);

            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(1);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "instanceId", Get23__InstanceId, Set23__InstanceId);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.VirtualSyntheticCard.NetworkBackingInfo),
                new VirtualInfrastructure.ReflectorConstructor(Create23));
            r.AddArrayConstructor(
                typeof(Dorsalix.VirtualSyntheticCard.NetworkBackingInfoArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf23));
        }

        private static object Get23__InstanceId(object src)
        {
            return ((Dorsalix.VirtualSyntheticCard.NetworkBackingInfo)src).InstanceId;
        }

        /// <summary>
        /// Accepts a string or null. The dst cast is to the synthetic card's nested type, not the
        /// emulated card's.
        /// </summary>
        private static void Set23__InstanceId(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualSyntheticCard.NetworkBackingInfo)dst).InstanceId =
                (string)fieldValue;
        }

        private static object Create23()
        {
            return new Dorsalix.VirtualSyntheticCard.NetworkBackingInfo();
        }

        private static object CreateArrayOf23(int capacity)
        {
            return new Dorsalix.VirtualSyntheticCard.NetworkBackingInfoArray(capacity);
        }

        /// <summary>
        /// Mirrors Define20 for the synthetic card options, with the same four names and option
        /// types. The getters and setters are separate methods because each one casts to its own
        /// owner type, so the two lists cannot share delegates.
        /// </summary>
        private static void Define24(VirtualInfrastructure.IReflector r)
        {
            VirtualInfrastructure.ReflectorFieldInfo field;
            List<VirtualInfrastructure.ReflectorFieldInfo> fields;
            var objType = typeof(Dorsalix.VirtualSyntheticCardOption);

            fields = new List<VirtualInfrastructure.ReflectorFieldInfo>(4);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "supportedOUI", Get24__SupportedOUI, Set24__SupportedOUI);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "macType", Get24__MacType, Set24__MacType);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "wakeOnLanEnabled", Get24__WakeOnLanEnabled, Set24__WakeOnLanEnabled);
            fields.Add(field);
            field = new VirtualInfrastructure.ReflectorFieldInfo(
                "numEthernetCards", Get24__NumEthernetCards, Set24__NumEthernetCards);
            fields.Add(field);
            r.AddFields(objType, fields);

            r.AddConstructor(
                typeof(Dorsalix.VirtualSyntheticCardOption), new VirtualInfrastructure.ReflectorConstructor(Create24));
            r.AddArrayConstructor(
                typeof(Dorsalix.VirtualSyntheticCardOptionArray),
                new VirtualInfrastructure.ReflectorArrayConstructor(CreateArrayOf24));
        }

        private static object Get24__SupportedOUI(object src)
        {
            return ((Dorsalix.VirtualSyntheticCardOption)src).SupportedOUI;
        }

        /// <summary>
        /// As in Set20__SupportedOUI, any ChoiceOption passes, including one built for macType.
        /// </summary>
        private static void Set24__SupportedOUI(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualSyntheticCardOption)dst).SupportedOUI =
                (Vmomi.Option.ChoiceOption)fieldValue;
        }

        private static object Get24__MacType(object src)
        {
            return ((Dorsalix.VirtualSyntheticCardOption)src).MacType;
        }

        private static void Set24__MacType(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualSyntheticCardOption)dst).MacType =
                (Vmomi.Option.ChoiceOption)fieldValue;
        }

        private static object Get24__WakeOnLanEnabled(object src)
        {
            return ((Dorsalix.VirtualSyntheticCardOption)src).WakeOnLanEnabled;
        }

        /// <summary>
        /// Needs a BoolOption object; a plain boxed bool throws.
        /// </summary>
        private static void Set24__WakeOnLanEnabled(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualSyntheticCardOption)dst).WakeOnLanEnabled =
                (Vmomi.Option.BoolOption)fieldValue;
        }

        private static object Get24__NumEthernetCards(object src)
        {
            return ((Dorsalix.VirtualSyntheticCardOption)src).NumEthernetCards;
        }

        /// <summary>
        /// Needs an IntOption object; a plain boxed int throws.
        /// </summary>
        private static void Set24__NumEthernetCards(object dst, object fieldValue)
        {
            ((Dorsalix.VirtualSyntheticCardOption)dst).NumEthernetCards =
                (Vmomi.Option.IntOption)fieldValue;
        }

        private static object Create24()
        {
            return new Dorsalix.VirtualSyntheticCardOption();
        }

        /// <summary>
        /// The last registration. Capacity is passed unchanged to the synthetic card option array's
        /// constructor, with no check here.
        /// </summary>
        private static object CreateArrayOf24(int capacity)
        {
            return new Dorsalix.VirtualSyntheticCardOptionArray(capacity);
        }
    }
}
