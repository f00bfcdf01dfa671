using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Classes
{
    /// <summary>
    /// A guaranteed delivery protocol that echos all send commands
    /// </summary>
    public class LoopbackGuaranteedDeliveryProtocol : IGuaranteedDeliveryProtocol
    {
        /// <summary>
        /// Starts unsignalled; RespondAsync sets it and SendAsync resets it before raising
        /// BytesReceived, so a wait only ends on a reply that came after the send began.
        /// </summary>
        private readonly ManualResetEvent _responseReceivedEvt = new ManualResetEvent(false);
        /// <summary>
        /// Holds the last reply given to RespondAsync and is not cleared after a send; a send
        /// that times out returns an error instead of this reply.
        /// </summary>
        private IImmutableList<byte> _responseBuffer = ImmutableList<byte>.Empty;

        /// <summary>
        /// Emitted when a response is to be sent or has been received
        /// </summary>
        public event EventHandler<IImmutableList<byte>> BytesReceived;

        /// <summary>
        /// Store the response and signal the waiting sender
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="timeoutMs"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<GuaranteedDeliveryProtocolRespondResponse> RespondAsync(IImmutableList<byte> buffer, int timeoutMs, CancellationToken cancellationToken)
        {
            // The buffer is stored before the event is set so the released sender reads this
            // reply, not the older one.
            _responseBuffer     = buffer;
            _responseReceivedEvt.Set();
            return await Task.FromResult(new GuaranteedDeliveryProtocolRespondResponse());
        }

        /// <summary>
        /// Static, so sends are serialised across every instance in the process, not just this one.
        /// </summary>
        private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Implements the interface
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="timeoutMs"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<GuaranteedDeliveryProtocolSendResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                // Waits at most timeoutMs for the semaphore; a cancelled token throws here and is
                // turned into an error response by the outer catch.
                if (!await _semaphore.WaitAsync(timeoutMs, cancellationToken))
                {
                    return new GuaranteedDeliveryProtocolSendResponse(GuaranteedDeliverySendErrorCodes.Exception, "Timed out waiting to send");
                }

                try
                {
                    // Reset before raising the event so a handler that replies from inside the
                    // call still releases the wait below.
                    _responseReceivedEvt.Reset();

                    BytesReceived?.Invoke(this, buffer);

                    // A timeout returns an error response rather than the stored buffer.
                    if (!_responseReceivedEvt.WaitOne(timeoutMs))
                    {
                        return new GuaranteedDeliveryProtocolSendResponse(GuaranteedDeliverySendErrorCodes.Exception, "Timed out waiting for response");
                    }

                    return new GuaranteedDeliveryProtocolSendResponse(_responseBuffer);
                }
                finally
                {
                    // Released only once the semaphore was acquired, since a failed wait returns
                    // before this try.
                    _semaphore.Release();
                }
            }
            catch (Exception ex)
            {
                return new GuaranteedDeliveryProtocolSendResponse(GuaranteedDeliverySendErrorCodes.Exception, $"{ex}");
            }
        }

        /// <summary>
        /// Emitted when a connection is successful
        /// </summary>
        public event EventHandler<object> Connected;

        /// <summary>
        /// Emitted when a connection is dropped
        /// </summary>
        public event EventHandler<object> Disconnected;

        /// <summary>
        /// Emitted when a connection state changes
        /// </summary>
        public event EventHandler<bool> IsConnectedChanged;

        /// <summary>
        /// Always return true
        /// </summary>
        public bool IsConnected
        {
            // The setter is private and never called, so none of the connection events are raised
            // by this class.
            get => true;
            private set
            {
                Connected.Invoke(this, null);
                Disconnected.Invoke(this, null);
                IsConnectedChanged.Invoke(this, true);
            }
        }
    }
}
