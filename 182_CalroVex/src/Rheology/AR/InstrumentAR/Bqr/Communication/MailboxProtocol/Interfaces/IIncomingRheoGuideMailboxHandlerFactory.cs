/*
 * Creates a request handler for incoming RheoGuide mailbox data, which passes an int and a byte
 * list to the callback.
 */
using System;
using Immutable2;
using RequestCenter;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces
{
    public interface IIncomingRheoGuideMailboxHandlerFactory
    {
        IRequestHandler CreateIncomingRheoGuideMailboxHandler(Action<int, IImmutableList<byte>> callback);
    }
}
