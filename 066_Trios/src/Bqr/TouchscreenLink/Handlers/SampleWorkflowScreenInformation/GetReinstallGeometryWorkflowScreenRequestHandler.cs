/*
 * Serves the reinstall geometry workflow screen request by wrapping a WorkflowScreenRequestHandler
 * that is fixed to WorkflowScreen.Reinstall. The public constructor builds that inner handler from
 * the provider and the timeout, while the internal constructor takes any IRequestHandler.
 * TimeoutMs, ActionAsync, Cancel and DeserializeArguments all forward unchanged to the inner
 * handler. As a result, arguments are parsed from JSON into GetWorkflowScreenArguments, and Cancel
 * stops the request most recently started through ActionAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.TouchscreenLink.Handlers.SampleWorkflowScreenInformation
{
    /// <summary>
    /// Request handler for ReinstallGeometry  workflow screen path. Delegates execution to the given <paramref name="workflowScreenProvider"/>.
    /// </summary>
    public sealed class GetReinstallGeometryWorkflowScreenRequestHandler : IGetReinstallGeometryWorkflowScreenRequestHandler
    {
        /// <summary>
        /// Inner handler that receives every call. It is set once and shared by all requests, so
        /// its cancel state belongs to the latest ActionAsync call.
        /// </summary>
        readonly private IRequestHandler _requestHandler;

        /// <summary>
        /// Chains to the internal constructor with a new inner handler bound to
        /// WorkflowScreen.Reinstall, the value this class passes to the provider. That handler
        /// passes the provider through ThrowIfNull and stores timeoutMs for TimeoutMs.
        /// </summary>
        public GetReinstallGeometryWorkflowScreenRequestHandler(IWorkflowScreenProvider workflowScreenProvider, int timeoutMs) : this(new WorkflowScreenRequestHandler(workflowScreenProvider, WorkflowScreen.Reinstall, timeoutMs))
        {
        }

        /// <summary>
        /// Lets code in the same assembly supply the inner handler directly, so each member then
        /// behaves exactly as that handler does.
        /// </summary>
        internal GetReinstallGeometryWorkflowScreenRequestHandler(IRequestHandler requestHandler)
        {
            this._requestHandler = requestHandler;
        }

        /// <summary>
        /// The timeout in milliseconds set in the constructor.
        /// </summary>
        public int TimeoutMs => this._requestHandler.TimeoutMs;

        /// <inheritdoc cref="WorkflowScreenRequestHandler.ActionAsync(ICommandArguments, int, CancellationToken)"/>
        public Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken) => this._requestHandler.ActionAsync(arguments, timeoutMs, cancellationToken);

        /// <inheritdoc cref="WorkflowScreenRequestHandler.Cancel"/>
        public void Cancel() => this._requestHandler.Cancel();

        /// <inheritdoc cref="WorkflowScreenRequestHandler.DeserializeArguments(IImmutableList{byte})"/>
        public IDeserializeRequestArgumentResponse DeserializeArguments(Immutable2.IImmutableList<byte> buffer) => this._requestHandler.DeserializeArguments(buffer);
    }
}
