/*
 * Holds only compile-time string constants that DMA REST request handling shares: a facility name,
 * error identifiers, a JSON result marker and one command string per REST operation. Because every
 * member is const, each value is copied into the assemblies that use it when they are compiled.
 * Changing a value therefore reaches a caller only after that caller is rebuilt. The error strings
 * repeat many of the values in HrRestRequestCenterConstants, while the command strings carry a DMA
 * segment that the HR ones lack.
 */
namespace CalroVex.Common.PublicInterfaces.RestApi
{
    /// <summary>
    /// Request center <c>Request</c> strings and optional error identifiers for DMA REST.
    /// Keep in sync with <c>DmaInstrument.RequestCenter_Connect</c> and related actions.
    /// </summary>
    public static class DmaRestRequestCenterConstants
    {
        /// <summary>
        /// Facility name for DMA REST; it differs from FacilityHrRest ("HR_REST"), which is how the
        /// two instrument families stay apart under one facility field.
        /// </summary>
        public const string FacilityDmaRest = "DMA_REST";
        /// <summary>
        /// Each error identifier below is string-equal to the HR constant of the same name where
        /// one exists, so one comparison against "INSTRUMENT_OFFLINE" matches both instruments.
        /// </summary>
        public const string ErrorInstrumentOffline = "INSTRUMENT_OFFLINE";
        public const string ErrorWrongInstrument = "INVALID_INSTRUMENT_TYPE";
        public const string ErrorNotImplemented = "NOT_IMPLEMENTED";
        public const string ErrorInvalidParameter = "INVALID_PARAMETER";
        public const string ErrorOutOfRange = "OUT_OF_RANGE";
        public const string ErrorUiUnavailable = "UI_UNAVAILABLE";
        public const string ErrorInternal = "INTERNAL_ERROR";
        public const string ErrorStateTransitionNotAllowed = "STATE_TRANSITION_NOT_ALLOWED";
        public const string ErrorTimeout = "TIMEOUT";
        public const string ErrorFeatureNotSupported = "FEATURE_NOT_SUPPORTED";
        /// <summary>
        /// NO_EXPERIMENT has a DMA form, but HR-only codes such as NO_PROCEDURE or INSTRUMENT_BUSY
        /// have no DMA counterpart here.
        /// </summary>
        public const string ErrorNoExperiment = "NO_EXPERIMENT";

        /// <summary>
        /// JSON success payload from <c>dmaRestService</c> — header <c>RequestInfoEx</c> value.
        /// </summary>
        public const string InfoExJsonResult = "DMA_REST_JSON_RESULT";

        /// <summary>
        /// Command strings follow VERB_DMA_SUBJECT, for example GET_DMA_GEOMETRY against HR's
        /// GET_GEOMETRY, so a DMA command never equals an HR command string.
        /// </summary>
        public const string CmdGetStatus = "GET_DMA_STATUS";
        /// <summary>Execution state, motor running, active errors; prefer over status when UI update is throttled.</summary>
        public const string CmdGetLightweightStatus = "GET_DMA_LIGHTWEIGHT_STATUS";
        public const string CmdGetErrors = "GET_DMA_ERRORS";
        public const string CmdGetMotorStatus = "GET_DMA_MOTOR_STATUS";
        /// <summary>
        /// Motor mode is set with a POST here, whereas the HR rotation motor mode uses
        /// PUT_ROTATION_MOTOR_MODE; the verb prefix is part of the value and must match exactly.
        /// </summary>
        public const string CmdPostMotorMode = "POST_DMA_MOTOR_MODE";
        public const string CmdPutMotorAbsolutePosition = "PUT_DMA_MOTOR_ABSOLUTE_POSITION";
        public const string CmdPutMotorPreload = "PUT_DMA_MOTOR_PRELOAD";
        public const string CmdGetTemperature = "GET_DMA_TEMPERATURE";
        public const string CmdPutTemperature = "PUT_DMA_TEMPERATURE";
        public const string CmdGetCoolingGas = "GET_DMA_COOLING_GAS";
        public const string CmdPutCoolingGas = "PUT_DMA_COOLING_GAS";
        public const string CmdGetGeometry = "GET_DMA_GEOMETRY";
        public const string CmdGetGeometryAvailable = "GET_DMA_GEOMETRY_AVAILABLE";
        public const string CmdPostGeometryCreate = "POST_DMA_GEOMETRY_CREATE";
        public const string CmdPostGeometryDelete = "POST_DMA_GEOMETRY_DELETE";
        public const string CmdPutGeometry = "PUT_DMA_GEOMETRY";
        /// <summary>
        /// PUT and PATCH on geometry are separate strings, so whatever matches on them sees two
        /// distinct commands, not one command with two verbs.
        /// </summary>
        public const string CmdPatchGeometry = "PATCH_DMA_GEOMETRY";
        public const string CmdGetExperiment = "GET_DMA_EXPERIMENT";
        public const string CmdPostProcedureLoad = "POST_DMA_PROCEDURE_LOAD";
        public const string CmdGetProcedure = "GET_DMA_PROCEDURE";
        public const string CmdPatchProcedureOverride = "PATCH_DMA_PROCEDURE_OVERRIDE";
        public const string CmdGetSampleInfo = "GET_DMA_SAMPLE_INFO";
        public const string CmdPutSampleInfo = "PUT_DMA_SAMPLE_INFO";
        public const string CmdGetSampleDimensions = "GET_DMA_SAMPLE_DIMENSIONS";
        public const string CmdPutSampleDimensions = "PUT_DMA_SAMPLE_DIMENSIONS";
    }
}
