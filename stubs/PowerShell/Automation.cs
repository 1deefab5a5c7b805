// Stand-in for PowerShell (System.Management.Automation): the members the SCVMM add-on calls.
// A snap-in is an assembly whose Cmdlet classes carry a CmdletAttribute; a pipeline runs its
// commands one after the other, binding parameters to the cmdlet's properties by name.
using System;
using System.Collections.Generic;
using System.Security;

namespace System.Management.Automation
{
   public class PSObject
   {
      public PSObject(object baseObject)
      {
         BaseObject = baseObject;
      }

      public object BaseObject { get; private set; }
   }

   public sealed class PSCredential
   {
      public PSCredential(string userName, SecureString password)
      {
         UserName = userName;
         Password = password;
      }

      public string UserName { get; private set; }

      public SecureString Password { get; private set; }
   }

   public class PSSnapInException : Exception
   {
      public PSSnapInException(string message, Exception inner) : base(message, inner) { }
   }

   [AttributeUsage(AttributeTargets.Class)]
   public sealed class CmdletAttribute : Attribute
   {
      public CmdletAttribute(string verb, string noun)
      {
         Name = verb + "-" + noun;
      }

      public string Name { get; private set; }
   }

   public abstract class Cmdlet
   {
      internal List<PSObject> Output;

      /// <summary>State kept by the runspace between pipelines, e.g. an open server connection.</summary>
      protected internal IDictionary<string, object> SessionState { get; internal set; }

      protected internal abstract void ProcessRecord();

      protected void WriteObject(object value)
      {
         Output.Add(new PSObject(value));
      }
   }
}
