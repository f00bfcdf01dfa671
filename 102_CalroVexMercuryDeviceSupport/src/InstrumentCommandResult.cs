namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// Instrument command result.
    /// </summary>
    public enum InstrumentCommandResult
    {
        /// <summary>
        /// Ok.
        /// </summary>
        Ok,
        /// <summary>
        /// Attempt to start command when another is in progress.
        /// </summary>
        FailedCommsBusy,
        /// <summary>
        /// Command was Nak'd
        /// </summary>
        FailedNak,
        /// <summary>
        /// Communications can throw at any time.
        /// </summary>
        FailedException,
        /// <summary>
        /// The connection is not running.
        /// </summary>
        FailedDisconnect,
        /// <summary>
        /// The response timed out.
        /// </summary>
        FailedResponseTimeout,
        /// <summary>
        /// The response had an error code.
        /// </summary>
        FailedResponseErrorCode,
        /// <summary>
        /// The response was bad or unknown.
        /// </summary>
        FailedResponseDeserializeException,
        // Other names callers use for the same results.
        Success = Ok,
        InstrumentCommandResult_Success = Ok,
        NoError = Ok,
        OK = Ok,
        Succeeded = Ok,
        SUCCESS = Ok,
        ResultOK = Ok,
        eNoErr = Ok,
        Passed = Ok,
        Busy = FailedCommsBusy,
        Nak = FailedNak,
        NotConnected = FailedDisconnect,
        ConnectionLost = FailedDisconnect,
        Disconnected = FailedDisconnect,
        CommunicationError = FailedException,
        IDDMismatch = FailedResponseDeserializeException,
        InstrumentError = FailedResponseErrorCode,
        Timeout = FailedResponseTimeout,
        TimedOut = FailedResponseTimeout,
        Golden = Ok,
        CommsError = FailedException,
        Exception = FailedResponseDeserializeException,
        ResponseFail = FailedResponseErrorCode,
    }
}
