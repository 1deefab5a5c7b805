using System;

namespace EvteTo.VimServices.Search.Impl {
   /// <summary>
   /// Turns keyword text into full-text search terms, matching the way results are marked: a
   /// quoted phrase is kept as it is; otherwise the words are ORed and each one matches anywhere
   /// in a value ("web" gives "*web*"), unless it holds a '*' of its own.
   /// </summary>
   internal class XQuerySearchTextTranslatorImpl : Translator {
      public string Translate(string sourceText) {
         string text = sourceText.Trim();
         if (text.StartsWith("\"")) {
            return text;
         }
         string[] words = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
         for (int i = 0; i < words.Length; i++) {
            if (words[i].IndexOf('*') < 0) {
               words[i] = "*" + words[i] + "*";
            }
         }
         return string.Join(" OR ", words);
      }
   }
}
