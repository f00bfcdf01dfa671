namespace CalroVex.ThermalResources.Properties {
    public partial class Resources {

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Sensor {
            get {
                return ResourceManager.GetString("Sensor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SensorPosition {
            get {
                return ResourceManager.GetString("SensorPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SensorSelectionModifiedChanged {
            get {
                return ResourceManager.GetString("SensorSelectionModifiedChanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SeparatorFor {
            get {
                return ResourceManager.GetString("SeparatorFor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SeparatorTo {
            get {
                return ResourceManager.GetString("SeparatorTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SeparatorUntil {
            get {
                return ResourceManager.GetString("SeparatorUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SequenceFileOpenFilter {
            get {
                return ResourceManager.GetString("SequenceFileOpenFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SequenceFiles {
            get {
                return ResourceManager.GetString("SequenceFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SerialNumberMismatch {
            get {
                return ResourceManager.GetString("SerialNumberMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SerialNumberOfInstrument {
            get {
                return ResourceManager.GetString("SerialNumberOfInstrument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SerialNumberOnInstrumentDoesNotMatchDataFile {
            get {
                return ResourceManager.GetString("SerialNumberOnInstrumentDoesNotMatchDataFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SerialNumberOnInstrumentDoesNotMatchDataFile2 {
            get {
                return ResourceManager.GetString("SerialNumberOnInstrumentDoesNotMatchDataFile2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap server_add {
            get {
                object obj = ResourceManager.GetObject("server_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceCalibrationDescription {
            get {
                return ResourceManager.GetString("ServiceCalibrationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceCalibrationDescription2 {
            get {
                return ResourceManager.GetString("ServiceCalibrationDescription2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceCalibrationItemName {
            get {
                return ResourceManager.GetString("ServiceCalibrationItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceCalibrationTab_CheckAndSendValueToInstrument_The_value_for__0__is_out_of_range_at__1__Min_is__2__Max_is__3__ {
            get {
                return ResourceManager.GetString("ServiceCalibrationTab_CheckAndSendValueToInstrument_The_value_for__0__is_out_of" +
                        "_range_at__1__Min_is__2__Max_is__3__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceCalibrationTab_OnGetPunchFile_Either_the_punch_force_file_does_not_exist_or_is_not_accessible_from_the_instrument_File_ {
            get {
                return ResourceManager.GetString("ServiceCalibrationTab_OnGetPunchFile_Either_the_punch_force_file_does_not_exist_" +
                        "or_is_not_accessible_from_the_instrument_File_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceCalibrationTitle {
            get {
                return ResourceManager.GetString("ServiceCalibrationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceGDMLoadCalFileDescription {
            get {
                return ResourceManager.GetString("ServiceGDMLoadCalFileDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceGDMLoadCalFileInfo {
            get {
                return ResourceManager.GetString("ServiceGDMLoadCalFileInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceGDMLoadCalFileTitle {
            get {
                return ResourceManager.GetString("ServiceGDMLoadCalFileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ServiceHeader {
            get {
                return ResourceManager.GetString("ServiceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Set {
            get {
                return ResourceManager.GetString("Set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SetDataToServerFailedMsg {
            get {
                return ResourceManager.GetString("SetDataToServerFailedMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SetForce {
            get {
                return ResourceManager.GetString("SetForce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SetPercent {
            get {
                return ResourceManager.GetString("SetPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SetPoint {
            get {
                return ResourceManager.GetString("SetPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SetSampleFlow {
            get {
                return ResourceManager.GetString("SetSampleFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SetStrain {
            get {
                return ResourceManager.GetString("SetStrain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SetStress {
            get {
                return ResourceManager.GetString("SetStress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SettingFileSavedTitle {
            get {
                return ResourceManager.GetString("SettingFileSavedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SettingsFileLoaded {
            get {
                return ResourceManager.GetString("SettingsFileLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SettingsFileLoadFail {
            get {
                return ResourceManager.GetString("SettingsFileLoadFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SettingsFileLoadTitle {
            get {
                return ResourceManager.GetString("SettingsFileLoadTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SettingsFileSaved {
            get {
                return ResourceManager.GetString("SettingsFileSaved", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SettingWeightRange {
            get {
                return ResourceManager.GetString("SettingWeightRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Setup {
            get {
                return ResourceManager.GetString("Setup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SetupStandards {
            get {
                return ResourceManager.GetString("SetupStandards", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SFIAluminum {
            get {
                return ResourceManager.GetString("SFIAluminum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SFilePath {
            get {
                return ResourceManager.GetString("SFilePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShareAcessFailed {
            get {
                return ResourceManager.GetString("ShareAcessFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SHCHeader {
            get {
                return ResourceManager.GetString("SHCHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowAll {
            get {
                return ResourceManager.GetString("ShowAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowBasic {
            get {
                return ResourceManager.GetString("ShowBasic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowBasicSignals {
            get {
                return ResourceManager.GetString("ShowBasicSignals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowCheckedOnly {
            get {
                return ResourceManager.GetString("ShowCheckedOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowErrors {
            get {
                return ResourceManager.GetString("ShowErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowExtended {
            get {
                return ResourceManager.GetString("ShowExtended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowExtendedSignals {
            get {
                return ResourceManager.GetString("ShowExtendedSignals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowProcedureInfo {
            get {
                return ResourceManager.GetString("ShowProcedureInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowProperties {
            get {
                return ResourceManager.GetString("ShowProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowSelectedOnly {
            get {
                return ResourceManager.GetString("ShowSelectedOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowSignals {
            get {
                return ResourceManager.GetString("ShowSignals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowSummary {
            get {
                return ResourceManager.GetString("ShowSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShowThisHistoryData {
            get {
                return ResourceManager.GetString("ShowThisHistoryData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShutdownTitle {
            get {
                return ResourceManager.GetString("ShutdownTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ShutdownVerification {
            get {
                return ResourceManager.GetString("ShutdownVerification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap shutter {
            get {
                object obj = ResourceManager.GetObject("shutter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Signal {
            get {
                return ResourceManager.GetString("Signal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SignalList {
            get {
                return ResourceManager.GetString("SignalList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SignalNames {
            get {
                return ResourceManager.GetString("SignalNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Signals {
            get {
                return ResourceManager.GetString("Signals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SignalSelctionSavePrompt {
            get {
                return ResourceManager.GetString("SignalSelctionSavePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SignalSelection {
            get {
                return ResourceManager.GetString("SignalSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SignalUnavailable {
            get {
                return ResourceManager.GetString("SignalUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SignalValues {
            get {
                return ResourceManager.GetString("SignalValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Silver {
            get {
                return ResourceManager.GetString("Silver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SilverLid {
            get {
                return ResourceManager.GetString("SilverLid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SinglePointTempCal {
            get {
                return ResourceManager.GetString("SinglePointTempCal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SingleSampleMode {
            get {
                return ResourceManager.GetString("SingleSampleMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SizeAt25C {
            get {
                return ResourceManager.GetString("SizeAt25C", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SizeOffset {
            get {
                return ResourceManager.GetString("SizeOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SkipCopyingDueToDeprecatedSegments {
            get {
                return ResourceManager.GetString("SkipCopyingDueToDeprecatedSegments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SkipWeightStabilization {
            get {
                return ResourceManager.GetString("SkipWeightStabilization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Slope {
            get {
                return ResourceManager.GetString("Slope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SlopeAndOffsets {
            get {
                return ResourceManager.GetString("SlopeAndOffsets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SlopeHigh {
            get {
                return ResourceManager.GetString("SlopeHigh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SlopeLow {
            get {
                return ResourceManager.GetString("SlopeLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SlopemWC {
            get {
                return ResourceManager.GetString("SlopemWC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SlowImageCapture {
            get {
                return ResourceManager.GetString("SlowImageCapture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SmartSwapOn {
            get {
                object obj = ResourceManager.GetObject("SmartSwapOn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SName {
            get {
                return ResourceManager.GetString("SName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SodiumBromide {
            get {
                return ResourceManager.GetString("SodiumBromide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SodiumChloride {
            get {
                return ResourceManager.GetString("SodiumChloride", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SomeOfSourceDataFileNotFound {
            get {
                return ResourceManager.GetString("SomeOfSourceDataFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SomeVersionsOnInstrumentAreNewerThanFilesOnDisk {
            get {
                return ResourceManager.GetString("SomeVersionsOnInstrumentAreNewerThanFilesOnDisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SOperator {
            get {
                return ResourceManager.GetString("SOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SorptionIsotherm {
            get {
                return ResourceManager.GetString("SorptionIsotherm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SorptionIsothermDescription {
            get {
                return ResourceManager.GetString("SorptionIsothermDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SorptionIsothermGas4 {
            get {
                return ResourceManager.GetString("SorptionIsothermGas4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SorptionIsothermSADescription {
            get {
                return ResourceManager.GetString("SorptionIsothermSADescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap sort_descending {
            get {
                object obj = ResourceManager.GetObject("sort_descending", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap sort_up_down {
            get {
                object obj = ResourceManager.GetObject("sort_up_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap sort_up_down1 {
            get {
                object obj = ResourceManager.GetObject("sort_up_down1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SourceDataFileNotFound {
            get {
                return ResourceManager.GetString("SourceDataFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SourceFiles {
            get {
                return ResourceManager.GetString("SourceFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SourceOneGasTypeChanged {
            get {
                return ResourceManager.GetString("SourceOneGasTypeChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SourceTwoGasTypeChanged {
            get {
                return ResourceManager.GetString("SourceTwoGasTypeChanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SourceTwoGasTypeChanged1 {
            get {
                return ResourceManager.GetString("SourceTwoGasTypeChanged1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SPanType {
            get {
                return ResourceManager.GetString("SPanType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Spec {
            get {
                return ResourceManager.GetString("Spec", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SPreWeigh {
            get {
                return ResourceManager.GetString("SPreWeigh", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SProject {
            get {
                return ResourceManager.GetString("SProject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SReferencePanMass {
            get {
                return ResourceManager.GetString("SReferencePanMass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SReferencePanNumber {
            get {
                return ResourceManager.GetString("SReferencePanNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SReferenceSize {
            get {
                return ResourceManager.GetString("SReferenceSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SSamplePanMass {
            get {
                return ResourceManager.GetString("SSamplePanMass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SSamplePanNumber {
            get {
                return ResourceManager.GetString("SSamplePanNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SSampleSize {
            get {
                return ResourceManager.GetString("SSampleSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StabilizationCriteria {
            get {
                return ResourceManager.GetString("StabilizationCriteria", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StabilizationCriteria1 {
            get {
                return ResourceManager.GetString("StabilizationCriteria1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StabilizationCriteria2 {
            get {
                return ResourceManager.GetString("StabilizationCriteria2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StageMotorCal {
            get {
                return ResourceManager.GetString("StageMotorCal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StabilityTime {
            get {
                return ResourceManager.GetString("StabilityTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandardCapsule {
            get {
                return ResourceManager.GetString("StandardCapsule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandardMass {
            get {
                return ResourceManager.GetString("StandardMass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandardModulation {
            get {
                return ResourceManager.GetString("StandardModulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandardName {
            get {
                return ResourceManager.GetString("StandardName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandardNotFound {
            get {
                return ResourceManager.GetString("StandardNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Standby {
            get {
                return ResourceManager.GetString("Standby", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyButtonPressed {
            get {
                return ResourceManager.GetString("StandbyButtonPressed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyConditionsChanged {
            get {
                return ResourceManager.GetString("StandbyConditionsChanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyConditionsChanged750 {
            get {
                return ResourceManager.GetString("StandbyConditionsChanged750", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyeButtonPressed {
            get {
                return ResourceManager.GetString("StandbyeButtonPressed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyF {
            get {
                return ResourceManager.GetString("StandbyF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyLine {
            get {
                return ResourceManager.GetString("StandbyLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyMustBeEnabledWhenCoolerIsAttached {
            get {
                return ResourceManager.GetString("StandbyMustBeEnabledWhenCoolerIsAttached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyP {
            get {
                return ResourceManager.GetString("StandbyP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyT {
            get {
                return ResourceManager.GetString("StandbyT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyTemp {
            get {
                return ResourceManager.GetString("StandbyTemp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StandbyTemperatureWhenIdleSet {
            get {
                return ResourceManager.GetString("StandbyTemperatureWhenIdleSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap start1 {
            get {
                object obj = ResourceManager.GetObject("start1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartBackupAsScheduled {
            get {
                return ResourceManager.GetString("StartBackupAsScheduled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartBackupManually {
            get {
                return ResourceManager.GetString("StartBackupManually", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Started {
            get {
                return ResourceManager.GetString("Started", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartExperimentAfterWeightStabilization {
            get {
                return ResourceManager.GetString("StartExperimentAfterWeightStabilization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartFmt {
            get {
                return ResourceManager.GetString("StartFmt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartingTemp {
            get {
                return ResourceManager.GetString("StartingTemp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartScheduledSequence {
            get {
                return ResourceManager.GetString("StartScheduledSequence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartScheduledSequenceFmt {
            get {
                return ResourceManager.GetString("StartScheduledSequenceFmt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartScheduledSequenceFmt1 {
            get {
                return ResourceManager.GetString("StartScheduledSequenceFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartTare {
            get {
                return ResourceManager.GetString("StartTare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StartTemperature {
            get {
                return ResourceManager.GetString("StartTemperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TargetTemperature {
            get {
                return ResourceManager.GetString("TargetTemperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap StartTray {
            get {
                object obj = ResourceManager.GetObject("StartTray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StaticDrift {
            get {
                return ResourceManager.GetString("StaticDrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StatusBarLoadSequenceTextFormat {
            get {
                return ResourceManager.GetString("StatusBarLoadSequenceTextFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StatusChangeFirmwareUpgradeText {
            get {
                return ResourceManager.GetString("StatusChangeFirmwareUpgradeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StatusChangeFirmwareUpgradeTitle {
            get {
                return ResourceManager.GetString("StatusChangeFirmwareUpgradeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StatusChangeResumeMessage {
            get {
                return ResourceManager.GetString("StatusChangeResumeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StatusChangeResumeTitle {
            get {
                return ResourceManager.GetString("StatusChangeResumeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step {
            get {
                return ResourceManager.GetString("Step", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step1 {
            get {
                return ResourceManager.GetString("Step1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step1ForceCalibration {
            get {
                return ResourceManager.GetString("Step1ForceCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step1ManualWeightCalFromDiscovery {
            get {
                return ResourceManager.GetString("Step1ManualWeightCalFromDiscovery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step1ManualWeightCalWeightRangeFromDiscovery {
            get {
                return ResourceManager.GetString("Step1ManualWeightCalWeightRangeFromDiscovery", resourceCulture);
            }
        }
 
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step1ManualWeightCalWeightRangeFromMercury {
            get {
                return ResourceManager.GetString("Step1ManualWeightCalWeightRangeFromMercury", resourceCulture);
            }
        }
 
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step2ForceCalibration {
            get {
                return ResourceManager.GetString("Step2ForceCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step2ManualWeightCalFromDiscovery {
            get {
                return ResourceManager.GetString("Step2ManualWeightCalFromDiscovery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step2ManualWeightCalFromMercury {
            get {
                return ResourceManager.GetString("Step2ManualWeightCalFromMercury", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step2ManualWeightCalWeightRangeFromDiscovery {
            get {
                return ResourceManager.GetString("Step2ManualWeightCalWeightRangeFromDiscovery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step3ForceCalibration {
            get {
                return ResourceManager.GetString("Step3ForceCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step3ManualWeightCalFromDiscovery {
            get {
                return ResourceManager.GetString("Step3ManualWeightCalFromDiscovery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step3ManualWeightCalMercury {
            get {
                return ResourceManager.GetString("Step3ManualWeightCalMercury", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Step4ForceCalibration {
            get {
                return ResourceManager.GetString("Step4ForceCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap StepGasBlend {
            get {
                object obj = ResourceManager.GetObject("StepGasBlend", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StepHumidity {
            get {
                return ResourceManager.GetString("StepHumidity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StepHumidityAbort {
            get {
                return ResourceManager.GetString("StepHumidityAbort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StepPressure {
            get {
                return ResourceManager.GetString("StepPressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StepRHBy {
            get {
                return ResourceManager.GetString("StepRHBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StepwiseIsothermal {
            get {
                return ResourceManager.GetString("StepwiseIsothermal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string stop {
            get {
                return ResourceManager.GetString("stop", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StopAfterCurrentRun {
            get {
                return ResourceManager.GetString("StopAfterCurrentRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StopAfterCurrentRunAndContinue {
            get {
                return ResourceManager.GetString("StopAfterCurrentRunAndContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap stopandGo {
            get {
                object obj = ResourceManager.GetObject("stopandGo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StopFillingLn2p {
            get {
                return ResourceManager.GetString("StopFillingLn2p", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StopImmediately {
            get {
                return ResourceManager.GetString("StopImmediately", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StopOnFlowError {
            get {
                return ResourceManager.GetString("StopOnFlowError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StopOnFlowRateDeviationFromSetChanged {
            get {
                return ResourceManager.GetString("StopOnFlowRateDeviationFromSetChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StoppingExperiment {
            get {
                return ResourceManager.GetString("StoppingExperiment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StopTare {
            get {
                return ResourceManager.GetString("StopTare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StopTemperature {
            get {
                return ResourceManager.GetString("StopTemperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StopTheFurnace {
            get {
                return ResourceManager.GetString("StopTheFurnace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap StopTray {
            get {
                object obj = ResourceManager.GetObject("StopTray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StorageModulus {
            get {
                return ResourceManager.GetString("StorageModulus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StoredSignals {
            get {
                return ResourceManager.GetString("StoredSignals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Strain {
            get {
                return ResourceManager.GetString("Strain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StrainFactor {
            get {
                return ResourceManager.GetString("StrainFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StrainRamp {
            get {
                return ResourceManager.GetString("StrainRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StrainRampDescription {
            get {
                return ResourceManager.GetString("StrainRampDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StrainRampRHDescription {
            get {
                return ResourceManager.GetString("StrainRampRHDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StrainStressRelaxation {
            get {
                return ResourceManager.GetString("StrainStressRelaxation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StrainTempRamp {
            get {
                return ResourceManager.GetString("StrainTempRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Stress {
            get {
                return ResourceManager.GetString("Stress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressCreep {
            get {
                return ResourceManager.GetString("StressCreep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressCreepDescription {
            get {
                return ResourceManager.GetString("StressCreepDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressCreepRHDescription {
            get {
                return ResourceManager.GetString("StressCreepRHDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressFactor {
            get {
                return ResourceManager.GetString("StressFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressRamp {
            get {
                return ResourceManager.GetString("StressRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressRampDescription {
            get {
                return ResourceManager.GetString("StressRampDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressRampRHDescription {
            get {
                return ResourceManager.GetString("StressRampRHDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressRelaxation {
            get {
                return ResourceManager.GetString("StressRelaxation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressRelaxationDescription {
            get {
                return ResourceManager.GetString("StressRelaxationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string StressRelaxationRHDescription {
            get {
                return ResourceManager.GetString("StressRelaxationRHDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Close_Lid {
            get {
                return ResourceManager.GetString("String_Close_Lid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Close_shutter {
            get {
                return ResourceManager.GetString("String_Close_shutter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Disable_Air {
            get {
                return ResourceManager.GetString("String_Disable_Air", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Disable_Gas {
            get {
                return ResourceManager.GetString("String_Disable_Gas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Disable_LN2P {
            get {
                return ResourceManager.GetString("String_Disable_LN2P", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Enable_Air {
            get {
                return ResourceManager.GetString("String_Enable_Air", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Enable_Event {
            get {
                return ResourceManager.GetString("String_Enable_Event", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Enable_Gas {
            get {
                return ResourceManager.GetString("String_Enable_Gas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Enable_LN2P {
            get {
                return ResourceManager.GetString("String_Enable_LN2P", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Errors_ {
            get {
                return ResourceManager.GetString("String_Errors_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Failed_to_set_gas_flow_ {
            get {
                return ResourceManager.GetString("String_Failed_to_set_gas_flow_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Failed_to_set_Standby_Temperature_ {
            get {
                return ResourceManager.GetString("String_Failed_to_set_Standby_Temperature_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Gas_1__ {
            get {
                return ResourceManager.GetString("String_Gas_1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Gas_2__ {
            get {
                return ResourceManager.GetString("String_Gas_2__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Gas_3__ {
            get {
                return ResourceManager.GetString("String_Gas_3__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_Gas_4__ {
            get {
                return ResourceManager.GetString("String_Gas_4__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String_if {
            get {
                return ResourceManager.GetString("String_if", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string string_Invalid_ {
            get {
                return ResourceManager.GetString("string_Invalid_", resourceCulture);
            }
        }
    }
}
