/*
 * Holds a display label; ToString returns that label, which may be null.
 */
namespace EvteTo.VimServices.Search {
    class TokenValueDescriptorImpl : TokenValueDescriptorInternal, TokenValueDescriptor {
        // Do not hide override ToString
        public override string ToString() { return label_; }
        #region TokenValueDescriptor Members

        public string Label {
            get { return label_; }
            set { label_ = value; }
        }

        #endregion
        string label_;
    }
}
