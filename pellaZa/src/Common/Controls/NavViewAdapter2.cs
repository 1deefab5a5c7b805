namespace pellaZa.Common.Controls {
    using System;
    using VirtualInfrastructure;
    using VpxClientCommon;

    /// <summary>
    /// Follows a navigation tree while Active and gives the selection a page may use: the flags say
    /// which kinds of entity are accepted, and may turn a datacenter into its virtual machine
    /// folder or a standalone compute resource into its host. Anything else selects nothing.
    /// </summary>
    internal class NavViewAdapter2 {
        private readonly NavView mNavView;
        private readonly NavViewAdapterFlags mFlags;
        private bool mActive;
        private ManagedObject mSelectedObject;

        public event EventHandler SelectionChanged;

        public NavViewAdapter2(NavView navView, NavViewAdapterFlags flags) {
            mNavView = navView;
            mFlags = flags;
            mNavView.SelectionChanged += OnNavViewSelectionChanged;
        }

        /// <summary>
        /// Turning it on takes over the tree's current selection.
        /// </summary>
        public bool Active {
            get { return mActive; }
            set {
                mActive = value;
                if (mActive) {
                    OnNavViewSelectionChanged(mNavView, EventArgs.Empty);
                }
            }
        }

        public ManagedObject SelectedObject {
            get { return mSelectedObject; }
        }

        private void OnNavViewSelectionChanged(object sender, EventArgs e) {
            if (!mActive) {
                return;
            }
            mSelectedObject = Adapt(mNavView.SelectedObject);
            if (SelectionChanged != null) {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        private ManagedObject Adapt(ManagedObject mo) {
            if (mo is Vmomi.Datacenter && Has(NavViewAdapterFlags.Datacenter2VMFolder)) {
                mo = (ManagedObject)Get(mo, typeof(Vmomi.Datacenter), "vmFolder", typeof(Vmomi.Folder));
            }
            else if (mo is Vmomi.ComputeResource && !(mo is Vmomi.ClusterComputeResource)
                     && Has(NavViewAdapterFlags.ComputeRes2Host)) {
                ManagedObjectArray hosts = Get(mo, typeof(Vmomi.ComputeResource), "host", typeof(ManagedObjectArray)) as ManagedObjectArray;
                mo = hosts != null && hosts.Count == 1 ? hosts[0] as ManagedObject : null;
            }
            return Allowed(mo) ? mo : null;
        }

        private bool Allowed(ManagedObject mo) {
            if (mo is Vmomi.Folder) {
                // The inventory's root folder holds datacenters, not virtual machines.
                return Has(NavViewAdapterFlags.AllowVMFolder) && !mo.Equals(mo.Service.Inventory.RootFolder);
            }
            if (mo is Vmomi.Datacenter) {
                return Has(NavViewAdapterFlags.AllowDatacenter);
            }
            if (mo is Vmomi.HostSystem) {
                return Has(NavViewAdapterFlags.AllowHost);
            }
            if (mo is Vmomi.ClusterComputeResource) {
                return Has(NavViewAdapterFlags.AllowCluster);
            }
            if (mo is Vmomi.ComputeResource) {
                return Has(NavViewAdapterFlags.AllowComputeRes);
            }
            if (mo is Vmomi.ResourcePool) {
                return Has(NavViewAdapterFlags.AllowResPool);
            }
            return false;
        }

        private bool Has(NavViewAdapterFlags flag) {
            return (mFlags & flag) == flag;
        }

        private static object Get(ManagedObject mo, Type provider, string wireName, Type type) {
            return mo.InvokePropertyGet(new PropertyPath(provider, wireName, type));
        }
    }
}
