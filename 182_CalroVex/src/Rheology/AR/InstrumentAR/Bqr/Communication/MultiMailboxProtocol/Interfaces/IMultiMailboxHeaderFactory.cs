/*
 * Multi-mailbox header factory. Calculate derives a header from a buffer and a mailbox size.
 * Deserialize reads a header from bytes and Serialize writes one out, and HeaderSize gives the
 * header length.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxHeaderFactory
    {
        int HeaderSize { get; }
        MultiMailboxHeaderFactoryCalculateResponse Calculate(IImmutableList<byte> buffer, int mailboxSize);
        MultiMailboxHeaderFactoryDeserializeResponse Deserialize(IImmutableList<byte> buffer);
        MultiMailboxHeaderFactorySerializeResponse Serialize(MultiMailboxHeader header);
    }
}
