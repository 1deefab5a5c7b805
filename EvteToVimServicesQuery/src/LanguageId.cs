namespace EvteTo.VimServices.Query
{
	//
	// Abstract query method ids
	//
	public enum LanguageId
	{ 
      /// <summary>
      /// The numeric values are set explicitly; keep them if they are stored or sent anywhere.
      /// </summary>
      Url = 3,
      NaiveXQuery = 1,
      OptimizedXQuery = 2,
      Generic = 0
	};
}
