namespace CalroVex.CommsSocket
{
    /// <summary>
    /// Delegate for packet machine messaging.
    /// </summary>
    public interface PacketMachineDelegate
    {
        /// <summary>
        /// Write all packets as captured
        /// </summary>
        /// <param name="filename">make the file have this name (just will be appended with a file index)</param>
        /// <param name="clear">Whether to clear the captured packets after writing them.</param>
        void DumpRawPackets(string filename = @"C:\temp\packet_machine_error.txt", bool clear = true);
    }
}
