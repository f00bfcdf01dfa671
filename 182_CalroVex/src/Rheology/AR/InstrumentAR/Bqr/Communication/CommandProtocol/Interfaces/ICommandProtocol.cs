/*
 * A command protocol keyed by two enums, one for commands sent and one for requests received.
 * Sends are asynchronous, with a millisecond timeout and a cancellation token. Incoming requests
 * are served by an IRequestHandler registered per receive identifier.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    public interface ICommandProtocol<Tsend, Treceive> where Tsend : System.Enum where Treceive : System.Enum
    {
        Task<CommandProtocolSendCommandResponse> SendCommandAsync(Tsend commandIdentifier, ICommandArguments arguments, int timeoutInMs, CancellationToken cancellationToken);
        CommandProtocolRegisterRequestHandlerResponse RegisterRequestHandler(Treceive commandIdentifier, IRequestHandler requestHandler);
    }
}
