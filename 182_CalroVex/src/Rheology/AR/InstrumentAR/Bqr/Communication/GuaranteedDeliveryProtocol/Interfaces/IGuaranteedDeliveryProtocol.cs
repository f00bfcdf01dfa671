/*
 * Callers see the link as a connection with Connected, Disconnected and IsConnectedChanged events
 * and an IsConnected property. Received bytes arrive through the BytesReceived event. Sending and
 * responding are separate async calls, each with its own result type, a millisecond timeout and a
 * cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces
{
    /// <summary>
    /// Supports the BQR Guaranteed Delivery Communication Protocol.
    /// </summary>
    public interface IGuaranteedDeliveryProtocol
    {
        event EventHandler<object> Connected;
        event EventHandler<object> Disconnected;
        event EventHandler<bool> IsConnectedChanged;
        bool IsConnected { get; }
        event EventHandler<IImmutableList<byte>> BytesReceived;
        Task<GuaranteedDeliveryProtocolSendResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMs, CancellationToken cancellationToken);
        Task<GuaranteedDeliveryProtocolRespondResponse> RespondAsync(IImmutableList<byte> buffer, int timeoutMs, CancellationToken cancellationToken);
    }
}
