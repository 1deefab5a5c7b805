/*
 * Image-only button built from the port-group expand image in two frames; it starts Selected, and
 * each click flips State between Enabled and Selected before base.OnClick raises Click.
 */
using System;
using EvteTo.CustomControls;

namespace pellaZa.HostConfig.EthernetVSwitches {
   internal class CollapseButton : ButtonEx {
      public CollapseButton() {
         ButtonTextOptions = ButtonTextOptions.Image;
         ImageCount = 2;
         BackgroundImageEx = new System.Drawing.Bitmap(PluginResource.buttonexPortGroupExpand);
         Style = ButtonStyle.Normal_ImageOnly;
         State = ButtonState.Selected;
      }

      protected override void OnClick(EventArgs e) {
         State = State == ButtonState.Enabled ? ButtonState.Selected : ButtonState.Enabled;
         base.OnClick(e);
      }
   }
}
