namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The instrument connection status.
    /// </summary>
    public enum InstrumentConnectionState
    {
        /// <summary>
        /// The client is not connected to the server.
        /// </summary>
        NotConnected,
        /// <summary>
        /// The client is in transition from the server to his client.
        /// </summary>
        Connecting,
        /// <summary>
        /// The client is connected to the server.
        /// </summary>
        Connected,
        /// <summary>
        /// The client is disconnected to the server.
        /// </summary>
        Disconnected,
        /// <summary>
        /// The client is disconnected to the server, normally from a login request.
        /// </summary>
        DisconnectedWarning,
        /// <summary>
        /// The client is disconnected to the server.
        /// </summary>
        DisconnectedError,
        // Other names callers use for the same states.
        Offline = Disconnected,
        Warning = DisconnectedWarning,
        Error = DisconnectedError,
        CONNECTED = Connected,
        ConnectionLost = Disconnected,
        Disconnecting = DisconnectedWarning,
        ConnectError = DisconnectedError,
        Faulted = DisconnectedError,
        Simulated,
        PERMANENTLY_DISCONNECTED,
        Online = Connected,
    }
}
