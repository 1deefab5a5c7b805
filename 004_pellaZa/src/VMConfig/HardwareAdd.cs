namespace pellaZa.VMConfig {
    using System;
    using pellaZa;
    using VpxClientCommon.WizardFramework;

    public enum HardwareImages {
        Memory,
        CPU,
        Floppy,
        CDROM,
        NIC,
        Disk,
        SCSI,
        /// <summary>
        /// Default has the same value as Disk (5), so converting 5 to a name may give either one.
        /// </summary>
        Default = 5
    }

    public enum HardwareRemoveType {
        None,
        Remove,
        RemoveDelete
    }
}
