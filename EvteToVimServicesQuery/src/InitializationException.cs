/*
 * Exception type carrying no message, inner exception or extra state.
 */
using System;
namespace EvteTo.VimServices.Query
{
   public class InitializationException : Exception
   {
      public InitializationException()
      {
      }
   }
}
