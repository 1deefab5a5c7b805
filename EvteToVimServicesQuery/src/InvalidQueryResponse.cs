/*
 * Exception holding the HTTP response that Process found invalid, such as an unexpected status or
 * a redirect lacking Location.
 */
using System;
using System.Net;

namespace EvteTo.VimServices.Query
{
   public class InvalidQueryResponse : Exception
   {
      public InvalidQueryResponse()
      {

      }

      public InvalidQueryResponse(HttpWebResponse response)
      {
         _response = response;
      }

      public HttpWebResponse response { get { return _response; } }

      private HttpWebResponse _response;
   }
}
