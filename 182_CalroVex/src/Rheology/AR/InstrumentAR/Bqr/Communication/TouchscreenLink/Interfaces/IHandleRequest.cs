using System.Threading;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces
{
    /// <summary>
    /// Each handler returns either a command event or an error, and must observe the cancellation
    /// token. The link calls the handler registered for the matching request code.
    /// </summary>
    public interface IGetMethodsRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Returns the details of the method identified by labPlanId.
    /// </summary>
    public interface IGetMethodDetailsRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(string labPlanId, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Returns the workflow information for the method identified by labPlanId.
    /// </summary>
    public interface IMethodWorkflowInformationRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(string labPlanId, CancellationToken cancellationToken);
    }

    /// <summary>
    /// When skipDateCheck is true, the calibration schedule dates are not used to decide which
    /// calibrations are required.
    /// </summary>
    public interface IGetRequiredGeometryCalibrationsRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(bool skipDateCheck, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Starts the required geometry calibrations.
    /// </summary>
    public interface IStartCalibrationsRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Pauses the calibrations that are running.
    /// </summary>
    public interface IPauseCalibrationsRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Resumes calibrations that were paused.
    /// </summary>
    public interface IResumeCalibrationsRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Returns the list of operators.
    /// </summary>
    public interface IGetOperatorsRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Adds an operator. Duplicate or invalid names map to the OperatorAlreadyExists and
    /// InvalidOperatorName error codes.
    /// </summary>
    public interface IAddOperatorRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(string operatorName, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Returns the list of projects.
    /// </summary>
    public interface IGetProjectsRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Returns the load sample workflow screen for the method identified by labPlanId.
    /// </summary>
    public interface IGetLoadSampleWorkflowScreenRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(string labPlanId, CancellationToken cancellationToken);
    }

    /// <summary>
    /// The workflow screen handlers below take whether a geometry is installed, since that changes
    /// the screen returned.
    /// </summary>
    public interface IGetTrimSampleWorkflowScreenRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(bool geometryInstalled, CancellationToken cancellationToken);
    }

    public interface IGetVerifyLoadWorkflowScreenRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(bool geometryInstalled, CancellationToken cancellationToken);
    }

    public interface IGetClean1WorkflowScreenRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(bool geometryInstalled, CancellationToken cancellationToken);
    }

    public interface IGetClean2WorkflowScreenRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(bool geometryInstalled, CancellationToken cancellationToken);
    }

    public interface IGetClean3WorkflowScreenRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(bool geometryInstalled, CancellationToken cancellationToken);
    }

    public interface IGetClean4WorkflowScreenRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(bool geometryInstalled, CancellationToken cancellationToken);
    }

    public interface IGetReinstallGeometryWorkflowScreenRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) Handle(bool geometryInstalled, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Starts a standard, BQR or analysis method from the file at filePath.
    /// </summary>
    public interface IStartMethodRequestHandler
    {
        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) StartStandardMethod(string filePath, CancellationToken cancellationToken);

        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) StartBqrMethod(string filePath, CancellationToken cancellationToken);

        (CommandEvent? DataRequestEvent, ErrorCodeDetails Error) StartAnalysisMethod(string filePath, CancellationToken cancellationToken);
    }
}
