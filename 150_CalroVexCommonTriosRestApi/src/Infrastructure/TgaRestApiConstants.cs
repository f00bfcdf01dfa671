namespace CalroVex.Common.TriosRestApi.Infrastructure
{
    /// <summary>
    /// Constants for TGA Queue REST API commands, facility names, and error codes.
    /// No inline string literals for command names or error codes in implementation; use these constants.
    /// </summary>
    public static class TgaRestApiConstants
    {
        /// <summary>Default queue type for API (running queue); no IsRunningQueue query param.</summary>
        public const string DefaultQueueType = "running";

        /// <summary>Design queue type used internally when calling backend with IsRunningQueue=false.</summary>
        public const string DesignQueueType = "design";

        /// <summary>Facility name for TGA queue.</summary>
        public const string FacilityTgaQueue = "TGA_QUEUE";

        /// <summary>Facility name for TGA autosampler (pan operations).</summary>
        public const string FacilityAutoSampler = "AutoSampler";

        /// <summary>Facility name for PCU.</summary>
        public const string FacilityPcu = "PCU";

        /// <summary>Facility name for TGA gas delivery.</summary>
        public const string FacilityGas = "TGA_GAS";

        /// <summary>Facility name for transducer.</summary>
        public const string FacilityTransducer = "Transducer";

        /// <summary>Queue command: list experiments.</summary>
        public const string CommandListExperiments = "LIST_EXPERIMENTS";

        /// <summary>Queue command: add experiment.</summary>
        public const string CommandAddExperiment = "ADD_EXPERIMENT";

        /// <summary>Queue command: move experiment.</summary>
        public const string CommandMoveExperiment = "MOVE_EXPERIMENT";

        /// <summary>Queue command: remove experiment.</summary>
        public const string CommandRemoveExperiment = "REMOVE_EXPERIMENT";

        /// <summary>Queue command: get queue status.</summary>
        public const string CommandGetQueueStatus = "GET_STATUS";

        /// <summary>Queue command: load sequence.</summary>
        public const string CommandLoadSequence = "LOAD_SEQUENCE";

        /// <summary>Queue command: validate queue.</summary>
        public const string CommandValidateQueue = "VALIDATE_QUEUE";

        /// <summary>Facility name for TGA instrument status.</summary>
        public const string FacilityTgaStatus = "TGA_STATUS";

        /// <summary>Facility name for TGA error/maintenance queries.</summary>
        public const string FacilityTgaErrors = "TGA_ERRORS";

        /// <summary>Queue command: validate experiment definition.</summary>
        public const string CommandValidateExperimentDefinition = "VALIDATE_EXPERIMENT_DEFINITION";

        /// <summary>Queue command: validate queued experiment by location.</summary>
        public const string CommandValidateQueuedExperiment = "VALIDATE_QUEUED_EXPERIMENT";

        /// <summary>Queue command: get experiment details.</summary>
        public const string CommandGetExperimentDetails = "GET_EXPERIMENT_DETAILS";

        /// <summary>Queue command: add experiment from sequence template.</summary>
        public const string CommandAddFromSequence = "ADD_FROM_SEQUENCE";

        /// <summary>Queue command: add multiple new experiments.</summary>
        public const string CommandAddNewExperiments = "ADD_NEW_EXPERIMENTS";

        /// <summary>Queue command: modify experiment (running/design queue API).</summary>
        public const string CommandModifyExperiment = "MODIFY_EXPERIMENT";

        /// <summary>TGA instrument command: get instrument status.</summary>
        public const string CommandGetStatus = "GET_STATUS";

        /// <summary>TGA instrument command: get instrument errors.</summary>
        public const string CommandGetInstrumentErrors = "GET_INSTRUMENT_ERRORS";

        // Pan operations
        /// <summary>TGA instrument command: load sample pan.</summary>
        public const string CommandLoadSamplePan = "LOAD_SAMPLE_PAN";

        /// <summary>TGA instrument command: unload sample pan.</summary>
        public const string CommandUnloadSamplePan = "UNLOAD_SAMPLE_PAN";

        /// <summary>TGA instrument command: retrieve sample pan from furnace.</summary>
        public const string CommandPanFront = "PAN_FRONT";

        // Balance & status
        /// <summary>TGA instrument command: get autosampler status.</summary>
        public const string CommandGetAutosamplerStatus = "GET_AUTOSAMPLER_STATUS";

        /// <summary>TGA instrument command: tare balance for all pans.</summary>
        public const string CommandTareBalance = "TARE_BALANCE";

        // Autosampler balance pans (GET_TARE_PANS, START_TARE_PANS, GET_PRE_WEIGH_PANS, START_PRE_WEIGH_PANS)
        /// <summary>TGA instrument command: query which pans are marked for tare.</summary>
        public const string CommandGetTarePans = "GET_TARE_PANS";

        /// <summary>TGA instrument command: start tare for pans marked for tare.</summary>
        public const string CommandStartTarePans = "START_TARE_PANS";

        /// <summary>TGA instrument command: query which pans are marked for pre-weigh.</summary>
        public const string CommandGetPreWeighPans = "GET_PRE_WEIGH_PANS";

        /// <summary>TGA instrument command: start pre-weigh for pans marked for pre-weigh.</summary>
        public const string CommandStartPreWeighPans = "START_PRE_WEIGH_PANS";

        /// <summary>TGA instrument command: reset autosampler.</summary>
        public const string CommandResetAutosampler = "RESET_AUTOSAMPLER";

        // Furnace Control
        /// <summary>TGA instrument command: furnace control.</summary>
        public const string CommandFurnaceControl = "FURNACE_CONTROL";

        /// <summary>InfoEx flag marking asynchronous thermal motion.</summary>
        public const string InfoExThermalRestMotionAsync = "THERMAL_REST_MOTION_ASYNC";

        // Gas Delivery
        /// <summary>TGA instrument command: get gas status.</summary>
        public const string CommandGetGasStatus = "GET_GAS_STATUS";

        /// <summary>TGA instrument command: select active gas.</summary>
        public const string CommandSelectGas = "SELECT_GAS";

        /// <summary>TGA instrument command: set gas flow rate.</summary>
        public const string CommandSetGasFlowRate = "SET_GAS_FLOW_RATE";

        /// <summary>Error code: instrument busy.</summary>
        public const string ErrorInstrumentBusy = "INSTRUMENT_BUSY";

        /// <summary>Error code: autosampler in motion.</summary>
        public const string ErrorAutosamplerInMotion = "AUTOSAMPLER_IN_MOTION";

        /// <summary>Error code: TGA furnace in motion.</summary>
        public const string ErrorFurnaceInMotion = "FURNACE_IN_MOTION";

        /// <summary>Error code: operation in progress.</summary>
        public const string ErrorOperationInProgress = "OPERATION_IN_PROGRESS";

        /// <summary>Error code: invalid parameter.</summary>
        public const string ErrorInvalidParameter = "INVALID_PARAMETER";

        /// <summary>Error code: experiment not found.</summary>
        public const string ErrorExperimentNotFound = "EXPERIMENT_NOT_FOUND";

        /// <summary>Error code: sequence not found.</summary>
        public const string ErrorSequenceNotFound = "SEQUENCE_NOT_FOUND";

        /// <summary>Error code: feature not supported.</summary>
        public const string ErrorFeatureNotSupported = "FEATURE_NOT_SUPPORTED";

        /// <summary>Error code: TGA backend not available.</summary>
        public const string ErrorBackendNotAvailable = "BACKEND_NOT_AVAILABLE";

        /// <summary>Error code: instrument offline.</summary>
        public const string ErrorInstrumentOffline = "INSTRUMENT_OFFLINE";

        /// <summary>Error code: communication error.</summary>
        public const string ErrorCommunication = "COMMUNICATION_ERROR";

        /// <summary>Error code: timeout.</summary>
        public const string ErrorTimeout = "TIMEOUT";

        /// <summary>Error code: internal error.</summary>
        public const string ErrorInternal = "INTERNAL_ERROR";

        /// <summary>Error message when backend not available.</summary>
        public const string MessageTgaBackendNotAvailable = "TGA backend not available";
    }
}
