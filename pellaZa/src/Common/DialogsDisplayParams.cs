using System;
using System.Windows.Forms;
using System.Drawing;
using VpxClientCommon.Util;
using VpxClient.Common;

namespace pellaZa.Common
{
    /// <summary>
    /// A light copy of SetDialogDisplayParams in Dialogs.cs or FormDefaults.cs.  
    /// 
    /// That function can only be called from Vic process (not Extension).
    /// Calling those from Extension will cause hang.
    /// </summary>
    public class DialogsDisplayParams
    {
        /// <summary>
        /// Take a Form and set its display parameters.
        /// 
        /// In Vic, this is done from Dialogs.cs or FormDefaults.cs; however,
        /// they are part of the control of Main Vic process.  Calling them from
        /// Extensions will cause hangs.
        /// </summary>
        /// <param name="form">Window to set the display params on.</param>
        public static void SetDialogDisplayParams(Form form)
        {
            try
            {
                // The icon resource is looked up relative to the main application type when it
                // exists, otherwise relative to the form's own type.
                if (Globals.TheApp != null)
                {
                    form.Icon = new Icon(Globals.TheApp.GetType(), "vpxClient.ico");
                }
                else
                {
                    form.Icon = new Icon(form.GetType(), "vpxClient.ico");
                }
                form.StartPosition = FormStartPosition.CenterParent;
                // Hooked up last, so it is skipped if loading the icon throws.
                form.Disposed += new EventHandler(FormDefaults.OnFormDisposed);
                return;
            }
            catch
            {
            }
        }
    }
}
