namespace CalroVex.CommsSocket
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The machine that receives and builds packets.
    /// </summary>
    public class PacketMachine
    {
        /// <summary>
        /// The states the receive packet machine will continue till completion.
        /// </summary>
        private enum ReceiveStates
        {
            Preamble = 0,

            Content,

            Postamble,
        }

        /// <summary>
        /// The working packet.
        /// </summary>
        private readonly ReceivePacket _workingPacket;

        /// <summary>
        /// The receive packet machine state.
        /// </summary>
        private ReceiveStates _receiveState;

        /// <summary>
        /// The delegate for message events.
        /// </summary>
        private readonly Action<List<byte>> _socketServiceCallBack;

        /// <summary>
        /// The delegate for notifying listeners for packet machine errors.
        /// </summary>
        private PacketMachineDelegate _packetMachineDelegate;

        /// <summary>
        /// Initializes a new instance of the <see cref="PacketMachine"/> class.
        /// </summary>
        /// <param name="d">The packet machine delegate.</param>
        /// <param name="socketServiceCallBack">The callback from the packet machine.</param>
        public PacketMachine(PacketMachineDelegate d, Action<List<byte>> socketServiceCallBack)
            : this(socketServiceCallBack)
        {
            this._packetMachineDelegate = d;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PacketMachine" /> class.
        /// </summary>
        /// <param name="socketServiceCallBack">The callback from the packet machine.</param>
        public PacketMachine(Action<List<byte>> socketServiceCallBack)
        {
            this._workingPacket = new ReceivePacket();
            this._socketServiceCallBack = socketServiceCallBack;
        }

        /// <summary>
        /// The entry point for receiving socket data bytes.
        /// </summary>
        /// <param name="socketDataState">State of the socket data.</param>
        /// <returns>The packet building error, if any.</returns>
        public PacketMessageErrors CollectPackets(AsyncStreamState socketDataState)
        {
            PacketMessageErrors returnError = this.CaptureSocket(socketDataState);

            if (returnError == PacketMessageErrors.None)
            {
                returnError = this.BuildPacket();
            }

            return returnError;
        }

        /// <summary>
        /// Resets the packet machine.
        /// </summary>
        public void ResetPacketMachine()
        {
            // The state and the buffer are reset together so the next byte read is treated as the
            // start of a preamble.
            this._receiveState = ReceiveStates.Preamble;
            this._workingPacket.ResetPacket();
        }

        /// <summary>
        /// Captures the socket.
        /// </summary>
        /// <param name="socketDataState">State of the socket.</param>
        /// <returns>The capture error, if any.</returns>
        private PacketMessageErrors CaptureSocket(AsyncStreamState socketDataState)
        {
            PacketMessageErrors returnError;
            // An empty or null state counts as an error, so the caller resets the machine even
            // though nothing was received.
            if ((socketDataState != null) && (socketDataState.CapturedCount > 0))
            {
                for (int index = 0; index < socketDataState.CapturedCount; index++)
                {
                    this._workingPacket.RawPacketStream.Add(socketDataState.CaptureBuffer[index]);
                }
                returnError = PacketMessageErrors.None;
            }
            else
            {
                returnError = PacketMessageErrors.SocketStateObjectError;
            }
        
            return (returnError);
        }

        /// <summary>
        /// Builds a packet from the raw packet stream.
        /// </summary>
        /// <returns>The packet building error, if any.</returns>
        private PacketMessageErrors BuildPacket()
        {
            bool packetBuildComplete = false;
            PacketMessageErrors returnError = PacketMessageErrors.None;

            // The loop needs at least eight buffered bytes in every state, so a postamble or short
            // content that ends the stream with fewer than eight bytes left waits for the next
            // receive even when it is already complete.
            while (this._workingPacket.RawPacketStream.Count >= PacketConstant.PacketPreambleLength)
            {
                switch (this._receiveState)
                {
                    case ReceiveStates.Preamble:
                        if (this.ProcessPacketPreamble(out returnError))
                        {
                            this._receiveState = ReceiveStates.Content;
                        }
                        break;
                    case ReceiveStates.Content:
                        // A false return here means the content has not fully arrived yet, so the
                        // loop stops and keeps the buffered bytes for the next receive.
                        if (this.ProcessPacketContent(out returnError))
                        {
                            this._receiveState = ReceiveStates.Postamble;
                        }
                        else
                        {
                            // The stream stays in the Content state with the length already
                            // consumed, so the next call resumes without parsing the preamble
                            // again.
                            packetBuildComplete = true;
                        }

                        break;

                    case ReceiveStates.Postamble:
                        // Too few bytes gives false without an error, so the machine stays in
                        // Postamble and waits for more data.
                        if (this.ProcessPacketPostamble(out returnError))
                        {
                            this._receiveState = ReceiveStates.Preamble;
                        }

                        break;
                }

                // Any framing error clears every buffered byte, including bytes that follow the
                // bad frame, and resynchronisation starts from the next receive.
                if (returnError != PacketMessageErrors.None)
                {
                    this._workingPacket.ResetPacket();
                    this._receiveState = ReceiveStates.Preamble;
                    break;
                }

                if (packetBuildComplete)
                {
                    break;
                }
            }

            return returnError;
        }

        /// <summary>
        /// Checks the packet preamble.
        /// </summary>
        /// <param name="packetError">The contextPacket error.</param>
        /// <returns><c>true</c> if the preamble checked out <c>false</c> otherwise.</returns>
        private bool ProcessPacketPreamble(out PacketMessageErrors packetError)
        {
            bool returnValue = false;
            packetError = PacketMessageErrors.None;
            byte[] packetPreamble = this._workingPacket.RawPacketStream.GetRange(0, PacketConstant.PacketPreambleLength).ToArray();
            char[] packetSyncString = new char[PacketConstant.PacketSyncLength];
            // Each sync byte is widened to a char one for one, so the comparison with the sync
            // text only holds for single-byte characters.
            Array.Copy(packetPreamble, 0, packetSyncString, 0, PacketConstant.PacketSyncLength);

            string syncString = new string(packetSyncString);
            if (syncString == PacketConstant.PacketSyncString)
            {
                // sync is good, check the next set of bytes for contextPacket length
                int messageDataLength = BitConverter.ToInt32(packetPreamble, PacketConstant.PacketMessageDataLengthOffset);
                // The upper bound is the maximum data length plus sixteen, ten million and sixteen
                // bytes, while a single receive can deliver at most the ten million byte capture
                // buffer.
                if ((messageDataLength >= PacketConstant.PacketMinDataLength) && (messageDataLength <= PacketConstant.PacketMaxDataLength + PacketConstant.PacketDataOffset + PacketConstant.PacketPreambleLength))
                {
                    this._workingPacket.SyncString = syncString;
                    // The length field is read as a little-endian Int32 on the usual x86 hosts, so
                    // a frame whose length bytes are 10 00 00 00 carries sixteen bytes of content.
                    this._workingPacket.MessageDataLength = BitConverter.ToInt32(packetPreamble, PacketConstant.PacketMessageDataLengthOffset);
                    this._workingPacket.RawPacketStream.RemoveRange(0, PacketConstant.PacketPreambleLength);

                    returnValue = true;
                }
                else
                {
                    if (this._packetMachineDelegate != null)
                    {
                        // Dumping writes only when raw capture is switched on in the socket
                        // manager, and the default clear flag empties the capture list.
                        this._packetMachineDelegate.DumpRawPackets("C:\\temp\\packet_machine_error.txt", true);
                    }

                    packetError = PacketMessageErrors.LengthError;
                }
            }
            else
            {
                packetError = PacketMessageErrors.SyncError;
            }

            return returnValue;
        }

        /// <summary>
        /// Checks the contextPacket content compliance.
        /// </summary>
        /// <param name="packetError">The contextPacket error.</param>
        /// <returns><c>true</c> if the MessageDataLength block of the contextPacket has been parsed <c>false</c> otherwise.</returns>
        private bool ProcessPacketContent(out PacketMessageErrors packetError)
        {
            bool returnValue = false;
            packetError = PacketMessageErrors.None;
            if (this._workingPacket.RawPacketStream.Count >= this._workingPacket.MessageDataLength)
            {
                // The callback runs while the lock on this instance is held, so a listener that
                // blocks here also stalls packet building.
                lock (this)
                {
                    List<byte> aBytes = this._workingPacket.RawPacketStream.GetRange(0, this._workingPacket.MessageDataLength);
                    // The listener gets its own copy, so later changes to the raw stream do not
                    // change a packet already delivered.
                    List<byte> packetBytes = new List<byte>(aBytes);

                    this._socketServiceCallBack(packetBytes);
                    // The content is removed only after the callback returns, so an exception in
                    // the listener leaves the content in the stream.
                    this._workingPacket.RawPacketStream.RemoveRange(0, this._workingPacket.MessageDataLength);

                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Checks the packet postamble.
        /// </summary>
        /// <param name="packetError">The contextPacket error.</param>
        /// <returns><c>true</c> if the packet postamble was correct <c>false</c> otherwise.</returns>
        private bool ProcessPacketPostamble(out PacketMessageErrors packetError)
        {
            bool returnValue = false;
            packetError = PacketMessageErrors.None;
            if (this._workingPacket.RawPacketStream.Count >= PacketConstant.PacketPostambleLength)
            {
                byte[] packetPreamble = this._workingPacket.RawPacketStream.GetRange(0, PacketConstant.PacketPostambleLength).ToArray();
                char[] packetSyncString = new char[PacketConstant.PacketPostambleLength];
                Array.Copy(packetPreamble, 0, packetSyncString, 0, PacketConstant.PacketPostambleLength);

                string syncString = new string(packetSyncString);
                if (syncString == PacketConstant.PacketEndString)
                {
                    this._workingPacket.RawPacketStream.RemoveRange(0, PacketConstant.PacketPostambleLength);
                    returnValue = true;
                }
                else
                {
                    packetError = PacketMessageErrors.EndPacketError;
                }
            }

            return returnValue;
        }
    }
}
