namespace CalroVex.CommsSocket
{
    using System.Collections.Generic;

    /// <summary>
    /// Class that has the information and context for a packet.
    /// </summary>
    public class ReceivePacket
    {
        /// <summary>
        /// Gets or sets the sync string.
        /// </summary>
        public string SyncString { get; set; }

        /// <summary>
        /// Gets or sets the length of the MessageDataLength.
        /// </summary>
        public int MessageDataLength { get; set; }

        /// <summary>
        /// Gets or sets the raw packet stream.
        /// </summary>
        public List<byte> RawPacketStream { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReceivePacket" /> class.
        /// </summary>
        public ReceivePacket() => this.RawPacketStream = new List<byte>();

        /// <summary>
        /// Resets the packet.
        /// </summary>
        public void ResetPacket()
        {
            // Clearing the stream drops any partial frame, so a reset between receives loses bytes
            // that are still in transit.
            this.SyncString = string.Empty;
            this.MessageDataLength = 0;
            this.RawPacketStream.Clear();
        }
    }
}
