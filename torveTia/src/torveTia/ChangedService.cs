/*
 * Pairs a service entity with whether it was added or removed.
 */
namespace torveTia
{
   public class ChangedService
   {
      public ChangeType Type;
      public ServiceDetails Entity;

      public enum ChangeType { Add, Remove };
   }
}
