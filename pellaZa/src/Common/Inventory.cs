using VirtualInfrastructure;

namespace pellaZa.Common
{
    /// <summary>
    /// Tells which kind of inventory node a managed object of the extension stands for.
    /// </summary>
    internal static class Inventory
    {
        public enum Types
        {
            Unknown,
            Root,
            HostSystem,
            VirtualMachine
        }

        public static Types GetType(ManagedObject entity)
        {
            if (entity is Dorsalix.ServiceInstance)
            {
                return Types.Root;
            }
            if (entity is Dorsalix.HostSystem)
            {
                return Types.HostSystem;
            }
            if (entity is Dorsalix.VirtualMachine)
            {
                return Types.VirtualMachine;
            }
            return Types.Unknown;
        }
    }
}
