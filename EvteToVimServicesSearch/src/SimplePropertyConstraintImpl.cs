using System;
using VirtualInfrastructure;
using EvteTo.VimServices.Search.Impl;
namespace EvteTo.VimServices.Search {
    // Used to constrain instances of its spec's search target type by the value of a particular 
    // (possibly nested) property of the instances. For example:
    // * When the search target is Topo.Hosts and the (simple) property is name, this class 
    //   represents constraints of the form (directly derived from the vVise syntax doc):
    //   * [name binop string1 ...] -- binop can be one of =,!=,=^,!=^,=~,!=~
    //   * [name contains string1 ...]
    // * When the search target is Topo.Hosts and the nested property is [info.hardware.systemInfo.vendor],
    //   this class represents constraints of the form (not yet supported):
    //   * [info.hardware.systemInfo.vendor contains string1 ...]
    class SimplePropertyConstraintImpl : ConstraintImpl, SimplePropertyConstraintInternal {

        public override Type SearchTarget {
            get { return base.SearchTarget; } 
            set {
                // Once a property path is set, the search target is fixed to the path's provider
                // and this setter does nothing.
                if (objectProperty_ != null) return; 
                base.SearchTarget = value;
            }
        }

        public PropertyPath ObjectProperty {
            get { return objectProperty_; }
            set {
                // Clearing the path drops it without touching the spec or the target.
                if (value == null) {
                    objectProperty_ = value;
                    return;
                }
                if (Spec != null)
                    SearchService.StartupService.VIDebug.Assert(Spec.SearchTarget == value.Provider, "Property path doesn't match the spec's search target type");
                objectProperty_ = value;
                base.SearchTarget = objectProperty_.Provider;
                // A fresh descriptor targeting the provider replaces any earlier spec.
                ConstraintDescriptorInternal spec = new ConstraintDescriptorImpl();
                spec.Owner = SearchService;
                spec.SearchTarget = SearchTarget;
                Spec = spec;
            }
        }

        public ComparisonOperator ComparisonOperator {
            get { return comparisonOperator_; }
            set { comparisonOperator_ = value; }
        }

        public object[] ComparativeValues {
            get { return comparativeValues_; }
            set { comparativeValues_ = value; }
        }

        PropertyPath objectProperty_;
        ComparisonOperator comparisonOperator_;
        object[] comparativeValues_;
    }
}
