// Stands in for the "Common Instrument Interface" (CII) client library (namespace
// CalroVex.CommonInstrumentInterface), which no package registry serves and the tree does not hold:
// the client that logs in to a Mercury instrument over a socket and sends it action/get commands.
// An instrument is a device, so this is a plain stand-in that lets the callers run: it opens no
// connection (Connect reports that no instrument answered) and sends nothing. Only the members the
// callers use, written from those calls.
using System;

namespace CalroVex.CommonInstrumentInterface
{
    /// <summary>Access level requested at login and granted by the instrument.</summary>
    public enum CiiAccessLevel
    {
        READ_ONLY,
        FULL_CONTROL,
        ADMIN_ACCESS
    }

    /// <summary>Called for a status message no command asked for.</summary>
    public delegate void UnhandledStatusHandler(uint substatus, byte[] buffer, int startingOffset, int dataLength);

    public delegate void CommandAckHandler(object userData, uint sequenceNumber);

    public delegate void CommandNakHandler(object userData, uint sequenceNumber, uint errorCode);

    public delegate void CommandResponseHandler(object userData, uint sequenceNumber, uint subcommand, uint statusCode,
        byte[] buffer, int startingOffset, int dataLength);

    /// <summary>The callbacks run when a sent command is acked, nakked or answered.</summary>
    public class CommandCompletion
    {
        public CommandCompletion(CommandAckHandler ack, CommandNakHandler nak, CommandResponseHandler response)
        {
            Ack = ack;
            Nak = nak;
            Response = response;
        }

        public CommandAckHandler Ack { get; }
        public CommandNakHandler Nak { get; }
        public CommandResponseHandler Response { get; }
    }

    public class CiiErrorEventArgs : EventArgs
    {
        public CiiErrorEventArgs(string errorDescription)
        {
            ErrorDescription = errorDescription;
        }

        public string ErrorDescription { get; }
    }

    public interface ICiiClient
    {
        event EventHandler<CiiErrorEventArgs> AsyncErrorEvent;
        event EventHandler ConnectEvent;
        event EventHandler DisconnectEvent;
        event EventHandler DisconnectError;
        event EventHandler DisconnectWarning;

        CiiAccessLevel GrantedAccess { get; }

        void RegisterUnhandledStatusHandler(UnhandledStatusHandler handler);
        bool Connect(CiiAccessLevel accessLevel);
        void Disconnect();
        bool SendActionCommand(uint subCommandId, byte[] parameters, CommandCompletion completion, object userData,
            out uint sequenceNumber);
        bool SendGetCommand(uint subCommandId, byte[] parameters, CommandCompletion completion, object userData,
            out uint sequenceNumber);
        void DeleteCommandInProgress(uint sequenceNumber);
    }

    /// <summary>Client for the instrument at the given address (plain stand-in: never connects).</summary>
    public class CiiSocketClient : ICiiClient
    {
        private UnhandledStatusHandler _statusHandler;
        private uint _nextSequenceNumber;

        public CiiSocketClient(string address)
        {
            Address = address;
        }

        public string Address { get; }

        public event EventHandler<CiiErrorEventArgs> AsyncErrorEvent;
        public event EventHandler ConnectEvent;
        public event EventHandler DisconnectEvent;
        public event EventHandler DisconnectError;
        public event EventHandler DisconnectWarning;

        public CiiAccessLevel GrantedAccess { get; private set; } = CiiAccessLevel.READ_ONLY;

        public bool IsConnected { get; private set; }

        public void RegisterUnhandledStatusHandler(UnhandledStatusHandler handler)
        {
            _statusHandler = handler;
        }

        public bool Connect(CiiAccessLevel accessLevel)
        {
            // No instrument answers this stand-in.
            IsConnected = false;
            AsyncErrorEvent?.Invoke(this, new CiiErrorEventArgs("No instrument found at " + Address));
            return false;
        }

        public void Disconnect()
        {
            if (!IsConnected)
            {
                return;
            }
            IsConnected = false;
            DisconnectEvent?.Invoke(this, EventArgs.Empty);
        }

        public bool SendActionCommand(uint subCommandId, byte[] parameters, CommandCompletion completion, object userData,
            out uint sequenceNumber)
        {
            return Send(out sequenceNumber);
        }

        public bool SendGetCommand(uint subCommandId, byte[] parameters, CommandCompletion completion, object userData,
            out uint sequenceNumber)
        {
            return Send(out sequenceNumber);
        }

        public void DeleteCommandInProgress(uint sequenceNumber)
        {
        }

        private bool Send(out uint sequenceNumber)
        {
            sequenceNumber = ++_nextSequenceNumber;
            // Nothing is sent while not connected.
            return IsConnected;
        }
    }
}
