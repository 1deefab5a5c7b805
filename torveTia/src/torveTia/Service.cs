/*
 * Describes one connected extension service: its connection state, its endpoints, its inventory
 * and permissions, and the feature flags it supports. Listeners can subscribe to changes in
 * connection status.
 */
namespace torveTia {
   using System;
   using System.Security.Cryptography.X509Certificates;
   using Vmomi;
   using VirtualInfrastructure;
   using VirtualInfrastructure.Utils;

   using VmomiSupport;

   /// <summary>
   /// Marked with Flags, so feature values combine bitwise. Baseline is zero and therefore means
   /// that no optional feature is set; Conversion is tested with a mask check such as (Features
   /// &amp; XhmFeatures.Conversion) != 0.
   /// </summary>
   [Flags()]
   public enum XhmFeatures {
      Baseline = 0,
      Conversion = 1
   }

   /// <summary>
   /// Inventory and Permissions hang off this interface, and XHMService recovers it from a
   /// service's auxiliary data.
   /// </summary>
   public interface ServiceDetails {
      bool IsConnected { get; }
      VmomiSupport.Service ExtensionService { get; }
      VmomiSupport.VcService VCService { get; }
      Uri ExtensionUrl { get; }
      string VCServerUrl { get; }
      InventoryData Inventory { get; }
      XhmFeatures Features { get; }
      XhmVolatileData VolatileData { get; }
      Exception ServiceError { get; }
      Dorsalix.ServiceInstance ExtensionSI { get; }
      Dorsalix.ServiceInstanceContent ExtensionSC { get; }
      PermissionsService Permissions { get; }
      event NotifyHandler<ServiceDetails> ConnectionStatusChangedListener;
      bool Active { get; set; }
   }
}
