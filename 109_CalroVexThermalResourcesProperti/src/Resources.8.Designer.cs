namespace CalroVex.ThermalResources.Properties {
    public partial class Resources {

        public static string iiAccessor_GetFormatedSegmentString_The_segment_has_not_be_created_correctly {
            get {
                return ResourceManager.GetString("iiAccessor_GetFormatedSegmentString_The_segment_has_not_be_created_correctly", resourceCulture);
            }
        }

        public static string iiAccessor_GetObjectField_Field_not_found___0___1__ {
            get {
                return ResourceManager.GetString("iiAccessor_GetObjectField_Field_not_found___0___1__", resourceCulture);
            }
        }

        public static string iiAccessor_GetObjectFieldValuesFromInstrument_The_instrument_s_method_has_not_been_found_or_changed_ {
            get {
                return ResourceManager.GetString("iiAccessor_GetObjectFieldValuesFromInstrument_The_instrument_s_method_has_not_been_fo" +
                        "und_or_changed_", resourceCulture);
            }
        }

        public static string iiAccessor_getObjectList_Failed_to_Get__0__ {
            get {
                return ResourceManager.GetString("iiAccessor_getObjectList_Failed_to_Get__0__", resourceCulture);
            }
        }

        public static string iiAccessor_GetObjectProperty_Property_not_found___0___1__ {
            get {
                return ResourceManager.GetString("iiAccessor_GetObjectProperty_Property_not_found___0___1__", resourceCulture);
            }
        }

        public static string iiAccessor_GetProcedureStatus_Unknown {
            get {
                return ResourceManager.GetString("iiAccessor_GetProcedureStatus_Unknown", resourceCulture);
            }
        }

        public static string iiAccessor_HookupStatusChangedEvent_Unimplemented_data_type_encountered {
            get {
                return ResourceManager.GetString("iiAccessor_HookupStatusChangedEvent_Unimplemented_data_type_encountered", resourceCulture);
            }
        }

        public static string iiAccessor_ImportedTypes_Linked_interface_assembly_has_not_been_loaded_ {
            get {
                return ResourceManager.GetString("iiAccessor_ImportedTypes_Linked_interface_assembly_has_not_been_loaded_", resourceCulture);
            }
        }

        public static string iiAccessor_InformProcedureContentChanged_Invoking_Procedure_Content {
            get {
                return ResourceManager.GetString("iiAccessor_InformProcedureContentChanged_Invoking_Procedure_Content", resourceCulture);
            }
        }

        public static string iiAccessor_InsertProcedureFromXmlFile_Procedure_Xml_file_does_not_exist__the_inserting_procedure_operation_is_canceled_ {
            get {
                return ResourceManager.GetString("iiAccessor_InsertProcedureFromXmlFile_Procedure_Xml_file_does_not_exist__the_insertin" +
                        "g_procedure_operation_is_canceled_", resourceCulture);
            }
        }

        public static string iiAccessor_InsertSequenceFromXmlFile_File__0__not_found_ {
            get {
                return ResourceManager.GetString("iiAccessor_InsertSequenceFromXmlFile_File__0__not_found_", resourceCulture);
            }
        }

        public static string iiAccessor_LoadExperimentClassAssembly_Interface_Dll___0___could_not_be_found_ {
            get {
                return ResourceManager.GetString("iiAccessor_LoadExperimentClassAssembly_Interface_Dll___0___could_not_be_found_", resourceCulture);
            }
        }

        public static string iiAccessor_LoadExperimentClassAssembly_Interface_Dll___0___could_not_be_loaded_ {
            get {
                return ResourceManager.GetString("iiAccessor_LoadExperimentClassAssembly_Interface_Dll___0___could_not_be_loaded_", resourceCulture);
            }
        }

        public static string iiAccessor_LoadFromASequenceFile_File_not_found_ {
            get {
                return ResourceManager.GetString("iiAccessor_LoadFromASequenceFile_File_not_found_", resourceCulture);
            }
        }

        public static string iiAccessor_LoadFromProcedureFile_Procedure_Xml_file_does_not_exist__the_loading_procedure_operation_is_canceled_ {
            get {
                return ResourceManager.GetString("iiAccessor_LoadFromProcedureFile_Procedure_Xml_file_does_not_exist__the_loading_proce" +
                        "dure_operation_is_canceled_", resourceCulture);
            }
        }

        public static string iiAccessor_SaveToProcedureFile_Failed_to_get_procedure_Xml_string_from_the_instrument_ {
            get {
                return ResourceManager.GetString("iiAccessor_SaveToProcedureFile_Failed_to_get_procedure_Xml_string_from_the_instrument" +
                        "_", resourceCulture);
            }
        }

        public static string iiAccessor_SaveToSequencesFile_Failed_to_get_sequences_from_the_instrument__Save_operation_is_canceled_ {
            get {
                return ResourceManager.GetString("iiAccessor_SaveToSequencesFile_Failed_to_get_sequences_from_the_instrument__Save_oper" +
                        "ation_is_canceled_", resourceCulture);
            }
        }

        public static string iiAccessor_SendProceduresToRunningQueue_Sending_to_running_queue__ {
            get {
                return ResourceManager.GetString("iiAccessor_SendProceduresToRunningQueue_Sending_to_running_queue__", resourceCulture);
            }
        }

        public static string iiAccessor_SetCalibrationSetInProcedure_Set_calibration_set_threw_exception_ {
            get {
                return ResourceManager.GetString("iiAccessor_SetCalibrationSetInProcedure_Set_calibration_set_threw_exception_", resourceCulture);
            }
        }

        public static string iiAccessor_SetData_ExperimentAccessor_SetData_function_s_argument__instance__cannot_be_null {
            get {
                return ResourceManager.GetString("iiAccessor_SetData_ExperimentAccessor_SetData_function_s_argument__instance__cannot_be" +
                        "_null", resourceCulture);
            }
        }

        public static string iiAccessor_SetData_ExperimentAccessor_SetData_function_s_argument__variableName__cannot_be_empty_or_null {
            get {
                return ResourceManager.GetString("iiAccessor_SetData_ExperimentAccessor_SetData_function_s_argument__variableName__canno" +
                        "t_be_empty_or_null", resourceCulture);
            }
        }

        public static string iiAccessor_SetData_iiAccessor_SetData_function_failed__ {
            get {
                return ResourceManager.GetString("iiAccessor_SetData_iiAccessor_SetData_function_failed__", resourceCulture);
            }
        }

        public static string iiAccessor_SetObjectField_Field_not_found_and_value_not_set___0___1__ {
            get {
                return ResourceManager.GetString("iiAccessor_SetObjectField_Field_not_found_and_value_not_set___0___1__", resourceCulture);
            }
        }

        public static string iiAccessor_SetObjectFieldValuesToInstrument_Failed_to_set_value_of__0__to_the_instrument {
            get {
                return ResourceManager.GetString("iiAccessor_SetObjectFieldValuesToInstrument_Failed_to_set_value_of__0__to_the_instrum" +
                        "ent", resourceCulture);
            }
        }

        public static string iiAccessor_setObjectList_Failed_to_Set__0__ {
            get {
                return ResourceManager.GetString("iiAccessor_setObjectList_Failed_to_Set__0__", resourceCulture);
            }
        }

        public static string iiAccessor_SetObjectProperty_Property_not_found_and_value_is_not_set___0___1__ {
            get {
                return ResourceManager.GetString("iiAccessor_SetObjectProperty_Property_not_found_and_value_is_not_set___0___1__", resourceCulture);
            }
        }

        public static string iiAccessor_ShowInstrumentErrorAndWarning_TA__0____1___Errors_and_Warnings {
            get {
                return ResourceManager.GetString("iiAccessor_ShowInstrumentErrorAndWarning_TA__0____1___Errors_and_Warnings", resourceCulture);
            }
        }

        public static string iiAccessor_StartRunProcedure_Failed_to_run_the_procedure__ {
            get {
                return ResourceManager.GetString("iiAccessor_StartRunProcedure_Failed_to_run_the_procedure__", resourceCulture);
            }
        }

        public static string iiAccessor_TransferOneFileToPC__0__File_s__and_total_of__1__bytes_have_been_transferred_to_the_PC_in__2__seconds {
            get {
                return ResourceManager.GetString("iiAccessor_TransferOneFileToPC__0__File_s__and_total_of__1__bytes_have_been_transferre" +
                        "d_to_the_PC_in__2__seconds", resourceCulture);
            }
        }

        public static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }

        public static string ImportMessageBoxTitle {
            get {
                return ResourceManager.GetString("ImportMessageBoxTitle", resourceCulture);
            }
        }

        public static string ImportSampleDataError {
            get {
                return ResourceManager.GetString("ImportSampleDataError", resourceCulture);
            }
        }

        public static string IncompatibleCoolerType {
            get {
                return ResourceManager.GetString("IncompatibleCoolerType", resourceCulture);
            }
        }

        public static string IncompatibleFirmware {
            get {
                return ResourceManager.GetString("IncompatibleFirmware", resourceCulture);
            }
        }

        public static string IncompatibleGases {
            get {
                return ResourceManager.GetString("IncompatibleGases", resourceCulture);
            }
        }

        public static string Incomplete {
            get {
                return ResourceManager.GetString("Incomplete", resourceCulture);
            }
        }

        public static string IncompleteQueue {
            get {
                return ResourceManager.GetString("IncompleteQueue", resourceCulture);
            }
        }

        public static string IncompleteView {
            get {
                return ResourceManager.GetString("IncompleteView", resourceCulture);
            }
        }

        public static string IncorrectDataFormat {
            get {
                return ResourceManager.GetString("IncorrectDataFormat", resourceCulture);
            }
        }

        public static string IncorrectDataObjectType {
            get {
                return ResourceManager.GetString("IncorrectDataObjectType", resourceCulture);
            }
        }

        public static string InCorrectDateRange {
            get {
                return ResourceManager.GetString("InCorrectDateRange", resourceCulture);
            }
        }

        public static string InCorrectDateRange0 {
            get {
                return ResourceManager.GetString("InCorrectDateRange0", resourceCulture);
            }
        }

        public static string IncorrectFile {
            get {
                return ResourceManager.GetString("IncorrectFile", resourceCulture);
            }
        }

        public static string IncorrectFileType {
            get {
                return ResourceManager.GetString("IncorrectFileType", resourceCulture);
            }
        }

        public static string IncorrectInstrument {
            get {
                return ResourceManager.GetString("IncorrectInstrument", resourceCulture);
            }
        }

        public static string IncorrectInstrumentType {
            get {
                return ResourceManager.GetString("IncorrectInstrumentType", resourceCulture);
            }
        }

        public static string IncorrectNumberOfInputFiles {
            get {
                return ResourceManager.GetString("IncorrectNumberOfInputFiles", resourceCulture);
            }
        }

        public static string IncorrectReferencePanFormat {
            get {
                return ResourceManager.GetString("IncorrectReferencePanFormat", resourceCulture);
            }
        }

        public static string IncorrectRestorePassword {
            get {
                return ResourceManager.GetString("IncorrectRestorePassword", resourceCulture);
            }
        }

        public static string IncorrectTestType {
            get {
                return ResourceManager.GetString("IncorrectTestType", resourceCulture);
            }
        }

        public static string Increment {
            get {
                return ResourceManager.GetString("Increment", resourceCulture);
            }
        }

        public static string IncrementForce {
            get {
                return ResourceManager.GetString("IncrementForce", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap IncrementGasBlend {
            get {
                object obj = ResourceManager.GetObject("IncrementGasBlend", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string IncrementPressure {
            get {
                return ResourceManager.GetString("IncrementPressure", resourceCulture);
            }
        }

        public static string Indefinite {
            get {
                return ResourceManager.GetString("Indefinite", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap index_replace {
            get {
                object obj = ResourceManager.GetObject("index_replace", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Indium {
            get {
                return ResourceManager.GetString("Indium", resourceCulture);
            }
        }

        public static string InertPan {
            get {
                return ResourceManager.GetString("InertPan", resourceCulture);
            }
        }

        public static string InertPanDisabledMessage {
            get {
                return ResourceManager.GetString("InertPanDisabledMessage", resourceCulture);
            }
        }

        public static string InertPanEnabled {
            get {
                return ResourceManager.GetString("InertPanEnabled", resourceCulture);
            }
        }

        public static string InertPanEnabledMessage {
            get {
                return ResourceManager.GetString("InertPanEnabledMessage", resourceCulture);
            }
        }

        public static string InertPanEnabledMessageStdFurnace {
            get {
                return ResourceManager.GetString("InertPanEnabledMessageStdFurnace", resourceCulture);
            }
        }

        public static string InertPanPurgeRate {
            get {
                return ResourceManager.GetString("InertPanPurgeRate", resourceCulture);
            }
        }

        public static string InertPanPurgeTime {
            get {
                return ResourceManager.GetString("InertPanPurgeTime", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap information {
            get {
                object obj = ResourceManager.GetObject("information", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string InformationTitle {
            get {
                return ResourceManager.GetString("InformationTitle", resourceCulture);
            }
        }

        public static string InitialGasFlow {
            get {
                return ResourceManager.GetString("InitialGasFlow", resourceCulture);
            }
        }

        public static string InitialGasSelection {
            get {
                return ResourceManager.GetString("InitialGasSelection", resourceCulture);
            }
        }

        public static string InitialLength {
            get {
                return ResourceManager.GetString("InitialLength", resourceCulture);
            }
        }

        public static string InitialLengthOffsetNone {
            get {
                return ResourceManager.GetString("InitialLengthOffsetNone", resourceCulture);
            }
        }

        public static string InitialLengthOffsetSizeAt25C {
            get {
                return ResourceManager.GetString("InitialLengthOffsetSizeAt25C", resourceCulture);
            }
        }

        public static string InitialLengthOffsetZero {
            get {
                return ResourceManager.GetString("InitialLengthOffsetZero", resourceCulture);
            }
        }

        public static string InitialLengthUnfiltered {
            get {
                return ResourceManager.GetString("InitialLengthUnfiltered", resourceCulture);
            }
        }

        public static string InitialRH {
            get {
                return ResourceManager.GetString("InitialRH", resourceCulture);
            }
        }

        public static string InitialTemperature {
            get {
                return ResourceManager.GetString("InitialTemperature", resourceCulture);
            }
        }

        public static string InitialTemperature1 {
            get {
                return ResourceManager.GetString("InitialTemperature1", resourceCulture);
            }
        }

        public static string InitialTemperatureSegmentPrompt {
            get {
                return ResourceManager.GetString("InitialTemperatureSegmentPrompt", resourceCulture);
            }
        }

        public static string InitialTemperatureSegmentTitle {
            get {
                return ResourceManager.GetString("InitialTemperatureSegmentTitle", resourceCulture);
            }
        }

        public static string InitialWeight {
            get {
                return ResourceManager.GetString("InitialWeight", resourceCulture);
            }
        }

        public static string InnerDiameter {
            get {
                return ResourceManager.GetString("InnerDiameter", resourceCulture);
            }
        }

        public static string InProgress {
            get {
                return ResourceManager.GetString("InProgress", resourceCulture);
            }
        }

        public static string InputError {
            get {
                return ResourceManager.GetString("InputError", resourceCulture);
            }
        }

        public static string InputFileMethodsMismatch {
            get {
                return ResourceManager.GetString("InputFileMethodsMismatch", resourceCulture);
            }
        }

        public static string InputFileNotComplete {
            get {
                return ResourceManager.GetString("InputFileNotComplete", resourceCulture);
            }
        }

        public static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }

        public static string InsertAtCurrentRun {
            get {
                return ResourceManager.GetString("InsertAtCurrentRun", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap InsertionGuidline {
            get {
                object obj = ResourceManager.GetObject("InsertionGuidline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string InsertIsothermal {
            get {
                return ResourceManager.GetString("InsertIsothermal", resourceCulture);
            }
        }

        public static string InsertRun {
            get {
                return ResourceManager.GetString("InsertRun", resourceCulture);
            }
        }

        public static string InsertTemplateToken {
            get {
                return ResourceManager.GetString("InsertTemplateToken", resourceCulture);
            }
        }

        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }

        public static string InstallAvailable {
            get {
                return ResourceManager.GetString("InstallAvailable", resourceCulture);
            }
        }

        public static string InstallComplete {
            get {
                return ResourceManager.GetString("InstallComplete", resourceCulture);
            }
        }

        public static string InstallFailed {
            get {
                return ResourceManager.GetString("InstallFailed", resourceCulture);
            }
        }

        public static string InstallFailure {
            get {
                return ResourceManager.GetString("InstallFailure", resourceCulture);
            }
        }

        public static string Installing {
            get {
                return ResourceManager.GetString("Installing", resourceCulture);
            }
        }

        public static string InstallModuleFailed {
            get {
                return ResourceManager.GetString("InstallModuleFailed", resourceCulture);
            }
        }

        public static string InstDataFileNotExist {
            get {
                return ResourceManager.GetString("InstDataFileNotExist", resourceCulture);
            }
        }

        public static string InstDataFileNotExistTitle {
            get {
                return ResourceManager.GetString("InstDataFileNotExistTitle", resourceCulture);
            }
        }

        public static string InstErrorAndWarningTitle {
            get {
                return ResourceManager.GetString("InstErrorAndWarningTitle", resourceCulture);
            }
        }

        public static string Instrument {
            get {
                return ResourceManager.GetString("Instrument", resourceCulture);
            }
        }

        public static string InstrumentConnectionError {
            get {
                return ResourceManager.GetString("InstrumentConnectionError", resourceCulture);
            }
        }

        public static string InstrumentCTEConstant {
            get {
                return ResourceManager.GetString("InstrumentCTEConstant", resourceCulture);
            }
        }

        public static string InstrumentDatabaseBackupDisabled {
            get {
                return ResourceManager.GetString("InstrumentDatabaseBackupDisabled", resourceCulture);
            }
        }

        public static string InstrumentDatabaseNextBackupTime {
            get {
                return ResourceManager.GetString("InstrumentDatabaseNextBackupTime", resourceCulture);
            }
        }

        public static string InstrumentDatabaseNotFound {
            get {
                return ResourceManager.GetString("InstrumentDatabaseNotFound", resourceCulture);
            }
        }

        public static string InstrumentDatabaseNotScheduled {
            get {
                return ResourceManager.GetString("InstrumentDatabaseNotScheduled", resourceCulture);
            }
        }

        public static string InstrumentDatabaseRestore {
            get {
                return ResourceManager.GetString("InstrumentDatabaseRestore", resourceCulture);
            }
        }

        public static string InstrumentGeometryFactor {
            get {
                return ResourceManager.GetString("InstrumentGeometryFactor", resourceCulture);
            }
        }

        public static string InstrumentId {
            get {
                return ResourceManager.GetString("InstrumentId", resourceCulture);
            }
        }

        public static string InstrumentInitialLength {
            get {
                return ResourceManager.GetString("InstrumentInitialLength", resourceCulture);
            }
        }

        public static string InstrumentIpAddress {
            get {
                return ResourceManager.GetString("InstrumentIpAddress", resourceCulture);
            }
        }

        public static string InstrumentLocale {
            get {
                return ResourceManager.GetString("InstrumentLocale", resourceCulture);
            }
        }

        public static string InstrumentLocation {
            get {
                return ResourceManager.GetString("InstrumentLocation", resourceCulture);
            }
        }

        public static string InstrumentLocation1 {
            get {
                return ResourceManager.GetString("InstrumentLocation1", resourceCulture);
            }
        }

        public static string InstrumentMode {
            get {
                return ResourceManager.GetString("InstrumentMode", resourceCulture);
            }
        }

        public static string InstrumentMustBeIdleFirmwareInstall {
            get {
                return ResourceManager.GetString("InstrumentMustBeIdleFirmwareInstall", resourceCulture);
            }
        }

        public static string InstrumentName {
            get {
                return ResourceManager.GetString("InstrumentName", resourceCulture);
            }
        }

        public static string InstrumentNotIdle {
            get {
                return ResourceManager.GetString("InstrumentNotIdle", resourceCulture);
            }
        }

        public static string InstrumentNotReadyMessage {
            get {
                return ResourceManager.GetString("InstrumentNotReadyMessage", resourceCulture);
            }
        }

        public static string InstrumentNotReadyNote {
            get {
                return ResourceManager.GetString("InstrumentNotReadyNote", resourceCulture);
            }
        }

        public static string InstrumentNotReadyTitle {
            get {
                return ResourceManager.GetString("InstrumentNotReadyTitle", resourceCulture);
            }
        }

        public static string InstrumentParameters {
            get {
                return ResourceManager.GetString("InstrumentParameters", resourceCulture);
            }
        }

        public static string InstrumentProcedureNameError {
            get {
                return ResourceManager.GetString("InstrumentProcedureNameError", resourceCulture);
            }
        }

        public static string InstrumentProcedureOverwriteButton {
            get {
                return ResourceManager.GetString("InstrumentProcedureOverwriteButton", resourceCulture);
            }
        }

        public static string InstrumentProcedureSaveButton {
            get {
                return ResourceManager.GetString("InstrumentProcedureSaveButton", resourceCulture);
            }
        }

        public static string InstrumentRebootRequired {
            get {
                return ResourceManager.GetString("InstrumentRebootRequired", resourceCulture);
            }
        }

        public static string InstrumentReferenceTableLoaded {
            get {
                return ResourceManager.GetString("InstrumentReferenceTableLoaded", resourceCulture);
            }
        }

        public static string InstrumentRunningWarning {
            get {
                return ResourceManager.GetString("InstrumentRunningWarning", resourceCulture);
            }
        }

        public static string InstrumentSerial {
            get {
                return ResourceManager.GetString("InstrumentSerial", resourceCulture);
            }
        }

        public static string InstrumentSerialDoesNotMatchDataFile {
            get {
                return ResourceManager.GetString("InstrumentSerialDoesNotMatchDataFile", resourceCulture);
            }
        }

        public static string InstrumentSerialNumber {
            get {
                return ResourceManager.GetString("InstrumentSerialNumber", resourceCulture);
            }
        }

        public static string InstrumentSoftwareUpgrade {
            get {
                return ResourceManager.GetString("InstrumentSoftwareUpgrade", resourceCulture);
            }
        }

        public static string InstrumentStrainFactor {
            get {
                return ResourceManager.GetString("InstrumentStrainFactor", resourceCulture);
            }
        }

        public static string InstrumentStressFactor {
            get {
                return ResourceManager.GetString("InstrumentStressFactor", resourceCulture);
            }
        }

        public static string InstrumentTaring {
            get {
                return ResourceManager.GetString("InstrumentTaring", resourceCulture);
            }
        }

        public static string InstrumentType {
            get {
                return ResourceManager.GetString("InstrumentType", resourceCulture);
            }
        }

        public static string InstrumentTypeMismatch {
            get {
                return ResourceManager.GetString("InstrumentTypeMismatch", resourceCulture);
            }
        }

        public static string InstrumentVersion {
            get {
                return ResourceManager.GetString("InstrumentVersion", resourceCulture);
            }
        }

        public static string InstrumentXmlRpcPort {
            get {
                return ResourceManager.GetString("InstrumentXmlRpcPort", resourceCulture);
            }
        }

        public static string InstSerialCannotBeEmptyOrNull {
            get {
                return ResourceManager.GetString("InstSerialCannotBeEmptyOrNull", resourceCulture);
            }
        }

        public static string IntegrityMode {
            get {
                return ResourceManager.GetString("IntegrityMode", resourceCulture);
            }
        }

        public static string InterfaceChangedMsg {
            get {
                return ResourceManager.GetString("InterfaceChangedMsg", resourceCulture);
            }
        }

        public static string InterfaceChangedTitle {
            get {
                return ResourceManager.GetString("InterfaceChangedTitle", resourceCulture);
            }
        }

        public static string InterpanHeatExchangeFactorApplied {
            get {
                return ResourceManager.GetString("InterpanHeatExchangeFactorApplied", resourceCulture);
            }
        }

        public static string InvalidBlendChannels {
            get {
                return ResourceManager.GetString("InvalidBlendChannels", resourceCulture);
            }
        }

        public static string InvalidCharacter {
            get {
                return ResourceManager.GetString("InvalidCharacter", resourceCulture);
            }
        }

        public static string InvalidCharInput {
            get {
                return ResourceManager.GetString("InvalidCharInput", resourceCulture);
            }
        }

        public static string InvalidEnthalpyVerificationCriteria {
            get {
                return ResourceManager.GetString("InvalidEnthalpyVerificationCriteria", resourceCulture);
            }
        }

        public static string InvalidFileNotLoaded {
            get {
                return ResourceManager.GetString("InvalidFileNotLoaded", resourceCulture);
            }
        }

        public static string InvalidGasSelection {
            get {
                return ResourceManager.GetString("InvalidGasSelection", resourceCulture);
            }
        }

        public static string InvalidPanTypeSelected {
            get {
                return ResourceManager.GetString("InvalidPanTypeSelected", resourceCulture);
            }
        }

        public static string InvalidReferencePoints {
            get {
                return ResourceManager.GetString("InvalidReferencePoints", resourceCulture);
            }
        }

        public static string InvalidServiceCalibrationfile {
            get {
                return ResourceManager.GetString("InvalidServiceCalibrationfile", resourceCulture);
            }
        }

        public static string InvalidTemperatureValueFound {
            get {
                return ResourceManager.GetString("InvalidTemperatureValueFound", resourceCulture);
            }
        }

        public static string InvalidTempVerificationCriteria {
            get {
                return ResourceManager.GetString("InvalidTempVerificationCriteria", resourceCulture);
            }
        }

        public static string InvalidTempVerificationCriteriaCellConst {
            get {
                return ResourceManager.GetString("InvalidTempVerificationCriteriaCellConst", resourceCulture);
            }
        }

        public static string InvalidTimeValueFound {
            get {
                return ResourceManager.GetString("InvalidTimeValueFound", resourceCulture);
            }
        }

        public static string InvalidValue {
            get {
                return ResourceManager.GetString("InvalidValue", resourceCulture);
            }
        }

        public static string InvalidValueFound {
            get {
                return ResourceManager.GetString("InvalidValueFound", resourceCulture);
            }
        }

        public static string InValidValueTip {
            get {
                return ResourceManager.GetString("InValidValueTip", resourceCulture);
            }
        }

        public static string InValidValueTip2 {
            get {
                return ResourceManager.GetString("InValidValueTip2", resourceCulture);
            }
        }

        public static string InvalidVisiblePosition {
            get {
                return ResourceManager.GetString("InvalidVisiblePosition", resourceCulture);
            }
        }

        public static string IP {
            get {
                return ResourceManager.GetString("IP", resourceCulture);
            }
        }

        public static string IRBulbCheckTab_buttonViewData_Click_To_run_a_diagnostic__please_click_the_start_button_and_wait_until_the_test_completes__then_click_the_view_data_button_ {
            get {
                return ResourceManager.GetString("IRBulbCheckTab_buttonViewData_Click_To_run_a_diagnostic__please_click_the_start_button_" +
                        "and_wait_until_the_test_completes__then_click_the_view_data_button_", resourceCulture);
            }
        }

        public static string IRBulbCheckTab_buttonViewData_Click_To_view_a_Diagnostic_file__you_must_first_run_the_diagnostics {
            get {
                return ResourceManager.GetString("IRBulbCheckTab_buttonViewData_Click_To_view_a_Diagnostic_file__you_must_first_run_the_d" +
                        "iagnostics", resourceCulture);
            }
        }

        public static string IRBulbCheckTabName {
            get {
                return ResourceManager.GetString("IRBulbCheckTabName", resourceCulture);
            }
        }

        public static string IRBulbDiagnosticDescription {
            get {
                return ResourceManager.GetString("IRBulbDiagnosticDescription", resourceCulture);
            }
        }

        public static string IRBulbDiagnosticName {
            get {
                return ResourceManager.GetString("IRBulbDiagnosticName", resourceCulture);
            }
        }

        public static string IRBulbDiagnosticTitle {
            get {
                return ResourceManager.GetString("IRBulbDiagnosticTitle", resourceCulture);
            }
        }

        public static string IsAReferencePanEditTraytoChangePanAssignment {
            get {
                return ResourceManager.GetString("IsAReferencePanEditTraytoChangePanAssignment", resourceCulture);
            }
        }

        public static string Isohume {
            get {
                return ResourceManager.GetString("Isohume", resourceCulture);
            }
        }

        public static string IsohumeDescription {
            get {
                return ResourceManager.GetString("IsohumeDescription", resourceCulture);
            }
        }

        public static string IsohumeRampDescription {
            get {
                return ResourceManager.GetString("IsohumeRampDescription", resourceCulture);
            }
        }

        public static string IsohumeRampTemplate {
            get {
                return ResourceManager.GetString("IsohumeRampTemplate", resourceCulture);
            }
        }

        public static string IsohumeStepDescription {
            get {
                return ResourceManager.GetString("IsohumeStepDescription", resourceCulture);
            }
        }

        public static string IsohumeStepTemplate {
            get {
                return ResourceManager.GetString("IsohumeStepTemplate", resourceCulture);
            }
        }

        public static string IsoStrain {
            get {
                return ResourceManager.GetString("IsoStrain", resourceCulture);
            }
        }

        public static string IsoStrainDescription {
            get {
                return ResourceManager.GetString("IsoStrainDescription", resourceCulture);
            }
        }

        public static string IsoStrainIso {
            get {
                return ResourceManager.GetString("IsoStrainIso", resourceCulture);
            }
        }

        public static string IsoStrainStep {
            get {
                return ResourceManager.GetString("IsoStrainStep", resourceCulture);
            }
        }

        public static string IsoStrainStepDescription {
            get {
                return ResourceManager.GetString("IsoStrainStepDescription", resourceCulture);
            }
        }

        public static string IsoStrainTemperatureRamp {
            get {
                return ResourceManager.GetString("IsoStrainTemperatureRamp", resourceCulture);
            }
        }

        public static string IsoStrainTempRamp {
            get {
                return ResourceManager.GetString("IsoStrainTempRamp", resourceCulture);
            }
        }

        public static string IsostrainTempRampDescription {
            get {
                return ResourceManager.GetString("IsostrainTempRampDescription", resourceCulture);
            }
        }

        public static string IsostrainTempRampRHDescription {
            get {
                return ResourceManager.GetString("IsostrainTempRampRHDescription", resourceCulture);
            }
        }

        public static string Isothermal {
            get {
                return ResourceManager.GetString("Isothermal", resourceCulture);
            }
        }

        public static string Isothermal1 {
            get {
                return ResourceManager.GetString("Isothermal1", resourceCulture);
            }
        }

        public static string IsothermalPressure {
            get {
                return ResourceManager.GetString("IsothermalPressure", resourceCulture);
            }
        }

        public static string IsothermalTemperature {
            get {
                return ResourceManager.GetString("IsothermalTemperature", resourceCulture);
            }
        }

        public static string IsothermalTime {
            get {
                return ResourceManager.GetString("IsothermalTime", resourceCulture);
            }
        }

        public static string ItemUrl {
            get {
                return ResourceManager.GetString("ItemUrl", resourceCulture);
            }
        }

        public static string ITerm {
            get {
                return ResourceManager.GetString("ITerm", resourceCulture);
            }
        }

        public static string Jump {
            get {
                return ResourceManager.GetString("Jump", resourceCulture);
            }
        }

        public static string KCell {
            get {
                return ResourceManager.GetString("KCell", resourceCulture);
            }
        }

        public static string KCell_CalName {
            get {
                return ResourceManager.GetString("KCell_CalName", resourceCulture);
            }
        }
    }
}
