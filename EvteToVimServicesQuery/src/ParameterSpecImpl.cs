/*
 * Exposes one parameterSpec XML element as a ParameterSpec. The value children are wrapped as
 * ValueSpecImpl objects once, at construction, into an immutable list. Key, type and role are read
 * from the element on each access. Key and Type are required and throw InvalidConstraintMetadata
 * when missing, while a missing Role gives null.
 */
namespace EvteTo.VimServices.Query  {

 using System;
 using System.Xml;
 using System.Collections.Generic;
 using VirtualInfrastructure;
 using VirtualInfrastructure.Utils;

 /// <summary>
 ///ParameterSpec Interface Impl
 /// </summary>
 internal class ParameterSpecImpl : ParameterSpec {
   
   const string KEY_TAG              = "key";
   const string TYPE_TAG             = "type";
   const string ROLE_TAG             = "role";

   private XmlElement mParameterSpec;
   private ImmutableList <ValueSpec> mValueSpecList;

   internal ParameterSpecImpl(XmlElement parameterSpec) {
      mParameterSpec = parameterSpec;
      // Zero value children give an empty list; the field stays null only if extraction returns
      // null.
      IList<ValueSpec> valueSpecNodes = extractValueSpecNodes(parameterSpec);
      if(valueSpecNodes != null) {
         mValueSpecList = new ImmutableList<ValueSpec> (valueSpecNodes);
      }         
   }

   List<ValueSpec> extractValueSpecNodes(XmlElement parameterSpec) {
      const string VAL_TAG = "./value";
      XmlNodeList nodeList = parameterSpec.SelectNodes(VAL_TAG);
      if (nodeList == null)
         return null;

      List<ValueSpec> rt = new List<ValueSpec>(nodeList.Count);
      foreach (XmlNode itemElement in nodeList)
      {
         rt.Add(new ValueSpecImpl (itemElement));
      }
      return rt;
   }

   string ValueForTag(string tag) {
      return Utils.ValueForTagInNode(mParameterSpec, tag, false);
   }

   public string Key {
      get { return ValueForTag(KEY_TAG); }
   }

   public string Type {
      get { return ValueForTag(TYPE_TAG); }
   }

   [OptionalAttribute]
   public string Role {
      // Passed as optional, so a missing role tag yields null rather than an exception.
      get { return Utils.ValueForTagInNode(mParameterSpec, ROLE_TAG, true); }
   }

   [OptionalAttribute]
   public PropertyMapping PropertyMapping {
      get { throw new Exception("The method or operation is not implemented."); }
   }

   public ReadOnlyList<ValueSpec> Value {
      get { return mValueSpecList; }
   }
}
}
