namespace CalroVex.ThermalResources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {

        public static string Verification_Criteria_Weight {
            get {
                return ResourceManager.GetString("Verification_Criteria_Weight", resourceCulture);
            }
        }

        public static string Verification_CriteriaEnthalpy {
            get {
                return ResourceManager.GetString("Verification_CriteriaEnthalpy", resourceCulture);
            }
        }

        public static string Verification_Experiments {
            get {
                return ResourceManager.GetString("Verification_Experiments", resourceCulture);
            }
        }

        public static string VerificationCompleted {
            get {
                return ResourceManager.GetString("VerificationCompleted", resourceCulture);
            }
        }

        public static string VerificationCompletedRange {
            get {
                return ResourceManager.GetString("VerificationCompletedRange", resourceCulture);
            }
        }

        public static string VerificationCriteria {
            get {
                return ResourceManager.GetString("VerificationCriteria", resourceCulture);
            }
        }

        public static string VerificationCriteriaHumidity {
            get {
                return ResourceManager.GetString("VerificationCriteriaHumidity", resourceCulture);
            }
        }

        public static string VerificationCriteriaTemperature {
            get {
                return ResourceManager.GetString("VerificationCriteriaTemperature", resourceCulture);
            }
        }

        public static string VerificationDescription {
            get {
                return ResourceManager.GetString("VerificationDescription", resourceCulture);
            }
        }

        public static string VerificationDidNotPassCriteria {
            get {
                return ResourceManager.GetString("VerificationDidNotPassCriteria", resourceCulture);
            }
        }

        public static string VerificationExperiments {
            get {
                return ResourceManager.GetString("VerificationExperiments", resourceCulture);
            }
        }

        public static string VerificationFailed {
            get {
                return ResourceManager.GetString("VerificationFailed", resourceCulture);
            }
        }

        public static string VerificationFailedRange {
            get {
                return ResourceManager.GetString("VerificationFailedRange", resourceCulture);
            }
        }

        public static string VerificationFailedTitle {
            get {
                return ResourceManager.GetString("VerificationFailedTitle", resourceCulture);
            }
        }

        public static string VerificationHumidity {
            get {
                return ResourceManager.GetString("VerificationHumidity", resourceCulture);
            }
        }

        public static string VerificationItemName {
            get {
                return ResourceManager.GetString("VerificationItemName", resourceCulture);
            }
        }

        public static string VerificationTemperatureDescription {
            get {
                return ResourceManager.GetString("VerificationTemperatureDescription", resourceCulture);
            }
        }

        public static string VerificationTitle {
            get {
                return ResourceManager.GetString("VerificationTitle", resourceCulture);
            }
        }

        public static string VerificationValues {
            get {
                return ResourceManager.GetString("VerificationValues", resourceCulture);
            }
        }

        public static string VerifyAutomaticallyAfterCalibration {
            get {
                return ResourceManager.GetString("VerifyAutomaticallyAfterCalibration", resourceCulture);
            }
        }

        public static string VerifyCellConstant {
            get {
                return ResourceManager.GetString("VerifyCellConstant", resourceCulture);
            }
        }

        public static string VerifyHeatFlow {
            get {
                return ResourceManager.GetString("VerifyHeatFlow", resourceCulture);
            }
        }

        public static string Verifying {
            get {
                return ResourceManager.GetString("Verifying", resourceCulture);
            }
        }

        public static string VerifyTCalDataStringNotInitialized {
            get {
                return ResourceManager.GetString("VerifyTCalDataStringNotInitialized", resourceCulture);
            }
        }

        public static string VerifyTemperature {
            get {
                return ResourceManager.GetString("VerifyTemperature", resourceCulture);
            }
        }

        public static string VerifyTzero {
            get {
                return ResourceManager.GetString("VerifyTzero", resourceCulture);
            }
        }

        public static string VerifyXmlFile {
            get {
                return ResourceManager.GetString("VerifyXmlFile", resourceCulture);
            }
        }

        public static string VersionFound {
            get {
                return ResourceManager.GetString("VersionFound", resourceCulture);
            }
        }

        public static string VersionMismatch {
            get {
                return ResourceManager.GetString("VersionMismatch", resourceCulture);
            }
        }

