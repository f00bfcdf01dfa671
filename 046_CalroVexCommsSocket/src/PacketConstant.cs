namespace CalroVex.CommsSocket
{
    /// <summary>
    /// The offsets into the packet.
    /// </summary>
    public static class PacketConstant
    {
        /// <summary>
        /// The packet Preamble offsets.
        /// </summary>
        public const byte PacketSyncOffset = 0;

        /// <summary>
        /// The packet sync length.
        /// </summary>
        public const byte PacketSyncLength = 4;

        /// <summary>
        /// The packet message data length offset.
        /// </summary>
        public const byte PacketMessageDataLengthOffset = 4;

        /// <summary>
        /// The packet message data length field length.
        /// </summary>
        public const byte PacketMessageDataLengthLength = 4;

        /// <summary>
        /// The packet data offset.
        /// </summary>
        public const byte PacketDataOffset = 8;

        /// <summary>
        /// The packet preamble length.
        /// </summary>
        public const byte PacketPreambleLength = 8;

        /// <summary>
        /// The packet postamble length.
        /// </summary>
        public const byte PacketPostambleLength = 4;

        /// <summary>
        /// The packet sync string.
        /// </summary>
        public const string PacketSyncString = "SYNC";

        /// <summary>
        /// The packet end string.
        /// </summary>
        public const string PacketEndString = "END ";

        /// <summary>
        /// The minimum packet message data length.
        /// </summary>
        public const byte PacketMinDataLength = 8;

        /// <summary>
        /// The maximum contextPacket message data length.
        /// </summary>
        public const int PacketMaxDataLength = 10000000;
    }
}
