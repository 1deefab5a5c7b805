/*
 * Provides correctness checks whose calls the compiler drops, arguments included, unless the
 * CORRECTNESS symbol is defined; even then, the empty bodies make every check a no-op.
 */
using System.Diagnostics;

namespace torveTia
{
    internal static class CORRECTNESS
    {
        [Conditional("CORRECTNESS")]
        public static void Fail(string message)
        {
        }

        [Conditional("CORRECTNESS")]
        public static void Fail(string format, params object[] args)
        {
        }

        [Conditional("CORRECTNESS")]
        public static void Check(bool assert, string message)
        {
        }
        [Conditional("CORRECTNESS")]
        public static void Check(bool assert, string format, params object[] args)
        {
        }
    }
}
