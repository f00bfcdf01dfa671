using Immutable2;
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.TouchscreenLink.Handlers.SampleWorkflowScreenInformation
{
    /// <summary>
    /// Request handler for Workflow screen requests. Delegates <see cref="IRequestHandler"/> requests to an <see cref="IWorkflowScreenProvider"/>
    /// for a <see cref="WorkflowScreen"/>.
    /// </summary>
    internal sealed class WorkflowScreenRequestHandler : IRequestHandler
    {
        /// <summary>
        /// The provider of WorkflowScreens.
        /// </summary>
        readonly private IWorkflowScreenProvider _workflowScreenProvider;

        /// <summary>
        /// Only used through Cancel which assigns a new value to it when this request is active.
        /// </summary>
        private volatile TaskCompletionSource<EmptyType> _cancelTrigger;

        /// <summary>
        /// The WorkflowScreen that will be used in ActionAsync
        /// </summary>
        readonly private WorkflowScreen _workflowScreen;

        /// <summary>
        /// A request handler for WorkflowScreen protocol commands. Delegates execution to the given <paramref name="workflowScreenProvider"/>.
        /// </summary>
        /// <param name="workflowScreenProvider">The <see cref="IWorkflowScreenProvider"/> that provides the workflow screen.</param>
        /// <param name="workflowScreen">The workflow screen type that this handler should use in <see cref="ActionAsync(ICommandArguments, int, CancellationToken)"/></param>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        public WorkflowScreenRequestHandler(IWorkflowScreenProvider workflowScreenProvider, WorkflowScreen workflowScreen, int timeoutMs)
        {
            // A null provider fails here at construction rather than later inside ActionAsync.
            this._workflowScreenProvider = workflowScreenProvider.ThrowIfNull(nameof(workflowScreenProvider));
            this._workflowScreen = workflowScreen;
            // The timeoutMs passed to ActionAsync is not stored; only this constructor value is
            // exposed.
            this.TimeoutMs = timeoutMs;
        }

        /// <summary>
        /// The timeout in milliseconds set in the constructor.
        /// </summary>
        public int TimeoutMs { get; private set; }

        /// <inheritdoc/>
        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            // A fresh trigger per call, so a Cancel from an earlier request cannot cancel this
            // one; Cancel before this line is a no-op.
            _cancelTrigger = new TaskCompletionSource<EmptyType>();
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                // Completing the trigger cancels the linked source, so the provider sees both
                // Cancel and the caller's token through one token.
                _cancelTrigger.Task.ContinueWith((t) => { try { cts.Cancel(); } catch (ObjectDisposedException) { } });

                // The await stays inside the using block so the linked source is disposed only
                // after the provider finishes.
                return await _workflowScreenProvider.GetSpecificWorkflowScreen(arguments, _workflowScreen, cts.Token).ConfigureAwait(false);
            }
        }

        /// <inheritdoc/>
        public void Cancel()
        {
            // TrySetResult lets repeated or late Cancel calls return quietly instead of throwing
            // once the trigger is already set.
            this._cancelTrigger?.TrySetResult(new EmptyType());
        }

        /// <inheritdoc/>
        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            // The buffer is read as UTF-8 JSON into a method identifier; parse failures surface
            // from here.
            var requestArgument = GetWorkflowScreenArguments.Deserialize(buffer);

            return new DeserializeRequestArgumentResponse(requestArgument);
        }
    }
}
