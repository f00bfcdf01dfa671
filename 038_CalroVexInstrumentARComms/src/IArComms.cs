using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading;

namespace CalroVex.InstrumentARComms
{
    /// <summary>Specifies connection type.</summary>
    [Flags]
    public enum ConnectionTypes
    {
        /// <summary>Normal connection to instrument requiring password.</summary>
        Normal = 0,

        /// <summary>Special type of DIAGNOSTICS connect where password is not required.</summary>
        Minimum = 32,

        /// <summary>Send NOP before first command.</summary>
        SendNoOp = 64,

        /// <summary>Don't sweat normal error replies from instrument.  This is used when attempting to
        /// read parameters from the AR that may not exist in the current configuration -- like the asphalt
        /// parameters.</summary>
        IgnoreInstrumentErrors = 128,

        /// <summary>Don't set the InstrumentId and InstrumentType fields from GET, 68 and GET, 69 when we connect</summary>
        IgnoreInstrumentIds = 256,
        AutoConnect = 512,
        HardReset = 1024,
        LiveTestTcp = 2048,
        ProgramRun = 4096,
        RecoverConnection = 8192,
    }

    //--------------------
    /// <summary>Encapsulates display interactions that going on with Instrument Comms.</summary>
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces")]
    public interface IArComms
    {
        /// <summary>Gets a value indicating whether anything is read at all.</summary>
        bool AnyData { get; }

        /// <summary>Displayed ar comms buffer.</summary>
        ArCommsDisplayBuffer CommsDisplayBuffer { get; }

        /// <summary>Gets or sets a value indicating whether Comms display buffer update is enabled.</summary>
        bool CommsDisplayBufferUpdateEnabled { get; set;}

        /// <summary>Gets or sets a value to determine if the comms to instrument is in use when running a method.</summary>
        bool CommsInUse { get; set; }

        /// <summary>Gets a value indicating whether connecting.</summary>
        bool Connecting { get; }

        /// <summary>For debug purposes, gets a value indicating whether is connected.</summary>
        bool IsConnected { get; }

        /// <summary>For debug purposes, gets the last command sent to the instrument.</summary>
        string LastCommandSent {get;}

        /// <summary>Gets the error code for the last error.</summary>
        ushort LastErrorCode { get; }

        /// <summary>Gets the last error.</summary>
        ActualCommsError LastError { get; }

        /// <summary>Gets or sets the password to use in connecting to the instrument.  If not set, the <see cref="ConnectionTypes.Normal"/> connect to
        /// the instrument, will prompt the user for the password.  If set, the user will not be prompted, but if the instrument
        /// requires a different password, a connect error will be recognized.</summary>
        string Password { get; set; }

        /// <summary>Short duration timeout.</summary>
        int ShortTimeoutTime { get; set; }

        /// <summary>Gets the IP address associated with the instrument.</summary>
        IPAddress IPAddress {get;}

        /// <summary>Gets or sets a value indicating whether user aborted.</summary>
        bool UserAborted { get; set; }

        /// <summary>Readonly item to allow another thread to wait on user abort.</summary>
        WaitHandle UserAbortedEvent { get; }

        //--------------------

        /// <summary>Checks for ACK.</summary>
        /// <param name="reply">The first part of the reply to the ACK command... "ACK".</param>
        /// <param name="ignoreInstrumentErrors">False to not synch on error reply... intended for use of Connect.</param>
        /// <returns>Dependent upon success.</returns>
        ArCommsErrorCode CheckAck(string reply, bool ignoreInstrumentErrors);

        /// <summary>Clears the last error.</summary>
        void ClearLastError();

        /// <summary>Attempt to setup a comms connection to the instrument using default TCP port.</summary>
        /// <remarks>Connects to instrument.</remarks>
        /// <param name="address">The address.</param>
        /// <param name="connectionType">Connection Type.</param>
        /// <returns>True if successful.</returns>
        bool Connect(IPAddress address, ConnectionTypes connectionType);

        /// <summary>Disconnect from instrument.</summary>
        void Disconnect();

        /// <summary>
        /// Finalize object.
        /// </summary>
        void Dispose();

        /// <summary>Encrypt the password using a local key.</summary>
        /// <param name="text">The text to encrypt.</param>
        /// <param name="localKey">The local key.</param>
        /// <returns>Encrypted text as array of bytes.</returns>
        byte[] Encrypt(string text, uint localKey);

        /// <summary>Get the specified number of bytes from comms following a command.</summary>
        /// <param name="count">The count.</param>
        /// <returns>Bytes as a string.</returns>
        string GetBytes(int count);

