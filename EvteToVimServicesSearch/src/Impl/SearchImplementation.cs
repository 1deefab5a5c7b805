/*
 * Pairs a provider id with a property descriptor, and declares entity-typed query elements owned
 * by a query form.
 */
using System;

namespace EvteTo.VimServices.Search.Impl {

   struct PropertyProviderInfo {
      public string Id;
      public PropertyDescriptor PropertyDescriptor;
   }

   interface QueryElement {
      System.Type EntityType { get; set; }

      EntitySetBasedQueryForm Owner { get; }
   }
}
