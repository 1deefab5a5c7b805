/*
 * Message-less exception that Utils throws when required metadata XML is missing.
 */
namespace EvteTo.VimServices.Query 
{

   using System;

   public class InvalidConstraintMetadata : System.Exception  
   {
      public InvalidConstraintMetadata()
      {
      }

   }     

}
