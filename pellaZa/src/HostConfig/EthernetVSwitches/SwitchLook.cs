using System.Drawing;
using System.Windows.Forms;

namespace pellaZa.HostConfig.EthernetVSwitches {
   /// <summary>
      ///  This class provides the visual constants that define the look of this UI.
      ///  </summary>
   internal static class SwitchLook {
      /// <summary>
      ///  TITLE
      ///  </summary>
      public const SwitchControlFont GroupBoxTitleFont = SwitchControlFont.Small;
      public const int GroupBoxTitleExtra = 3;
      public static readonly Color GroupBoxTitleColor = Color.FromArgb(102, 102, 102);

      /// <summary>
      ///  THE GROUPBOX CONTAINING A PORT GROUP
      ///  </summary>
      public static readonly Padding GroupBoxBorderSize = new Padding( 1 );
      public static readonly Color GroupBoxBorderColor = Color.FromArgb( 204, 204, 204 );
      /// <summary>
      /// The port group box is never made narrower than this, even when names are short.
      /// </summary>
      public const int MinPortGroupWidth = 175;

      /// <summary>
      ///  PORT GROUP INTERNAL PART
      ///  </summary>
      public const SwitchControlFont ItemPortGroupItemFont = SwitchControlFont.Normal;

      public const int ItemPortGroupRowSpacing = 3;
      public const int TextToImageSpacing = 3;

      public static readonly Padding PortGroupInternalPadding = new Padding( 0, 0, 3, 3 );
      public static readonly Size PortGroupInfoButtonOffset = new Size( -2, 0 );
      public static readonly Size PortGroupCollapsCollapseButtonOffset = new Size( -2, 0 );

      /// <summary>
      /// Names longer than this are cut so a single port group cannot widen the whole pane.
      /// </summary>
      public const int MaxPortGroupNameLength = 40;
      public static readonly Color SpecialPortGroupDefaultMessageColor = Color.Black;
      public static readonly Color PortGroupNameColor = Color.Black;
      public static readonly Color PortGroupSummaryColor = Color.FromArgb( 102, 102, 102 );
      public static readonly Color PortGroupAddressColor = Color.FromArgb( 102, 102, 102 );

      public static readonly Color SeparatorColor = Color.FromArgb( 204, 204, 204 );
      /// <summary>
      /// A new array is returned on each read, so a caller that changes the dash pattern cannot
      /// alter the shared separator style.
      /// </summary>
      public static float[] SeparatorPattern {
         get {
            return new float[]{ 1, 4 };
         }
      }

      public static readonly Color VMNameColor = Color.Black;
      public const int MaxVMNameLength = 40;

      /// <summary>
      ///  Adapter Group
      ///  </summary>
      public static readonly Padding AdapterGroupInternalPadding = new Padding( 5, 0, 2, 3 );
      public const SwitchControlFont AdapterGroupItemFont = SwitchControlFont.Normal;
      public static readonly Color AdapterGroupItemColor = Color.Black;
      public const int AdapterGroupIntraItemSpace = 3;
      public const int AdapterGroupIntraColumnSpace = 3;
      public const int AdapterGroupConnectorLength = 15;
      public const int AdapterGroupInfoButtonOffset = 5;
      public const int MinAdapterGroupWidth = 150;

      /// <summary>
      ///  THE SWITCH BOX
      ///  </summary>
      public const int SwitchBoxWidth = 18;
      public static readonly Color SwitchBoxColor = Color.FromArgb( 204, 204, 204 );
      public const int SwitchBoxBorder = 2;
      public static readonly Color SwitchBoxBorderColor = Color.FromArgb( 102, 102, 102 );

      /// <summary>
      ///  CONNECTIONS
      ///  </summary>
      public static readonly Color WireColor = Color.FromArgb( 154, 154, 154 );
      public const int WireWidth = 2;

      public const float SmallFontPointSize = 7f;
      public static readonly Padding SwitchControlPadding = new Padding( 30, 10, 20, 10 );
      public const int GlobalConnectorAdjust = 2;
      /// <summary>
      /// This string is measured, not shown; it has letters with both ascenders and descenders so a
      /// line height taken from it covers any text.
      /// </summary>
      public const string ProbeString = "AzMmZzYyHh";

      /// <summary>
      ///  DISTANCES.
      ///  </summary>
      public const int PGPaneToSwitchSpacing = 2;       // port group pane to switch box
      public const int SwitchToAdapterBoxSpacing = 2;   // switch box to adapter box
      public const int PortGroupGap = 8;

      // Magic adjustments because SVG controls have dumb bounding rects.
      // The SVG control says that a non-connected control has the same height as the adapter rectangle,
      // but that's wrong. It's shifted down and taller.
      public const int MagicAdapterConnectedImageX = -11;
      public const int MagicAdapterConnectedWireX = 0;
      public const int MagicAdapterBrokenImageX = -12;
      public const int MagicAdapterBrokenWireX = -4;
      public const int MagicConnectedImageToSwitchAdjustX = -9;

      public const int MagicItemConnectedImageX = -7;
      public const int MagicItemBrokenImageX = -7;
   }
}
