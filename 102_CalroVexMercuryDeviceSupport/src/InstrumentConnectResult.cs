namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// Instrument connect command result.
    /// </summary>
    public enum InstrumentConnectResult
    {
        /// <summary>
        /// Ok.
        /// </summary>
        Ok,
        /// <summary>
        /// Attempt to start connection when a command is in progress.
        /// </summary>
        FailedCommsBusy,
        /// <summary>
        /// Communications can throw at the login command level.
        /// </summary>
        FailedException,
        /// <summary>
        /// The connection succeeded but the login response timed out.
        /// </summary>
        FailedLoginResponseTimeout,
        /// <summary>
        /// The socket to the instrument could not be opened.
        /// </summary>
        ConnectFailed,
        /// <summary>
        /// The login was refused or could not be sent.
        /// </summary>
        LoginFailed,
        // Other names callers use for the same results.
        ChannelBusy = FailedCommsBusy,
        NoResponse = FailedLoginResponseTimeout,
        NoError = Ok,
        Busy = FailedCommsBusy,
        CommsConnectFailed = ConnectFailed,
        CommsLoginFailed = LoginFailed,
        LoginFailedTimeout = FailedLoginResponseTimeout,
    }
}
