/*
 * Recovers the ServiceDetails that hang off a service object as auxiliary data. It yields null at
 * each step where the chain breaks.
 */
namespace torveTia {
   using VirtualInfrastructure;
   using VmomiSupport;

   public static class XHMService {
      /// <summary>
      /// Returns null if the service is not an ExtensionServiceAuxData, or if its AuxData is not a
      /// ServiceDetails.
      /// </summary>
      public static ServiceDetails FromVIService(Service service) {
         var xService = service as ExtensionServiceAuxData;
         if (xService != null) {
            return xService.AuxData as ServiceDetails;
         }
         return null;
      }

      public static ServiceDetails FromEntity(ManagedObject mo) {
         return mo != null ? XHMService.FromVIService(mo.Service) : null;
      }
   }
}
