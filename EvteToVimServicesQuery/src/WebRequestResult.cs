/*
 * Outcome of one HTTP call: request, response, redirect target and any recorded error.
 */
using System;
using System.Net;
namespace EvteTo.VimServices.Query
{
   internal class WebRequestResult
   {
      public HttpWebRequest Request;
      public HttpWebResponse Response;
      public String RedirectedUrl;
      public Exception Error;
   }

}
