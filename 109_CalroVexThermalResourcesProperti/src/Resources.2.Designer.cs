namespace CalroVex.ThermalResources.Properties {
    
    
    public partial class Resources {
        
        public static string AutosamplerTrayIsMissing {
            get {
                return ResourceManager.GetString("AutosamplerTrayIsMissing", resourceCulture);
            }
        }
        
        public static string AutoUnloadPansAtEndSequence {
            get {
                return ResourceManager.GetString("AutoUnloadPansAtEndSequence", resourceCulture);
            }
        }
        
        public static string AutoUnloadPansSequenceEnd {
            get {
                return ResourceManager.GetString("AutoUnloadPansSequenceEnd", resourceCulture);
            }
        }
        
        public static string AutoUnloadPansSequenceEnd1 {
            get {
                return ResourceManager.GetString("AutoUnloadPansSequenceEnd1", resourceCulture);
            }
        }
        
        public static string AutoUnloadPansSequenceEnd2 {
            get {
                return ResourceManager.GetString("AutoUnloadPansSequenceEnd2", resourceCulture);
            }
        }
        
        public static string AutoVersion {
            get {
                return ResourceManager.GetString("AutoVersion", resourceCulture);
            }
        }
        
        public static string AutoWeightCalCompleted {
            get {
                return ResourceManager.GetString("AutoWeightCalCompleted", resourceCulture);
            }
        }
        
        public static string AutoWeightRange {
            get {
                return ResourceManager.GetString("AutoWeightRange", resourceCulture);
            }
        }
        
        public static string AutoZero {
            get {
                return ResourceManager.GetString("AutoZero", resourceCulture);
            }
        }
        
        public static string Auxiliary {
            get {
                return ResourceManager.GetString("Auxiliary", resourceCulture);
            }
        }
        
        public static string AuxiliaryGas {
            get {
                return ResourceManager.GetString("AuxiliaryGas", resourceCulture);
            }
        }
        
        public static string AuxiliaryHeaterEnabledChanged {
            get {
                return ResourceManager.GetString("AuxiliaryHeaterEnabledChanged", resourceCulture);
            }
        }
        
        public static string AuxiliaryNitrogen {
            get {
                return ResourceManager.GetString("AuxiliaryNitrogen", resourceCulture);
            }
        }
        
        public static string B {
            get {
                return ResourceManager.GetString("B", resourceCulture);
            }
        }
        
        public static string BackGradientStyle_Description {
            get {
                return ResourceManager.GetString("BackGradientStyle_Description", resourceCulture);
            }
        }
        
        public static string BackGradientStyle_DisplayName {
            get {
                return ResourceManager.GetString("BackGradientStyle_DisplayName", resourceCulture);
            }
        }
        
        public static string BackupExceptionOccurred {
            get {
                return ResourceManager.GetString("BackupExceptionOccurred", resourceCulture);
            }
        }
        
        public static string BackupFailedWithZeroFileSize {
            get {
                return ResourceManager.GetString("BackupFailedWithZeroFileSize", resourceCulture);
            }
        }
        
        public static string BackupSettings_DoRestore_Informational {
            get {
                return ResourceManager.GetString("BackupSettings_DoRestore_Informational", resourceCulture);
            }
        }
        
        public static string BackupSettings_WriteBackupLog_ {
            get {
                return ResourceManager.GetString("BackupSettings_WriteBackupLog_", resourceCulture);
            }
        }
        
        public static string BackupSettings_WriteBackupLog_Write_to_backup_log_file_has_failed__ {
            get {
                return ResourceManager.GetString("BackupSettings_WriteBackupLog_Write_to_backup_log_file_has_failed__", resourceCulture);
            }
        }
        
        public static string BackupSucceeded {
            get {
                return ResourceManager.GetString("BackupSucceeded", resourceCulture);
            }
        }
        
        public static string BackupUsingPgDumpFailed {
            get {
                return ResourceManager.GetString("BackupUsingPgDumpFailed", resourceCulture);
            }
        }
        
        public static string BadAnalysis {
            get {
                return ResourceManager.GetString("BadAnalysis", resourceCulture);
            }
        }
        
        public static string BadDataFormat {
            get {
                return ResourceManager.GetString("BadDataFormat", resourceCulture);
            }
        }
        
        public static string BadProcedureFile {
            get {
                return ResourceManager.GetString("BadProcedureFile", resourceCulture);
            }
        }
        
        public static string BadProcedureGuid {
            get {
                return ResourceManager.GetString("BadProcedureGuid", resourceCulture);
            }
        }
        
        public static string BadProcedureId {
            get {
                return ResourceManager.GetString("BadProcedureId", resourceCulture);
            }
        }
        
        public static string BadSegmentData {
            get {
                return ResourceManager.GetString("BadSegmentData", resourceCulture);
            }
        }
        
        public static string BadSegmentDataTitle {
            get {
                return ResourceManager.GetString("BadSegmentDataTitle", resourceCulture);
            }
        }
        
        public static string BadSequenceGuid {
            get {
                return ResourceManager.GetString("BadSequenceGuid", resourceCulture);
            }
        }
        
        public static string BadStandardNameTitle {
            get {
                return ResourceManager.GetString("BadStandardNameTitle", resourceCulture);
            }
        }
        
        public static string BadVellaLorModule {
            get {
                return ResourceManager.GetString("BadVellaLorModule", resourceCulture);
            }
        }
        
        public static string BadTemplateFile {
            get {
                return ResourceManager.GetString("BadTemplateFile", resourceCulture);
            }
        }
        
        public static string BalanceFlow {
            get {
                return ResourceManager.GetString("BalanceFlow", resourceCulture);
            }
        }
        
        public static string BalanceFlowRateChangedTo {
            get {
                return ResourceManager.GetString("BalanceFlowRateChangedTo", resourceCulture);
            }
        }
        
        public static string BalanceFlowRateSettingChanged {
            get {
                return ResourceManager.GetString("BalanceFlowRateSettingChanged", resourceCulture);
            }
        }
        
        public static string BalanceIsOverrange {
            get {
                return ResourceManager.GetString("BalanceIsOverrange", resourceCulture);
            }
        }
        
        public static string BalanceIsStabilizing {
            get {
                return ResourceManager.GetString("BalanceIsStabilizing", resourceCulture);
            }
        }
        
        public static string BalanceIsSteady {
            get {
                return ResourceManager.GetString("BalanceIsSteady", resourceCulture);
            }
        }
        
        public static string BalanceIsUnderRange {
            get {
                return ResourceManager.GetString("BalanceIsUnderRange", resourceCulture);
            }
        }
        
        public static string BalancePosition {
            get {
                return ResourceManager.GetString("BalancePosition", resourceCulture);
            }
        }
        
        public static string BalanceSerialNumber {
            get {
                return ResourceManager.GetString("BalanceSerialNumber", resourceCulture);
            }
        }
        
        public static string BalanceTemperatureChanged {
            get {
                return ResourceManager.GetString("BalanceTemperatureChanged", resourceCulture);
            }
        }
        
        public static string BarFont_Description {
            get {
                return ResourceManager.GetString("BarFont_Description", resourceCulture);
            }
        }
        
        public static string BarFont_DisplayName {
            get {
                return ResourceManager.GetString("BarFont_DisplayName", resourceCulture);
            }
        }
        
        public static string BarFontColor_Description {
            get {
                return ResourceManager.GetString("BarFontColor_Description", resourceCulture);
            }
        }
        
        public static string BarFontColor_DisplayName {
            get {
                return ResourceManager.GetString("BarFontColor_DisplayName", resourceCulture);
            }
        }
        
        public static string Baseline {
            get {
                return ResourceManager.GetString("Baseline", resourceCulture);
            }
        }
        
        public static string BaselineCalMismatch {
            get {
                return ResourceManager.GetString("BaselineCalMismatch", resourceCulture);
            }
        }
        
        public static string BaselineConditioning {
            get {
                return ResourceManager.GetString("BaselineConditioning", resourceCulture);
            }
        }
        
        public static string BaselineFileNameTemplate {
            get {
                return ResourceManager.GetString("BaselineFileNameTemplate", resourceCulture);
            }
        }
        
        public static string BasePurge {
            get {
                return ResourceManager.GetString("BasePurge", resourceCulture);
            }
        }
        
        public static string BasicSignals {
            get {
                return ResourceManager.GetString("BasicSignals", resourceCulture);
            }
        }
        
        public static string BeamGain {
            get {
                return ResourceManager.GetString("BeamGain", resourceCulture);
            }
        }
        
        public static string BeamWeight {
            get {
                return ResourceManager.GetString("BeamWeight", resourceCulture);
            }
        }
        
        public static string BeamWeightAt200C {
            get {
                return ResourceManager.GetString("BeamWeightAt200C", resourceCulture);
            }
        }
        
        public static string BeginDate {
            get {
                return ResourceManager.GetString("BeginDate", resourceCulture);
            }
        }
        
        public static string BeginningOfTest {
            get {
                return ResourceManager.GetString("BeginningOfTest", resourceCulture);
            }
        }
        
        public static string Blanks {
            get {
                return ResourceManager.GetString("Blanks", resourceCulture);
            }
        }
        
        public static string Blend {
            get {
                return ResourceManager.GetString("Blend", resourceCulture);
            }
        }
        
        public static string BlendA {
            get {
                return ResourceManager.GetString("BlendA", resourceCulture);
            }
        }
        
        public static string BlendedGasFlowRate {
            get {
                return ResourceManager.GetString("BlendedGasFlowRate", resourceCulture);
            }
        }
        
        public static string BlendedGasIncrement {
            get {
                return ResourceManager.GetString("BlendedGasIncrement", resourceCulture);
            }
        }
        
        public static string BlendedGasRamp {
            get {
                return ResourceManager.GetString("BlendedGasRamp", resourceCulture);
            }
        }
        
        public static string BlendedGasStep {
            get {
                return ResourceManager.GetString("BlendedGasStep", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap BlendGas {
            get {
                object obj = ResourceManager.GetObject("BlendGas", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string BlendGasA {
            get {
                return ResourceManager.GetString("BlendGasA", resourceCulture);
            }
        }
        
        public static string BlendGDMVersion {
            get {
                return ResourceManager.GetString("BlendGDMVersion", resourceCulture);
            }
        }
        
        public static string Blending {
            get {
                return ResourceManager.GetString("Blending", resourceCulture);
            }
        }
        
        public static string BlendingGasTypeSelection {
            get {
                return ResourceManager.GetString("BlendingGasTypeSelection", resourceCulture);
            }
        }
        
        public static string BlendingGDM {
            get {
                return ResourceManager.GetString("BlendingGDM", resourceCulture);
            }
        }
        
        public static string BlendingNotConnected {
            get {
                return ResourceManager.GetString("BlendingNotConnected", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap bookmark_new {
            get {
                object obj = ResourceManager.GetObject("bookmark_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Bootloader {
            get {
                return ResourceManager.GetString("Bootloader", resourceCulture);
            }
        }
        
        public static string BootScriptVersion {
            get {
                return ResourceManager.GetString("BootScriptVersion", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap branch_element_new {
            get {
                object obj = ResourceManager.GetObject("branch_element_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap breakpoint_down {
            get {
                object obj = ResourceManager.GetObject("breakpoint_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap breakpoint_down1 {
            get {
                object obj = ResourceManager.GetObject("breakpoint_down1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap breakpoint_up {
            get {
                object obj = ResourceManager.GetObject("breakpoint_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap breakpoint_up1 {
            get {
                object obj = ResourceManager.GetObject("breakpoint_up1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string browseInstFolder {
            get {
                return ResourceManager.GetString("browseInstFolder", resourceCulture);
            }
        }
        
        public static string browseLocalFolder {
            get {
                return ResourceManager.GetString("browseLocalFolder", resourceCulture);
            }
        }
        
        public static string BulbCheckFailed {
            get {
                return ResourceManager.GetString("BulbCheckFailed", resourceCulture);
            }
        }
        
        public static string BulbCheckSuccess {
            get {
                return ResourceManager.GetString("BulbCheckSuccess", resourceCulture);
            }
        }
        
        public static string BulbKit {
            get {
                return ResourceManager.GetString("BulbKit", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap BUnload {
            get {
                object obj = ResourceManager.GetObject("BUnload", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Buoyancy {
            get {
                return ResourceManager.GetString("Buoyancy", resourceCulture);
            }
        }
        
        public static string BuoyancyBlank {
            get {
                return ResourceManager.GetString("BuoyancyBlank", resourceCulture);
            }
        }
        
        public static string BuoyancyCompensationLog {
            get {
                return ResourceManager.GetString("BuoyancyCompensationLog", resourceCulture);
            }
        }
        
        public static string BuoyancyMethodSegments {
            get {
                return ResourceManager.GetString("BuoyancyMethodSegments", resourceCulture);
            }
        }
        
        public static string BuoyancySettingsError {
            get {
                return ResourceManager.GetString("BuoyancySettingsError", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap businessman_find {
            get {
                object obj = ResourceManager.GetObject("businessman_find", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap businessman_nofind {
            get {
                object obj = ResourceManager.GetObject("businessman_nofind", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string BusyLoading {
            get {
                return ResourceManager.GetString("BusyLoading", resourceCulture);
            }
        }
        
        public static string ButtonPressed {
            get {
                return ResourceManager.GetString("ButtonPressed", resourceCulture);
            }
        }
        
        public static string by {
            get {
                return ResourceManager.GetString("by", resourceCulture);
            }
        }
        
        public static string C {
            get {
                return ResourceManager.GetString("C", resourceCulture);
            }
        }
        
        public static string C0 {
            get {
                return ResourceManager.GetString("C0", resourceCulture);
            }
        }
        
        public static string C02 {
            get {
                return ResourceManager.GetString("C02", resourceCulture);
            }
        }
        
        public static string CabinetSerialNumber {
            get {
                return ResourceManager.GetString("CabinetSerialNumber", resourceCulture);
            }
        }
        
        public static string CalculatedGainOffset {
            get {
                return ResourceManager.GetString("CalculatedGainOffset", resourceCulture);
            }
        }
        
        public static string CalculatedGainSlope {
            get {
                return ResourceManager.GetString("CalculatedGainSlope", resourceCulture);
            }
        }
        
        public static string CalExperimentFlyOver {
            get {
                return ResourceManager.GetString("CalExperimentFlyOver", resourceCulture);
            }
        }
        
        public static string CalExperimentFlyOverCurie {
            get {
                return ResourceManager.GetString("CalExperimentFlyOverCurie", resourceCulture);
            }
        }
        
        public static string CalExperimentListTitle {
            get {
                return ResourceManager.GetString("CalExperimentListTitle", resourceCulture);
            }
        }
        
        public static string CalExperimentListTitleCurie {
            get {
                return ResourceManager.GetString("CalExperimentListTitleCurie", resourceCulture);
            }
        }
        
        public static string CalExperimentSetTitle {
            get {
                return ResourceManager.GetString("CalExperimentSetTitle", resourceCulture);
            }
        }
        
        public static string CalExperimentSetTitleCurie {
            get {
                return ResourceManager.GetString("CalExperimentSetTitleCurie", resourceCulture);
            }
        }
        
        public static string CalFactory_Empty {
            get {
                return ResourceManager.GetString("CalFactory_Empty", resourceCulture);
            }
        }
        
        public static string CalFactory_ManualOffset {
            get {
                return ResourceManager.GetString("CalFactory_ManualOffset", resourceCulture);
            }
        }
        
        public static string CalFactory_Mismatch {
            get {
                return ResourceManager.GetString("CalFactory_Mismatch", resourceCulture);
            }
        }
        
        public static string CalFactory_Missing {
            get {
                return ResourceManager.GetString("CalFactory_Missing", resourceCulture);
            }
        }
        
        public static string CalFactory_SaveException {
            get {
                return ResourceManager.GetString("CalFactory_SaveException", resourceCulture);
            }
        }
        
        public static string CalFactory_SaveFailed {
            get {
                return ResourceManager.GetString("CalFactory_SaveFailed", resourceCulture);
            }
        }
        
        public static string CalFactory_SaveOk {
            get {
                return ResourceManager.GetString("CalFactory_SaveOk", resourceCulture);
            }
        }
        
        public static string CalHistoryTableDescription {
            get {
                return ResourceManager.GetString("CalHistoryTableDescription", resourceCulture);
            }
        }
        
        public static string CalHistoryTableTitle {
            get {
                return ResourceManager.GetString("CalHistoryTableTitle", resourceCulture);
            }
        }
        
        public static string Calibrate {
            get {
                return ResourceManager.GetString("Calibrate", resourceCulture);
            }
        }
        
        public static string CalibrateForce {
            get {
                return ResourceManager.GetString("CalibrateForce", resourceCulture);
            }
        }
        
        public static string CalibrateWeightRange {
            get {
                return ResourceManager.GetString("CalibrateWeightRange", resourceCulture);
            }
        }
        
        public static string CalibrateZeroRange {
            get {
                return ResourceManager.GetString("CalibrateZeroRange", resourceCulture);
            }
        }
        
        public static string Calibration {
            get {
                return ResourceManager.GetString("Calibration", resourceCulture);
            }
        }
        
        public static string Calibration_Experiments {
            get {
                return ResourceManager.GetString("Calibration_Experiments", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_createCalDataObjectFromADataRow_Cannot_find_specified_column__0__in_function_createCalDataObjectFromADataRow_ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_createCalDataObjectFromADataRow_Cannot_find_specified_column__0__in_fun" +
                        "ction_createCalDataObjectFromADataRow_", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_createCalDataObjectFromADataRow_createCalDataObjectFromADataRow____with_tzero_reference__Failed {
            get {
                return ResourceManager.GetString("CalibrationAccessor_createCalDataObjectFromADataRow_createCalDataObjectFromADataRow____with_" +
                        "tzero_reference__Failed", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_createCalDataObjectFromADataRow_createCalDataObjectFromADataRow___Failed {
            get {
                return ResourceManager.GetString("CalibrationAccessor_createCalDataObjectFromADataRow_createCalDataObjectFromADataRow___Failed" +
                        "", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_createCalDataObjectFromADataRow_Created_calibration_data_object_has_unmached_calibration_type_id_ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_createCalDataObjectFromADataRow_Created_calibration_data_object_has_unma" +
                        "ched_calibration_type_id_", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_createInsertCommand_Insert_into__2____0___VALUES___1__ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_createInsertCommand_Insert_into__2____0___VALUES___1__", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_createInsertCommand_The_data_type_in_the_table_is_not_implemented {
            get {
                return ResourceManager.GetString("CalibrationAccessor_createInsertCommand_The_data_type_in_the_table_is_not_implemented", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_getCalDataObjectValue_Failed_to_find_the_data_for_the_specified_column__0__in_function_getInternalObjectFieldValue {
            get {
                return ResourceManager.GetString("CalibrationAccessor_getCalDataObjectValue_Failed_to_find_the_data_for_the_specified_column__0" +
                        "__in_function_getInternalObjectFieldValue", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_getCalDataTypeByCalTypeID_The_calibration_type_has_not_been_implemented_in_getCalDataTypeByCalTypeID_function_ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_getCalDataTypeByCalTypeID_The_calibration_type_has_not_been_implemented" +
                        "_in_getCalDataTypeByCalTypeID_function_", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_GetCalibrationResultsFromHistory_GetCalibrationResultsFromHistory__ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_GetCalibrationResultsFromHistory_GetCalibrationResultsFromHistory__", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_GetCalibrationSetFromInstrument_Request_calibration_set_from_instrument_has_faled_with_the_error___0_ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_GetCalibrationSetFromInstrument_Request_calibration_set_from_instrument" +
                        "_has_faled_with_the_error___0_", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_GetCalibrationSetIDsFromHistory_GetCalibrationSetIDsFromHistory__ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_GetCalibrationSetIDsFromHistory_GetCalibrationSetIDsFromHistory__", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_getCalTypeString_The_class_type_is_not_included_in_the_function_getCalTypeString {
            get {
                return ResourceManager.GetString("CalibrationAccessor_getCalTypeString_The_class_type_is_not_included_in_the_function_getCalTy" +
                        "peString", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_GetDBConnection_ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_GetDBConnection_", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_GetIndexByCalType_The_type_of_the_calibration__0__is_not_supported_ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_GetIndexByCalType_The_type_of_the_calibration__0__is_not_supported_", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_saveCalibrationResultsToHistory_Database_Access_Error {
            get {
                return ResourceManager.GetString("CalibrationAccessor_saveCalibrationResultsToHistory_Database_Access_Error", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_SaveCalibrationResultsToHistory_The_calibration_results_cannot_be_saved_to_the_database {
            get {
                return ResourceManager.GetString("CalibrationAccessor_SaveCalibrationResultsToHistory_The_calibration_results_cannot_be_saved_to_the_database", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_setCalDataObjectValue_The_member__0__does_not_exist_in_function_setInternalObjectFieldValue_ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_setCalDataObjectValue_The_member__0__does_not_exist_in_function_setInter" +
                        "nalObjectFieldValue_", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_SetCalibrationSetToInstrument_Set_calibration_set_to_instrument_has_faled_with_the_error___0_ {
            get {
                return ResourceManager.GetString("CalibrationAccessor_SetCalibrationSetToInstrument_Set_calibration_set_to_instrument_has_fale" +
                        "d_with_the_error___0_", resourceCulture);
            }
        }
        
        public static string CalibrationAccessor_verifyCalData_The_data_type__0__is_not_supported_in_function_verifyCalData {
            get {
                return ResourceManager.GetString("CalibrationAccessor_verifyCalData_The_data_type__0__is_not_supported_in_function_verifyCalData", resourceCulture);
            }
        }
        
        public static string CalibrationAlreadyApplied {
            get {
                return ResourceManager.GetString("CalibrationAlreadyApplied", resourceCulture);
            }
        }
        
        public static string CalibrationCoeff1 {
            get {
                return ResourceManager.GetString("CalibrationCoeff1", resourceCulture);
            }
        }
        
        public static string CalibrationCoeff2 {
            get {
                return ResourceManager.GetString("CalibrationCoeff2", resourceCulture);
            }
        }
        
        public static string CalibrationCoeff3 {
            get {
                return ResourceManager.GetString("CalibrationCoeff3", resourceCulture);
            }
        }
        
        public static string CalibrationContainsBadData {
            get {
                return ResourceManager.GetString("CalibrationContainsBadData", resourceCulture);
            }
        }
        
        public static string CalibrationCTEDescription {
            get {
                return ResourceManager.GetString("CalibrationCTEDescription", resourceCulture);
            }
        }
        
        public static string CalibrationData {
            get {
                return ResourceManager.GetString("CalibrationData", resourceCulture);
            }
        }
        
        public static string CalibrationDataTitle {
            get {
                return ResourceManager.GetString("CalibrationDataTitle", resourceCulture);
            }
        }
        
        public static string CalibrationDeleted {
            get {
                return ResourceManager.GetString("CalibrationDeleted", resourceCulture);
            }
        }
        
        public static string CalibrationDocument {
            get {
                return ResourceManager.GetString("CalibrationDocument", resourceCulture);
            }
        }
        
        public static string CalibrationError {
            get {
                return ResourceManager.GetString("CalibrationError", resourceCulture);
            }
        }
        
        public static string CalibrationExperiments {
            get {
                return ResourceManager.GetString("CalibrationExperiments", resourceCulture);
            }
        }
        
        public static string CalibrationExperimentSetup {
            get {
                return ResourceManager.GetString("CalibrationExperimentSetup", resourceCulture);
            }
        }
        
        public static string CalibrationFactor {
            get {
                return ResourceManager.GetString("CalibrationFactor", resourceCulture);
            }
        }
        
        public static string CalibrationFactorOutsideOfRange {
            get {
                return ResourceManager.GetString("CalibrationFactorOutsideOfRange", resourceCulture);
            }
        }
        
        public static string CalibrationFailedToApplyCheckValues {
            get {
                return ResourceManager.GetString("CalibrationFailedToApplyCheckValues", resourceCulture);
            }
        }
        
        public static string CalibrationFixture1 {
            get {
                return ResourceManager.GetString("CalibrationFixture1", resourceCulture);
            }
        }
        
        public static string CalibrationFixture2 {
            get {
                return ResourceManager.GetString("CalibrationFixture2", resourceCulture);
            }
        }
        
        public static string CalibrationFixture3 {
            get {
                return ResourceManager.GetString("CalibrationFixture3", resourceCulture);
            }
        }
        
        public static string CalibrationGeneratedTitle {
            get {
                return ResourceManager.GetString("CalibrationGeneratedTitle", resourceCulture);
            }
        }
        
        public static string CalibrationInputData {
            get {
                return ResourceManager.GetString("CalibrationInputData", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap calibrationLarge {
            get {
                object obj = ResourceManager.GetObject("calibrationLarge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CalibrationLog {
            get {
                return ResourceManager.GetString("CalibrationLog", resourceCulture);
            }
        }
        
        public static string CalibrationMissingVariablesError {
            get {
                return ResourceManager.GetString("CalibrationMissingVariablesError", resourceCulture);
            }
        }
        
        public static string CalibrationMode {
            get {
                return ResourceManager.GetString("CalibrationMode", resourceCulture);
            }
        }
        
        public static string CalibrationMTMACTEDescription {
            get {
                return ResourceManager.GetString("CalibrationMTMACTEDescription", resourceCulture);
            }
        }
        
        public static string CalibrationNoData {
            get {
                return ResourceManager.GetString("CalibrationNoData", resourceCulture);
            }
        }
        
        public static string CalibrationNotImplemented {
            get {
                return ResourceManager.GetString("CalibrationNotImplemented", resourceCulture);
            }
        }
        
        public static string CalibrationNotSelected {
            get {
                return ResourceManager.GetString("CalibrationNotSelected", resourceCulture);
            }
        }
        
        public static string CalibrationNotSetCorrectly {
            get {
                return ResourceManager.GetString("CalibrationNotSetCorrectly", resourceCulture);
            }
        }
        
        public static string CalibrationRecordDeleted {
            get {
                return ResourceManager.GetString("CalibrationRecordDeleted", resourceCulture);
            }
        }
        
        public static string CalibrationResultsTabName {
            get {
                return ResourceManager.GetString("CalibrationResultsTabName", resourceCulture);
            }
        }
        
        public static string CalibrationsCannotBeRunInDualSampleMode {
            get {
                return ResourceManager.GetString("CalibrationsCannotBeRunInDualSampleMode", resourceCulture);
            }
        }
        
        public static string CalibrationSentToDesignViewFormat {
            get {
                return ResourceManager.GetString("CalibrationSentToDesignViewFormat", resourceCulture);
            }
        }
        
        public static string CalibrationSentToInstrumentSuccessfully {
            get {
                return ResourceManager.GetString("CalibrationSentToInstrumentSuccessfully", resourceCulture);
            }
        }
        
        public static string CalibrationSentToRunningQueueFormat {
            get {
                return ResourceManager.GetString("CalibrationSentToRunningQueueFormat", resourceCulture);
            }
        }
        
        public static string CalibrationSet {
            get {
                return ResourceManager.GetString("CalibrationSet", resourceCulture);
            }
        }
        
        public static string CalibrationSetFailure {
            get {
                return ResourceManager.GetString("CalibrationSetFailure", resourceCulture);
            }
        }
        
        public static string CalibrationSetID {
            get {
                return ResourceManager.GetString("CalibrationSetID", resourceCulture);
            }
        }
        
        public static string CalibrationSetIDs {
            get {
                return ResourceManager.GetString("CalibrationSetIDs", resourceCulture);
            }
        }
        
        public static string CalibrationSetName {
            get {
                return ResourceManager.GetString("CalibrationSetName", resourceCulture);
            }
        }
        
        public static string CalibrationSetNotFound {
            get {
                return ResourceManager.GetString("CalibrationSetNotFound", resourceCulture);
            }
        }
        
        public static string CalibrationSetSuccessful {
            get {
                return ResourceManager.GetString("CalibrationSetSuccessful", resourceCulture);
            }
        }
        
        public static string CalibrationSetup {
            get {
                return ResourceManager.GetString("CalibrationSetup", resourceCulture);
            }
        }
        
        public static string CalibrationSetup1 {
            get {
                return ResourceManager.GetString("CalibrationSetup1", resourceCulture);
            }
        }
        
        public static string CalibrationSetup2 {
            get {
                return ResourceManager.GetString("CalibrationSetup2", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap calibrationSmall {
            get {
                object obj = ResourceManager.GetObject("calibrationSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CalibrationStartTitle {
            get {
                return ResourceManager.GetString("CalibrationStartTitle", resourceCulture);
            }
        }
        
        public static string CalibrationStr_Mismatch {
            get {
                return ResourceManager.GetString("CalibrationStr_Mismatch", resourceCulture);
            }
        }
        
        public static string CalibrationSuccessfullyApplied {
            get {
                return ResourceManager.GetString("CalibrationSuccessfullyApplied", resourceCulture);
            }
        }
        
        public static string CalibrationTable {
            get {
                return ResourceManager.GetString("CalibrationTable", resourceCulture);
            }
        }
        
        public static string CalibrationTabName {
            get {
                return ResourceManager.GetString("CalibrationTabName", resourceCulture);
            }
        }
        
        public static string CalibrationTemperatureDescription {
            get {
                return ResourceManager.GetString("CalibrationTemperatureDescription", resourceCulture);
            }
        }
        
        public static string CalibrationUnSetSuccessful {
            get {
                return ResourceManager.GetString("CalibrationUnSetSuccessful", resourceCulture);
            }
        }
        
        public static string CalibrationValues {
            get {
                return ResourceManager.GetString("CalibrationValues", resourceCulture);
            }
        }
        
        public static string CalibrationWarning {
            get {
                return ResourceManager.GetString("CalibrationWarning", resourceCulture);
            }
        }
        
        public static string CalitionStartedMessage {
            get {
                return ResourceManager.GetString("CalitionStartedMessage", resourceCulture);
            }
        }
    }
}
