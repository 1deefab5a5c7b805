/*
 * Holds a principal, role id, entity and group flag together as one value.
 */
namespace pellaZa.Permissions {
    using Vmomi;

    internal struct PermissionId {
        public string Principal;
        public int RoleId;
        public ManagedEntity Entity;
        public bool Group;
    }
}
