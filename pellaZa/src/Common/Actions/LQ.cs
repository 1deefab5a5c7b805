namespace pellaZa.Common.Actions
{
    using System.Collections;
    using System.Collections.Generic;

    internal static class LQ
    {
        public static bool Any(IEnumerable s)
        {
            if (s != null)
            {
                // Returns on the first element without reading further, so a null or empty
                // sequence gives false.
                foreach (object item in s)
                {
                    return true;
                }
            }
            return false;
        }

        public static T SingleOrDefault<T>(IEnumerable<T> src)
        {
            if (src == null)
            {
                return default(T);
            }
            using (IEnumerator<T> enumerator = src.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    T current = enumerator.Current;
                    // A second element makes the result default rather than throwing, the same as
                    // for an empty sequence.
                    if (!enumerator.MoveNext())
                    {
                        return current;
                    }
                }
            }
            return default(T);
        }
    }
}
