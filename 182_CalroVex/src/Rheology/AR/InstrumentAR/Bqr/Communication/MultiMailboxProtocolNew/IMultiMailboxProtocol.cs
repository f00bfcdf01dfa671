/*
 * Newer multi-mailbox interface that takes a registered callback for received data. Channel and
 * BaseMailboxIndex give the channel and starting mailbox index, and MaxBufferSize reports the
 * largest buffer. SendAsync returns a ValueTask of MultiMailboxErrorResponse.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew
{
    public interface IMultiMailboxProtocol
    {
        void RegisterDataReceivedHandler(Action<IImmutableList<byte>> handler);
        int MaxBufferSize { get; }
        MultiMailboxChannel Channel { get; }
        int BaseMailboxIndex { get; }
        ValueTask<MultiMailboxErrorResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken);
    }
}
