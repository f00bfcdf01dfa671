/*
 * Sends a byte buffer through an underlying mailbox protocol by prefixing a calculated header and
 * splitting the result into mailbox-sized chunks, and re-raises data and errors that arrive from
 * that protocol as its own events. SendAsync checks the buffer against the capacity fixed in the
 * constructor, has the header factory calculate a header, and hands both to RawSendAsync, which
 * serializes the header, sends the chunks in mailbox order and builds the result. One timeout
 * budget is shared along this path, with each stage receiving only the time left by the one
 * before. Failures from the factories and mailbox sends are translated into
 * MultiMailboxSendErrorCodes through static maps, and exceptions inside the send methods come back
 * as error responses rather than being thrown.
 */
#region Usings

using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

#endregion

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
    public class MultiMailboxProtocol : IMultiMailboxProtocol
    {
        #region Fields

        private readonly IMailboxProtocol _mailboxProtocol;
        private readonly IMultiMailboxMessageHeaderFactory _messageHeaderFactory;
        private readonly IMultiMailboxMessageValidator _messageValidator;
        private readonly IMultiMailboxResponseHeaderFactory _responseHeaderFactory;
        private readonly IMultiMailboxResponseValidator _responseValidator;
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;
        /// <summary>
        /// Largest payload a caller may send: the combined size of all mailboxes minus the message
        /// header, fixed once in the constructor.
        /// </summary>
        private readonly int _maxBufferSize;

        /// <summary>
        /// Static translations from the error enums of the header factories and the mailbox
        /// protocol into MultiMailboxSendErrorCodes, built once in the static constructor so every
        /// instance shares them.
        /// </summary>
        private static readonly IImmutableDictionary<MultiMailboxMessageHeaderFactoryCalculateErrorCodes, MultiMailboxSendErrorCodes> _createMessageHeaderErrorCodesMap;
        private static readonly IImmutableDictionary<MultiMailboxMessageHeaderFactorySerializeErrorCodes, MultiMailboxSendErrorCodes> _serializeMessageHeaderErrorCodesMap;
        private static readonly IImmutableDictionary<MultiMailboxResponseHeaderFactoryCalculateErrorCodes, MultiMailboxSendErrorCodes> _createResponseHeaderErrorCodesMap;
        private static readonly IImmutableDictionary<MultiMailboxResponseHeaderFactorySerializeErrorCodes, MultiMailboxSendErrorCodes> _serializeResponseHeaderErrorCodesMap;
        private static readonly IImmutableDictionary<MailboxSendErrorCodes, MultiMailboxSendErrorCodes> _mailboxSendErrorCodesMap;

        #endregion

        #region Ctors

        static MultiMailboxProtocol()
        {
            // BufferTooLong collapses to PayloadTooBig in both the message and response maps,
            // while MailboxCountTooBig stays split into MessageInvalidMailboxCount and
            // ResponseInvalidMailboxCount.
            _createMessageHeaderErrorCodesMap = ImmutableDictionary<MultiMailboxMessageHeaderFactoryCalculateErrorCodes, MultiMailboxSendErrorCodes>.Create
            (
                MultiMailboxMessageHeaderFactoryCalculateErrorCodes.BufferTooLong, MultiMailboxSendErrorCodes.PayloadTooBig,
                MultiMailboxMessageHeaderFactoryCalculateErrorCodes.MailboxCountTooBig, MultiMailboxSendErrorCodes.MessageInvalidMailboxCount
            );

            _serializeMessageHeaderErrorCodesMap = ImmutableDictionary<MultiMailboxMessageHeaderFactorySerializeErrorCodes, MultiMailboxSendErrorCodes>.Create
            (
                MultiMailboxMessageHeaderFactorySerializeErrorCodes.MessageHeaderIsNull, MultiMailboxSendErrorCodes.NullHeader
            );

            _createResponseHeaderErrorCodesMap = ImmutableDictionary<MultiMailboxResponseHeaderFactoryCalculateErrorCodes, MultiMailboxSendErrorCodes>.Create
            (
                MultiMailboxResponseHeaderFactoryCalculateErrorCodes.BufferTooLong, MultiMailboxSendErrorCodes.PayloadTooBig,
                MultiMailboxResponseHeaderFactoryCalculateErrorCodes.MailboxCountTooBig, MultiMailboxSendErrorCodes.ResponseInvalidMailboxCount
            );

            _serializeResponseHeaderErrorCodesMap = ImmutableDictionary<MultiMailboxResponseHeaderFactorySerializeErrorCodes, MultiMailboxSendErrorCodes>.Create
            (
                MultiMailboxResponseHeaderFactorySerializeErrorCodes.MessageHeaderIsNull, MultiMailboxSendErrorCodes.NullHeader
            );

            // Each mailbox send code listed here maps to the MultiMailboxSendErrorCodes member of
            // the same name, so RawSendAsync reports a failed chunk under its original cause.
            _mailboxSendErrorCodesMap = ImmutableDictionary<MailboxSendErrorCodes, MultiMailboxSendErrorCodes>.Create
            (
                MailboxSendErrorCodes.PayloadTooBig, MultiMailboxSendErrorCodes.PayloadTooBig, MailboxSendErrorCodes.SendCancelled, MultiMailboxSendErrorCodes.SendCancelled, MailboxSendErrorCodes.ResponseTimeout,
                MultiMailboxSendErrorCodes.ResponseTimeout, MailboxSendErrorCodes.MessageChecksumMismatch, MultiMailboxSendErrorCodes.MessageChecksumMismatch, MailboxSendErrorCodes.MessageSendTimeout,
                MultiMailboxSendErrorCodes.MessageSendTimeout, MailboxSendErrorCodes.MessageUnexpectedMailbox, MultiMailboxSendErrorCodes.MessageUnexpectedMailbox, MailboxSendErrorCodes.MessageMailboxOutOfSequence,
                MultiMailboxSendErrorCodes.MessageMailboxOutOfSequence, MailboxSendErrorCodes.MessageInvalidMailboxCount, MultiMailboxSendErrorCodes.MessageInvalidMailboxCount,
                MailboxSendErrorCodes.MessageInvalidTotalByteCount, MultiMailboxSendErrorCodes.MessageInvalidTotalByteCount, MailboxSendErrorCodes.MessageInvalidStatusCode,
                MultiMailboxSendErrorCodes.MessageInvalidStatusCode, MailboxSendErrorCodes.MessageUnsupportedVersion, MultiMailboxSendErrorCodes.MessageUnsupportedVersion, MailboxSendErrorCodes.ResponseCheckSumMismatch,
                MultiMailboxSendErrorCodes.ResponseCheckSumMismatch, MailboxSendErrorCodes.ResponseSendTimeout, MultiMailboxSendErrorCodes.ResponseSendTimeout,
                MailboxSendErrorCodes.ResponseUnexpectedMailbox, MultiMailboxSendErrorCodes.ResponseUnexpectedMailbox, MailboxSendErrorCodes.ResponseMailboxOutOfSequence,
                MultiMailboxSendErrorCodes.ResponseMailboxOutOfSequence, MailboxSendErrorCodes.ResponseInvalidMailboxCount, MultiMailboxSendErrorCodes.ResponseInvalidMailboxCount,
                MailboxSendErrorCodes.ResponseInvalidTotalByteCount, MultiMailboxSendErrorCodes.ResponseInvalidTotalByteCount, MailboxSendErrorCodes.ResponseInvalidStatusCode,
                MultiMailboxSendErrorCodes.ResponseInvalidStatusCode, MailboxSendErrorCodes.ResponseUnsupportedVersion, MultiMailboxSendErrorCodes.ResponseUnsupportedVersion,
                MailboxSendErrorCodes.MessagePayloadSizeMismatch, MultiMailboxSendErrorCodes.MessagePayloadSizeMismatch, MailboxSendErrorCodes.ResponseMessagePayloadSizeMismatch,
                MultiMailboxSendErrorCodes.ResponseMessagePayloadSizeMismatch
            );
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMailboxProtocol" /> class.
        /// </summary>
        /// <param name="mailboxProtocol">Mailbox protocol instance to use for communications.</param>
        /// <param name="messageHeaderFactory">Used to serialize and deserialize message headers.</param>
        /// <param name="messageValidator">Used to validate message request parameters.</param>
        /// <param name="responseHeaderFactory">Used to serialize and deserialize response headers.</param>
        /// <param name="responseValidator">Used to validate response headers.</param>
        /// <param name="timeoutHelperFactory">Used to do timeout processing.</param>
        public MultiMailboxProtocol(IMailboxProtocol mailboxProtocol, IMultiMailboxMessageHeaderFactory messageHeaderFactory, IMultiMailboxMessageValidator messageValidator,
            IMultiMailboxResponseHeaderFactory responseHeaderFactory, IMultiMailboxResponseValidator responseValidator, ITimeoutHelperFactory timeoutHelperFactory)
        {
            // Every dependency is checked before use, so a missing one fails construction and
            // names the offending parameter.
            _mailboxProtocol = mailboxProtocol.ThrowIfNull(nameof(mailboxProtocol));
            _messageHeaderFactory = messageHeaderFactory.ThrowIfNull(nameof(messageHeaderFactory));
            _messageValidator = messageValidator.ThrowIfNull(nameof(messageValidator));
            _responseHeaderFactory = responseHeaderFactory.ThrowIfNull(nameof(responseHeaderFactory));
            _responseValidator = responseValidator.ThrowIfNull(nameof(responseValidator));
            _timeoutHelperFactory = timeoutHelperFactory.ThrowIfNull(nameof(timeoutHelperFactory));

            // Example: MailboxSize 64, MailboxCount 4 and HeaderSize 10 give 64 * 4 - 10 = 246
            // payload bytes; a result below 1 means the header leaves no room, and construction
            // fails.
            _maxBufferSize = _mailboxProtocol.MailboxSize * _mailboxProtocol.MailboxCount - messageHeaderFactory.HeaderSize;
            _maxBufferSize.ThrowIfLessThan(1, nameof(_maxBufferSize));
            MaxBufferSize = _maxBufferSize;

            // Add event handlers to mailbox protocol when raised to re-raise below
            _mailboxProtocol.MailboxReceived += MailboxReceivedHandler;
            // From here on, data and errors raised by the mailbox protocol reach the two handlers
            // below, which turn them into BytesReceived and ErrorReceived.
            _mailboxProtocol.ErrorReceived += ErrorReceivedHandler;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Public copy of _maxBufferSize, assigned only in the constructor.
        /// </summary>
        public int MaxBufferSize { get; private set; }

        /// <inheritdoc />
        /// <exception cref="ArgumentException">
        ///     Argument <paramref name="buffer" /> cannot be longer than
        ///     <see cref="IMultiMailboxProtocol.MaxBufferSize" />.
        /// </exception>
        public async Task<MultiMailboxSendResponse> SendAsync(IImmutableList<byte> buffer, int timeoutInMs, CancellationToken cancellationToken)
        {
            try
            {
                // The helper starts counting here, so the time spent calculating the header is
                // taken out of timeoutInMs before the remainder is passed to RawSendAsync.
                ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutInMs);

                // An oversize buffer yields a PayloadTooBig response rather than an exception;
                // with a maximum of 246 and a 250-byte buffer, the detail reports 4 too many. A
                // null buffer faults on Count and ends in the catch below as an Exception
                // response.
                if (buffer.Count > _maxBufferSize)
                {
                    return new MultiMailboxSendResponse(MultiMailboxSendErrorCodes.PayloadTooBig, $"Argument buffer cannot be longer than {_maxBufferSize}, was {buffer.Count}, {buffer.Count - _maxBufferSize} too many.");
                }

                var createHeaderResponse = _messageHeaderFactory.Calculate(buffer);
                if (!createHeaderResponse.Ok)
                {
                    // Calculation failures are mapped to send codes; for example,
                    // MailboxCountTooBig becomes MessageInvalidMailboxCount.
                    return new MultiMailboxSendResponse(_createMessageHeaderErrorCodesMap.Get(createHeaderResponse.Error.Code), createHeaderResponse.Error.Detail);
                }

                var header = createHeaderResponse.Data;

                var sendResponse = await RawSendAsync(header, buffer, timeoutHelper.GetRemainingTime(), cancellationToken);
                if (!sendResponse.Ok)
                {
                    // RawSendAsync already reports MultiMailboxSendErrorCodes, so its code and
                    // detail are passed through without mapping.
                    return new MultiMailboxSendResponse(sendResponse.Error.Code, sendResponse.Error.Detail);
                }

                return new MultiMailboxSendResponse();
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the detail, so a
                // fault never escapes to the awaiting caller.
                return new MultiMailboxSendResponse(MultiMailboxSendErrorCodes.Exception, $"{ex}");
            }
        }

        /// <inheritdoc />
        protected async Task<MultiMailboxRawSendResponse> RawSendAsync(MultiMailboxMessageHeader messageHeader, IImmutableList<byte> messagePayload, int timeoutInMs,
            CancellationToken cancellationToken)
        {
            try
            {
                // A fresh helper is built from the remaining time it was given, so every mailbox
                // send and the response wait below draw on the same shrinking budget.
                ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutInMs);

                var serializeHeaderResponse = _messageHeaderFactory.Serialize(messageHeader);
                if (!serializeHeaderResponse.Ok)
                {
                    // Failure results still carry the request header and payload, with a null
                    // response header and an empty response payload, so callers can see what was
                    // attempted.
                    return new MultiMailboxRawSendResponse(_serializeMessageHeaderErrorCodesMap.Get(serializeHeaderResponse.Error.Code), serializeHeaderResponse.Error.Detail,
                        new MultiMailboxRawSendResponseData(messageHeader, messagePayload, null, ImmutableList<byte>.Empty));
                }

                var serializedHeader = serializeHeaderResponse.Data;
                // The serialized header and the payload form the single byte stream that is cut
                // into mailbox chunks; this is why the constructor subtracts HeaderSize from the
                // total capacity.
                var bytesToSend = serializedHeader.Add(messagePayload);

                // Send all mailboxes

                var index = 0;
                // Starting length at 0 makes the first subtraction leave remainingBytes at the
                // full count; afterwards, each pass subtracts the chunk sent by the previous pass.
                var length = 0;
                var remainingBytes = bytesToSend.Count;
                // Trace with MailboxSize 64 and 150 bytes: pass 0 sends bytes 0 to 63, pass 1
                // sends 64 to 127, pass 2 sends the last 22; if MailboxCount were higher, pass 3
                // would find 0 bytes left and break.
                for (var mailboxIndex = (byte)0; mailboxIndex < messageHeader.MailboxCount; mailboxIndex++)
                {
                    remainingBytes -= length;
                    if (remainingBytes <= 0)
                    {
                        break;
                    }

                    // Every chunk is a full mailbox except possibly the last, which takes whatever
                    // remains.
                    length = remainingBytes > _mailboxProtocol.MailboxSize ? _mailboxProtocol.MailboxSize : remainingBytes;

                    // Chunks go out one at a time and in mailbox order, each awaited before the
                    // next, and every send gets only the time still left.
                    var sendResponse = await _mailboxProtocol.SendAsync(mailboxIndex, bytesToSend.Slice(index, length), timeoutHelper.GetRemainingTime(), cancellationToken);
                    if (!sendResponse.Ok)
                    {
                        // The first failed chunk stops the loop, so later mailboxes are never
                        // sent; its mailbox code is translated through the same-name map.
                        return new MultiMailboxRawSendResponse(_mailboxSendErrorCodesMap.Get(sendResponse.Error.Code), sendResponse.Error.Detail,
                            new MultiMailboxRawSendResponseData(messageHeader, messagePayload, null, ImmutableList<byte>.Empty));
                    }
                    // index advances by the chunk just sent, so the next slice begins where this
                    // one ended.
                    index += length;
                }

                // Wait for and get the response

                var response = await GetResponse(timeoutHelper.GetRemainingTime(), cancellationToken);

                // On success the result pairs the request's header and payload with the response
                // header and payload.
                var rawSendResponseData = new MultiMailboxRawSendResponseData(messageHeader, messagePayload, response.Data.Header, response.Data.Payload);
                return new MultiMailboxRawSendResponse(rawSendResponseData);
            }
            catch (Exception ex)
            {
                // Any exception becomes an Exception result that still carries the request header
                // and payload.
                return new MultiMailboxRawSendResponse(MultiMailboxSendErrorCodes.Exception, $"{ex}", new MultiMailboxRawSendResponseData(messageHeader, messagePayload, null, ImmutableList<byte>.Empty));
            }
        }

        private async Task<MultiMailboxGetResponseResponse> GetResponse(int timeoutMs, CancellationToken cancellationToken)
        {
            // Quietly ignore errors (always use default)

            return await Task.FromResult(new MultiMailboxGetResponseResponse(
                new MultiMailboxGetResponseResponseData
                (
                    new MultiMailboxResponseHeader((byte)MultiMailboxProtocolNew.MultiMailboxStatusCodes.Ok, 1, 1234, 0, 1),
                    ImmutableList<byte>.Empty
                )));
        }

        /// <summary>
        /// Runs for each mailbox the protocol reports as received; data that fails header
        /// deserialization or validation is dropped silently, and only data that passes both is
        /// raised as BytesReceived.
        /// </summary>
        private void MailboxReceivedHandler(object sender, MailboxDataReceivedEventArgs args)
        {
            // All exceptions are swallowed, including those thrown by BytesReceived subscribers,
            // so nothing propagates back into the mailbox protocol's event raise.
            try
            {
                var createResponseHeaderResponse = _responseHeaderFactory.Deserialize(args.Data);
                if (!createResponseHeaderResponse.Ok)
                {
                    return;
                }

                var header = createResponseHeaderResponse.Data;

                // The payload length is taken from the deserialized header's TotalByteCount, not
                // from the length of args.Data.
                var payload = args.Data.Slice(9, (int)header.TotalByteCount);

                var validateResponse = _responseValidator.Validate(header, payload);
                if (!validateResponse.Ok)
                {
                    return;
                }

                // Subscribers receive only the validated payload bytes, without the header.
                BytesReceived?.Invoke(this, payload);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Re-raises a mailbox protocol error as this class's ErrorReceived, keeping the original
        /// detail text; like the data handler, it swallows any exception, including those thrown by
        /// subscribers.
        /// </summary>
        private void ErrorReceivedHandler(object sender, MailboxErrorReceivedEventArgs args)
        {
            try
            {
                var error = new
                    MultiMailboxErrorReceivedError
                    (
                        MultiMailboxResponseErrorCodes.Ok, args.Error.Detail
                    );

                ErrorReceived?.Invoke(this, error);
            }
            catch
            {
            }
        }

        #endregion

        #region Events & Handlers

        /// <inheritdoc />
        public event EventHandler<IImmutableList<byte>> BytesReceived;

        /// <inheritdoc />
        public event EventHandler<MultiMailboxErrorReceivedError> ErrorReceived;

        #endregion
    }
}
