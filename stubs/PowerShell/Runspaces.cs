// Stand-in for PowerShell (System.Management.Automation.Runspaces): runspace, pipeline and commands.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace System.Management.Automation.Runspaces
{
   public class RunspaceConfiguration
   {
      internal readonly Dictionary<string, Type> Cmdlets = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

      public static RunspaceConfiguration Create()
      {
         return new RunspaceConfiguration();
      }

      /// <summary>Registers the cmdlets of the snap-in's assembly; a load failure is returned in warning.</summary>
      public void AddPSSnapIn(string name, out PSSnapInException warning)
      {
         warning = null;
         try
         {
            foreach (Type type in Assembly.Load(name).GetTypes())
            {
               CmdletAttribute cmdlet = (CmdletAttribute)Attribute.GetCustomAttribute(type, typeof(CmdletAttribute));
               if (cmdlet != null && typeof(Cmdlet).IsAssignableFrom(type))
               {
                  Cmdlets[cmdlet.Name] = type;
               }
            }
         }
         catch (Exception e)
         {
            warning = new PSSnapInException("Cannot load the snap-in " + name, e);
         }
      }
   }

   public static class RunspaceFactory
   {
      public static Runspace CreateRunspace(RunspaceConfiguration configuration)
      {
         return new Runspace(configuration);
      }
   }

   public class Runspace
   {
      private readonly RunspaceConfiguration _configuration;
      private readonly Dictionary<string, object> _state = new Dictionary<string, object>();
      private bool _open;

      internal Runspace(RunspaceConfiguration configuration)
      {
         _configuration = configuration;
      }

      public void Open() { _open = true; }

      public void Close()
      {
         _open = false;
         _state.Clear();
      }

      public Pipeline CreatePipeline()
      {
         return new Pipeline(this);
      }

      internal Collection<PSObject> Run(Command command)
      {
         if (!_open)
         {
            throw new InvalidOperationException("The runspace is not open.");
         }
         Type type;
         if (!_configuration.Cmdlets.TryGetValue(command.CommandText, out type))
         {
            throw new InvalidOperationException("The term '" + command.CommandText + "' is not recognized as a cmdlet.");
         }
         Cmdlet cmdlet = (Cmdlet)Activator.CreateInstance(type);
         foreach (CommandParameter parameter in command.Parameters)
         {
            // Any public property binds here by case-insensitive name, with no check for a
            // Parameter attribute or for mandatory parameters as PowerShell makes.
            PropertyInfo property = type.GetProperty(parameter.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null)
            {
               throw new ArgumentException("A parameter cannot be found that matches parameter name '" + parameter.Name + "'.");
            }
            property.SetValue(cmdlet, parameter.Value, null);
         }
         cmdlet.SessionState = _state;
         cmdlet.Output = new List<PSObject>();
         cmdlet.ProcessRecord();
         return new Collection<PSObject>(cmdlet.Output);
      }
   }

   public class Pipeline
   {
      private readonly Runspace _runspace;

      internal Pipeline(Runspace runspace)
      {
         _runspace = runspace;
         Commands = new CommandCollection();
      }

      public CommandCollection Commands { get; private set; }

      /// <summary>Runs the commands in order and returns the output of the last one.</summary>
      public Collection<PSObject> Invoke()
      {
         Collection<PSObject> output = new Collection<PSObject>();
         // Unlike PowerShell, which passes each command's output to the next as its input, each
         // command here runs on its own and only the last one's output is returned.
         foreach (Command command in Commands)
         {
            output = _runspace.Run(command);
         }
         return output;
      }

      /// <summary>
      /// Does nothing in this stub, whereas PowerShell's Stop halts a running pipeline.
      /// </summary>
      public void Stop() { }
   }

   public class CommandCollection : Collection<Command> { }

   public class Command
   {
      public Command(string command)
      {
         CommandText = command;
         Parameters = new CommandParameterCollection();
      }

      public string CommandText { get; private set; }

      public CommandParameterCollection Parameters { get; private set; }
   }

   public class CommandParameter
   {
      public CommandParameter(string name, object value)
      {
         Name = name;
         Value = value;
      }

      public string Name { get; private set; }

      public object Value { get; private set; }
   }

   public class CommandParameterCollection : Collection<CommandParameter>
   {
      public void Add(string name, object value)
      {
         Add(new CommandParameter(name, value));
      }
   }
}
