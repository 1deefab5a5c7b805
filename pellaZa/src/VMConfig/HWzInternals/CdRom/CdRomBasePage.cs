/*
 * Provides a shared base for CD-ROM wizard pages: it exposes the device builder from HWzBasePage
 * as a VirtualCdRomBuilder and owns a components container that InitializeComponent creates and
 * Dispose releases.
 */
using System.ComponentModel;
using VpxClientCommon.WizardFramework;


namespace pellaZa.VMConfig.HWzInternals.CdRom
{
    internal class CdRomBasePage : HWzBasePage
    {

        private Container components = null;

        public CdRomBasePage()
        {
            InitializeComponent();
        }

        public CdRomBasePage(TocWizard myBoss) : base(myBoss)
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Components are released only on an explicit dispose, not during finalization.
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Properties
        protected VirtualCdRomBuilder CdRom
        {
            get
            {
                // The as cast gives null rather than throwing when the builder is some other type,
                // so derived pages must null-check CdRom before using it.
                return GetDeviceBuilder() as VirtualCdRomBuilder;
            }
        }
        #endregion //Properties

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
                        
            //
            // CdRomBasePage
            // 
            this.components = new System.ComponentModel.Container ();
        }
        #endregion
    }
}
