namespace CalroVex.InstrumentARComms {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using CalroVex.CommonComponents.General;
    using CalroVex.InstrumentARComms.Properties;
    using CalroVex.Utils;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;

    /// <summary>
    /// Acts as the communication interface to a connected instrument
    /// </summary>
    public class ArComms : IDisposable, IArComms {
        /// <summary>A command with a reply with no data (such as ACK or OK)</summary>
        public const int ShortTimeout = -1;

        /// <summary>
        /// Command with a long execution time (such as START, INIT and ZERO)
        /// </summary>
        public const int LongTimeout = -2;

        /// <summary>
        /// max length of password
        /// </summary>
        public const int MaxInstrumentPasswordLength = 64;
        
        /// <summary>
        /// Default 'Short' timeout value. In ms.
        /// </summary>
        public const int DefaultShortTimeoutTime = 4000;

        /// <summary>
        /// 'Long' timeout value. In ms.
        /// </summary>
        private const int LongTimeoutTime = 15000;

        // Size of the buffer that holds read-from-socket chars
        private const int ReadBufferSize = 1024 * 8;

        private readonly byte[] _readBuffer = new byte[ReadBufferSize];
        private readonly object _key = new object();
        private readonly ManualResetEvent _userAbortedEvent = new ManualResetEvent(false);
        private readonly AutoResetEvent _commsAvailableEvent = new AutoResetEvent(true);
        private readonly ArCommsDisplayBuffer _commsDisplayBuffer = new ArCommsDisplayBuffer();

        private readonly ArInstrumentBase _instrument;
        private TcpClient _socket;
        private int _nextReadPosition;
        private string _lastCommandSent;
        private ActualCommsError _lastCommsError = ActualCommsError.NoError;
        private Exception _lastException;
        private bool _lastAddPleaseContactMessage;
        private bool _isConnected;
        private bool _alreadyDisposed;
        private IPAddress _ipAddress;
        private bool _localCommsInUse;

        /// <summary>
        /// Timeout time in ms to use for short commands, (the time difference between the read thread
        /// timing out and the command thread waiting for an error state is derived from this). Set by InstrumentSettings.txt
        /// </summary>
        public int ShortTimeoutTime { get; set; }

        /// <summary>Initializes a new instance of the <see cref="ArComms" /> class.</summary>
        /// <param name="instrumentToUse">the instrument to use</param>
        /// <param name="instrumentPath">the path to this instrument's settings/installed version etc.</param>
        /// <exception cref="ArgumentNullException">If instrumentToUse is null</exception>
        public ArComms(ArInstrumentBase instrumentToUse, string instrumentPath) {
            CheckParameter.ForNull(instrumentToUse, null);
            _instrument = instrumentToUse;

            LoadTimeouts(instrumentPath);
            CommsDisplayBufferUpdateEnabled = true;
        }

