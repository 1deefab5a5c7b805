/*
 * Hosts the ActiveX control registered under the ProgID "MsTscAx.MsTscAx" and reaches its
 * properties and methods through late-bound reflection calls on the object returned by GetOcx.
 * Init must succeed before any instance is constructed, because the constructor takes the class
 * GUID from the cached type. Settings that belong to sub-objects such as AdvancedSettings2 or
 * SecuredSettings are set by first reading that sub-object and then setting the member on it.
 */
using System;
using System.Windows.Forms;

namespace pellaZa.RemoteConsole {

   class RDPAxWrapper : AxHost {
      private static Type mType;
      /// <summary>
      /// Returns false when no COM class is registered under the ProgID; the lookup is repeated on
      /// later calls until a type is found.
      /// </summary>
      public static bool Init() {   //creates the type which is used later for invocation
         if (mType == null) {
            mType = Type.GetTypeFromProgID("MsTscAx.MsTscAx");
         }
         if (mType != null) {
            return true;
         }
         return false;
      }
      /// <summary>
      /// If Init has not found the type, mType is null and this constructor throws a
      /// NullReferenceException.
      /// </summary>
      public RDPAxWrapper() :
         base(mType.GUID.ToString()) {
      }
      private object GetProperty(string propName) {
         return mType.InvokeMember(propName, System.Reflection.BindingFlags.GetProperty, null, GetOcx(), null);
      }
      /// <summary>
      /// Returns the pixel width or height of the virtual screen spanning all monitors, so two
      /// 1920x1080 monitors side by side give a width of 3840.
      /// </summary>
      private int GetScreenResolutionRatio(bool isWidth) {
         if (isWidth) {
            var rect = SystemInformation.VirtualScreen;

            return rect.Width;
         } else {
            return SystemInformation.VirtualScreen.Height;
         }
      }
      private void SetProperty(string propName, object arg) {
         object[] argarray = new object[] { arg };
         try {
            mType.InvokeMember(propName, System.Reflection.BindingFlags.SetProperty, null, GetOcx(), argarray);
         } catch (Exception) {
            if (propName.Equals("DesktopWidth")) {
               int width = GetScreenResolutionRatio(true);
               argarray = new object[] { width };
            } else {
               int height = GetScreenResolutionRatio(false);
               argarray = new object[] { height };
            }
            mType.InvokeMember(propName, System.Reflection.BindingFlags.SetProperty, null, GetOcx(), argarray);

         }
      }
      private void SetSubProperty(string propName, string subPropName, object arg) {
         object[] argarray = new object[] { arg };
         object subprop = GetProperty(propName);
         subprop.GetType().InvokeMember(subPropName, System.Reflection.BindingFlags.SetProperty, null, subprop, argarray);
      }
      public void Connect() {
         mType.InvokeMember("Connect", System.Reflection.BindingFlags.InvokeMethod, null, GetOcx(), null);
      }
      public void Disconnect() {
         mType.InvokeMember("Disconnect", System.Reflection.BindingFlags.InvokeMethod, null, GetOcx(), null);
      }
      protected override void WndProc(ref System.Windows.Forms.Message m) {
         // Selecting the host on mouse activation moves keyboard focus to the control before the
         // default handling runs.
         if (m.Msg == 0x0021/*WM_MOUSEACTIVATE*/) {
            Select();
         }
         base.WndProc(ref m);
      }
      public short Connected {
         get {
            // The cast succeeds only if the control returns a boxed short.
            return (short)GetProperty("Connected");
         }
      }
      public string Server {
         set {
            SetProperty("Server", value);
         }
      }
      public string UserName {
         set {
            SetProperty("UserName", value);
         }
      }
      public string ClearTextPassword {
         set {
            // This property has no getter, so the password is only written to the control and
            // never read back through this wrapper.
            SetSubProperty("AdvancedSettings2", "ClearTextPassword", value);
         }
      }
      public int DesktopWidth {
         get {
            return (int)GetProperty("DesktopWidth");
         }
         set {
            SetProperty("DesktopWidth", value);
         }
      }
      public int DesktopHeight {
         get {
            return (int)GetProperty("DesktopHeight");
         }
         set {
            SetProperty("DesktopHeight", value);
         }
      }
      public bool FullScreen {
         set {
            SetProperty("FullScreen", value);
         }
      }
      public string StartProgram {
         set {
            SetSubProperty("SecuredSettings", "StartProgram", value);
         }
      }
      public bool SmartSizing {
         set {
            SetSubProperty("AdvancedSettings2", "SmartSizing", value);
         }
      }
      public int ContainerHandledFullScreen {
         set {
            SetSubProperty("AdvancedSettings", "ContainerHandledFullScreen", value);
         }
      }
   }
}
