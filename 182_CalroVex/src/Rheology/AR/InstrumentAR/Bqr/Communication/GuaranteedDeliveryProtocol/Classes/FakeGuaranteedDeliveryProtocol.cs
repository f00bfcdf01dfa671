using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Classes
{
    /// <summary>
    /// An implementation of the interface to be used for testing purposes
    /// </summary>
    public class FakeGuaranteedDeliveryProtocol : IGuaranteedDeliveryProtocol
    {
        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="timeoutMs"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<GuaranteedDeliveryProtocolRespondResponse> RespondAsync(IImmutableList<byte> buffer, int timeoutMs, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Implements the interface
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="timeoutMs"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<GuaranteedDeliveryProtocolSendResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMs, CancellationToken cancellationToken)
        {
            // Ignores the buffer, timeout and token and always replies with an empty list.
            return await Task.FromResult(new GuaranteedDeliveryProtocolSendResponse(ImmutableList<byte>.Empty));
        }

        /// <summary>
        /// Emitted when an event occurs
        /// </summary>
        public event EventHandler<object> Connected;

        /// <summary>
        /// Emitted when an event occurs
        /// </summary>
        public event EventHandler<object> Disconnected;

        /// <summary>
        /// Emitted when an event occurs
        /// </summary>
        public event EventHandler<bool> IsConnectedChanged;

        /// <summary>
        /// Always return true
        /// </summary>
        public bool IsConnected
        {
            get => true;
            private set
            {
                // The setter is private and never called, so the connection events are never
                // raised here.
                Connected.Invoke(this, null);
                Disconnected.Invoke(this, null);
                IsConnectedChanged.Invoke(this, true);
            }
        }

        /// <summary>
        /// Emitted when an event occurs
        /// </summary>
        public event EventHandler<IImmutableList<byte>> BytesReceived;

        /// <summary>
        /// Create the instance
        /// </summary>
        public FakeGuaranteedDeliveryProtocol()
        {
            // The frame is built once and the same immutable list is sent on every tick;
            // BitConverter adds four bytes, giving seven in all.
            var bytes = new List<byte> { 1 };
            bytes.Add(1);
            bytes.AddRange(BitConverter.GetBytes(0));
            bytes.Add(0);
            IImmutableList<byte> buffer = ImmutableList<byte>.Create(bytes);

            // Fire and forget with no cancellation; the loop holds the instance only weakly and
            // ends once the instance has been collected.
            var weakSelf = new WeakReference<FakeGuaranteedDeliveryProtocol>(this);
            Task.Run(async () =>
            {
                while (true)
                {
                    await Task.Delay(5000);
                    // Raised on a pool thread; with no subscriber at that moment the frame is
                    // dropped, not queued.
                    if (!RaiseBytesReceived(weakSelf, buffer))
                    {
                        break;
                    }
                }
            });
        }

        private static bool RaiseBytesReceived(WeakReference<FakeGuaranteedDeliveryProtocol> weakSelf, IImmutableList<byte> buffer)
        {
            if (!weakSelf.TryGetTarget(out var self))
            {
                return false;
            }
            self.BytesReceived?.Invoke(self, buffer);
            return true;
        }
    }
}