        /// <summary>
        /// Gets a value indicating whether there is a string or is in progress.
        /// </summary>
        public bool AnyData {
            get {
                lock (_key) {
                    return _nextReadPosition > 0;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the comms are in a state where they appear to be connected.
        /// </summary>
        public bool IsConnected {
            get {
                lock (_key) {
                    return (_socket != null) && _isConnected && _socket.Connected;
                }
            }
        }

        /// <summary>Gets the last error code.</summary>
        public ushort LastErrorCode {
            get {
                return _lastCommsError.ErrorCode;
            }
        }

        /// <summary>
        /// Gets the description of the last error encountered
        /// </summary>
        public ActualCommsError LastError {
            get {
                return _lastCommsError;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an instrument comms command is in progress.
        /// </summary>
        public bool CommsInUse {
            get { return _localCommsInUse; }
            set {
                if (_alreadyDisposed == false) {
                    if (value == true) {
                        _commsAvailableEvent.Reset();
                        _localCommsInUse = true;
                    }
                    else {
                        _commsAvailableEvent.Set();
                        _localCommsInUse = false;
                    }
                }
                else {
                    _localCommsInUse = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user has aborted the connection to the comms.
        /// </summary>
        public bool UserAborted {
            get {
                return _userAbortedEvent.WaitOne(0, false);
            }

            set {
                if (_alreadyDisposed == false) {
                    if (value == true) {
                        _userAbortedEvent.Set();
                    }
                    else {
                        _userAbortedEvent.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the user aborted event wait handle.
        /// </summary>
        public WaitHandle UserAbortedEvent {
            get {
                return _userAbortedEvent;
            }
        }

        /// <summary>
        /// Gets the comms display buffer.
        /// </summary>
        public ArCommsDisplayBuffer CommsDisplayBuffer {
            get {
                return _commsDisplayBuffer;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the comms display buffer update is enabled.
        /// </summary>
        public bool CommsDisplayBufferUpdateEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether connecting.
        /// </summary>
        public bool Connecting { get; private set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets the last command that was sent.
        /// </summary>
        public string LastCommandSent { get { return _lastCommandSent; } }

        /// <summary>
        /// the ipAddress used for connection. only valid if the connection was successful
        /// </summary>
        public IPAddress IPAddress { get { return _ipAddress; } }

        /// <summary>
        /// Make an error object containing
        /// </summary>
        /// <param name="commandSent">the command being waited for a reply or reply block when the timeout occurred</param>
        /// <returns>The comms error</returns>
        public static ActualCommsError MakeWaitTimeoutCommsError(string commandSent) {
            var error = new ActualCommsError((ushort)ArCommsErrorCode.WaitTimeout,
                string.Format(CultureInfo.InvariantCulture, Resources.WaitTimeoutError, commandSent), commandSent);
            return error;
        }        

        /// <summary>
        /// Try to connect to the instrument and check that it can be connected and is not busy.
        /// </summary>
        /// <param name="address">The address to use</param>
        /// <param name="connectionType">The type of connection to make</param>
        /// <returns>
        /// true if successful, false if an error occurred.
        /// </returns>
        public bool Connect(IPAddress address, ConnectionTypes connectionType) {
            CheckParameter.ForNull(address, null);

            lock (_key) {
                if (_socket == null) {
                    _isConnected = false;
                    _lastCommandSent = string.Empty;
                    var endPoint = new IPEndPoint(address, 20010);

                    try {
                        Connecting = true;
                        _instrument.BeforeInstrumentConnect(connectionType);
                        ConnectSocket(endPoint);

                        if ((_socket != null) && _socket.Connected) {
                            _ipAddress = address;

                            Flush();
                            Write("\x1b" + "\x1b");
                            var result = SendInitializeCommand(connectionType);

                            if (result.ErrorCode == (ushort)ArCommsErrorCode.AccessRequest) {
                                Disconnect();
                                PromptPassword();

                                if (Password.Length > 0) {
                                    ConnectSocket(endPoint);
                                    result = SendInitializeCommand(connectionType);
                                }
                            }

                            // Check result - did the connection fail?
                            if (!result.IsNoError) {
                                SetLastError((ArCommsErrorCode)result.ErrorCode,
                                    string.Format(CultureInfo.InvariantCulture, Resources.ConnectionFailed, result.DisplayText));

                                if (!_isConnected) {
                                    Disconnect();
                                }
                            }
                        }
                        else {
                            SetLastError(ArCommsErrorCode.ConnectionFailed, Resources.UnknownConnectionFailed);
                        }
                    }
                    catch (SocketException error) {
                        Disconnect();

                        if (error.ErrorCode == (int)SocketError.ConnectionRefused) {
                            SetLastError(
                                ArCommsErrorCode.InstrumentFailedToRespondWhenConnecting,
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    Resources.InstrumentFailedToRespondWhenConnecting,
                                    address));
                        }
                        else {
                            SetLastError(
                                ArCommsErrorCode.SocketConnectionFailed,
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    Resources.SocketConnectionFailedCheckIPAndCable,
                                    address,
                                    error.Message),
                                error);
                        }
                    }
                    catch (IOException ioException) {
                        Disconnect();

                        SetLastError(
                            ArCommsErrorCode.SocketConnectionFailed,
                            string.Format(
                                CultureInfo.InvariantCulture, Resources.SocketConnectionFailed, address, ioException.Message), ioException, true);
                    }
                    finally {
                        Connecting = false;
                    }
                }
            }

            return _isConnected;
        }

        /// <summary>
        /// Disconnect from the instrument.
        /// </summary>
        public void Disconnect() {
            lock (_key) {
                if (_socket != null) {
                    TcpClient socket = _socket;
                    _socket = null; // so WriteCommandAndWait() can report the correct error text.

                    if (socket.Connected) {
                        try {
                            var networkStream = socket.GetStream();
                            networkStream.Close();
                        }
                        catch (ObjectDisposedException odException) {
                            Trace.WriteLine("Socket disconnect error " + odException);

                            MainAppNotify.NotifyNoDialog(
                                NotificationLevel.Warning,
                                (ushort)ArCommsErrorCode.SocketDisconnected,
                                Resources.ArComms_Disconnect_The_socket_had_been_disposed_before_trying_to_disconnect,
                                odException);
                        }

                        catch (InvalidOperationException ioException) {
                            MainAppNotify.NotifyNoDialog(
                                NotificationLevel.Warning,
                                (ushort)ArCommsErrorCode.CommsBusy,
                                Resources.ArComms_Disconnect_The_socket_had_not_been_connected_before_trying_to_disconnect,
                                ioException);
                        }
                        finally {
                            _isConnected = false;
                        }
                    }

                    socket.Close();
                }

                _isConnected = false;
            }
        }

        /// <summary>
        /// Reconnect to the instrument using the Ip Address stored at connection and send a GetIdentity.
        /// </summary>
        public void Reconnect() {
            if (!Connecting) {
                Disconnect();

                if ((_ipAddress != null) && !_ipAddress.Equals(IPAddress.IPv6None)) {
                    Connect(_ipAddress, ConnectionTypes.SendNoOp);
                }
            }
        }

        /// <summary>
        /// Write to comms and remember last command if successful.
        /// </summary>
        /// <param name="text">The string to Write </param>
        /// <returns>true if successful otherwise false (not sent).</returns>
        public bool SendCommand(string text) {
            lock (_key) {
                var success = Write(text);

                if (success) {
                    _lastCommandSent = text;
                }

                return success;
            }
        }

        /// <summary>
        /// Writes text synchronously.
        /// </summary>
        /// <param name="text">The text to send.</param>
        /// <returns>True if ok otherwise false.</returns>
        public bool Write(string text) {
            lock (_key) {
                if (_socket != null) {
                    CheckParameter.ForNullOrEmpty(text, null);

                    try {
                        _socket.GetStream().Write(Encoding.ASCII.GetBytes(text), 0, text.Length);

                        AddToDisplayBuffer(text);

                        return true;
                    }
                    catch (IOException ioException) {
                        Trace.WriteLine("ArComms.Write IO Exception : "
                            + ioException.Message + " socket connected " + _socket.Connected
                            + " thread " + Thread.CurrentThread.Name);
                        SetLastError(ArCommsErrorCode.FailedToSend,
                            string.Format(CultureInfo.InvariantCulture, Resources.FailedToSendError, text, ioException.Message), ioException, true);
                        return false;
                    }
                    catch (InvalidOperationException error) {
                        Trace.WriteLine("ArComms.Write InvalidOperation Exception : " + error.Message
                            + " thread " + Thread.CurrentThread.Name);
                        SetLastError(ArCommsErrorCode.FailedToSend,
                            string.Format(CultureInfo.InvariantCulture,
                            Resources.FailedToSendError, text, error.Message), error, true);
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Write data synchronously.
        /// </summary>
        /// <param name="buffer">The buffer containing bytes to write.</param>
        /// <param name="count">The number of bytes to write.</param>
        /// <param name="offset">the offset into the buffer to start from
        /// </param>
        /// <returns>true if ok otherwise false.</returns>
        public bool Write(byte[] buffer, int count, int offset = 0) {
            CheckParameter.ForNull(buffer, null);
            CheckParameter.ForOutOfRange(count, 0, buffer.Length, null);

            lock (_key) {
                if (_socket != null) {
                    try {
                        _socket.GetStream().Write(buffer, offset, count);
                        return true;
                    }
                    catch (IOException ioException) {
                        Trace.WriteLine("ArComms.Write(byte[]) IO Exception : " + ioException.Message
                            + " thread " + Thread.CurrentThread.Name);
                        SetLastError(ArCommsErrorCode.FailedToSend,
                            string.Format(CultureInfo.InvariantCulture, Resources.FailedToSendError, string.Empty, ioException.Message), ioException, true);
                        return false;
                    }
                    catch (InvalidOperationException error) {
                        Trace.WriteLine("ArComms.Write(byte[]) InvalidOperation Exception : " + error.Message
                            + " thread " + Thread.CurrentThread.Name);
                        SetLastError(ArCommsErrorCode.FailedToSend,
                            string.Format(CultureInfo.InvariantCulture,
                            Resources.FailedToSendError, string.Empty, error.Message), error, true);
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Synchronously read all available strings into the buffer and then checks again for any more available.
        /// </summary>
        public bool Read() {
            lock (_key) {
                if (_socket != null) {
                    var start = DateTime.UtcNow;

                    // Keep reading until all available data has been transferred to the buffer.
                    //
                    try {
                        bool more;

                        do {
                            // NB - this blocks for up to 5 seconds
                            int ch = _socket.GetStream().ReadByte();

                            if (ch >= 0) {
                                _readBuffer[_nextReadPosition] = (byte)ch;
                                ++_nextReadPosition;
                            }
                            else {
                                Trace.WriteLine("End of stream found");
                            }

                            // No, keep reading until no more data or no more space in the buffer 
                            // or we have taken too long!
                            //
                            more = _nextReadPosition < ReadBufferSize && (DateTime.UtcNow - start).TotalMilliseconds < 2000;
                        } while (more);

                        return true;
                    }
                    catch (IOException ioException) {
                        SocketException socketException = ioException.InnerException as SocketException;

                        if (socketException != null && socketException.ErrorCode == (int)SocketError.TimedOut) {
                            Trace.WriteLine("ArComms.Read TimedOut " + (DateTime.UtcNow - start).TotalMilliseconds);
                        }

                        Trace.WriteLine("ArComms.Read IO Exception : " + ioException.Message
                            + " time " + (DateTime.UtcNow.Ticks - start.Ticks)
                            + " thread " + Thread.CurrentThread.Name);
                        return false;
                    }                    
                    catch (SocketException error) {
                        if (error.ErrorCode == (int)SocketError.TimedOut) {
                            Trace.WriteLine("ArComms.Read TimedOut " + (DateTime.UtcNow - start).TotalMilliseconds);
                        }

                        Trace.WriteLine("ArComms.Read Socket Exception : " + error.Message
                            + " time " + (DateTime.UtcNow.Ticks - start.Ticks)
                            + " thread " + Thread.CurrentThread.Name);
                        return false;
                    }
                }
                else {
                    Trace.WriteLine("ArComms.Read null socket");
                }
            }

            return false;
        }

        /// <summary>
        /// Read a line checking that the timeout period isn't exceeded.
        /// </summary>
        /// <param name="timeoutTime">The timeout time for the connection.</param>
        /// <returns>If a string was completed or not.</returns>
        public bool ReadLine(int timeoutTime) {
            CheckParameter.ForMinimum(timeoutTime, 0, null);
            bool completedString = false;
            bool socketExists;
            lock (_key) {
                socketExists = _socket != null;
            }

            if (socketExists) {
                lock (_key) {
                if (!BufferContainsLine()) {
                    var start = DateTime.UtcNow;

                    try {
                        // Keep reading until no more data or no more space in the buffer or we have timed out.
                        if (_socket != null) {
                            var stream = _socket.GetStream();
                            _socket.ReceiveTimeout = timeoutTime;

                            bool more;

                            do {
                                int ch = stream.ReadByte();
                                if (ch >= 0) {
                                    _readBuffer[_nextReadPosition] = (byte)ch;

                                    // Got a string when CR is found.
                                    if (_readBuffer[_nextReadPosition] == '\r') {
                                        completedString = true;
                                    }

                                    _nextReadPosition++;
                                }
                                else {
                                    Thread.Sleep(100);
                                    if ((DateTime.UtcNow - start).TotalMilliseconds >= timeoutTime) {
                                        SetLastError(
                                            ArCommsErrorCode.SocketDisconnected,
                                            string.Format(CultureInfo.InvariantCulture, Resources.SocketDisconnected, _lastCommandSent));
                                        break;
                                    }
                                }

                                more = (!completedString) && (_nextReadPosition < ReadBufferSize);
                            }
                            while (more);
                        }
                    }
                    catch (IOException ioException) {
                        SocketException socketException = ioException.InnerException as SocketException;

                        // timed out if wsa err is 10060
                        string logmessage;

                        if (socketException != null && socketException.ErrorCode == (int)SocketError.TimedOut) {
                            logmessage = "ARComms.ReadLine IO Exception TimedOut " + (DateTime.UtcNow - start).TotalMilliseconds
                                + " timeoutTime " + timeoutTime + " thread " + Thread.CurrentThread.Name;
                            SetLastError(ArCommsErrorCode.ReplyTimeout,
                                string.Format(CultureInfo.InvariantCulture, Resources.ReplyTimeoutError, _lastCommandSent, ioException.Message));
                        }
                        else {
                            logmessage = "ArComms.ReadLine IO Exception : " + ioException.Message
                            + " time " + (DateTime.UtcNow.Ticks - start.Ticks) + " timeoutTime " + timeoutTime
                            + " thread " + Thread.CurrentThread.Name;
                            SetLastError(ArCommsErrorCode.SocketReadFailed,
                                string.Format(CultureInfo.InvariantCulture,
                                Resources.FailedToReadError, _lastCommandSent, ioException.Message));
                        }

                        Trace.WriteLine(logmessage + " error " + ioException.Message);
                    }
                    catch (SocketException error) {
                        if (error.ErrorCode == (int)SocketError.TimedOut) {
                            SetLastError(ArCommsErrorCode.ReplyTimeout,
                                string.Format(CultureInfo.InvariantCulture, Resources.ReplyTimeoutError, _lastCommandSent, error.Message));

                            // Not logged as this can happen in a lot of places - calling function decides whether this is of interest
                        }
                        else {
                            SetLastError(ArCommsErrorCode.SocketReadFailed,
                                string.Format(CultureInfo.InvariantCulture,
                                Resources.FailedToReadError, _lastCommandSent, error.Message));
                        }
                    }
                    catch (InvalidOperationException) {
                        if (!_socket.Connected) {
                            SetLastError(
                                ArCommsErrorCode.SocketDisconnected,
                                string.Format(CultureInfo.InvariantCulture, Resources.SocketDisconnected, _lastCommandSent));
                        }
                    }
                }
                else {
                    completedString = true;
                }
                }
            }
            else {
                Trace.WriteLine("ArComms.ReadLine null socket");

                SetLastError(
                    ArCommsErrorCode.SocketNotConnected,
                    string.Format(CultureInfo.InvariantCulture, Resources.SocketNotConnectedError, _lastCommandSent));
            }

            return completedString;
        }

        /// <summary>
        /// Read a number of bytes checking that the timeout period isn't exceeded.
        /// </summary>
        /// <param name="count">The number of bytes to read.</param>
        /// <returns>If the required no. of bytes were read or not.</returns>
        public bool ReadBytes(int count) {
            lock (_key) {
                var gotBytes = false;

                if (_socket != null) {
                    if (!BufferContainsBytes(count)) {
                        var start = DateTime.UtcNow;

                        try {
                            // Keep reading byte by byte until no more data or no more space in the filter buffer.
                            bool more;

                            do {
                                int ch = _socket.GetStream().ReadByte();

                                if (ch >= 0) {
                                    _readBuffer[_nextReadPosition] = (byte)ch;
                                    _nextReadPosition++;
                                    gotBytes = _nextReadPosition == count;
                                }
                                else {
                                    Trace.WriteLine("ArComms.ReadBytes End of stream found");
                                    SetLastError(
                                        ArCommsErrorCode.SocketDisconnected,
                                        string.Format(CultureInfo.InvariantCulture, Resources.SocketDisconnected, _lastCommandSent));
                                    break;
                                }

                                more = (!gotBytes) && (_nextReadPosition < ReadBufferSize);
                            } while (more);

                            if ((DateTime.UtcNow - start).TotalMilliseconds > 1000) {
                                Trace.WriteLine("lONG reply time: time taken " + (DateTime.UtcNow - start).TotalMilliseconds);
                            }
                        }
                        catch (IOException ioException) {
                            SocketException socketException = ioException.InnerException as SocketException;

                            if (socketException != null && socketException.ErrorCode == (int)SocketError.TimedOut) {
                                Trace.WriteLine("ArComms.ReadBytes IO Exception TimedOut "
                                    + (DateTime.UtcNow - start).TotalMilliseconds + " thread " + Thread.CurrentThread.Name);
                                SetLastError(ArCommsErrorCode.ReplyTimeout,
                                    string.Format(CultureInfo.InvariantCulture,
                                    Resources.ReplyTimeoutError, _lastCommandSent, ioException.Message));
                            }
                            else {
                                Trace.WriteLine("ArComms.ReadBytes IO Exception : " + ioException.Message
                                    + " time " + (DateTime.UtcNow.Ticks - start.Ticks)
                                    + " thread " + Thread.CurrentThread.Name);
                                SetLastError(ArCommsErrorCode.SocketReadFailed,
                                    string.Format(CultureInfo.InvariantCulture,
                                    Resources.FailedToReadError, _lastCommandSent, ioException.Message));
                            }
                        }
                        catch (SocketException error) {
                            if (error.ErrorCode == (int)SocketError.TimedOut) {
                                Trace.WriteLine("ArComms.ReadBytes Socket Exception TimedOut "
                                    + (DateTime.UtcNow - start).TotalMilliseconds + " thread " + Thread.CurrentThread.Name);
                                SetLastError(
                                    ArCommsErrorCode.ReplyTimeout,
                                    string.Format(CultureInfo.InvariantCulture,
                                    Resources.ReplyTimeoutError, _lastCommandSent, error.Message));
                            }
                            else {
                                Trace.WriteLine("ArComms.ReadBytes Socket Exception : " + error.Message
                                    + " time " + (DateTime.UtcNow.Ticks - start.Ticks) + " thread " + Thread.CurrentThread.Name);
                                SetLastError(
                                    ArCommsErrorCode.SocketReadFailed,
                                    string.Format(CultureInfo.InvariantCulture,
                                    Resources.FailedToReadError, _lastCommandSent, error.Message));
                            }
                        }
                    }
                    else {
                        gotBytes = true;
                    }
                }
                else {
                    Trace.WriteLine("ArComms.ReadBytes null socket");

                    SetLastError(
                        ArCommsErrorCode.SocketNotConnected,
                        string.Format(CultureInfo.InvariantCulture, Resources.SocketNotConnectedError, _lastCommandSent));
                }

                return gotBytes;
            }
        }

        /// <summary>
        /// Retrieve the oldest complete string from the comms buffer.
        /// </summary>
        /// <returns>The oldest completed string or an empty string if nothing available.</returns>
        public string GetString() {
            lock (_key) {
                string returnText = GetStringFromBuffer();

                if (returnText.Length == 0) {
                    Read();
                    returnText = GetStringFromBuffer();
                }

                return returnText;
            }
        }

        /// <summary>
        /// Retrieve the earliest set of bytes in the comms buffer where the
        /// set is the defined number.
        /// </summary>
        /// <param name="count">The number of bytes required.</param>
        /// <returns>The set of bytes or empty string if nothing available.</returns>
        public String GetBytes(int count) {
            lock (_key) {
                string returnText = GetBytesFromBuffer(count);

                if (returnText.Length == 0) {
                    Read();
                    returnText = GetBytesFromBuffer(count);
                }

                return returnText;
            }
        }

        /// <summary>
        /// Check a timeout type and convert to a timeout time or use the timeout time given.
        /// </summary>
        /// <param name="timeoutType">either a timeout time (positive) or time type (negative).</param>
        /// <returns>the timeout duration.</returns>
        public int GetTimeoutDuration(int timeoutType) {
            int result;

            if (timeoutType < 0) {
                result = timeoutType == LongTimeout ? LongTimeoutTime : ShortTimeoutTime;
            }
            else {
                result = timeoutType;
            }

            return result;
        }

        /// <summary>
        /// access is a special case thinks that instrument is in error state
        /// Any other error code is reported to the CommsError object
        /// </summary>
        /// <param name="reply">The reply received</param>
        /// <param name="ignoreInstrumentErrors">true if instrument errors should be ignored (for some commands the error is a 
        /// valid response)</param>
        /// <returns>The error code</returns>
        public ArCommsErrorCode CheckAck(string reply, bool ignoreInstrumentErrors) {
            if (reply == "OK" || reply == "TMPERR") {
                _instrument.ClearErrorState();
                return ArCommsErrorCode.None;
            }

            if (reply.Contains("ACCESS ")) {
                var accessResult = ProcessAccessRequest(reply);
                if (accessResult == ArCommsErrorCode.None) {
                    _instrument.ClearErrorState();
                }
                else {
                    SetLastError(accessResult, CalroVex.InstrumentARComms.Properties.Resources.InvalidInstrumentPassword);
                }

                return accessResult;
            }

            var commsError = _instrument.FindCommsError(reply);
            ArCommsErrorCode code;

            if (commsError != null) {
                code = commsError.ErrorCode;

                if (!ArInstrumentBase.IsInstrumentErrorState(commsError)) {
                    SetLastError(commsError.ErrorCode,
                        string.Format(CultureInfo.InvariantCulture, commsError.DisplayString, _lastCommandSent));
                }
                else {
                    SetLastError(commsError);
                }

                if (commsError.CanIgnoreError && ignoreInstrumentErrors) {
                    code = ArCommsErrorCode.None;
                }

                _instrument.SetErrorState(commsError);
            }
            else {
                string error = string.Format(CultureInfo.InvariantCulture,
                    Resources.CommErrorUnknown, reply, _lastCommandSent);
                code = ArCommsErrorCode.UnknownError;
                SetLastError(ArCommsErrorCode.UnknownError, error);
                _instrument.ClearErrorState();
            }
            return code;
        }

        /// <summary>
        /// Check to see if the comms is not in use by another thread which waits until it
        /// is if required.
        /// </summary>
        /// <param name="waitNotBusy">true - wait until comms not busy, false - set the busy flag without check</param>
        /// <param name="doCheckUserAbort">true - check user abort, false - ignore</param>
        /// <param name="timeoutDuration">The number of milliseconds to wait in total.</param>     
        /// <returns>Whether the comms was made available in time</returns>
        public ArCommsErrorCode WaitCommsAvailable(bool waitNotBusy, bool doCheckUserAbort, int timeoutDuration) {
            ArCommsErrorCode result = ArCommsErrorCode.None;

            if (waitNotBusy) {
                WaitTerminationReason reason = WaitForEvent(_commsAvailableEvent, null, doCheckUserAbort, timeoutDuration);

                // got comms free event
                if (reason == WaitTerminationReason.Event1) {
                    CommsInUse = true;
                    result = ArCommsErrorCode.None;
                }
                else {
                    result = reason == WaitTerminationReason.UserAborted
                        ? ArCommsErrorCode.UserAborted : ArCommsErrorCode.WaitTimeout;
                }
            }
            else {
                bool proceed = true;

                if (doCheckUserAbort) {
                    if (UserAborted) {
                        result = ArCommsErrorCode.UserAborted;
                        proceed = false;
                    }
                }

                if (proceed) {
                    if (CommsInUse == false) {
                        CommsInUse = true;
                    }
                    else {
                        result = ArCommsErrorCode.CommsBusy;
                    }
                }
            }

            return result;                        
        }

        /// <summary>
        /// wait for an event, a 2nd event or the user abort event, with a timeout
        /// </summary>
        /// <param name="event1">first event object or null</param>
        /// <param name="event2">second event object or null</param>
        /// <param name="doCheckUserAbort">true - check the user abort event as well, false - just wait for event/s</param>
        /// <param name="timeoutDuration">the timeout time in ms</param>
        /// <returns>The reason for this method returning</returns>
        public WaitTerminationReason WaitForEvent(EventWaitHandle event1, EventWaitHandle event2, bool doCheckUserAbort, int timeoutDuration) {
            WaitTerminationReason reason;
            var waitHandles = MakeWaitHandleList(event1, event2, doCheckUserAbort);
            var result = WaitHandle.WaitAny(waitHandles, timeoutDuration);

            if (result == WaitHandle.WaitTimeout) {
                reason = UserAborted ? WaitTerminationReason.UserAborted : WaitTerminationReason.TimeExpired;
            }
            else {
                reason = GetWaitForEventTerminationReason(result, waitHandles);
            }

            return reason;
        }

        /// <summary>
        /// wait for an event, a 2nd event or the user abort event, no timeout
        /// </summary>
        /// <param name="event1">first event object or null</param>
        /// <param name="event2">second event object or null</param>
        /// <param name="checkUserAbort">true - check the user abort event as well, false - just wait for event/s</param>
        /// <returns>The reason for this method returning</returns>
        public WaitTerminationReason WaitForEvent(EventWaitHandle event1, EventWaitHandle event2, bool checkUserAbort) {
            WaitTerminationReason reason;
            var waitHandles = MakeWaitHandleList(event1, event2, checkUserAbort);
            var result = WaitHandle.WaitAny(waitHandles);

            if (result == WaitHandle.WaitTimeout) {
                reason = UserAborted ? WaitTerminationReason.UserAborted : WaitTerminationReason.TimeExpired;
            }
            else {
                reason = GetWaitForEventTerminationReason(result, waitHandles);
            }

            return reason;
        }

        /// <summary>
        /// Send a command to the instrument to set a value.
        /// </summary>
        /// <param name="command">The command to set the value.</param>
        /// <param name="value">The value to set (must be a numeric not a string).</param>
        /// <param name="flags">flags which tell us more about this comms - has comms been initialised, checking for aborts,
        /// waiting for the comms to be not busy, and nudging instrument</param>
        /// <returns>The error that occurred (None if successful).</returns>
        public ActualCommsError SendNewValue([Localizable(false)] string command, double value, CommsRequestFlags flags) {
            string sendText = command + " " + CommsRequest.FormatValueForComms(value);
            var request = new CommsRequest(sendText, flags, this);
            return request.Request();
        }

        /// <summary>
        /// if there is an error then calls the main app notify dialog with last error details
        /// </summary>
        public void NotifyLastError() {
            if (!_lastCommsError.IsNoError) {
                MainAppNotify.NotifyDialog(NotificationLevel.Error, _lastCommsError.ErrorCode, _lastCommsError.DisplayText, _lastException, _lastAddPleaseContactMessage);
            }
        }

        /// <summary>
        /// encrypts a string for sending to the instrument
        /// </summary>
        /// <param name="text">the string to encrypt</param>
        /// <param name="localKey">the random 32 bit number</param>
        ///<returns>the encrypted string</returns>
        public byte[] Encrypt(string text, uint localKey) {
            CalroVex.CommonComponents.General.CheckParameter.ForMaximum(text.Length, MaxInstrumentPasswordLength, null);

            // Need an extra byte for the terminating NULL. 
            byte[] buffer = new byte[MaxInstrumentPasswordLength + 1];

            for (int i = 0; i < MaxInstrumentPasswordLength; i++) {
                localKey = localKey * 0x17ACDA7E;
                localKey = localKey % 0x7FFFFFFF;
                if (i < text.Length) {
                    buffer[i] = (byte)((text[i]) ^ localKey);
                }
            }
            return buffer;
        }

        /// <summary>
        /// set LastError to no error
        /// </summary>
        public void ClearLastError() {
            _lastCommsError = ActualCommsError.NoError;
            _lastException = null;
            _lastAddPleaseContactMessage = false;
        }

        /// <summary>Public implementation of Dispose pattern callable by consumers.</summary>
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Check the reply is an ACK and that it is acceptable. Also check the reply is not a reflected command.
        /// </summary>
        /// <param name="commandSent">the command related to the reply</param>
        /// <param name="ignoreInstrumentErrors">true if instrument errors should be ignored (for some commands the error is a 
        /// valid response)</param>
        /// <returns>An error code, None if ok.</returns>
        public ArCommsErrorCode ProcessAck(string commandSent, bool ignoreInstrumentErrors) {
            ArCommsErrorCode error;
            string ackReply = GetString();

            if (!string.IsNullOrEmpty(ackReply)) {
                if (String.Compare(ackReply, commandSent, StringComparison.OrdinalIgnoreCase) == 0) {
                    error = ArCommsErrorCode.ReflectedCommand;
                    SetLastError(error,
                        string.Format(CultureInfo.InvariantCulture, Resources.ReflectedCommandError, commandSent));
                }
                else {
                    error = CheckAck(ackReply, ignoreInstrumentErrors);
                }
            }
            else {
                error = ArCommsErrorCode.FailedGetAcknowledgement;
                SetLastError(error,
                    string.Format(CultureInfo.InvariantCulture, Resources.FailedGetAcknowledgementError, commandSent));
            }

            return error;
        }

        /// <summary>
        /// set last error from this CommsError and no other details
        /// </summary>
        /// <param name="error">The error object that holds the error details</param>
        /// <param name="e">The exception if appropriate otherwise null</param>
        /// <param name="addPleaseContactMessage">true if a please contact support message is to be added, otherwise false</param>
        internal void SetLastError(CommsError error, Exception e = null, bool addPleaseContactMessage = false) {
            SetLastError(new ActualCommsError(error, _lastCommandSent), e, addPleaseContactMessage);
        }

        /// <summary>
        /// set Last error from these details and no exception 
        /// </summary>
        /// <param name="code">The error code</param>
        /// <param name="text">The error text</param>
        /// <param name="e">The exception if appropriate otherwise null</param>
        /// <param name="addPleaseContactMessage">true if a please contact support message is to be added, otherwise false</param>
        internal void SetLastError(ArCommsErrorCode code, string text, Exception e = null, bool addPleaseContactMessage = false) {
            SetLastError(new ActualCommsError(code, text, _lastCommandSent), e, addPleaseContactMessage);
        }
    
        /// <summary>
        /// Set last error with error and exception
        /// </summary>
        /// <param name="commsError">The error to set as last error</param>
        /// <param name="e">The exception if appropriate otherwise null</param>
        /// <param name="addPleaseContactMessage">true if a please contact support message is to be added, otherwise false</param>
        internal void SetLastError(ActualCommsError commsError, Exception e = null, bool addPleaseContactMessage = false) {
            _lastCommsError = commsError;
            _lastException = e;
            _lastAddPleaseContactMessage = addPleaseContactMessage;
        }

        /// <summary>
        /// Wait for access replies with access request error state.
        /// </summary>
        /// <returns>If the instrument was accepted for gaining access.</returns>
        protected ArCommsErrorCode WaitForAccessRequestReplies() {
            bool proceed = false;
            ArCommsErrorCode access = ArCommsErrorCode.None;

            // Keep going round until we get a reply (or a timeout).
            //
            while (proceed == false) {
                if (ReadLine(2000)) {
                    string accessReply = GetString();
                    if (!string.IsNullOrEmpty(accessReply)) {
                        access = accessReply == "ACCEPTED" ? ArCommsErrorCode.None : ArCommsErrorCode.AccessRequest;
                        proceed = true;
                    }
                    else {
                        break;
                    }
                }
                else {
                    access = (ArCommsErrorCode)LastErrorCode;
                    break;
                }
            }

            return access;
        }

        /// <summary>
        /// Connect to an IP Address via the TcpClient.
        /// </summary>
        /// <param name="endPoint">the IPEndpoint to connect to</param>
        private void ConnectSocket(IPEndPoint endPoint) {
                _socket = new TcpClient {
                ReceiveTimeout = 5000,
                SendTimeout = 500,
                Client = { Blocking = true }
            };

            _socket.Connect(endPoint);
        }

        /// <summary>
        /// Sends an init to the instrument
        /// </summary>
        /// <param name="connectionType">NoInit means an initial NOP would be sent instead of INIT</param>
        /// <returns>An error object - success if connected</returns>
        private ActualCommsError SendInitializeCommand(ConnectionTypes connectionType) {
            try {
                CommsInUse = true;
                ActualCommsError result;
                if (connectionType == ConnectionTypes.SendNoOp) {
                    var request = new CommsRequest(
                        "NOP",
                        CommsRequestFlags.DuringConnection,
                        this);
                    result = request.Request();

                    if (ArInstrumentBase.IsErrorOkDuringConnection(result)) {
                        _isConnected = true;
                        CommsInUse = false;
                        _instrument.AfterInstrumentConnect(connectionType);
                    }
                }
                else {
                    // Send the INIT comms command
                    var request = new CommsRequest(
                        "INIT",
                        CommsRequestFlags.DuringConnection,
                        this);
                    result = request.Request();

                    if (ArInstrumentBase.IsErrorOkDuringConnection(result)) {
                        string type;
                        result = ReadInstrumentType(out type);
                        if (ArInstrumentBase.IsErrorOkDuringConnection(result)) {
                            CommsInUse = false; // the access and initialize hooks send their own requests
                            result = _instrument.CheckAccessAllowed(connectionType);
                            if (ArInstrumentBase.IsErrorOkDuringConnection(result)) {
                                result = _instrument.FinishInitializeInstrument(connectionType);
                                if (ArInstrumentBase.IsErrorOkDuringConnection(result)) {
                                    _isConnected = true;
                                    CommsInUse = false; // must be set before calling hooks that may send comms
                                    _instrument.AfterInstrumentConnect(connectionType);
                                }
                            }
                        }
                    }
                }
                return result;
            }
            finally {
                CommsInUse = false;
            } 
        }

        /// <summary>
        /// Prompt for the password for the instrument.
        /// </summary>
        private void PromptPassword() {
            if (_instrument != null) {
                Password = _instrument.PromptInstrumentPassword();
            }
        }

        /// <summary>
        /// Flushes the input stream of any outstanding data reading byte by byte.
        /// </summary>
        private void Flush() {
            if (!_socket.Connected) {
                return;
            }

            try {
                while (_socket.Connected && _socket.GetStream().DataAvailable) {
                    _socket.GetStream().ReadByte();
                }
            }
            catch (IOException error) {
                Trace.WriteLine("Flush exception " + error.Message);
            }
        }

        /// <summary>
        /// Gets the oldest available string converting the bytes to a string.
        /// </summary>
        /// <returns>The string or empty if there isn't one available.</returns>
        private string GetStringFromBuffer() {
            lock (_key) {
                string returnString = string.Empty;

                // There is something in the buffer (otherwise returns empty string)
                //
                if (_nextReadPosition > 0) {
                    for (int i = 0; i < _nextReadPosition; i++) {
                        // Have we got to the terminator of a completed string.
                        //
                        if (_readBuffer[i] == '\r') {
                            returnString = Encoding.ASCII.GetString(_readBuffer, 0, i);

                            // remove last char if it is \0
                            if (returnString.EndsWith("\0")) {
                                returnString = returnString.Substring(0, returnString.Length - 1); 
                            }

                            AddToDisplayBuffer(returnString);

                            // Shuffle the remaining data in the buffer on after the string that has been removed.
                            //
                            for (int j = i + 1; j < _nextReadPosition; j++) {
                                _readBuffer[j - i - 1] = _readBuffer[j];
                            }

                            _nextReadPosition -= i + 1;
                            break;
                        }
                    }
                }

                return returnString;
            }
        }

        /// <summary>
        /// Gets the earliest set of bytes as a string where the set is the specified number.
        /// </summary>
        /// <param name="count">The number of bytes required.</param>
        /// <returns>The string or empty if there isn't one available.</returns>
        private string GetBytesFromBuffer(int count) {
            lock (_key) {
                string returnString = string.Empty;

                // There is something in the buffer (otherwise returns empty string)
                //
                if (_nextReadPosition >= count) {
                    returnString = Encoding.ASCII.GetString(_readBuffer, 0, count);
                    AddToDisplayBuffer(returnString);

                    // Shuffle the remaining data in the buffer on after the string that has been removed.
                    //
                    for (int j = count; j < _nextReadPosition; j++) {
                        _readBuffer[j - count] = _readBuffer[j];
                    }

                    _nextReadPosition -= count;
                }

                return returnString;
            }
        }

        /// <summary>
        /// Check to see if buffer contains a completed string.
        /// </summary>
        /// <returns>true if a string is available otherwise false.</returns>
        private bool BufferContainsLine() {
            lock (_key) {
                var gotLine = false;

                // There is something in the buffer (otherwise returns empty string)
                //
                if (_nextReadPosition > 0) {
                    for (int i = 0; i < _nextReadPosition; i++) {
                        // Have we got to the terminator of a completed string.
                        //
                        if (_readBuffer[i] == '\r') {
                            gotLine = true;
                            break;
                        }
                    }
                }

                return gotLine;
            }
        }

        /// <summary>
        /// Check to see if buffer at least contains the number of bytes specified.
        /// </summary>
        /// <param name="count">The required number of bytes.</param>
        /// <returns>true if bytes are available otherwise false.</returns>
        private bool BufferContainsBytes(int count) {
            lock (_key) {
                return _nextReadPosition >= count;
            }
        }

        /// <summary>
        /// Process an access request error - convert the access code to a number, encrypt and send
        /// the password and wait for the final acknowledgement from the instrument.
        /// </summary>
        /// <param name="ackReply">The acknowledgement reply string.</param>
        ///<returns>The error if one occurred otherwise None.</returns>
        private ArCommsErrorCode ProcessAccessRequest(string ackReply) {
            ArCommsErrorCode access = ArCommsErrorCode.UnknownError;
            string[] accessElements = ackReply.Split(' ');

            if (accessElements.Length > 1) {
                CommsError error = _instrument.FindCommsError(accessElements[0]);

                // All instruments must report this error to provide security.
                if (error != null && ackReply.StartsWith(error.ErrorString)) {
                    string keyString = accessElements[1].Trim();
                    uint localKey;
                    if (UInt32.TryParse(keyString, out localKey)) {
                        if (!string.IsNullOrEmpty(Password)) {
                            Write(Encrypt(Password, localKey), Password.Length);
                        }

                        access = WaitForAccessRequestReplies();
                    }
                }
            }

            return access;
        }

        /// <summary>
        /// read the instrument type
        /// </summary>
        /// <param name="type">The type string</param>
        /// <returns>An error code, None if successful</returns>
        private ActualCommsError ReadInstrumentType(out string type) {
            var request = new CommsRequest(
                "MTYPE",
                CommsRequestFlags.DuringConnection,
                this);
            var error = request.Request();

            if (ArInstrumentBase.IsErrorOkDuringConnection(error)) {
                if (request.ReplyCount > 0) {
                    var reply = request.GetReply(0);
                    type = reply;
                    if (type.Length == 0) {
                        var errMsg = string.Format(CultureInfo.InvariantCulture,
                            Resources.InvalidCommsReply, request.Command, type);
                        error = new ActualCommsError(ArCommsErrorCode.InvalidReply, errMsg, request.Command);
                    }
                    else {
                        var instrumentType = type.Replace("-", string.Empty);
                        // bqr instruments are treated as DCR
                        if (instrumentType.Equals("bqr", StringComparison.OrdinalIgnoreCase)) {
                            instrumentType = "DCR";
                        }

                        if (!_instrument.MatchingInstrumentType(instrumentType)) {
                            var s = string.Format(CultureInfo.InvariantCulture,
                                Resources.InstrumentWrongType, instrumentType, _instrument.InstrumentType);
                            error = new ActualCommsError(ArCommsErrorCode.ConnectionFailed, s, request.Command);
                        }
                    }
                }
                else {
                    var s = string.Format(CultureInfo.InvariantCulture,
                        Resources.InvalidCommsReply, request.Command, string.Empty);
                    error = new ActualCommsError(ArCommsErrorCode.InvalidReply, s, request.Command);
                    type = string.Empty;
                }
            }
            else {
                type = string.Empty;
            }

            return error;
        }

        /// <summary>
        /// call the add method of comms display buffer but only if enableUpdate is true
        /// </summary>
        /// <param name="text">The text to add</param>
        private void AddToDisplayBuffer(string text) {
            if (CommsDisplayBufferUpdateEnabled) {
                _commsDisplayBuffer.Add(text);
            }
        }

        /// <summary>
        /// Create an array of wait handles containing two actual wait handles plus the
        /// user aborted event if required. The Wait method checks for index 0,
        /// index 1 and index 2 only
        /// </summary>
        /// <param name="event1">the first event to wait on</param>
        /// <param name="event2">the second event to wait on</param>
        /// <param name="checkUserAbort">true to also check the user aborted event</param>
        /// <returns>a wait handle with 2 or 3 wait handle objects</returns>
        private WaitHandle[] MakeWaitHandleList(EventWaitHandle event1, EventWaitHandle event2, bool checkUserAbort) {
            int eventCount = 0;
            if (event1 != null) { ++eventCount; }
            if (event2 != null) { ++eventCount; }
            if (checkUserAbort) { ++eventCount; }

            var waitHandles = new WaitHandle[eventCount];
            eventCount = 0;

            if (event1 != null) {
                waitHandles[eventCount] = event1;
                ++eventCount;
            }

            if (event2 != null) {
                waitHandles[eventCount] = event2;
                ++eventCount;
            }

            if (checkUserAbort) {
                waitHandles[eventCount] = _userAbortedEvent;
            }

            return waitHandles;
        }

        /// <summary>
        /// return the reason for WaitForEvent having terminated
        /// </summary>
        /// <param name="result">the result from WaitAny</param>
        /// <param name="waitHandles">the array of wait handles used by WaitAny</param>
        /// <returns>the wait termination reason</returns>
        private WaitTerminationReason GetWaitForEventTerminationReason(int result, WaitHandle[] waitHandles) {
            WaitTerminationReason reason = WaitTerminationReason.TimeExpired;
            if (result >= 0 && result < waitHandles.Length) {
                if (waitHandles[result] == _userAbortedEvent) {
                    reason = WaitTerminationReason.UserAborted;
                }
                else {
                    reason = result == 0 ? WaitTerminationReason.Event1 : WaitTerminationReason.Event2;
                }
            }

            return reason;
        }

        /// <summary>
        /// Load from file the timeout that this comms should use
        /// </summary>
        /// <param name="instrumentPath">path pointing to where the InstrumentSettings.txt file might be found.</param>
        private void LoadTimeouts(string instrumentPath) {
            ShortTimeoutTime = DefaultShortTimeoutTime;
            string filename = Path.Combine(instrumentPath, "InstrumentSettings.txt");

            if (File.Exists(filename)) {
                try {
                    using (TextReader reader = File.OpenText(filename)) {
                        string line;
                        while ((line = reader.ReadLine()) != null) {
                            string[] elements = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            if (elements.Length == 2) {
                                // found timeout
                                if (String.Compare(elements[0].Trim(), "Timeout",
                                    CultureInfo.InvariantCulture, CompareOptions.IgnoreCase) == 0) {
                                    int timeout;

                                    // found legal value?
                                    if (int.TryParse(elements[1], out timeout)) {
                                        if (timeout > 0 && timeout < 30) {
                                            ShortTimeoutTime = timeout * 1000; // convert from seconds to ms.
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) {
                    MainAppNotify.NotifyNoDialog(
                        NotificationLevel.Warning,
                        (ushort)ArCommsErrorCode.FailedLoadTimeout,
                        string.Format(CultureInfo.InvariantCulture, Resources.ArComms_FailedLoadTimeout, filename),
                        ex);
                }
            }

            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (ushort)ArCommsErrorCode.DebugError, "ShortCommsTimeout=" + ShortTimeoutTime);
        }

        /// <summary>
        /// The actual dispose method.
        /// </summary>
        /// <param name="isDisposing">Whether Dispose is still running or was called by finaliser.</param>
        private void Dispose(bool isDisposing) {
            // Only dispose once.
            if (!_alreadyDisposed) {
                if (isDisposing) {
                    this.Disconnect();
                    _userAbortedEvent.Close();
                    _commsAvailableEvent.Close();
                }

                _alreadyDisposed = true;
            }
        }      
    }
}
