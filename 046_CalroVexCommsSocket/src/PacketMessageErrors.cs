namespace CalroVex.CommsSocket
{
    /// <summary>
    /// The packet building machine errors.
    /// </summary>
    public enum PacketMessageErrors
    {
        /// <summary>
        /// No errors found in the contextPacket building processes.
        /// </summary>
        None = 0,

        /// <summary>
        /// Sync errors, in the preamble.
        /// </summary>
        SyncError,

        /// <summary>
        /// contextPacket message data length error.
        /// </summary>
        LengthError,

        /// <summary>
        /// contextPacket postamble error.
        /// </summary>
        EndPacketError,

        /// <summary>
        /// Socket state object error.
        /// </summary>
        SocketStateObjectError
    }
}
