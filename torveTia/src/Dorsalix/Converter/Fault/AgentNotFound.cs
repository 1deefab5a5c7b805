/*
 * Declares a serializable fault type derived from ConverterError and tagged with a VMODL version
 * attribute. It adds no state and hands every constructor straight to the base.
 */
using System;
using System.Linq;
using VirtualInfrastructure;
namespace Dorsalix.Converter.Fault
{
   [System.Serializable]
   [VmodlVersionAttribute("dorsalix.version.version2")]
   public class AgentNotFound : ConverterError
   {
      // Internal constructor to prevent API clients from
      // inadvertently creating instances.
      protected internal AgentNotFound() : base() {}
      
      // Parameterized constructors
      public AgentNotFound(string message) : base(message) {}
      /// <summary>
      /// Only derived types can attach an inner exception, because this overload is protected.
      /// </summary>
      protected AgentNotFound(string message, System.Exception inner) : base(message, inner) {}
      protected AgentNotFound(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
   }
}
