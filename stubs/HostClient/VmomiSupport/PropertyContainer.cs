// Stand-in for the host client's session layer (VmomiSupport): the base of the meta types that build property
// paths ("summary.config.name") below a managed-object or data type.
using System;
using VirtualInfrastructure;

namespace VmomiSupport
{
   /// <summary>A property path that names a structured value; its members extend the path.</summary>
   public class PropertyContainer : PropertyPath
   {
      public PropertyContainer(Type provider, string path) : base(provider, path) { }

      /// <summary>The type the whole path starts from.</summary>
      protected Type _Provider { get { return Provider; } }

      /// <summary>The path so far ("" at the root).</summary>
      protected string _Path { get { return ToPathString(); } }

      /// <summary>The separator before a member's name: "." below the root, "" at it.</summary>
      protected string _Resolver { get { return ToPathString().Length == 0 ? "" : "."; } }

      /// <summary>The type this container names.</summary>
      protected virtual Type GetMyType() { return null; }

      public override Type PropertyType { get { return GetMyType(); } }

      /// <summary>The quoted key of an element of a keyed array: ["key"] (a managed object by its id).</summary>
      public static string QK(object key)
      {
         ManagedObject mo = key as ManagedObject;
         return "[\"" + (mo != null ? mo.Id : Convert.ToString(key, System.Globalization.CultureInfo.InvariantCulture)) + "\"]";
      }
   }
}
