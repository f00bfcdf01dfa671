/*
 * Publishes a fixed catalogue of shared, read-only error values, each pairing one code from
 * ErrorCodesEnum with a default message. The values are grouped into regions for processing,
 * maintenance, systemics and central-logic errors, plus a trailing communications error. Because
 * ErrorCodeDetails has no setters beyond its constructor, one instance can be handed out to every
 * caller. Callers that need detail call AppendToErrorMessage, which yields a separate instance and
 * leaves the catalogue entry unchanged.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes
{
    /// <summary>
    /// The static fields are initialised together, in textual order, before first use; none reads
    /// another, so reordering them changes nothing.
    /// </summary>
    public static class ErrorCodes
    {
        #region ProcessingErrorCodes

        /// <summary>
        /// Equality includes the message, so an appended copy of this entry no longer equals it;
        /// compare ErrorCode when only the kind of failure matters.
        /// </summary>
        public static readonly ErrorCodeDetails InvalidArgument = new ErrorCodeDetails(ErrorCodesEnum.InvalidArgument, "Argument is invalid.");

        public static readonly ErrorCodeDetails ProcedureNotFound = new ErrorCodeDetails(ErrorCodesEnum.ProcedureNotFound, "Procedure file is not found.");

        public static readonly ErrorCodeDetails InvalidProcedure = new ErrorCodeDetails(ErrorCodesEnum.InvalidProcedure, "Invalid Procedure file.");

        public static readonly ErrorCodeDetails NoStepsFoundInProcedure = new ErrorCodeDetails(ErrorCodesEnum.NoStepsFoundInProcedure, "No steps found in Procedure file.");

        public static readonly ErrorCodeDetails GeometryCalibrationSchedulerFileNotFound = new ErrorCodeDetails(ErrorCodesEnum.GeometryCalibrationSchedulerFileNotFound, "Geometry Calibration Scheduler file is not found.");

        public static readonly ErrorCodeDetails NoActiveGeometryFound = new ErrorCodeDetails(ErrorCodesEnum.NoActiveGeometryFound, "No active geometry found. Is geometry installed properly?");

        public static readonly ErrorCodeDetails UnExpectedException = new ErrorCodeDetails(ErrorCodesEnum.UnExpectedException, "Unexpected exception occured.");

        public static readonly ErrorCodeDetails DirectoryAccessError = new ErrorCodeDetails(ErrorCodesEnum.DirectoryAccessError, "Unable to access the directory. Please check if the directory exists, ensure there are no network issues, and verify you have the necessary permissions.");

        public static readonly ErrorCodeDetails MethodNotFound = new ErrorCodeDetails(ErrorCodesEnum.MethodNotFound, "Method is not found.");

        public static readonly ErrorCodeDetails FileNotFound = new ErrorCodeDetails(ErrorCodesEnum.FileNotFound, "File is not found.");

        /// <summary>
        /// The field is named after the stream-end condition, but the entry is only a code and a
        /// message, with no exception attached.
        /// </summary>
        public static readonly ErrorCodeDetails EndOfStreamException = new ErrorCodeDetails(ErrorCodesEnum.EndOfStreamException, "Unable to read beyond the end of the stream.");

        public static readonly ErrorCodeDetails FailedToUpdateZeroGapCalibrationDate = new ErrorCodeDetails(ErrorCodesEnum.FailedToUpdateZeroGapCalibrationDate, "Unable to update zero gap calibration date to the scheduler file.");

        #endregion ProcessingErrorCodes

        #region Maintenance Error Codes
        /// <summary>
        /// The field name's capitalisation differs from the enum member UnknownCalibration it
        /// wraps; references must use the field spelling.
        /// </summary>
        public static readonly ErrorCodeDetails UnKnownCalibration = new ErrorCodeDetails(ErrorCodesEnum.UnknownCalibration, "Requested Calibration type is not known or implemented.");

        #endregion Maintenance Error Codes

        #region SystemicsErrorCodes

        public static readonly ErrorCodeDetails UnableToReadTemperature = new ErrorCodeDetails(ErrorCodesEnum.UnableToReadTemperature, "Unable to read temperature.");

        public static readonly ErrorCodeDetails UnableToSetTemperature = new ErrorCodeDetails(ErrorCodesEnum.UnableToSetTemperature, "Unable to set temperature.");

        public static readonly ErrorCodeDetails FailedToAddNewOperator = new ErrorCodeDetails(ErrorCodesEnum.FailedToAddNewOperator, "Unable to add new operator.");

        public static readonly ErrorCodeDetails FailedToGetOperators = new ErrorCodeDetails(ErrorCodesEnum.FailedToGetOperators, "Unable to get operators.");

        public static readonly ErrorCodeDetails FailedToGetProjects = new ErrorCodeDetails(ErrorCodesEnum.FailedToGetProjects, "Unable to get projects.");

        /// <summary>
        /// Shares its opening words with FailedToAddNewOperator but carries a distinct code, so the
        /// two never compare equal.
        /// </summary>
        public static readonly ErrorCodeDetails OperatorAlreadyExists = new ErrorCodeDetails(ErrorCodesEnum.OperatorAlreadyExists, "Unable to add new operator. The operator already exists.");

        public static readonly ErrorCodeDetails InvalidOperatorName = new ErrorCodeDetails(ErrorCodesEnum.InvalidOperatorName, "Invalid operator name.");

        public static readonly ErrorCodeDetails WorkflowNotFound = new ErrorCodeDetails(ErrorCodesEnum.WorkflowNotFound, "Workflow is not found.");

        public static readonly ErrorCodeDetails NoGapFoundForGeometry = new ErrorCodeDetails(ErrorCodesEnum.NoGapFoundForGeometry, "Gap is not found for the selected geometry.");

        /// <summary>
        /// This entry names an outcome rather than a failure, yet it is built and compared the same
        /// way as the others.
        /// </summary>
        public static readonly ErrorCodeDetails Cancelled = new ErrorCodeDetails(ErrorCodesEnum.Cancelled, "The operation is cancelled.");

        #endregion SystemicsErrorCodes

        #region CentralLogicErrorCodes

        /// <summary>
        /// The field name and the enum member differ: this entry carries
        /// ErrorCodesEnum.InstrumentError, which is what equality and any code-based check will
        /// see.
        /// </summary>
        public static readonly ErrorCodeDetails InstrumentCreationFailedError = new ErrorCodeDetails(ErrorCodesEnum.InstrumentError, "Failed to create instrument object.");

        public static readonly ErrorCodeDetails FailedToRunMethod = new ErrorCodeDetails(ErrorCodesEnum.FailedToRunMethod, "Failed to run the method and its procedure");

        public static readonly ErrorCodeDetails InvalidDocument = new ErrorCodeDetails(ErrorCodesEnum.InvalidDocument, "Invalid method or result document.");

        public static readonly ErrorCodeDetails DocumentValidationFailed = new ErrorCodeDetails(ErrorCodesEnum.DocumentValidationFailed, "Failed to validate the document.");

        /// <summary>
        /// This message and several of its neighbours have no closing period, so appending "x.tat"
        /// yields "Invalid path for Analysis Template x.tat".
        /// </summary>
        public static readonly ErrorCodeDetails InvalidAnalysisTemplatePath = new ErrorCodeDetails(ErrorCodesEnum.InvalidAnalysisTemplatePath, "Invalid path for Analysis Template");

        public static readonly ErrorCodeDetails InvalidReportTemplatePath = new ErrorCodeDetails(ErrorCodesEnum.InvalidReportTemplatePath, "Invalid path for Report Template");

        public static readonly ErrorCodeDetails InvalidControlChartPath = new ErrorCodeDetails(ErrorCodesEnum.InvalidControlChartPath, "Invalid path for Control Chart");

        public static readonly ErrorCodeDetails InvalidRunFileLocation = new ErrorCodeDetails(ErrorCodesEnum.InvalidRunFileLocation, "Invalid file location for running a method.");

        public static readonly ErrorCodeDetails NoAnalysisRecordFound = new ErrorCodeDetails(ErrorCodesEnum.NoAnalysisRecordFound, "No record found for analysis.");

        public static readonly ErrorCodeDetails MethodRunNotCompleted = new ErrorCodeDetails(ErrorCodesEnum.MethodRunNotCompleted, "The method run is not completed or unsuccessful");

        #endregion CentralLogicErrorCodes

        /// <summary>
        /// Sits outside every region; its message refers the reader to a log rather than describing
        /// the failure itself.
        /// </summary>
        public static readonly ErrorCodeDetails CommsError = new ErrorCodeDetails(ErrorCodesEnum.CommsError, "There is a communications error. Check Trios log for details.");


    }
}
