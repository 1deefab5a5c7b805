/*
 * Turns a query response into batches of matches. The constructor keeps the response stream unless
 * Utils reports a null-match response, in which case there is no stream and every batch is empty.
 * GetMatches creates one streaming XML reader on first use and keeps it, so successive calls walk
 * the same stream forward, each taking up to max item elements; the reader closes itself, and the
 * stream with it, once it reaches the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using VirtualInfrastructure.Utils;

namespace EvteTo.VimServices.Query
{
   internal class ResultSetImpl : ResultSet
   {
      private const string ITEM_TAG = "item";

      public ResultSetImpl(WebResponse response, QueryService queryService)
      {
         _queryService = queryService;
         _response = response;
         _responseUrl = _response.ResponseUri.AbsoluteUri;
         bool nullResponse = Utils.IsNullMatchResponse(response);

         if (nullResponse)
         {
            return;
         }
         _stream = _response.GetResponseStream();
      }

      public MatchedResults
         GetMatches(int max)
      {
         if (_xmlReader == null && _stream != null)
         {
            // The reader owns the stream (CloseInput) and is kept, so a later GetMatches call
            // continues from where the previous one stopped.
            _xmlReader = XmlReader.Create(_stream, READER_SETTING);
         }

         return MatchesFrom(_xmlReader, max, _queryService.Diagnostics.Log);
      }

      private static MatchedResults MatchesFrom(XmlReader reader,
                                                int max, Logger log)
      {
         // Empty result both when no stream exists and after an earlier call closed the reader at
         // end of input.
         if (reader == null || reader.ReadState == ReadState.Closed)
         {
            return new MatchedResultsImpl(new List<Match>(0), null);
         }

         List<Match> matches = new List<Match>(max);
         Exception error = null;

         // Skips ahead to the next item start tag; on later calls this passes over whatever lies
         // between the last item read and the next one.
         while ((reader.ReadState == ReadState.Initial ||
                 reader.ReadState == ReadState.Interactive) &&
                !(reader.IsStartElement() && reader.LocalName.Equals(ITEM_TAG)))
         {
            reader.Read();
         }
         // Example: with five items and max 3, the first call returns three, the second two and
         // closes the reader, and a third gets an empty result.
         while (matches.Count < max &&
                (reader.ReadState != ReadState.EndOfFile &&
                 reader.ReadState != ReadState.Error))
         {
            try
            {
               if (reader.IsStartElement() && reader.LocalName.Equals(ITEM_TAG))
               {
                  if (matches.Count == 0)
                  {
                     log.Trace("dequeuing the first item from the search query results", Log.TraceType.Xacml);
                  }
                  // ReadOuterXml returns the item's markup and moves past its end, so the loop
                  // advances without a separate Read.
                  String xml = reader.ReadOuterXml();
                  matches.Add(new MatchImpl(xml));
               }
               else
               {
                  reader.Read();
               }
            }
            catch (Exception e)
            {
               // The caught exception is kept, a later one replacing it, and returned with the
               // matches read so far.
               error = e;
            }
         }

         // Closing at end of input also closes the stream through CloseInput and leaves the reader
         // Closed for the next call.
         if (reader.ReadState == ReadState.EndOfFile)
         {
            reader.Close();
         }

         return new MatchedResultsImpl(matches, error);
      }

      private static MatchedResults MatchesFrom(XmlDocument xmlDoc, int max)
      {
         // Here max only sizes the list; every item child of the root is added.
         List<Match> matches = new List<Match>(max);
         Exception error = null;
         // The result wraps the same list, so items added below appear in it.
         MatchedResults results = new MatchedResultsImpl(matches, error);

         if (xmlDoc == null)
         {
            return results;
         }

         XmlElement root = xmlDoc.DocumentElement;
         XmlNodeList nodes = root.SelectNodes("./" + ITEM_TAG);

         foreach (XmlNode n in nodes)
         {
            Match m = new MatchImpl(n);
            matches.Add(m);
         }

         return results;
      }

      private MatchedResults ExtractMatchesUsingXmlDoc(int max)
      {

         StreamReader reader = new StreamReader(_stream);
         string xmlData = reader.ReadToEnd();

         XmlDocument xmlDoc = new XmlDocument();
         // With no resolver, loading does not fetch external entities or DTDs.
         xmlDoc.XmlResolver = null;
         xmlDoc.LoadXml(xmlData);
         MatchedResults results = MatchesFrom(xmlDoc, max);
         reader.Close();
         return results;
      }

      private static String ToString(Stream stream)
      {
         Encoding utf8 = Encoding.GetEncoding("utf-8");
         StreamReader reader = new StreamReader(stream, utf8);

         // Reads in 256-character blocks, appending only the characters actually read.
         char[] block = new char[256];
         String str = String.Empty;
         while (!reader.EndOfStream)
         {
            int read = reader.Read(block, 0, 256);
            String strBlock = new string(block, 0, read);
            str += strBlock;
         }
         return str;
      }

      static ResultSetImpl()
      {
         READER_SETTING = new XmlReaderSettings();
         READER_SETTING.IgnoreComments = true;
         READER_SETTING.IgnoreProcessingInstructions = true;
         // Fragment conformance lets the reader accept more than one top-level element; CloseInput
         // ties the stream's lifetime to the reader.
         READER_SETTING.ConformanceLevel = ConformanceLevel.Fragment;
         READER_SETTING.CloseInput = true;
      }

      private static XmlReaderSettings READER_SETTING;

      QueryService _queryService;
      String _responseUrl;
      WebResponse _response;
      private Stream _stream;
      private XmlReader _xmlReader;
   }
}
