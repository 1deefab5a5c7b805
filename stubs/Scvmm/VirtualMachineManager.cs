// Stand-in for the SCVMM snap-in (Microsoft.SystemCenter.VirtualMachineManager). There is no
// SCVMM server here: the servers and their hosts are the ones a test or the user puts in Servers.
using System;
using System.Collections.Generic;
using System.Management.Automation;

namespace Microsoft.SystemCenter.VirtualMachineManager
{
   public class Host
   {
      public string Name { get; set; }

      public string VirtualizationPlatformString { get; set; }
   }

   public class VMMServer
   {
      /// <summary>The known servers by "name:port", with the hosts each one manages.</summary>
      public static readonly Dictionary<string, List<Host>> Servers = new Dictionary<string, List<Host>>(StringComparer.OrdinalIgnoreCase);

      public string Name { get; internal set; }

      public int Port { get; internal set; }

      internal List<Host> Hosts;
   }

   [Cmdlet("Get", "VMMServer")]
   public class GetVMMServerCmdlet : Cmdlet
   {
      public PSCredential Credential { get; set; }

      public string ComputerName { get; set; }

      public int TCPPort { get; set; }

      protected override void ProcessRecord()
      {
         List<Host> hosts;
         if (Credential == null || string.IsNullOrEmpty(Credential.UserName))
         {
            throw new UnauthorizedAccessException("No credential given for " + ComputerName);
         }
         // Unlike the real cmdlet, which connects to an SCVMM server, this one only looks the
         // name:port key up in Servers.
         if (!VMMServer.Servers.TryGetValue(ComputerName + ":" + TCPPort, out hosts))
         {
            throw new InvalidOperationException("Cannot connect to the VMM server " + ComputerName + ":" + TCPPort);
         }
         VMMServer server = new VMMServer { Name = ComputerName, Port = TCPPort, Hosts = hosts };
         SessionState["VMMServer"] = server;
         WriteObject(server);
      }
   }

   [Cmdlet("Get", "VMHost")]
   public class GetVMHostCmdlet : Cmdlet
   {
      protected override void ProcessRecord()
      {
         object server;
         if (!SessionState.TryGetValue("VMMServer", out server))
         {
            throw new InvalidOperationException("No connection to a VMM server; run Get-VMMServer first.");
         }
         foreach (Host host in ((VMMServer)server).Hosts)
         {
            WriteObject(host);
         }
      }
   }
}
