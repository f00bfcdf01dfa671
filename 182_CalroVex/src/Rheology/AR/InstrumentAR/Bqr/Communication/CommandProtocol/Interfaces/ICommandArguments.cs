/*
 * Command arguments serialize themselves into an immutable byte list for sending.
 */
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    public interface ICommandArguments
    {
        IImmutableList<byte> Serialize();
    }
}
