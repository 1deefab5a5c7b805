// Stand-in for the host client's utility library (VirtualInfrastructure.Utils): resource, string and web helpers.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

namespace VirtualInfrastructure.Utils
{
   public static class ResourceUtils
   {
      /// <summary>Loads the XML resource "ns.name" (or "ns.name.xml") embedded in the calling assembly.</summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static XmlDocument LoadXmlResource(string ns, string name)
      {
         Assembly assembly = Assembly.GetCallingAssembly();
         string resource = ns + "." + name;
         Stream stream = assembly.GetManifestResourceStream(resource) ??
                         assembly.GetManifestResourceStream(resource + ".xml");
         if (stream == null)
         {
            throw new FileNotFoundException("Resource not found: " + resource, resource);
         }
         using (stream)
         {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(stream);
            return doc;
         }
      }
   }

   public static class StringOps
   {
      /// <summary>
      /// The text between the first opening mark and its matching closing mark (nested pairs
      /// are kept inside), or null when there is none.
      /// </summary>
      public static string FirstQuotedWord(string text, char open, char close)
      {
         int start = text.IndexOf(open);
         if (start < 0)
         {
            return null;
         }
         int depth = 0;
         for (int i = start; i < text.Length; i++)
         {
            if (text[i] == open)
            {
               depth++;
            }
            else if (text[i] == close && --depth == 0)
            {
               return text.Substring(start + 1, i - start - 1);
            }
         }
         return null;
      }

      public static string CapFirstChar(string text)
      {
         if (string.IsNullOrEmpty(text))
         {
            return text;
         }
         return char.ToUpperInvariant(text[0]) + text.Substring(1);
      }
   }

   public static class WebRequestPatch
   {
      /// <summary>URLs whose requests are sent without pre-authentication.</summary>
      private static readonly SyncSet<Uri> _authenticatedUrls = new SyncSet<Uri>();

      public static HttpWebRequest CreateHttpWebRequest(Uri uri)
      {
         HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
         if (_authenticatedUrls.Contains(uri))
         {
            request.PreAuthenticate = false;
         }
         return request;
      }
   }
}
