/*
 * Newer guaranteed delivery interface that takes a registered callback for received data in place
 * of events. Send and respond return a ValueTask of GuaranteedDeliveryErrorResponse and take a
 * millisecond timeout and a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew
{
    public interface IGuaranteedDeliveryProtocol
    {
        void RegisterDataReceivedHandler(Action<IImmutableList<byte>> handler);
        ValueTask<GuaranteedDeliveryErrorResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken);
        ValueTask<GuaranteedDeliveryErrorResponse> RespondAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken);        
    }
}
