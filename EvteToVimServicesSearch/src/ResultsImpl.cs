/*
 * Pages of results for one search. Pages are loaded all at once through Impl.Utils.NewResults and
 * cached, and are then served by page number. Both the synchronous and the thread-pool retrievals
 * run under a lock on this object, so they share the cache and the last-returned page number.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using EvteTo.VimServices.Search.Impl;
namespace EvteTo.VimServices.Search {
    class ResultsImpl : ResultsInternal {
        SearchInstance Results.Search { get { return Search; } }

        public int AvailablePageCount { get { return availablePageCount_; } }

        public ResultsRequest RetrievePage(int? pageNumber) {
            lock (this) {
                ResultsRequestInternal request = new ResultsRequestImpl();
                request.PageOwner = this;
                // Pages are reloaded on every call until a cached page has actually been returned.
                // A load failure is reported in the request's Error and leaves an empty page set.
                if (!pageNumLastReturned_.HasValue) {
                    try {
                        cachedPages_ = Impl.Utils.NewResults(this);
                    } catch (Exception ex) {
                        request.Error = ex;
                        cachedPages_ = new Dictionary<int, ResultsPage>(0);
                    }
                    availablePageCount_ = cachedPages_.Count;
                }
                if (!pageNumber.HasValue) {
                    // A null page number means the page after the last one returned, capped at the
                    // last page. With 4 pages and page 2 last returned, it gives 3; at page 3 it
                    // stays 3. Before any page has been returned it gives 0.
                    if (pageNumLastReturned_.HasValue) pageNumber = Math.Min(pageNumLastReturned_.Value + 1, availablePageCount_ - 1);
                    else pageNumber = 0;
                }
                ResultsPage r;
                // A number at or beyond the page count yields a new empty page and does not move
                // the last-returned position.
                if (pageNumber >= availablePageCount_) r = Impl.Utils.NewEmptyResultsPage(this, pageNumber.Value);
                else {
                    pageNumLastReturned_ = pageNumber;
                    r = cachedPages_[pageNumber.Value];
                }
                request.ResultsPage = r;
                return request;
            }
        }

        ResultsRequest Results.RetrievePage(int? pageNumber, ResultsListener notifiee) {
            // Returns a request at once, and the thread pool fills in its page and error later
            // before notifying the listener.
            SyncNotifier<ResultsRequest> notifier = new NotifyHandler<ResultsRequest>(notifiee.Invoke);
            ResultsRequestInternal asyncRequest = new ResultsRequestImpl();
            asyncRequest.PageOwner = this;
            ThreadPool.QueueUserWorkItem(delegate {
                try {
                    ResultsRequest r = RetrievePage(pageNumber);
                    asyncRequest.ResultsPage = r.ResultsPage;
                    asyncRequest.Error = r.Error;
                    notifier.Notify(asyncRequest);
                } catch (Exception ex) { Log.Trace(ex); }
            });
            return asyncRequest;
        }
        
        public SearchInstanceInternal Search {
            get { return search_; }
            set { search_ = value; }
        }

        public int? TotalResultsCount {
            get { return totalResultsCount_; }
            set { totalResultsCount_ = value; }
        }
        SearchInstanceInternal search_;
        int? totalResultsCount_;
        int availablePageCount_;
        int? pageNumLastReturned_;
        IDictionary<int, ResultsPage> cachedPages_;
    }
}
