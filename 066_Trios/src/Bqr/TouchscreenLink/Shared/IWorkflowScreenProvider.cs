/*
 * Produces the response for a requested workflow screen from command arguments. The call is
 * asynchronous and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IWorkflowScreenProvider
    {
        ValueTask<IRequestActionResponse> GetSpecificWorkflowScreen(
            ICommandArguments arguments, WorkflowScreen targetWorkflowScreen,
            CancellationToken cancellationToken);
    }
}
