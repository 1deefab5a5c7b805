// Stand-in for the host client's session layer (VmomiSupport): privilege ids and the ids of the host API's
// privileges that the plug-in names.
using System;

namespace VmomiSupport
{
   /// <summary>The id of a privilege, e.g. "VirtualMachine.Interact.PowerOn".</summary>
   [Serializable]
   public class PrivilegeId
   {
      public PrivilegeId(string value) { Value = value; }
      public string Value { get; private set; }
      public static implicit operator PrivilegeId(string value) { return new PrivilegeId(value); }
      public override bool Equals(object obj) { PrivilegeId p = obj as PrivilegeId; return p != null && p.Value == Value; }
      public override int GetHashCode() { return (Value ?? "").GetHashCode(); }
      public override string ToString() { return Value; }
   }

   /// <summary>The host API's privileges, by the group path of their ids.</summary>
   public static class PrivilegeIds
   {
      public static class Authorization
      {
         public static readonly PrivilegeId ModifyPermissions = new PrivilegeId("Authorization.ModifyPermissions");
         public static readonly PrivilegeId ModifyRoles = new PrivilegeId("Authorization.ModifyRoles");
         public static readonly PrivilegeId ReassignRolePermissions = new PrivilegeId("Authorization.ReassignRolePermissions");
      }

      public static class Datastore
      {
         public static readonly PrivilegeId AllocateSpace = new PrivilegeId("Datastore.AllocateSpace");
         public static readonly PrivilegeId Browse = new PrivilegeId("Datastore.Browse");
         public static readonly PrivilegeId Delete = new PrivilegeId("Datastore.Delete");
         public static readonly PrivilegeId DeleteFile = new PrivilegeId("Datastore.DeleteFile");
      }

      public static class Host
      {
         public static class Config
         {
            public static readonly PrivilegeId Storage = new PrivilegeId("Host.Config.Storage");
         }
      }

      public static class Network
      {
         public static readonly PrivilegeId Assign = new PrivilegeId("Network.Assign");
      }

      public static class Resource
      {
         public static readonly PrivilegeId AssignVMToPool = new PrivilegeId("Resource.AssignVMToPool");
      }

      public static class VirtualMachine
      {
         public static class Config
         {
            public static readonly PrivilegeId AddNewDisk = new PrivilegeId("VirtualMachine.Config.AddNewDisk");
            public static readonly PrivilegeId AddRemoveDevice = new PrivilegeId("VirtualMachine.Config.AddRemoveDevice");
            public static readonly PrivilegeId AdvancedConfig = new PrivilegeId("VirtualMachine.Config.AdvancedConfig");
            public static readonly PrivilegeId RemoveDisk = new PrivilegeId("VirtualMachine.Config.RemoveDisk");
            public static readonly PrivilegeId Resource = new PrivilegeId("VirtualMachine.Config.Resource");
            public static readonly PrivilegeId Settings = new PrivilegeId("VirtualMachine.Config.Settings");
         }

         public static class Inventory
         {
            public static readonly PrivilegeId Create = new PrivilegeId("VirtualMachine.Inventory.Create");
         }
      }
   }
}
