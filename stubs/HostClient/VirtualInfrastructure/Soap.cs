// Stand-in for the host client's runtime library (VirtualInfrastructure.Soap): the SOAP layer's name maps,
// service info and connection state. No SOAP is spoken: calls go in-process through VmomiSupport.Service.
using System;
using System.Collections.Generic;
using System.Reflection;
using VirtualInfrastructure.Soap.Interfaces;

namespace VirtualInfrastructure.Soap.Interfaces
{
   public interface ISoapNameMap
   {
      void AddTypeMap(Type type, string wireName);
   }

   public interface ISoapMethodMap
   {
      /// <summary>Maps "Namespace.Type.Method" (the wire type name, dotted) to the wire operation name.</summary>
      void AddMethod(string name, string wireName);
   }

   /// <summary>Fills the name maps of the types of one API assembly.</summary>
   public interface ISoapMappingInitializer
   {
      Assembly VmodlAssembly { get; }
      void FillNameMap(ISoapNameMap map);
      void FillMethodMap(ISoapMethodMap map);
   }
}

namespace VirtualInfrastructure.Soap
{
   /// <summary>Which API assembly a service speaks, under which service id and version.</summary>
   public class SoapServiceInfo
   {
      public SoapServiceInfo(Assembly vmodlAssembly)
      {
         VmodlAssembly = vmodlAssembly;
      }

      public Assembly VmodlAssembly { get; private set; }

      public string SoapServiceId { get; set; }

      /// <summary>The version URI sent with each call (the server refuses one it does not know).</summary>
      public string SoapVersionId { get; set; }
   }

   /// <summary>
   /// The wire names of the types and operations of one or more API assemblies, gathered from their
   /// ISoapMappingInitializer classes. A method key's type part is the wire type name with dots
   /// ("Xhm.HostSystem" for the wire type "XhmHostSystem"). Where two maps name one key, the first wins.
   /// </summary>
   public class SoapNameTable : ISoapNameMap, ISoapMethodMap
   {
      private readonly Dictionary<Type, string> _typeToWire = new Dictionary<Type, string>();
      private readonly Dictionary<string, Type> _wireToType = new Dictionary<string, Type>();
      private readonly Dictionary<string, string> _methods = new Dictionary<string, string>();

      /// <summary>Fills the table from every mapping initializer of the assembly; those whose class name holds preferredName come first.</summary>
      public void AddAssembly(Assembly assembly, string preferredName)
      {
         List<Type> inits = new List<Type>();
         foreach (Type t in assembly.GetTypes())
         {
            if (typeof(ISoapMappingInitializer).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
            {
               inits.Add(t);
            }
         }
         inits.Sort((a, b) =>
         {
            bool pa = Prefers(a, preferredName), pb = Prefers(b, preferredName);
            return pa == pb ? string.CompareOrdinal(a.FullName, b.FullName) : (pa ? -1 : 1);
         });
         foreach (Type t in inits)
         {
            ISoapMappingInitializer init = (ISoapMappingInitializer)Activator.CreateInstance(t, true);
            init.FillNameMap(this);
            init.FillMethodMap(this);
         }
      }

      private static bool Prefers(Type t, string name)
      {
         return !string.IsNullOrEmpty(name) && t.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0;
      }

      public void AddTypeMap(Type type, string wireName)
      {
         if (!_typeToWire.ContainsKey(type))
         {
            _typeToWire[type] = wireName;
         }
         if (!_wireToType.ContainsKey(wireName))
         {
            _wireToType[wireName] = type;
         }
      }

      public void AddMethod(string name, string wireName)
      {
         int dot = name.LastIndexOf('.');
         string key = name.Substring(0, dot).Replace(".", "") + "." + name.Substring(dot + 1);
         if (!_methods.ContainsKey(key))
         {
            _methods[key] = wireName;
         }
      }

      /// <summary>The wire name of a type, or of its nearest mapped base type; null if none is mapped.</summary>
      public string WireType(Type type)
      {
         for (Type t = type; t != null; t = t.BaseType)
         {
            string wire;
            if (_typeToWire.TryGetValue(t, out wire))
            {
               return wire;
            }
         }
         return null;
      }

      public Type ClrType(string wireName)
      {
         Type t;
         return _wireToType.TryGetValue(wireName, out t) ? t : null;
      }

      /// <summary>
      /// The wire operation of a method called on an object of the given type: the first mapped one along
      /// the type's bases; without a mapping, the method's API name.
      /// </summary>
      public string WireMethod(Type targetType, MethodName method)
      {
         for (Type t = targetType; t != null; t = t.BaseType)
         {
            string wireType, wire;
            if (_typeToWire.TryGetValue(t, out wireType) &&
                _methods.TryGetValue(wireType + "." + method.Name, out wire))
            {
               return wire;
            }
         }
         return method.VmodlName ?? method.Name;
      }
   }

   /// <summary>The transport of a service; holds the wrapper whose connection state the client watches.</summary>
   public class SoapTransport
   {
      private readonly SoapServiceWrapper _soapService;

      public SoapTransport(VmomiSupport.Service service)
      {
         _soapService = new SoapServiceWrapper(service);
      }

      internal SoapServiceWrapper Wrapper { get { return _soapService; } }
   }

   /// <summary>Connection state of a service: 0 unset, 1 unconnected, 2 disconnected, 3 connected.</summary>
   public class SoapServiceWrapper
   {
      private readonly VmomiSupport.Service _service;

      internal SoapServiceWrapper(VmomiSupport.Service service)
      {
         _service = service;
      }

      public int ConnectionState { get; internal set; }

      /// <summary>Tells the service's listeners that the connection went down.</summary>
      internal void CheckConnectionStateChanged(int oldState, int newState)
      {
         if (oldState != newState && newState != 3)
         {
            _service.RaiseEvent(VmomiSupport.ServiceEventType.ConnectionLost);
         }
      }
   }
}
