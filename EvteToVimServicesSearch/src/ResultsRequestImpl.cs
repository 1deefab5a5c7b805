/*
 * The outcome of a page retrieval: the owning results, the page, and any exception raised while
 * loading, which can accompany an empty page.
 */
using System;
namespace EvteTo.VimServices.Search {
    class ResultsRequestImpl : ResultsRequestInternal {
        public Results PageOwner {
            get { return pageOwner_; }
            set { pageOwner_ = value; }
        }

        public ResultsPage ResultsPage {
            get { return resultsPage_; }
            set { resultsPage_ = value; }
        }

        public Exception Error {
            get { return error_; }
            set { error_ = value; }
        }
        private Results pageOwner_;
        private ResultsPage resultsPage_;
        private Exception error_;
    }
}
