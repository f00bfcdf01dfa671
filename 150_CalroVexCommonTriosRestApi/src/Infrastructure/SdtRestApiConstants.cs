/*
 * Holds the SDT names for queue and instrument facilities, commands, InfoEx flags and error codes,
 * plus the backend-unavailable message. The members are public const, so C# copies each value into
 * every assembly that references it at compile time. A changed value only reaches those callers
 * after they are rebuilt. Several command values are shared, such as GET_STATUS for both queue and
 * instrument status, so the string alone does not say which facility it addresses.
 */
namespace CalroVex.Common.TriosRestApi.Infrastructure
{
    /// <summary>
    /// Constants for SDT REST API commands, facility names, and sample modes.
    /// </summary>
    public static class SdtRestApiConstants
    {
        // Queue types
        public const string DefaultQueueType = "running";
        /// <summary>
        /// These are the same lower-case values as the DSC and TGA queue types.
        /// </summary>
        public const string DesignQueueType = "design";

        // Queue/status facilities
        public const string FacilitySdtQueue = "SDT_QUEUE";
        public const string FacilitySdtStatus = "SDT_STATUS";
        public const string FacilitySdtErrors = "SDT_ERRORS";
        /// <summary>
        /// These three carry no SDT prefix and match the TGA values character for character.
        /// AutoSampler also matches the DSC one, so these facility names are the same across
        /// instruments.
        /// </summary>
        public const string FacilityAutoSampler = "AutoSampler";
        public const string FacilityTransducer = "Transducer";
        public const string FacilityPcu = "PCU";

        // Gas delivery facility
        public const string FacilityGas = "SDT_GAS";

        // Sample mode facility
        public const string FacilitySdtSampleMode = "SDT_SAMPLE_MODE";

        // Queue / status
        public const string CommandListExperiments = "LIST_EXPERIMENTS";
        public const string CommandAddExperiment = "ADD_EXPERIMENT";
        public const string CommandMoveExperiment = "MOVE_EXPERIMENT";
        public const string CommandRemoveExperiment = "REMOVE_EXPERIMENT";
        /// <summary>
        /// This has the same value as CommandGetStatus, so code that compares command strings
        /// cannot tell the two apart.
        /// </summary>
        public const string CommandGetQueueStatus = "GET_STATUS";
        public const string CommandLoadSequence = "LOAD_SEQUENCE";
        public const string CommandValidateQueue = "VALIDATE_QUEUE";
        public const string CommandValidateExperimentDefinition = "VALIDATE_EXPERIMENT_DEFINITION";
        public const string CommandValidateQueuedExperiment = "VALIDATE_QUEUED_EXPERIMENT";
        public const string CommandGetExperimentDetails = "GET_EXPERIMENT_DETAILS";
        public const string CommandAddFromSequence = "ADD_FROM_SEQUENCE";
        public const string CommandAddNewExperiments = "ADD_NEW_EXPERIMENTS";
        public const string CommandModifyExperiment = "MODIFY_EXPERIMENT";

        // Instrument status / errors
        public const string CommandGetStatus = "GET_STATUS";
        public const string CommandGetInstrumentErrors = "GET_INSTRUMENT_ERRORS";
        /// <summary>
        /// Despite its place in this group, this is a facility name, the SDT counterpart of the DSC
        /// DSC_REFERENCE_PANS value.
        /// </summary>
        public const string FacilitySdtReferencePans = "SDT_REFERENCE_PANS";

        // Sample mode
        public const string CommandGetSampleMode = "GET_SAMPLE_MODE";
        /// <summary>
        /// These are the only sample-mode commands among the DSC, TGA and SDT constant classes.
        /// </summary>
        public const string CommandSetSampleMode = "SET_SAMPLE_MODE";

        // Reference pans
        public const string CommandGetReferencePans = "GET_REFERENCE_PANS";
        public const string CommandPutReferencePans = "PUT_REFERENCE_PANS";
        public const string CommandDeleteReferencePan = "DELETE_REFERENCE_PAN";

        /// <summary>InfoEx flag on PUT reference pans.</summary>
        public const string InfoExReplaceEntireReferencePans = "REPLACE_ENTIRE_REFERENCE_PANS";

