/*
 * Shows the editor page for a device that has already been marked as removed. HandlesDevice always
 * returns false, so the device type never selects this page. Activate asserts that the token's
 * spec is tagged as a removal and fills in the labels. It shows the Remove/Delete choice only for
 * the RemoveDelete removal type, pre-selects it from the token's current file operation, and asks
 * the editor to refresh the summary. OnOpChanged runs only while mIsActivated is set, and writes
 * the user's choice back through MarkToDelete or MarkToRemove.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VpxClientCommon;





using pellaZa;

namespace pellaZa.VMConfig
{
	public class HPRemoved : HardwarePage
	{
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Label labelRemoveOk;
      private System.Windows.Forms.RadioButton radRemove;
      private System.Windows.Forms.RadioButton radDelete;
      private System.Windows.Forms.GroupBox grpRemovalOps;
      private System.Windows.Forms.Label labelCancel;

      public static bool HandlesDevice( Vmomi.Vm.Device.VirtualDevice dev )
      {
         return false;		// Never built from device type, created from editor
      }
      
      #region Constructors
      public HPRemoved( )
      {
         InitializeComponent();
      }

      public HPRemoved( ConfigEditor ce, Vmomi.Vm.Device.VirtualDevice device )
         : base( ce, device )
      {
         InitializeComponent();
      }
      #endregion

      /// <summary>
      /// Always true, so this page never reports that the device cannot be edited while hot.
      /// </summary>
      public override bool HotEditable
      {
         get
         {
            return true;
         }
      }

      public override string SummarizeDevice()
      {
         // The assert fires only in debug builds; other builds fall through to the base summary.
         VpxDebug.Assert( false, "Should never call SummarizeDevice on a removed/replaced device" );
         return base.SummarizeDevice();
      }
      
      public override void CheckDeviceStatus()
      {
         // A removed device has nothing left to validate, so its status is OK without any checks.
         mStatus = DeviceStatus.OK;
      }
      
      public override void Activate(object token)
      {
         base.Activate (token);
         
         // The asserts check that the spec's ClientTag marks the token as Removed; when they are
         // not evaluated, a null spec or tag throws at the next dereference.
         Vmomi.Vm.Device.VirtualDeviceSpec spec = ConfigEditor.GetUnderlyingSpec( token );
         VpxDebug.Assert( spec != null );
         DeviceTagObject tObj = spec.ClientTag as DeviceTagObject;
         VpxDebug.Assert( tObj != null );
         VpxDebug.Assert( tObj.op == DeviceOp.Removed );
         
         labelRemoveOk.Text = PluginResource.CfgEdit_HPRemoved_Removed;
         labelCancel.Text = PluginResource.CfgEdit_HPRemoved_Removed2;

         HardwareRemoveType removeType = ConfigEditor.RemoveTypeOf( token );
         VpxDebug.Assert( removeType != HardwareRemoveType.None );
         
         // Other removal types show only the two labels, with no choice of file handling.
         grpRemovalOps.Visible = ( removeType == HardwareRemoveType.RemoveDelete );
         if( grpRemovalOps.Visible )
         {
            // Only an existing destroy file operation pre-selects Delete; any other value,
            // including none, selects Remove.
            if( mCE.FileOperationOf( mToken ) == Vmomi.Vm.Device.VirtualDeviceSpec.FileOperation.destroy &&
               mCE.FileOperationOf( mToken ) != null )
            {
               radDelete.Checked = true;
               mCE.UpdateSummary(mToken);  // force update in case the fileop does indeed change
               return;
            }
            else
            {
               radRemove.Checked = true;
               mCE.UpdateSummary(mToken);  // force update in case the fileop does indeed change
            }
         }
         else
         {
            mCE.UpdateSummary(mToken);  // force update in case the fileop does indeed change
         }

      }
      
      #region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPRemoved));
			this.labelRemoveOk = new System.Windows.Forms.Label();
			this.labelCancel = new System.Windows.Forms.Label();
			this.radRemove = new System.Windows.Forms.RadioButton();
			this.radDelete = new System.Windows.Forms.RadioButton();
			this.grpRemovalOps = new System.Windows.Forms.GroupBox();
			this.grpRemovalOps.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelRemoveOk
			// 
			resources.ApplyResources(this.labelRemoveOk, "labelRemoveOk");
			this.labelRemoveOk.Name = "labelRemoveOk";
			// 
			// labelCancel
			// 
			resources.ApplyResources(this.labelCancel, "labelCancel");
			this.labelCancel.Name = "labelCancel";
			// 
			// radRemove
			// 
			this.radRemove.Checked = true;
			resources.ApplyResources(this.radRemove, "radRemove");
			this.radRemove.Name = "radRemove";
			this.radRemove.TabStop = true;
			this.radRemove.CheckedChanged += new System.EventHandler(this.OnOpChanged);
			// 
			// radDelete
			// 
			resources.ApplyResources(this.radDelete, "radDelete");
			this.radDelete.Name = "radDelete";
			this.radDelete.CheckedChanged += new System.EventHandler(this.OnOpChanged);
			// 
			// grpRemovalOps
			// 
			this.grpRemovalOps.Controls.Add(this.radDelete);
			this.grpRemovalOps.Controls.Add(this.radRemove);
			resources.ApplyResources(this.grpRemovalOps, "grpRemovalOps");
			this.grpRemovalOps.Name = "grpRemovalOps";
			this.grpRemovalOps.TabStop = false;
			// 
			// HPRemoved
			// 
			this.Controls.Add(this.grpRemovalOps);
			this.Controls.Add(this.labelCancel);
			this.Controls.Add(this.labelRemoveOk);
			resources.ApplyResources(this, "$this");
			this.Name = "HPRemoved";
			this.grpRemovalOps.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

      private void OnOpChanged( object sender, System.EventArgs e )
      {
         // The guard keeps any check changes made before activation from marking the device.
         if( mIsActivated )
         {
            // Switching buttons raises CheckedChanged on both radios, so this runs twice, reading
            // radDelete both times and applying the same mark twice.
            if( radDelete.Checked )
            {
               mCE.MarkToDelete( mToken );
            }
            else
            {
               mCE.MarkToRemove( mToken );
            }
         }
      }
	}
}
