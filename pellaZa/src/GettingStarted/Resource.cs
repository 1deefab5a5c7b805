using System;
using System.IO;
using System.Reflection;

namespace pellaZa.Common.Localization
{
   /// <summary>
   /// Serves the plug-in's embedded HTML pages to the browser control. A page is named by its
   /// path under the plug-in ("Getting_Started\Page.html"); the files of its folder (the page,
   /// its siblings and their shared script) are written to a folder under the temp directory, so
   /// that the page's relative links resolve, and the page's file URL is returned.
   /// </summary>
   public static class Resource
   {
      private const string PREFIX = "pellaZa.";

      public static string GetEmbeddedHtmlResourceUrl(string file)
      {
         string relative = file.Replace('\\', '/');
         string folder = Path.GetDirectoryName(relative).Replace('\\', '/');
         string resourcePrefix = PREFIX + (folder.Length == 0 ? "" : folder.Replace('/', '.') + ".");
         string targetDir = Path.Combine(Path.Combine(Path.GetTempPath(), "pellaZa"), folder);
         Directory.CreateDirectory(targetDir);

         Assembly assembly = typeof(Resource).Assembly;
         foreach (string name in assembly.GetManifestResourceNames())
         {
            if (!name.StartsWith(resourcePrefix, StringComparison.Ordinal) || name.Length == resourcePrefix.Length)
            {
               continue;
            }
            string fileName = name.Substring(resourcePrefix.Length);
            if (fileName.IndexOf('.') == fileName.LastIndexOf('.'))
            {
               using (Stream input = assembly.GetManifestResourceStream(name))
               using (Stream output = File.Create(Path.Combine(targetDir, fileName)))
               {
                  input.CopyTo(output);
               }
            }
         }

         string path = Path.Combine(targetDir, Path.GetFileName(relative));
         if (!File.Exists(path))
         {
            throw new FileNotFoundException("No embedded page " + file, file);
         }
         return new Uri(path).AbsoluteUri;
      }
   }
}
