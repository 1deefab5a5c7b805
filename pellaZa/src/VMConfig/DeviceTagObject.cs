/*
 * Tracks the pending change to one virtual device while its hardware settings are edited. It holds
 * the device spec it tags, the page, its list row and the original device. The Mark methods move
 * the op field between Nop, Added, Edited and Removed, and oldOp keeps the op that was in effect
 * before removal so it can be restored. UpdateVMODLOp copies the current op into the spec's
 * nullable Operation_. The nested ValidSet pairs a DeviceOp with an optional spec operation and
 * file operation, and tests an exact match.
 */
using System.Windows.Forms;
using EvteTo.CustomControls;
using VpxClientCommon;
using Vmomi;
using Vmomi.Vm.Device;
namespace pellaZa.VMConfig {
   public class DeviceTagObject {
         public VirtualDeviceSpec owner;
         public HardwarePage page;
         public bool showAlways;
         public ListViewItem item;
         public DeviceOp op;
         /// <summary>
         /// Filled by MarkRemoved with the op in place before removal, so that MarkReinstated can
         /// restore it; otherwise it is reset to Nop.
         /// </summary>
         public DeviceOp oldOp;
         public VirtualDevice original;
         public string label;
         /// <summary>
         /// Every public constructor chains here; showAlways is copied from the page's ShowNormally
         /// and oldOp always starts as Nop.
         /// </summary>
         protected DeviceTagObject( VirtualDeviceSpec pwner, HardwarePage pg, VirtualDevice orig, DeviceOp initialOp, string lab) {
            this.owner = pwner;
            this.page = pg;
            this.original = orig;
            this.op = initialOp;
            this.label = lab;
            this.showAlways = pg.ShowNormally;
            this.oldOp = DeviceOp.Nop;
         }

         /// <summary>
         /// Tag for a newly added device: it has no original and starts as Added.
         /// </summary>
         public DeviceTagObject( VirtualDeviceSpec pwner, HardwarePage pg, string lab) : this(pwner, pg, (VirtualDevice) null, DeviceOp.Added, lab) {
         }

         /// <summary>
         /// Tag with no owning spec, so MarkDirty later changes op without updating any spec.
         /// </summary>
         public DeviceTagObject( HardwarePage pg, string lab) : this((VirtualDeviceSpec) null, pg, (VirtualDevice) null, DeviceOp.Nop, lab) {
         }

         /// <summary>
         /// Wraps an existing device that starts unchanged (Nop) with an empty label.
         /// </summary>
         public DeviceTagObject( VirtualDeviceSpec pwner, HardwarePage pg, VirtualDevice orig) : this(pwner, pg, orig, DeviceOp.Nop, string.Empty) {
         }

         public DeviceTagObject( VirtualDeviceSpec pwner, HardwarePage pg, DeviceOp op) : this(pwner, pg, (VirtualDevice) null, op, string.Empty) {
         }

         /// <summary>
         /// Only drops references when disposing is true; item and label are kept.
         /// </summary>
         public void Dispose( bool disposing) {
            if (disposing) {
               this.owner = (VirtualDeviceSpec) null;
               this.page = (HardwarePage) null;
               this.original = (VirtualDevice) null;
            }
         }



         /// <summary>
         /// The spec passed in is expected to carry this object as its ClientTag. Nop clears
         /// Operation_ to null, and the other three ops map to add, edit and remove.
         /// </summary>
         public void UpdateVMODLOp(VirtualDeviceSpec spec) {
            VpxDebug.Assert(spec.ClientTag == this);
            switch (this.op) {
                  case DeviceOp.Nop:
                     spec.Operation_ = new Vmomi.Vm.Device.VirtualDeviceSpec.Operation?();
                     break;
                  case DeviceOp.Added:
                     spec.Operation_ = new Vmomi.Vm.Device.VirtualDeviceSpec.Operation?(VirtualDeviceSpec.Operation.add);
                     break;
                  case DeviceOp.Edited:
                     spec.Operation_ = new Vmomi.Vm.Device.VirtualDeviceSpec.Operation?(VirtualDeviceSpec.Operation.edit);
                     break;
                  case DeviceOp.Removed:
                     spec.Operation_ = new Vmomi.Vm.Device.VirtualDeviceSpec.Operation?(VirtualDeviceSpec.Operation.remove);
                     break;
            }
         }

         public void MarkDirty() {
            // Only an unchanged device becomes Edited, so an Added device stays an add and Edited
            // stays Edited.
            if (this.op == DeviceOp.Nop) {
                  this.op = DeviceOp.Edited;
                  this.oldOp = DeviceOp.Nop;
                  if (this.owner != null) {
                     this.UpdateVMODLOp(this.owner);
                  }
            } else if (this.op == DeviceOp.Removed) {
                  VpxDebug.Assert(false, "Tried to mark a removed device dirty");
            }
         }

         public void MarkReinstated() {
            if (this.op != DeviceOp.Removed) {
                  VpxDebug.Assert(false, "Attempt to reinstate a device that's not removed");
            } else {
                  // oldOp should be Nop or Edited, because an Added device is never moved to
                  // Removed; any other value falls back to Edited.
                  if (this.oldOp != DeviceOp.Edited && this.oldOp != DeviceOp.Nop) {
                     VpxDebug.Assert(false, "Removed device has invalid old DeviceOp");
                     this.oldOp = DeviceOp.Edited;
                  }
                  this.op = this.oldOp;
                  this.oldOp = DeviceOp.Nop;
            }
         }

         /// <summary>
         /// Neither this method nor MarkReinstated updates the spec, so UpdateVMODLOp must be
         /// called afterwards. A second call on a removed device does nothing, so oldOp is not
         /// overwritten with Removed.
         /// </summary>
         public void MarkRemoved() {
            if (this.op == DeviceOp.Added) {
                  VpxDebug.Assert(false, "Attempting to remove an added/replacement device");
            } else if (this.op != DeviceOp.Removed) {
                  this.oldOp = this.op;
                  this.op = DeviceOp.Removed;
            }
         }
         private struct ValidSet {
         private DeviceOp devop;
         private VirtualDeviceSpec.FileOperation? fileop;

         public ValidSet(DeviceOp d, VirtualDeviceSpec.Operation? v, VirtualDeviceSpec.FileOperation? f) {
            this.devop = d;
            this.vmodlop = v;
            this.fileop = f;
         }

            private VirtualDeviceSpec.Operation? vmodlop;

            /// <summary>
            /// True only when d is equal and each nullable equals the stored one, with null
            /// matching only null; e.g. stored (Added, add, null) matches (Added, add, null) but
            /// not (Added, add, create).
            /// </summary>
            public bool Matches(DeviceOp d, VirtualDeviceSpec.Operation? v, VirtualDeviceSpec.FileOperation? f) {
               if (d != this.devop) {
                  return false;
               }
               if (v != null) {
                  if (this.vmodlop == null || this.vmodlop.GetValueOrDefault() != v.GetValueOrDefault() || (this.vmodlop != null) != (v != null)) {
                     return false;
                  }
               } else if (this.vmodlop != null) {
                  return false;
               }
               if (f != null) {
                  if (this.fileop == null || this.fileop.GetValueOrDefault() != f.GetValueOrDefault() || (this.fileop != null) != (f != null)) {
                     return false;
                  }
               } else if (this.fileop != null) {
                  return false;
               }
               return true;
            }
         }
      }
}
