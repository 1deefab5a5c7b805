using System;
using System.Diagnostics;
using System.Collections.Generic;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace EvteTo.VimServices.Search.Impl
{
	/// <summary>
	/// A context-independant XQuery expression, made up of the DocSetDescriptors
	/// along with the conditional expressions associated with the same
	/// </summary>
	internal class EntitySetBasedQueryForm
	{
		public SearchServiceInternal SearchService;

		public EntitySetDescriptor[] TargetRelativesForReturn
		{
			get
			{
				return _targetRelativesForReturn.ToArray();
			}
		}

		public void AddTargetRelativeForReturn(
			EntitySetDescriptor entitySetDefn)
		{
			// Relatives with the same expression text share one definition: a later duplicate is
			// redefined to refer to the first set's variable, so the expression is evaluated once.
			string setDefnKey = entitySetDefn.ToExprString();
			if (!_returnTargetRelativesByExpr.ContainsKey(setDefnKey))
			{
				_returnTargetRelativesByExpr[setDefnKey] = entitySetDefn;
			}
			else
			{
				EntitySetDescriptor equivSet
					= _returnTargetRelativesByExpr[setDefnKey];
				ConditionalExpr setIntersectCond = new ConditionalExpr();
				string equivSetId = string.Format("${0}", equivSet.Id);
				setIntersectCond.Expr = equivSetId;
				setIntersectCond.ExprDefinesDocSet = true;
				entitySetDefn.Conditional = setIntersectCond;
				// Expr is cleared so ToExprString writes only the reference "$id" to the earlier
				// set.
				entitySetDefn.Expr = null;
			}
			_targetRelativesForReturn.Add(entitySetDefn);
		}

		private List<EntitySetDescriptor> _targetRelativesForReturn
			= new List<EntitySetDescriptor>(4);
		private Dictionary<string, EntitySetDescriptor> _returnTargetRelativesByExpr
			= new Dictionary<string, EntitySetDescriptor>(4);
		public List<EntitySetDescriptor> TargetConstrainingSets = 
			new List<EntitySetDescriptor>(4);
	}

	/// <summary>
	/// Descriptor for a set of entities, really a subset of a superset
	/// selected/described by the Conditionals contained within it. Implemented by
	/// means of an XQuery expression that uses XPath to evaluate to a set when
	/// executed against the required set
	/// </summary>
	internal class EntitySetDescriptor : QueryElement
	{
		internal EntitySetDescriptor()
		{
		}

		/// <remarks>
		/// This is essentially a copy ctor. But we can't use the name
		/// <c>CopyFrom<\c> because the base's version of CopyFrom is different.
		/// Makes more sense to not provide the base's implementation though
		/// we could have provided it.
		/// </remarks>
		/// <param name="orig">Where are we copying from?</param>
		internal EntitySetDescriptor(EntitySetDescriptor orig)
		{
			Owner = orig.Owner;
			Id = orig.Id;
			EntityType = orig.EntityType;
			Conditional = orig.Conditional;
			Expr = orig.Expr;
			IsCardinalityMultiple = orig.IsCardinalityMultiple;
			WriteExprAsSingular = orig.WriteExprAsSingular;
			Constraint = orig.Constraint;
		}

		internal static EntitySetDescriptor NewInstance(EntitySetBasedQueryForm query,
			string id, Type targetType)
		{
			EntitySetDescriptor ret = NewInstance(id, targetType);
			ret.Owner = query;
			return ret;
		}

		internal static EntitySetDescriptor NewInstance(string id, Type targetType)
		{
			EntitySetDescriptor constraintEntitySet
				= new EntitySetDescriptor();
			constraintEntitySet.Id = id;
			constraintEntitySet.EntityType = targetType;
			constraintEntitySet.Conditional = new ConditionalExpr();
			return constraintEntitySet;
		}
		
		public EntitySetBasedQueryForm Owner
		{
			set { _owner = value; }
			get { return _owner; }
		}

		public string Id;

	    public Type EntityType
	    {
	        set { _entityType = value; }
	        get { return _entityType; }
	    }

		public bool IsCardinalityMultiple
		{
			set { _isCardinalityMultiple = value; }
			get
			{
				// Unset cardinality counts as multiple; unset singular writing counts as false.
				if (_isCardinalityMultiple == null) return true;
				return (bool)_isCardinalityMultiple;
			}
		}

		public bool WriteExprAsSingular
		{
            set { _writeExprAsSingular = value; }
			get
			{
                if (_writeExprAsSingular == null) return false;
                return (bool)_writeExprAsSingular;
			}
		}

		public ConditionalExpr Conditional
		{
			set
			{
				// Parent is set only if the conditional does not have one yet, so a conditional
				// shared with another set keeps its first parent.
				_conditional = value;
				if (_conditional != null && _conditional.Parent == null)
				{
					_conditional.Parent = this;
				}
			}
			get { return _conditional; }
		}
		
        [Optional]
        public string Expr
        {
            set { _expr = value; }
            get { return _expr; }
        }

        [Optional]
        public ConstraintInternal Constraint;

		public override string ToString()
		{
			return ToString("Set");
		}

		internal string ToString(string setIdSuffix)
		{
			string exprStr = ToExprString();
			return ToString(setIdSuffix, exprStr);
		}

		private string ToString(string setIdSuffix, string setDefExpr)
		{
			string setStr;
			// Only a multiple-valued set written as singular is cut down to its first item, e.g.
			// "let $vmSet := (expr)[1]".
			if (IsCardinalityMultiple && WriteExprAsSingular)
			{
				setStr = @"let ${0}{1} := ({2})[1]";
			}
			else
			{
				setStr = @"let ${0}{1} := {2}";
			}
			string ret = string.Format(setStr, Id, setIdSuffix,
				setDefExpr);
			return ret;
		}

		internal string ToExprString()
		{
			ConditionalExpr cond = Conditional;
			// With no conditional the raw Expr is the whole definition, and may be null.
			if (ConditionalExpr.IsUnset(cond))
			{
				return Expr;
			}
			string setInitIfApplicable = TypeConstrainingSetDefnExpr;
            string retStr = cond.ToString(setInitIfApplicable);
			//This bit is required for those properties that are attachments to
			//ProviderDescriptors
			retStr = retStr.Replace("][", " and ");
			return retStr;
		}

		internal static string[] ToUniqueSetDefnClauses(
			EntitySetDescriptor[] entitySetDefns, string setIdSuffix)
		{
			bool checkForExprUniqueness = true;
			return ToSetDefnClauses(entitySetDefns, setIdSuffix, checkForExprUniqueness);
		}

		internal static string[] ToSetDefnClauses(EntitySetDescriptor[] entitySetDefns,
			string setIdSuffix) {
			bool checkForExprUniqueness = false;
			return ToSetDefnClauses(entitySetDefns, setIdSuffix, checkForExprUniqueness);
		}

		private static string[] ToSetDefnClauses(EntitySetDescriptor[] entitySetDefns,
			string setIdSuffix, bool checkForExprUniqueness)
		{
			VirtualInfrastructure.Utils.Set<string> uniqueSetExprs = null;
			if (checkForExprUniqueness)
			{
				uniqueSetExprs = new VirtualInfrastructure.Utils.Set<string>(entitySetDefns.Length);
			}
			List<string> defnClauses = new List<string>(entitySetDefns.Length);
			foreach (EntitySetDescriptor defn in entitySetDefns)
			{
				string setDefnKey = defn.ToExprString();
				if (checkForExprUniqueness)
				{
					// Only the first of several sets with the same expression text is written;
					// later ones are skipped, not renamed.
					if (uniqueSetExprs.Contains(setDefnKey))
					{
						continue;
					}
					uniqueSetExprs.Add(setDefnKey);
				}
				string defnClause = defn.ToString(setIdSuffix, setDefnKey);
				defnClauses.Add(defnClause);
			}
			return defnClauses.ToArray();
		}

        /// <summary>
        /// Returns an subset initializer expression for the selected content path. For
        /// example, if we are cuurently interested in VirtualMachines, this will
        /// return /doc[@type='VirtualMachine']
        /// </summary>
		private string TypeConstrainingSetDefnExpr
        {
            get
            {
                // An explicit Expr takes priority, so _expr is always null below that point and
                // the base set is always /doc.
                if (!string.IsNullOrEmpty(_expr))
				{
                    return _expr;
                }
				SearchServiceInternal searchService = Owner.SearchService;
                string baseSetDefn = _expr ?? "/doc";
                string typeMatchingExpr =
                    CommonXQueryUtils.TypeMatchingDocsExpr(baseSetDefn, EntityType,
					searchService);
                return typeMatchingExpr;
            }
        }

		private string _expr;
		private EntitySetBasedQueryForm _owner;
		private bool? _isCardinalityMultiple;
        private bool? _writeExprAsSingular;
		private ConditionalExpr _conditional;
		private Type _entityType;
	}

	/// <summary>
	/// A conditional expression that contains other conditional expressions, and
	/// can be further organized or structured using Conjoiner.
	/// </summary>
	internal class ConditionalExpr : QueryElement 
	{
		#region Public Members - Dataprops and Methods

		public ConstraintConjoiner? Conjoiner;

		public QueryElement Parent
		{
			get { return _parent; }
			set
			{
				_parent = value;
				if (_parent != null && _entityType == null)
				{
					_entityType = _parent.EntityType;
				}
			}
			
		}

		[Optional]
		public Type EntityType
		{
			get
			{
				if (_entityType == null && _parent != null)
				{
					_entityType = _parent.EntityType;
				}
				return _entityType;
			}
			set
			{
				_entityType = value;
				if (null == value && _parent != null)
				{
					_entityType = _parent.EntityType;
				}
			}
        }

		[Optional]
		public string Expr
		{
			get
			{
				return _expr;
			}
			set
			{
				_expr = value;
			}
		}
		
        [Optional]
        public ConditionalExpr[] SubExprs
		{
			get
			{
				if (_subExprs == null)
					return sEmptyExprArray;
				return _subExprs.ToArray();
			}
		}

		/// <summary>
		/// Adding sets this expression as the child's parent, so the child takes this node's entity
		/// type and owner.
		/// </summary>
		public void AddSubExpr(ConditionalExpr subExpr)
		{
			if (subExpr == null)
			{
				return;
			}
			if (_subExprs == null)
			{
				_subExprs = new List<ConditionalExpr>(2);
			}
			_subExprs.Add(subExpr);
			subExpr.Parent = this;
		}

		public void RemoveSubExpr(ConditionalExpr subExpr)
		{
			// Only a child of this node is removed, and its parent link is cleared.
			if (_subExprs == null || subExpr == null || subExpr.Parent != this)
			{
				return;
			}
			_subExprs.Remove(subExpr);
			subExpr.Parent = null;
		}

		#endregion

		#region Public Overrides

		public override string ToString()
		{
			return ToString(null);
		}

		public string ToString(string setExpr)
		{
            if (String.IsNullOrEmpty(setExpr))
            {
                setExpr = "/doc";
            }
			if (!string.IsNullOrEmpty(_expr))
            {
        		// A set reference such as "$set1" is returned on its own, with no predicate
        		// wrapper.
        		if (ExprDefinesDocSet)
				{
					return _expr;
				}
        		string actualExpr = setExpr;
				// A child whose type differs from its parent's has a type filter applied to the
				// base set before its predicate.
				if (_entityType != null && _parent.EntityType != _entityType)
				{
					actualExpr = CommonXQueryUtils.TypeMatchingDocsExpr(
        				setExpr, _entityType, Owner.SearchService);
				}
        		return string.Format("{0}[{1}]", actualExpr, _expr);
        	}
			if (_subExprs == null || _subExprs.Count == 0)
			{
				return string.Empty;
			}
			if (_subExprs.Count == 1)
			{
				return SubExprs[0].ToString(setExpr);
			}

			// Without a conjoiner the children are ANDed; OR becomes a union with distinct-nodes
			// and AND becomes an intersect chain.
			ConstraintConjoiner conjoiner = Conjoiner ?? ConstraintConjoiner.And;
			List<ConditionalExpr> subsumedConditionals =
				SubsumeSpecialReducibleConditionals(_subExprs, conjoiner);
			string[] subExprStrs = new string[subsumedConditionals.Count];
			int count = 0;
			foreach (ConditionalExpr cond in subsumedConditionals)
			{
				subExprStrs[count++] = cond.ToString(setExpr);
			}
			// Merging can leave a single conditional, which needs no conjoining.
			if (subExprStrs.Length == 1)
			{
				return subExprStrs[0];
			}
			string conjunct;
			string format;
			switch (conjoiner)
			{
				case ConstraintConjoiner.Or:
					conjunct = ", ";
					format = @"distinct-nodes( ({0}) )";
					break;
				case ConstraintConjoiner.And:
				default:
					conjunct = ") intersect (";
					format = @"({0})";
					break;
			}
			string exprListStr = string.Join(conjunct, subExprStrs);
			return string.Format(format, exprListStr);
		}
		#endregion

		#region Helper Functions

        public EntitySetBasedQueryForm Owner
		{
			get
			{
				// The owner is looked up through the parent chain and cached on first read.
				if ( _owner == null && _parent != null)
				{
					_owner = _parent.Owner;
				}
				return _owner;
			}
        }

		/// <summary>
		/// Creates a new list of subsumed conditionals like the following:
		/// collects those conditionals that can be combined by and(...)-ing them,
		/// creates a new conditional that encapsulates these and appends it as the
		/// first element in the list if required. This is done only if the objects'
		/// type (if it has one) is a supertype OR EQUAL to the parent's type.
		/// Requires O(subsumedConditionals.Count) space, so the returned list is
		/// completely independant from the original list of conditionals 
		/// </summary>
		private static List<ConditionalExpr> SubsumeSpecialReducibleConditionals(
			List<ConditionalExpr> conditionals, ConstraintConjoiner conjoiner)
		{
			// Only AND can merge predicates into one; for OR the list itself comes back.
			if (conjoiner != ConstraintConjoiner.And || conditionals == null ||
				conditionals.Count == 0)
			{
				return conditionals;
			}
			List<ConditionalExpr> subsumedConditionals =
				new List<ConditionalExpr>(conditionals.Count);
			List<string> subsumedForAndExprs = new List<string>(conditionals.Count);
			foreach (ConditionalExpr subCond in conditionals)
			{
				if (CanBeCombinedWithOtherAndedExprs(subCond))
				{
					subsumedForAndExprs.Add(subCond.Expr);
				}
				else if (!ConditionalExpr.IsUnset(subCond))
				{
					subsumedConditionals.Add(subCond);
				}
			}
			if (subsumedForAndExprs.Count > 0)
			{
				ConditionalExpr newSubsumingCond = new ConditionalExpr();
				newSubsumingCond.Expr =
					string.Join(" and ", subsumedForAndExprs.ToArray());
				// The merged predicate goes last and has no parent, so it applies to the base set
				// passed in.
				subsumedConditionals.Add(newSubsumingCond);
			}
			return subsumedConditionals;
		}

		/// <summary>
		/// Determines if this expr without nested conditionals or + or | logic
		/// can be safely and-ed together with its sibling conditional exprs,
		/// such that the result is semantically equivalent to applying a set
		/// intersection op with the expr.
		/// </summary>
		/// <remarks>
		/// {@link ConditionalExpr} exprs whose EntityType is nulll will always return
		/// false as once cannot directly assume that's it the same as the parent's type
		/// as conjoined conditional exprs can have varying EntityTypes.
		/// </remarks>
		private static bool CanBeCombinedWithOtherAndedExprs(ConditionalExpr conditional)
		{
			if (ConditionalExpr.IsUnset(conditional))
			{
				return false;
			}
			if (conditional.SubExprs.Length > 0)
			{
				return false;
			}
			if (conditional.ExprDefinesDocSet)
			{
				return false;
			}
			Type condExprType = conditional.EntityType;
			if (condExprType != null && condExprType != typeof(object))
			{
				// A typed child is merged only when its type is the parent's type or one of its
				// supertypes, so a plain AND of predicates filters the same documents as the
				// intersection would.
				Type conditionalParentType = conditional.Parent.EntityType;
				if (conditionalParentType == null)
				{
					return false;
				}
				if (!condExprType.IsAssignableFrom(conditionalParentType))
				{
					return false;
				}
			}
			return true;
		}

		private bool HasDoubleNesting
		{
			get
			{
                if (SubExprs == null)
                {
                    return false;
                }
                foreach (ConditionalExpr subExpr in SubExprs)
				{
					if (subExpr._subExprs != null &&
						subExpr._subExprs.Count > 0)
					{
						return true;
					}
				}
			    return false;
			}
		}

		internal static bool IsUnset(ConditionalExpr conditional)
		{
			if (conditional == null)
			{
				return true;
			}
		    // A node counts as unset only when it has neither an expression nor children; an
		    // empty-string Expr still counts as set.
		    return conditional.Expr == null &&
                    (conditional._subExprs == null || conditional._subExprs.Count == 0);
		}

		internal static ConditionalExpr Clone(ConditionalExpr orig)
		{
			// Shallow copy: the clone shares the child list and parent with the original.
			return (ConditionalExpr)orig.MemberwiseClone();
		}
		#endregion

		#region Other Methods
		internal void Clear()
		{
			if (_subExprs != null)
			{
				_subExprs.Clear();
			}
			Expr = null;
			Conjoiner = null;
			ExprDefinesDocSet = false;
		}

		//The node whose expr is the name of a EntitySetDescriptor in the return clause
		public bool ExprDefinesDocSet;
		#endregion

		#region Private Data

		private QueryElement _parent;
		private Type _entityType;
		private string _expr;
		private EntitySetBasedQueryForm _owner;
		private List<ConditionalExpr> _subExprs;
		private static ConditionalExpr[] sEmptyExprArray = new ConditionalExpr[0];

		#endregion
	}

	/// <summary>
	/// Used just for transporting the Query and Constraint objects to a TaskParticipant
	/// through the QueryConstructionRequest. This class does not proactively participate
	/// in anything though it may appear so.
	/// </summary>
	internal class QueryConstructionContext
	{
        internal QueryConstructionContext() {
        }

        /// <summary>
        /// Copy ctor: makes a new one with values from orig
        /// </summary>
        /// <param name="orig"></param>
        internal QueryConstructionContext(QueryConstructionContext orig) {
            this.Query = orig.Query;
            this.Conditional = orig.Conditional;
            this.Constraint = orig.Constraint;
            this.ReturnEntityProvider = orig.ReturnEntityProvider;
        }

        public EntitySetBasedQueryForm Query;

		public ConditionalExpr Conditional;

		public ConstraintInternal Constraint;

		[Optional]
		public EntitySetDescriptor ReturnEntityProvider;
	}
}
