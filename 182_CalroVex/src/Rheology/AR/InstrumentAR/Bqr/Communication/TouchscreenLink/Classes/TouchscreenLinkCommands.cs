/*
 * Numeric command codes for the touchscreen link, split into request codes and send codes.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes
{
    /// <summary>
    /// Backed by short; Unknown is 0, so an unset value reads as Unknown.
    /// </summary>
    public enum RequestCommands : short
    {
        GetMethods = 1,
        MethodWorkflowInformation = 2,
        GetRequiredGeometryCalibrations = 3,
        StartCalibration = 4,
        GetSampleDetails = 5,
        AddOperator = 6,
        StartMethod = 7,
        GetMethodDetails = 8,
        PauseCalibration = 9,
        ResumeCalibration = 10,
        GetOperators = 11,
        GetProjects = 12,
        GetLoadSampleWorkflow = 13,
        GetTrimSampleWorkflow = 14,
        GetFinalSampleReviewWorkflow = 15,
        GetClean1Workflow = 16,
        GetClean2Workflow = 17,
        GetClean3Workflow = 18,
        GetClean4Workflow = 19,
        GetReinstallGeometryWorkflow = 20,
        GetRheoGuideDtoBundle = 21,
        Unknown = 0,
        /// <summary>
        /// These aliases take the value of the member they name, so both names map to the same
        /// code.
        /// </summary>
        GetMethodWorkflowInformation = MethodWorkflowInformation,
        GetOperatorsOnPc = GetOperators,
        PauseCalibrationRequest = PauseCalibration
    }

    /// <summary>
    /// Numbered from 1 like the request codes, so the same number means different things in each
    /// enum.
    /// </summary>
    public enum SendCommands : short
    {
        CalibrationStatus = 1,
        MethodResults = 2,
        GeometryChangedEvent = 3
    }
}
