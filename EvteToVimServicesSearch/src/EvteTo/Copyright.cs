namespace EvteTo
{
    internal class Copyright
    {
        /// <summary>
        /// A year value kept as a string constant, with no date arithmetic applied to it.
        /// </summary>
        public const string END_DATE = "2008";
    }
}
