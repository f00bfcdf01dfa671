// Stands in for the "Common Instrument Interface" (CII) client library (namespace
// CalroVex.CommonInstrumentInterface), which no package registry serves and the tree does not hold:
// the client that logs in to a Mercury instrument over a socket and sends it action/get commands.
// An instrument is a device, so this is a plain client of our own wire form for the instrument
// stand-in (stubs/MercuryInstrument/): a TCP connection to the given address on port 8600, whose
// frames are a length, a kind (login, action, get, ack, nak, response, status), a sequence number,
// a subcommand or status id, a status code and the payload. Only the members the callers use,
// written from those calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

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

    /// <summary>Client for the instrument at the given address, over TCP port <see cref="Port"/>.</summary>
    public class CiiSocketClient : ICiiClient
    {
        public const int Port = 8600;

        /// <summary>Frame kinds of the wire form the instrument stand-in speaks.</summary>
        public enum Kind : uint
        {
            Login = 1,
            LoginReply,
            Action,
            Get,
            Ack,
            Nak,
            Response,
            Status
        }

        private readonly Dictionary<uint, Tuple<CommandCompletion, object>> _inProgress = new Dictionary<uint, Tuple<CommandCompletion, object>>();
        private readonly object _writeLock = new object();
        private readonly ManualResetEvent _loginReply = new ManualResetEvent(false);
        private UnhandledStatusHandler _statusHandler;
        private uint _nextSequenceNumber;
        private TcpClient _tcp;
        private NetworkStream _stream;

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

        /// <summary>
        /// Opens the connection and logs in; true once the instrument granted a level within 5 s.
        /// The connect event follows on a pool thread, as the instrument's own notice would.
        /// </summary>
        public bool Connect(CiiAccessLevel accessLevel)
        {
            try
            {
                _tcp = new TcpClient();
                if (!_tcp.ConnectAsync(Address, Port).Wait(5000))
                {
                    throw new SocketException((int)SocketError.TimedOut);
                }
                _stream = _tcp.GetStream();
            }
            catch (Exception e)
            {
                _tcp.Close();
                AsyncErrorEvent?.Invoke(this, new CiiErrorEventArgs("No instrument found at " + Address + ": " + e.Message));
                return false;
            }
            new Thread(Receive) { IsBackground = true, Name = "CII receive " + Address }.Start();
            Write(Kind.Login, 0, 0, (uint)accessLevel, new byte[0]);
            if (!_loginReply.WaitOne(5000))
            {
                _tcp.Close();
                return false;
            }
            IsConnected = true;
            ThreadPool.QueueUserWorkItem(state => ConnectEvent?.Invoke(this, EventArgs.Empty));
            return true;
        }

        public void Disconnect()
        {
            if (!IsConnected)
            {
                return;
            }
            IsConnected = false;
            _tcp.Close();
            DisconnectEvent?.Invoke(this, EventArgs.Empty);
        }

        public bool SendActionCommand(uint subCommandId, byte[] parameters, CommandCompletion completion, object userData,
            out uint sequenceNumber)
        {
            return Send(Kind.Action, subCommandId, parameters, completion, userData, out sequenceNumber);
        }

        public bool SendGetCommand(uint subCommandId, byte[] parameters, CommandCompletion completion, object userData,
            out uint sequenceNumber)
        {
            return Send(Kind.Get, subCommandId, parameters, completion, userData, out sequenceNumber);
        }

        public void DeleteCommandInProgress(uint sequenceNumber)
        {
            lock (_inProgress)
            {
                _inProgress.Remove(sequenceNumber);
            }
        }

        private bool Send(Kind kind, uint subCommandId, byte[] parameters, CommandCompletion completion, object userData,
            out uint sequenceNumber)
        {
            lock (_inProgress)
            {
                sequenceNumber = ++_nextSequenceNumber;
                _inProgress[sequenceNumber] = Tuple.Create(completion, userData);
            }
            // Nothing is sent while not connected.
            return IsConnected && Write(kind, sequenceNumber, subCommandId, 0, parameters);
        }

        private bool Write(Kind kind, uint sequenceNumber, uint id, uint status, byte[] payload)
        {
            try
            {
                lock (_writeLock)
                {
                    WriteFrame(_stream, kind, sequenceNumber, id, status, payload);
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                return false;
            }
        }

        /// <summary>One frame: its length, then kind, sequence number, id and status, then the payload.</summary>
        public static void WriteFrame(Stream stream, Kind kind, uint sequenceNumber, uint id, uint status, byte[] payload)
        {
            var frame = new MemoryStream();
            var writer = new BinaryWriter(frame);
            writer.Write(16 + payload.Length);
            writer.Write((uint)kind);
            writer.Write(sequenceNumber);
            writer.Write(id);
            writer.Write(status);
            writer.Write(payload);
            stream.Write(frame.GetBuffer(), 0, (int)frame.Length);
        }

        /// <summary>Reads one frame; false when the connection has closed.</summary>
        public static bool ReadFrame(Stream stream, out Kind kind, out uint sequenceNumber, out uint id, out uint status, out byte[] payload)
        {
            kind = 0;
            sequenceNumber = id = status = 0;
            payload = null;
            byte[] length = ReadExactly(stream, 4);
            byte[] body = length == null ? null : ReadExactly(stream, BitConverter.ToInt32(length, 0));
            if (body == null)
            {
                return false;
            }
            kind = (Kind)BitConverter.ToUInt32(body, 0);
            sequenceNumber = BitConverter.ToUInt32(body, 4);
            id = BitConverter.ToUInt32(body, 8);
            status = BitConverter.ToUInt32(body, 12);
            payload = new byte[body.Length - 16];
            Array.Copy(body, 16, payload, 0, payload.Length);
            return true;
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            try
            {
                for (int read = 0, n; read < count; read += n)
                {
                    if ((n = stream.Read(buffer, read, count - read)) == 0)
                    {
                        return null;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                return null;
            }
            return buffer;
        }

        private void Receive()
        {
            while (ReadFrame(_stream, out Kind kind, out uint sequenceNumber, out uint id, out uint status, out byte[] payload))
            {
                if (kind == Kind.LoginReply)
                {
                    GrantedAccess = (CiiAccessLevel)status;
                    _loginReply.Set();
                    continue;
                }
                if (kind == Kind.Status)
                {
                    _statusHandler?.Invoke(id, payload, 0, payload.Length);
                    continue;
                }
                Tuple<CommandCompletion, object> command;
                lock (_inProgress)
                {
                    if (!_inProgress.TryGetValue(sequenceNumber, out command))
                    {
                        continue;
                    }
                    if (kind != Kind.Ack)
                    {
                        _inProgress.Remove(sequenceNumber);
                    }
                }
                if (kind == Kind.Ack)
                {
                    command.Item1.Ack?.Invoke(command.Item2, sequenceNumber);
                }
                else if (kind == Kind.Nak)
                {
                    command.Item1.Nak?.Invoke(command.Item2, sequenceNumber, status);
                }
                else
                {
                    command.Item1.Response?.Invoke(command.Item2, sequenceNumber, id, status, payload, 0, payload.Length);
                }
            }
            // The instrument closed the connection: the client reports it, unless it disconnected itself.
            if (IsConnected)
            {
                IsConnected = false;
                DisconnectEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
