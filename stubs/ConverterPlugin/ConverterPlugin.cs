// Stand-in for the converter's host-client plug-in, another program that the host client loads beside this
// project's plug-in: the plug-in class, its assembly's extension key, and the types of its conversion wizard that
// the plug-in's ConverterService calls by reflection (P2VClient.ServiceCredentials, Managed, ManagedSpec,
// LoginCredentials). No wizard runs: an import records what it was handed and says so on the console.
using System;
using System.Collections.Generic;
using EvteTo.VIClient.Plugins2;

[assembly: ExtensionKey("com.evteto.converter")]

namespace P2VClient
{
   /// <summary>The plug-in the host client loads; it adds nothing to the host's views.</summary>
   public class ConverterPlugin : Plugin
   {
      public void Load(VIApp viApp) { }

      public void Unload() { }
   }

   /// <summary>Whom the wizard acts for: the converter's server, and the host client's server, user and session.</summary>
   public class ServiceCredentials
   {
      public readonly string ConverterUrl, ServerUrl, UserName, SessionKey, SessionCookie, Locale;

      public ServiceCredentials(string converterUrl, string serverUrl, string userName, string sessionKey, string sessionCookie, string locale)
      {
         ConverterUrl = converterUrl;
         ServerUrl = serverUrl;
         UserName = userName;
         SessionKey = sessionKey;
         SessionCookie = sessionCookie;
         Locale = locale;
      }
   }

   /// <summary>The machine to import by its name; the other four fields are kept as handed.</summary>
   public class ManagedSpec
   {
      public readonly string VmName;
      public readonly string[] Others;

      public ManagedSpec(string vmName, string other1, string other2, string other3, string other4)
      {
         VmName = vmName;
         Others = new[] { other1, other2, other3, other4 };
      }
   }

   /// <summary>The running source machine's address and account.</summary>
   public class LoginCredentials
   {
      public readonly string Address, UserName, Password;
      public readonly int Port;

      public LoginCredentials(string address, int port, string userName, string password)
      {
         Address = address;
         Port = port;
         UserName = userName;
         Password = password;
      }
   }

   /// <summary>Opens the conversion wizard for the credentials' session: here it records each import and tells it.</summary>
   public class Managed
   {
      /// <summary>What each import was handed, as told on the console.</summary>
      public static readonly List<string> Imports = new List<string>();

      private readonly ServiceCredentials _credentials;

      public Managed(ServiceCredentials credentials)
      {
         _credentials = credentials;
      }

      public void ImportMachine(ManagedSpec spec)
      {
         Record(null, spec);
      }

      public void ImportMachineEx(LoginCredentials source, ManagedSpec spec)
      {
         Record(source, spec);
      }

      private void Record(LoginCredentials source, ManagedSpec spec)
      {
         string import = "Converter plug-in: import of " + (string.IsNullOrEmpty(spec.VmName) ? "a machine the user chooses" : spec.VmName) +
                         (source == null ? "" : " at " + source.Address) + " for " + _credentials.UserName + " on " +
                         _credentials.ServerUrl + ", converter server " + _credentials.ConverterUrl;
         lock (Imports)
         {
            Imports.Add(import);
         }
         Console.WriteLine(import);
      }
   }
}
