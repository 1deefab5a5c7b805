/*
 * Tests VmmCtrl's check for an installed console and its host listing against a registry key under
 * HKLM and a temporary install folder. Each test instance gets its own folder name from a new
 * GUID. Dispose removes both the key and the folder, so no install is left behind for the next
 * test. InstallConsole creates the folder's bin directory, optionally writes an empty executable
 * there, and points the key's InstallPath value at the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using Microsoft.SystemCenter.VirtualMachineManager;
using Microsoft.Win32;
using ScvmmAddon;
using Xunit;

namespace Tests
{
   public class ScvmmTests : IDisposable
   {
      private const string ConsoleKey = @"SOFTWARE\Microsoft\Microsoft System Center Virtual Machine Manager Administrator Console\Setup";
      private readonly string _installDir = Path.Combine(Path.GetTempPath(), "vmm-" + Guid.NewGuid().ToString("N"));

      public void Dispose()
      {
         // Passing false makes DeleteSubKeyTree skip a missing key instead of throwing, so Dispose
         // also works when a test never installed.
         Registry.LocalMachine.DeleteSubKeyTree(ConsoleKey, false);
         if (Directory.Exists(_installDir)) Directory.Delete(_installDir, true);
      }

      private void InstallConsole(bool withExe)
      {
         Directory.CreateDirectory(Path.Combine(_installDir, "bin"));
         if (withExe) File.WriteAllText(Path.Combine(_installDir, "bin", "VmmAdmin.exe"), "");
         using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ConsoleKey))
            key.SetValue("InstallPath", _installDir);
      }

      [Fact]
      public void ConsoleCountsAsInstalledOnlyWithKeyAndExecutable()
      {
         // The key is cleared first so that nothing left on the machine counts as an install.
         Registry.LocalMachine.DeleteSubKeyTree(ConsoleKey, false);
         Assert.False(VmmCtrl.IsVMMConsoleInstalled());
         // With no console, GetVMMHost is expected to return null rather than throw.
         Assert.Null(VmmCtrl.GetVMMHost("vmm1", 8100, "admin", new SecureString()));

         InstallConsole(false);
         Assert.False(VmmCtrl.IsVMMConsoleInstalled());

         InstallConsole(true);
         Assert.True(VmmCtrl.IsVMMConsoleInstalled());
      }

      [Fact]
      public void HostsAreListedWithoutTheExtensionsOwnPlatform()
      {
         InstallConsole(true);
         // The hosts are registered under "vmm1:8100", the name and port the call below passes.
         VMMServer.Servers["vmm1:8100"] = new List<Host> {
            new Host { Name = "hv-01", VirtualizationPlatformString = "Microsoft Hyper-V" },
            new Host { Name = "own-01", VirtualizationPlatformString = "EvteTo Server" },
            new Host { Name = "vs-01", VirtualizationPlatformString = "Virtual Server" },
         };

         Assert.Equal(new[] { "hv-01", "vs-01" }, VmmCtrl.GetVMMHost("vmm1", 8100, "admin", new SecureString()));
         // No entry is registered for "vmm2", and the test expects InvalidOperationException for
         // it.
         Assert.Throws<InvalidOperationException>(() => VmmCtrl.GetVMMHost("vmm2", 8100, "admin", new SecureString()));
      }
   }
}
