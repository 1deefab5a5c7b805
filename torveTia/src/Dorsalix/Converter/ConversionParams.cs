/*
 * Option bag of seven optional settings, each held in a protected field behind a plain get/set
 * property that does no checking. The Nullable<bool> flags start as null, so an unset option can
 * be told apart from an explicit false. The two nested parameter objects also start as null.
 * ConversionParamsArray wraps ArrayObject for typed lists of these bags.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;

namespace Dorsalix.Converter
{
   [Serializable, VmodlVersion("xhm.version.version2")]
   public class ConversionParams : Vmomi.DynamicData
   {

      /// <summary>
      /// This flag has three states, and null means the option was not set, which differs from
      /// false. Test HasValue before reading Value, because Value throws InvalidOperationException
      /// on null.
      /// </summary>
      protected System.Nullable<bool> mDoClone = null;
      /// <summary>
      /// With no initializer, this reference stays null until a CloningParams is assigned, so
      /// readers must check it before use.
      /// </summary>
      protected Dorsalix.Converter.CloningParams mCloningParams;
      protected System.Nullable<bool> mDoInstallTools = null;
      protected System.Nullable<bool> mDoUninstallAgent = null;
      protected System.Nullable<bool> mPowerOnTargetVM = null;
      protected System.Nullable<bool> mRemoveRestoreCheckpoints = null;
      protected Dorsalix.Converter.HelperVmNetworkParams mHelperVmNetworkParams;

      /// <summary>
      /// Builds the object through the library factory DataObject.New, keyed by this exact type,
      /// and casts the result back.
      /// </summary>
      public static ConversionParams NewInstance()
      {
         return (ConversionParams)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.ConversionParams));
      }

      /// <summary>
      /// FilteredAs carries the data-model name doClone for this property, so keep it in step if
      /// the property is renamed. Optional marks the property as one that may be left unset.
      /// </summary>
      [FilteredAs("doClone"), Optional]
      public System.Nullable<bool> DoClone
      {
         get { return mDoClone; }
         set { mDoClone = value; }
      }
      [FilteredAs("cloningParams"), Optional]
      public Dorsalix.Converter.CloningParams CloningParams
      {
         get { return mCloningParams; }
         set { mCloningParams = value; }
      }
      [FilteredAs("doInstallTools"), Optional]
      public System.Nullable<bool> DoInstallTools
      {
         get { return mDoInstallTools; }
         set { mDoInstallTools = value; }
      }
      [FilteredAs("doUninstallAgent"), Optional]
      public System.Nullable<bool> DoUninstallAgent
      {
         get { return mDoUninstallAgent; }
         set { mDoUninstallAgent = value; }
      }
      [FilteredAs("powerOnTargetVM"), Optional]
      public System.Nullable<bool> PowerOnTargetVM
      {
         get { return mPowerOnTargetVM; }
         set { mPowerOnTargetVM = value; }
      }
      [FilteredAs("removeRestoreCheckpoints"), Optional]
      public System.Nullable<bool> RemoveRestoreCheckpoints
      {
         get { return mRemoveRestoreCheckpoints; }
         set { mRemoveRestoreCheckpoints = value; }
      }
      [FilteredAs("helperVmNetworkParams"), Optional]
      public Dorsalix.Converter.HelperVmNetworkParams HelperVmNetworkParams
      {
         get { return mHelperVmNetworkParams; }
         set { mHelperVmNetworkParams = value; }
      }
   }
   [Serializable]
   public class ConversionParamsArray : ArrayObject
   {
      public ConversionParamsArray() { }
      public ConversionParamsArray(int capacity) : base(capacity) { }
      public ConversionParamsArray(Dorsalix.Converter.ConversionParams[] c) : base(c) { }
      /// <summary>
      /// Implicit conversion from a plain ConversionParams[] through the array constructor, so an
      /// ordinary array can be passed where this list type is expected.
      /// </summary>
      public static implicit operator Dorsalix.Converter.ConversionParamsArray(Dorsalix.Converter.ConversionParams[] rhs)
      {
         return new Dorsalix.Converter.ConversionParamsArray(rhs);
      }

      public Dorsalix.Converter.ConversionParams this[int index]
      {
         // Get-only indexer that casts the object GetElement returns back to ConversionParams.
         get { return (Dorsalix.Converter.ConversionParams)GetElement(index); }
      }
      public void Append(Dorsalix.Converter.ConversionParams item)
      {
         base.Append(item);
      }

      public void Insert(int index, Dorsalix.Converter.ConversionParams val)
      {
         base.Insert(index, val);
      }

      public void Remove(Dorsalix.Converter.ConversionParams item)
      {
         base.Remove(item);
      }
   }
}
