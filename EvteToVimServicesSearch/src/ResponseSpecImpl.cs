/*
 * Response settings for paging, result limits, properties to return and ordering. MaxResultsCount
 * defaults to 100. Once PageSize is set, it follows 20 pages' worth, until MaxResultsCount is
 * assigned explicitly. For example, PageSize 25 gives 500; after MaxResultsCount = 50, later
 * PageSize changes leave it at 50.
 */
using System.Collections.Generic;
using VirtualInfrastructure;
namespace EvteTo.VimServices.Search {
    class ResponseSpecImpl : ResponseSpec {
        const int DEFAULT_MAX_RESULTS_COUNT = 100;
        const int DEFAULT_MAX_PAGE_COUNT = 20;
        int maxResultsCount_ = DEFAULT_MAX_RESULTS_COUNT;
        int? pageSize_;

        bool maxResultsCountSpecified_;
        IList<PropertyPath> propertiesToRetrieve_;
        OrderingCriteria orderingCriteria_;
        
        public int? PageSize {
            get { return pageSize_; }
            set {
                pageSize_ = value;
                // Setting PageSize to null leaves MaxResultsCount unchanged.
                if (!maxResultsCountSpecified_ && pageSize_.HasValue)
                    maxResultsCount_ = DEFAULT_MAX_PAGE_COUNT * pageSize_.Value;
            }
        }

        public int MaxResultsCount {
            get { return maxResultsCount_; }
            set {
                lock (this) {
                    maxResultsCount_ = value;
                    // Marks the limit as explicit so that later PageSize changes stop recomputing
                    // it.
                    maxResultsCountSpecified_ = true;
                }
            }
        }

        public IList<PropertyPath> PropertiesToRetrieve {
            get {
                // The property list and the ordering criteria are created on first read, so
                // callers can fill them directly.
                if (propertiesToRetrieve_ == null) propertiesToRetrieve_ = new List<PropertyPath>();
                return propertiesToRetrieve_;
            }
            set { propertiesToRetrieve_ = value; }
        }

        public OrderingCriteria OrderingCriteria {
            get {
                if (orderingCriteria_ == null) orderingCriteria_ = new OrderingCriteriaImpl();
                return orderingCriteria_;
            }
            set { orderingCriteria_ = value; }
        }
    }
}
