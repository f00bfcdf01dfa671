/*
 * One guaranteed delivery channel. It offers the protocol's send and respond calls plus a ping,
 * all async with a millisecond timeout and a cancellation token. A data handler receives incoming
 * payloads. A ping handler, registered as a Func, produces a GuaranteedDeliveryErrorResponse when
 * it is called.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
    public interface IGuaranteedDeliveryChannel
    {
        void RegisterDataReceivedHandler(Action<IImmutableList<byte>> handler);
        void RegisterPingHandler(Func<GuaranteedDeliveryErrorResponse> handler);
        ValueTask<GuaranteedDeliveryErrorResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken);
        ValueTask<GuaranteedDeliveryErrorResponse> RespondAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken);
        ValueTask<GuaranteedDeliveryErrorResponse> PingAsync(int timeoutMS, CancellationToken cancellationToken);
    }
}
