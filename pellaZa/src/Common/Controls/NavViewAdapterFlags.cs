/*
 * Bit flags that callers can OR together: the six Allow values sit in the low bits, and the two
 * conversion values sit at 0x10000 and 0x20000.
 */
namespace pellaZa.Common.Controls {
    using System;
    using System.Windows.Forms;

    [Flags]
    internal enum NavViewAdapterFlags {
        AllowDatacenter = 1,
        AllowVMFolder = 2,
        AllowHost = 4,
        AllowCluster = 8,
        AllowResPool = 0x10,
        AllowComputeRes = 0x20,
        Datacenter2VMFolder = 0x10000,
        ComputeRes2Host = 0x20000
    }

}
