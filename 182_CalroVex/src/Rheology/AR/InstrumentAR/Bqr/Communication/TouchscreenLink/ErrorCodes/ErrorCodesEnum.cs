/*
 * Error codes reported over the touchscreen link, numbered from 1.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes
{
    /// <summary>
    /// No member has the value 0, so default(ErrorCodesEnum) has no name.
    /// </summary>
    public enum ErrorCodesEnum
    {
        InvalidArgument = 1,
        ProcedureNotFound = 2,
        InvalidProcedure = 3,
        NoStepsFoundInProcedure = 4,
        GeometryCalibrationSchedulerFileNotFound = 5,
        NoActiveGeometryFound = 6,
        UnExpectedException = 7,
        DirectoryAccessError = 8,
        FileNotFound = 9,
        MethodNotFound = 10,
        EndOfStreamException = 11,
        FailedToUpdateZeroGapCalibrationDate = 12,
        UnknownCalibration = 13,
        UnableToReadTemperature = 14,
        UnableToSetTemperature = 15,
        ZeroGapCalibrationError = 16,
        FailedToAddNewOperator = 17,
        FailedToGetOperators = 18,
        FailedToGetProjects = 19,
        OperatorAlreadyExists = 20,
        InvalidOperatorName = 21,
        WorkflowNotFound = 22,
        NoGapFoundForGeometry = 23,
        Cancelled = 24,
        InstrumentError = 25,
        FailedToRunMethod = 26,
        InvalidDocument = 27,
        InvalidAnalysisTemplatePath = 28,
        InvalidReportTemplatePath = 29,
        InvalidControlChartPath = 30,
        InvalidRunFileLocation = 31,
        NoAnalysisRecordFound = 32,
        MethodRunNotCompleted = 33,
        CommsError = 34,
        /// <summary>
        /// A new code given a number already in use becomes an alias of that member, not a separate
        /// code.
        /// </summary>
        DocumentValidationFailed = 35,
        /// <summary>
        /// Alias of ZeroGapCalibrationError with the value 16; the two names compare equal.
        /// </summary>
        ZeroGapCalibrationFailed = ZeroGapCalibrationError
    }
}
