/*
 * Connects the instrument side of the touchscreen link to one command protocol, given in the
 * constructor and used by every send and every handler registration. Outgoing events go through
 * SendAsync, which awaits the protocol's acknowledgement and turns each outcome into a bool,
 * recording an error code when the send fails without cancellation. Incoming requests are wired up
 * by binding each typed handler to its RequestCommands code through RegisterRequestHandler. The
 * calibration-status and method-result senders wrap the Task from SendAsync in a ValueTask to
 * match the return type of those interface methods.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults;
using CalibrationResults = CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration.GeometryCalibrationStatus;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Facades
{
    public partial class TouchscreenLinkFacade : ITouchscreenLink
    {
        #region [ Link ]

        /// <summary>
        /// The command protocol the facade sends events over and registers request handlers on.
        /// </summary>
        private readonly ICommandProtocol<SendCommands, RequestCommands> _commandProtocol;

        /// <summary>
        /// The argument passes through ThrowIfNull and its result is what gets stored; the field is
        /// readonly, so this is the only place the protocol can be set.
        /// </summary>
        public TouchscreenLinkFacade(ICommandProtocol<SendCommands, RequestCommands> commandProtocol)
        {
            _commandProtocol = commandProtocol.ThrowIfNull(nameof(commandProtocol));
        }

        /// <summary>
        /// Binds the handler to the request code on the command protocol.
        /// </summary>
        private TouchscreenLinkRegisterRequestHandlerResponse RegisterRequestHandler(byte request, IRequestHandler handler)
        {
            // The byte is cast back to RequestCommands here, so the protocol gets the enum value
            // again; for example, the byte 21 from the RheoGuide registration arrives as
            // GetRheoGuideDtoBundle.
            _commandProtocol.RegisterRequestHandler((RequestCommands)request, handler);
            // A new response object is returned on every call, and nothing from the protocol's
            // registration is put into it.
            return new TouchscreenLinkRegisterRequestHandlerResponse();
        }

        /// <summary>
        /// Only adapts the Task from SendAsync to a ValueTask; the send itself, its error recording
        /// and its result all come from SendAsync.
        /// </summary>
        private ValueTask<bool> SendCalibrationStatusAsync(GeometryCalibrationStatus requiredGeometryCalibrations, int timeoutInMs, CancellationToken cancellationToken)
        {
            return new ValueTask<bool>(SendAsync(SendCommands.CalibrationStatus, requiredGeometryCalibrations, timeoutInMs, cancellationToken));
        }

        /// <summary>
        /// Same pattern as the calibration sender: the result model is passed as the command
        /// arguments of a MethodResults command.
        /// </summary>
        private ValueTask<bool> SendMethodResultsAsync(MethodResultsModel result, int timeoutInMs, CancellationToken cancellationToken)
        {
            return new ValueTask<bool>(SendAsync(SendCommands.MethodResults, result, timeoutInMs, cancellationToken));
        }

        /// <summary>
        /// Sends one event to the touchscreen and returns whether it acknowledged it. A failure is
        /// recorded as the pending error; on cancellation the error set by Abort is kept.
        /// </summary>
        private async Task<bool> SendAsync(SendCommands command, ICommandArguments arguments, int timeoutInMs, CancellationToken cancellationToken)
        {
            // Every outcome maps to a bool: true only when the protocol reports response.Ok, and
            // false on a failed response, on cancellation or on any other exception.
            try
            {
                // ConfigureAwait(false) lets the rest of the method run without returning to the
                // caller's synchronization context; the timeout and the token go to the protocol
                // unchanged.
                var response = await _commandProtocol.SendCommandAsync(command, arguments, timeoutInMs, cancellationToken).ConfigureAwait(false);

                // A failed response after cancellation is treated as a cancellation, not a comms
                // fault. For example, Ok false with no cancellation records CommsError, while Ok
                // false after the token is cancelled just returns false.
                if (!response.Ok && !cancellationToken.IsCancellationRequested)
                {
                    SetError(ErrorCodesEnum.CommsError);
                }

                // The acknowledgement flag is returned as is, both on success and after a failed
                // response.
                return response.Ok;
            }
            catch (OperationCanceledException)
            {
                // Cancellation thrown by the protocol returns false without calling SetError. This
                // catch comes before the general one, so a cancellation never reaches the
                // UnExpectedException branch.
                return false;
            }
            catch (Exception)
            {
                // The exception object is dropped here, so the caller sees only false and the
                // cause survives only as the UnExpectedException code.
                SetError(ErrorCodesEnum.UnExpectedException);
                return false;
            }
        }

        #endregion

        #region [ ITouchscreenLink ]

        /// <summary>
        /// Sends the geometry-changed event, which carries no data.
        /// </summary>
        public Task<bool> NotifyGeometryChangedAsync(int timeoutInMs, CancellationToken cancellationToken)
        {
            // The null arguments object goes straight to SendCommandAsync; results and errors
            // follow the same rules as for the other sends.
            return SendAsync(SendCommands.GeometryChangedEvent, null, timeoutInMs, cancellationToken);
        }

        /// <summary>
        /// Forwards to the calibration status sender unchanged.
        /// </summary>
        public ValueTask<bool> NotifyCalibrationStatusChangedAsync(GeometryCalibrationStatus requiredGeometryCalibrations, int timeoutInMs, CancellationToken cancellationToken)
        { 
            // The ValueTask is returned without being awaited, so the caller awaits the single
            // underlying send.
            return SendCalibrationStatusAsync(requiredGeometryCalibrations, timeoutInMs, cancellationToken);
        }

        /// <summary>
        /// Forwards to the method result sender unchanged.
        /// </summary>
        public ValueTask<bool> NotifyMethodRunResultAsync(MethodResultsModel result, int timeoutInMs, CancellationToken cancellationToken)
        {
            // The caller gets the same ValueTask the private sender built, and this method adds no
            // error handling of its own.
            return SendMethodResultsAsync(result, timeoutInMs, cancellationToken);
        }


        /// <summary>
        /// Each Register method below follows one pattern: it takes the request code that belongs
        /// to its handler type, narrows it to a byte and hands code and handler to
        /// RegisterRequestHandler, returning that response.
        /// </summary>
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetMethodsRequestHandler(IGetMethodsRequestHandler handler)
        {
            // The short request code is cast to byte. This holds because all request codes fit in
            // one byte.
            var request = (byte)RequestCommands.GetMethods;

            // The handler is passed on as its IRequestHandler base type; its specific interface
            // only decides which registration method a caller must use.
            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetMethodDetailsRequestHandler(IGetMethodDetailsRequestHandler handler)
        {
            var request = (byte)RequestCommands.GetMethodDetails;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterMethodWorkflowInformationRequestHandler(IMethodWorkflowInformationRequestHandler handler)
        {
            var request = (byte)RequestCommands.MethodWorkflowInformation;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetRequiredGeometryCalibrationsRequestHandler(IGetRequiredGeometryCalibrationsRequestHandler handler)
        {
            var request = (byte)RequestCommands.GetRequiredGeometryCalibrations;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterStartCalibrationsRequestHandler(IStartCalibrationsRequestHandler handler)
        {
            // The handler interface is plural (Calibrations) while the request code is
            // StartCalibration; this line alone sets the pairing, and the same holds for pause and
            // resume below.
            var request = (byte)RequestCommands.StartCalibration;

            return RegisterRequestHandler(request, handler);
        }
  
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterPauseCalibrationsRequestHandler(IPauseCalibrationsRequestHandler handler)
        {
            // Pause uses its own code, PauseCalibration, separate from start and resume, so each
            // of the three calibration handlers must be registered on its own.
            var request = (byte)RequestCommands.PauseCalibration;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterResumeCalibrationsRequestHandler(IResumeCalibrationsRequestHandler handler)
        {
            var request = (byte)RequestCommands.ResumeCalibration;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetOperatorsRequestHandler(IGetOperatorsRequestHandler handler)
        {
            var request = (byte)RequestCommands.GetOperators;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterAddOperatorRequestHandler(IAddOperatorRequestHandler handler)
        {
            var request = (byte)RequestCommands.AddOperator;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetProjectsRequestHandler(IGetProjectsRequestHandler handler)
        {
            var request = (byte)RequestCommands.GetProjects;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetLoadSampleWorkflowScreenRequestHandler(IGetLoadSampleWorkflowScreenRequestHandler handler)
        {
            // The Screen suffix appears only on the handler side; the request code is the workflow
            // code GetLoadSampleWorkflow, and the trim, clean and reinstall registrations follow
            // the same naming.
            var request = (byte)RequestCommands.GetLoadSampleWorkflow;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetTrimSampleWorkflowScreenRequestHandler(IGetTrimSampleWorkflowScreenRequestHandler handler)
        {
            var request = (byte)RequestCommands.GetTrimSampleWorkflow;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetVerifyLoadWorkflowScreenRequestHandler(IGetVerifyLoadWorkflowScreenRequestHandler handler)
        {
            // The verify-load handler is registered under GetFinalSampleReviewWorkflow.
            // RequestCommands has no verify-load code.
            var request = (byte)RequestCommands.GetFinalSampleReviewWorkflow;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean1WorkflowScreenRequestHandler(IGetClean1WorkflowScreenRequestHandler handler)
        {
            // Clean1 to Clean4 each have their own code and handler type, so registering one of
            // them leaves the other three unbound.
            var request = (byte)RequestCommands.GetClean1Workflow;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean2WorkflowScreenRequestHandler(IGetClean2WorkflowScreenRequestHandler handler)
        {
            var request = (byte)RequestCommands.GetClean2Workflow;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean3WorkflowScreenRequestHandler(IGetClean3WorkflowScreenRequestHandler handler)
        {
            var request = (byte)RequestCommands.GetClean3Workflow;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean4WorkflowScreenRequestHandler(IGetClean4WorkflowScreenRequestHandler handler)
        {
            var request = (byte)RequestCommands.GetClean4Workflow;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetReinstallGeometryWorkflowScreenRequestHandler(IGetReinstallGeometryWorkflowScreenRequestHandler handler)
        {
            // The reinstall-geometry handler is bound to GetReinstallGeometryWorkflow, again
            // dropping the Screen suffix of its handler type.
            var request = (byte)RequestCommands.GetReinstallGeometryWorkflow;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterStartMethodRequestHandler(IStartMethodRequestHandler handler)
        {
            // StartMethod is registered the same way as the screen requests; nothing here ties it
            // to the MethodResults event sent by NotifyMethodRunResultAsync.
            var request = (byte)RequestCommands.StartMethod;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetRheoGuideDtoBundlesRequestHandler(IGetRheoGuideDtoBundleRequestHandler handler)
        {
            // Uses code 21, the highest request code.
            var request = (byte)RequestCommands.GetRheoGuideDtoBundle;

            return RegisterRequestHandler(request, handler);
        }
        #endregion
    }
}
