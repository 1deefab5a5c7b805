namespace EvteTo.VimServices.Search {
   /// <summary>
   /// Input and output are both strings, so one rule's result can be fed to the next.
   /// </summary>
   public interface TranslationRule {
      string Apply(string text);
   }

   /// <summary>
   /// Translates source text to a language's textual representation.
   /// </summary>
   public interface Translator {
      /// <summary>
      /// Translates source text to this language's textual representation.
      /// </summary>
      /// <param name="sourceText">The source text to be translated.</param>
      string Translate(string sourceText);
   }
}
