using System;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using EvteTo.CustomControls;
using VpxClientCommon;
using VpxClientCommon.Util;
using Util = VpxClientCommon.Util;
using pellaZa.Common.Localization;
using EvteTo.Vim;

namespace pellaZa.GettingStarted
{
    /// <summary>
    /// Summary description for HtmlView
    /// </summary>
    public class HtmlViewBase : ViewData
    {
        private const int MAX_ATTEMPTS = 5;

        protected object[] mDisabledMethods;

        private string mHtmlPageVarName;

        private bool mHtmlLoaded = false;

        private bool mHTMLCommandsStale = false;

        private int mCreateHtmlViewAttempts = 0;

        public HtmlViewBase()
        {
            InitializeComponent();
        }

        public override void OnFirstVimContext()
        {

            // Plug in our object to call back with before
            // doing anything else so that we get all load
            // related callbacks
            mHtmlView.ScriptingObject = this;

            base.OnFirstVimContext();
        }

        public override void ViewActivated()
        {
            base.ViewActivated();

            // Rebind when the view is activated if refresh is
            // required. We need to do this every time the view
            // is activated since HTML won't update if not active,
            // and also it saves us from automatically refreshing
            // HTML and closing off the possibility for system
            // idle to occur when the HTML is loading
            InvokeOutstandingJavascriptMethods();
        }


        #region Web Browser Load Callback Methods
        // These methods are called by the page in order to
        // zero in on an occurence where we know
        // script can be run. Also is used to transmit
        // the page variable to us, a variable we expect
        // the template page to define that we can call
        // to invoke script on.

        public void JavaScriptLoaded(object pageVarName)
        {
            // A null name is ignored, so a page that never supplies one never gets commands.
            if (null == pageVarName)
            {
                return;
            }

            // Throws InvalidCastException if the page passes a non-string value.
            mHtmlPageVarName = (string)pageVarName;

            // The page may report its variable name and its load in either order; whichever
            // callback comes second sends the commands.
            if (mHtmlLoaded)
            {
                CallPageLoadedJavascriptMethods();
            }
        }


        public void HtmlLoaded()
        {
            mHtmlLoaded = true;

            // An empty name counts as not yet reported, the same as in InvokeJavascriptMethod.
            if (!string.IsNullOrEmpty(mHtmlPageVarName))
            {
                CallPageLoadedJavascriptMethods();
            }
        }

        public void CloseTab()
        {
            // The type key is the full runtime class name with ".ObjectType" added, so each
            // subclass closes its own tab type.
            string type = GetType().ToString() + ".ObjectType";
            CloseTabForType(type);
        }

        protected virtual string GetParameter()
        {
            return null;
        }


        protected void CloseTabForType(String type)
        {
            string hintReason = "GettingStarted.HtmlViewBase.CloseHint";

            string message = PluginResource.GettingStarted_HtmlViewBase_CloseHint;
            string parameter = GetParameter();
            // The close hint is formatted only when a parameter is given, so a message with
            // placeholders is shown unformatted otherwise.
            if (!string.IsNullOrEmpty(parameter))
            {
                message = String.Format(message, parameter);
            }
            string caption = PluginResource.GettingStarted_HtmlViewBase_CloseHint_Caption;
            // Cancel is the default button, so the tab is disabled only on an explicit OK;
            // hintReason is the key for this hint dialog.
            DialogResult result = Util.DialogBox.ShowHintDialog(MessageBoxIcon.Warning,
                MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2,
                message, caption, hintReason, DialogResult.OK);

            if (result == DialogResult.OK)
            {
                // Close yourself off
                ((PropViewBase)Parent).DisableTab(this);
            }
        }

        #endregion


        #region Context Switching

        protected override void CleanupManagedObjectRelatedData()
        {
            // With no managed object there is nothing to clear; pending data and the stale flag
            // are kept.
            if (ManagedObject == null) return;
            mDisabledMethods = null;

            mHTMLCommandsStale = false;

            base.CleanupManagedObjectRelatedData();
        }


        #endregion

        #region Event Handlers
        protected virtual void mHtmlView_Navigating(WebBrowserNavigatingEventArgs e)
        {
            // Note(s) for sub-classers:
            // 
            // This function doesn't try to determine whether this
            // is the main page that would trigger script to be
            // loaded, and there are many reasons for that. But for
            // example, onLoaded is called by page script and then
            // page script requests script to be loaded via this
            // function. It's ok to try to interpet this request as
            // our request since there's no way for us to know any
            // better and we need to clear out our javascript context
            // as what we're invoking can be outdated.
        }

