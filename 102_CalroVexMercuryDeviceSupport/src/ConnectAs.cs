namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// How the client connected to Mercury.  ConnectAs properties are cumulative
    /// </summary>
    public enum ConnectAs
    {
        /// <summary>
        /// A client that is a viewer with no ability to send action commands.  Can only receive status messages
        /// and send X_GET_PROPERTY commands.
        /// </summary>
        Viewer,

        /// <summary>
        /// The master client.  Can send action commands, X_GET_PROPERTY commands, and receive status messages
        /// </summary>
        Master,

        /// <summary>
        /// The engineering client.  Can send action commands, X_GET_PROPERTY commands, and receive status messages
        /// </summary>
        Engineering,
    }
}
