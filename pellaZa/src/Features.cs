/*
 * Compile-time feature switches, and all three are constant false.
 */
namespace pellaZa {
    using VpxClientCommon;

    internal static class Features {
        public const bool SCVMM = false;
        public const bool HostConsole = false;
        public const bool VMConsole = false;
    }
}
