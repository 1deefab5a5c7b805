/*
 * Lazily yields an endless series of candidate names: the base name alone, then base plus
 * separator plus startSeq, startSeq+1 and so on. Callers must stop enumerating themselves.
 */
using System.Collections.Generic;
using System.Globalization;
using VirtualInfrastructure;

namespace pellaZa.VMConfig
{
    internal static class NameSequenceGenerator
    {
        public static IEnumerable<string> Create(string baseName, int maxLength, string separator, int startSeq)
        {
            string localBaseName;
            string origBaseName = baseName;
            string suffix = "";
            while (true)
            {
                localBaseName = origBaseName;
                if (localBaseName.Length + suffix.Length > maxLength)
                {
                    // Only the base is cut, so the suffix stays whole: base "Server", maxLength 7
                    // and suffix "-2" give "Serve-2".
                    localBaseName = localBaseName.Substring(0, maxLength - suffix.Length);
                }

                yield return localBaseName + suffix;

                suffix = separator + startSeq.ToString(CultureInfo.InvariantCulture);
                startSeq++;
            }
        }
    }
}
