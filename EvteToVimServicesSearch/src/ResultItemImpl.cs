/*
 * One search hit: the matched object, its retrieved property values, and descriptors of the
 * properties that matched.
 */
using System.Collections.Generic;
using VirtualInfrastructure.Utils;
namespace EvteTo.VimServices.Search {
    class ResultItemImpl : ResultItemInternal {
        private static readonly PropertyDescriptor[] EmptyReadonlyPropertyList = new PropertyDescriptor[0];
        object ResultItem.MatchedObject { get { return MatchedObject; } }
        /// <summary>
        /// The interface view returns a copy as an array. When the list was never created it
        /// returns one shared empty array, so reading through the interface does not allocate the
        /// list.
        /// </summary>
        PropertyDescriptor[] ResultItem.MatchedProperties { get { 
            return matchedProperties_ == null ? EmptyReadonlyPropertyList : matchedProperties_.ToArray(); 
        } }
        public SearchInstanceInternal Search { get { return search_; } set { search_ = value; } }
        public object MatchedObject {
            get { return matchedObject_; }
            set { matchedObject_ = value; }
        }

        public ReadOnlyList<PropertyValue> Properties {
            get { return properties_; }
            set { properties_ = value; }
        }
        public List<PropertyDescriptor> MatchedProperties {
            get {
                // The public getter creates the list on first read, so callers can add matched
                // properties to it directly.
                if (matchedProperties_ == null) matchedProperties_ = new List<PropertyDescriptor>();
                return matchedProperties_;
            }
            set { matchedProperties_ = value; }
        }
        SearchInstanceInternal search_;
        object matchedObject_;
        ReadOnlyList<PropertyValue> properties_;
        List<PropertyDescriptor> matchedProperties_; 
    }
}
