using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace CalroVex.Utils
{
    /// <summary>
    /// <b>AutomationCommand</b> holds a single automation command from the "/Automation=xxxx" command line attribute.
    /// The "xxxx" may actually contain more than one desireed attribute separated by a semi-colon, i.e.,
    /// DirectDownload=True;Delete=False;Analyze=True. This class holds a single instance of one of these pairs.
    /// </summary>
    public class AutomationCommand
    {
        /// <summary>
        /// <b>AutomationCommand</b> The constructor for the <b>AutomationCommand</b> class.
        /// </summary>
        /// <permission cref="public"> Anyone can construct an <b>AutomationCommand</b> instance. </permission>
        /// <param name="commandName"> The name of the command. </param>
        /// <param name="parameter"> The string representation of the parameter for the command.  The parameter can be converted at a later point to a data type. </param>
        public AutomationCommand(string commandName, string parameter)
        {
            CommandName = commandName;
            Parameter = parameter;
        }

        /// <summary>
        /// <b>CommandName </b> The command name. For example, in the automation command string "Stop=true", the command name is "Stop".
        /// </summary>
        /// <remarks>
        /// Note that automation commands are case-insensitive. For example, "Stop=true" would return the same results
        /// as "STOP=TRUE".
        /// </remarks>
        /// <permission cref="public">Anyone can read the propoerty value.</permission>
        public string CommandName { get; private set; }
        /// <summary>
        /// <b>Parameter</b> The parameter value for the command. For example, in the automation command string "Stop=true", the parameter is "true", as a string.
        /// To convert, you would need to convert to a boolean value.
        /// </summary>
        /// <remarks>
        /// The parameter is left as a string value to give the command processor maximum flexibility in handling
        /// the parameter values.
        /// </remarks>
        /// <permission cref="public">Anyone can read the value of the property.</permission>
        public string Parameter { get; private set; }

        /// <summary>
        /// <b>Handled</b> Set to true if the command has been handled by the command processor.
        /// </summary>
        /// <permission cref="public">Anyone can read the value of the property.</permission>
        public bool Handled { get; set; }

        /// <summary>
        /// <b>CommandMatch</b> This method matches the command names case-insensitively against one another.
        /// </summary>
        /// <param name="commandName">The commandname of the command to match against the actual command.</param>
        /// <returns>True if the command name matches, false otherwise.</returns>
        /// <remarks>
        /// This method of comparing allows for the case-insensitive matching of the actual command name. It
        /// compares the command names ordinally, ignoring case.
        /// </remarks>
        /// <preconditions>The parameter is not null. A null-check is still made to ensure that the operation works, even if the input condition is not complied with.</preconditions>
        /// <postconditions>If the same command name (case-insensitive), is a return value of true. Otherwise, it is a return value of false.</postconditions>
        /// <permission cref="public">Anyone can make this method call, subject to caller restrictions.</permission>
        public bool CommandMatch([Localizable(false)]string commandName)
        {
            return String.Equals(commandName, CommandName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// <b>ToString</b> Returns a string representation of the automation command.
        /// </summary>
        /// <returns>"CommandName=Parameter"</returns>
        /// <permission cref="public">Anyone can make this method call, subject to caller restrictions.</permission>
        public override string ToString()
        {
            return CommandName + "=" + Parameter;
        }
    }

    /// <summary>
    /// <b>AutomationCommands</b> holds a list of automation commands from the "CommandLine" property of the <b>InstrumentApplicationData</b> object.
    /// </summary>
    public class AutomationCommands : List<AutomationCommand>
    {
        /// <summary>
        /// <b>AutomationCommands</b> is the constructor for the <b>AutomationCommands</b> class.
        /// </summary>
        /// <param name="commands">The command string to attempt to parse.</param>
        /// <remarks>
        /// This constructor parses the command string, extracting it into individual <b>AutomationCommand</b> objects.
        /// If the string has no automation commands, the list of commands will be empty.
        /// </remarks>
        /// <permission cref="public">Anyone can make this method call, subject to caller restrictions.</permission>
        public AutomationCommands(string commands)
        {
            ExtractCommands(commands);
        }

        /// <summary>
        /// <b>GetCommandParameter</b> Retrieves the command parameter, as a string.
        /// </summary>
        /// <param name="commandName">The name of the command to extract the parameter.</param>
        /// <returns>The parameter for the command, formatted as a string, or <b>null</b> if the command is not found.</returns>
        /// <remarks>
        /// When retrieving a command parameter, the case of the command name does not matter.
        /// </remarks>
        /// <permission cref="public">Anyone can make this method call, subject to caller restrictions.</permission>
        public String GetCommandParameter(string commandName)
        {
            var command = FindCommand(commandName);
            return (command != null) ? command.Parameter : null;
        }

        /// <summary>
        /// <b>GetBoolCommandParameter</b> The command parameter, as a boolean.
        /// </summary>
        /// <param name="commandName">The command name whose parameter is to be extracted.</param>
        /// <returns>The parameter, as a boolean, if it can be properly converted, otherwise <c>false</c>.</returns>
        /// <permission cref="public">Anyone can make this method call, subject to caller restrictions.</permission>
        public bool GetBoolCommandParameter(string commandName)
        {
            var command = FindCommand(commandName);
            return (command != null) ? (string.Compare(command.Parameter, "true", true, CultureInfo.InvariantCulture) == 0) : false;
        }

        /// <summary>
        /// <b>SetCommandHandled</b> Sets the specified command to be handled or not.
        /// </summary>
        /// <param name="commandName">The command name that has been handled (or not).</param>
        /// <param name="handled">Set to true to indicate that the command has been handled, otherwise false.</param>
        /// <remarks>
        /// The case of the command name is irrelevant. If the command is not located, then the operation will do nothing.
        /// </remarks>
        /// <permission cref="public">Anyone can make this method call, subject to caller restrictions.</permission>
        public void SetCommandHandled(string commandName, bool handled)
        {
            var command = FindCommand(commandName);
            if (command != null)
            {
                command.Handled = handled;
            }
        }

        /// <summary>
        /// <b>FindCommand</b> Returns a specific command from the list of commands, given the command's name.
        /// </summary>
        /// <param name="commandName">The name of the command to extract.</param>
        /// <returns>Returns an instance of <b>AutomationCommand</b> if contained in the collection, otherwise <c>null</c>.</returns>
        /// <permission cref="public">Anyone can make this method call, subject to caller restrictions.</permission>
        public AutomationCommand FindCommand(string commandName)
        {
            return this.FirstOrDefault(command => (String.Compare(command.CommandName, commandName, true, CultureInfo.InvariantCulture) == 0));
        }

        /// <summary>
        /// <b>ExtractCommand</b> Parses the contents of the command string and separates it into individual commands.
        /// </summary>
        /// <param name="automationCommands">The automation commands string to parse.</param>
        /// <remarks>
        /// This method parses the &quot;;&quot; separtors that are in the automation commands string,
        /// separating them into individual commands. Each of the commands, as passed to the constructor, is 
        /// in the form &quot;xxxx=rrrr&quot;. Entries that are not in this form are skipped.
        /// </remarks>
        private void ExtractCommands(string automationCommands)
        {
            var commands = automationCommands.Split(';');
            if (commands.Length != 0)
            {
                foreach (var command in commands)
                {
                    var commandArray = command.Split('=');
                    if (commandArray.Length == 2)
                    {
                        this.Add(new AutomationCommand(commandArray[0], commandArray[1]));
                    }
                }
            }
        }
    }
}
