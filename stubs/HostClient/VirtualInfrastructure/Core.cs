// Stand-in for the host client's runtime library (VirtualInfrastructure): core attributes and delegates.
using System;

namespace VirtualInfrastructure
{
   /// <summary>Marks a field, property or parameter that may be left unset.</summary>
   [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
   public class OptionalAttribute : Attribute { }

   /// <summary>A source that hands out one value per call, e.g. a fresh login ticket.</summary>
   public interface SimpleDataSource<T>
   {
      T Next();
   }

   public delegate void NotifyHandler<T>(T arg);

   public delegate T Transformation<T>(T arg);

   public delegate void NotifyChange(object sender);

   public delegate void SimpleDelegate();

   /// <summary>The API version a type or member first appeared in.</summary>
   [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
   public class VmodlVersionAttribute : Attribute
   {
      public VmodlVersionAttribute(string version) { Version = version; }
      public string Version { get; private set; }
   }

   /// <summary>The wire name of the property a getter reads.</summary>
   [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
   public class PropertyAccessorAttribute : Attribute
   {
      public PropertyAccessorAttribute(string name) { Name = name; }
      public string Name { get; private set; }
   }

   /// <summary>The privilege the server checks before the call.</summary>
   [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
   public class RequiresPrivilegeAttribute : Attribute
   {
      public RequiresPrivilegeAttribute(string privilege) { Privilege = privilege; }
      public string Privilege { get; private set; }
      public string Name { get { return Privilege; } }
   }

   /// <summary>The wire name of a data object's field.</summary>
   [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
   public class FilteredAsAttribute : Attribute
   {
      public FilteredAsAttribute(string name) { Name = name; }
      public string Name { get; private set; }
   }

   /// <summary>Marks the overload that returns at once and reports through a return handler.</summary>
   [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
   public class AsyncAttribute : Attribute { }

   /// <summary>Anchor type of the runtime assembly (found by reflection through typeof(Lock).Assembly).</summary>
   public sealed class Lock
   {
      private Lock() { }
   }
}
