/*
 * Connects the instrument side to the touchscreen through a command protocol that works in two
 * directions. For inbound requests, each Register method hands one handler to the protocol under a
 * fixed RequestCommands key and returns an empty response object. For outbound notifications, the
 * Notify methods send a SendCommands message with a payload and a caller-supplied timeout, log
 * entry and exit, and return the response's Ok flag. Any exception is logged, reported to
 * TouchscreenLinkNotificationHandler and turned into false. The geometry and calibration
 * notifications share the _cancelTrigger field, and each call replaces it with a fresh source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes
{
    /// <summary>
    /// Base implementation for a touchscreen link.
    /// </summary>
    public sealed class TouchscreenLink : ITouchscreenLink
    {
        #region MEMBERS & PROPERTIES

        private readonly int _timeoutMs;
        /// <summary>
        /// Outbound messages are keyed by SendCommands, and inbound request handlers are keyed by
        /// RequestCommands. Every method in the class goes through this one instance.
        /// </summary>
        private readonly ICommandProtocol<SendCommands, RequestCommands> _commandProtocol;
        /// <summary>
        /// Receives the Info entry, exit and response lines and the Error line for each
        /// notification call.
        /// </summary>
        private readonly IDcrLogger _dcrLogger;

        /// <summary>
        /// The cancellation trigger source used to notify the touchscreen that it should abort what it's doing
        /// </summary>
        private TaskCompletionSource<EmptyType> _cancelTrigger;

        #endregion // MEMBERS & PROPERTIES

        #region CONSTRUCTOR

        /// <summary>
        /// Constructor to create a new instance.
        /// </summary>
        public TouchscreenLink(int timeoutMs, ICommandProtocol<SendCommands, RequestCommands> commandProtocol, IDcrLogger dcrLogger)
        {
            // Both dependencies are null-checked so that a missing one fails at construction
            // rather than at the first send or registration.
            _timeoutMs = timeoutMs;
            _commandProtocol = commandProtocol.ThrowIfNull(nameof(commandProtocol));
            _dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));
        }

        #endregion // CONSTRUCTOR

        #region ITouchscreenLink & ITouchscreenLinkServiceConsumer

        /// <summary>
        /// Sets the add operator handler
        /// </summary>
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterAddOperatorRequestHandler(IAddOperatorRequestHandler handler)
        {
            // The handler is stored in the protocol under the AddOperator key, so incoming
            // AddOperator requests reach this handler. The methods below follow the same pattern
            // with a different key, and none of them checks the handler for null.
            _commandProtocol.RegisterRequestHandler(RequestCommands.AddOperator, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <inheritdoc />
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetMethodDetailsRequestHandler(IGetMethodDetailsRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetMethodDetails, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <inheritdoc />
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetMethodsRequestHandler(IGetMethodsRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetMethods, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <inheritdoc />
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetRequiredGeometryCalibrationsRequestHandler(IGetRequiredGeometryCalibrationsRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetRequiredGeometryCalibrations, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <summary>
        /// Sets the get Operator handler
        /// </summary>
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetOperatorsRequestHandler(IGetOperatorsRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetOperators, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <inheritdoc />
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetProjectsRequestHandler(IGetProjectsRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetProjects, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <inheritdoc />
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterMethodWorkflowInformationRequestHandler(IMethodWorkflowInformationRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.MethodWorkflowInformation, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <inheritdoc />
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterStartCalibrationsRequestHandler(IStartCalibrationsRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.StartCalibration, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <inheritdoc />
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterPauseCalibrationsRequestHandler(IPauseCalibrationsRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.PauseCalibration, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <inheritdoc />
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterResumeCalibrationsRequestHandler(IResumeCalibrationsRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.ResumeCalibration, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <summary>
        /// Injects a handler to be invoked when the load sample workflow is requested.
        /// </summary>
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetLoadSampleWorkflowScreenRequestHandler(IGetLoadSampleWorkflowScreenRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetLoadSampleWorkflow, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <summary>
        /// Routes GetTrimSampleWorkflow requests to the given handler.
        /// </summary>
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetTrimSampleWorkflowScreenRequestHandler(IGetTrimSampleWorkflowScreenRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetTrimSampleWorkflow, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <summary>
        /// The verify-load handler is registered under the GetFinalSampleReviewWorkflow key, so
        /// that command is the request that reaches it.
        /// </summary>
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetVerifyLoadWorkflowScreenRequestHandler(IGetVerifyLoadWorkflowScreenRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetFinalSampleReviewWorkflow, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <summary>
        /// Routes StartMethod requests to the given handler.
        /// </summary>
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterStartMethodRequestHandler(IStartMethodRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.StartMethod, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <inheritdoc />
        public async Task<bool> NotifyGeometryChangedAsync(int timeoutInMs, CancellationToken cancellationToken)
        {
            try
            {
                _dcrLogger.Info(() => $"Entering {nameof(NotifyGeometryChangedAsync)}, {nameof(timeoutInMs)}: {timeoutInMs}");
                // A fresh trigger is created for every call, so the field always refers to the
                // most recent geometry or calibration send.
                _cancelTrigger = new TaskCompletionSource<EmptyType>();
                // Linking the source lets the send be cancelled in either of two ways: by the
                // caller's token, or by the continuation on the trigger. The using statement
                // disposes the source when the method exits.
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

                // The continuation is not awaited; it runs cts.Cancel whenever the trigger task
                // completes, regardless of how it completed.
                _cancelTrigger.Task.ContinueWith(_ => cts.Cancel());

                // The geometry-changed event carries no payload, so null is sent.
                // ConfigureAwait(false) lets the method resume without returning to the caller's
                // synchronization context.
                var response = await _commandProtocol.SendCommandAsync(SendCommands.GeometryChangedEvent, null, timeoutInMs, cts.Token).ConfigureAwait(false);

                _dcrLogger.Info(() => $"Command sent successfully, response: {response.Ok}");
                // A response that arrives but is not Ok also yields false, so a caller cannot tell
                // a rejection from a failure by the return value alone.
                return response.Ok;
            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(NotifyGeometryChangedAsync)} {ex}");
                // A timeout, a cancellation or a protocol error all arrive here and are reported
                // under the single UnExpectedException code along with the exception itself.
                TouchscreenLinkNotificationHandler.NotifyError(ErrorCodes.ErrorCodes.UnExpectedException, exception: ex);
                // Returning false instead of rethrowing means callers never see the exception and
                // must rely on the Bool result.
                return false;
            }
            finally
            {
                // Runs on success and on the exception path alike, so every Entering line gets a
                // matching Exiting line.
                _dcrLogger.Info(() => $"Exiting {nameof(NotifyGeometryChangedAsync)}");
            }
        }

        /// <inheritdoc />
        public async ValueTask<bool> NotifyCalibrationStatusChangedAsync(GeometryCalibrationStatus requiredGeometryCalibrations, int timeoutInMs, CancellationToken cancellationToken)
        {
            try
            {
                _dcrLogger.Info(() => $"Entering {nameof(NotifyCalibrationStatusChangedAsync)}, {nameof(timeoutInMs)}: {timeoutInMs}");
                // Same cancellation wiring as the geometry notification: a new trigger, a linked
                // source, and a continuation that cancels it.
                _cancelTrigger = new TaskCompletionSource<EmptyType>();
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

                _cancelTrigger.Task.ContinueWith(_ => cts.Cancel());

                // The calibration status object goes to the protocol as the payload, and the
                // detailed logging below runs only after the send returns.
                var response = await _commandProtocol.SendCommandAsync(SendCommands.CalibrationStatus, requiredGeometryCalibrations, timeoutInMs, cts.Token).ConfigureAwait(false);

                //print in multiple lines for debug logging purposes
                if (requiredGeometryCalibrations?.GeometryCalibration != null)
                {
                    // If the status object is null, its calibration list is null, or the list is
                    // empty, the per-calibration log is skipped and only the response line is
                    // written.
                    var totalCalibration = requiredGeometryCalibrations.GeometryCalibration.Count;
                    if (totalCalibration > 0)
                    {
                        // Builds one segment per calibration. For example, two entries with
                        // statuses A and B produce " , [[ Calibration: 1/2 A ]] , [[ Calibration:
                        // 2/2 B ]]", including the leading separator.
                        var eachCalibrationStatus = string.Empty;
                        for (var i = 0; i < totalCalibration; i++)
                        {
                            eachCalibrationStatus += $" , [[ Calibration: {i + 1}/{totalCalibration} {requiredGeometryCalibrations.GeometryCalibration[i].Status} ]]";
                        }
                        _dcrLogger.Info(() => $"Calibration Status sending to touchscreen. Overall Status {requiredGeometryCalibrations.Status} {eachCalibrationStatus}");
                        // The same summary is also passed to the notification handler as a debug
                        // message, separate from the logger line above.
                        TouchscreenLinkNotificationHandler.NotifyDebug("Calibration Status sending to touchscreen. " + $"Overall Status: {requiredGeometryCalibrations.Status} " + eachCalibrationStatus);

                    }
                }
                _dcrLogger.Info(() => $"Command sent successfully, response: {response.Ok}");
                return response.Ok;

            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(NotifyCalibrationStatusChangedAsync)} {ex}");
                TouchscreenLinkNotificationHandler.NotifyError(ErrorCodes.ErrorCodes.UnExpectedException, exception: ex);
                return false;
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting {nameof(NotifyCalibrationStatusChangedAsync)}");
            }
        }

        /// <summary>
        /// Unlike the other two notifications, this one does not touch _cancelTrigger; only the
        /// caller's token can cancel the send.
        /// </summary>
        public async ValueTask<bool> NotifyMethodRunResultAsync(MethodResultsModel result, int timeoutInMs, CancellationToken cancellationToken)
        {
            try
            {
                _dcrLogger.Info(() => $"Entering {nameof(NotifyMethodRunResultAsync)}, {nameof(timeoutInMs)}: {timeoutInMs}");

                // The result model is the payload. Nothing here checks it for null before sending.
                var response = await _commandProtocol.SendCommandAsync(SendCommands.MethodResults, result, timeoutInMs, cancellationToken).ConfigureAwait(false);
                // This runs after the send. If result or result.Results is null, the property
                // access throws, and the catch returns false even when the command was already
                // delivered.
                TouchscreenLinkNotificationHandler.NotifyInformation("Method Result sending to touchscreen. " +
                                                                    $"Status: {result.Status}, " +
                                                                     "ResultFilePath: " + result.ResultFilePath +", " +
                                                                    $"ResultsCount: {result.Results!.Count}, " +
                                                                    $"DisplayCleaningTemperatureWarning: {result.DisplayCleaningTemperatureWarning}" );

                _dcrLogger.Info(() => $"Command sent successfully, response: {response.Ok}");
                return response.Ok;
            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(NotifyMethodRunResultAsync)} {ex}");
                TouchscreenLinkNotificationHandler.NotifyError(ErrorCodes.ErrorCodes.UnExpectedException, exception: ex);
                // Same failure contract as the other notifications: the error is reported and
                // logged, and false is returned.
                return false;
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting {nameof(NotifyMethodRunResultAsync)}");
            }
        }


        /// <inheritdoc />
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean1WorkflowScreenRequestHandler(IGetClean1WorkflowScreenRequestHandler handler)
        {
            // Each cleaning step and the reinstall and RheoGuide bundle flows have their own
            // request key, so one handler per key is registered the same way as the handlers
            // above.
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetClean1Workflow, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean2WorkflowScreenRequestHandler(IGetClean2WorkflowScreenRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetClean2Workflow, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean3WorkflowScreenRequestHandler(IGetClean3WorkflowScreenRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetClean3Workflow, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean4WorkflowScreenRequestHandler(IGetClean4WorkflowScreenRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetClean4Workflow, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetReinstallGeometryWorkflowScreenRequestHandler(IGetReinstallGeometryWorkflowScreenRequestHandler handler)
        {
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetReinstallGeometryWorkflow, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetRheoGuideDtoBundlesRequestHandler(IGetRheoGuideDtoBundleRequestHandler handler)
        {
            // The interface type is named in the singular (IGetRheoGuideDtoBundleRequestHandler),
            // while the method name uses the plural; it is stored under the GetRheoGuideDtoBundle
            // key.
            _commandProtocol.RegisterRequestHandler(RequestCommands.GetRheoGuideDtoBundle, handler);
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        #endregion ITouchscreenLink & ITouchscreenLinkServiceConsumer

    }
}
