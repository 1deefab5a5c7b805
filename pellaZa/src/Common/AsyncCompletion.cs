using VirtualInfrastructure;
using VpxClientCommon.Util;

namespace pellaZa.Common
{
    /// <summary>
    /// Return handlers for calls whose result nobody waits for: Handler shows a failure to the
    /// user, SilentHandler only traces it.
    /// </summary>
    internal static class AsyncCompletion
    {
        public static readonly MethodInvocationReturnHandler Handler = delegate(MethodInvocation mi)
        {
            if (mi.Error != null)
            {
                Dialogs.ShowException(mi.Error);
            }
        };

        public static readonly MethodInvocationReturnHandler SilentHandler = delegate(MethodInvocation mi)
        {
            if (mi.Error != null)
            {
                torveTia.Logger.Log.Trace(mi.Error);
            }
        };
    }
}
