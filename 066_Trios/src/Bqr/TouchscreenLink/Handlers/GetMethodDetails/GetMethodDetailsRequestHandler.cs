/*
 * Answers a touchscreen request for a method's details. It looks up the method by id, fetches the
 * procedure steps tied to the method's name, picks a geometry image and returns them packed in a
 * success response. DeserializeArguments turns the received bytes into GetMethodDetailsArguments,
 * which ActionAsync then expects. Any other argument type, an unknown id, a failed step lookup or
 * a thrown exception becomes an error response sent through TouchscreenLinkNotificationHandler.
 * Cancel and ActionAsync share _cancelTrigger, which Cancel completes to cancel the running
 * lookup.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethodDetails
{
    /// <summary>
    /// Handles BQR method details request operations
    /// </summary>
    public sealed class GetMethodDetailsRequestHandler : IGetMethodDetailsRequestHandler
    {
        private readonly IMethodProvider _methodProvider;
        private readonly IProcedureProvider _procedureProvider;
        /// <summary>
        /// Replaced on each ActionAsync call, so Cancel only reaches the most recent call.
        /// </summary>
        private TaskCompletionSource<EmptyType> _cancelTrigger;

        public GetMethodDetailsRequestHandler(IMethodProvider methodProvider, IProcedureProvider procedureProvider, int timeoutMs)
        {
            _methodProvider = methodProvider.ThrowIfNull("methodProvider");
            _procedureProvider = procedureProvider.ThrowIfNull("procedureProvider");
            TimeoutMs = timeoutMs;
        }

        public int TimeoutMs { get; private set; }
        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                _cancelTrigger = new TaskCompletionSource<EmptyType>();
                if (arguments is not GetMethodDetailsArguments methodIdArgs)
                {
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetMethodDetails.ToString(), ErrorCodes.InvalidArgument);
                }

                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    // When Cancel completes the trigger, this continuation cancels the linked
                    // source, and the lookup sees the cancellation through cts.Token.
                    _cancelTrigger.Task.ContinueWith(_ => cts.Cancel());

                    //Method Id Validation
                    var methodId = methodIdArgs.MethodId;
                    // The lookup is given the linked token, so either the caller's token
                    // or Cancel interrupts it.
                    var method = await _methodProvider.GetMethodByIdAsync(methodId, cts.Token).ConfigureAwait(false);
                    // Stops here if cancellation arrived after the lookup returned, before the
                    // step lookup runs, because the step lookup itself takes no token.
                    cts.Token.ThrowIfCancellationRequested();
                    if (method == null)
                    {
                        return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetMethodDetails.ToString(), ErrorCodes.MethodNotFound, string.Format(" Method Id: {0}", methodId));
                    }

                    var methodName = method.Name;

                    // Steps are found by method name, not by id, so the name read from the stored
                    // method is what links them.
                    var (ok, procedureSteps, errorCodeDetails) = _procedureProvider.GetProcedureStepsAssociatedToMethod(methodName);
                    if (!ok)
                    {
                        return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetMethodDetails.ToString(), errorCodeDetails, " Method Name: " + methodName);

                    }

                    var geometry = method.Geometry;
                    // The image id depends on the geometry alone and is resolved through
                    // BqrMethodWorkflowTemplates.
                    var geometryImageId = BqrMethodWorkflowTemplates.GetGeometryImage(geometry);
                    var methodDetailsDTO = new MethodDetailsDTO(method.Description, geometry, procedureSteps, geometryImageId);

                    return new GetMethodDetailsActionResponse(new GetMethodDetailsActionModel(methodDetailsDTO));
                }
            }
            catch (DirectoryNotFoundException dirEx)
            {
                // A missing directory during either lookup is reported as DirectoryAccessError
                // with the exception attached. This catch must stay before the general one.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetMethodDetails.ToString(), ErrorCodes.DirectoryAccessError, default, dirEx);
            }
            catch (Exception ex)
            {
                // Everything else, including an OperationCanceledException raised by the token
                // check, is reported as UnExpectedException.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetMethodDetails.ToString(), ErrorCodes.UnExpectedException, default, ex);
            }
        }

        public void Cancel()
        {
            // Does nothing before the first ActionAsync call, and TrySetResult makes repeated
            // calls harmless.
            _cancelTrigger?.TrySetResult(default);
        }

        public IDeserializeRequestArgumentResponse DeserializeArguments(Immutable2.IImmutableList<byte> buffer)
        {
            var arguments = GetMethodDetailsArguments.Deserialize(buffer);
            return new CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models.DeserializeRequestArgumentResponse(arguments);
        }
    }
}
