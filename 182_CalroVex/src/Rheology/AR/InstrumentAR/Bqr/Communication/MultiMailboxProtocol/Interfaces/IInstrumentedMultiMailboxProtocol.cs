/*
 * Extends the multi-mailbox protocol with raw access. RawSendAsync takes a caller-supplied message
 * header together with the payload. RawMessageReceived and RawErrorReceived report traffic in raw
 * form, alongside the base BytesReceived and ErrorReceived events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IInstrumentedMultiMailboxProtocol : IMultiMailboxProtocol
    {
        event EventHandler<MultiMailboxRawMessageReceivedEventArgs> RawMessageReceived;
        event EventHandler<MultiMailboxRawErrorReceivedError> RawErrorReceived;
        Task<MultiMailboxRawSendResponse> RawSendAsync(MultiMailboxMessageHeader messageHeader, IImmutableList<byte> buffer, int timeoutMs, CancellationToken cancellationToken);
    }
}
