/*
 * Defines a generic command protocol whose send and receive type parameters must be enums, and
 * which adds no state of its own. Its RawSendCommandAsync hides the base method with new and
 * simply awaits it, so a caller holding this class type gets the base behaviour.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Classes
{
    /// <summary>
    /// Used for normal production code of AR when connected to real Bqr.
    /// </summary>
    public class InstrumentedCommandProtcol<Tsend, Treceive> : CommandProtocol<Tsend, Treceive>, IInstrumentedCommandProtocol<Tsend, Treceive>
      where Tsend : Enum
      where Treceive : Enum
    {
        /// <summary>
        /// All three dependencies go straight to the base constructor.
        /// </summary>
        public InstrumentedCommandProtcol(IGuaranteedDeliveryProtocol guaranteedDelivery, ITimeoutHelperFactory timeoutHelperFactory, IDcrLogger dcrLogger)
            : base(guaranteedDelivery, timeoutHelperFactory, dcrLogger)
        {
        }

        public new async Task<CommandProtocolSendCommandResponse> RawSendCommandAsync(CommandProtocolHeader header, IImmutableList<byte> payload, int timeoutInMs, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context, and
            // the base response is returned unchanged.
            return await base.RawSendCommandAsync(header, payload, timeoutInMs, cancellationToken).ConfigureAwait(false);
        }
    }
}
