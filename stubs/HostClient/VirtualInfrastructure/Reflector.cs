// Stand-in for the host client's runtime library (VirtualInfrastructure): the reflector a serializer uses to
// build data objects and read and write their fields by wire name.
using System;
using System.Collections.Generic;

namespace VirtualInfrastructure
{
   public delegate object ReflectorConstructor();

   public delegate object ReflectorArrayConstructor(int capacity);

   public delegate object ReflectorFieldGetter(object src);

   public delegate void ReflectorFieldSetter(object dst, object fieldValue);

   public class ReflectorFieldInfo
   {
      public ReflectorFieldInfo(string name, ReflectorFieldGetter getter, ReflectorFieldSetter setter)
      {
         Name = name;
         Getter = getter;
         Setter = setter;
      }

      public string Name { get; private set; }
      public ReflectorFieldGetter Getter { get; private set; }
      public ReflectorFieldSetter Setter { get; private set; }
   }

   public interface IReflector
   {
      void AddFields(Type type, List<ReflectorFieldInfo> fields);
      void AddConstructor(Type type, ReflectorConstructor constructor);
      void AddArrayConstructor(Type arrayType, ReflectorArrayConstructor constructor);
   }

   public interface IReflectorDefinition
   {
      void Define(IReflector r);
   }
}
