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
        // Other names callers use for the same levels: observers, the programming (controlling)
        // client, and service/diagnostics clients.
        ViewOnly = Viewer,
        ConnectObserver = Viewer,
        ProgOrSetup = Viewer,
        Both = Viewer,
        Prog = Master,
        ConnectMaster = Master,
        Controller = Master,
        Id = Master,
        Service = Engineering,
        Diags = Engineering,
        Everyone = Viewer,
        Administrator = Engineering,
        // Common Instrument Interface login levels: admin access, full control, read only.
        System = Engineering,
        Bench = Master,
        Browse = Viewer,
        Slave = Viewer,
        Monitor = Viewer,
        POLLING = Viewer,
        PortalSlave = Viewer,
        // A connect that names no level asks for the controlling client.
        Any = Master,
        // Levels the command definitions and the connect use: property reads need none, other commands the service level
        Nobody = Viewer,
        AdminOnly = Engineering,
        Normal = Master,
    }
}
