// Stand-in for the host API's data types (Vmomi.Option): the allowed values of a setting.
using System;
using VirtualInfrastructure;

namespace Vmomi.Option
{
   [Serializable]
   public class OptionType : DynamicData
   {
      public bool ValueIsReadonly { get; set; }
   }

   /// <summary>
   /// The host API's choice option lists its choices as choiceInfo element descriptions with
   /// labels, whereas this stub holds plain strings in Value.
   /// </summary>
   [Serializable]
   public class ChoiceOption : OptionType
   {
      public static ChoiceOption NewInstance() { return (ChoiceOption)DataObject.New(typeof(ChoiceOption)); }
      public StringArray Value { get; set; }
      public int DefaultIndex { get; set; }
   }

   [Serializable]
   public class IntOption : OptionType
   {
      public static IntOption NewInstance() { return (IntOption)DataObject.New(typeof(IntOption)); }
      public int Min { get; set; }
      public int Max { get; set; }
      public int DefaultValue { get; set; }
   }

   [Serializable]
   public class BoolOption : OptionType
   {
      public static BoolOption NewInstance() { return (BoolOption)DataObject.New(typeof(BoolOption)); }
      public bool Supported { get; set; }
      public bool DefaultValue { get; set; }
   }

   [Serializable]
   public class LongOption : OptionType
   {
      public static LongOption NewInstance() { return (LongOption)DataObject.New(typeof(LongOption)); }
      public long Min { get; set; }
      public long Max { get; set; }
      public long DefaultValue { get; set; }
   }
}
