namespace CalroVex.ThermalResources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string TMAPhaseCalSuccess {
            get {
                return ResourceManager.GetString("TMAPhaseCalSuccess", resourceCulture);
            }
        }
        
        public static string TMAPhaseCalWithoutForceCal {
            get {
                return ResourceManager.GetString("TMAPhaseCalWithoutForceCal", resourceCulture);
            }
        }
        
        public static string TMAProbeCalFailed {
            get {
                return ResourceManager.GetString("TMAProbeCalFailed", resourceCulture);
            }
        }
        
        public static string TMAProbeCalSuccess {
            get {
                return ResourceManager.GetString("TMAProbeCalSuccess", resourceCulture);
            }
        }
        
        public static string TMAProbeCalWithoutForceCal {
            get {
                return ResourceManager.GetString("TMAProbeCalWithoutForceCal", resourceCulture);
            }
        }
        
        public static string TMeltAvg {
            get {
                return ResourceManager.GetString("TMeltAvg", resourceCulture);
            }
        }
        
        public static string TMeltMeas {
            get {
                return ResourceManager.GetString("TMeltMeas", resourceCulture);
            }
        }
        
        public static string TMeltOffset {
            get {
                return ResourceManager.GetString("TMeltOffset", resourceCulture);
            }
        }
        
        public static string TMeltRef {
            get {
                return ResourceManager.GetString("TMeltRef", resourceCulture);
            }
        }
        
        public static string TName {
            get {
                return ResourceManager.GetString("TName", resourceCulture);
            }
        }
        
        public static string to {
            get {
                return ResourceManager.GetString("to", resourceCulture);
            }
        }
        
        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        
        public static string ToggleLid {
            get {
                return ResourceManager.GetString("ToggleLid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ToggleLNPFill {
            get {
                object obj = ResourceManager.GetObject("ToggleLNPFill", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ToggleLNPPump {
            get {
                object obj = ResourceManager.GetObject("ToggleLNPPump", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ToggleSelection {
            get {
                return ResourceManager.GetString("ToggleSelection", resourceCulture);
            }
        }
        
        public static string ToggleSelections {
            get {
                return ResourceManager.GetString("ToggleSelections", resourceCulture);
            }
        }
        
        public static string Token_cellserialnumber {
            get {
                return ResourceManager.GetString("Token_cellserialnumber", resourceCulture);
            }
        }
        
        public static string Tokens {
            get {
                return ResourceManager.GetString("Tokens", resourceCulture);
            }
        }
        
        public static string tokens_holder {
            get {
                return ResourceManager.GetString("tokens_holder", resourceCulture);
            }
        }
        
        public static string tokens_instrumentname {
            get {
                return ResourceManager.GetString("tokens_instrumentname", resourceCulture);
            }
        }
        
        public static string tokens_instrumentserialnumber {
            get {
                return ResourceManager.GetString("tokens_instrumentserialnumber", resourceCulture);
            }
        }
        
        public static string tokens_instrumenttype {
            get {
                return ResourceManager.GetString("tokens_instrumenttype", resourceCulture);
            }
        }
        
        public static string tokens_operator {
            get {
                return ResourceManager.GetString("tokens_operator", resourceCulture);
            }
        }
        
        public static string tokens_procedurename {
            get {
                return ResourceManager.GetString("tokens_procedurename", resourceCulture);
            }
        }
        
        public static string tokens_project {
            get {
                return ResourceManager.GetString("tokens_project", resourceCulture);
            }
        }
        
        public static string tokens_rundate {
            get {
                return ResourceManager.GetString("tokens_rundate", resourceCulture);
            }
        }
        
        public static string tokens_runnumber {
            get {
                return ResourceManager.GetString("tokens_runnumber", resourceCulture);
            }
        }
        
        public static string tokens_samplename {
            get {
                return ResourceManager.GetString("tokens_samplename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap toolbox {
            get {
                object obj = ResourceManager.GetObject("toolbox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap toolbox16 {
            get {
                object obj = ResourceManager.GetObject("toolbox16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ToolTipFurnaceClose {
            get {
                return ResourceManager.GetString("ToolTipFurnaceClose", resourceCulture);
            }
        }
        
        public static string ToolTipFurnaceOpen {
            get {
                return ResourceManager.GetString("ToolTipFurnaceOpen", resourceCulture);
            }
        }
        
        public static string ToolTipsFilenamePrefix {
            get {
                return ResourceManager.GetString("ToolTipsFilenamePrefix", resourceCulture);
            }
        }
        
        public static string TooManyInputFiles {
            get {
                return ResourceManager.GetString("TooManyInputFiles", resourceCulture);
            }
        }
        
        public static string TooManyVariablesForUA {
            get {
                return ResourceManager.GetString("TooManyVariablesForUA", resourceCulture);
            }
        }
        
        public static string TotalFlowOverrange {
            get {
                return ResourceManager.GetString("TotalFlowOverrange", resourceCulture);
            }
        }
        
        public static string TotalSampleFlow {
            get {
                return ResourceManager.GetString("TotalSampleFlow", resourceCulture);
            }
        }
        
        public static string TotalVolumetricFlowRateChanged {
            get {
                return ResourceManager.GetString("TotalVolumetricFlowRateChanged", resourceCulture);
            }
        }
        
        public static string TotalWeightChange {
            get {
                return ResourceManager.GetString("TotalWeightChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TouchScreen {
            get {
                object obj = ResourceManager.GetObject("TouchScreen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TouchscreenSoftware {
            get {
                return ResourceManager.GetString("TouchscreenSoftware", resourceCulture);
            }
        }
        
        public static string TPostTestParams {
            get {
                return ResourceManager.GetString("TPostTestParams", resourceCulture);
            }
        }
        
        public static string TPreTestParams {
            get {
                return ResourceManager.GetString("TPreTestParams", resourceCulture);
            }
        }
        
        public static string TPVMFC {
            get {
                return ResourceManager.GetString("TPVMFC", resourceCulture);
            }
        }
        
        public static string Transducer {
            get {
                return ResourceManager.GetString("Transducer", resourceCulture);
            }
        }
        
        public static string TransducerVersion {
            get {
                return ResourceManager.GetString("TransducerVersion", resourceCulture);
            }
        }
        
        public static string TransformationNameAddTGATemperature {
            get {
                return ResourceManager.GetString("TransformationNameAddTGATemperature", resourceCulture);
            }
        }
        
        public static string TransformationNameMergePotentiostatData {
            get {
                return ResourceManager.GetString("TransformationNameMergePotentiostatData", resourceCulture);
            }
        }
        
        public static string TransformationNameASTMKinetics {
            get {
                return ResourceManager.GetString("TransformationNameASTMKinetics", resourceCulture);
            }
        }
        
        public static string TransformationNameBaselineCalibration {
            get {
                return ResourceManager.GetString("TransformationNameBaselineCalibration", resourceCulture);
            }
        }
        
        public static string TransformationNameBaselineVerificationManufacturing {
            get {
                return ResourceManager.GetString("TransformationNameBaselineVerificationManufacturing", resourceCulture);
            }
        }
        
        public static string TransformationNameBaselineVerificationUser {
            get {
                return ResourceManager.GetString("TransformationNameBaselineVerificationUser", resourceCulture);
            }
        }
        
        public static string TransformationNameBDKinetics {
            get {
                return ResourceManager.GetString("TransformationNameBDKinetics", resourceCulture);
            }
        }
        
        public static string TransformationNameCpCal {
            get {
                return ResourceManager.GetString("TransformationNameCpCal", resourceCulture);
            }
        }
        
        public static string TransformationNameHeatFlowCalibration {
            get {
                return ResourceManager.GetString("TransformationNameHeatFlowCalibration", resourceCulture);
            }
        }
        
        public static string TransformationNameHumidityVerification {
            get {
                return ResourceManager.GetString("TransformationNameHumidityVerification", resourceCulture);
            }
        }
        
        public static string TransformationNamePurity {
            get {
                return ResourceManager.GetString("TransformationNamePurity", resourceCulture);
            }
        }
        
        public static string TransformationNameT1Calibration {
            get {
                return ResourceManager.GetString("TransformationNameT1Calibration", resourceCulture);
            }
        }
        
        public static string TransformationNameTempCalSet {
            get {
                return ResourceManager.GetString("TransformationNameTempCalSet", resourceCulture);
            }
        }
        
        public static string TransformationNameTempKCellAllCalSet {
            get {
                return ResourceManager.GetString("TransformationNameTempKCellAllCalSet", resourceCulture);
            }
        }
        
        public static string TransformationNameTempOnlyCalSet {
            get {
                return ResourceManager.GetString("TransformationNameTempOnlyCalSet", resourceCulture);
            }
        }
        
        public static string TransformationNameTGAKineticsHeatingRate {
            get {
                return ResourceManager.GetString("TransformationNameTGAKineticsHeatingRate", resourceCulture);
            }
        }
        
        public static string TransformationNameTGAMagnetCalSetZoneName {
            get {
                return ResourceManager.GetString("TransformationNameTGAMagnetCalSetZoneName", resourceCulture);
            }
        }
        
        public static string TransformationNameTGATempCalSet {
            get {
                return ResourceManager.GetString("TransformationNameTGATempCalSet", resourceCulture);
            }
        }
        
        public static string TransformationNameTGATempCalSetZoneName {
            get {
                return ResourceManager.GetString("TransformationNameTGATempCalSetZoneName", resourceCulture);
            }
        }
        
        public static string TransformationNameTZeroCalibration {
            get {
                return ResourceManager.GetString("TransformationNameTZeroCalibration", resourceCulture);
            }
        }
        
        public static string TransformationNameWeightCalibration {
            get {
                return ResourceManager.GetString("TransformationNameWeightCalibration", resourceCulture);
            }
        }
        
        public static string TransformationNameWtTempCal {
            get {
                return ResourceManager.GetString("TransformationNameWtTempCal", resourceCulture);
            }
        }
        
        public static string TrayConfiguration {
            get {
                return ResourceManager.GetString("TrayConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TrayProgressEmpty {
            get {
                object obj = ResourceManager.GetObject("TrayProgressEmpty", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TrayProgressFull {
            get {
                object obj = ResourceManager.GetObject("TrayProgressFull", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TrayTypeChanged {
            get {
                return ResourceManager.GetString("TrayTypeChanged", resourceCulture);
            }
        }
        
        public static string TrayWeight {
            get {
                return ResourceManager.GetString("TrayWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap triangle_down {
            get {
                object obj = ResourceManager.GetObject("triangle_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap triangle_right {
            get {
                object obj = ResourceManager.GetObject("triangle_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TSignalList {
            get {
                return ResourceManager.GetString("TSignalList", resourceCulture);
            }
        }
        
        public static string TTAirCoolTime {
            get {
                return ResourceManager.GetString("TTAirCoolTime", resourceCulture);
            }
        }
        
        public static string TTDelayNext {
            get {
                return ResourceManager.GetString("TTDelayNext", resourceCulture);
            }
        }
        
        public static string TTemplateName {
            get {
                return ResourceManager.GetString("TTemplateName", resourceCulture);
            }
        }
        
        public static string TTEnableAirCool {
            get {
                return ResourceManager.GetString("TTEnableAirCool", resourceCulture);
            }
        }
        
        public static string TTEnableUnloadTemp {
            get {
                return ResourceManager.GetString("TTEnableUnloadTemp", resourceCulture);
            }
        }
        
        public static string TTestType {
            get {
                return ResourceManager.GetString("TTestType", resourceCulture);
            }
        }
        
        public static string TTFillCooler {
            get {
                return ResourceManager.GetString("TTFillCooler", resourceCulture);
            }
        }
        
        public static string TTUnloadTemperatureMax {
            get {
                return ResourceManager.GetString("TTUnloadTemperatureMax", resourceCulture);
            }
        }
        
        public static string TTUnloadTemperatureMin {
            get {
                return ResourceManager.GetString("TTUnloadTemperatureMin", resourceCulture);
            }
        }
        
        public static string TTUnloadToWaste {
            get {
                return ResourceManager.GetString("TTUnloadToWaste", resourceCulture);
            }
        }
        
        public static string TurnOffAirCool {
            get {
                return ResourceManager.GetString("TurnOffAirCool", resourceCulture);
            }
        }
        
        public static string TurnOffCooler {
            get {
                return ResourceManager.GetString("TurnOffCooler", resourceCulture);
            }
        }
        
        public static string TurnOnAirCool {
            get {
                return ResourceManager.GetString("TurnOnAirCool", resourceCulture);
            }
        }
        
        public static string TurnOnCooler {
            get {
                return ResourceManager.GetString("TurnOnCooler", resourceCulture);
            }
        }
        
        public static string type {
            get {
                return ResourceManager.GetString("type", resourceCulture);
            }
        }
        
        public static string TypeOfInstrument {
            get {
                return ResourceManager.GetString("TypeOfInstrument", resourceCulture);
            }
        }
        
        public static string TypeR {
            get {
                return ResourceManager.GetString("TypeR", resourceCulture);
            }
        }
        
        public static string Tzero {
            get {
                return ResourceManager.GetString("Tzero", resourceCulture);
            }
        }
        
        public static string TzeroAlodAluminumHermetic {
            get {
                return ResourceManager.GetString("TzeroAlodAluminumHermetic", resourceCulture);
            }
        }
        
        public static string TzeroAluminum {
            get {
                return ResourceManager.GetString("TzeroAluminum", resourceCulture);
            }
        }
        
        public static string TzeroAluminumHermetic {
            get {
                return ResourceManager.GetString("TzeroAluminumHermetic", resourceCulture);
            }
        }
        
        public static string TZeroAluminumLowMass {
            get {
                return ResourceManager.GetString("TZeroAluminumLowMass", resourceCulture);
            }
        }
        
        public static string TzeroAluminumPinHoleHermetic {
            get {
                return ResourceManager.GetString("TzeroAluminumPinHoleHermetic", resourceCulture);
            }
        }
        
        public static string TZeroCal_CalName {
            get {
                return ResourceManager.GetString("TZeroCal_CalName", resourceCulture);
            }
        }
        
        public static string TZeroCal_Commit {
            get {
                return ResourceManager.GetString("TZeroCal_Commit", resourceCulture);
            }
        }
        
        public static string TZeroCal_CommitException {
            get {
                return ResourceManager.GetString("TZeroCal_CommitException", resourceCulture);
            }
        }
        
        public static string TZeroCal_CommitFailed {
            get {
                return ResourceManager.GetString("TZeroCal_CommitFailed", resourceCulture);
            }
        }
        
        public static string TZeroCal_descTemplate {
            get {
                return ResourceManager.GetString("TZeroCal_descTemplate", resourceCulture);
            }
        }
        
        public static string TZeroCal_NoPans {
            get {
                return ResourceManager.GetString("TZeroCal_NoPans", resourceCulture);
            }
        }
        
        public static string TZeroCal_WithPans {
            get {
                return ResourceManager.GetString("TZeroCal_WithPans", resourceCulture);
            }
        }
        
        public static string TzeroCalDate {
            get {
                return ResourceManager.GetString("TzeroCalDate", resourceCulture);
            }
        }
        
        public static string TzeroCalGUID {
            get {
                return ResourceManager.GetString("TzeroCalGUID", resourceCulture);
            }
        }
        
        public static string TZeroCalibration {
            get {
                return ResourceManager.GetString("TZeroCalibration", resourceCulture);
            }
        }
        
        public static string TZeroCalibrationAppliedSuccessfully {
            get {
                return ResourceManager.GetString("TZeroCalibrationAppliedSuccessfully", resourceCulture);
            }
        }
        
        public static string TZeroCalibrationTemplate {
            get {
                return ResourceManager.GetString("TZeroCalibrationTemplate", resourceCulture);
            }
        }
        
        public static string TZeroCalResultsFactory_BuildTZeroCalDoc_Baseline {
            get {
                return ResourceManager.GetString("TZeroCalResultsFactory_BuildTZeroCalDoc_Baseline", resourceCulture);
            }
        }
        
        public static string TZeroCalResultsFactory_BuildTZeroCalDoc_Sapphire {
            get {
                return ResourceManager.GetString("TZeroCalResultsFactory_BuildTZeroCalDoc_Sapphire", resourceCulture);
            }
        }
        
        public static string TZeroCalResultsFactory_BuildTZeroCalDoc_TZero_Cal {
            get {
                return ResourceManager.GetString("TZeroCalResultsFactory_BuildTZeroCalDoc_TZero_Cal", resourceCulture);
            }
        }
        
        public static string TZeroCalResultsFactory_BuildTZeroCalDoc_Wrote_TZero_CSV_file__ {
            get {
                return ResourceManager.GetString("TZeroCalResultsFactory_BuildTZeroCalDoc_Wrote_TZero_CSV_file__", resourceCulture);
            }
        }
        
        public static string TZeroCalResultsFactory_tweakTZero_TZeroTweak__pts___0_____1__Smoothing___2_____3__CSVFile___4_ {
            get {
                return ResourceManager.GetString("TZeroCalResultsFactory_tweakTZero_TZeroTweak__pts___0_____1__Smoothing___2_____3__CSVFile___4_", resourceCulture);
            }
        }
        
        public static string TZeroFileNameTemplate {
            get {
                return ResourceManager.GetString("TZeroFileNameTemplate", resourceCulture);
            }
        }
        
        public static string TZeroHeader {
            get {
                return ResourceManager.GetString("TZeroHeader", resourceCulture);
            }
        }
        
        public static string TZeroMismatch {
            get {
                return ResourceManager.GetString("TZeroMismatch", resourceCulture);
            }
        }
        
        public static string UltraGridTimeFormatForHistory {
            get {
                return ResourceManager.GetString("UltraGridTimeFormatForHistory", resourceCulture);
            }
        }
        
        public static string UnableToFindUpgradeDirectoryOnInstrument {
            get {
                return ResourceManager.GetString("UnableToFindUpgradeDirectoryOnInstrument", resourceCulture);
            }
        }
        
        public static string Uncontrolled {
            get {
                return ResourceManager.GetString("Uncontrolled", resourceCulture);
            }
        }
        
        public static string UncorrectedSignal {
            get {
                return ResourceManager.GetString("UncorrectedSignal", resourceCulture);
            }
        }
        
        public static string UndeterminedXmlInstrumentType {
            get {
                return ResourceManager.GetString("UndeterminedXmlInstrumentType", resourceCulture);
            }
        }
        
        public static string Unitbar {
            get {
                return ResourceManager.GetString("Unitbar", resourceCulture);
            }
        }
        
        public static string UnitDegC {
            get {
                return ResourceManager.GetString("UnitDegC", resourceCulture);
            }
        }
        
        public static string UnitDegCperMin {
            get {
                return ResourceManager.GetString("UnitDegCperMin", resourceCulture);
            }
        }
        
        public static string UnitMin {
            get {
                return ResourceManager.GetString("UnitMin", resourceCulture);
            }
        }
        
        public static string UnitMlperMin {
            get {
                return ResourceManager.GetString("UnitMlperMin", resourceCulture);
            }
        }
        
        public static string UnitmW {
            get {
                return ResourceManager.GetString("UnitmW", resourceCulture);
            }
        }
        
        public static string Units {
            get {
                return ResourceManager.GetString("Units", resourceCulture);
            }
        }
        
        public static string UnitSeconds {
            get {
                return ResourceManager.GetString("UnitSeconds", resourceCulture);
            }
        }
        
        public static string UnitSperPt {
            get {
                return ResourceManager.GetString("UnitSperPt", resourceCulture);
            }
        }
        
        public static string Unitwperg {
            get {
                return ResourceManager.GetString("Unitwperg", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UnknownDataType {
            get {
                return ResourceManager.GetString("UnknownDataType", resourceCulture);
            }
        }
        
        public static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
        
        public static string UnknownMessage {
            get {
                return ResourceManager.GetString("UnknownMessage", resourceCulture);
            }
        }
        
        public static string UnknownSegmentFoundInFile {
            get {
                return ResourceManager.GetString("UnknownSegmentFoundInFile", resourceCulture);
            }
        }
        
        public static string UnknownType {
            get {
                return ResourceManager.GetString("UnknownType", resourceCulture);
            }
        }
        
        public static string UnloadMaxTemperature {
            get {
                return ResourceManager.GetString("UnloadMaxTemperature", resourceCulture);
            }
        }
        
        public static string UnloadMinTemperature {
            get {
                return ResourceManager.GetString("UnloadMinTemperature", resourceCulture);
            }
        }
        
        public static string UnloadReference {
            get {
                return ResourceManager.GetString("UnloadReference", resourceCulture);
            }
        }
        
        public static string UnloadReferencePan {
            get {
                return ResourceManager.GetString("UnloadReferencePan", resourceCulture);
            }
        }
        
        public static string UnloadSample {
            get {
                return ResourceManager.GetString("UnloadSample", resourceCulture);
            }
        }
        
        public static string UnloadSamplePan {
            get {
                return ResourceManager.GetString("UnloadSamplePan", resourceCulture);
            }
        }
        
        public static string UnloadSamplePans {
            get {
                return ResourceManager.GetString("UnloadSamplePans", resourceCulture);
            }
        }
        
        public static string UnloadTemperature {
            get {
                return ResourceManager.GetString("UnloadTemperature", resourceCulture);
            }
        }
        
        public static string UnloadToWaste {
            get {
                return ResourceManager.GetString("UnloadToWaste", resourceCulture);
            }
        }
        
        public static string UnMatchedAssemblyVersions {
            get {
                return ResourceManager.GetString("UnMatchedAssemblyVersions", resourceCulture);
            }
        }
        
        public static string UnmatchedXmlInstrumentType {
            get {
                return ResourceManager.GetString("UnmatchedXmlInstrumentType", resourceCulture);
            }
        }
        
        public static string Unset {
            get {
                return ResourceManager.GetString("Unset", resourceCulture);
            }
        }
        
        public static string UnsupportedSegment {
            get {
                return ResourceManager.GetString("UnsupportedSegment", resourceCulture);
            }
        }
        
        public static string UnsupportedSegments {
            get {
                return ResourceManager.GetString("UnsupportedSegments", resourceCulture);
            }
        }
        
        public static string until {
            get {
                return ResourceManager.GetString("until", resourceCulture);
            }
        }
        
        public static string Up {
            get {
                return ResourceManager.GetString("Up", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized object of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UpArrows {
            get {
                object obj = ResourceManager.GetObject("UpArrows", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UpdateGrid {
            get {
                return ResourceManager.GetString("UpdateGrid", resourceCulture);
            }
        }
        
        public static string UpdateRunningQueue {
            get {
                return ResourceManager.GetString("UpdateRunningQueue", resourceCulture);
            }
        }
        
        public static string Upper {
            get {
                return ResourceManager.GetString("Upper", resourceCulture);
            }
        }
        
        public static string UpperLimit {
            get {
                return ResourceManager.GetString("UpperLimit", resourceCulture);
            }
        }
        
        public static string UpperLimitHigher {
            get {
                return ResourceManager.GetString("UpperLimitHigher", resourceCulture);
            }
        }
        
        public static string UpperRelativeHumidity {
            get {
                return ResourceManager.GetString("UpperRelativeHumidity", resourceCulture);
            }
        }
        
        public static string UpperRH {
            get {
                return ResourceManager.GetString("UpperRH", resourceCulture);
            }
        }
        
        public static string UpperTemperature {
            get {
                return ResourceManager.GetString("UpperTemperature", resourceCulture);
            }
        }
        
        public static string UpperTemperatureValue {
            get {
                return ResourceManager.GetString("UpperTemperatureValue", resourceCulture);
            }
        }
        
        public static string UsbServerLibVersion {
            get {
                return ResourceManager.GetString("UsbServerLibVersion", resourceCulture);
            }
        }
        
        public static string Use {
            get {
                return ResourceManager.GetString("Use", resourceCulture);
            }
        }
        
        public static string UseCurrent {
            get {
                return ResourceManager.GetString("UseCurrent", resourceCulture);
            }
        }
        
        public static string Used {
            get {
                return ResourceManager.GetString("Used", resourceCulture);
            }
        }
        
        public static string UseDefaultCalibrations {
            get {
                return ResourceManager.GetString("UseDefaultCalibrations", resourceCulture);
            }
        }
        
        public static string UseDefaultNames {
            get {
                return ResourceManager.GetString("UseDefaultNames", resourceCulture);
            }
        }
        
        public static string UserCTEConstant {
            get {
                return ResourceManager.GetString("UserCTEConstant", resourceCulture);
            }
        }
        
        public static string UserDefinedEndTemp {
            get {
                return ResourceManager.GetString("UserDefinedEndTemp", resourceCulture);
            }
        }
        
        public static string UserInitialLength {
            get {
                return ResourceManager.GetString("UserInitialLength", resourceCulture);
            }
        }
        
        public static string UserMode {
            get {
                return ResourceManager.GetString("UserMode", resourceCulture);
            }
        }
        
        public static string UserStop {
            get {
                return ResourceManager.GetString("UserStop", resourceCulture);
            }
        }
        
        public static string UserStopped {
            get {
                return ResourceManager.GetString("UserStopped", resourceCulture);
            }
        }
        
        public static string UserStoppedInPostTest {
            get {
                return ResourceManager.GetString("UserStoppedInPostTest", resourceCulture);
            }
        }
        
        public static string UserStoppedInPreTest {
            get {
                return ResourceManager.GetString("UserStoppedInPreTest", resourceCulture);
            }
        }
        
        public static string UserStoppedInTest {
            get {
                return ResourceManager.GetString("UserStoppedInTest", resourceCulture);
            }
        }
        
        public static string UserWeightRangeDisableChanged {
            get {
                return ResourceManager.GetString("UserWeightRangeDisableChanged", resourceCulture);
            }
        }
        
        public static string UseStandbyHumidity {
            get {
                return ResourceManager.GetString("UseStandbyHumidity", resourceCulture);
            }
        }
        
        public static string UseStandbyTemperature {
            get {
                return ResourceManager.GetString("UseStandbyTemperature", resourceCulture);
            }
        }
        
        public static string UseThirdPartyPCAChanged {
            get {
                return ResourceManager.GetString("UseThirdPartyPCAChanged", resourceCulture);
            }
        }
        
        public static string uV {
            get {
                return ResourceManager.GetString("uV", resourceCulture);
            }
        }
        
        public static string UvMin {
            get {
                return ResourceManager.GetString("UvMin", resourceCulture);
            }
        }
        
        public static string Vacuum {
            get {
                return ResourceManager.GetString("Vacuum", resourceCulture);
            }
        }
        
        public static string ValidationFailedResults {
            get {
                return ResourceManager.GetString("ValidationFailedResults", resourceCulture);
            }
        }
        
        public static string ValidationFailedResultsDSCEnthalpy {
            get {
                return ResourceManager.GetString("ValidationFailedResultsDSCEnthalpy", resourceCulture);
            }
        }
        
        public static string ValidationFailedResultsDSCEnthalpyMulti {
            get {
                return ResourceManager.GetString("ValidationFailedResultsDSCEnthalpyMulti", resourceCulture);
            }
        }
        
        public static string ValidationFailedResultsDSCMulti {
            get {
                return ResourceManager.GetString("ValidationFailedResultsDSCMulti", resourceCulture);
            }
        }
        
        public static string ValidationFailedResultsSDT {
            get {
                return ResourceManager.GetString("ValidationFailedResultsSDT", resourceCulture);
            }
        }
        
        public static string ValidationFailedResultsSDTEnthalpy {
            get {
                return ResourceManager.GetString("ValidationFailedResultsSDTEnthalpy", resourceCulture);
            }
        }
        
        public static string ValidationFailedResultsTGA {
            get {
                return ResourceManager.GetString("ValidationFailedResultsTGA", resourceCulture);
            }
        }
        
        public static string ValidationFailedValuesDSCEnthalpyMulti {
            get {
                return ResourceManager.GetString("ValidationFailedValuesDSCEnthalpyMulti", resourceCulture);
            }
        }
        
        public static string ValidationPassedResultsDSC {
            get {
                return ResourceManager.GetString("ValidationPassedResultsDSC", resourceCulture);
            }
        }
        
        public static string ValidationPassedResultsDSCEnthalpy {
            get {
                return ResourceManager.GetString("ValidationPassedResultsDSCEnthalpy", resourceCulture);
            }
        }
        
        public static string ValidationPassedResultsDSCEnthalpyMulti {
            get {
                return ResourceManager.GetString("ValidationPassedResultsDSCEnthalpyMulti", resourceCulture);
            }
        }
        
        public static string ValidationPassedResultsDSCMulti {
            get {
                return ResourceManager.GetString("ValidationPassedResultsDSCMulti", resourceCulture);
            }
        }
        
        public static string ValidationPassedResultsSDT {
            get {
                return ResourceManager.GetString("ValidationPassedResultsSDT", resourceCulture);
            }
        }
        
        public static string ValidationPassedResultsSDTEnthalpy {
            get {
                return ResourceManager.GetString("ValidationPassedResultsSDTEnthalpy", resourceCulture);
            }
        }
        
        public static string ValidationPassedResultsTGA {
            get {
                return ResourceManager.GetString("ValidationPassedResultsTGA", resourceCulture);
            }
        }
        
        public static string ValidationPassedResultsTMA {
            get {
                return ResourceManager.GetString("ValidationPassedResultsTMA", resourceCulture);
            }
        }
        
        public static string ValidationPassedValuesDSCEnthalpyMulti {
            get {
                return ResourceManager.GetString("ValidationPassedValuesDSCEnthalpyMulti", resourceCulture);
            }
        }
        
        public static string ValidationValuesDSCMulti {
            get {
                return ResourceManager.GetString("ValidationValuesDSCMulti", resourceCulture);
            }
        }
        
        public static string ValidationValuesTemperature {
            get {
                return ResourceManager.GetString("ValidationValuesTemperature", resourceCulture);
            }
        }
        
        public static string ValidReferencePanNotSelected {
            get {
                return ResourceManager.GetString("ValidReferencePanNotSelected", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        public static string ValueIsOutOfRange {
            get {
                return ResourceManager.GetString("ValueIsOutOfRange", resourceCulture);
            }
        }
        
        public static string VariableCountForUA {
            get {
                return ResourceManager.GetString("VariableCountForUA", resourceCulture);
            }
        }
        
        public static string VariableNotCreatedOrFound {
            get {
                return ResourceManager.GetString("VariableNotCreatedOrFound", resourceCulture);
            }
        }
        
        public static string VariablesNotPresentForCalibration {
            get {
                return ResourceManager.GetString("VariablesNotPresentForCalibration", resourceCulture);
            }
        }
        
        public static string VariableWasNotFound {
            get {
                return ResourceManager.GetString("VariableWasNotFound", resourceCulture);
            }
        }
        
        public static string Varied {
            get {
                return ResourceManager.GetString("Varied", resourceCulture);
            }
        }
        
        public static string VerfyCalDataStringNotInitialized {
            get {
                return ResourceManager.GetString("VerfyCalDataStringNotInitialized", resourceCulture);
            }
        }
        
        public static string Verification {
            get {
                return ResourceManager.GetString("Verification", resourceCulture);
            }
        }
        
        public static string Verification_Criteria {
            get {
                return ResourceManager.GetString("Verification_Criteria", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration Date and Time.
        /// </summary>
        public static string CalibrationDateAndTime {
            get {
                return ResourceManager.GetString("CalibrationDateAndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DTA Factor.
        /// </summary>
        public static string DtaFactor {
            get {
                return ResourceManager.GetString("DtaFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DTA Gain.
        /// </summary>
        public static string DtaGain {
            get {
                return ResourceManager.GetString("DtaGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference Resistor.
        /// </summary>
        public static string ReferenceResistor {
            get {
                return ResourceManager.GetString("ReferenceResistor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference Resistor Offset.
        /// </summary>
        public static string ReferenceResistorOffset {
            get {
                return ResourceManager.GetString("ReferenceResistorOffset", resourceCulture);
            }
        }
    }
}
