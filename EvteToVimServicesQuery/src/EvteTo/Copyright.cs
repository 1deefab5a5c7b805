/*
 * Declares one string constant, END_DATE, in the EvteTo namespace.
 */
namespace EvteTo {
  class Copyright
  {
     public const string END_DATE = "2008";
  }    
}
