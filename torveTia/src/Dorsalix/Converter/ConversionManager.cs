/*
 * Typed front for a managed object in which every member is served by the inherited InvokeMethod
 * or InvokePropertyGet. Each call packs its arguments into a positional object array, passes it
 * with a descriptor from VmomiSupport.MetaTypes, and casts what comes back. Each operation has two
 * forms: a blocking one that returns the cast result, and an [Async] one that takes a return
 * handler and returns the pending invocation instead. The three operations all take a
 * VirtualMachine first, and nothing here enforces an order among them.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;

namespace Dorsalix.Converter
{
   [Serializable, VmodlVersion("xhm.version.version2")]
   public class ConversionManager : Vmomi.ManagedEntity
   {
      /// <summary>
      /// The PropertyAccessor attribute ties this getter to the property name converterConfigured,
      /// and the value is fetched on each call rather than kept in a field.
      /// </summary>
      [PropertyAccessor("converterConfigured")]
      public bool IsConverterConfigured()
      {
         object retVal1 = InvokePropertyGet(VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager.PropertyPath.ConverterConfigured);
         // Unboxing to bool throws NullReferenceException on a null reply and InvalidCastException
         // on any other type, so there is no false fallback.
         return (bool)retVal1;
      }
      [PropertyAccessor("converterConfigured"), Async]
      public PropertyInvocation IsConverterConfigured(PropertyInvocationReturnHandler h)
      {
         // The handler h is passed on with the same property path the blocking form uses, and the
         // invocation object comes back to the caller.
         return InvokePropertyGet(h, VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager.PropertyPath.ConverterConfigured);
      }
      /// <summary>
      /// RequiresPrivilege only labels vm with a privilege name, and nothing in this method checks
      /// it.
      /// </summary>
      public string PrepareForConversion([RequiresPrivilege("VirtualMachine.Provisioning.GetVmFiles")] VirtualMachine vm, Dorsalix.Converter.ComputerSpec compSpec)
      {
         object[] retVal = new object[] { vm, compSpec };
         object retVal1 = InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager.PrepareForConversion, retVal);
         // A null reply casts to a null string instead of throwing.
         return (string)retVal1;
      }
      [Async]
      public MethodInvocation PrepareForConversion([RequiresPrivilege("VirtualMachine.Provisioning.GetVmFiles")] VirtualMachine vm, Dorsalix.Converter.ComputerSpec compSpec, MethodInvocationReturnHandler h)
      {
         object[] retVal = new object[] { vm, compSpec };
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager.PrepareForConversion, retVal);
      }
      public Vmomi.Task ConvertVm([RequiresPrivilege("VirtualMachine.Provisioning.GetVmFiles")] VirtualMachine vm, Dorsalix.Converter.ConversionJobSpec spec)
      {
         object[] retVal = new object[] { vm, spec };
         object retVal1 = InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager.ConvertVm, retVal);
         // A null reply yields a null Task, and a reply of any other type throws
         // InvalidCastException.
         return (Vmomi.Task)retVal1;
      }
      [Async]
      public MethodInvocation ConvertVm([RequiresPrivilege("VirtualMachine.Provisioning.GetVmFiles")] VirtualMachine vm, Dorsalix.Converter.ConversionJobSpec spec, MethodInvocationReturnHandler h)
      {
         object[] retVal = new object[] { vm, spec };
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager.ConvertVm, retVal);
      }
      /// <summary>
      /// Nothing is returned, so a failure can reach the caller only as an exception from
      /// InvokeMethod.
      /// </summary>
      public void CleanupAfterConversion([RequiresPrivilege("VirtualMachine.Provisioning.GetVmFiles")] VirtualMachine vm, Dorsalix.Converter.ComputerSpec compSpec)
      {
         object[] retVal = new object[] { vm, compSpec };
         InvokeMethod(VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager.CleanupAfterConversion, retVal);
      }
      [Async]
      public MethodInvocation CleanupAfterConversion([RequiresPrivilege("VirtualMachine.Provisioning.GetVmFiles")] VirtualMachine vm, Dorsalix.Converter.ComputerSpec compSpec, MethodInvocationReturnHandler h)
      {
         object[] retVal = new object[] { vm, compSpec };
         return InvokeMethod(h, VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager.CleanupAfterConversion, retVal);
      }

      /// <summary>
      /// Because the constructor is protected internal, code outside this assembly can create one
      /// only through a subclass.
      /// </summary>
      protected internal ConversionManager() { }
   }
   [Serializable]
   public class ConversionManagerArray : ArrayObject
   {
      public ConversionManagerArray() { }
      public ConversionManagerArray(int capacity) : base(capacity) { }
      public ConversionManagerArray(ConversionManager[] c) : base(c) { }
      /// <summary>
      /// Lets a plain ConversionManager[] be used wherever this list type is expected, by routing
      /// it through the array constructor.
      /// </summary>
      public static implicit operator ConversionManagerArray(ConversionManager[] rhs)
      {
         return new ConversionManagerArray(rhs);
      }

      public ConversionManager this[int index]
      {
         // The indexer is read-only, so to replace an element, Remove it and Insert the new one.
         get { return (ConversionManager)GetElement(index); }
      }
      public void Append(ConversionManager item)
      {
         base.Append(item);
      }

      public void Insert(int index, ConversionManager val)
      {
         base.Insert(index, val);
      }

      public void Remove(ConversionManager item)
      {
         base.Remove(item);
      }
   }
}
