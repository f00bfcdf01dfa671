// Stand-in for Agilent Command Expert's instrument abstraction
// (Agilent.CommandExpert.InstrumentAbstraction and its .Scpi namespace), the runtime under the
// generated SCPI drivers of 099_AgilentCommandExpertScpiNet; no package registry serves it. Only
// the members the drivers and their callers use are declared; ScpiRuntime.cs does the work.
using System;
using System.Collections.Generic;

namespace Agilent.CommandExpert.InstrumentAbstraction
{
    /// <summary>An instrument session: it hands out the nodes of the instrument's command tree.</summary>
    public interface ISource
    {
        /// <summary>The node at path under the named root ("SCPI" for commands, "Transport" for session settings).</summary>
        IResourceNode GetNode(string root, HierarchyPath path);
    }

    /// <summary>A node of the command tree.</summary>
    public interface INode
    {
        /// <summary>What the node does: an IBehavior for a command, an IEntity for a setting.</summary>
        object Resource { get; }
    }

    /// <summary>A node of the command tree as a session hands it out.</summary>
    public interface IResourceNode : INode
    {
    }

    /// <summary>A node's place in the command tree, as keywords joined by colons ("TRIGger:SOURce", "*IDN").</summary>
    public sealed class HierarchyPath
    {
        public HierarchyPath(string path)
        {
            Path = path ?? string.Empty;
        }

        public string Path { get; }

        public override string ToString() => Path;
    }

    /// <summary>Describes one syntax (command or query form) of a behavior.</summary>
    public interface IBehaviorDescription
    {
    }

    /// <summary>A command node: its syntaxes and a way to run one of them.</summary>
    public interface IBehavior
    {
        IReadOnlyList<IBehaviorDescription> Syntaxes { get; }

        /// <summary>Runs the syntax with the given parameters and returns the values a query reads back (none for a command).</summary>
        object[] Invoke(int syntax, object[] parameters);
    }

    /// <summary>A session setting that can be read and written.</summary>
    public interface IEntity
    {
        object Get();

        void Set(object value);
    }

    /// <summary>A number sent together with its unit, as in 10 "ms".</summary>
    public sealed class ResourceValue
    {
        public ResourceValue(object value, string units)
        {
            Value = value;
            Units = units;
        }

        public object Value { get; }

        public string Units { get; }
    }

    /// <summary>Options for opening a session.</summary>
    [Flags]
    public enum RHFlags
    {
        None = 0,
        Reduced = 1,
    }

    /// <summary>Raised when the instrument session fails: no connection, an unreadable reply, a closed session.</summary>
    public class CommandExpertException : Exception
    {
        public CommandExpertException(string message)
            : base(message)
        {
        }

        public CommandExpertException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>Raised when the connection to the instrument cannot carry a message.</summary>
    public class CommunicationException : CommandExpertException
    {
        public CommunicationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>Opens a session from an installed instrument configuration.</summary>
    public static class ConfigurationManager
    {
        /// <summary>
        /// Opens a session to the instrument at location; the configuration names only say which
        /// driver the caller wants, since the stand-in needs no instrument definition.
        /// </summary>
        public static ISource LoadConfiguration(string instrumentName, string driverKind, string configurationId, string location, RHFlags flags)
        {
            return global::Agilent.CommandExpert.Scpi.ScpiExecution.CreateSource(null, location, instrumentName, flags);
        }
    }
}

namespace Agilent.CommandExpert.InstrumentAbstraction.Scpi
{
    /// <summary>The description of a SCPI syntax: its I/O timeout in milliseconds (-1 waits forever).</summary>
    public interface IScpiBehaviorDescription : IBehaviorDescription
    {
        int Timeout { get; set; }
    }

    /// <summary>A SCPI session.</summary>
    public interface IScpiSource : ISource
    {
        /// <summary>The connection of a session opened on "[CALLBACK]", whose I/O the caller's delegates do; null otherwise.</summary>
        ICallbackScpiConnection CallbackConnection { get; }
    }

    /// <summary>A connection whose I/O is done by the caller's delegates.</summary>
    public interface ICallbackScpiConnection
    {
        void SetCallbacks(SendMessageType sendMessage, SendAndReceiveMessageType sendAndReceiveMessage);
    }

    /// <summary>Sends length bytes of buffer to the instrument.</summary>
    public delegate void SendMessageType(int timeout, byte[] buffer, long length);

    /// <summary>Sends a query and reads the instrument's reply.</summary>
    public delegate void SendAndReceiveMessageType(int timeout, byte[] sendBuffer, long sendLength, out byte[] readBuffer, out int readLength);
}
