/*
 * Image-only button drawn from the info-button resource image, which ImageCount splits into four
 * frames.
 */
using EvteTo.CustomControls;

namespace pellaZa {
   public class InfoButton: ButtonEx {
      public InfoButton() {
         InitButtonEx();
      }

      private void InitButtonEx() {
         this.ButtonTextOptions = ButtonTextOptions.Image;
         this.ImageCount = 4;
         this.BackgroundImageEx = new System.Drawing.Bitmap(PluginResource.buttonexInfoButton);
      }
   }
}
