using System.Diagnostics;

namespace torveTia
{
    /// <summary>
    /// Because Log is Conditional on INTERNAL_TRACE, call sites are removed entirely unless that
    /// symbol is defined, even for overrides.
    /// </summary>
    internal abstract class DbgTraceLogBase
    {
        // These methods are Conditional. They'll call methods on us
        // only when internal tracing is enabled.
        [Conditional("INTERNAL_TRACE")]
        public abstract void Log(string s);
        [Conditional("INTERNAL_TRACE")]
        public abstract void Log(string format, params object[] args);
    }

    /// <summary>
    /// Every sink below accepts input and discards it; constructor arguments are ignored and
    /// nothing is opened or written.
    /// </summary>
    internal class DbgTraceInProcBufSink : IDbgTraceSink
    {
        public void Log(string s)
        {
            // NOP
        }
    }

    internal class DbgTraceNetTraceSink : IDbgTraceSink
    {
        public void Log(string s)
        {
            // NOP
        }
    }

    internal class DbgTraceMultiSink : IDbgTraceSink
    {
        /// <summary>
        /// The passed sinks are not stored, so logging through this sink reaches none of them.
        /// </summary>
        public DbgTraceMultiSink(params IDbgTraceSink[] sinks)
        {
            // NOP
        }

        // not really virtual -- just an implementation convenience.
        public void Log(string s)
        {
            // NOP
        }
    }

    internal class DbgTraceFileSink : IDbgTraceSink
    {
        public DbgTraceFileSink(string dirName, string logName)
        {
            // NOP
        }

        public void Log(string s)
        {
            // NOP
        }
    }

    /// <summary>
    /// Both overloads discard their input regardless of the name or sink given.
    /// </summary>
    internal class DbgInProcLog : DbgTraceLogBase
    {
        public DbgInProcLog(string logName, IDbgTraceSink sink)
        {
            // NOP
        }

        public override void Log(string s)
        {
            // NOP
        }

        public override void Log(string format, params object[] args)
        {
            // NOP
        }
    }
}
