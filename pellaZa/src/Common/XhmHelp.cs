using System;
using System.Resources;
using System.Diagnostics;
using VpxClientCommon.Util;
using System.Windows.Forms;
using System.ComponentModel;

namespace pellaZa.Common
{
    /// <summary>
    /// Provide a central place to help display the main Help page within the 
    /// .chm file. 
    /// </summary>
    public class XhmHelp
    {
        #region Construction Declerations

        /// <summary>
        /// Maps context ids to help page urls held in the plug-in's resources.
        /// </summary>
        static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(PluginResource));
        #endregion


        #region Public Methods

        /// <summary>
        /// Opens the default help page.
        /// </summary>
        public static void NavigateTo()
        {
            OpenHelp(PluginResource.HelpBrowser_DefaultPage);
        }

        /// <summary>
        /// We want to use this only for overall help!!!
        /// </summary>
        /// <param name="url">The html page to display. If url is null or empty string (""), the default xHM page is displayed</param>
        public static void NavigateTo(string url)
        {
            // Null or empty falls back to the default page.
            if (string.IsNullOrEmpty(url))
            {
                NavigateTo();
                return;
            }
            OpenHelp(url);
        }

        /// <summary>
        /// We pass a string as the last parameter
        /// </summary>
        /// <param name="targetID">
        /// Use Extensions.ContextId (The Context Id passed into the Context Help APIs as a target link) to open the 
        /// specified page from the Help File    
        /// </param>
        public static void NavigateToTarget(string targetID)
        {
            // An id with no string resource gives null, which opens the default page.
            string url = resourceManager.GetObject(targetID) as string;
            NavigateTo(url);
        }
        #endregion

        #region Service methods
        private static void OpenHelp(string url)
        {
            try
            {
                // Hands the url to the shell, which opens it in the associated program.
                Process.Start(url);
            }
            catch (Win32Exception win32Exception)
            {
                //ErrorCode for no browser (ms InternetExplorer may have been removed)
                //Determined in try/catch test only by testing for HTML and URL
                switch (win32Exception.ErrorCode)
                {
                    // Only this error code opens the built-in browser; other Win32 errors are
                    // ignored silently.
                    case -2147467259: //ErrorCode for no browser installed!!! (determined through mts testing)
                        HelpBrowser browser = new HelpBrowser(url);
                        browser.Show();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors other than Win32 ones are shown as a message and not rethrown.
                Dialogs.ShowError(ex.Message);
            }
        }
        #endregion
    }
}
