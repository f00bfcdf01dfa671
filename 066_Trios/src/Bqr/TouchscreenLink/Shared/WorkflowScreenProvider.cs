/*
 * Answers a touchscreen request for one workflow screen of a stored method. It checks the argument
 * type, loads the method by id, looks the screen up in the method's workflow and lets
 * WorkflowScreenHelper work out the gap and build the DTO. Failures are sent through
 * TouchscreenLinkNotificationHandler with an error code and the screen name. A screen a method
 * lacks is an error only if it is mandatory; otherwise an empty DTO is returned. Exceptions are
 * turned into error responses, and cancellation gives a Cancelled response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SampleWorkflowScreenInformation = Trios.Bqr.TouchscreenLink.Handlers.SampleWorkflowScreenInformation;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using static CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes.ErrorCodes;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public sealed class WorkflowScreenProvider : IWorkflowScreenProvider
    {
        private readonly IInstrumentArFactory _instrumentArFactory;
        private readonly IMethodProvider _methodProvider;

        /// <summary>
        /// Screens every method workflow must define; a request for one of these that the method
        /// lacks fails with WorkflowNotFound.
        /// </summary>
        private static readonly HashSet<WorkflowScreen> MandatoryWorkScreens = new()
        {
            WorkflowScreen.BeforeZero,
            WorkflowScreen.UnlockSample,
            WorkflowScreen.AtZeroPrepare
        };

        public WorkflowScreenProvider(
            IInstrumentArFactory instrumentArFactory,
            IMethodProvider methodProvider)
        {
            _instrumentArFactory = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory));
            _methodProvider = methodProvider.ThrowIfNull(nameof(methodProvider));
        }

        public async ValueTask<IRequestActionResponse> GetSpecificWorkflowScreen(
            ICommandArguments arguments,
            WorkflowScreen targetWorkflowScreen,
            CancellationToken cancellationToken)
        {
            BqrWorkFlowScreenModel? workflowScreen = null;
            try
            {
                // Only GetWorkflowScreenArguments carries a method id; any other argument type is
                // rejected as InvalidArgument.
                if (arguments is not SampleWorkflowScreenInformation.GetWorkflowScreenArguments methodIdArgs)
                    return TouchscreenLinkNotificationHandler
                        .NotifyAndReturnError(
                             targetWorkflowScreen.ToString(),
                             ErrorCodes.InvalidArgument);

                var methodId = methodIdArgs.MethodId;

                var method = await _methodProvider.GetMethodByIdAsync(
                    methodId,
                    cancellationToken).ConfigureAwait(false);

                // An unknown id is reported as MethodNotFound, with the id appended to the
                // message.
                if (method is null)
                    return TouchscreenLinkNotificationHandler
                        .NotifyAndReturnError(
                            targetWorkflowScreen.ToString(),
                            ErrorCodes.MethodNotFound,
                            $" Method Id: {methodId}");
                // A null Workflow makes the whole expression null, which is not true, so it is
                // handled like a missing screen.
                if (method.Workflow?.TryGet(
                    targetWorkflowScreen,
                    out workflowScreen) is true)
                {
                    var (ok, dto, error) = WorkflowScreenHelper
                        .GetWorkFlowScreenDTOWithCorrectGap(
                            _instrumentArFactory,
                            workflowScreen,
                            targetWorkflowScreen);

                    // The helper's error code, such as NoActiveGeometryFound, is forwarded with
                    // the method name added.
                    if (!ok)
                        return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                            targetWorkflowScreen.ToString(),
                            error,
                            $" Method Name: {method.Name}");

                    return new SampleWorkflowScreenInformation.GetWorkflowScreenActionResponse(
                        new SampleWorkflowScreenInformation.GetWorkflowScreenActionModel(dto));
                }

                if (MandatoryWorkScreens.Contains(targetWorkflowScreen))
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                        targetWorkflowScreen.ToString(),
                        WorkflowNotFound,
                        $" Method Name: {method.Name}");

                // An optional screen that is missing is still a success: the client gets a null
                // gap, empty texts and a non-derived flag.
                return new SampleWorkflowScreenInformation.GetWorkflowScreenActionResponse(
                    new SampleWorkflowScreenInformation.GetWorkflowScreenActionModel(
                        new SampleWorkflowScreenInformation.WorkflowScreenDTO(
                            null,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            false)));
            }
            catch (DirectoryNotFoundException dirEx)
            {
                // A missing directory during the request is reported as DirectoryAccessError with
                // the exception attached.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    targetWorkflowScreen.ToString(),
                    DirectoryAccessError,
                    exception: dirEx);
            }
            catch (OperationCanceledException)
            {
                // This catch comes before the general one, so cancellation is not logged as an
                // unexpected error and gives a plain Cancelled response without a notification.
                return new RequestActionResponse(
                    Cancelled);
            }
            catch (Exception ex)
            {
                // Any other exception is reported as UnExpectedException and never escapes to the
                // caller.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    targetWorkflowScreen.ToString(),
                    UnExpectedException,
                    exception: ex);
            }
        }
    }
}
