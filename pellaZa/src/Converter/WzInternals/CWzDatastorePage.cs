/*
 * Wizard page for picking a datastore on the host already chosen in the shared model. Each time
 * the page is shown, it takes the current host's list from a per-host cache, or clears the list
 * and starts an asynchronous query. The query's callback filters the result through the model,
 * caches it and fills the list if the result is still relevant. DSChecker allows moving on only
 * while a datastore is selected, and ValidateData writes that choice back into the model.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VpxClientCommon.Util;
using Vmomi;
using pellaZa.Common;
using pellaZa.Common.Controls;
using pellaZa.Common.WizardModel;
using torveTia;
using static VpxClientCommon.VpxDebug;
using VpxClientCommon.WizardFramework;

namespace pellaZa.Converter.WzInternals
{
   internal class CWzDatastorePage : CWzPageBase
   {
      /// <summary>
      /// Keeps Pass in step with the list's selection. The constructor runs the handler once, so
      /// Pass is right before any selection event fires.
      /// </summary>
      class DSChecker : Checker
      {
         public DSChecker(UserControlDatastores ctrl)
         {
            ctrl.SelectedDatastoreChanged += SelectedDatastoreChanged;
            SelectedDatastoreChanged(ctrl, null);
         }

         void SelectedDatastoreChanged(object sender, EventArgs e)
         {
            UserControlDatastores uc = (UserControlDatastores)sender;
            Pass = uc.SelectedDatastoreInfo != null;
         }
      }

      // Reloading list can be expensive, currently we have no way to replace it safely (only clear),
      // so keep multiple lists in case we have to show many.
      HostSystem _currentHost = null;
      Dictionary<HostSystem, List<DatastoreInfoObj>> _dsInfos = new Dictionary<HostSystem, List<DatastoreInfoObj>>();

      private System.ComponentModel.IContainer components = null;
      private UserControlDatastores lstDatastores;

      public CWzDatastorePage()
      {
         InitializeComponent();
      }

      public CWzDatastorePage(ConvertWz owner)
         : base(owner)
      {
         InitializeComponent();

         mTitle = PluginResource.ConvWZ_Datastore_Title;
         mSubtitle = PluginResource.ConvWZ_Datastore_Subtitle;
         mTocEntry = PluginResource.ConvWZ_Datastore_TocTitle;
      }

      protected override void OnPageInitialize()
      {
         AddChecker(new CWzDatastorePage.DSChecker(lstDatastores));
      }

      protected override void OnPageShown()
      {
         _currentHost = Model.Host.Value;
         List<DatastoreInfoObj> dss;
         if (_dsInfos.TryGetValue(_currentHost, out dss))
            // Already loaded
            lstDatastores.Initialize(dss);
         else
         {
            // Clearing first keeps a previous host's datastores off screen while the new query
            // runs.
            lstDatastores.Clear();
            try
            {
               DatastoreInfoObj.GetDSInfo(Model.Host.Value, DSInfoRetrieved);
               // Set only after GetDSInfo returns without throwing, so a query that fails to start
               // leaves no loading indicator behind.
               lstDatastores.Loading = true;
            }
            catch (Exception e)
            {
               Dialogs.ShowException(e);
            }
         }
      }

      public override void OnBack()
      {
         // A query still in flight is not cancelled; its callback still caches the result but
         // checks IsActive before touching the list.
         lstDatastores.Loading = false;
      }

      void DSInfoRetrieved(AsyncCallbackData<List<DatastoreInfoObj>> data)
      {
         HostSystem requestHost = (HostSystem)data.AuxData;

         // The result is shown only if this page is active and the host hasn't changed since the
         // request. Example: show host A, go back before A's list arrives, pick host B and return.
         // A's late result has requestHost A != _currentHost B, so it is cached under A and B's
         // list is left alone.
         bool reqv = IsActive && requestHost == _currentHost;

         if (data.Error == null)
         {
            // Save off the list of returned data so we don't need to do the same query multiple times for
            // the same Host
            List<DatastoreInfoObj> filteredList = Model.FilterUsableDatastores(data.Result);
            _dsInfos[requestHost] = filteredList;

            if (reqv)
            {
               lstDatastores.Loading = false;
               lstDatastores.Initialize(filteredList);
            }
         }
         else
         {
            // Errors from stale requests are only traced, not shown to the user.
            if (reqv)
               Dialogs.ShowException(data.Error);
            else
               VpxClientCommon.VpxDebug.Log.Trace(data.Error);
         }
      }

      public override PageValidationResult ValidateData()
      {
         Model.Datastore.ValidateAndSet(lstDatastores.SelectedDatastoreInfo.Datastore);
         return PageValidationResult.Success;
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CWzDatastorePage));
         this.lstDatastores = new UserControlDatastores();
         this.SuspendLayout();
         // 
         // lstDatastores
         // 
         resources.ApplyResources(this.lstDatastores, "lstDatastores");
         this.lstDatastores.Name = "lstDatastores";
         // 
         // CWzDatastorePage
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.lstDatastores);
         this.Name = "CWzDatastorePage";
         this.ResumeLayout(false);
      }
   }
}
