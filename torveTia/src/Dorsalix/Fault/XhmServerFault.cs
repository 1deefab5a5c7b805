/*
 * Fault type derived from MethodFault that adds no fields, with every constructor passing straight
 * to the base. XhmServerFaultArray wraps ArrayObject for typed lists of these faults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VirtualInfrastructure;

namespace Dorsalix.Fault
{
   [Serializable, VmodlVersion("xhm.version.version2")]
   public class XhmServerFault : VirtualInfrastructure.MethodFault
   {
      /// <summary>
      /// The parameterless form is protected internal, so outside this assembly only subclasses can
      /// use it.
      /// </summary>
      protected internal XhmServerFault() { }

      /// <summary>
      /// The one public constructor, which passes the message unchanged to MethodFault.
      /// </summary>
      public XhmServerFault(string message) : base(message) { }
      protected XhmServerFault(string message, Exception inner) : base(message, inner) { }
      /// <summary>
      /// Deserialization constructor in the standard .NET pattern for [Serializable] types, handing
      /// the SerializationInfo straight to the base.
      /// </summary>
      protected XhmServerFault(SerializationInfo info, StreamingContext context) : base(info, context) { }
   }
   [Serializable]
   public class XhmServerFaultArray : ArrayObject
   {
      public XhmServerFaultArray() { }
      public XhmServerFaultArray(int capacity) : base(capacity) { }
      public XhmServerFaultArray(Dorsalix.Fault.XhmServerFault[] c) : base(c) { }
      /// <summary>
      /// Implicit conversion from XhmServerFault[] through the array constructor.
      /// </summary>
      public static implicit operator Dorsalix.Fault.XhmServerFaultArray(Dorsalix.Fault.XhmServerFault[] rhs)
      {
         return new Dorsalix.Fault.XhmServerFaultArray(rhs);
      }

      public Dorsalix.Fault.XhmServerFault this[int index]
      {
         get { return (Dorsalix.Fault.XhmServerFault)GetElement(index); }
      }
      public void Append(Dorsalix.Fault.XhmServerFault item)
      {
         base.Append(item);
      }

      public void Insert(int index, Dorsalix.Fault.XhmServerFault val)
      {
         base.Insert(index, val);
      }

      public void Remove(Dorsalix.Fault.XhmServerFault item)
      {
         base.Remove(item);
      }
   }
}
