/*
 * A command protocol model serializes itself to an immutable byte list.
 */
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    public interface ICommandProtocolModel
    {
        IImmutableList<byte> Serialize();
    }
}
