/*
 * Wraps one constraint XML element and exposes its fields through the Constraint interface. The
 * constructor turns the parameterSpec, returnField and queryJoin children and the comma-separated
 * syns text into immutable lists straight away. Scalar properties such as Id, Target and the
 * titles re-read the XML on every access, and throw InvalidConstraintMetadata when a required tag
 * is missing. Equivalence ids are parsed on first request and then cached. Because the element is
 * kept and read lazily, later edits to it show up in those properties.
 */
namespace EvteTo.VimServices.Query  {
   using System;
   using System.Xml;
   using System.Collections.Generic;
   using VirtualInfrastructure.Utils;

internal class ConstraintImpl : Constraint {
   const string ID_TAG                = "id";
   const string TARGET_TAG            = "target";
   const string SYN_LIST_TAG          = "syns";
   const string PROP_TITLE_TAG        = "propertyTitle";
   const string PROP_DESCR_TAG        = "propertyDescription";
   const string QUERY_EXPRESSION_TAG  = "constraintExpr";

   /// <summary>
   /// The source element; every string property and the lazy equivalence list read from it.
   /// </summary>
   private XmlElement _constraint;
   private ReadOnlyList<ParameterSpec> _parameterSpecList;
   private ReadOnlyList<string> _synonyms;
   private ReadOnlyList<ReturnSpec> _returnSpecList;
   private ReadOnlyList<QueryJoin> _queryJoins;
   /// <summary>
   /// Null until EquivalentConstraintIds is first read, then holds the cached result.
   /// </summary>
   private string[] _equivalentConstraintIds;
   
   /// <summary>
   /// Shared zero-length array that ExtractEquivalenceList returns when the selection yields null.
   /// </summary>
   static string[] EmptyReadonlyStringArray = new string[0];

   internal ConstraintImpl(XmlElement constraint) {
      // Assigned first because ExtractSynList reads this field, not a parameter.
      _constraint = constraint;

      // Each list field stays null only when its extractor returns null; zero matching children
      // give an empty, non-null list.
      List<ParameterSpec> ps = ExtractParameterSpecList(constraint);
      if(ps != null) {
         _parameterSpecList = new ImmutableList<ParameterSpec>(ps);
      }
      List<ReturnSpec> rs = ExtractReturnSpec(constraint);
      if(rs != null) {
         _returnSpecList = new ImmutableList<ReturnSpec>(rs);
      }
      List<QueryJoin> qj = ExtractQueryJoins(constraint);
      if(qj != null) {
         _queryJoins = new ImmutableList<QueryJoin>(qj);
      }
      string[] synList = ExtractSynList();
      if(synList != null) {
         _synonyms = new ImmutableList<string>(synList);
      }
   }

   /// <summary>
   /// Wraps each direct parameterSpec child in document order; the child-element XPath selects only
   /// elements, so the foreach cast holds.
   /// </summary>
   static List<ParameterSpec> ExtractParameterSpecList(XmlElement constraint) {
      const string PARAMDEF_TAG = "./parameterSpec";
      XmlNodeList nodeList = constraint.SelectNodes(PARAMDEF_TAG);
      if (nodeList == null)
         return null;

      List<ParameterSpec> rt = new List<ParameterSpec> (nodeList.Count);
      foreach (XmlElement itemElement in nodeList)
      {
         rt.Add(new ParameterSpecImpl (itemElement));
      }
      return rt;
   }

   static List<QueryJoin> ExtractQueryJoins(XmlElement constraint) {
      const string JOIN_TAG = "./queryJoin";
      XmlNodeList nodeList = constraint.SelectNodes(JOIN_TAG);
      if (nodeList == null)
         return null;

      List<QueryJoin> rt = new List<QueryJoin> (nodeList.Count);
      foreach (XmlElement itemElement in nodeList)
      {
         rt.Add (new QueryJoinImpl (itemElement));
      }
      return rt;
   }

   /// <summary>
   /// Splits the optional syns text on commas and trims each piece, so " vm , host" becomes ["vm",
   /// "host"]; returns null when the tag is absent, which leaves Synonyms null.
   /// </summary>
   string[] ExtractSynList() {
      string synNames = Utils.ValueForTagInNode(_constraint, SYN_LIST_TAG, true);
      if(synNames == null) return null;
      string[] nameArray = synNames.Split(',');
      for(int i = 0; i < nameArray.Length; ++i) {
         nameArray[i] = nameArray[i].Trim();
      }
      return nameArray;
   }

   /// <summary>
   /// Collects the inner text of each equivalence child as a constraint id, in document order.
   /// </summary>
   static string[] ExtractEquivalenceList(XmlElement constraint) {
      const string EQVN_TAG = "./equivalence";
      XmlNodeList nodeList = constraint.SelectNodes(EQVN_TAG);
      if (nodeList == null)
         return EmptyReadonlyStringArray;

      List<string> rt = new List<string> (nodeList.Count);
      foreach (XmlElement itemElement in nodeList)
      {
         rt.Add (itemElement.InnerText);
      }
      return rt.ToArray ();
   }
   
   static List<ReturnSpec> ExtractReturnSpec(XmlElement constraint) {
      const string RTN_TAG = "./returnField";
      XmlNodeList nodeList = constraint.SelectNodes(RTN_TAG);
      if (nodeList == null)
         return null;

      List<ReturnSpec> rt = new List<ReturnSpec>(nodeList.Count);
      foreach (XmlElement itemElement in nodeList)
      {
         rt.Add(new ReturnSpecImpl (itemElement));
      }
      return rt;
   }   

   /// <summary>
   /// Reads a required child tag; a missing tag throws when the property is read, not at
   /// construction.
   /// </summary>
   string ValueForTag(string tag) {
      return Utils.ValueForTagInNode(_constraint, tag, false);
   }

   public string Id {
      get { return ValueForTag(ID_TAG); }
   }

   public string Target {
      get { return ValueForTag(TARGET_TAG); }
   }

   public ReadOnlyList<string> Synonyms {
      get { return _synonyms; }
   }

   public string PropertyTitle {
      get {
         // The stored title is a resource key; the shown string comes from the Strings resource
         // and is null when the key has no entry.
         string title = ValueForTag(PROP_TITLE_TAG);
         return Resources.GetMetadataString(title);
      }
   }

   public string PropertyDescription {
      get { return ValueForTag(PROP_DESCR_TAG); }
   }

   public ReadOnlyList<QueryJoin> QueryJoins {
      get { return _queryJoins; }
   }

   /// <summary>
   /// Returns one pair per constraintExpr child, with its type attribute mapped to a LanguageId; a
   /// new array is built on each call.
   /// </summary>
   public System.Collections.Generic.KeyValuePair<LanguageId, string> [] QueryExpressions {
     get {
        return Utils.ExtractLanguageSpecificValues(_constraint, QUERY_EXPRESSION_TAG);
     }
   }

   public ReadOnlyList<ParameterSpec> ParameterSpec {
      get { return _parameterSpecList; }
   }

   public ReadOnlyList<ReturnSpec> ReturnFields {
      get { return _returnSpecList; }
   }

   /// <summary>
   /// Parsed on first access and cached, so repeated reads return the same array instance.
   /// </summary>
   public string[] EquivalentConstraintIds {
      get {
         if (_equivalentConstraintIds == null)
            _equivalentConstraintIds = ExtractEquivalenceList (_constraint);
         return _equivalentConstraintIds;
      }
   }
}




}
