/*
 * Finds the local Virtual Machine Manager administrator console through the registry, loads its
 * PowerShell snap-in into a new runspace, connects to a VMM server with the given credentials and
 * returns the names of that server's hosts. The static constructor hooks an AssemblyResolve
 * handler that maps VMM assembly names to DLLs under the console install folder.
 * IsVMMConsoleInstalled sets that folder in shared static state, and the handler reads it.
 * GetVMMHost checks the install if needed, builds and opens the runspace, runs Get-VMMServer and
 * then Get-VMHost, filters the hosts and closes the runspace.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Security;
using Microsoft.Win32;
using Microsoft.SystemCenter.VirtualMachineManager;

namespace ScvmmAddon
{
    public static class VmmCtrl
    {

        private const string sPsSnapinSCVMM = "Microsoft.SystemCenter.VirtualMachineManager";
        private const string sPsCmdGetVMMServer = "Get-VMMServer";
        private const string sPsCmdGetVMMHost = "Get-VMHost";
        private const string sVmmConsoleRegKey = @"SOFTWARE\Microsoft\Microsoft System Center Virtual Machine Manager Administrator Console\Setup";
        private const string sVmmConsoleRegValueName = "InstallPath";
        private const string sVmmConsoleExeName = @"bin\VmmAdmin.exe";
        /// <summary>
        /// Console folder, always ending in a backslash, or null while no valid install has been
        /// found; the resolver puts it in front of the relative paths in the map.
        /// </summary>
        private static string sVmmConsoleInstallPath = null;
        /// <summary>
        /// Each DLL is listed under both its short name and its full display name, so a resolve
        /// request in either form finds the same file.
        /// </summary>
        private static Dictionary<string, string> mAssemblyMap = new Dictionary<string, string>();

        static VmmCtrl() {
            mAssemblyMap[sPsSnapinSCVMM] = @"bin\Microsoft.SystemCenter.VirtualMachineManager.dll";
            mAssemblyMap["Microsoft.SystemCenter.VirtualMachineManager, Version=1.0.523.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"] = @"bin\Microsoft.SystemCenter.VirtualMachineManager.dll";
            mAssemblyMap["Errors"] = @"bin\Errors.dll";
            mAssemblyMap["Errors, Version=1.0.523.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"] = @"bin\Errors.dll";
            mAssemblyMap["Remoting"] = @"bin\Remoting.dll";
            mAssemblyMap["Remoting, Version=1.0.523.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"] = @"bin\Remoting.dll";
            mAssemblyMap["Utils"] = @"bin\Utils.dll";
            mAssemblyMap["Utils, Version=1.0.523.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"] = @"bin\Utils.dll";
            mAssemblyMap["TraceWrapper"] = @"bin\TraceWrapper.dll";
            mAssemblyMap["TraceWrapper, Version=1.0.523.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"] = @"bin\TraceWrapper.dll";

            // The handler is attached once per app domain, before any member of the class runs.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(VmmAssemblyResolveEventHandler);
        }

        public static bool IsVMMConsoleInstalled() {
            // Cleared first so that every failed check leaves the path null, and a later
            // GetVMMHost call will check the registry again.
            VmmCtrl.sVmmConsoleInstallPath = null;
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(sVmmConsoleRegKey, false);
            if (rk == null) {
                return false;
            }
            object objValue = rk.GetValue(sVmmConsoleRegValueName);
            if (objValue == null) {
                return false;
            }

            sVmmConsoleInstallPath = objValue.ToString();
            if (sVmmConsoleInstallPath.Length == 0) {
                sVmmConsoleInstallPath = null;
                return false;
            }
            // For example, "C:\VMM" becomes "C:\VMM\", so appending the exe name gives
            // "C:\VMM\bin\VmmAdmin.exe".
            if (sVmmConsoleInstallPath[sVmmConsoleInstallPath.Length - 1] != '\\') {
                sVmmConsoleInstallPath += "\\";
            }

            // A registry value alone is not enough: the path is kept only if the console
            // executable exists there.
            if (!File.Exists(sVmmConsoleInstallPath + sVmmConsoleExeName)) {
                sVmmConsoleInstallPath = null;
                return false;
            }

            return true;
        }

        public static string[] GetVMMHost(string serverName, int serverPort, string userName, SecureString password)
        {
            // Returns null when no console is found, unlike an empty array, which means the server
            // returned no host that passed the filter.
            if (sVmmConsoleInstallPath == null) {
                if (!IsVMMConsoleInstalled()) {
                    return null;
                }
            }

            Runspace rs = InitRunspace();
            if (rs == null) {
                throw new Exception("Failed to init PowerShell runspace.");
            }
            try
            {
                rs.Open();

                // Get-VMMServer runs first on the same open runspace, before Get-VMHost is invoked
                // on it.
                Collection<PSObject> results = InvokeGetVmmServer(rs, serverName, serverPort, userName, password);
                results = InvokeGetVmHost(rs);

                List<Host> list = new List<Host>();
                foreach (PSObject obj in results)
                {
                    // The cast assumes every result wraps a Host; any other object throws
                    // InvalidCastException, which goes on to the caller.
                    Host hobj = (Host)obj.BaseObject;
                    // The platform check is case-insensitive, so any platform string containing
                    // "evteto" is left out.
                    if (hobj.VirtualizationPlatformString.ToLower().Contains("evteto")) {
                        continue;
                    }
                    list.Add(hobj);                    
                }

                // Names are copied in the order the hosts came back, after filtering.
                string[] hostNames = new string[list.Count];
                int i = 0;
                foreach (Host h in list) {
                    hostNames[i] = h.Name;
                    i++;
                }
                return hostNames;


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on both success and failure, so the runspace is closed even when a cmdlet
                // throws.
                rs.Close();
            }
        }

        private static Runspace InitRunspace()
        {
            RunspaceConfiguration rsConfig = RunspaceConfiguration.Create();

            PSSnapInException snapEx = null;
            // A snap-in load failure comes back through the out parameter rather than as a thrown
            // exception, so it is thrown here by hand.
            rsConfig.AddPSSnapIn(sPsSnapinSCVMM, out snapEx);
            if (snapEx != null) {
                throw snapEx;
            }

            Runspace runspace = RunspaceFactory.CreateRunspace(rsConfig);

            return runspace;

        }

        private static Collection<PSObject> InvokeGetVmmServer(Runspace runspace, string serverName, int serverPort, string userName, SecureString password)
        {
            // The user name and SecureString are wrapped in a PSCredential, the type the
            // Credential parameter takes.
            PSCredential credential = new PSCredential(userName, password);

            Pipeline pipeline = runspace.CreatePipeline();
            Command cmd = new Command(sPsCmdGetVMMServer);
            cmd.Parameters.Add("Credential", credential);
            cmd.Parameters.Add("ComputerName", serverName);
            // The port is passed as an int, together with the computer name and the credential.
            cmd.Parameters.Add("TCPPort", serverPort);
            pipeline.Commands.Add(cmd);

            // scriptの実行
            Collection<PSObject> results = pipeline.Invoke();

            // パイプラインを停止する
            pipeline.Stop();

            return results;
        }

        private static Collection<PSObject> InvokeGetVmHost(Runspace runspace)
        {
            Pipeline pipeline = runspace.CreatePipeline();
            Command cmd = new Command(sPsCmdGetVMMHost);
            pipeline.Commands.Add(cmd);

            // scriptの実行
            Collection<PSObject> results = pipeline.Invoke();

            // パイプラインを停止する
            pipeline.Stop();

            return results;
        }

        private static Assembly VmmAssemblyResolveEventHandler(Object sender, ResolveEventArgs args) {
            // The lock lets only one resolve at a time read the map and load a file.
            lock (typeof(VmmCtrl)) {
                if (mAssemblyMap.ContainsKey(args.Name)) {
                    // LoadFile takes the absolute path formed by joining the install folder and
                    // the mapped relative path, such as the folder followed by "bin\Utils.dll".
                    return Assembly.LoadFile(sVmmConsoleInstallPath + mAssemblyMap[args.Name]);
                } else {
                    // Any assembly not in the map is left to other resolvers by returning null,
                    // so unrelated resolves in the app domain are not affected here.
                    return null;
                }
            }
        }
    }
}
