using System.Windows.Forms;
using Vmomi.Vm.Device;

namespace pellaZa.VMConfig
{
   /// <summary>
   /// The page of a device that no other page claims (IDE or PCI controllers and the like): it
   /// shows the device's summary and offers nothing to edit. HPSCSICntrl builds on it.
   /// </summary>
   public class DefaultHardwarePage : HardwarePage
   {
      private Label mLblSummary;

      public DefaultHardwarePage()
      {
         InitializeComponent();
      }

      public DefaultHardwarePage(ConfigEditor ce, VirtualDevice device)
         : base(ce, device)
      {
         InitializeComponent();
      }

      /// <summary>The fallback takes any device.</summary>
      public static new bool HandlesDevice(VirtualDevice dev)
      {
         return true;
      }

      public override string NewDeviceName()
      {
         return mDevice.GetType().Name;
      }

      public override void Activate(object token)
      {
         base.Activate(token);
         mLblSummary.Text = SummarizeDevice();
      }

      private void InitializeComponent()
      {
         this.mLblSummary = new Label();
         this.SuspendLayout();
         this.mLblSummary.Location = new System.Drawing.Point(8, 8);
         this.mLblSummary.Size = new System.Drawing.Size(360, 40);
         this.mLblSummary.Name = "mLblSummary";
         this.Controls.Add(this.mLblSummary);
         this.ResumeLayout(false);
      }
   }
}
