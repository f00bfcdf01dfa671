/*
 * A mailbox transport with a count of mailboxes, each of a given size. Async sends are addressed
 * by mailbox id with a timeout and a cancellation token. Events report received data and errors.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces
{
    public interface IMailboxProtocol
    {
        event EventHandler<MailboxDataReceivedEventArgs> MailboxReceived;
        event EventHandler<MailboxErrorReceivedEventArgs> ErrorReceived;
        int MailboxCount { get; }
        int MailboxSize { get; }
        ValueTask<MailboxSendResponse> SendAsync(int mailboxId, IImmutableList<byte> buffer, int timeout, CancellationToken cancellationToken);
    }
}
