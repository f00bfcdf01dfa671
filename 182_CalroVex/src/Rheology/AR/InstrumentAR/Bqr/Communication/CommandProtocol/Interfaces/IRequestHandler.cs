/*
 * Serves one kind of incoming request. The ICommandArguments produced by DeserializeArguments are
 * the type ActionAsync takes, so a buffer is deserialized first and then acted on with a timeout
 * and cancellation token. TimeoutMs and Cancel are also exposed.
 */
using System.Threading;
using System.Threading.Tasks;
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    public interface IRequestHandler
    {
        Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken);
        IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer);
        int TimeoutMs { get; }
        void Cancel();
    }
}
