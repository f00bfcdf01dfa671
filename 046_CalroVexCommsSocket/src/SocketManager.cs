namespace CalroVex.CommsSocket
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using Common;
    using EventObserver;
    using MercuryDeviceSupport;
    using Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Client of the remote device.
    /// </summary>
    public class SocketManager : ISocketManager, IEventPublisher, PacketMachineDelegate
    {
        /// <summary>
        /// The client socket.
        /// </summary>
        private Socket _clientSocket;

        /// <summary>
        /// The client port to communicate on.
        /// </summary>
        private const int ClientPort = 8080;

        /// <summary>
        /// If the client socket is connected or not.
        /// </summary>
        private bool _clientSocketIsConnected;

        /// <summary>
        /// The instrument host address to connect witih.
        /// </summary>
        private IPAddress _instHostAddress;

        /// <summary>
        /// The rx packet machine, for building complete packets.
        /// </summary>
        private PacketMachine _rxPacketMachine;

        /// <summary>
        /// Whether to capture raw packets
        /// </summary>
        private bool _captureRawPackets;

        /// <summary>
        /// List of rawpackets as captured from the socket
        /// </summary>
        private readonly List<RawPacket> _rawPackets = new List<RawPacket>();

        /// <summary>
        /// The listener for packets and packet errors.
        /// </summary>
        private IEventListener _socketManagerDelegate;

        /// <summary>
        /// The application log.
        /// </summary>
        private IMercuryInstrumentLogDelegate _applicationLog = null;

        /// <summary>
        /// If true we want a disconnect, so don't report read errors
        /// </summary>
        private bool _disconnecting = false;

        /// <summary>
        /// The bytes collection, riding on a concurrent queue.
        /// </summary>
        private BlockingCollection<AsyncStreamState> _bytesCollection = new BlockingCollection<AsyncStreamState>(new ConcurrentQueue<AsyncStreamState>());

        /// <summary>
        /// Initializes a new instance of the <see cref="SocketManager" /> class.
        /// </summary>
        public SocketManager()
        {
        }

        /// <summary>
        /// Handler for received packet events.
        /// </summary>
        /// <param name="publisher">The publisher.</param>
        /// <param name="args">The arguments.</param>
        private delegate void RxPacketEventHandler(IEventPublisher publisher, PublisherEventArgs args);

        /// <summary>
        /// Gets or sets the application log.
        /// </summary>
        public IMercuryInstrumentLogDelegate ApplicationLog
        {
            get
            {
                // The fallback logger is created on first read, so Debug calls never hit a null
                // logger.
                if (this._applicationLog == null)
                {
                    // We need to shim in a NullApplicationLogger for no mvvm unit tests.
                    this._applicationLog = new NullApplicationLogger();
                }

                return this._applicationLog;
            }

            set
            {
                this._applicationLog = value;
            }
        }

        /// <summary>
        /// <para>Connects to instrument.</para>
        /// <para>Create a TCP/IP socket.</para>
        /// <para>Connect to the remote endpoint using the endpoint.</para>
        /// <para>Start receiving data when connected.</para>
        /// </summary>
        /// <param name="instHostAddress">The IP address of the instrument.</param>
        public void ConnectToInstrument(IPAddress instHostAddress)
        {
            this.DisconnectFromInstrument();
            this._disconnecting = false;
            this._instHostAddress = instHostAddress;
            IPEndPoint remoteEndPoint = new IPEndPoint(instHostAddress, ClientPort);

            // Create a TCP/IP socket.
            this._clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                this._rxPacketMachine = new PacketMachine(this, this.CallBackFromPacketMachine);

                this._clientSocket.Connect(remoteEndPoint);
            }
            catch (Exception)
            {
                // release the socket that failed to connect
                this._clientSocket.Close();
            }

            // A failed connect is swallowed, so the caller sees no exception and no reader threads
            // start; Connected tells whether the attempt worked.
            if (this._clientSocket.Connected)
            {
                this._clientSocketIsConnected = true;
                this._rxPacketMachine.ResetPacketMachine();

                this.WaitDataReception();
            }
        }

        /// <summary>
        /// <para>Close socket.</para>
        /// <para>Release the socket.</para>
        /// </summary>
        public void DisconnectFromInstrument()
        {
            if (this._clientSocket != null)
            {
                try
                {
                    this._disconnecting = true;
                    this.ApplicationLog.Debug("SocketManager.DisconnectFromInstrument:About to shutdown socket!");
                    this._clientSocket.Shutdown(SocketShutdown.Both);
                    this.ApplicationLog.Debug("SocketManager.DisconnectFromInstrument:About to close socket!");
                    this._clientSocket.Close();
                }
                catch
                {
                }
                finally
                {
                    this._clientSocket.Close();
                    this._clientSocket = null;
                    this._clientSocketIsConnected = false;
                    // Completing the collection makes Take throw InvalidOperationException, which
                    // is how the byte processing thread exits.
                    this._bytesCollection.CompleteAdding();
                }
            }
        }

        /// <summary>
        /// Sends the byte contextPacket.
        /// </summary>
        /// <param name="contextPacket">The contextPacket to send.</param>
        public void SendBytePacket(List<byte> contextPacket)
        {
            // Without a socket from ConnectToInstrument this is treated as not connected.
            if (this._clientSocket == null || !this._clientSocket.Connected)
            {
                this.ApplicationLog.Debug("SocketManager.SendBytePacket: NOT CONNECTED, ATTEMPTING RECONNECT!");

                if (!this._disconnecting)
                {
                    PublisherEventArgs publisherArgs = new PublisherEventArgs
                    {
                        RxPacketErrorLayer = RxPacketErrorLayers.Socket,
                        RxException = new SocketClosedUnexpectedlyException("SOCKET NOT CONNECTED!")
                    };

                    this.NotifyListeners(publisherArgs);
                    // The flag is already false inside this branch, so this assignment leaves it
                    // unchanged.
                    this._disconnecting = false;
                }
            }
            else
            {
                byte[] packetBuffer = this.BuildSendPacket(contextPacket);
                // A new stream is built for each send and is never disposed. The socket stays open
                // because the stream does not own it.
                NetworkStream ns = new NetworkStream(this._clientSocket);
                ns.Write(packetBuffer, 0, packetBuffer.Length);
            }
        }

        /// <summary>
        /// Registers the listener.
        /// </summary>
        /// <param name="listener">The event listener.</param>
        public void RegisterListener(IEventListener listener) => this._socketManagerDelegate = listener;

        /// <summary>
        /// Notifies the listeners.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public void NotifyListeners(PublisherEventArgs args) => this._socketManagerDelegate.OnNotification(this, args);

        /// <summary>
        /// Processes the bytes read off of the socket.
        /// </summary>
        /// <param name="state">The state.</param>
        private void ProcessBytes(AsyncStreamState state)
        {
            // Once the connection is marked down, queued states are dropped without parsing.
            if (this._clientSocketIsConnected)
            {
                try
                {
                    PacketMessageErrors packetError = this._rxPacketMachine.CollectPackets(state);

                    if (packetError != PacketMessageErrors.None)
                    {
                        PublisherEventArgs publisherArgs = new PublisherEventArgs
                        {
                            RxPacketErrorLayer = RxPacketErrorLayers.Socket
                        };

                        switch (packetError)
                        {
                            case PacketMessageErrors.SyncError:
                                publisherArgs.RxException = new MessageSyncException();
                                break;

                            case PacketMessageErrors.LengthError:
                                publisherArgs.RxException = new MessageLengthException();
                                break;

                            case PacketMessageErrors.EndPacketError:
                                publisherArgs.RxException = new MessageEndException();
                                break;

                            case PacketMessageErrors.SocketStateObjectError:
                                publisherArgs.RxException = new SocketStateObjectException();
                                break;
                        }

                        // The machine is reset before listeners are notified, so a listener that
                        // sends or reconnects sees a clean parser.
                        this._rxPacketMachine.ResetPacketMachine();

                        this.NotifyListeners(publisherArgs);
                    }
                }
                catch (Exception except)
                {
                    PublisherEventArgs publisherArgs = new PublisherEventArgs
                    {
                        RxPacketErrorLayer = RxPacketErrorLayers.Socket,
                        RxException = except
                    };

                    this._rxPacketMachine.ResetPacketMachine();

                    this.NotifyListeners(publisherArgs);
                }
            }
        }

        /// <summary>
        /// Reads the socket.
        /// </summary>
        private void ReadSocket()
        {
            this.ApplicationLog.Debug("READSOCKET STARTED");

            while (true)
            {
                // Each receive gets its own ten million byte buffer, because the queued state is
                // read later on another thread and must not be overwritten.
                Socket socket = this._clientSocket;
                AsyncStreamState state = new AsyncStreamState
                {
                    MessageSocket = socket
                };

                if (socket == null)
                {
                    break;
                }

                try
                {
                    // Begin receiving the data from the remote device.
                    int cc = socket.Receive(state.CaptureBuffer);

                    if (cc > 0)
                    {
                        state.CapturedCount = cc;
                        // Capture and dumping happen after queueing, on this thread, while the
                        // processing thread may already be parsing the same buffer.
                        this._bytesCollection.Add(state);

                        this.CaptureRawPackets(state);
                        // With capture on, every receive writes a new numbered file and clears the
                        // captured list.
                        this.DumpRawPackets();
                    }
                    else
                    {
                        // A zero-byte receive means the remote side closed. It is reported only
                        // when the close was not asked for locally.
                        if (!this._disconnecting)
                        {
                            this.ApplicationLog.Debug("RECEIVE RETURNED 0 BYTES");
                            PublisherEventArgs publisherArgs = new PublisherEventArgs
                            {
                                RxPacketErrorLayer = RxPacketErrorLayers.Socket,
                                RxException = new SocketClosedUnexpectedlyException("SOCKET CLOSED UNEXPECTEDLY")
                            };

                            this.NotifyListeners(publisherArgs);
                            this._disconnecting = false;
                        }

                        break;
                    }
                }
                catch (SocketException se)
                {
                    if (!this._disconnecting)
                    {
                        this.ApplicationLog.Debug($"SOCKET EXCEPTION {se.SocketErrorCode}:{se.Message}");

                        PublisherEventArgs publisherArgs = new PublisherEventArgs
                        {
                            RxPacketErrorLayer = RxPacketErrorLayers.Socket,
                            RxException = new SocketClosedUnexpectedlyException("SOCKET CLOSED UNEXPECTEDLY")
                        };

                        this.NotifyListeners(publisherArgs);
                        this._disconnecting = false;
                    }

                    break;
                }
                catch (InvalidOperationException)
                {
                    // Receive on a socket that was closed and set to null during disconnect can
                    // surface this way, and the loop ends quietly.
                    break;
                }
            }

            this.ApplicationLog.Debug("READSOCKET COMPLETED");
        }

        /// <summary>
        /// Bytes the thread.
        /// </summary>
        private void BytesThread()
        {
            this.ApplicationLog.Debug("BYTESTHREAD STARTED");

            try
            {
                while (true)
                {
                    // States are handled one at a time in arrival order, so the packet machine is
                    // only used from this thread.
                    this.ProcessBytes(this._bytesCollection.Take());
                }
            }
            catch (InvalidOperationException)
            {
                this.ApplicationLog.Debug("BYTESTHREAD COMPLETED");
            }
        }

        /// <summary>
        /// Waits for client data coming in.
        /// </summary>
        private void WaitDataReception()
        {
            // Each connection gets a fresh collection, because a collection that was completed on
            // disconnect cannot take new items.
            this._bytesCollection = new BlockingCollection<AsyncStreamState>(new ConcurrentQueue<AsyncStreamState>());

            // start thread reading for data on socket
            var socketThread = new Thread(() => { this.ReadSocket(); })
            {
                Priority = ThreadPriority.Highest
            };

            socketThread.Start();

            // start the collector thread, which should just block on dequeue, when no data ready..
            var byteCollectorThread = new Thread(() => { this.BytesThread();})
            {
                Priority = ThreadPriority.Highest
            };

            byteCollectorThread.Start();
        }

        /// <summary>
        /// dumps raw packets for debug use
        /// (passed in filename is partial and numbering is appended)
        /// </summary>
        /// <param name="filename">passed in filename is partial and numbering is appended</param>
        /// <param name="clear">Whether to clear the captured packets after writing them.</param>
        public void DumpRawPackets(string filename = @"C:\temp\packets\packet", bool clear = true)
        {
            if (!this._captureRawPackets)
                return;

            // The index grows on every dump, so each call writes a separate file instead of
            // overwriting the last one.
            var stream = new FileStream($"{filename}{this.packetIndex++}", FileMode.Create, FileAccess.Write);
            foreach (var p in this._rawPackets)
            {
                stream.Write(p.Bytes.ToArray(),0, p.Bytes.Count);
            }

            stream.Close();
            if (clear)
            {
                this._rawPackets.Clear();
            }
        }

        int packetIndex = 0;

        /// <summary>
        /// add packet content to capture list
        /// </summary>
        /// <param name="socketDataState">The socket data state holding the received bytes.</param>
        private void CaptureRawPackets(AsyncStreamState socketDataState)
        {
            if (this._captureRawPackets && socketDataState.CapturedCount > 0)
            {
                RawPacket rp = new RawPacket();
                rp.Bytes.AddRange(socketDataState.CaptureBuffer.ToList().GetRange(0, socketDataState.CapturedCount));
                this._rawPackets.Add(rp);
            }
        }

        /// <summary>
        /// Calls from packet machine.
        /// </summary>
        /// <param name="rxCurrentPacket">The enumerable collection of bytes.</param>
        private void CallBackFromPacketMachine(List<byte> rxCurrentPacket)
        {
            PublisherEventArgs publisherArgs = new PublisherEventArgs
            {
                RxPacketErrorLayer = RxPacketErrorLayers.NoError,
                StackPacket = rxCurrentPacket
            };

            this.NotifyListeners(publisherArgs);
        }

        /// <summary>
        /// Builds the send packet.
        /// </summary>
        /// <param name="contextPacket">The contextPacket to send.</param>
        /// <returns>The entire contextPacket with a preamble and postamble.</returns>
        private byte[] BuildSendPacket(List<byte> contextPacket)
        {
            // The length counts only the caller's content, taken before the markers are added. For
            // ten bytes of content the frame is twenty-two bytes long.
            byte[] sizePrefix = BitConverter.GetBytes(Convert.ToUInt32(contextPacket.Count));

            byte[] syncString = Encoding.UTF8.GetBytes(PacketConstant.PacketSyncString);
            byte[] endString = Encoding.UTF8.GetBytes(PacketConstant.PacketEndString);

            // This changes the caller's list in place, so sending the same list twice frames it
            // twice.
            contextPacket.InsertRange(0, syncString);
            // The sync text is inserted first, so offset four falls just after it and gives the
            // layout SYNC, four-byte length, content, END.
            contextPacket.InsertRange(PacketConstant.PacketMessageDataLengthOffset, sizePrefix);
            contextPacket.AddRange(endString);

            return contextPacket.ToArray();
        }
    }
}
