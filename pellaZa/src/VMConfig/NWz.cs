/*
 * Runs the wizard that builds a new virtual machine for a target host. AddPages registers every
 * page once, and AdjustPages rethreads the disk and OS-installation part of the sequence from the
 * current DiskFlow and OSFlow values. Setting either property with a new value rethreads the pages
 * and rebuilds the TOC. Initialize must run before Model or GetSpec are used, because the view
 * model is only created there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using VpxClientCommon;
using VpxClientCommon.WizardFramework;

using torveTia;
using pellaZa.VMConfig.NWZInternals;

namespace pellaZa.VMConfig
{
    internal class NWz : TocWizard
    {
        public enum DiskFlowKind
        {
            NewDisk,
            ExistingDisk,
            NoDisk,
        }

        public enum OSInstallationKind
        {
            UseMedia,
            NoMedia,
        }

        public readonly HostSystemNode _targetHost;
        private NWzViewModel _model = null;

        private DiskFlowKind _diskFlowKind;
        private OSInstallationKind _osInstallaKind;

        public NWzViewModel Model
        {
            get
            {
                return _model;
            }
        }

        public Vmomi.Vm.ConfigSpec GetSpec()
        {
            // Throws a NullReferenceException if Initialize has not been called yet.
            return _model.GetSpec();
        }

        #region Construction
        public NWz(HostSystemNode targetHost)
        {
            _targetHost = targetHost;
            mTocWidth = 170;

            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = PluginResource.CreateVM_Title;
            this.WzHelpButton.Visible = false;
            this.Icon = PluginResource.application;
        }

        public void Initialize()
        {
            _model = new NWzViewModel();
            _model.InitializeModel(_targetHost);
        }

        public override void AddPages()
        {
            mPages.AddPage(new NWzNameAndLocationPage(this));
            mPages.AddPage(new NWzMemoryPage(this));
            mPages.AddPage(new NWzNetworkPage(this));
            mPages.AddPage(new NWzDiskTypePage(this));
            mPages.AddPage(new NWzNewDiskPage(this));
            mPages.AddPage(new NWzExistingDiskPage(this));
            mPages.AddPage(new NWzOSInstallationPage(this));
            mPages.AddPage(new NWzInstallMediaPage(this));
            mPages.AddPage(new NWzSummaryPage(this));

            // Called only after every page has been added, so that initialization sees the
            // complete set.
            mPages.Initialize();

            // Start off with a new disk and installation media
            _diskFlowKind = DiskFlowKind.NewDisk;
            // The fields are set directly because both already hold their zero defaults; going
            // through the setters would hit the equality check and skip AdjustPages, so it is
            // called once explicitly below.
            _osInstallaKind = OSInstallationKind.UseMedia;

            AdjustPages();
        }
        private void AdjustPages()
        {
            // Builds the ordered page chain from the disk-type page onward. For example, NewDisk
            // with UseMedia gives disk type, new disk, OS installation, install media and summary;
            // ExistingDisk gives disk type, existing disk and summary; NoDisk gives disk type and
            // summary.
            List<Type> neededPages = new List<Type>();

            // We always have these pages
            neededPages.Add(typeof(NWzDiskTypePage));

            // Then we have these pages depending on the disk and OS installation choice
            switch (_diskFlowKind)
            {
                case DiskFlowKind.NewDisk:
                    {
                        neededPages.Add(typeof(NWzNewDiskPage));
                        neededPages.Add(typeof(NWzOSInstallationPage));

                        switch (_osInstallaKind)
                        {
                            case OSInstallationKind.UseMedia:
                                neededPages.Add(typeof(NWzInstallMediaPage));
                                break;
                            // NoMedia leaves out the install media page, so the OS installation
                            // page goes straight to the summary.
                            default:
                                break;
                        }
                    }
                    break;
                case DiskFlowKind.ExistingDisk:
                    neededPages.Add(typeof(pellaZa.VMConfig.NWZInternals.NWzExistingDiskPage));
                    break;
                case DiskFlowKind.NoDisk:
                    // do nothing, no single disk pages needed.
                    break;
            }

            // We always have this page
            neededPages.Add(typeof(NWzSummaryPage));

            // Go to them in order and re-thread them and fixup the TOC
            TocWzPage lastPageNeeded = FindPageByType(neededPages[0]);
            // Rethread is called on each consecutive pair in list order, starting from the
            // disk-type page found before the loop.
            for (int i = 1; i < neededPages.Count; i++)
            {
                // Each needed type must already be registered by AddPages, or this lookup returns
                // null.
                TocWzPage newPageNeeded = FindPageByType(neededPages[i]);
                mPages.Rethread(lastPageNeeded, newPageNeeded);
                lastPageNeeded = newPageNeeded;
            }

            // Recrunch out TOC
            RepopulateToc();
        }

        private TocWzPage FindPageByType(Type pageType)
        {
            TocWzPage targetPage = null;
            // The match is on the exact runtime type, so a subclass of pageType is not found; the
            // result stays null when no page matches.
            mPages.ForAllPages(delegate(TocWzPage page, object cookie)
            {
                if (page.GetType() == pageType)
                {
                    targetPage = page;
                    return true;
                }
                return false;
            },
            null);
            return targetPage;
        }

        public DiskFlowKind DiskFlow
        {
            get
            {
                return _diskFlowKind;
            }
            set
            {
                // Rethreading happens only on a real change, so setting the same value again does
                // nothing.
                if (_diskFlowKind != value)
                {
                    _diskFlowKind = value;
                    AdjustPages();
                }
            }
        }
        public OSInstallationKind OSFlow
        {
            get
            {
                return _osInstallaKind;
            }
            set
            {
                if (_osInstallaKind != value)
                {
                    _osInstallaKind = value;
                    AdjustPages();
                }
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Update the TOC when we're about to activate a page.
        /// </summary>
        protected override void BeforeActivate()
        {
            // ForceRedoAfter is called with the current page before the TOC is refreshed from
            // mPages.
            base.ForceRedoAfter(mPages.CurrentPage);
            mPages.UpdateToc(tocTOC);
        }
        #endregion
    }
}
