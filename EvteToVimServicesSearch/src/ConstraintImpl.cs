/*
 * Base constraint that holds a descriptor, parameter values, an optional parent and links to a
 * search instance and search service. The search service can be written three ways: directly, as
 * the Source of an assigned search instance, or as the Owner of an assigned spec. The last write
 * wins. The explicit interface members forward to virtual members, so subclass overrides apply
 * through the interfaces too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VirtualInfrastructure;
using EvteTo.VimServices.Search.Impl;
namespace EvteTo.VimServices.Search {
    class ConstraintImpl : ConstraintInternal {
        ConstraintDescriptor Constraint.Spec {
            get { return Spec; }
        }
        IDictionary<ConstraintTokenDescriptor, object> Constraint.ParamValues {
            get { return ParamValues; }
        }
        public virtual Type SearchTarget {
            // An explicitly set target comes first, then the spec's target, then typeof(object)
            // when the spec has no target.
            get { return searchTarget_ ?? Spec.SearchTarget ?? typeof(object); }
            set { searchTarget_ = value; }
        }
        public SearchInstanceInternal SearchInstance {
            get { return searchInstance_; }
            set {
                searchInstance_ = value;
                // Assigning a search instance adopts its Source as the search service; assigning
                // null leaves the service unchanged.
                if (searchInstance_ != null) searchService_ = searchInstance_.Source;
            }
        }

        public SearchServiceInternal SearchService {
            get { return searchService_; }
            set { searchService_ = value; }
        }

        [Optional]
        public ConstraintInternal ParentConstraint {
            get { return parentConstraint_; }
            set { parentConstraint_ = value; }
        }

        public virtual ConstraintDescriptorInternal Spec {
            get { return spec_; }
            set {
                spec_ = value;
                // A spec with no Owner leaves the current search service unchanged.
                if (spec_ != null && spec_.Owner != null)
                    searchService_ = spec_.Owner;
            }
        }

        public virtual IDictionary<ConstraintTokenDescriptor, object> ParamValues {
            get {
                // The dictionary is created on first read, so callers can add entries to the
                // returned object directly.
                if (paramValues_ == null) paramValues_ = new Dictionary<ConstraintTokenDescriptor, object>();
                return paramValues_;
            }
            set { paramValues_ = value; }
        }

        // Do not hide override ToString
        public override string ToString() {
            string descr;
            // Help text takes priority over the target's type name, and the default ToString is
            // used only when neither is available.
            if (spec_ != null && !string.IsNullOrEmpty(spec_.HelpText)) descr = spec_.HelpText;
            else if (searchTarget_ != null) descr = searchTarget_.Name;
            else descr = base.ToString();
            // Parameter values are appended after " -- " only when at least one is present.
            if (paramValues_ != null && paramValues_.Count > 0)
                descr = string.Format("{0}{1}{2}", descr, " -- ", Impl.Utils.ToString(paramValues_));
            return descr;
        }

        SearchInstanceInternal searchInstance_;
        SearchServiceInternal searchService_;
        ConstraintInternal parentConstraint_;
        ConstraintDescriptorInternal spec_;
        IDictionary<ConstraintTokenDescriptor, object> paramValues_;
        Type searchTarget_;
    }
}
