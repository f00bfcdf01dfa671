/*
 * Checks a multi-mailbox message payload against its message header and returns a validation
 * response.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxMessageValidator
    {
        MultiMailboxMessageValidatorValidateResponse Validate(MultiMailboxMessageHeader header, IImmutableList<byte> payload);
    }
}
