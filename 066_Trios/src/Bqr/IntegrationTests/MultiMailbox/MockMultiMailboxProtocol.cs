/*
 * Provides an in-memory loopback implementation of the multi-mailbox protocol: two instances are
 * linked with SetRemote, and SendAsync on one passes the buffer synchronously to the handler
 * registered on the other. The sender needs SetRemote and the receiver needs a registered handler
 * before the first send. Otherwise the null-forgiving dereference throws, and SendAsync reports
 * that as a MALFORMED_PACKET response.
 */
using Immutable2;
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.IntegrationTests.MultiMailbox
{
    internal class MockMultiMailboxProtocol : IMultiMailboxProtocol
    {
        private MockMultiMailboxProtocol? _remoteMultiMailBoxProtocol = null;
        private Action<IImmutableList<byte>>? _handler = null;
        private readonly MultiMailboxChannel _channel;
        
        public MockMultiMailboxProtocol(MultiMailboxChannel channel)
        {
            _channel = channel;
        }

        public int MaxBufferSize => 4946;
        public MultiMailboxChannel Channel => _channel;
        /// <summary>
        /// Channel1 maps to base mailbox 0, and any other channel maps to 5.
        /// </summary>
        public int BaseMailboxIndex => _channel == MultiMailboxChannel.Channel1 ? 0 : 5;

        public ValueTask<MultiMailboxErrorResponse> SendAsync(IImmutableList<byte> buffer, int timeout, CancellationToken cancellationToken)
        {
            // The remote handler runs inline, so its exceptions land in this catch too. The
            // returned ValueTask is always already completed.
            try
            {
                _remoteMultiMailBoxProtocol!.CallDataReceivedHandler(buffer);
                return new ValueTask<MultiMailboxErrorResponse>(Task.FromResult(MultiMailboxErrorResponse.SUCCESS));
            }
            catch (Exception ex)
            {
                return new ValueTask<MultiMailboxErrorResponse>(Task.FromResult(new MultiMailboxErrorResponse(MultiMailboxStatusCodes.MALFORMED_PACKET, ex.Message)));
            }
        }

        public void SetRemote(MockMultiMailboxProtocol remoteMultiMailBoxProtocol)
        {
            _remoteMultiMailBoxProtocol = remoteMultiMailBoxProtocol.ThrowIfNull(nameof(remoteMultiMailBoxProtocol));
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through an
        /// IMultiMailboxProtocol reference. A later call replaces the earlier handler.
        /// </summary>
        void IMultiMailboxProtocol.RegisterDataReceivedHandler(Action<IImmutableList<byte>> handler)
        {
            _handler = handler.ThrowIfNull(nameof(handler));
        }

        public void CallDataReceivedHandler(IImmutableList<byte> buffer)
        {
            // This blocks the sending thread for 100 ms on each delivery, because it runs inside
            // the sender's SendAsync.
            Thread.Sleep(100);
            _handler!.Invoke(buffer);
        }
    }
}
