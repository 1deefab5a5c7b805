/*
 * Hosts a table-of-contents wizard that gathers a conversion job. Initialize builds the
 * CWzViewModel from the source VM, AddPages then creates pages that all share that model, and
 * GetSpec reads the finished spec from it.
 */
using System;

namespace pellaZa.Converter
{
   using System.Windows.Forms;
   using Dorsalix.Converter;
   using pellaZa.Common.WizardModel;
   using pellaZa.Converter.WzInternals;
   using torveTia;
   using VpxClientCommon.WizardFramework;

   internal class ConvertWz : TocWizardEx
   {
      CWzViewModel _model;
      public CWzViewModel Model
      { get { return _model; } }

      public ConversionJobSpec GetSpec()
      {
         // When EarlyExited is set, null is returned instead of the model's spec.
         return EarlyExited ? null : _model.GetSpec();
      }

      public ConvertWz()
      {
         mTocWidth = 170;
         Text = PluginResource.ConvWZ_Title;
         Icon = PluginResource.application;
      }

      public void Initialize(VirtualMachineNode sourceVM)
      {
         _model = new CWzViewModel();
         _model.InitializeModel(sourceVM);
      }

      public override void AddPages()
      {
         // This reads Model.Source, so Initialize must run first; the credentials page is added
         // only for a LiveSourceSpec source.
         if (Model.Source.Value is CWzViewModel.LiveSourceSpec)
            mPages.AddPage(new CWzCredentialsPage(this));
         mPages.AddPage(new CWzNamePage(this));
         mPages.AddPage(new CWzTargetHostPage(this));
         mPages.AddPage(new CWzDatastorePage(this));
         mPages.AddPage(new CWzSummaryPage(this));
         mPages.Initialize();
      }
   }
}
