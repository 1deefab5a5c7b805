/*
 * Supplies placeholder tracing helpers: a shared sink that discards every message, caller and
 * delegate descriptions that always return an empty string, and an argument preprocessor that
 * hands back the same array.
 */
using System;


namespace torveTia
{
    internal static class TraceHelp
    {
        public static readonly object CALLER = new object();

        public static IDbgTraceSink NullSink = new NullDbgSink();

        private class NullDbgSink : IDbgTraceSink
        {
            public void Log(string s)
            {
                // NOP
            }
        }

        public static string GetForeignCaller()
        {
            return "";
        }

        public static string DescribeDelegate(Delegate d)
        {
            return "";
        }

        public static object[] PreprocessArgs(object[] args)
        {
            return args;
        }
    }
}
