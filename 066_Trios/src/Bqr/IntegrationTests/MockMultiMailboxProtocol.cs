/*
 * An in-memory implementation of IMultiMailboxProtocol. Two instances are linked with SetRemote,
 * and any buffer sent or responded through one is passed directly to the other's registered
 * handler on the calling thread. Both send paths return an already-completed result. The result is
 * SUCCESS when the handler returns, and an UnhandledException response carrying the exception
 * message when it throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;

namespace Trios.Bqr.IntegrationTests
{
    internal class MockMultiMailboxProtocol : IMultiMailboxProtocol
    {
        private Action<IImmutableList<byte>>? _handler;
        /// <summary>
        /// Must be set through SetRemote before sending; if it is null, the resulting
        /// NullReferenceException is caught and returned as an error response.
        /// </summary>
        private MockMultiMailboxProtocol _remoteMultiMailBoxProtocol;

        /// <summary>
        /// Reports the same limit as the real protocol class; the mock itself does not enforce it.
        /// </summary>
        public int MaxBufferSize => MultiMailboxProtocol.MAX_BUFFER_SIZE;
        public MultiMailboxChannel Channel { get; }
        /// <summary>
        /// Channel and BaseMailboxIndex have no initializer or setter here, so they read as their
        /// defaults.
        /// </summary>
        public int BaseMailboxIndex { get; }

        public void RegisterDataReceivedHandler(Action<IImmutableList<byte>>? handler)
        {
            _handler = handler;
        }

        public ValueTask<MultiMailboxErrorResponse> RespondAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken)
        {
            try
            {
                // The timeout and cancellation token are not consulted; delivery finishes before
                // this method returns.
                _remoteMultiMailBoxProtocol.RunHandler(buffer);
                return new ValueTask<MultiMailboxErrorResponse>(Task.FromResult(MultiMailboxErrorResponse.SUCCESS));
            }
            catch (Exception ex)
            {
                return new ValueTask<MultiMailboxErrorResponse>(Task.FromResult(new MultiMailboxErrorResponse(MultiMailboxStatusCodes.UnhandledException, ex.Message)));
            }
        }

        public ValueTask<MultiMailboxErrorResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken)
        {
            try
            {
                _remoteMultiMailBoxProtocol.RunHandler(buffer);
                return new ValueTask<MultiMailboxErrorResponse>(Task.FromResult(MultiMailboxErrorResponse.SUCCESS));
            }
            catch (Exception ex)
            {
                return new ValueTask<MultiMailboxErrorResponse>(Task.FromResult(new MultiMailboxErrorResponse(MultiMailboxStatusCodes.UnhandledException, ex.Message)));
            }
        }

        public void SetRemote(MockMultiMailboxProtocol remoteMultiMailBoxProtocol)
        {
            _remoteMultiMailBoxProtocol = remoteMultiMailBoxProtocol;
        }

        public void RunHandler(IImmutableList<byte> buffer)
        {
            // Delays each delivery by 100 ms, blocking the sender's thread.
            Thread.Sleep(100);
            // Throws NullReferenceException when no handler is registered; the caller's catch
            // turns it into an error response.
            _handler!(buffer);
        }
    }
}
