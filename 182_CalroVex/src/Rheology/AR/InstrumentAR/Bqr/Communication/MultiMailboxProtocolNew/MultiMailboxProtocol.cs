using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using MultiMailboxErrorResponse = CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.MultiMailboxErrorResponse;
using MultiMailboxStatusCodes = CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.MultiMailboxStatusCodes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew
{
    /// <summary>
    /// Implements sending and receiving messages over a mailbox transport according to the Multi-Mailbox Protocol.
    ///
    /// This protocol is an application-level protocol used to send and receive messages over a mailbox transport. The mailbox
    /// transport is only able to store a fixed-length chunk of data and has no way to know where the data begins and ends. For
    /// example, for a message with a length of 60 bytes and a mailbox size of 58 (minus 2 bytes for CRC), using the Mailbox
    /// Protocol only, the message would have to be broken up into 2 mailbox messages that would look like this:
    ///
    /// - first mailbox message (58 bytes):
    ///   [1st 56 bytes of the message] + [CRC]
    /// - second mailbox message (58 bytes):
    ///   [last 4 bytes of the message] + [26 more bytes of data so as to match the mailbox size of 58 (bytes)] + [CRC]
    ///
    /// The receiving mailbox instance can't tell where the message starts or ends, it just knows that there's some more data in
    /// the mailbox to be read.  When a message is received, it needs to have a mechanism to determine where the various
    /// messages start and stop. A new protocol will be written on top of the Mailbox Protocol to address this issue.
    ///
    /// With Multi-Mailbox Protocol, when a new message is to be sent, it is broken into N chunks of data each with a Multi-Mailbox
    /// Header followed by a Mailbox Header added to the current chunk of data. Concerning our example above, let's say the header is
    /// 24 bytes in length. When the message is sent over a mailbox transport, instead of a length of 60 bytes, it is a length of 84 bytes (60 + 24):
    ///
    /// - first mailbox message (58 bytes):
    ///   [25 more bytes of data so as to match the mailbox size of 58 (bytes}] + [CRC]
    /// - second mailbox message (58 bytes):
    ///   [this message from the Multi-Mailbox Protocol for the 1st 31 bytes] + [26 more bytes of data so as to match the mailbox size of 58 (bytes)] + [CRC]
    /// - third mailbox message (58 bytes):
    ///   [this message from the Multi-Mailbox Protocol for the last 3 bytes] + [55 more bytes of data so as to match the mailbox size of 58 (bytes)] + [CRC]
    ///
    /// It is the responsibility of the Multi-Mailbox Protocol to properly re-construct the full message from the chunks of data sent through the mailbox transport.
    /// </summary>
    public sealed class MultiMailboxProtocol : IMultiMailboxProtocol
    {
        /// <summary>
        /// The max buffer size for arbitrary data.
        /// </summary>
        public static readonly int MAX_BUFFER_SIZE = 4960 - MultiMailboxHeader.SIZE_IN_BYTES;

        /// <summary>
        /// The amount of time to wait for an additional mailbox AFTER the first mailbox is received. In milliseconds.
        /// </summary>
        private static readonly int WAIT_FOR_MAILBOXES_TIMEOUT_MS = 10000;

        /// <summary>
        /// The amount of time to wait for a receive lock to complete. In milliseconds.
        /// </summary>
        private static readonly int RECEIVE_LOCK_TIMEOUT_MS = 10000;

        /// <summary>
        /// The max length of the acknowledge queue.
        /// </summary>
        private static readonly int MAX_ACKNOWLEDGE_QUEUE_SIZE = 1024;

        /// <summary>
        /// The valid message types.
        /// </summary>
        private static readonly IImmutableList<byte> validMessageTypes;

        /// <summary>
        /// The valid status codes.
        /// </summary>
        private static readonly IImmutableList<byte> validStatusCodes;

        /// <summary>
        /// The underlying transport's protocol.
        /// </summary>
        private readonly IMailboxProtocol _mailboxProtocol;

        /// <summary>
        /// The interface to create and deserialize multi-mailbox headers.
        /// </summary>
        private readonly IMultiMailboxHeaderFactory _multiMailboxHeaderFactory;

        /// <summary>
        /// The interface to validate headers/buffers.
        /// </summary>
        private readonly IMultiMailboxValidator _multiMailboxValidator;

        /// <summary>
        /// The channel type (0/1).
        /// </summary>
        private readonly MultiMailboxChannel _multiMailboxChannel;

        /// <summary>
        /// The factory interface to create timeout helpers.
        /// </summary>
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;

        /// <summary>
        /// The DCR logging interface.
        /// </summary>
        private readonly IDcrLogger _dcrLogger;

        /// <summary>
        /// The max buffer size for arbitrary data.
        /// </summary>
        private readonly int _maxBufferSize;

        /// <summary>
        /// The number of mailboxes for this instance of MultiMailboxProtocol.  Normally, this would equal _mailboxProtocol.MailboxCount, however
        /// we want to force separation between the "side 0" and "side 1", and we want to do it half of the _mailboxProtocol.MailboxCount. The reason
        /// for this is that we want to separate control over which instance of MultiMailboxProtocol can write to and read from specific mailboxes.
        /// </summary>
        private readonly int _mailboxCount;

        /// <summary>
        /// The base index.  Essentially, "side 0" starts at index 0 and "side 1" starts at index _mailboxCount.
        /// </summary>
        private readonly int _baseMailboxIndex;

        /// <summary>
        /// The handler when new data has been received from a peer.
        /// </summary>
        private Action<IImmutableList<byte>> _dataReceivedHandler;

        /// <summary>
        /// The semaphore to lock the send process to multiple threads.
        /// </summary>
        private readonly Semaphore _sendSemaphore;

        /// <summary>
        /// The semaphore to lock the receive process to multiple threads.
        /// </summary>
        private readonly Semaphore _receiveSemaphore;

        /// <summary>
        /// The underlying storage of the mailbox response buffers.
        /// </summary>
        private readonly ConcurrentDictionary<int, IImmutableList<byte>> _responseBufferMap;

        /// <summary>
        /// The event that is set when a new entry is added to the response buffer map.
        /// </summary>
        private readonly AutoResetEvent _entryAddedToResponseBufferMap;

        /// <summary>
        /// The acknowledgement message buffer.
        /// </summary>
        private readonly BlockingCollection<MultiMailboxHeaderBufferResponse> _acknowledgementMessageQueue;

        /// <summary>
        /// The incoming events.
        /// </summary>
        private readonly BlockingCollection<MailboxDataReceivedEventArgs> _incomingEventQueue;

        /// <summary>
        /// The installed worker task.
        /// </summary>
        private readonly Task _receiveIcomingMessagesWorkerTask;

        private readonly CancellationTokenSource _incomingMessageWorkerCancellationTokenSource;

        static MultiMailboxProtocol()
        {
            // These byte lists are built from the enums once and are used when headers are
            // validated.
            ITransientList<byte> tempStatusList = ImmutableList<byte>.Empty.CreateTransientCollection();
            foreach (MultiMailboxStatusCodes enumValue in Enum.GetValues(typeof(MultiMailboxStatusCodes)))
            {
                tempStatusList = tempStatusList.Add((byte)enumValue);
            }
            validStatusCodes = tempStatusList.CreatePersistentCollection();

            ITransientList<byte> tempMessageTypeList = ImmutableList<byte>.Empty.CreateTransientCollection();
            foreach (MultiMailboxMessageTypes enumValue in Enum.GetValues(typeof(MultiMailboxMessageTypes)))
            {
                tempMessageTypeList = tempMessageTypeList.Add((byte)enumValue);
            }
            validMessageTypes = tempMessageTypeList.CreatePersistentCollection();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="mailboxProtocol">
        /// The transport interface.
        /// </param>
        /// <param name="multiMailboxValidator">
        /// The multi-mailbox validator interface.
        /// </param>
        /// <param name="multiMailboxHeaderFactory">Factory for creating multi-mailbox headers.</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="timeoutHelperFactory">Interface for creating timeout helpers.</param>
        /// <param name="dcrLogger">Logging handler.</param>
        public MultiMailboxProtocol(
            IMailboxProtocol mailboxProtocol,
            IMultiMailboxValidator multiMailboxValidator,
            IMultiMailboxHeaderFactory multiMailboxHeaderFactory,
            MultiMailboxChannel multiMailboxChannel,
            ITimeoutHelperFactory timeoutHelperFactory,
            IDcrLogger dcrLogger)
        {
            _mailboxProtocol = mailboxProtocol.ThrowIfNull(nameof(mailboxProtocol));
            _multiMailboxValidator = multiMailboxValidator.ThrowIfNull(nameof(multiMailboxValidator));
            _multiMailboxHeaderFactory = multiMailboxHeaderFactory.ThrowIfNull(nameof(multiMailboxHeaderFactory));
            _multiMailboxChannel = multiMailboxChannel.ThrowIfNull(nameof(multiMailboxChannel));
            _timeoutHelperFactory = timeoutHelperFactory.ThrowIfNull(nameof(timeoutHelperFactory));
            _dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));

            _sendSemaphore = new Semaphore(1, 1);
            _receiveSemaphore = new Semaphore(1, 1);

            // At least two mailboxes are needed so each channel gets at least one.
            if (_mailboxProtocol.MailboxCount < 2)
            {
                throw new ArgumentOutOfRangeException($"mailboxProtocol.MailboxCount() is {mailboxProtocol.MailboxCount} but must be at least 2.");
            }

            // An even count lets the two channels split the mailboxes equally.
            if (_mailboxProtocol.MailboxCount % 2 != 0)
            {
                throw new ArgumentOutOfRangeException($"mailboxProtocol.MailboxCount ({_mailboxProtocol.MailboxCount}}}) must be an even number.");
            }

            // Each channel owns half of the transport's mailboxes, so with 8 mailboxes channel 0
            // uses indices 0..3 and channel 1 uses 4..7.
            _mailboxCount = _mailboxProtocol.MailboxCount / 2;
            _baseMailboxIndex = multiMailboxChannel == MultiMailboxChannel.Channel1 ? 0 : _mailboxCount;
            // The payload limit is this channel's mailboxes times the mailbox size, minus one
            // header. For example, with 4 mailboxes of 58 bytes and a 24-byte header it is 4 * 58
            // - 24 = 208.
            _maxBufferSize = (_mailboxProtocol.MailboxSize * _mailboxCount) - multiMailboxHeaderFactory.HeaderSize;
            // This rejects configurations where one header alone fills all of a channel's
            // mailboxes.
            if (_maxBufferSize < 1)
            {
                throw new ArgumentOutOfRangeException($"{nameof(_maxBufferSize)} ({_maxBufferSize}}}) cannot be less than 1.");
            }

            _responseBufferMap = new ConcurrentDictionary<int, IImmutableList<byte>>();
            _entryAddedToResponseBufferMap = new AutoResetEvent(false);
            // Both queues are bounded at MAX_ACKNOWLEDGE_QUEUE_SIZE entries, so producers block
            // when a queue is full.
            _acknowledgementMessageQueue = new BlockingCollection<MultiMailboxHeaderBufferResponse>(MAX_ACKNOWLEDGE_QUEUE_SIZE);
            _incomingEventQueue = new BlockingCollection<MailboxDataReceivedEventArgs>(MAX_ACKNOWLEDGE_QUEUE_SIZE);
            _incomingMessageWorkerCancellationTokenSource = new CancellationTokenSource();

            // install the mailbox data received handler
            _mailboxProtocol.MailboxReceived += (object s, MailboxDataReceivedEventArgs args) =>
            {
                // Exceptions are swallowed so the transport's event thread is never disrupted. Add
                // blocks when the bounded queue already holds 1024 events.
                try
                {
                    _dcrLogger.Info(() => $"Received {nameof(args)}: {args}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                    _incomingEventQueue.Add(args);
                    _dcrLogger.Info(() => $"{nameof(args)}: has been queued, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                }
                catch (Exception ex)
                {
                    _dcrLogger.Info(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                }
            };

            // The receive worker runs for the life of the process. Its token is never cancelled by
            // this class.
            _receiveIcomingMessagesWorkerTask = Task.Run(() => MailboxMonitorWorker(_multiMailboxValidator, _multiMailboxHeaderFactory, _responseBufferMap,
                _receiveSemaphore, _entryAddedToResponseBufferMap, _mailboxCount, _maxBufferSize, validMessageTypes, validStatusCodes,
                BuildProcessorMap(), ProcessIncomingError, _timeoutHelperFactory, _multiMailboxChannel, _dcrLogger, WAIT_FOR_MAILBOXES_TIMEOUT_MS,
                _incomingMessageWorkerCancellationTokenSource.Token));

            // This worker copies transport events into the per-channel map. It has no cancellation
            // and loops forever.
            Task.Run(() => EventProcessingWorker(_incomingEventQueue, _responseBufferMap, _entryAddedToResponseBufferMap, _baseMailboxIndex,
                _mailboxCount, _multiMailboxChannel, _dcrLogger));

        }

        /// <summary>
        /// Builds a processor map to process the incoming message.
        /// </summary>
        /// <returns>The processor map.</returns>
        private IImmutableDictionary<MultiMailboxMessageTypes, Func<MultiMailboxHeaderBufferResponse, int, CancellationToken, MultiMailboxErrorResponse>> BuildProcessorMap()
        {
            var tempProcessorMap = ImmutableDictionary<MultiMailboxMessageTypes, Func<MultiMailboxHeaderBufferResponse, int, CancellationToken, MultiMailboxErrorResponse>>.Empty.CreateTransientCollection();
            tempProcessorMap = tempProcessorMap.Associate(MultiMailboxMessageTypes.Unknown, ProcessIncomingUnknown);
            tempProcessorMap = tempProcessorMap.Associate(MultiMailboxMessageTypes.Send, ProcessIncomingSend);
            tempProcessorMap = tempProcessorMap.Associate(MultiMailboxMessageTypes.Acknowldege, ProcessIncomingAcknowledge);

            var processorMap = tempProcessorMap.CreatePersistentCollection();

            var enumValues = Enum.GetValues(typeof(MultiMailboxMessageTypes));
            // Every MultiMailboxMessageTypes value must have a processor. Adding an enum member
            // without one makes the constructor throw.
            if (enumValues.Length != processorMap.Count)
            {
                throw new ArgumentException($"Count mismatch between {nameof(MultiMailboxMessageTypes)} ({enumValues.Length} entries) and {nameof(processorMap)} ({processorMap.Count} entries)");
            }

            foreach (MultiMailboxMessageTypes enumValue in enumValues)
            {
                if (!processorMap.ContainsKey(enumValue))
                {
                    throw new ArgumentException($"Could not find enum value {nameof(enumValue)} in {nameof(processorMap)}");
                }
            }

            return processorMap;
        }

        /// <summary>
        /// Gets the channel type (0/1).
        /// </summary>
        public MultiMailboxChannel Channel => _multiMailboxChannel;

        /// <summary>
        /// Gets the index of the base mailbox (0 for side 0, the mailbox count for side 1).
        /// </summary>
        public int BaseMailboxIndex => _baseMailboxIndex;

        /// <summary>
        /// Processes incoming messages when the message type is unknown.
        /// </summary>
        /// <param name="response">The response from the mailbox protocol.</param>
        /// <param name="timeoutMS">The amount of time to wait for mailbox messages. In milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public MultiMailboxErrorResponse ProcessIncomingUnknown(MultiMailboxHeaderBufferResponse response, int timeoutMS, CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(response)}: {response}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);
            try
            {
                MultiMailboxStatusCodes code = MultiMailboxStatusCodes.InvalidMessageType;
                string errorDetail = JsonConvert.SerializeObject(response);
                MultiMailboxErrorResponse sendNakResponse = SendAcknowledgement(code, errorDetail, this._mailboxProtocol, this._multiMailboxHeaderFactory,
                    this._timeoutHelperFactory, _sendSemaphore, this._mailboxCount, _baseMailboxIndex, _multiMailboxChannel, _dcrLogger, timeoutMS, cancellationToken);
                _dcrLogger.Info(() => $"{nameof(sendNakResponse)}: {sendNakResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                return sendNakResponse;
            }
            catch (Exception ex)
            {
                var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                return errorResponse;
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
            }
        }

        /// <summary>
        /// Processes incoming messages when the message type is send.
        /// </summary>
        /// <param name="response">The response from the mailbox protocol.</param>
        /// <param name="timeoutMS">The amount of time to wait for mailbox messages. In milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public MultiMailboxErrorResponse ProcessIncomingSend(MultiMailboxHeaderBufferResponse response, int timeoutMS, CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(response)}: {response}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);
            try
            {
                if (response.Ok)
                {
                    MultiMailboxErrorResponse sendAckResponse = SendAcknowledgement(MultiMailboxStatusCodes.Ok, "", this._mailboxProtocol, this._multiMailboxHeaderFactory,
                        this._timeoutHelperFactory, _sendSemaphore, this._mailboxCount, _baseMailboxIndex, _multiMailboxChannel, _dcrLogger, timeoutMS, cancellationToken);
                    _dcrLogger.Info(() => $"{nameof(sendAckResponse)}: {sendAckResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                    _dcrLogger.Info(() => $"{nameof(_dataReceivedHandler)}: {(_dataReceivedHandler == null ? "is null" : "is NOT null")}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                    if (sendAckResponse.Ok)
                    {
                        // The payload reaches the handler only after our ACK was sent
                        // successfully. If the ACK fails, the data is not delivered.
                        _dataReceivedHandler?.Invoke(response.Data.Buffer);
                    }

                    return sendAckResponse;
                }

                // A send that failed reassembly or validation is answered with a NAK carrying that
                // error's code and detail.
                MultiMailboxErrorResponse sendNakResponse = SendAcknowledgement(response.Error.Code, response.Error.Detail, this._mailboxProtocol, this._multiMailboxHeaderFactory,
                    this._timeoutHelperFactory, _sendSemaphore, this._mailboxCount, _baseMailboxIndex, _multiMailboxChannel, _dcrLogger, timeoutMS, cancellationToken);
                _dcrLogger.Info(() => $"{nameof(sendNakResponse)}: {sendNakResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                return sendNakResponse;
            }
            catch (Exception ex)
            {
                var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                return errorResponse;
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
            }
        }

        /// <summary>
        /// Processes incoming messages when the message type is acknowledge.
        /// </summary>
        /// <param name="response">The response from the mailbox protocol.</param>
        /// <param name="timeoutMS">The amount of time to wait for mailbox messages. In milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public MultiMailboxErrorResponse ProcessIncomingAcknowledge(MultiMailboxHeaderBufferResponse response, int timeoutMS, CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(response)}: {response}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);
            try
            {
                // Acknowledgements are queued for the SendAndWait call that is waiting for a
                // reply.
                _acknowledgementMessageQueue.Add(response);
                return MultiMailboxErrorResponse.SUCCESS;
            }
            catch (Exception e)
            {
                var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(e));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                return errorResponse;
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
            }
        }

        /// <summary>
        /// Processes incoming messages when the message type is error.
        /// </summary>
        /// <param name="response">The response from the mailbox protocol.</param>
        /// <param name="timeoutMS">The amount of time to wait for mailbox messages. In milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        private MultiMailboxErrorResponse ProcessIncomingError(MultiMailboxHeaderBufferResponse response, int timeoutMS, CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(response)}: {response}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);
            try
            {
                // Do we have the combo ack/nak?
                if (response.Data?.Header?.MessageType == (byte)MultiMailboxMessageTypes.Acknowldege)
                {
                    _acknowledgementMessageQueue.Add(response);
                    return MultiMailboxErrorResponse.SUCCESS;
                }

                // Do we have a nak?
                MultiMailboxStatusCodes code = response.Error?.Code ?? MultiMailboxStatusCodes.InvalidStatusCode;
                string errorDetail = response.Error?.Detail ?? "";
                _dcrLogger.Info(() => $"Sending NAK, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                MultiMailboxErrorResponse sendNakResponse = SendAcknowledgement(code, errorDetail, this._mailboxProtocol, this._multiMailboxHeaderFactory,
                    this._timeoutHelperFactory, _sendSemaphore, this._mailboxCount, _baseMailboxIndex, _multiMailboxChannel, _dcrLogger, timeoutMS, cancellationToken);
                _dcrLogger.Info(() => $"{nameof(sendNakResponse)}: {sendNakResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                return sendNakResponse;
            }
            catch (Exception ex)
            {
                var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                return errorResponse;
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
            }
        }

        /// <summary>
        /// Installs a callback when new data has been received from a peer.
        /// </summary>
        /// <param name="handler">The handler for when new data is received.</param>
        /// <exception cref="ArgumentException">When there is already a handler.</exception>
        /// <exception cref="ArgumentNullException">When handler is null.</exception>
        public void RegisterDataReceivedHandler(Action<IImmutableList<byte>> handler)
        {
            // Only one handler may be registered, and it cannot be replaced.
            if (_dataReceivedHandler != null)
            {
                throw new ArgumentException("Cannot register more than one DataReceivedHandler.");
            }

            _dataReceivedHandler = handler ?? throw new ArgumentNullException(nameof(handler));
        }

        /// <summary>
        /// Gets the max buffer size for the multi mailbox protocol, which is equal to the total size of this instance's mailboxes
        /// minus the multi-mailbox protocol header size.
        /// </summary>
        /// <returns>The max buffer size for the multi mailbox protocol.</returns>
        public int MaxBufferSize => _maxBufferSize;

        /// <summary>
        /// Another worker that acts on events from the incoming event queue.
        /// </summary>
        /// <param name="incomingEventQueue">The incoming event queue.</param>
        /// <param name="responseBufferMap">The response buffer map to store incoming data from the various mailboxes.</param>
        /// <param name="entryAddedToResponseBufferMap">The event to signal when a new entry has been added to the response buffer map.</param>
        /// <param name="baseMailboxIndex">The base mailbox index.</param>
        /// <param name="mailboxCount">The mailbox count.</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="dcrLogger">The logger.</param>
        public static void EventProcessingWorker(BlockingCollection<MailboxDataReceivedEventArgs> incomingEventQueue, ConcurrentDictionary<int, IImmutableList<byte>> responseBufferMap,
            AutoResetEvent entryAddedToResponseBufferMap, int baseMailboxIndex, int mailboxCount, MultiMailboxChannel multiMailboxChannel, IDcrLogger dcrLogger)
        {
            MailboxDataReceivedEventArgs nextEvent;
            int minMailboxIndex = baseMailboxIndex;
            int maxMailboxIndex = baseMailboxIndex + mailboxCount - 1;

            try
            {
                dcrLogger.Info(() => $"Entering, {nameof(baseMailboxIndex)}: {baseMailboxIndex}, {nameof(mailboxCount)}: {mailboxCount}, {nameof(minMailboxIndex)}: {minMailboxIndex}, {nameof(maxMailboxIndex)}: {maxMailboxIndex}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                while (true)
                {
                    try
                    {
                        dcrLogger.Info(() => $"Waiting for {nameof(nextEvent)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        nextEvent = incomingEventQueue.Take();
                        dcrLogger.Info(() => $"Received {nameof(nextEvent)}: {nextEvent}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                        int mailboxIndex = nextEvent.MailboxIndex;
                        IImmutableList<byte> bytesReceived = nextEvent.Data;
                        dcrLogger.Info(() => $"{nameof(mailboxIndex)}: {mailboxIndex}, {nameof(minMailboxIndex)}: {minMailboxIndex}, {nameof(maxMailboxIndex)}: {maxMailboxIndex}, {nameof(bytesReceived)}: {FormatHelper.ToHex(bytesReceived, 100)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                        // if the mailboxIndex is invalid (lower or higher than our allowed range)
                        if (!(mailboxIndex >= minMailboxIndex && mailboxIndex <= maxMailboxIndex))
                        {
                            dcrLogger.Info(() => $"Rejecting event, index is out of range, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                            continue;
                        }

                        // Keys are relative to this channel. On channel 1 with a base of 4,
                        // transport mailbox 5 is stored under key 1, so key 0 always holds the
                        // chunk that starts with the header.
                        int mailboxKey = mailboxIndex - minMailboxIndex;
                        // The existing value is kept when the key is already present, so the first
                        // chunk to reach a slot wins until the map is cleared. Later data for the
                        // same slot is dropped.
                        responseBufferMap.AddOrUpdate(mailboxKey, bytesReceived, (key, value) => value);

                        dcrLogger.Info(() => $"{nameof(nextEvent)} added to {nameof(responseBufferMap)} with {nameof(mailboxKey)}: {mailboxKey}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        // An AutoResetEvent releases only one waiter per Set, and the receive loop
                        // re-checks the map after every wake-up.
                        entryAddedToResponseBufferMap.Set();
                    }
                    catch (Exception ex)
                    {
                        dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    }
                }
            }
            catch (Exception ex)
            {
                dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
            }
            finally
            {
                dcrLogger.Error(() => $"Exiting");
            }
        }

        /// <summary>
        /// Attempts to send data using the multi-mailbox protocol.
        /// </summary>
        /// <param name="buffer">The data to send.</param>
        /// <param name="timeoutMS">The amount of time to wait for mailbox messages. In milliseconds.</param>
        /// <returns>The mailbox error response. Operation was successful iff <see cref="MultiMailboxErrorResponse.Ok"/> is
        /// true, otherwise there was an error.</returns>
        public async ValueTask<MultiMailboxErrorResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Entering, {nameof(buffer)}: {FormatHelper.ToHex(buffer, 100)}, {nameof(timeoutMS)}: {timeoutMS}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);
            return await Task.Run(() =>
            {
                try
                {
                    // Payloads over the per-instance limit are rejected before any mailbox is
                    // written.
                    if (buffer.Count > _maxBufferSize)
                    {
                        var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.PayloadTooBig, $"Argument {nameof(buffer)} cannot be longer than {_maxBufferSize}, but was {buffer.Count}, {buffer.Count - _maxBufferSize} too many.");
                        _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                        return errorResponse;
                    }

                    MultiMailboxHeaderResponse createHeaderResponse = _multiMailboxHeaderFactory.Create(
                        MultiMailboxMessageTypes.Send,
                        buffer,
                        MultiMailboxHeader.SIZE_IN_BYTES,
                        _mailboxProtocol.MailboxSize,
                        MultiMailboxStatusCodes.Ok);
                    _dcrLogger.Info(() => $"{nameof(createHeaderResponse)}: {createHeaderResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                    if (!createHeaderResponse.Ok)
                    {
                        var errorResponse = new MultiMailboxErrorResponse(createHeaderResponse.Error.Code, createHeaderResponse.Error.Detail);
                        _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                        return errorResponse;
                    }

                    MultiMailboxHeader header = createHeaderResponse.Data;
                    MultiMailboxErrorResponse sendAndWaitResponse = SendAndWait(header, buffer, this._mailboxProtocol, this._multiMailboxHeaderFactory,
                        this._timeoutHelperFactory, this._sendSemaphore, this._mailboxCount, _baseMailboxIndex, _acknowledgementMessageQueue, _multiMailboxChannel, _dcrLogger, timeoutHelper.GetRemainingTime(), cancellationToken);
                    _dcrLogger.Info(() => $"{nameof(sendAndWaitResponse)}: {sendAndWaitResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                    return sendAndWaitResponse;
                }
                catch (Exception ex)
                {
                    var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
                    _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                    return errorResponse;
                }
                finally
                {
                    _dcrLogger.Info(() => $"Exiting, {nameof(_multiMailboxChannel)}: {_multiMailboxChannel}");
                }
            });
        }

        /// <summary>
        /// Helper to send and wait.
        /// </summary>
        /// <param name="header">The header to send (this contains the buffer size).</param>
        /// <param name="buffer">The buffer to send.</param>
        /// <param name="mailboxProtocol">The low level mailbox protocol.</param>
        /// <param name="multiMailboxHeaderFactory">The multi mailbox header factory for serialization.</param>
        /// <param name="timeoutHelperFactory">The factory to create timeout helpers (a timeout helper is used for timeouts that are updated after
        /// each operation rather than using a simple timeout that sleeps for the same amount of time each sleep call).</param>
        /// <param name="sendSemaphore">The send semaphore (ensures thread safety).</param>
        /// <param name="mailboxCount">The number of mailboxes in the protocol instance.</param>
        /// <param name="baseMailboxIndex">The base index of the mailbox (this is the instance variable). Used for (mailboxIndex + baseMailboxIndex), i.e. "side 0" starts at 0 and "side 1" starts at mailboxCount.</param>
        /// <param name="acknowledgementMessageQueue">The multi mailbox acknolwedgement message queue.</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="dcrLogger">The logger.</param>
        /// <param name="timeoutMS">The maximum amount of time to wait for the send to finish.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Success/failure.</returns>
        public static MultiMailboxErrorResponse SendAndWait(MultiMailboxHeader header, IImmutableList<byte> buffer, IMailboxProtocol mailboxProtocol,
            IMultiMailboxHeaderFactory multiMailboxHeaderFactory, ITimeoutHelperFactory timeoutHelperFactory, Semaphore sendSemaphore,
            int mailboxCount, int baseMailboxIndex, BlockingCollection<MultiMailboxHeaderBufferResponse> acknowledgementMessageQueue,
            MultiMailboxChannel multiMailboxChannel, IDcrLogger dcrLogger, int timeoutMS, CancellationToken cancellationToken)
        {
            dcrLogger.Info(() => $"Entering, {nameof(header)}: {header}, {nameof(buffer)}: {FormatHelper.ToHex(buffer, 100)}, {nameof(timeoutMS)}: {timeoutMS}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
            ITimeoutHelper timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMS);
            try
            {
                // clear out the acknowledgement buffer
                while (acknowledgementMessageQueue.Count > 0)
                {
                    MultiMailboxHeaderBufferResponse dummy = acknowledgementMessageQueue.Take();
                }

                MultiMailboxErrorResponse sendOnlyResponse = SendOnly(header, buffer, mailboxProtocol, multiMailboxHeaderFactory, timeoutHelperFactory, sendSemaphore, mailboxCount, baseMailboxIndex, multiMailboxChannel, dcrLogger, timeoutMS, cancellationToken);
                dcrLogger.Info(() => $"{nameof(sendOnlyResponse)}: {sendOnlyResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                if (!sendOnlyResponse.Ok)
                {
                    return sendOnlyResponse;
                }

                int responseRemainingTime = timeoutHelper.GetRemainingTime();
                dcrLogger.Info(() => $"{nameof(responseRemainingTime)}: {responseRemainingTime}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                // we want to wait here
                dcrLogger.Info(() => $"Waiting for ACK/NAK, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                // A null result is treated as a timeout. The wait only gets the time left after
                // the chunks were written.
                MultiMailboxHeaderBufferResponse acknowledgeResponse = BlockingCollectionHelper.TimedTake(acknowledgementMessageQueue, responseRemainingTime, cancellationToken);
                dcrLogger.Info(() => $"{nameof(acknowledgeResponse)}: {acknowledgeResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                if (acknowledgeResponse == null)
                {
                    var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Timeout, $"Timeout waiting for acknowledge message. {nameof(responseRemainingTime)}: {responseRemainingTime} ms.");
                    dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    return errorResponse;
                }

                if (!acknowledgeResponse.Ok)
                {
                    var errorResponse = new MultiMailboxErrorResponse(acknowledgeResponse.Error.Code, acknowledgeResponse.Error.Detail);
                    dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    return errorResponse;
                }

                return MultiMailboxErrorResponse.SUCCESS;
            }
            catch (Exception ex)
            {
                var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
                dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                return errorResponse;
            }
            finally
            {
                dcrLogger.Info(() => $"Exiting, {nameof(_multiMailboxChannel)}: {multiMailboxChannel}");
            }
        }

        /// <summary>
        /// Sends an acknowledgement back to the distant end device.
        /// </summary>
        /// <param name="statusCode">The status code (non-zero is a failure).</param>
        /// <param name="errorDetail">The detail of the error, perhaps an exception.</param>
        /// <param name="mailboxProtocol">The low level mailbox protocol.</param>
        /// <param name="multiMailboxHeaderFactory">The multi mailbox header factory for serialization.</param>
        /// <param name="timeoutHelperFactory">The factory to create timeout helpers (a timeout helper is used for timeouts that are updated after
        /// each operation rather than using a simple timeout that sleeps for the same amount of time each sleep call).</param>
        /// <param name="sendSemaphore">The send semaphore (ensures thread safety).</param>
        /// <param name="mailboxCount">The number of mailboxes in the protocol instance.</param>
        /// <param name="baseMailboxIndex">The base index of the mailbox (this is the instance variable). Used for (mailboxIndex + baseMailboxIndex), i.e. "side 0" starts at 0 and "side 1" starts at mailboxCount.</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="dcrLogger">The logger.</param>
        /// <param name="timeoutMS">The maximum amount of time to wait for the send to finish.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The multi mailbox error response.  Success/failure.</returns>
        public static MultiMailboxErrorResponse SendAcknowledgement(MultiMailboxStatusCodes statusCode, string errorDetail,
            IMailboxProtocol mailboxProtocol, IMultiMailboxHeaderFactory multiMailboxHeaderFactory,
            ITimeoutHelperFactory timeoutHelperFactory, Semaphore sendSemaphore,
            int mailboxCount, int baseMailboxIndex, MultiMailboxChannel multiMailboxChannel, IDcrLogger dcrLogger,
            int timeoutMS, CancellationToken cancellationToken)
        {
            try
            {
                dcrLogger.Info(() => $"Entering, {nameof(statusCode)}: {statusCode}, {nameof(errorDetail)}: {errorDetail}, {nameof(timeoutMS)}: {timeoutMS}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                ITimeoutHelper timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMS);
                IImmutableList<byte> messageBytes;
                // OK acknowledgements and blank error details carry no payload, so only the header
                // is sent. Otherwise the detail travels as UTF-8 bytes.
                if (statusCode == MultiMailboxStatusCodes.Ok || errorDetail == null || string.IsNullOrWhiteSpace(errorDetail))
                {
                    messageBytes = ImmutableList<byte>.Empty;
                }
                else
                {
                    messageBytes = ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(errorDetail));
                }

                MultiMailboxHeaderResponse headerResponse = multiMailboxHeaderFactory.Create(
                    MultiMailboxMessageTypes.Acknowldege,
                    messageBytes,
                    MultiMailboxHeader.SIZE_IN_BYTES,
                    mailboxProtocol.MailboxSize,
                    statusCode);
                dcrLogger.Info(() => $"{nameof(headerResponse)}: {headerResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                if (!headerResponse.Ok)
                {
                    var errorResponse = new MultiMailboxErrorResponse(headerResponse.Error.Code, headerResponse.Error.Detail);
                    dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    return errorResponse;
                }

                // Each ACK/NAK is delayed by 100 ms. The timeout helper was created before the
                // sleep, so the sleep counts against timeoutMS.
                Thread.Sleep(100);

                MultiMailboxErrorResponse sendOnlyResponse = SendOnly(headerResponse.Data, messageBytes, mailboxProtocol, multiMailboxHeaderFactory, timeoutHelperFactory, sendSemaphore, mailboxCount, baseMailboxIndex, multiMailboxChannel, dcrLogger, timeoutHelper.GetRemainingTime(), cancellationToken);
                dcrLogger.Info(() => $"{nameof(sendOnlyResponse)}: {sendOnlyResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                return sendOnlyResponse;
            }
            catch (Exception ex)
            {
                var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
                dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                return errorResponse;
            }
            finally
            {
                dcrLogger.Info(() => $"Exiting, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
            }
        }

        /// <summary>
        /// Sends data out over the transport.  No acknowledgement is expected.
        /// </summary>
        /// <param name="header">The response from the mailbox protocol.</param>
        /// <param name="buffer">The multi mailbox header factory for serialization.</param>
        /// <param name="mailboxProtocol">The low level mailbox protocol.</param>
        /// <param name="multiMailboxHeaderFactory">The multi mailbox header factory for serialization.</param>
        /// <param name="timeoutHelperFactory">The factory to create timeout helpers (a timeout helper is used for timeouts that are updated after
        /// each operation rather than using a simple timeout that sleeps for the same amount of time each sleep call).</param>
        /// <param name="sendSemaphore">The send semaphore (ensures thread safety).</param>
        /// <param name="mailboxCount">The number of mailboxes in the protocol instance.</param>
        /// <param name="baseMailboxIndex">The base index of the mailbox (this is the instance variable). Used for (mailboxIndex + baseMailboxIndex), i.e. "side 0" starts at 0 and "side 1" starts at mailboxCount.</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="dcrLogger">The logger.</param>
        /// <param name="timeoutMS">The maximum amount of time to wait for the send to finish.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns><see cref="MultiMailboxErrorResponse.SUCCESS"/> if the operation was successful, otherwise the mailbox error response.</returns>
        public static MultiMailboxErrorResponse SendOnly(MultiMailboxHeader header, IImmutableList<byte> buffer, IMailboxProtocol mailboxProtocol, IMultiMailboxHeaderFactory multiMailboxHeaderFactory,
            ITimeoutHelperFactory timeoutHelperFactory, Semaphore sendSemaphore, int mailboxCount, int baseMailboxIndex, MultiMailboxChannel multiMailboxChannel, IDcrLogger dcrLogger, int timeoutMS, CancellationToken cancellationToken)
        {
            dcrLogger.Info(() => $"Entering, {nameof(header)}: {header}, {nameof(timeoutMS)}: {timeoutMS}, {nameof(buffer)}: {FormatHelper.ToHex(buffer, 100)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
            ITimeoutHelper timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMS);
            try
            {
                dcrLogger.Info(() => $"Attempting to acquire {nameof(sendSemaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                // Data sends and acknowledgements share this semaphore, so the chunks of two
                // messages on one channel never interleave in the mailboxes.
                if (sendSemaphore.WaitOne(timeoutMS))
                {
                    try
                    {
                        dcrLogger.Info(() => $"Acquired {nameof(sendSemaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        MultiMailboxBufferResponse serializeHeaderResponse = multiMailboxHeaderFactory.Serialize(header);
                        dcrLogger.Info(() => $"{nameof(serializeHeaderResponse)}: {serializeHeaderResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                        if (!serializeHeaderResponse.Ok)
                        {
                            var errorResponse = new MultiMailboxErrorResponse(serializeHeaderResponse.Error.Code, serializeHeaderResponse.Error.Detail);
                            dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                            return errorResponse;
                        }

                        IImmutableList<byte> headerBuffer = serializeHeaderResponse.Data;
                        IImmutableList<byte> completeBuffer = ImmutableList<byte>.Empty.CreateTransientCollection().Add(headerBuffer).Add(buffer).CreatePersistentCollection();
                        int bufferIndex = 0;
                        int bytesRemainingToSend = completeBuffer.Count;
                        // At most mailboxCount chunks are written. Any bytes beyond mailboxCount *
                        // MailboxSize are not sent, so callers must keep header plus payload
                        // within that size. SendAsync enforces this through _maxBufferSize.
                        for (byte mailboxCounter = 0; mailboxCounter < mailboxCount && bytesRemainingToSend > 0; mailboxCounter++)
                        {
                            // Chunks are full mailboxes except the last one. For example, a
                            // 60-byte payload plus a 24-byte header is 84 bytes, which becomes a
                            // 58-byte chunk and a 26-byte chunk when the mailbox size is 58.
                            int messageLength = bytesRemainingToSend > mailboxProtocol.MailboxSize ? mailboxProtocol.MailboxSize : bytesRemainingToSend;
                            IImmutableList<byte> partialBuffer = completeBuffer.Slice(bufferIndex, messageLength);

                            int remainingTime = timeoutHelper.GetRemainingTime();
                            dcrLogger.Info(() => $"{nameof(remainingTime)}: {remainingTime}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                            // The chunk goes to the channel's own range (counter + base). The call
                            // blocks on the transport's send, and each chunk gets only the time
                            // still remaining.
                            var sendResponse = mailboxProtocol.SendAsync(mailboxCounter + baseMailboxIndex, partialBuffer, remainingTime, cancellationToken).Result;
                            dcrLogger.Info(() => $"{nameof(sendResponse)}: {sendResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                            if (!sendResponse.Ok)
                            {
                                var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.MailboxProtocolError, $"{nameof(mailboxProtocol)}.{nameof(IMailboxProtocol.SendAsync)}() returned error {nameof(MailboxSendResponse.Error.Code)}: '{sendResponse.Error.Code}', {nameof(MailboxSendResponse.Error.Detail)}: '{sendResponse.Error.Detail}'");
                                dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                                return errorResponse;
                            }

                            bufferIndex += messageLength;
                            bytesRemainingToSend -= messageLength;
                        }

                        return MultiMailboxErrorResponse.SUCCESS;
                    }
                    finally
                    {
                        sendSemaphore.Release();
                        dcrLogger.Info(() => $"Released {nameof(sendSemaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    }
                }

                {
                    // This is reached only when the send lock was not obtained within timeoutMS.
                    var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Timeout, $"Could not obtain the {nameof(sendSemaphore)} lock in {timeoutMS} ms.");
                    dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    return errorResponse;
                }
            }
            catch (Exception ex)
            {
                var errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
                dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                return errorResponse;
            }
            finally
            {
                dcrLogger.Info(() => $"Exiting, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
            }
        }

        /// <summary>
        /// Gets a message from the distant end device.
        /// </summary>
        /// <param name="multiMailboxValidator">The validator interface.</param>
        /// <param name="multiMailboxHeaderFactory">The mulitmailbox header factory for deserialization.</param>
        /// <param name="responseBufferMap">The response buffer map to store incoming data from the various mailboxes.</param>
        /// <param name="receiveSemaphore">The the semaphore to lock the receive process to multiple threads.</param>
        /// <param name="entryAddedToResponseBufferMap">The event to signal when a new entry has been added to the response buffer map.</param>
        /// <param name="mailboxCount">The number of mailboxes in the protocol instance.</param>
        /// <param name="maxBufferSize">The max number of bytes allowed for the multimailbox buffer.</param>
        /// <param name="validMessageTypes">The valid message types.</param>
        /// <param name="validStatusCodes">The valid status codes.</param>
        /// <param name="timeoutHelperFactory">The factory to create timeout helpers (a timeout helper is used for timeouts that are updated after
        /// each operation rather than using a simple timeout that sleeps for the same amount of time each sleep call).</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="dcrLogger">The logger.</param>
        /// <param name="timeoutMS">The maximum amount of time to wait for the send to finish.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The multi mailbox header and associated buffer.</returns>
        public static MultiMailboxHeaderBufferResponse GetMultiMailboxMessage(IMultiMailboxValidator multiMailboxValidator,
            IMultiMailboxHeaderFactory multiMailboxHeaderFactory, ConcurrentDictionary<int, IImmutableList<byte>> responseBufferMap, Semaphore receiveSemaphore,
            AutoResetEvent entryAddedToResponseBufferMap, int mailboxCount, int maxBufferSize, IImmutableList<byte> validMessageTypes,
            IImmutableList<byte> validStatusCodes, ITimeoutHelperFactory timeoutHelperFactory, MultiMailboxChannel multiMailboxChannel, IDcrLogger dcrLogger, int timeoutMS, CancellationToken cancellationToken)
        {
            dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
            try
            {
                MultiMailboxErrorResponse exclusiveExecuteResponse;
                int tries = mailboxCount;

                // first wait for the first mailbox to come in
                while (!IsResponseValidSafe(responseBufferMap, 1, receiveSemaphore, multiMailboxChannel, dcrLogger, timeoutMS))
                {
                    dcrLogger.Info(() => $"Waiting for {nameof(entryAddedToResponseBufferMap)} or {nameof(cancellationToken)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    // This wait has no timeout. Only a new entry or cancellation wakes it.
                    int index = WaitHandle.WaitAny(new WaitHandle[] { entryAddedToResponseBufferMap, cancellationToken.WaitHandle });
                    dcrLogger.Info(() => $"{nameof(index)}: {index}, received {(index == 0 ? nameof(entryAddedToResponseBufferMap) : nameof(cancellationToken))}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    if (index != 0)
                    {
                        var errorResponse = new MultiMailboxHeaderBufferResponse(MultiMailboxStatusCodes.Cancelled, "");
                        dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        return errorResponse;
                    }

                    dcrLogger.Info(() => $"Attempting to acquire {nameof(receiveSemaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    if (receiveSemaphore.WaitOne(RECEIVE_LOCK_TIMEOUT_MS))
                    {
                        try
                        {
                            dcrLogger.Info(() => $"Acquired {nameof(receiveSemaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                            bool isValid = IsResponseValidUnsafe(responseBufferMap, 1);
                            dcrLogger.Info(() => $"{nameof(isValid)}: {isValid}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                            if (isValid)
                            {
                                break;
                            }

                            // If slot 0 is still missing after mailboxCount wake-ups, stray chunks
                            // are assumed and the map is cleared to start over.
                            if (--tries < 1)
                            {
                                dcrLogger.Error(() => $"Too many invalid tries, clearing out the buffer., {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                                responseBufferMap.Clear();
                                tries = mailboxCount;
                            }
                        }
                        finally
                        {
                            receiveSemaphore.Release();
                            dcrLogger.Info(() => $"Released {nameof(receiveSemaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        }

                        continue;
                    }

                    {
                        // This is reached only when the receive lock was not obtained within
                        // RECEIVE_LOCK_TIMEOUT_MS.
                        var errorResponse = new MultiMailboxHeaderBufferResponse(MultiMailboxStatusCodes.Timeout, $"Could not obtain {nameof(receiveSemaphore)} in {RECEIVE_LOCK_TIMEOUT_MS} ms.");
                        dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        return errorResponse;
                    }
                }

                // now we can deserialize the header
                MultiMailboxHeaderResponse deserializeResponse = multiMailboxHeaderFactory.Deserialize(responseBufferMap[0]);
                dcrLogger.Info(() => $"{nameof(deserializeResponse)}: {deserializeResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                if (!deserializeResponse.Ok)
                {
                    var errorResponse = new MultiMailboxHeaderBufferResponse(deserializeResponse.Error.Code, deserializeResponse.Error.Detail);
                    dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    return errorResponse;
                }

                MultiMailboxHeader header = deserializeResponse.Data;

                // The header is validated against this channel's mailbox count and size limits
                // before we wait on header.MailboxCount slots.
                MultiMailboxErrorResponse headerValidationResponse = multiMailboxValidator.ValidateHeader(header, mailboxCount, maxBufferSize, validMessageTypes, validStatusCodes);
                dcrLogger.Info(() => $"{nameof(headerValidationResponse)}: {headerValidationResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                if (!headerValidationResponse.Ok)
                {
                    var errorResponse = new MultiMailboxHeaderBufferResponse(header, headerValidationResponse.Error.Code, headerValidationResponse.Error.Detail);
                    dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    responseBufferMap.Clear();
                    return errorResponse;
                }

                // now we wait for all other mailbox results
                if (header.MailboxCount > 1)
                {
                    while (!IsResponseValidSafe(responseBufferMap, header.MailboxCount, receiveSemaphore, multiMailboxChannel, dcrLogger, timeoutMS))
                    {
                        dcrLogger.Info(() => $"Waiting for {nameof(entryAddedToResponseBufferMap)} to be set(), {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        // timeoutMS applies to each wait between chunks, not to the whole message.
                        // Each arriving chunk restarts the wait.
                        if (!entryAddedToResponseBufferMap.WaitOne(timeoutMS))
                        {
                            dcrLogger.Info(() => $"Timeout waiting for {nameof(entryAddedToResponseBufferMap)} to be set(), {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                            // On timeout, the partial message is dropped so the next message
                            // starts from an empty map.
                            exclusiveExecuteResponse = ExclusiveExecute(receiveSemaphore, multiMailboxChannel, dcrLogger, timeoutMS, () => responseBufferMap.Clear());
                            dcrLogger.Info(() => $"{nameof(exclusiveExecuteResponse)}: {exclusiveExecuteResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                            var errorResponse = new MultiMailboxHeaderBufferResponse(header, MultiMailboxStatusCodes.Timeout, $"Timed out waiting for additional mailboxes, {nameof(timeoutMS)}: {timeoutMS}");
                            dcrLogger.Info(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                            return errorResponse;
                        }
                    }
                }

                // at this point we have all of the data so we can process it
                ITransientList<byte> transientList = ImmutableList<byte>.Empty.CreateTransientCollection();
                dcrLogger.Info(() => $"{nameof(header)}.{nameof(MultiMailboxHeader.MailboxCount)}: {header.MailboxCount}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                exclusiveExecuteResponse = ExclusiveExecute(receiveSemaphore, multiMailboxChannel, dcrLogger, timeoutMS, () =>
                {
                    // Slots 0..MailboxCount-1 were confirmed present above. They are concatenated
                    // in index order, which rebuilds the sender's byte order.
                    for (int i = 0; i < header.MailboxCount; i++)
                    {
                        // Note: By not checking here for a result being null, we are going to get an exception if for some reason
                        // one of the mailboxes didn't come in, however we believe we have already verified that none are missing.
                        transientList = transientList.Add(responseBufferMap[i]);
                    }

                    // we need to clear out the response buffer map for mailboxes
                    responseBufferMap.Clear();
                });
                dcrLogger.Info(() => $"{nameof(exclusiveExecuteResponse)}: {exclusiveExecuteResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                IImmutableList<byte> completeBuffer = transientList.CreatePersistentCollection();
                dcrLogger.Info(() => $"{nameof(completeBuffer)}: {FormatHelper.ToHex(completeBuffer, 100)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                // now we can extract the buffer that follows the header
                IImmutableList<byte> buffer = completeBuffer.Slice(MultiMailboxHeader.SIZE_IN_BYTES, completeBuffer.Count - MultiMailboxHeader.SIZE_IN_BYTES);
                dcrLogger.Info(() => $"{nameof(buffer)}: {FormatHelper.ToHex(buffer, 100)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");

                MultiMailboxErrorResponse bufferValidationResponse = multiMailboxValidator.ValidateBuffer(header, buffer);
                dcrLogger.Info(() => $"{nameof(bufferValidationResponse)}: {bufferValidationResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                if (!bufferValidationResponse.Ok)
                {
                    var errorResponse = new MultiMailboxHeaderBufferResponse(header, buffer, bufferValidationResponse.Error.Code, bufferValidationResponse.Error.Detail);
                    dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    responseBufferMap.Clear();
                    return errorResponse;
                }

                return new MultiMailboxHeaderBufferResponse(new MultiMailboxHeaderBufferModel(header, buffer));
            }
            catch (Exception ex)
            {
                var errorResponse = new MultiMailboxHeaderBufferResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
                dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                responseBufferMap.Clear();
                return errorResponse;
            }
            finally
            {
                dcrLogger.Info(() => $"Exiting, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
            }
        }

        /// <summary>
        /// Determinses if the specified response is valid or not (and acquires/releases the lock).
        /// </summary>
        /// <param name="responseBufferMap">The response buffer map to store incoming data from the various mailboxes.</param>
        /// <param name="expectedResponseCount">The amount of responses (really just ful mailbox messages) we are expecting.</param>
        /// <param name="receiveSemaphore">The the semaphore to lock the receive process to multiple threads.</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="dcrLogger">The logger.</param>
        /// <param name="timeoutMS">The maximum amount of time to wait for the send to finish.</param>
        /// <returns>True if the buffer is valid, otherwise false.</returns>
        /// <exception cref="TimeoutException">When the semaphore could not be obtained in a timely fashion.</exception>
        public static bool IsResponseValidSafe(ConcurrentDictionary<int, IImmutableList<byte>> responseBufferMap, int expectedResponseCount, Semaphore receiveSemaphore, MultiMailboxChannel multiMailboxChannel, IDcrLogger dcrLogger, int timeoutMS)
        {
            dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(expectedResponseCount)}: {expectedResponseCount}, {nameof(responseBufferMap)}.{nameof(responseBufferMap.Count)}: {responseBufferMap.Count}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
            try
            {
                dcrLogger.Info(() => $"Attempting to acquire {nameof(receiveSemaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                if (receiveSemaphore.WaitOne(timeoutMS))
                {
                    try
                    {
                        dcrLogger.Info(() => $"Acquired {nameof(receiveSemaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        return IsResponseValidUnsafe(responseBufferMap, expectedResponseCount);
                    }
                    finally
                    {
                        receiveSemaphore.Release();
                        dcrLogger.Info(() => $"Released {nameof(receiveSemaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    }
                }

                // This reports lock failure by throwing, unlike the other helpers, which return a
                // Timeout response.
                throw new TimeoutException($"Could not acquire the {nameof(receiveSemaphore)} in {timeoutMS} milliseconds.");
            }
            finally
            {
                dcrLogger.Info(() => $"Exiting, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
            }
        }

        /// <summary>
        /// Determinses if the specified response is valid or not (and does not acquire the lock).
        /// </summary>
        /// <param name="responseBufferMap">The response buffer map to store incoming data from the various mailboxes.</param>
        /// <param name="expectedResponseCount">The amount of responses (really just ful mailbox messages) we are expecting.</param>
        /// <returns>True if all expected responses are present, otherwise false.</returns>
        public static bool IsResponseValidUnsafe(ConcurrentDictionary<int, IImmutableList<byte>> responseBufferMap, int expectedResponseCount)
        {
            // An empty map is never valid, even when expectedResponseCount is 0 or less.
            if (responseBufferMap == null || responseBufferMap.IsEmpty)
            {
                return false;
            }

            // iterate through all of the mailboxes and see if they have a response
            for (int i = 0; i < expectedResponseCount; i++)
            {
                if (!responseBufferMap.ContainsKey(i))
                {
                    // nope, a response is missing
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A static worker that monitors incoming multi mailbox messages.
        /// </summary>
        /// <param name="multiMailboxValidator">The validator interface.</param>
        /// <param name="multiMailboxHeaderFactory">The mulitmailbox header factory for deserialization.</param>
        /// <param name="responseBufferMap">The response buffer map to store incoming data from the various mailboxes.</param>
        /// <param name="receiveSemaphore">The the semaphore to lock the receive process to multiple threads.</param>
        /// <param name="entryAddedToResponseBufferMap">The event to signal when a new entry has been added to the response buffer map.</param>
        /// <param name="mailboxCount">The number of mailboxes in the protocol instance.</param>
        /// <param name="maxBufferSize">The max number of bytes allowed for the multimailbox buffer.</param>
        /// <param name="validMessageTypes">The valid message types.</param>
        /// <param name="validStatusCodes">The valid status codes.</param>
        /// <param name="processorMap">The available message processors.</param>
        /// <param name="processError">Pointer to the error processor function.</param>
        /// <param name="timeoutHelperFactory">The factory to create timeout helpers (a timeout helper is used for timeouts that are updated after
        /// each operation rather than using a simple timeout that sleeps for the same amount of time each sleep call).</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="dcrLogger">The logger.</param>
        /// <param name="timeoutMS">The maximum amount of time to wait for the incoming mailbox to finish.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public static void MailboxMonitorWorker(IMultiMailboxValidator multiMailboxValidator,
            IMultiMailboxHeaderFactory multiMailboxHeaderFactory, ConcurrentDictionary<int, IImmutableList<byte>> responseBufferMap, Semaphore receiveSemaphore,
            AutoResetEvent entryAddedToResponseBufferMap, int mailboxCount, int maxBufferSize, IImmutableList<byte> validMessageTypes,
            IImmutableList<byte> validStatusCodes, IImmutableDictionary<MultiMailboxMessageTypes, Func<MultiMailboxHeaderBufferResponse, int, CancellationToken, MultiMailboxErrorResponse>> processorMap,
            Func<MultiMailboxHeaderBufferResponse, int, CancellationToken, MultiMailboxErrorResponse> processError,
            ITimeoutHelperFactory timeoutHelperFactory, MultiMailboxChannel multiMailboxChannel, IDcrLogger dcrLogger, int timeoutMS, CancellationToken cancellationToken)
        {
            // This loop never exits. Every exception is logged, and the next message is awaited.
            while (true)
            {
                try
                {
                    MultiMailboxHeaderBufferResponse response = GetMultiMailboxMessage(multiMailboxValidator, multiMailboxHeaderFactory, responseBufferMap,
                        receiveSemaphore, entryAddedToResponseBufferMap, mailboxCount, maxBufferSize, validMessageTypes, validStatusCodes, timeoutHelperFactory, multiMailboxChannel, dcrLogger, timeoutMS, cancellationToken);
                    dcrLogger.Info(() => $"{nameof(response)}: {response}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    if (response.Ok)
                    {
                        // The header byte is cast directly to the enum. Values without a processor
                        // fall back to Unknown, which replies with InvalidMessageType.
                        MultiMailboxMessageTypes messageType = (MultiMailboxMessageTypes)response.Data.Header.MessageType;
                        messageType = processorMap.ContainsKey(messageType) ? messageType : MultiMailboxMessageTypes.Unknown;
                        // Processor results are discarded. Failures are only visible in the log.
                        processorMap.Get(messageType)(response, timeoutMS, cancellationToken);
                    }
                    else
                    {
                        // Failed receives (timeouts, bad headers, bad buffers) go to the error
                        // processor, which may NAK the peer.
                        processError(response, timeoutMS, cancellationToken);
                    }
                }
                catch (Exception ex)
                {
                    dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                }
            }
        }

        /// <summary>
        /// Executes the callback inside the lock.
        /// </summary>
        /// <param name="semaphore">The semaphore to use for locking.</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="dcrLogger">The logger.</param>
        /// <param name="timeoutMS">The maximum amount of time to wait for the send to finish.</param>
        /// <param name="callback">The callback to execute inside the lock.</param>
        /// <returns><see cref="MultiMailboxErrorResponse.SUCCESS"/> if the operation succeeds, otherwise a mailbox error response.</returns>
        public static MultiMailboxErrorResponse ExclusiveExecute(
            Semaphore semaphore, MultiMailboxChannel multiMailboxChannel,
            IDcrLogger dcrLogger, int timeoutMS, Func<MultiMailboxErrorResponse> callback)
        {
            try
            {
                dcrLogger.Info(() => $"Attempting to acquire {nameof(semaphore)} in {timeoutMS} ms, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                if (semaphore.WaitOne(timeoutMS))
                {
                    try
                    {
                        dcrLogger.Info(() => $"Acquired {nameof(semaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        // This overload returns the callback's own response as the result.
                        return callback();
                    }
                    finally
                    {
                        semaphore.Release();
                        dcrLogger.Info(() => $"Released {nameof(semaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    }
                }

                return new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Timeout, $"Could not acquire {nameof(semaphore)} in {timeoutMS} milliseconds.");
            }
            catch (Exception ex)
            {
                return new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
            }
        }

        /// <summary>
        /// Executes the callback inside the lock.
        /// </summary>
        /// <param name="semaphore">The semaphore to use for locking.</param>
        /// <param name="multiMailboxChannel">The channel type (0/1).</param>
        /// <param name="dcrLogger">The logger.</param>
        /// <param name="timeoutMS">The maximum amount of time to wait for the send to finish.</param>
        /// <param name="callback">The callback to execute inside the lock.</param>
        /// <returns><see cref="MultiMailboxErrorResponse.SUCCESS"/> if the operation succeeds, otherwise a mailbox error response.</returns>
        public static MultiMailboxErrorResponse ExclusiveExecute(
            Semaphore semaphore, MultiMailboxChannel multiMailboxChannel,
            IDcrLogger dcrLogger, int timeoutMS, Action callback)
        {
            try
            {
                dcrLogger.Info(() => $"Attempting to acquire {nameof(semaphore)} in {timeoutMS} ms, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                if (semaphore.WaitOne(timeoutMS))
                {
                    try
                    {
                        dcrLogger.Info(() => $"Acquired {nameof(semaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                        // This overload reports SUCCESS whenever the callback returns without
                        // throwing.
                        callback();
                        return MultiMailboxErrorResponse.SUCCESS;
                    }
                    finally
                    {
                        semaphore.Release();
                        dcrLogger.Info(() => $"Released {nameof(semaphore)}, {nameof(multiMailboxChannel)}: {multiMailboxChannel}");
                    }
                }

                return new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Timeout, $"Could not acquire {nameof(semaphore)} in {timeoutMS} milliseconds.");
            }
            catch (Exception ex)
            {
                return new MultiMailboxErrorResponse(MultiMailboxStatusCodes.Exception, ExceptionFormatHelper.Format(ex));
            }
        }
    }
}
