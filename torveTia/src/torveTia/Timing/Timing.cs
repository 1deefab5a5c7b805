/*
 * Internal timing contracts: one yields the absolute time of the next event, the other a numeric
 * current value. Both are advanced step by step and can be reset.
 */
namespace torveTia.Timing {
   using System;
   using System.Net.Sockets;

   using VirtualInfrastructure.Utils;

   using VirtualInfrastructure;

   interface IAbsTiming {
      /// <summary>
      /// Nullable, so there may be no next event.
      /// </summary>
      DateTime? NextEvent { get; }
      void Advance();
      void Reset();
   }

   interface ITiming {
      Double Current { get; }
      void Advance();
      void Reset();
   }
}
