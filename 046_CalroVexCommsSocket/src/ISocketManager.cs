namespace CalroVex.CommsSocket
{
    using System.Collections.Generic;
    using System.Net;

    /// <summary>
    /// The interface to the socket manager.
    /// </summary>
    public interface ISocketManager
    {
        /// <summary>
        /// Connects to instrument.
        /// </summary>
        /// <param name="instHostAddress">The IP address of the instrument.</param>
        void ConnectToInstrument(IPAddress instHostAddress);

        /// <summary>
        /// Disconnects from instrume.
        /// </summary>
        void DisconnectFromInstrument();

        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="contextPacket">The message to send</param>
        void SendBytePacket(List<byte> contextPacket);
    }
}