        protected virtual void mHtmlView_Navigated(WebBrowserNavigatedEventArgs e)
        {
            // Whenever we navigate to a new page, we must reset page
            // variable to null, and make loaded false, so that we can pick up
            // the page from loaded handler etc.

            mHtmlPageVarName = null;
            mHtmlLoaded = false;
        }
        #endregion

        protected void NavigateTo(string file)
        {
            try
            {
                mHtmlView.NavigateToURL(Resource.GetEmbeddedHtmlResourceUrl(file));
            }
            catch (Exception e)
            {
                // Navigation failures are only logged; the view keeps its current page and load
                // state.
                this.Log.Trace("An exception occurred whilst trying to navigate to html file " + file, e);
            }
        }

        protected virtual void LoadHtml()
        {
            // Subclasses should call
            // NavigateTo("MyPagename.html");
            // after doing any cleanup and setup necessary
        }


        protected virtual void InvokeOutstandingJavascriptMethods()
        {
            // Invoke any outstanding script, if any
            if (mHTMLCommandsStale && mHtmlLoaded && !string.IsNullOrEmpty(mHtmlPageVarName))
            {
                // All three conditions must hold; otherwise the commands stay stale until a later
                // activation or load.
                SetHTMLCommands();
            }
        }

        protected virtual void CallPageLoadedJavascriptMethods()
        {
            // Call your javascript methods available when a
            // page is loaded
            SetHTMLCommands();
        }

        protected virtual InvokeJavascriptResult SetHTMLCommands()
        {
            // Commands are sent only after a subclass has set mDisabledMethods; until then callers
            // get null, the same as when sending was deferred.
            if (null == mDisabledMethods)
            {
                // We have no data to send yet
                return null;
            }

            return InvokeJavascriptMethod(
                "disabledMethodsChange",
                null,
                new Object[] { mDisabledMethods },
                null
            );
        }


        protected InvokeJavascriptResult InvokeJavascriptMethod(
            string methodName,
            Object[] scalarArgs,
            Object[] listArgs,
            Object[] hashArgs
        )
        {
            VpxDebug.Assert(!string.IsNullOrEmpty(methodName), "Called InvokeJavascriptMethod with no method name");
            try
            {
                // If we don't have valid context to do anything
                // with, don't even bother.
                if (!Visible || !mHtmlLoaded || string.IsNullOrEmpty(mHtmlPageVarName))
                {
                    // Marking the commands stale lets ViewActivated or the next page load send
                    // them once the view is visible and the page is ready, instead of losing them.
                    mHTMLCommandsStale = true;
                    this.Log.Trace("Could not execute javascript command " + methodName
                        + " as webbrowsercontrol was not visibile or HTML page was not fully loaded");
                    return null;
                }

                Object[] createParams = new Object[2];
                createParams[0] = mHtmlPageVarName;
                createParams[1] = methodName;

                // Script calls go through a per-call context: create it on the page object, add
                // scalar, list and hash arguments, then execute it. A null id means the page could
                // not build a context, so nothing is sent and the stale flag is left as it was.
                Object execId = mHtmlView.Document.InvokeScript(
                    "$DotNetCreateContext",
                    createParams
                );

                if (null == execId)
                {
                    this.Log.Trace("Could not create javascript context for method " + methodName
                                + " using javascript object " + mHtmlPageVarName);
                    return null;
                }

                Object[] newArgs;
                if (null != scalarArgs)
                {
                    // The context id always goes first, so 2 scalars become 3 arguments.
                    newArgs = new Object[scalarArgs.Length + 1];
                    newArgs[0] = execId;
                    scalarArgs.CopyTo(newArgs, 1);
                    mHtmlView.Document.InvokeScript(
                        "$DotNetAddScalarParams",
                        newArgs
                    );
                }

                Object[] newList;
                if (null != listArgs)
                {
                    foreach (Object listParam in listArgs)
                    {
                        // Only arrays are sent; each is passed as execId followed by its elements,
                        // e.g. an array of 3 becomes 4 arguments. Other values are skipped
                        // silently.
                        if (listParam is Array)
                        {
                            // A typed array that is not an object array, such as int[], gives null
                            // here and throws on Length below.
                            Object[] l = (listParam as Object[]);
                            newList = new Object[l.Length + 1];
                            newList[0] = execId;
                            l.CopyTo(newList, 1);

                            mHtmlView.Document.InvokeScript(
                                "$DotNetAddListParam",
                                newList
                            );
                        }
                    }
                }

                Object[] newHash;
                if (null != hashArgs)
                {
                    foreach (Object hashParam in hashArgs)
                    {
                        if (hashParam is Array)
                        {
                            Object[] h = (hashParam as Object[]);
                            newHash = new Object[h.Length + 1];
                            newHash[0] = execId;
                            h.CopyTo(newHash, 1);

                            mHtmlView.Document.InvokeScript(
                                "$DotNetAddHashParam",
                                newHash
                            );
                        }
                    }
                }

                Object[] execParams = new Object[1];
                execParams[0] = execId;

                Object result = mHtmlView.Document.InvokeScript(
                    "$DotNetExecContext",
                    execParams
                );

                // If we got here, we did not attempt to re-try, so we can
                // safely reset the outstanding stale data now
                mHTMLCommandsStale = false;
                mCreateHtmlViewAttempts = 0;
                // Error is null on success; failures give Error set or a null result.
                return new InvokeJavascriptResult(result, null);
            }
            catch (UnauthorizedAccessException ex)
            {

                // Any exceptions are bad really - whilst a method may have thrown an
                // unauthorized error, we are still in a bad mode so we need to attempt
                // to recreate ourselves from scratch when the user next triggers
                // any event to run script
                this.Log.Trace("An error occured while trying to execute a javascript command", ex);
                mHTMLCommandsStale = true;
                // The counter rises only on this path and returns to zero after any call that
                // completes, so it counts failures in a row. On the fifth in a row it resets
                // without a rebuild, letting a later failure start a new round of up to four
                // rebuilds.
                mCreateHtmlViewAttempts++;
                if (mCreateHtmlViewAttempts < MAX_ATTEMPTS)
                {
                    this.Log.Trace("Attempting to rebuild the webbrowser control");
                    // The rebuild reloads the page, and the stale flag set above makes the
                    // commands be sent again once the new page reports both load callbacks.
                    AttemptRecreateHtmlView();
                }
                else
                {
                    this.Log.Trace("Giving up rebuilding the webbrowser control");
                    mCreateHtmlViewAttempts = 0;
                }
                return new InvokeJavascriptResult(null, ex);
            }
        }

