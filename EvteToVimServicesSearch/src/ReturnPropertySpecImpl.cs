/*
 * Pairs a provider id with a property descriptor to be returned.
 */
using VirtualInfrastructure;
namespace EvteTo.VimServices.Search {
    class ReturnPropertySpecImpl : ReturnPropertySpecInternal {
        public string ProviderId {
            get { return providerId_; }
            set { providerId_ = value; }
        }
        public PropertyDescriptor PropertyDescriptor {
            get { return propertyDescriptor_; }
            set { propertyDescriptor_ = value; }
        }
        // Do not hide override ToString
        public override string ToString() {
            // Without a provider id the default ToString is used, even if a descriptor is set;
            // with an id but no descriptor, only the id is shown.
            if (providerId_ == null) return base.ToString();
            if (propertyDescriptor_ == null) return providerId_;
            return string.Format("{0} : {1}", providerId_, propertyDescriptor_);
        }

        string providerId_;
        PropertyDescriptor propertyDescriptor_;

    }
}
