/*
 * Message header factory. Calculate derives a header from a payload buffer alone, Deserialize and
 * Serialize convert between a header and bytes, and HeaderSize gives the header length.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxMessageHeaderFactory
    {
        int HeaderSize { get; }
        MultiMailboxMessageHeaderFactoryCalculateResponse Calculate(IImmutableList<byte> buffer);
        MultiMailboxMessageHeaderFactoryDeserializeResponse Deserialize(IImmutableList<byte> buffer);
        MultiMailboxMessageHeaderFactorySerializeResponse Serialize(MultiMailboxMessageHeader header);
    }
}
