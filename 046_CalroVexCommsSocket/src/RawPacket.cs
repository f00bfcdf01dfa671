namespace CalroVex.CommsSocket
{
    using System.Collections.Generic;

    /// <summary>
    /// Raw packet as received over the socket
    /// </summary>
    public class RawPacket
    {
        /// <summary>
        /// Gets or sets the bytes.
        /// </summary>
        public List<byte> Bytes = new List<byte>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RawPacket"/> class.
        /// </summary>
        public RawPacket()
        {
        }
    }
}
