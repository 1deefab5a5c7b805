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

    /// <summary>Index of a hardware row's icon in the hardware column's images (ConfigEditor.BuildColumnImages).</summary>
    public enum ImageIndex {
        HWMemory = HardwareImages.Memory,
        HWCPU = HardwareImages.CPU,
        HWFloppy = HardwareImages.Floppy,
        HWCDROM = HardwareImages.CDROM,
        HWNIC = HardwareImages.NIC,
        HWDisk = HardwareImages.Disk,
        HWSCSI = HardwareImages.SCSI
    }

    /// <summary>Columns of the editor's hardware list.</summary>
    public enum ColumnIndex {
        EName,
        Summary
    }

    /// <summary>Columns of the editor's options list.</summary>
    public enum Column {
        Name,
        Summary
    }

    /// <summary>Rows of the editor's options list, in the order PopulateOptions adds them.</summary>
    public enum OptionsList {
        General
    }

    public enum HardwareRemoveType {
        None,
        Remove,
        RemoveDelete
    }
}
