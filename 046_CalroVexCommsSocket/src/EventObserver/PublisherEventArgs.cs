namespace CalroVex.EventObserver
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The layer a received packet (or its error) comes from.
    /// </summary>
    public enum RxPacketErrorLayers
    {
        /// <summary>
        /// A complete packet was received without error.
        /// </summary>
        NoError,

        /// <summary>
        /// The socket failed or the packet could not be framed.
        /// </summary>
        Socket
    }

    /// <summary>
    /// A received packet, or the error met while receiving one.
    /// </summary>
    public class PublisherEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the layer the notification comes from.
        /// </summary>
        public RxPacketErrorLayers RxPacketErrorLayer { get; set; }

        /// <summary>
        /// Gets or sets the exception met while receiving, if any.
        /// </summary>
        public Exception RxException { get; set; }

        /// <summary>
        /// Gets or sets the bytes of the received packet.
        /// </summary>
        public List<byte> StackPacket { get; set; }
    }
}
