namespace CalroVex.CommsSocket
{
    using System.Net.Sockets;

    /// <summary>
    /// Class used to store socket state information.
    /// </summary>
    public class AsyncStreamState
    {
        /// <summary>
        /// Socket capture buffer size.
        /// </summary>
        public const int BufferSize = 10000000;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncStreamState"/> class.
        /// </summary>
        public AsyncStreamState() => this.CaptureBuffer = new byte[BufferSize];

        /// <summary>
        /// Gets or sets the count of the captured.
        /// </summary>
        public int CapturedCount { get; set; }

        /// <summary>
        /// Gets or sets the capture buffer.
        /// </summary>
        public byte[] CaptureBuffer { get; set; }

        /// <summary>
        /// Gets or sets the message socket.
        /// </summary>
        public Socket MessageSocket { get; set; }
    }
}