        public static string VersionNotFound {
            get {
                return ResourceManager.GetString("VersionNotFound", resourceCulture);
            }
        }

        public static string Versions {
            get {
                return ResourceManager.GetString("Versions", resourceCulture);
            }
        }

        public static string VersionTableEntry {
            get {
                return ResourceManager.GetString("VersionTableEntry", resourceCulture);
            }
        }

        public static string verticalSliding {
            get {
                return ResourceManager.GetString("verticalSliding", resourceCulture);
            }
        }

        public static string Video {
            get {
                return ResourceManager.GetString("Video", resourceCulture);
            }
        }

        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }

        public static string Volumetric {
            get {
                return ResourceManager.GetString("Volumetric", resourceCulture);
            }
        }

        public static string WaitingForUser {
            get {
                return ResourceManager.GetString("WaitingForUser", resourceCulture);
            }
        }

        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap warning1 {
            get {
                object obj = ResourceManager.GetObject("warning1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string WarningReplaceCurrentDatabase {
            get {
                return ResourceManager.GetString("WarningReplaceCurrentDatabase", resourceCulture);
            }
        }

        public static string Water {
            get {
                return ResourceManager.GetString("Water", resourceCulture);
            }
        }

        public static string Watts {
            get {
                return ResourceManager.GetString("Watts", resourceCulture);
            }
        }

        public static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }

        public static string Weight {
            get {
                return ResourceManager.GetString("Weight", resourceCulture);
            }
        }

        public static string Weight_1 {
            get {
                return ResourceManager.GetString("Weight_1", resourceCulture);
            }
        }

        public static string Weight_2 {
            get {
                return ResourceManager.GetString("Weight_2", resourceCulture);
            }
        }

        public static string Weight_3 {
            get {
                return ResourceManager.GetString("Weight_3", resourceCulture);
            }
        }

        public static string Weight1 {
            get {
                return ResourceManager.GetString("Weight1", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap weight16 {
            get {
                object obj = ResourceManager.GetObject("weight16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Weight2 {
            get {
                return ResourceManager.GetString("Weight2", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap weight24 {
            get {
                object obj = ResourceManager.GetObject("weight24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Weight3 {
            get {
                return ResourceManager.GetString("Weight3", resourceCulture);
            }
        }

        public static string WeightADC {
            get {
                return ResourceManager.GetString("WeightADC", resourceCulture);
            }
        }

        public static string WeightCalFailed {
            get {
                return ResourceManager.GetString("WeightCalFailed", resourceCulture);
            }
        }

        public static string WeightCalFileNameTemplate {
            get {
                return ResourceManager.GetString("WeightCalFileNameTemplate", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Closing_furnace___ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Closing_furnace___", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Closing_furnance___ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Closing_furnance___", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Loading_pan___ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Loading_pan___", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Opening_furnance___ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Opening_furnance___", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Pan_loaded_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Pan_loaded_", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Pan_tared_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Pan_tared_", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Please_unload_the_empty_pan_to_continue_the_weight_range_calibration_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Please_unload_the_empty_pan_to_continue_the_weight_range_calibrati" +
                        "on_", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Tare_failed__Please_click_the_Cancel_button_to_cancel_the_weight_calibration_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Tare_failed__Please_click_the_Cancel_button_to_cancel_the_weigh" +
                        "t_calibration_", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Taring_the_pan___ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Taring_the_pan___", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_The_instrument_is_calibrating_the_weight_range___ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_The_instrument_is_calibrating_the_weight_range___", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_The_instrument_is_calibrating_the_zero_range___ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_The_instrument_is_calibrating_the_zero_range___", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_The_tare_pan_has_been_loaded__Please_prepare_an_empty_pan_at_position_1_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_The_tare_pan_has_been_loaded__Please_prepare_an_empty_pan_at_pos" +
                        "ition_1_", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_The_weight_calibration_has_been_completed_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_The_weight_calibration_has_been_completed_", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_The_weight_has_been_placed_in_the_pan_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_The_weight_has_been_placed_in_the_pan_", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_The_weight_range_has_been_successfully_calibrated_and_accepted {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_The_weight_range_has_been_successfully_calibrated_and_accepted" +
                        "", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_The_zero_range_has_been_successfully_calibrated_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_The_zero_range_has_been_successfully_calibrated_", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Unloading_an_existing_pan___ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Unloading_an_existing_pan___", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Unloading_pan___ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Unloading_pan___", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Weight_value_cannot_be_accept__Please_click_the_Cancel_button_to_cancel_the_weight_calibration_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Weight_value_cannot_be_accept__Please_click_the_Cancel_button_to" +
                        "_cancel_the_weight_calibration_", resourceCulture);
            }
        }

        public static string WeightCalForm_GetStatusText_Zero_range_calibration_has_failed__Please_click_the_Cancel_button_to_cancel_the_weight_calibration_ {
            get {
                return ResourceManager.GetString("WeightCalForm_GetStatusText_Zero_range_calibration_has_failed__Please_click_the_Cancel_butto" +
                        "n_to_cancel_the_weight_calibration_", resourceCulture);
            }
        }

        public static string WeightCalForm_HookupStatusValueChengedEvent_Unimplemented_data_type {
            get {
                return ResourceManager.GetString("WeightCalForm_HookupStatusValueChengedEvent_Unimplemented_data_type", resourceCulture);
            }
        }

        public static string WeightCalForm_SetWeightCalibrationState_ {
            get {
                return ResourceManager.GetString("WeightCalForm_SetWeightCalibrationState_", resourceCulture);
            }
        }

        public static string WeightCalibration {
            get {
                return ResourceManager.GetString("WeightCalibration", resourceCulture);
            }
        }

        public static string WeightCalibrationError {
            get {
                return ResourceManager.GetString("WeightCalibrationError", resourceCulture);
            }
        }

        public static string WeightCalibrationHasSuccessfullyCompleted {
            get {
                return ResourceManager.GetString("WeightCalibrationHasSuccessfullyCompleted", resourceCulture);
            }
        }

        public static string WeightCalibrationInProcess {
            get {
                return ResourceManager.GetString("WeightCalibrationInProcess", resourceCulture);
            }
        }

        public static string WeightCalInProgressOkToContinue {
            get {
                return ResourceManager.GetString("WeightCalInProgressOkToContinue", resourceCulture);
            }
        }

        public static string WeightCalPanNumber1 {
            get {
                return ResourceManager.GetString("WeightCalPanNumber1", resourceCulture);
            }
        }

        public static string WeightCalPanNumber2 {
            get {
                return ResourceManager.GetString("WeightCalPanNumber2", resourceCulture);
            }
        }

        public static string WeightCalVerify {
            get {
                return ResourceManager.GetString("WeightCalVerify", resourceCulture);
            }
        }

        public static string WeightChangeRate {
            get {
                return ResourceManager.GetString("WeightChangeRate", resourceCulture);
            }
        }

        public static string WeightDifferential {
            get {
                return ResourceManager.GetString("WeightDifferential", resourceCulture);
            }
        }

        public static string WeightedPan {
            get {
                return ResourceManager.GetString("WeightedPan", resourceCulture);
            }
        }

        public static string WeightManualCalForm_GetStatusText_The_weight_calibration_has_been_completed_ {
            get {
                return ResourceManager.GetString("WeightManualCalForm_GetStatusText_The_weight_calibration_has_been_completed_", resourceCulture);
            }
        }

        public static string WeightOutOfRange {
            get {
                return ResourceManager.GetString("WeightOutOfRange", resourceCulture);
            }
        }

        public static string WeightRatio {
            get {
                return ResourceManager.GetString("WeightRatio", resourceCulture);
            }
        }

        public static string WeightRaw {
            get {
                return ResourceManager.GetString("WeightRaw", resourceCulture);
            }
        }

        public static string WeightStabilizing {
            get {
                return ResourceManager.GetString("WeightStabilizing", resourceCulture);
            }
        }

        public static string WeightTrayError {
            get {
                return ResourceManager.GetString("WeightTrayError", resourceCulture);
            }
        }

        public static string WeightUntared {
            get {
                return ResourceManager.GetString("WeightUntared", resourceCulture);
            }
        }

        public static string WeightUntaredUnfiltered {
            get {
                return ResourceManager.GetString("WeightUntaredUnfiltered", resourceCulture);
            }
        }

        public static string wgtpercent {
            get {
                return ResourceManager.GetString("wgtpercent", resourceCulture);
            }
        }

        public static string wgtpercentPerMin {
            get {
                return ResourceManager.GetString("wgtpercentPerMin", resourceCulture);
            }
        }

        public static string WhereToSave {
            get {
                return ResourceManager.GetString("WhereToSave", resourceCulture);
            }
        }

        public static string Width {
            get {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap window_edit {
            get {
                object obj = ResourceManager.GetObject("window_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap window_environment {
            get {
                object obj = ResourceManager.GetObject("window_environment", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap window_new {
            get {
                object obj = ResourceManager.GetObject("window_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string With {
            get {
                return ResourceManager.GetString("With", resourceCulture);
            }
        }

        public static string withAbort {
            get {
                return ResourceManager.GetString("withAbort", resourceCulture);
            }
        }

        public static string WithB {
            get {
                return ResourceManager.GetString("WithB", resourceCulture);
            }
        }

        public static string WithGas {
            get {
                return ResourceManager.GetString("WithGas", resourceCulture);
            }
        }

        public static string WithoutSampleInfo {
            get {
                return ResourceManager.GetString("WithoutSampleInfo", resourceCulture);
            }
        }

        public static string WithSampleInformation {
            get {
                return ResourceManager.GetString("WithSampleInformation", resourceCulture);
            }
        }

        public static string WouldYouLikeToUseTheSameExperimentsAsTheLastCalibrationSequence {
            get {
                return ResourceManager.GetString("WouldYouLikeToUseTheSameExperimentsAsTheLastCalibrationSequence", resourceCulture);
            }
        }

        public static string WperG {
            get {
                return ResourceManager.GetString("WperG", resourceCulture);
            }
        }

        public static string WriteScheduleSequenceLogFormat {
            get {
                return ResourceManager.GetString("WriteScheduleSequenceLogFormat", resourceCulture);
            }
        }

        public static string WriteScheduleSequenceNotifyFormat {
            get {
                return ResourceManager.GetString("WriteScheduleSequenceNotifyFormat", resourceCulture);
            }
        }

        public static string WriteToScheuleLogFailed {
            get {
                return ResourceManager.GetString("WriteToScheuleLogFailed", resourceCulture);
            }
        }

        public static string WrongSampleId {
            get {
                return ResourceManager.GetString("WrongSampleId", resourceCulture);
            }
        }

        public static string WrongSampleObjectId {
            get {
                return ResourceManager.GetString("WrongSampleObjectId", resourceCulture);
            }
        }

        public static string X {
            get {
                return ResourceManager.GetString("X", resourceCulture);
            }
        }

        public static string X3DSC {
            get {
                return ResourceManager.GetString("X3DSC", resourceCulture);
            }
        }

        public static string XDR {
            get {
                return ResourceManager.GetString("XDR", resourceCulture);
            }
        }

        public static string Xenon {
            get {
                return ResourceManager.GetString("Xenon", resourceCulture);
            }
        }

        public static string XMLOpenDialogTemplateString {
            get {
                return ResourceManager.GetString("XMLOpenDialogTemplateString", resourceCulture);
            }
        }

        public static string Y {
            get {
                return ResourceManager.GetString("Y", resourceCulture);
            }
        }

        public static string Yearly {
            get {
                return ResourceManager.GetString("Yearly", resourceCulture);
            }
        }

        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }

        public static string Yesterday {
            get {
                return ResourceManager.GetString("Yesterday", resourceCulture);
            }
        }

        public static string Z {
            get {
                return ResourceManager.GetString("Z", resourceCulture);
            }
        }

        public static string Zero {
            get {
                return ResourceManager.GetString("Zero", resourceCulture);
            }
        }

        public static string ZeroLength {
            get {
                return ResourceManager.GetString("ZeroLength", resourceCulture);
            }
        }

        public static string ZeroOffset {
            get {
                return ResourceManager.GetString("ZeroOffset", resourceCulture);
            }
        }

        public static string Zinc {
            get {
                return ResourceManager.GetString("Zinc", resourceCulture);
            }
        }

        public static string ZoneDoesNotHaveAllVariables {
            get {
                return ResourceManager.GetString("ZoneDoesNotHaveAllVariables", resourceCulture);
            }
        }

        public static string PulseWidthOfPotentiostat {
            get {
                return ResourceManager.GetString("PulseWidthOfPotentiostat", resourceCulture);
            }
        }

        public static string IsothermalTemperatures {
            get {
                return ResourceManager.GetString("IsothermalTemperatures", resourceCulture);
            }
        }

        public static string AddTemperature {
            get {
                return ResourceManager.GetString("AddTemperature", resourceCulture);
            }
        }

        public static string TemperatureDegC {
            get {
                return ResourceManager.GetString("TemperatureDegC", resourceCulture);
            }
        }

        public static string Actions {
            get {
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }

        public static string SourceFile {
            get {
                return ResourceManager.GetString("SourceFile", resourceCulture);
            }
        }

        public static string MeasuredHeatJ {
            get {
                return ResourceManager.GetString("MeasuredHeatJ", resourceCulture);
            }
        }

        public static string CurrentMA {
            get {
                return ResourceManager.GetString("CurrentMA", resourceCulture);
            }
        }

        public static string PulseLengthS {
            get {
                return ResourceManager.GetString("PulseLengthS", resourceCulture);
            }
        }

        public static string ActualHeatJ {
            get {
                return ResourceManager.GetString("ActualHeatJ", resourceCulture);
            }
        }

        public static string ImportPotentiostatData {
            get {
                return ResourceManager.GetString("ImportPotentiostatData", resourceCulture);
            }
        }

        public static string Recalculate {
            get {
                return ResourceManager.GetString("Recalculate", resourceCulture);
            }
        }

        public static string ResistanceOhm {
            get {
                return ResourceManager.GetString("ResistanceOhm", resourceCulture);
            }
        }

        public static string ApplyCalibration {
            get {
                return ResourceManager.GetString("ApplyCalibration", resourceCulture);
            }
        }

        public static string IsothermalKCellCalibrationResults {
            get {
                return ResourceManager.GetString("IsothermalKCellCalibrationResults", resourceCulture);
            }
        }

        public static string MillisecondsAbbrev {
            get {
                return ResourceManager.GetString("MillisecondsAbbrev", resourceCulture);
            }
        }

        public static string PulseNumber {
            get {
                return ResourceManager.GetString("PulseNumber", resourceCulture);
            }
        }

        public static string AverageKCell {
            get {
                return ResourceManager.GetString("AverageKCell", resourceCulture);
            }
        }

        public static string PotentiostatFile {
            get {
                return ResourceManager.GetString("PotentiostatFile", resourceCulture);
            }
        }

        public static string ImportPotentiostatDataTooltip {
            get {
                return ResourceManager.GetString("ImportPotentiostatDataTooltip", resourceCulture);
            }
        }

        public static string PulseLengthDeviationWarning {
            get {
                return ResourceManager.GetString("PulseLengthDeviationWarning", resourceCulture);
            }
        }

        public static string KCellOutOfRangeWarning {
            get {
                return ResourceManager.GetString("KCellOutOfRangeWarning", resourceCulture);
            }
        }

        public static string OpenGraphViewTooltip {
            get {
                return ResourceManager.GetString("OpenGraphViewTooltip", resourceCulture);
            }
        }

        public static string PrintTempFormat {
            get {
                return ResourceManager.GetString("PrintTempFormat", resourceCulture);
            }
        }

        public static string PrintPulseFormat {
            get {
                return ResourceManager.GetString("PrintPulseFormat", resourceCulture);
            }
        }

        public static string PrintAvgKCellFormat {
            get {
                return ResourceManager.GetString("PrintAvgKCellFormat", resourceCulture);
            }
        }

        public static string PotentiostatFileDialogFilter {
            get {
                return ResourceManager.GetString("PotentiostatFileDialogFilter", resourceCulture);
            }
        }

        public static string PotentiostatImportFailed {
            get {
                return ResourceManager.GetString("PotentiostatImportFailed", resourceCulture);
            }
        }

        public static string StringGasBlengdingSegment750 {
            get {
                return ResourceManager.GetString("StringGasBlengdingSegment750", resourceCulture);
            }
        }
    }
}
