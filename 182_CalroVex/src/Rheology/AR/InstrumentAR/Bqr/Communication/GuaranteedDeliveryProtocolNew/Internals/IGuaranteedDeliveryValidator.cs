/*
 * Checks guaranteed delivery frames. A header is tested against allowed message types and status
 * codes passed as byte lists, and a buffer is checked against its header.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
    public interface IGuaranteedDeliveryValidator
    {
        GuaranteedDeliveryErrorResponse ValidateHeader(GuaranteedDeliveryHeader header, IImmutableList<byte> validMessageTypes, IImmutableList<byte> validStatusCodes);
        GuaranteedDeliveryErrorResponse ValidateBuffer(GuaranteedDeliveryHeader header, IImmutableList<byte> buffer);
    }
}
