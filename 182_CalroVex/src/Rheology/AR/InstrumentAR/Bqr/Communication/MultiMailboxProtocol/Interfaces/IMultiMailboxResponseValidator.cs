/*
 * Checks a multi-mailbox response payload against its response header and returns a validation
 * response.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxResponseValidator
    {
        MultiMailboxResponseValidatorValidateResponse Validate(MultiMailboxResponseHeader header, IImmutableList<byte> payload);
    }
}
