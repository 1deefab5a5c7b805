/*
 * Launches the external conversion wizard for a virtual machine by late binding to its assembly
 * through reflection. ConvertToVm first checks that the server has the extension registered, which
 * also caches the extension record. It then makes sure the wizard assembly is loaded, builds
 * credential, spec and managed objects by type name, and calls an import method on them. The
 * assembly is found by locating an already loaded plugin assembly tagged with the extension key,
 * taking its folder, and searching that folder's DLLs for one that defines the managed type with
 * the extended import method. The located path and the loaded assembly persist in static fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorsalix;
using Dorsalix.Converter;
using System.IO;
using System.Reflection;
using Vmomi;
using VpxClientCommon.Util;

namespace pellaZa
{
   public class ConverterService
   {
      /// <summary>
      /// Set as a side effect of IsConverterExtRegistered and read by ConvertToVm for the server
      /// URL, so that check must run before the read.
      /// </summary>
      private static Vmomi.Extension mConverterExt = null;
      /// <summary>
      /// Once non-null, it is reused for every later call; while it is null, each
      /// IsConverterWizardAvailable call retries the search.
      /// </summary>
      private static Assembly mConverterWizardAssembly = null;
      private static String CONVERTER_EXTENSION_KEY = "com.evteto.converter";
      private static String CONVERTER_SERVICE_CREDENTIALS_CLASS = "P2VClient.ServiceCredentials";
      private static String CONVERTER_MANAGED_CLASS = "P2VClient.Managed";
      private static String CONVERTER_LOGIN_CREDENTIALS_CLASS = "P2VClient.LoginCredentials";
      private static String CONVERTER_MANAGED_SPEC_CLASS = "P2VClient.ManagedSpec";
      private static String CONVERTER_IMPORTMACHINE_FUNCTION = "ImportMachine";
      private static String CONVERTER_IMPORTMACHINEEX_FUNCTION = "ImportMachineEx";
      /// <summary>
      /// Holds the plugin assembly's file Location, not a folder. Empty means not yet found, and
      /// LoadConverterWizardAssembly searches again while it stays empty.
      /// </summary>
      private static String mConverterPluginInstallPath = String.Empty;

      public static void ConvertToVm(Dorsalix.VirtualMachine moVm, torveTia.ServiceDetails service)
      {
         VmomiSupport.VcService vcserv = service.VCService;
         String urlStr = vcserv.ConnectionInfo.Url.ToString();
         try
         {
            if (!IsConverterExtRegistered(vcserv))
            {
               torveTia.Logger.Log.Trace("***DORSALIX*** Converter extension not available for this VC server of " + urlStr);
               VpxClientCommon.Util.Dialogs.ShowError(String.Format(PluginResource.Common_UiCommands_ConverterExtNotFoundErrParams,
                                   urlStr), PluginResource.Common_UiCommands_ConverterExtNotFoundErrCaption);
               return;
            }
            if (!IsConverterWizardAvailable())
            {
               torveTia.Logger.Log.Trace("***DORSALIX*** Converter wizard not available for this vSphere Client");
               VpxClientCommon.Util.Dialogs.ShowError(
                  String.Format(PluginResource.Common_UiCommands_ConverterWizardUnavailableErr),
                  PluginResource.Common_UiCommands_ConverterWizardUnavailableErrCaption);
               return;
            }

            // Takes the first server entry of the extension record cached by
            // IsConverterExtRegistered.
            String converterUrl = mConverterExt.Server[0].Url;
            String ipAdd = null;
            String vmName = "";
            // With no VM, ipAdd stays null and vmName stays empty, so the plain import path runs
            // with a blank name.
            if (moVm != null)
            {
               // Fetches the guest IP address and the name in one synchronous property read.
               torveTia.PropertyRetriever pr = torveTia.PropertyRetriever.GetSync(moVm,
                  VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Summary.Guest.IpAddress,
                  VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Name);
               ipAdd = (String)pr[VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Summary.Guest.IpAddress];
               vmName = (String)pr[VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Name];
            }

            // Positional arguments for the ServiceCredentials constructor, in order: converter
            // server URL, this server's URL, session user name, session key, session cookie text
            // and locale. The order must match the constructor in the loaded assembly.
            Object[] serviceCredArgs = new Object[] { 
               converterUrl,
               urlStr, 
               vcserv.CurrentSession.UserName,
               vcserv.CurrentSession.Key, 
               vcserv.SessionCookie.ToString(), 
               vcserv.CurrentSession.Locale
            };

            // Created by name through reflection, because the type is only known as a string in an
            // assembly loaded at run time.
            object serviceCred = mConverterWizardAssembly.CreateInstance(CONVERTER_SERVICE_CREDENTIALS_CLASS,        //typename
                                                                    false,                                          //Ignore case
                                                                    BindingFlags.Default,
                                                                    null,
                                                                    serviceCredArgs,
                                                                    null,
                                                                    null);
            // The managed object wraps the service credentials and is the target the import method
            // is invoked on.
            object converterManaged = mConverterWizardAssembly.CreateInstance(CONVERTER_MANAGED_CLASS,               //typename 
                                                                    false,                                           //Ignore case
                                                                    BindingFlags.Default,
                                                                    null,
                                                                    new Object[] { serviceCred },
                                                                    null,
                                                                    null);
            // Only the VM name is filled in; the other four spec arguments are passed as empty
            // strings.
            Object[] converterSpecArgs = new Object[] { vmName, "", "", "", "" };
            object converterSpec = mConverterWizardAssembly.CreateInstance(CONVERTER_MANAGED_SPEC_CLASS,   //typename
                                                                    false,                                  //Ignore case
                                                                    BindingFlags.Default,
                                                                    null,
                                                                    converterSpecArgs,
                                                                    null,
                                                                    null);
            object loginCreds = null;
            // Login credentials are built only for a non-empty guest address; the remaining
            // arguments are 0 and two empty strings.
            if (ipAdd != null && ipAdd != "")
            {
               Object[] loginCredsArgs = new Object[] { ipAdd, 0, "", "" };
               loginCreds = mConverterWizardAssembly.CreateInstance(CONVERTER_LOGIN_CREDENTIALS_CLASS,  //typename
                                                                     false,
                                                                     BindingFlags.Default,
                                                                     null,
                                                                     loginCredsArgs,
                                                                     null,
                                                                     null);
            }
            Type tp1 = converterManaged.GetType();
            if (loginCreds == null)
            {
               /* Use the plain import call when no guest address is known */
               MethodInfo import_method = tp1.GetMethod(CONVERTER_IMPORTMACHINE_FUNCTION);
               import_method.Invoke(converterManaged, new Object[] { converterSpec });
            }
            else
            {
               /* Use the advanced loginCreds method */
               MethodInfo import_method = tp1.GetMethod(CONVERTER_IMPORTMACHINEEX_FUNCTION);
               import_method.Invoke(converterManaged, new Object[] {loginCreds, converterSpec});
            }

         }
         catch (System.Exception e)
         {
            // Any failure above ends in an error dialog instead of propagating. This includes
            // exceptions thrown inside the invoked import method, which MethodInfo.Invoke wraps in
            // a TargetInvocationException.
            VpxClientCommon.Util.Dialogs.ShowException(e);
         }
      }

      /// <summary>
      /// Looks up the extension by its key on each call and overwrites the cached record, so a
      /// failed lookup also clears the value left by an earlier server.
      /// </summary>
      public static Boolean IsConverterExtRegistered(VmomiSupport.VcService service)
      {
         mConverterExt = service.ServiceInstanceContent.ExtensionManager.FindExtension(CONVERTER_EXTENSION_KEY);
         if (mConverterExt != null)
         {
            return true;
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// Loads the assembly on first use. Returns true once it is cached, or false if the search
      /// found nothing this time.
      /// </summary>
      public static Boolean IsConverterWizardAvailable()
      {
         if (mConverterWizardAssembly == null)
         {
            LoadConverterWizardAssembly();
         }

         if (mConverterWizardAssembly != null)
         {
            return true;
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// Scans the assemblies already loaded in this AppDomain for the plugin that carries the
      /// extension key and records its Location as the install path. If the wizard DLL from that
      /// folder is also already loaded, it is reused as mConverterWizardAssembly.
      /// </summary>
      private static void GetConverterInstallPath()
      {
         /* Try loaded assemblies to see if Converter Plugin dll is there */
         Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

         Assembly converterManagedAssembly = null;
         foreach (Assembly assembly in assemblies)
         {
            // Try/Catch here, because some assemblies may not contain
            // good enough information for this code to parse, and it may
            // throw an exception
            try
            {
               Type[] types = assembly.GetTypes();
               foreach (Type at in types)
               {
                  Type[] ats = at.GetInterfaces();
                  foreach (Type it in ats)
                  {
                     // An assembly qualifies only if some type implements either plugin interface,
                     // matched by full name. The assembly must also have an attribute whose type
                     // is named ExtensionKeyAttribute, with the extension key as its first
                     // constructor argument.
                     if (it.FullName == "EvteTo.VIClient.Plugins.Plugin" ||
                         it.FullName == "EvteTo.VIClient.Plugins2.Plugin")
                     {
                        IList<CustomAttributeData> cccas = CustomAttributeData.GetCustomAttributes(assembly);
                        foreach (CustomAttributeData cas in cccas)
                        {
                           if (cas.Constructor.DeclaringType.Name == "ExtensionKeyAttribute")
                           {
                              string val = (string)cas.ConstructorArguments[0].Value;
                              if (val == CONVERTER_EXTENSION_KEY)
                              {
                                 converterManagedAssembly = assembly;
                                 // This break leaves only the attribute loop; the checks after
                                 // each enclosing loop carry the exit out through the interface,
                                 // type and assembly loops.
                                 break;
                              }
                           }
                        }
                     }
                     if (converterManagedAssembly != null)
                     {
                        break;
                     }
                  }
                  if (converterManagedAssembly != null)
                  {
                     break;
                  }
               }
               if (converterManagedAssembly != null)
               {
                  break;
               }
            }
            catch (System.Exception eee)
            {
               torveTia.Logger.Log.Trace(eee);
               // Ignore...go to next assembly
            }
         }

         try
         {
            if (converterManagedAssembly != null)
            {
               // Location is a full file path; callers take its directory with
               // Path.GetDirectoryName.
               mConverterPluginInstallPath = converterManagedAssembly.Location;
            }

            if (mConverterWizardAssembly == null && mConverterPluginInstallPath.Length > 0)
            {
               // Any Directory.GetFiles error from this search lands in the catch below and is
               // only traced.
               String managedAssemblyFileName = FindConverterWizardDll(Path.GetDirectoryName(mConverterPluginInstallPath));
               if (String.IsNullOrEmpty(managedAssemblyFileName))
               {
                  // nothing to do/load
                  return;
               }
               torveTia.Logger.Log.Trace("Found managed dll in GetConverterInstallPath(): " + managedAssemblyFileName);
               // Loop over loaded assemblies, and re-use if available
               foreach (Assembly asm in assemblies)
               {
                  // A matching Location reuses the assembly already loaded instead of loading it
                  // again. If none matches, the field stays null and LoadConverterWizardAssembly
                  // loads the file.
                  if (asm.Location == managedAssemblyFileName)
                  {
                     mConverterWizardAssembly = asm;
                     torveTia.Logger.Log.Trace("Using the loaded Converter managed.dll");
                     return;
                  }
               }
            }
         }
         catch (System.Exception ee)
         {
            torveTia.Logger.Log.Trace(ee);
         }
      }

      /* Load converter wizard assembly manually..needed if only the P2V part is installed and not HCAV */
      public static void LoadConverterWizardAssembly()
      {
         //Attempt to find the directory where we are managed by reflection if any extension have already been
         //detected.
         if (mConverterPluginInstallPath.Length == 0)
         {
            GetConverterInstallPath();
         }
         //Attempt to find under this directory a valid dll since we may not be guarantee the exact name of the dll.
         if (mConverterWizardAssembly == null && mConverterPluginInstallPath.Length > 0)
         {
            try
            {
               String managedAssemblyFileName = FindConverterWizardDll(Path.GetDirectoryName(mConverterPluginInstallPath));
               torveTia.Logger.Log.Trace("Found managed dll: " + managedAssemblyFileName);
               // An empty result from FindConverterWizardDll means no matching DLL was found, so
               // nothing is loaded.
               if (managedAssemblyFileName.Length > 0 && mConverterWizardAssembly == null)
               {
                  // LoadFrom loads the file for execution, unlike the reflection-only load used
                  // while searching.
                  mConverterWizardAssembly = Assembly.LoadFrom(managedAssemblyFileName);
                  torveTia.Logger.Log.Trace("Loaded the Converter managed.dll");
               }
            }
            catch (System.Exception ee)
            {
               torveTia.Logger.Log.Trace(ee);
            }
         }
      }

      /// <summary>
      /// Returns the full path of the first top-level DLL in folderName whose modules define
      /// P2VClient.Managed with a public ImportMachineEx method. Returns an empty string when
      /// folderName is empty or no file matches.
      /// </summary>
      private static string FindConverterWizardDll(string folderName)
      {
         if (folderName.Length <= 0)
            return string.Empty;

         String fileNameToReturn = string.Empty;
         Boolean found = false;

         String[] pluginFiles = Directory.GetFiles(folderName, "*.dll", SearchOption.TopDirectoryOnly);

         foreach (String pluginFile in pluginFiles)
         {
            // Loop over each file, loading it in reflection mode (all we need
            // to do is get the type in these temporary assemblies)
            try
            {
               // Reflection-only loading lets the types be inspected without running any code from
               // the file. A file that isn't a loadable assembly throws and is skipped by the
               // catch.
               Assembly tempAsm = Assembly.ReflectionOnlyLoadFrom(pluginFile);
               Module[] modules = tempAsm.GetModules();
               foreach (Module m in modules)
               {
                  Type type = m.GetType(CONVERTER_MANAGED_CLASS);
                  if (type != null)
                  {
                     // Converter might have moved this...look in code or config for 'ImportMachineEx'
                     MethodInfo methodinfo = type.GetMethod(CONVERTER_IMPORTMACHINEEX_FUNCTION);
                     if (methodinfo != null)
                     {
                        // Found it...save name
                        found = true;
                        break;
                     }
                  }
               }
               if (found)
               {
                  // Save the file name
                  fileNameToReturn = pluginFile;
                  break;
               }
            }
            catch (System.Exception ee)
            {
               torveTia.Logger.Log.Trace("Error loading type, ignoring", ee);
            }
         }
         return fileNameToReturn;
      }
   }
}
