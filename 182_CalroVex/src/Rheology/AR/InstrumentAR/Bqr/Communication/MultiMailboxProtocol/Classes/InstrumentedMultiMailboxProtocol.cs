/*
 * Republishes the underlying mailbox protocol's traffic as raw multi-mailbox events and reuses the
 * inherited send path. The constructor hooks two handlers onto the same IMailboxProtocol it hands
 * to the base class. Each received mailbox frame is split into a deserialized response header and
 * the bytes after it, then raised as RawMessageReceived. Each mailbox error is wrapped and raised
 * as RawErrorReceived. RawSendAsync forwards its arguments unchanged to the base implementation
 * and returns its result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
    public class InstrumentedMultiMailboxProtocol : MultiMailboxProtocol, IInstrumentedMultiMailboxProtocol
    {
        private readonly IMultiMailboxResponseHeaderFactory _responseHeaderFactory;

        public InstrumentedMultiMailboxProtocol(
            IMailboxProtocol mailboxProtocol,
            IMultiMailboxMessageHeaderFactory messageHeaderFactory,
            IMultiMailboxMessageValidator messageValidator,
            IMultiMailboxResponseHeaderFactory responseHeaderFactory,
            IMultiMailboxResponseValidator responseValidator,
            ITimeoutHelperFactory timeoutHelperFactory)
            : base(mailboxProtocol, messageHeaderFactory, messageValidator, responseHeaderFactory, responseValidator, timeoutHelperFactory)
        {
            _responseHeaderFactory = responseHeaderFactory;
            

            // Because the handlers are attached here, raw events can fire as soon as construction
            // ends, before any send is made. They run on whatever thread the mailbox protocol
            // raises its events on.
            mailboxProtocol.MailboxReceived += MailboxReceivedHandler;
            mailboxProtocol.ErrorReceived += ErrorReceivedHandler;
        }

        public event EventHandler<MultiMailboxRawMessageReceivedEventArgs> RawMessageReceived;
        public event EventHandler<MultiMailboxRawErrorReceivedError> RawErrorReceived;

        public async Task<MultiMailboxRawSendResponse> RawSendAsync(
            MultiMailboxMessageHeader messageHeader,
            IImmutableList<byte> buffer,
            int timeoutMs,
            CancellationToken cancellationToken)
        {
            return await base.RawSendAsync(messageHeader, buffer, timeoutMs, cancellationToken);
        }

        private void MailboxReceivedHandler(object sender, MailboxDataReceivedEventArgs args)
        {
            // Any exception from deserializing, slicing or a subscriber's handler is caught and
            // dropped, so it never reaches the mailbox protocol that raised the event.
            try
            {
                MultiMailboxResponseHeaderFactoryDeserializeResponse result = _responseHeaderFactory.Deserialize(args.Data);

                // The payload starts right after the fixed 9-byte header. For a 25-byte frame the
                // slice starts at offset 9 and asks for 25 − 9 = 16 bytes. The size is read from
                // the message header type, which shares its base size with the response header.
                IImmutableList<byte> responsePayload = args.Data.Slice(MultiMailboxMessageHeader.SizeInBytes, args.Data.Count - MultiMailboxMessageHeader.SizeInBytes);

                RawMessageReceived?.Invoke(this, new MultiMailboxRawMessageReceivedEventArgs(result.Data, responsePayload));
            }
            catch { }
        }

        private void ErrorReceivedHandler(object sender, MailboxErrorReceivedEventArgs args)
        {
            try
            {
                // Only the error detail is carried over into the model; its second field is null
                // and its byte list is empty.
                var receivedError = new MultiMailboxRawErrorReceivedModel(args.Error.Detail, null, ImmutableList<byte>.Empty);

                var errorEventArgs = new MultiMailboxRawErrorReceivedError(MultiMailboxResponseErrorCodes.Ok, receivedError);

                RawErrorReceived?.Invoke(this, errorEventArgs);
            }
            catch { }
        }
    }
}
