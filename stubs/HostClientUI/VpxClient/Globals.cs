// Stand-in for the host client's globals (VpxClient.Common.Globals): its main window, whose main
// view tells which view is on screen, and its certificate validator. The program that hosts the
// plug-in (see example/) sets the main view's active view when it shows one.
using System.Windows.Forms;
using VirtualInfrastructure.Utils.Net;

namespace VpxClient.Common
{
   public class MainView
   {
      /// <summary>The view the host shows now.</summary>
      public Control ActiveView { get; set; }

      public Control GetActiveView()
      {
         return ActiveView;
      }
   }

   /// <summary>The host's main window.</summary>
   public class ClientApp : Form
   {
      private readonly MainView mMainView = new MainView();

      public MainView MainView
      {
         get { return mMainView; }
      }
   }

   public static class Globals
   {
      private static ClientApp sApp;
      private static readonly ISSLValidator sValidator = new VpxClient.Startup.Business.SSLValidatorWrapper();

      /// <summary>Trusts the certificates whose thumbprints the user accepted.</summary>
      public static ISSLValidator TheSSLValidator
      {
         get { return sValidator; }
      }

      public static ClientApp TheApp
      {
         get { return sApp ?? (sApp = new ClientApp()); }
         set { sApp = value; }
      }
   }
}
