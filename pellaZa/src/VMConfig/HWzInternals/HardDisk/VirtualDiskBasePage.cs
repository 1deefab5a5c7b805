/*
 * Base for hard-disk wizard pages: sets their help context and exposes the device builder as a
 * VirtualDiskBuilder.
 */
namespace pellaZa.VMConfig.HWzInternals.HardDisk
{
    internal class VirtualDiskBasePage : HWzBasePage
    {
        public VirtualDiskBasePage()
        {
            mPageContextID = "HelpBrowser_ADDHW_HARDDISK";
        }
        protected VirtualDiskBuilder DiskBuilder
        {
            get { return (VirtualDiskBuilder)GetDeviceBuilder(); }
        }
    }
}