        // Sample / reference pan load-unload
        public const string CommandLoadSamplePan = "LOAD_SAMPLE_PAN";
        /// <summary>
        /// SDT has load and unload commands for both sample and reference pans, as DSC does. TGA
        /// has only the sample pan pair plus PAN_FRONT.
        /// </summary>
        public const string CommandUnloadSamplePan = "UNLOAD_SAMPLE_PAN";
        public const string CommandLoadRefPan = "LOAD_REF_PAN";
        public const string CommandUnloadRefPan = "UNLOAD_REF_PAN";

        // Autosampler
        public const string CommandGetAutosamplerStatus = "GET_AUTOSAMPLER_STATUS";
        public const string CommandGetAutosamplerSettings = "GET_AUTOSAMPLER_SETTINGS";
        public const string CommandUpdateAutosamplerSettings = "UPDATE_AUTOSAMPLER_SETTINGS";
        /// <summary>
        /// The tare and pre-weigh commands match the TGA strings and have no DSC counterpart.
        /// </summary>
        public const string CommandGetTarePans = "GET_TARE_PANS";
        public const string CommandStartTarePans = "START_TARE_PANS";
        public const string CommandGetPreWeighPans = "GET_PRE_WEIGH_PANS";
        public const string CommandStartPreWeighPans = "START_PRE_WEIGH_PANS";
        /// <summary>
        /// SDT defines both reset and park. DSC defines only park, and TGA only reset.
        /// </summary>
        public const string CommandResetAutosampler = "RESET_AUTOSAMPLER";
        public const string CommandParkAutosampler = "PARK_AUTOSAMPLER";

        // Furnace
        public const string CommandFurnaceControl = "FURNACE_CONTROL";

        /// <summary>InfoEx flag marking asynchronous thermal motion.</summary>
        public const string InfoExThermalRestMotionAsync = "THERMAL_REST_MOTION_ASYNC";

        // Gas Delivery
        public const string CommandGetGasStatus = "GET_GAS_STATUS";
        /// <summary>
        /// The gas command strings equal the TGA ones. Only the facility differs: SDT_GAS here
        /// against TGA_GAS.
        /// </summary>
        public const string CommandSelectGas = "SELECT_GAS";
        public const string CommandSetGasFlowRate = "SET_GAS_FLOW_RATE";

        // Error codes
        public const string ErrorInstrumentBusy = "INSTRUMENT_BUSY";
        public const string ErrorAutosamplerInMotion = "AUTOSAMPLER_IN_MOTION";
        /// <summary>
        /// The enable-conflict code also exists for DSC, and the furnace-in-motion code for TGA.
        /// SDT is the only one of the three with both.
        /// </summary>
        public const string ErrorAutosamplerEnableConflict = "AUTOSAMPLER_ENABLE_CONFLICT";
        public const string ErrorFurnaceInMotion = "FURNACE_IN_MOTION";
        public const string ErrorOperationInProgress = "OPERATION_IN_PROGRESS";
        public const string ErrorInvalidParameter = "INVALID_PARAMETER";
        public const string ErrorExperimentNotFound = "EXPERIMENT_NOT_FOUND";
        public const string ErrorSequenceNotFound = "SEQUENCE_NOT_FOUND";
        public const string ErrorFeatureNotSupported = "FEATURE_NOT_SUPPORTED";
        public const string ErrorBackendNotAvailable = "BACKEND_NOT_AVAILABLE";
        public const string ErrorInstrumentOffline = "INSTRUMENT_OFFLINE";
        public const string ErrorCommunication = "COMMUNICATION_ERROR";
        public const string ErrorTimeout = "TIMEOUT";
        public const string ErrorInternal = "INTERNAL_ERROR";

        /// <summary>Error code: could not save tray positions.</summary>
        public const string ErrorTrayPersistFailed = "TRAY_PERSIST_FAILED";

        /// <summary>
        /// This is the human-readable text. The matching machine-readable code is
        /// ErrorBackendNotAvailable.
        /// </summary>
        public const string MessageSdtBackendNotAvailable = "SDT backend not available";
    }
}
