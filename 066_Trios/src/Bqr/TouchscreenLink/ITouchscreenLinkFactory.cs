/*
 * Declares the factory that builds a touchscreen link and exposes each communication layer behind
 * it. The layers are a mailbox protocol, incoming and outgoing multi-mailbox protocols, incoming
 * and outgoing guaranteed-delivery channels, a guaranteed-delivery protocol, and a command
 * protocol typed on SendCommands and RequestCommands. Callers obtain the link from one of two
 * Initialize overloads. The properties expose the individual layers as well as the finished link.
 */
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;

namespace Trios.Bqr.TouchscreenLink
{
    public interface ITouchscreenLinkFactory
    {
        ITouchscreenLink Initialize();


        /// <summary>
        /// Overload that takes the link's default timeout in milliseconds.
        /// </summary>
        ITouchscreenLink Initialize(int touchscreenLinkDefaultTimeoutMS);

        IMailboxProtocol getMailboxProtocol { get; }
        CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.IMultiMailboxProtocol IncomingMultiMailboxProtocol { get; }
        CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.IMultiMailboxProtocol OutgoingMultiMailboxProtocol { get; }
        IGuaranteedDeliveryChannel IncomingGuaranteedDeliveryChannel { get; }
        IGuaranteedDeliveryChannel OutgoingGuaranteedDeliveryChannel { get; }
        IGuaranteedDeliveryProtocol GuaranteedDeliveryProtocol { get;}
        CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces.ICommandProtocol<SendCommands, RequestCommands> CommandProtocol { get; }
        ITouchscreenLink TouchscreenLink { get; }
    }
}
