/*
 * Marker interfaces, one per touchscreen request kind, each adding nothing to IRequestHandler. The
 * separate types let each Register method on ITouchscreenLink accept only a handler of its own
 * kind. A handler for the wrong request therefore fails at compile time.
 */
using System.Threading;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces
{
    /// <summary>
    /// Each of the twenty interfaces here is accepted by exactly one Register method of
    /// ITouchscreenLink.
    /// </summary>
    public interface IGetMethodsRequestHandler : IRequestHandler
    {
    }

    public interface IGetMethodDetailsRequestHandler : IRequestHandler
    {
    }

    public interface IMethodWorkflowInformationRequestHandler : IRequestHandler
    {
    }

    public interface IGetRequiredGeometryCalibrationsRequestHandler : IRequestHandler
    {
    }

    public interface IStartCalibrationsRequestHandler : IRequestHandler
    {
    }

    public interface IPauseCalibrationsRequestHandler : IRequestHandler
    {
    }

    public interface IResumeCalibrationsRequestHandler : IRequestHandler
    {
    }

    public interface IGetOperatorsRequestHandler : IRequestHandler
    {
    }

    public interface IAddOperatorRequestHandler : IRequestHandler
    {
    }

    public interface IGetProjectsRequestHandler : IRequestHandler
    {
    }

    /// <summary>
    /// The workflow screen handlers give one interface to each WorkflowScreen value from LoadSample
    /// through Reinstall.
    /// </summary>
    public interface IGetLoadSampleWorkflowScreenRequestHandler : IRequestHandler
    {
    }

    public interface IGetTrimSampleWorkflowScreenRequestHandler : IRequestHandler
    {
    }

    public interface IGetVerifyLoadWorkflowScreenRequestHandler : IRequestHandler
    {
    }

    public interface IGetClean1WorkflowScreenRequestHandler : IRequestHandler
    {
    }

    public interface IGetClean2WorkflowScreenRequestHandler : IRequestHandler
    {
    }

    public interface IGetClean3WorkflowScreenRequestHandler : IRequestHandler
    {
    }

    public interface IGetClean4WorkflowScreenRequestHandler : IRequestHandler
    {
    }

    public interface IGetReinstallGeometryWorkflowScreenRequestHandler : IRequestHandler
    {
    }

    public interface IStartMethodRequestHandler : IRequestHandler
    {
    }

    /// <summary>
    /// Returns the RheoGuide DTO bundle.
    /// </summary>
    public interface IGetRheoGuideDtoBundleRequestHandler : IRequestHandler
    {
    }
}
