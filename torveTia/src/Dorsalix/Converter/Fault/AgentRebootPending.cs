/*
 * Declares a fault type that adds no fields to ConverterError. Its constructors only forward their
 * arguments, so message, inner exception and serialized data are all handled by the base class.
 */
using System;
using System.Linq;
using VirtualInfrastructure;
namespace Dorsalix.Converter.Fault
{
   [System.Serializable]
   [VmodlVersionAttribute("dorsalix.version.version2")]
   public class AgentRebootPending : ConverterError
   {
      // Internal constructor to prevent API clients from
      // inadvertently creating instances.
      protected internal AgentRebootPending() : base() {}
      
      // Parameterized constructors
      public AgentRebootPending(string message) : base(message) {}
      protected AgentRebootPending(string message, System.Exception inner) : base(message, inner) {}
      /// <summary>
      /// The formatter calls this when it rebuilds the fault from SerializationInfo, and all of
      /// that data goes to the base.
      /// </summary>
      protected AgentRebootPending(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
   }
}
