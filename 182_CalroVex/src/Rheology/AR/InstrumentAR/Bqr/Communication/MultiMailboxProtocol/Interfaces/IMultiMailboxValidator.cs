/*
 * Checks a payload against its multi-mailbox header and returns a validation response.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxValidator
    {
        MultiMailboxValidatorValidateResponse Validate(MultiMailboxHeader header, IImmutableList<byte> payload);
    }
}
