/*
 * Holds an ordering type and the properties the ordering applies to.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;
namespace EvteTo.VimServices.Search {
    class OrderingCriteriaImpl : OrderingCriteria {
        public OrderingType Type {
            get { return type_; }
            set { type_ = value; }
        }

        public IList<PropertyPath> ApplicableProperties {
            get {
                // The list is created on first read, so callers can add properties to the returned
                // list directly.
                if (applicableProperties_ == null) applicableProperties_ = new List<PropertyPath>();
                return applicableProperties_;
            }
            set { applicableProperties_ = value; }
        }
        OrderingType type_;
        IList<PropertyPath> applicableProperties_;
    }
}
