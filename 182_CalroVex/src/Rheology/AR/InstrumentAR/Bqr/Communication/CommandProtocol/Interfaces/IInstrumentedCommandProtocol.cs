/*
 * Extends the command protocol with a raw send. RawSendAsync takes a caller-built
 * CommandProtocolHeader and payload bytes rather than a command identifier and arguments, and has
 * the same timeout and cancellation parameters.
 */
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    public interface IInstrumentedCommandProtocol<Tsend, Treceive> : ICommandProtocol<Tsend, Treceive> where Tsend : System.Enum where Treceive : System.Enum
    {
        Task<CommandProtocolSendCommandResponse> RawSendCommandAsync(CommandProtocolHeader header, IImmutableList<byte> payload, int timeoutInMs, CancellationToken cancellationToken);
    }
}
