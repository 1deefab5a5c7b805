/*
 * Defines another ConverterError subtype with the same version tag and constructor set as its
 * siblings. Outside code can create it only through the public message overload.
 */
using System;
using System.Linq;
using VirtualInfrastructure;
namespace Dorsalix.Converter.Fault
{
   /// <summary>
   /// Without this attribute the fault could not be serialized, so it could not cross serialization
   /// boundaries.
   /// </summary>
   [System.Serializable]
   [VmodlVersionAttribute("dorsalix.version.version2")]
   public class ConversionInProgress : ConverterError
   {
      // Internal constructor to prevent API clients from
      // inadvertently creating instances.
      protected internal ConversionInProgress() : base() {}
      
      // Parameterized constructors
      public ConversionInProgress(string message) : base(message) {}
      /// <summary>
      /// Being protected, this lets subclasses chain a causing exception.
      /// </summary>
      protected ConversionInProgress(string message, System.Exception inner) : base(message, inner) {}
      protected ConversionInProgress(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
   }
}
