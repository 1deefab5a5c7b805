/*
 * Base class for the conversion wizard's pages. It gives them typed access to the owning ConvertWz
 * and its shared CWzViewModel, plus a checker tied to a navigation adapter's selection.
 */
using System;
using System.Windows.Forms;
using pellaZa.Common;
using pellaZa.Common.Controls;
using pellaZa.Common.WizardModel;
using VirtualInfrastructure;


namespace pellaZa.Converter.WzInternals
{
   internal class CWzPageBase : TocWzPageEx
   {
      protected ConvertWz Wizard
      { get { return (ConvertWz)mWizard; } }

      /// <summary>
      /// Returns null instead of throwing when no wizard is attached.
      /// </summary>
      protected CWzViewModel Model
      { get { return Wizard != null? Wizard.Model : null; } }

      protected CWzPageBase() {}

      protected CWzPageBase(ConvertWz owner) : base(owner) {}

      protected class NavViewAdapterChecker : TocWzPageEx.Checker
      {
         readonly Predicate<ManagedObject> _extraFilter;

         public NavViewAdapterChecker(NavViewAdapter2 adapter)
            : this(adapter, null)
         { }

         public NavViewAdapterChecker(NavViewAdapter2 adapter, Predicate<ManagedObject> extra)
         {
            _extraFilter = extra;
            adapter.SelectionChanged += AdapterSelectionChanged;
            AdapterSelectionChanged(adapter, null);
         }

         /// <summary>
         /// Pass is false with no selection; otherwise the optional extra filter decides, and with
         /// no filter any selection passes. The constructor calls this once, so Pass starts out
         /// correct.
         /// </summary>
         void AdapterSelectionChanged(Object sender, EventArgs e)
         {
            NavViewAdapter2 nv = (NavViewAdapter2)sender;
            if (nv.SelectedObject == null)
               Pass = false;
            else
               Pass = _extraFilter != null ? _extraFilter(nv.SelectedObject) : true;
         }
      }
   }
}
