// Stand-in for the host client's view framework (EvteTo.Vim.Ui.Framework): the view and toolbar
// contracts, and the context a view is given (the service and the objects it shows).
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.CustomControls;

namespace EvteTo.Vim.Ui.Framework
{
   public interface VimView
   {
      ViewID ViewID { get; }
   }

   public interface VimToolBar
   {
      /// <summary>Called when the toolbar is put on screen.</summary>
      void ViewActivated();
   }

   /// <summary>The context of a view: the service and the objects it shows.</summary>
   public interface VimContext
   {
      VmomiSupport.Service Service { get; }

      DynamicPropertySet Data { get; }
   }

   public class VimContextImpl : VimContext
   {
      public VmomiSupport.Service Service { get; set; }

      public DynamicPropertySet Data { get; set; }
   }

   public interface DynamicPropertySet
   {
      IList Properties { get; }
   }

   public class DynamicPropertySetImpl : DynamicPropertySet
   {
      private readonly ArrayList mProperties = new ArrayList();

      public IList Properties
      {
         get { return mProperties; }
      }

      public void AddProperty(object property)
      {
         mProperties.Add(property);
      }
   }

   /// <summary>The kinds of object a view wants in its context.</summary>
   public interface DynamicPropertySpec
   {
      IList<System.Type> PropertyIds { get; }
   }

   public class DynamicPropertySpecImpl : DynamicPropertySpec
   {
      private readonly List<System.Type> mIds = new List<System.Type>();

      public IList<System.Type> PropertyIds
      {
         get { return mIds; }
      }

      public void AddPropertyId(System.Type type)
      {
         mIds.Add(type);
      }
   }

   /// <summary>Shown in place of a view while the host is still loading.</summary>
   public class LoadingPropView : UserControl
   {
      public LoadingPropView()
      {
         Label label = new Label();
         label.Text = "Loading...";
         label.TextAlign = ContentAlignment.MiddleCenter;
         label.Dock = DockStyle.Fill;
         Controls.Add(label);
      }
   }
}
