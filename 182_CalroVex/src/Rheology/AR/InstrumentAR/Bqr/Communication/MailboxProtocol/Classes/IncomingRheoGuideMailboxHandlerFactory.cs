/*
 * Creates IncomingRheoGuideMailboxHandler instances for IIncomingRheoGuideMailboxHandlerFactory
 * callers, so they get a handler behind IRequestHandler without constructing the class.
 */
using System;
using Immutable2;
using RequestCenter;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes
{
    public sealed class IncomingRheoGuideMailboxHandlerFactory : IIncomingRheoGuideMailboxHandlerFactory
    {
        public IRequestHandler CreateIncomingRheoGuideMailboxHandler(Action<int, IImmutableList<byte>> callback)
        {
            return new IncomingRheoGuideMailboxHandler(callback);
        }
    }
}
