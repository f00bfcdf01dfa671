using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults;
using CalibrationResults = CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration.GeometryCalibrationStatus;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Facades
{
    public partial class TouchscreenLinkFacade : ITouchscreenLink
    {
        #region [ ITouchscreenLink ]

        /// <summary>
        /// Forwards to the calibration status sender unchanged.
        /// </summary>
        public ValueTask<bool> NotifyCalibrationStatusChangedAsync(GeometryCalibrationStatus requiredGeometryCalibrations, int timeoutInMs, CancellationToken cancellationToken)
        { 
            return SendCalibrationStatusAsync(requiredGeometryCalibrations, timeoutInMs, cancellationToken);
        }

        /// <summary>
        /// Forwards to the method result sender unchanged.
        /// </summary>
        public ValueTask<bool> NotifyMethodRunResultAsync(MethodResultsModel result, int timeoutInMs, CancellationToken cancellationToken)
        {
            return SendMethodResultsAsync(result, timeoutInMs, cancellationToken);
        }


        public TouchscreenLinkRegisterRequestHandlerResponse RegisterGetMethodsRequestHandler(IGetMethodsRequestHandler handler)
        {
            // The short request code is cast to byte. This holds because all request codes fit in
            // one byte.
            var request = (byte)RequestCommands.GetMethods;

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
            var request = (byte)RequestCommands.StartCalibration;

            return RegisterRequestHandler(request, handler);
        }
  
        public TouchscreenLinkRegisterRequestHandlerResponse RegisterPauseCalibrationsRequestHandler(IPauseCalibrationsRequestHandler handler)
        {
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
            var request = (byte)RequestCommands.GetReinstallGeometryWorkflow;

            return RegisterRequestHandler(request, handler);
        }

        public TouchscreenLinkRegisterRequestHandlerResponse RegisterStartMethodRequestHandler(IStartMethodRequestHandler handler)
        {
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
