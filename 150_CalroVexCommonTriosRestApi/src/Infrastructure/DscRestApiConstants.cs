namespace CalroVex.Common.TriosRestApi.Infrastructure
{
    /// <summary>
    /// Constants for DSC Queue REST API commands and facility names.
    /// No inline string literals for command names or error codes in implementation; use these constants.
    /// </summary>
    public static class DscRestApiConstants
    {
        /// <summary>Default queue type for API (running queue); no IsRunningQueue query param.</summary>
        public const string DefaultQueueType = "running";

        /// <summary>Design queue type used internally when calling backend with IsRunningQueue=false.</summary>
        public const string DesignQueueType = "design";

        /// <summary>Facility name for DSC queue.</summary>
        public const string FacilityDscQueue = "DSC_QUEUE";

        /// <summary>Facility name for DSC reference pans.</summary>
        public const string FacilityDscReferencePans = "DSC_REFERENCE_PANS";

        /// <summary>Facility name for DSC autosampler.</summary>
        public const string FacilityAutoSampler = "AutoSampler";

        /// <summary>Facility name for DSC pan/sensor status.</summary>
        public const string FacilityDscSensors = "DSC_SENSORS";

        /// <summary>Facility name for DSC PCA (Photocalorimeter) operations.</summary>
        public const string FacilityDscPca = "DSC_PCA";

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

        /// <summary>Queue command: validate experiment definition (new experiment parameters).</summary>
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

        /// <summary>DSC instrument command: get instrument status.</summary>
        public const string CommandGetStatus = "GET_STATUS";

        /// <summary>DSC instrument command: get instrument errors.</summary>
        public const string CommandGetInstrumentErrors = "GET_INSTRUMENT_ERRORS";

        /// <summary>DSC command: get reference pans.</summary>
        public const string CommandGetReferencePans = "GET_REFERENCE_PANS";

        /// <summary>DSC command: update reference pans.</summary>
        public const string CommandPutReferencePans = "PUT_REFERENCE_PANS";

        /// <summary>DSC command: delete a reference pan.</summary>
        public const string CommandDeleteReferencePan = "DELETE_REFERENCE_PAN";

        /// <summary>DSC command: get sensors.</summary>
        public const string CommandGetSensors = "GET_SENSORS";

        /// <summary>DSC command: set sensors.</summary>
        public const string CommandSetSensors = "SET_SENSORS";

        /// <summary>DSC PCA command: get PCA status.</summary>
        public const string CommandGetPcaStatus = "GET_PCA_STATUS";

        /// <summary>DSC PCA command: set PCA shutter.</summary>
        public const string CommandSetPcaShutter = "SET_PCA_SHUTTER";

        /// <summary>DSC PCA command: get PCA settings.</summary>
        public const string CommandGetPcaSettings = "GET_PCA_SETTINGS";

        /// <summary>DSC PCA command: update PCA settings.</summary>
        public const string CommandUpdatePcaSettings = "UPDATE_PCA_SETTINGS";

        /// <summary>Facility name for DSC instrument status.</summary>
        public const string FacilityDscStatus = "DSC_STATUS";

        /// <summary>Facility name for DSC instrument errors.</summary>
        public const string FacilityDscErrors = "DSC_ERRORS";

        /// <summary>DSC instrument command: load sample pan.</summary>
        public const string CommandLoadSamplePan = "LOAD_SAMPLE_PAN";

        /// <summary>DSC instrument command: unload sample pan.</summary>
        public const string CommandUnloadSamplePan = "UNLOAD_SAMPLE_PAN";

        /// <summary>DSC instrument command: load reference pan.</summary>
        public const string CommandLoadRefPan = "LOAD_REF_PAN";

        /// <summary>DSC instrument command: unload reference pan.</summary>
        public const string CommandUnloadRefPan = "UNLOAD_REF_PAN";

        /// <summary>DSC instrument command: open lid.</summary>
        public const string CommandOpenLid = "OPEN_LID";

        /// <summary>DSC instrument command: close lid.</summary>
        public const string CommandCloseLid = "CLOSE_LID";

        /// <summary>DSC instrument command: park autosampler.</summary>
        public const string CommandParkAutosampler = "PARK_AUTOSAMPLER";

        /// <summary>DSC instrument command: get autosampler status.</summary>
        public const string CommandGetAutosamplerStatus = "GET_AUTOSAMPLER_STATUS";

        /// <summary>DSC instrument command: get autosampler settings.</summary>
        public const string CommandGetAutosamplerSettings = "GET_AUTOSAMPLER_SETTINGS";

        /// <summary>DSC instrument command: update autosampler settings.</summary>
        public const string CommandUpdateAutosamplerSettings = "UPDATE_AUTOSAMPLER_SETTINGS";

        /// <summary>InfoEx flag: autosampler fire-and-forget operation.</summary>
        public const string InfoExAutosamplerFireAndForget = "AUTOSAMPLER_FIRE_AND_FORGET";

        /// <summary>DSC InfoEx field: X3 multi-sample load.</summary>
        public const string InfoExX3MultiSampleLoad = "X3_MULTI_SAMPLE_LOAD";

        /// <summary>DSC InfoEx field: X3 multi-sample unload.</summary>
        public const string InfoExX3MultiSampleUnload = "X3_MULTI_SAMPLE_UNLOAD";

        /// <summary>DSC InfoEx field: tray position A.</summary>
        public const string InfoExTrayPositionA = "TRAY_POSITION_A";

        /// <summary>DSC InfoEx field: tray position B.</summary>
        public const string InfoExTrayPositionB = "TRAY_POSITION_B";

        /// <summary>DSC InfoEx field: tray position C.</summary>
        public const string InfoExTrayPositionC = "TRAY_POSITION_C";

        /// <summary>DSC InfoEx field: unload sensor A.</summary>
        public const string InfoExUnloadSensorA = "UNLOAD_SENSOR_A";

        /// <summary>DSC InfoEx field: unload sensor B.</summary>
        public const string InfoExUnloadSensorB = "UNLOAD_SENSOR_B";

        /// <summary>DSC InfoEx field: unload sensor C.</summary>
        public const string InfoExUnloadSensorC = "UNLOAD_SENSOR_C";

        /// <summary>InfoEx flag on PUT reference pans.</summary>
        public const string InfoExReplaceEntireReferencePans = "REPLACE_ENTIRE_REFERENCE_PANS";

        /// <summary>Error code: instrument busy.</summary>
        public const string ErrorInstrumentBusy = "INSTRUMENT_BUSY";

        /// <summary>Autosampler in motion.</summary>
        public const string ErrorAutosamplerInMotion = "AUTOSAMPLER_IN_MOTION";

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

        /// <summary>Error code: DSC backend not available.</summary>
        public const string ErrorBackendNotAvailable = "BACKEND_NOT_AVAILABLE";

        /// <summary>Error code: instrument offline.</summary>
        public const string ErrorInstrumentOffline = "INSTRUMENT_OFFLINE";

        /// <summary>Error code: communication error.</summary>
        public const string ErrorCommunication = "COMMUNICATION_ERROR";

        /// <summary>Error code: timeout.</summary>
        public const string ErrorTimeout = "TIMEOUT";

        /// <summary>Error code: internal error.</summary>
        public const string ErrorInternal = "INTERNAL_ERROR";

        /// <summary>Error code: PCA not available (DSC only).</summary>
        public const string ErrorPcaNotAvailable = "PCA_NOT_AVAILABLE";

        /// <summary>Error code: PCA shutter operation failed.</summary>
        public const string ErrorPcaShutterFailed = "PCA_SHUTTER_FAILED";

        /// <summary>Error code: PCA enable operation failed.</summary>
        public const string ErrorPcaEnableFailed = "PCA_ENABLE_FAILED";

        /// <summary>Error code: PCA enable operation already in progress.</summary>
        public const string ErrorPcaEnableInProgress = "PCA_ENABLE_IN_PROGRESS";

        /// <summary>Error code: autosampler and PCA cannot be enabled at the same time.</summary>
        public const string ErrorAutosamplerEnableConflict = "AUTOSAMPLER_ENABLE_CONFLICT";

        /// <summary>Error code: could not save tray positions.</summary>
        public const string ErrorTrayPersistFailed = "TRAY_PERSIST_FAILED";

        /// <summary>Error message when backend not available.</summary>
        public const string MessageDscBackendNotAvailable = "DSC backend not available";
    }
}
