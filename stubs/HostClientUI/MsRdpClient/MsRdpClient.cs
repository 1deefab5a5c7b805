// Stand-in for the Remote Desktop ActiveX control (mstscax.dll) and the interop wrappers the
// plug-in was built with (AxpellaZa.Interop from aximp, pellaZa.Interop from tlbimp). A plain
// control: no remote desktop client runs here. It keeps the settings it is given, Connect marks
// it connected (and Disconnect not) and it paints the server it would show.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace pellaZa.Interop
{
   public interface IMsRdpClientNonScriptable3
   {
      bool EnableCredSspSupport { get; set; }
      bool NegotiateSecurityLayer { get; set; }
   }

   /// <summary>The control's advanced settings; one object serves every settings interface version.</summary>
   public class MsRdpClientAdvancedSettings
   {
      public int ContainerHandledFullScreen { get; set; }
      public bool SmartSizing { get; set; }
      public string ClearTextPassword { get; set; }
      public uint AuthenticationLevel { get; set; }
      public bool RelativeMouseMode { get; set; }
      public string AuthenticationServiceClass { get; set; }
      public int RDPPort { get; set; }
      public string PCB { get; set; }
   }

   /// <summary>The control's non-scriptable security settings (the object GetOcx returns).</summary>
   public class MsRdpClientOcx : IMsRdpClientNonScriptable3
   {
      public bool EnableCredSspSupport { get; set; }
      public bool NegotiateSecurityLayer { get; set; }
   }
}

namespace AxpellaZa.Interop
{
   using pellaZa.Interop;

   public class AxMsRdpClient6NotSafeForScripting : Control, ISupportInitialize
   {
      private readonly MsRdpClientAdvancedSettings mSettings = new MsRdpClientAdvancedSettings();
      private readonly MsRdpClientOcx mOcx = new MsRdpClientOcx();

      public AxMsRdpClient6NotSafeForScripting()
      {
         BackColor = Color.Black;
         ForeColor = Color.White;
      }

      public string Server { get; set; }
      public string UserName { get; set; }
      public int DesktopWidth { get; set; }
      public int DesktopHeight { get; set; }
      public bool FullScreen { get; set; }
      public AxHost.State OcxState { get; set; }

      /// <summary>Non-zero while connected.</summary>
      public short Connected { get; private set; }

      public MsRdpClientAdvancedSettings AdvancedSettings { get { return mSettings; } }
      public MsRdpClientAdvancedSettings AdvancedSettings2 { get { return mSettings; } }
      public MsRdpClientAdvancedSettings AdvancedSettings6 { get { return mSettings; } }
      public MsRdpClientAdvancedSettings AdvancedSettings7 { get { return mSettings; } }

      public object GetOcx()
      {
         return mOcx;
      }

      public void Connect()
      {
         Connected = 1;
         Invalidate();
      }

      public void Disconnect()
      {
         Connected = 0;
         Invalidate();
      }

      public void BeginInit()
      {
      }

      public void EndInit()
      {
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         if (Connected != 0)
         {
            TextRenderer.DrawText(e.Graphics, Server, Font, ClientRectangle, ForeColor);
         }
      }
   }
}
