/*
 * Contract of the touchscreen link. Callers plug in one handler per incoming request kind through
 * the Register methods, and push events out through the Notify methods. Every Register method
 * takes its own marker handler type and returns a TouchscreenLinkRegisterRequestHandlerResponse,
 * so the outcome of a registration comes back as a value. Each Notify method is asynchronous and
 * takes a timeout in milliseconds plus a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults;
using CalibrationResults = CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration.GeometryCalibrationStatus;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces
{
    public interface ITouchscreenLink
    {
        /// <summary>
        /// The parameter type fixes which request kind the handler serves, so passing a handler of
        /// another kind does not compile.
        /// </summary>
        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetMethodsRequestHandler(IGetMethodsRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetMethodDetailsRequestHandler(IGetMethodDetailsRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterMethodWorkflowInformationRequestHandler(IMethodWorkflowInformationRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetRequiredGeometryCalibrationsRequestHandler(IGetRequiredGeometryCalibrationsRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterStartCalibrationsRequestHandler(IStartCalibrationsRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterPauseCalibrationsRequestHandler(IPauseCalibrationsRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterResumeCalibrationsRequestHandler(IResumeCalibrationsRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetOperatorsRequestHandler(IGetOperatorsRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterAddOperatorRequestHandler(IAddOperatorRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetProjectsRequestHandler(IGetProjectsRequestHandler handler);

        /// <summary>
        /// The workflow screen registrations run from load sample through reinstall geometry, one
        /// for each screen handler interface.
        /// </summary>
        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetLoadSampleWorkflowScreenRequestHandler(IGetLoadSampleWorkflowScreenRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetTrimSampleWorkflowScreenRequestHandler(IGetTrimSampleWorkflowScreenRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetVerifyLoadWorkflowScreenRequestHandler(IGetVerifyLoadWorkflowScreenRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean1WorkflowScreenRequestHandler(IGetClean1WorkflowScreenRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean2WorkflowScreenRequestHandler(IGetClean2WorkflowScreenRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean3WorkflowScreenRequestHandler(IGetClean3WorkflowScreenRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetClean4WorkflowScreenRequestHandler(IGetClean4WorkflowScreenRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetReinstallGeometryWorkflowScreenRequestHandler(IGetReinstallGeometryWorkflowScreenRequestHandler handler);

        TouchscreenLinkRegisterRequestHandlerResponse RegisterStartMethodRequestHandler(IStartMethodRequestHandler handler);

        /// <summary>
        /// This returns Task&lt;bool&gt;, while the other two notifications return
        /// ValueTask&lt;bool&gt;. A ValueTask should be awaited only once, so callers must not
        /// await those results twice.
        /// </summary>
        Task<bool> NotifyGeometryChangedAsync(int timeoutInMs, CancellationToken cancellationToken);

        ValueTask<bool> NotifyCalibrationStatusChangedAsync(GeometryCalibrationStatus requiredGeometryCalibrations, int timeoutInMs, CancellationToken cancellationToken);

        ValueTask<bool> NotifyMethodRunResultAsync(MethodResultsModel result, int timeoutInMs, CancellationToken cancellationToken);

        /// <summary>
        /// Registers the RheoGuide DTO bundle handler in the same way as the other Register
        /// methods, although it is declared after the notify methods.
        /// </summary>
        TouchscreenLinkRegisterRequestHandlerResponse RegisterGetRheoGuideDtoBundlesRequestHandler(IGetRheoGuideDtoBundleRequestHandler handler);
    }
}
