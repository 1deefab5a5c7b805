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
}
