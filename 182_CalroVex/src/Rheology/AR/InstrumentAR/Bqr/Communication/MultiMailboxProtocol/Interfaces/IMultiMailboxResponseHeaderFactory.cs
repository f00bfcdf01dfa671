/*
 * Response header factory. Calculate derives a header from a buffer, Deserialize and Serialize
 * convert between a header and bytes, and HeaderSize gives the header length.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxResponseHeaderFactory
    {
        int HeaderSize { get; }
        MultiMailboxResponseHeaderFactoryCalculateResponse Calculate(IImmutableList<byte> buffer);
        MultiMailboxResponseHeaderFactoryDeserializeResponse Deserialize(IImmutableList<byte> buffer);
        MultiMailboxResponseHeaderFactorySerializeResponse Serialize(MultiMailboxResponseHeader header);
    }
}
