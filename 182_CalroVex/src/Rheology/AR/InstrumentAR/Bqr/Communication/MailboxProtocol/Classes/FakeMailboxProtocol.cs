/*
 * Simulates a mailbox link with no instrument attached, for testing code that consumes
 * IMailboxProtocol. The constructor starts a background loop that keeps raising events: a received
 * message with a header, then a receive error, each after the configured delay. SendAsync returns
 * a cycle of send error codes followed by one parameterless response, then starts the cycle again.
 * Dispose cancels the token shared with the loop, and that is the only way to stop it.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes
{
    public sealed class FakeMailboxProtocol : IMailboxProtocol
    {
        #region Properties

        /// <summary>
        /// These values are fixed and do not depend on the constructor arguments.
        /// </summary>
        public int BaseMailboxId => 331;
        public int MailboxCount => 5;
        public int MailboxSize => 1000;

        #endregion

        #region Instance Fields

        private readonly int _timeDelayMs;
        private readonly ITimeProvider _timeProvider;
        private readonly IMultiMailboxResponseHeaderFactory _responseHeaderFactory;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private bool disposedValue;

        /// <summary>
        /// Position in the SendAsync cycle; it is reset once it reaches the number of
        /// MailboxSendErrorCodes values.
        /// </summary>
        private int _sendResponseCount = default;

        #endregion

        #region Events

        public event EventHandler<MailboxDataReceivedEventArgs>? MailboxReceived;

        public event EventHandler<MailboxErrorReceivedEventArgs>? ErrorReceived;

        #endregion

        #region Instance Constructors

        public FakeMailboxProtocol(int timeDelayMs, ITimeProvider timeProvider, IMultiMailboxResponseHeaderFactory responseHeaderFactory)
        {
            _timeDelayMs = timeDelayMs;
            _timeProvider = timeProvider;
            _responseHeaderFactory = responseHeaderFactory;
            _cancellationTokenSource = new();
            // The loop is not awaited and starts at once, so handlers attached later miss nothing
            // that came before them; the first event fires timeDelayMs after construction.
            _ = Task.Run(async () => await WorkerThread(_timeDelayMs, _timeProvider, _responseHeaderFactory, _cancellationTokenSource.Token));
        }

        #endregion

        #region Instance Methods

        public async ValueTask<MailboxSendResponse> SendAsync(int mailboxId, IImmutableList<byte> buffer, int timeout, CancellationToken cancellationToken)
        {
            // Every call waits this fixed 500 ms before answering.
            await Task.Delay(500);

            MailboxSendErrorCodes[] responseVaulues = (MailboxSendErrorCodes[])Enum.GetValues(typeof(MailboxSendErrorCodes));
            // With N enum values, the first N calls return an error, and call N+1 resets the
            // counter and returns the parameterless response, so the pattern repeats every N+1
            // calls.
            if(_sendResponseCount >= responseVaulues.Length)
            {
                _sendResponseCount = default;
                return new MailboxSendResponse();
            }

            // The code is the counter plus one: on the first call the counter is 0, giving code
            // value 1, and the counter becomes 1.
            MailboxSendErrorCodes errorCode = (MailboxSendErrorCodes)(_sendResponseCount++ % responseVaulues.Length + 1);
            string message = $"Send error message generated at {_timeProvider.Now:yyyy-MM-dd HH:mm:ss}";
            return new MailboxSendResponse(errorCode, message);
        }

        #endregion

        #region Helper Methods

        private async Task WorkerThread(int frequencyMs, ITimeProvider timeProvider, IMultiMailboxResponseHeaderFactory responseHeaderFactory, CancellationToken cancellationToken)
        {
            // Drives the receive error cycle, which repeats every three errors.
            int nextError = default;
            try
            {
                while(!cancellationToken.IsCancellationRequested)
                {
                    await Task.Delay(frequencyMs, cancellationToken);
                    string message = $"Success message generated at {timeProvider.Now:yyyy-MM-dd HH:mm:ss}";
                    IImmutableList<byte> messageBytes = ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(message));
                    IImmutableList<byte> headerBytes = responseHeaderFactory.Serialize(responseHeaderFactory.Calculate(messageBytes).Data).Data;
                    // The payload is the serialized header followed by the UTF-8 message bytes,
                    // and it is always reported on mailbox index 0 with a null sender.
                    MailboxReceived?.Invoke(null, new MailboxDataReceivedEventArgs(0, headerBytes.Add(messageBytes)));

                    await Task.Delay(frequencyMs, cancellationToken);
                    message = $"Error message generated at {timeProvider.Now:yyyy-MM-dd HH:mm:ss}";
                    // The index is read after the increment: the first pass gives code 0 at index
                    // 1, the second code 1 at index 2, the third code 2 at index 0.
                    MailboxReceiveErrorCodes errorCode = (MailboxReceiveErrorCodes)(nextError++ % 3);
                    var error = new MailboxErrorReceivedEventArgs(nextError % 3, new DetailedError<MailboxReceiveErrorCodes, string>(errorCode, message));
                    ErrorReceived?.Invoke(null, error);
                }
            }
            catch
            {
                // Expected
            }
        }

        private void Dispose(bool disposing)
        {
            if(!disposedValue)
            {
                if(disposing)
                {
                    // Cancelling ends the pending Task.Delay with an exception, and the empty
                    // catch swallows it; that catch also swallows any exception thrown by an event
                    // handler, which ends the loop.
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
