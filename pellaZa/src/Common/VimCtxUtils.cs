using VirtualInfrastructure;
using EvteTo.Vim.Ui.Framework;

namespace pellaZa.Common
{
    /// <summary>
    /// Builds the view context for one managed object: its service and the object itself.
    /// </summary>
    internal static class VimCtxUtils
    {
        public static VimContext Build(ManagedObject mo)
        {
            VimContextImpl context = new VimContextImpl();
            DynamicPropertySetImpl data = new DynamicPropertySetImpl();
            if (mo != null)
            {
                context.Service = mo.Service;
                data.AddProperty(mo);
            }
            context.Data = data;
            return context;
        }
    }
}