        private void AttemptRecreateHtmlView()
        {
            try
            {
                // The old control is detached, unhooked and disposed before the new one is made,
                // so events from the old page cannot reset the load state of the new one.
                Controls.Remove(mHtmlView);
                mHtmlView.Navigating -= new HtmlView.OnNavigating(mHtmlView_Navigating);
                mHtmlView.Navigated -= new HtmlView.OnNavigated(mHtmlView_Navigated);
                mHtmlView.Dispose();
                mHtmlView = null;
                mHtmlView = new HtmlView();
                mHtmlView.AutoScroll = true;
                mHtmlView.AutoSize = true;
                mHtmlView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                mHtmlView.Dock = System.Windows.Forms.DockStyle.Fill;
                // Same setup as InitializeComponent; any change to the designer settings must be
                // copied here or the rebuilt control will differ.
                mHtmlView.DocumentText = "<HTML></HTML>\0";
                mHtmlView.Location = new System.Drawing.Point(0, 0);
                mHtmlView.Name = "mHtmlView";
                mHtmlView.Size = new System.Drawing.Size(100, 100);
                mHtmlView.TabIndex = 1;
                mHtmlView.Navigating += new HtmlView.OnNavigating(mHtmlView_Navigating);
                mHtmlView.Navigated += new HtmlView.OnNavigated(mHtmlView_Navigated);

                Controls.Add(mHtmlView);
            }
            catch (Exception e)
            {
                this.Log.Trace("An exception occured while trying to rebuild the webbrowser control", e);
                return;
            }
            // Only reached when the rebuild succeeded; the scripting object is set before LoadHtml
            // so the new page's load callbacks reach this view.
            mHtmlView.ScriptingObject = this;
            LoadHtml();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected EvteTo.CustomControls.HtmlView mHtmlView;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mHtmlView = new EvteTo.CustomControls.HtmlView();
            this.SuspendLayout();
            //
            // mHtmlView
            //
            this.mHtmlView.AutoScroll = true;
            this.mHtmlView.AutoSize = true;
            this.mHtmlView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mHtmlView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mHtmlView.DocumentText = "<HTML></HTML>\0";
            this.mHtmlView.Location = new System.Drawing.Point(0, 0);
            this.mHtmlView.Name = "mHtmlView";
            this.mHtmlView.Size = new System.Drawing.Size(100, 100);
            this.mHtmlView.TabIndex = 1;
            this.mHtmlView.Navigating += new EvteTo.CustomControls.HtmlView.OnNavigating(this.mHtmlView_Navigating);
			this.mHtmlView.Navigated += new EvteTo.CustomControls.HtmlView.OnNavigated(this.mHtmlView_Navigated);
            //
            // HtmlViewBase
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mHtmlView);
            this.Name = "HtmlViewBase";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        protected class InvokeJavascriptResult
        {
            public readonly Object Result;
            public readonly Exception Error;

            public InvokeJavascriptResult(Object result, Exception error)
            {
                this.Result = result;
                this.Error = error;
            }
        }
    }
}
