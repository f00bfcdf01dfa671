/*
 * The multi-mailbox protocol as callers see it. A single async send takes a buffer, a timeout and
 * a cancellation token. MaxBufferSize reports the largest buffer size, and received bytes and
 * errors arrive through events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxProtocol
    {
        event EventHandler<IImmutableList<byte>> BytesReceived;
        event EventHandler<MultiMailboxErrorReceivedError> ErrorReceived;
        int MaxBufferSize { get; }
        Task<MultiMailboxSendResponse> SendAsync(IImmutableList<byte> buffer, int timeout, CancellationToken cancellationToken);
    }
}
