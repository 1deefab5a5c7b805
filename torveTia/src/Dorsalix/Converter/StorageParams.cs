/*
 * Holds one optional string, VmxDatastoreName, behind a plain get/set property, plus a typed
 * ArrayObject wrapper for lists of these objects.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;

namespace Dorsalix.Converter
{
   [Serializable, VmodlVersion("xhm.version.version2")]
   public class StorageParams : Vmomi.DynamicData
   {

      /// <summary>
      /// With no initializer, null means no datastore name was given, and the setter stores any
      /// string, including an empty one.
      /// </summary>
      protected string mVmxDatastoreName;

      public static StorageParams NewInstance()
      {
         // Factory creation through DataObject.New for this exact type, and the cast expects that
         // type back.
         return (StorageParams)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.StorageParams));
      }

      [FilteredAs("vmxDatastoreName"), Optional]
      public string VmxDatastoreName
      {
         get { return mVmxDatastoreName; }
         set { mVmxDatastoreName = value; }
      }
   }
   [Serializable]
   public class StorageParamsArray : ArrayObject
   {
      public StorageParamsArray() { }
      public StorageParamsArray(int capacity) : base(capacity) { }
      public StorageParamsArray(Dorsalix.Converter.StorageParams[] c) : base(c) { }
      /// <summary>
      /// Implicit conversion from StorageParams[] through the array constructor.
      /// </summary>
      public static implicit operator Dorsalix.Converter.StorageParamsArray(Dorsalix.Converter.StorageParams[] rhs)
      {
         return new Dorsalix.Converter.StorageParamsArray(rhs);
      }

      public Dorsalix.Converter.StorageParams this[int index]
      {
         // Get-only indexer that casts the stored object back to StorageParams.
         get { return (Dorsalix.Converter.StorageParams)GetElement(index); }
      }
      public void Append(Dorsalix.Converter.StorageParams item)
      {
         base.Append(item);
      }

      public void Insert(int index, Dorsalix.Converter.StorageParams val)
      {
         base.Insert(index, val);
      }

      public void Remove(Dorsalix.Converter.StorageParams item)
      {
         base.Remove(item);
      }
   }
}