        /// <summary>Get the text from ReadString following a command.</summary>
        /// <returns>String of text.</returns>
        string GetString();

        /// <summary>Gets the timeout duration for the given timeout type.</summary>
        /// <param name="timeoutType">The timeout Type.</param>
        /// <returns>The amount of time before timeout.</returns>
        int GetTimeoutDuration(int timeoutType);

        /// <summary>Notifies a handler that the last error has occurred</summary>
        void NotifyLastError();

        /// <summary>Read any data.</summary>
        /// <returns>False if an error.</returns>
        bool Read();

        /// <summary>Read in the specified number of bytes.</summary>
        /// <param name="count">The buffer count.</param>
        /// <returns>True if successful.</returns>
        bool ReadBytes(int count);

        /// <summary>Determine if data is available on comms within the specified number of milliseconds.</summary>
        /// <param name="timeoutTime">The timeout duration.</param>
        /// <returns>True if successful.</returns>
        bool ReadLine(int timeoutTime);

        /// <summary>Reconnect to the instrument based on the settings left after Connect.</summary>
        void Reconnect();

        /// <summary>Send command that has an immediate response.</summary>
        /// <param name="text">The command that has an immediate response.</param>
        /// <returns>True if successful.</returns>
        bool SendCommand(string text);

        /// <summary>Send a new Value to the instrument.
        /// The GainValue will send the command with the value and wait for ACK.
        /// </summary>
        /// <param name="command">The gain command name.</param>
        /// <param name="value">The new value.</param>
        /// <param name="flags">Flags to control the send.</param>
        /// <returns>Effective current value if available or else the requested value.</returns>
        ActualCommsError SendNewValue([SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "needed for user")]
            [Localizable(false)]
            string command, double value, CommsRequestFlags flags);

        /// <summary>Wait for comms to become available.
        /// This does not wait for the current command to complete.
        /// On an error, a notification will be posted by this function.
        /// This is not a blocking function (when waiting) because it releases the event.
        /// The caller must not call WaitForReply until after this returns true.</summary>
        /// <param name="waitNotBusy">True to wait for previous command to complete.</param>
        /// <param name="doCheckUserAbort">True to return if the operator aborts.</param>
        /// <param name="timeoutDuration">The timeout duration.</param>
        /// <returns>True if available, or user requested abort.</returns>
        ArCommsErrorCode WaitCommsAvailable(bool waitNotBusy, bool doCheckUserAbort, int timeoutDuration);

        /// <summary>Wait for a event or user abort, whichever comes first.
        /// This does not check for communications errors.</summary>
        /// <param name="event1">First Event to watch for.</param>
        /// <param name="event2">Second event to watch for.</param>
        /// <param name="checkUserAbort">True to also return when the user aborts.</param>
        /// <returns>Object describes why we stopped waiting.</returns>
        WaitTerminationReason WaitForEvent(EventWaitHandle event1, EventWaitHandle event2, bool checkUserAbort);

        /// <summary>Wait for a event or user abort, whichever comes first.
        /// This does not check for communications errors.</summary>
        /// <param name="event1">First Event to watch for.</param>
        /// <param name="event2">Second event to watch for.</param>
        /// <param name="doCheckUserAbort">Event Flag indicating if the User can abort.</param>
        /// <param name="timeoutDuration">The timeout duration.</param>
        /// <returns>Object describes why we stopped waiting.</returns>
        WaitTerminationReason WaitForEvent(EventWaitHandle event1, EventWaitHandle event2, bool doCheckUserAbort, int timeoutDuration);

        /// <summary>Write a known number of bytes to comms.
        /// Error if fewer.</summary>
        /// <param name="buffer">Data buffer.</param>
        /// <param name="count">The buffer count.</param>
        /// <param name="offset">The offset in the Buffer.</param>
        /// <returns>True if successful.</returns>
        bool Write(byte[] buffer, int count, int offset = 0);

        /// <summary>Send plain ascii text to the instrument, leaving out leading and ending whitespace.</summary>
        /// <param name="text">The text.</param>
        /// <returns>True if successful.</returns>
        bool Write(string text);

        /// <summary>Process the ack from the instrument service tool after "sending a new value."
        /// For Gains, the Ack should match the parameter number in the command.
        /// </summary>
        /// <param name="commandSent">Command that was sent.  Will sometimes be parsed and compared to command return.
        /// May be blank for certain commands.</param>
        /// <param name="ignoreInstrumentErrors">True to not synch on error reply... intended for use of Connect.</param>
        /// <returns>ErrorCode if valid Ack.</returns>
        ArCommsErrorCode ProcessAck(string commandSent, bool ignoreInstrumentErrors);
    }
    //--------------------
}
