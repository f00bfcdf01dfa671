/*
 * Builds and converts guaranteed delivery headers. CalculateBlockCount works out how many blocks a
 * buffer needs for a given header size and maximum message size. Create makes a header for one
 * block with its type, index and status. Deserialize and Serialize convert between a header and
 * bytes.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
    public interface IGuaranteedDeliveryHeaderFactory
    {
        int HeaderSize { get; }
        GuaranteedDeliveryValueResponse<int> CalculateBlockCount(IImmutableList<byte> buffer, int headerSize, int maxMessageSize);
        GuaranteedDeliveryHeaderResponse Create(GuaranteedDeliveryMessageTypes messageType, IImmutableList<byte> buffer, int blockCount, int blockIndex, GuaranteedDeliveryStatusCodes statusCode);
        GuaranteedDeliveryHeaderResponse Deserialize(IImmutableList<byte> buffer);
        GuaranteedDeliveryBufferResponse Serialize(GuaranteedDeliveryHeader header);
    }
}
