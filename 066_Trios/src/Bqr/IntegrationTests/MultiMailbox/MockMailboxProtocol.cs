/*
 * Two instances are linked with SetRemote, so that SendAsync on one raises MailboxReceived on the
 * other, on the caller's thread after a 100 ms pause. Receive errors can be injected with
 * RaiseMailboxErrorReceivedEvent, and the mailbox count and size are fixed at 10 and 992.
 */
using System;
using System.Threading;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using Immutable2;
using ErrorCodes = CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.ErrorCodes;

namespace Trios.Bqr.IntegrationTests.MultiMailbox
{
    internal class MockMailboxProtocol :IMailboxProtocol
    {
        public int MailboxCount => 10;
        public int MailboxSize => 992;
        
        /// <summary>
        /// Target of SendAsync; it must be set through SetRemote before any send.
        /// </summary>
        private MockMailboxProtocol _remoteMailBoxProtocol;

        public event EventHandler<MailboxDataReceivedEventArgs> MailboxReceived;
        public event EventHandler<MailboxErrorReceivedEventArgs> ErrorReceived;

        public System.Threading.Tasks.ValueTask<MailboxSendResponse> SendAsync(int mailboxIndex, IImmutableList<byte> buffer, int timeout, CancellationToken cancellationToken)
        {
            try
            {
                _remoteMailBoxProtocol.RaiseMailboxReceivedEvent(mailboxIndex, buffer);
                // Delivery is synchronous, so the returned ValueTask is already complete, holding
                // a response built by the parameterless constructor.
                return new System.Threading.Tasks.ValueTask<MailboxSendResponse>(System.Threading.Tasks.Task.FromResult(new MailboxSendResponse()));
            }
            catch (Exception ex)
            {
                // Any exception during delivery, including one thrown by a handler on the remote
                // side, is turned into a session-restarted error response carrying the exception
                // message.
                return new System.Threading.Tasks.ValueTask<MailboxSendResponse>(System.Threading.Tasks.Task.FromResult(new MailboxSendResponse(ErrorCodes.MailboxSendErrorCodes.MailboxS4DSessionRestarted, ex.Message)));

            }
        }

        public void SetRemote(MockMailboxProtocol remoteMailBoxProtocol)
        {
            _remoteMailBoxProtocol = remoteMailBoxProtocol;
        }

        public void RaiseMailboxReceivedEvent(int mailboxIndex, IImmutableList<byte> buffer)
        {
            // Blocks the calling thread for 100 ms, so each SendAsync takes at least that long.
            Thread.Sleep(100);
            var eventData = new MailboxDataReceivedEventArgs(mailboxIndex, buffer);
            MailboxReceived(this, eventData);
        }

        public void RaiseMailboxErrorReceivedEvent(int mailboxIndex, ErrorCodes.MailboxReceiveErrorCodes errorCode)
        {
            Thread.Sleep(100);
            // The injected error carries an empty detail string.
            var eventData = new MailboxErrorReceivedEventArgs(mailboxIndex, new DetailedError<ErrorCodes.MailboxReceiveErrorCodes, string>(errorCode, ""));
            ErrorReceived(this, eventData);
        }
    }
}
