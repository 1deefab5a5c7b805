/*
 * A page of result items, with its page number and the search that produced it.
 */
using System.Collections.Generic;
namespace EvteTo.VimServices.Search {
    class ResultsPageImpl : ResultsPageInternal {
        private static readonly List<ResultItemInternal> EmptyReadonlyResultList = new List<ResultItemInternal>(0);
        SearchInstance ResultsPage.Search { get { return Search; } }
        int ResultsPage.PageNumber { get { return PageNumber; } }
        /// <summary>
        /// The interface view copies the items into a new array.
        /// </summary>
        ResultItem[] ResultsPage.Results { get { return Results.ToArray(); } }

        public SearchInstance Search { 
            get { return search_; } 
            set { search_ = value; } 
        }

        public int PageNumber { 
            get { return pageNumber_; } 
            set { pageNumber_ = value; } 
        }

        public List<ResultItemInternal> Results { 
            // When no list is assigned, reads return one shared static empty list.
            get { return results_ ?? EmptyReadonlyResultList; } 
            set { results_ = value; } 
        }
        SearchInstance search_;
        int pageNumber_;
        List<ResultItemInternal> results_; 
    }
}
