namespace CalroVex.ThermalResources.Properties {

    public partial class Resources {

        public static string KCell_Commit {
            get {
                return ResourceManager.GetString("KCell_Commit", resourceCulture);
            }
        }
        
        public static string KCell_CommitException {
            get {
                return ResourceManager.GetString("KCell_CommitException", resourceCulture);
            }
        }
        
        public static string KCell_CommitException1 {
            get {
                return ResourceManager.GetString("KCell_CommitException1", resourceCulture);
            }
        }
        
        public static string KCell_CommitFailed {
            get {
                return ResourceManager.GetString("KCell_CommitFailed", resourceCulture);
            }
        }
        
        public static string KCellandTemperatureCalibrationsMismatch {
            get {
                return ResourceManager.GetString("KCellandTemperatureCalibrationsMismatch", resourceCulture);
            }
        }
        
        public static string KCellCalibration {
            get {
                return ResourceManager.GetString("KCellCalibration", resourceCulture);
            }
        }
        
        public static string KCellInformation {
            get {
                return ResourceManager.GetString("KCellInformation", resourceCulture);
            }
        }
        
        public static string KCellMismatch {
            get {
                return ResourceManager.GetString("KCellMismatch", resourceCulture);
            }
        }
        
        public static string KCellSentSuccessfully {
            get {
                return ResourceManager.GetString("KCellSentSuccessfully", resourceCulture);
            }
        }
        
        public static string kCortexHbExtStat_AutoSamplerMotionActive {
            get {
                return ResourceManager.GetString("kCortexHbExtStat_AutoSamplerMotionActive", resourceCulture);
            }
        }
        
        public static string kCortexHbExtStat_EndOfSequenceInProgress {
            get {
                return ResourceManager.GetString("kCortexHbExtStat_EndOfSequenceInProgress", resourceCulture);
            }
        }
        
        public static string kCortexHbExtStat_NegPathExpTermInProgress {
            get {
                return ResourceManager.GetString("kCortexHbExtStat_NegPathExpTermInProgress", resourceCulture);
            }
        }
        
        public static string KeepStandbyTemperatureSettingAboveRoomTemperature {
            get {
                return ResourceManager.GetString("KeepStandbyTemperatureSettingAboveRoomTemperature", resourceCulture);
            }
        }
        
        public static string Known {
            get {
                return ResourceManager.GetString("Known", resourceCulture);
            }
        }
        
        public static string KnownMeasured {
            get {
                return ResourceManager.GetString("KnownMeasured", resourceCulture);
            }
        }
        
        public static string KnownMeasuredMulti {
            get {
                return ResourceManager.GetString("KnownMeasuredMulti", resourceCulture);
            }
        }
        
        public static string KnownOffset {
            get {
                return ResourceManager.GetString("KnownOffset", resourceCulture);
            }
        }
        
        public static string Krypton {
            get {
                return ResourceManager.GetString("Krypton", resourceCulture);
            }
        }
        
        public static string kTmaSampleShapeCyclindrical {
            get {
                return ResourceManager.GetString("kTmaSampleShapeCyclindrical", resourceCulture);
            }
        }
        
        public static string kTmaSampleShapeFFGeneric {
            get {
                return ResourceManager.GetString("kTmaSampleShapeFFGeneric", resourceCulture);
            }
        }
        
        public static string kTmaSampleShapeGeneric {
            get {
                return ResourceManager.GetString("kTmaSampleShapeGeneric", resourceCulture);
            }
        }
        
        public static string kTmaSampleShapeRectangular {
            get {
                return ResourceManager.GetString("kTmaSampleShapeRectangular", resourceCulture);
            }
        }
        
        public static string kTmaSampleShapeRing {
            get {
                return ResourceManager.GetString("kTmaSampleShapeRing", resourceCulture);
            }
        }
        
        public static string kTmaSampleShapeRoundDisk {
            get {
                return ResourceManager.GetString("kTmaSampleShapeRoundDisk", resourceCulture);
            }
        }
        
        public static string kTmaSampleShapeSquareDisk {
            get {
                return ResourceManager.GetString("kTmaSampleShapeSquareDisk", resourceCulture);
            }
        }
        
        public static string kTmaSampleShapeTubular {
            get {
                return ResourceManager.GetString("kTmaSampleShapeTubular", resourceCulture);
            }
        }
        
        public static string LastCalSequenceLoaded {
            get {
                return ResourceManager.GetString("LastCalSequenceLoaded", resourceCulture);
            }
        }
        
        public static string LastCalSequenceSaved {
            get {
                return ResourceManager.GetString("LastCalSequenceSaved", resourceCulture);
            }
        }
        
        public static string LastMonth {
            get {
                return ResourceManager.GetString("LastMonth", resourceCulture);
            }
        }
        
        public static string LastWeek {
            get {
                return ResourceManager.GetString("LastWeek", resourceCulture);
            }
        }
        
        public static string Lead {
            get {
                return ResourceManager.GetString("Lead", resourceCulture);
            }
        }
        
        public static string LeaveCoolerOnAfterSequence {
            get {
                return ResourceManager.GetString("LeaveCoolerOnAfterSequence", resourceCulture);
            }
        }
        
        public static string LeaveCoolerOnBetweenRuns {
            get {
                return ResourceManager.GetString("LeaveCoolerOnBetweenRuns", resourceCulture);
            }
        }
        
        public static string LeaveCoolerOnBetweenRuns2 {
            get {
                return ResourceManager.GetString("LeaveCoolerOnBetweenRuns2", resourceCulture);
            }
        }
        
        public static string LeaveCoolerOnEndOfSequence {
            get {
                return ResourceManager.GetString("LeaveCoolerOnEndOfSequence", resourceCulture);
            }
        }
        
        public static string Legend {
            get {
                return ResourceManager.GetString("Legend", resourceCulture);
            }
        }
        
        public static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        public static string Length1 {
            get {
                return ResourceManager.GetString("Length1", resourceCulture);
            }
        }
        
        public static string Length2 {
            get {
                return ResourceManager.GetString("Length2", resourceCulture);
            }
        }
        
        public static string Length3 {
            get {
                return ResourceManager.GetString("Length3", resourceCulture);
            }
        }
        
        public static string LengthAmplitude {
            get {
                return ResourceManager.GetString("LengthAmplitude", resourceCulture);
            }
        }
        
        public static string LicensedHeatFlow {
            get {
                return ResourceManager.GetString("LicensedHeatFlow", resourceCulture);
            }
        }
        
        public static string LicenseFile {
            get {
                return ResourceManager.GetString("LicenseFile", resourceCulture);
            }
        }
        
        public static string LicenseSuccessfullySetOnTheInstrument {
            get {
                return ResourceManager.GetString("LicenseSuccessfullySetOnTheInstrument", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Lid {
            get {
                object obj = ResourceManager.GetObject("Lid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Lid16 {
            get {
                object obj = ResourceManager.GetObject("Lid16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string LidAbove400C {
            get {
                return ResourceManager.GetString("LidAbove400C", resourceCulture);
            }
        }
        
        public static string LidBelowAmbient {
            get {
                return ResourceManager.GetString("LidBelowAmbient", resourceCulture);
            }
        }
        
        public static string LidOpenPressedAbove400C {
            get {
                return ResourceManager.GetString("LidOpenPressedAbove400C", resourceCulture);
            }
        }
        
        public static string LidOpenPressedBelowAmbient {
            get {
                return ResourceManager.GetString("LidOpenPressedBelowAmbient", resourceCulture);
            }
        }
        
        public static string LidOpenWhileRunning {
            get {
                return ResourceManager.GetString("LidOpenWhileRunning", resourceCulture);
            }
        }
        
        public static string LidPress {
            get {
                return ResourceManager.GetString("LidPress", resourceCulture);
            }
        }
        
        public static string LidString {
            get {
                return ResourceManager.GetString("LidString", resourceCulture);
            }
        }
        
        public static string LidType {
            get {
                return ResourceManager.GetString("LidType", resourceCulture);
            }
        }
        
        public static string LidTypeChanged {
            get {
                return ResourceManager.GetString("LidTypeChanged", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap lightbulb {
            get {
                object obj = ResourceManager.GetObject("lightbulb", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap lightbulb_on {
            get {
                object obj = ResourceManager.GetObject("lightbulb_on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap lightbulb_on1 {
            get {
                object obj = ResourceManager.GetObject("lightbulb_on1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap lightbulb1 {
            get {
                object obj = ResourceManager.GetObject("lightbulb1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        public static string LineGasChanged {
            get {
                return ResourceManager.GetString("LineGasChanged", resourceCulture);
            }
        }
        
        public static string LiquidNitrogenTankEmpty {
            get {
                return ResourceManager.GetString("LiquidNitrogenTankEmpty", resourceCulture);
            }
        }
        
        public static string LithiumChloride {
            get {
                return ResourceManager.GetString("LithiumChloride", resourceCulture);
            }
        }
        
        public static string LiveDataCollectionFailed {
            get {
                return ResourceManager.GetString("LiveDataCollectionFailed", resourceCulture);
            }
        }
        
        public static string LiveDataInturruptedNetworkError {
            get {
                return ResourceManager.GetString("LiveDataInturruptedNetworkError", resourceCulture);
            }
        }
        
        public static string LiveDataReceiver_GetLiveDataFromInstrument_Cannot_get_live_data_because_live_data_file_infor_structure_has_not_been_initialized_correctly_ {
            get {
                return ResourceManager.GetString("LiveDataReceiver_GetLiveDataFromInstrument_Cannot_get_live_data_because_live_data_file_i" +
                        "nfor_structure_has_not_been_initialized_correctly_", resourceCulture);
            }
        }
        
        public static string LiveDataReceiver_GetLiveDataFromInstrument_No_file_stream_has_been_created_to_save_live_data_to_a_file_ {
            get {
                return ResourceManager.GetString("LiveDataReceiver_GetLiveDataFromInstrument_No_file_stream_has_been_created_to_save_live_d" +
                        "ata_to_a_file_", resourceCulture);
            }
        }
        
        public static string LiveDataReceiver_GetLiveDataFromInstrument_The_live_data_receiving_thread_has_ended_ {
            get {
                return ResourceManager.GetString("LiveDataReceiver_GetLiveDataFromInstrument_The_live_data_receiving_thread_has_ended_", resourceCulture);
            }
        }
        
        public static string LiveDataReceiver_GetLiveDataFromInstrument_The_live_data_receiving_thread_has_started_ {
            get {
                return ResourceManager.GetString("LiveDataReceiver_GetLiveDataFromInstrument_The_live_data_receiving_thread_has_started_", resourceCulture);
            }
        }
        
        public static string LiveDataResumedNetworkError {
            get {
                return ResourceManager.GetString("LiveDataResumedNetworkError", resourceCulture);
            }
        }
        
        public static string LN2P {
            get {
                return ResourceManager.GetString("LN2P", resourceCulture);
            }
        }
        
        public static string LN2PControl {
            get {
                return ResourceManager.GetString("LN2PControl", resourceCulture);
            }
        }
        
        public static string LN2PCooler {
            get {
                return ResourceManager.GetString("LN2PCooler", resourceCulture);
            }
        }
        
        public static string Ln2pNotConnected {
            get {
                return ResourceManager.GetString("Ln2pNotConnected", resourceCulture);
            }
        }
        
        public static string LN2PNotReady {
            get {
                return ResourceManager.GetString("LN2PNotReady", resourceCulture);
            }
        }
        
        public static string LN2POffline {
            get {
                return ResourceManager.GetString("LN2POffline", resourceCulture);
            }
        }
        
        public static string LN2PSettings {
            get {
                return ResourceManager.GetString("LN2PSettings", resourceCulture);
            }
        }
        
        public static string LN2PVersion {
            get {
                return ResourceManager.GetString("LN2PVersion", resourceCulture);
            }
        }
        
        public static string LNPButtonPressContent {
            get {
                return ResourceManager.GetString("LNPButtonPressContent", resourceCulture);
            }
        }
        
        public static string LNPButtonPressInstructions {
            get {
                return ResourceManager.GetString("LNPButtonPressInstructions", resourceCulture);
            }
        }
        
        public static string LNPButtonPressStateEmpty {
            get {
                return ResourceManager.GetString("LNPButtonPressStateEmpty", resourceCulture);
            }
        }
        
        public static string LNPButtonPressStateFull {
            get {
                return ResourceManager.GetString("LNPButtonPressStateFull", resourceCulture);
            }
        }
        
        public static string LNPButtonPressTitle {
            get {
                return ResourceManager.GetString("LNPButtonPressTitle", resourceCulture);
            }
        }
        
        public static string LNPCooler {
            get {
                return ResourceManager.GetString("LNPCooler", resourceCulture);
            }
        }
        
        public static string LNPLevelLow {
            get {
                return ResourceManager.GetString("LNPLevelLow", resourceCulture);
            }
        }
        
        public static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        public static string Load_UnloadWindowInvalid {
            get {
                return ResourceManager.GetString("Load_UnloadWindowInvalid", resourceCulture);
            }
        }
        
        public static string LoadAndStartSequenceFormat {
            get {
                return ResourceManager.GetString("LoadAndStartSequenceFormat", resourceCulture);
            }
        }
        
        public static string LoaderInMotion {
            get {
                return ResourceManager.GetString("LoaderInMotion", resourceCulture);
            }
        }
        
        public static string LoadingPan {
            get {
                return ResourceManager.GetString("LoadingPan", resourceCulture);
            }
        }
        
        public static string LoadingScheduledSequence {
            get {
                return ResourceManager.GetString("LoadingScheduledSequence", resourceCulture);
            }
        }
        
        public static string LoadingScheduledSequenceFmt {
            get {
                return ResourceManager.GetString("LoadingScheduledSequenceFmt", resourceCulture);
            }
        }
        
        public static string LoadMaxTemperature {
            get {
                return ResourceManager.GetString("LoadMaxTemperature", resourceCulture);
            }
        }
        
        public static string LoadMethod {
            get {
                return ResourceManager.GetString("LoadMethod", resourceCulture);
            }
        }
        
        public static string LoadMinTemperature {
            get {
                return ResourceManager.GetString("LoadMinTemperature", resourceCulture);
            }
        }
        
        public static string LoadPans {
            get {
                return ResourceManager.GetString("LoadPans", resourceCulture);
            }
        }
        
        public static string LoadProcedureFileFailed {
            get {
                return ResourceManager.GetString("LoadProcedureFileFailed", resourceCulture);
            }
        }
        
        public static string LoadReference {
            get {
                return ResourceManager.GetString("LoadReference", resourceCulture);
            }
        }
        
        public static string LoadReferencePan {
            get {
                return ResourceManager.GetString("LoadReferencePan", resourceCulture);
            }
        }
        
        public static string LoadReferenceTable {
            get {
                return ResourceManager.GetString("LoadReferenceTable", resourceCulture);
            }
        }
        
        public static string LoadSample {
            get {
                return ResourceManager.GetString("LoadSample", resourceCulture);
            }
        }
        
        public static string LoadSamplePan {
            get {
                return ResourceManager.GetString("LoadSamplePan", resourceCulture);
            }
        }
        
        public static string LoadScheduledSequenceFailed {
            get {
                return ResourceManager.GetString("LoadScheduledSequenceFailed", resourceCulture);
            }
        }
        
        public static string LoadScheduledSequenceFailedFmt {
            get {
                return ResourceManager.GetString("LoadScheduledSequenceFailedFmt", resourceCulture);
            }
        }
        
        public static string LoadSequence {
            get {
                return ResourceManager.GetString("LoadSequence", resourceCulture);
            }
        }
        
        public static string LoadSequenceFile {
            get {
                return ResourceManager.GetString("LoadSequenceFile", resourceCulture);
            }
        }
        
        public static string LoadSequenceFileSuccess {
            get {
                return ResourceManager.GetString("LoadSequenceFileSuccess", resourceCulture);
            }
        }
        
        public static string LoadTemperature {
            get {
                return ResourceManager.GetString("LoadTemperature", resourceCulture);
            }
        }
        
        public static string LoadTemplateFileFailed {
            get {
                return ResourceManager.GetString("LoadTemplateFileFailed", resourceCulture);
            }
        }
        
        public static string LoadWindow {
            get {
                return ResourceManager.GetString("LoadWindow", resourceCulture);
            }
        }
        
        public static string LocalHistoryTableNotFound {
            get {
                return ResourceManager.GetString("LocalHistoryTableNotFound", resourceCulture);
            }
        }
        
        public static string LocalStorageFileNotFound {
            get {
                return ResourceManager.GetString("LocalStorageFileNotFound", resourceCulture);
            }
        }
        
        public static string LossModulus {
            get {
                return ResourceManager.GetString("LossModulus", resourceCulture);
            }
        }
        
        public static string Low {
            get {
                return ResourceManager.GetString("Low", resourceCulture);
            }
        }
        
        public static string Lower {
            get {
                return ResourceManager.GetString("Lower", resourceCulture);
            }
        }
        
        public static string LowerLimit {
            get {
                return ResourceManager.GetString("LowerLimit", resourceCulture);
            }
        }
        
        public static string LowerLimitLowerUpper {
            get {
                return ResourceManager.GetString("LowerLimitLowerUpper", resourceCulture);
            }
        }
        
        public static string LowerRelativeHumidity {
            get {
                return ResourceManager.GetString("LowerRelativeHumidity", resourceCulture);
            }
        }
        
        public static string LowerRH {
            get {
                return ResourceManager.GetString("LowerRH", resourceCulture);
            }
        }
        
        public static string LowerTemperature {
            get {
                return ResourceManager.GetString("LowerTemperature", resourceCulture);
            }
        }
        
        public static string LowerTemperatureValue {
            get {
                return ResourceManager.GetString("LowerTemperatureValue", resourceCulture);
            }
        }
        
        public static string LowFluidSensor {
            get {
                return ResourceManager.GetString("LowFluidSensor", resourceCulture);
            }
        }
        
        public static string LowGain {
            get {
                return ResourceManager.GetString("LowGain", resourceCulture);
            }
        }
        
        public static string LowGainMeterReading {
            get {
                return ResourceManager.GetString("LowGainMeterReading", resourceCulture);
            }
        }
        
        public static string LowMeterOffset {
            get {
                return ResourceManager.GetString("LowMeterOffset", resourceCulture);
            }
        }
        
        public static string LowReferenceWeight {
            get {
                return ResourceManager.GetString("LowReferenceWeight", resourceCulture);
            }
        }
        
        public static string LowSoftLimitChanged {
            get {
                return ResourceManager.GetString("LowSoftLimitChanged", resourceCulture);
            }
        }
        
        public static string LowWeightEnableChanged {
            get {
                return ResourceManager.GetString("LowWeightEnableChanged", resourceCulture);
            }
        }
        
        public static string m {
            get {
                return ResourceManager.GetString("m", resourceCulture);
            }
        }
        
        public static string Macroexpansion {
            get {
                return ResourceManager.GetString("Macroexpansion", resourceCulture);
            }
        }
        
        public static string MagnesiumChloride {
            get {
                return ResourceManager.GetString("MagnesiumChloride", resourceCulture);
            }
        }
        
        public static string MagnetCalFileNameTemplate {
            get {
                return ResourceManager.GetString("MagnetCalFileNameTemplate", resourceCulture);
            }
        }
        
        public static string MagnetCalResult {
            get {
                return ResourceManager.GetString("MagnetCalResult", resourceCulture);
            }
        }
        
        public static string MagnetTemperatureADCOffset {
            get {
                return ResourceManager.GetString("MagnetTemperatureADCOffset", resourceCulture);
            }
        }
        
        public static string MagnetTemperatureCalibration {
            get {
                return ResourceManager.GetString("MagnetTemperatureCalibration", resourceCulture);
            }
        }
        
        public static string MagnetTemperatureFactor {
            get {
                return ResourceManager.GetString("MagnetTemperatureFactor", resourceCulture);
            }
        }
        
        public static string MakeSureInstrumentIdle {
            get {
                return ResourceManager.GetString("MakeSureInstrumentIdle", resourceCulture);
            }
        }
        
        public static string MakeupPumpCounter {
            get {
                return ResourceManager.GetString("MakeupPumpCounter", resourceCulture);
            }
        }
        
        public static string MakeupPumpLifeCounter {
            get {
                return ResourceManager.GetString("MakeupPumpLifeCounter", resourceCulture);
            }
        }
        
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        public static string ManualTare {
            get {
                return ResourceManager.GetString("ManualTare", resourceCulture);
            }
        }
        
        public static string MarkEnd {
            get {
                return ResourceManager.GetString("MarkEnd", resourceCulture);
            }
        }
        
        public static string MarkEndofCycle {
            get {
                return ResourceManager.GetString("MarkEndofCycle", resourceCulture);
            }
        }
        
        public static string Mass {
            get {
                return ResourceManager.GetString("Mass", resourceCulture);
            }
        }
        
        public static string Mass_mg {
            get {
                return ResourceManager.GetString("Mass_mg", resourceCulture);
            }
        }
        
        public static string MassesInvalid {
            get {
                return ResourceManager.GetString("MassesInvalid", resourceCulture);
            }
        }
        
        public static string MassFlow {
            get {
                return ResourceManager.GetString("MassFlow", resourceCulture);
            }
        }
        
        public static string MaterialType {
            get {
                return ResourceManager.GetString("MaterialType", resourceCulture);
            }
        }
        
        public static string MatrixHasNoPoint {
            get {
                return ResourceManager.GetString("MatrixHasNoPoint", resourceCulture);
            }
        }
        
        public static string MaxDwellTime {
            get {
                return ResourceManager.GetString("MaxDwellTime", resourceCulture);
            }
        }
        
        public static string MaxLoadTemperature {
            get {
                return ResourceManager.GetString("MaxLoadTemperature", resourceCulture);
            }
        }
        
        public static string MaxStabilizationTime {
            get {
                return ResourceManager.GetString("MaxStabilizationTime", resourceCulture);
            }
        }
        
        public static string MaxUnloadTemperature {
            get {
                return ResourceManager.GetString("MaxUnloadTemperature", resourceCulture);
            }
        }
        
        public static string MCA70 {
            get {
                return ResourceManager.GetString("MCA70", resourceCulture);
            }
        }
        
        public static string MCA70DoesNotSupportAirCool {
            get {
                return ResourceManager.GetString("MCA70DoesNotSupportAirCool", resourceCulture);
            }
        }
        
        public static string MCAOffBeforeUnplug {
            get {
                return ResourceManager.GetString("MCAOffBeforeUnplug", resourceCulture);
            }
        }
        
        public static string MDSC {
            get {
                return ResourceManager.GetString("MDSC", resourceCulture);
            }
        }
        
        public static string MdscConventional {
            get {
                return ResourceManager.GetString("MdscConventional", resourceCulture);
            }
        }
        
        public static string MDSCHeatCapacityHeader {
            get {
                return ResourceManager.GetString("MDSCHeatCapacityHeader", resourceCulture);
            }
        }
        
        public static string MdscHeatOnly {
            get {
                return ResourceManager.GetString("MdscHeatOnly", resourceCulture);
            }
        }
        
        public static string MdscQuasiIsothermal {
            get {
                return ResourceManager.GetString("MdscQuasiIsothermal", resourceCulture);
            }
        }
        
        public static string MDSCSelectHeatFlow {
            get {
                return ResourceManager.GetString("MDSCSelectHeatFlow", resourceCulture);
            }
        }
        
        public static string Measure {
            get {
                return ResourceManager.GetString("Measure", resourceCulture);
            }
        }
        
        public static string Measured {
            get {
                return ResourceManager.GetString("Measured", resourceCulture);
            }
        }
        
        public static string MeasuredCTE {
            get {
                return ResourceManager.GetString("MeasuredCTE", resourceCulture);
            }
        }
        
        public static string MeasuredMTMACTE {
            get {
                return ResourceManager.GetString("MeasuredMTMACTE", resourceCulture);
            }
        }
        
        public static string MeasureLength {
            get {
                return ResourceManager.GetString("MeasureLength", resourceCulture);
            }
        }
        
        public static string MeasureRemoveProbeNotZeroed {
            get {
                return ResourceManager.GetString("MeasureRemoveProbeNotZeroed", resourceCulture);
            }
        }
        
        public static string MeasureSegmentInvalidateText {
            get {
                return ResourceManager.GetString("MeasureSegmentInvalidateText", resourceCulture);
            }
        }
        
        public static string MeasureWeightE {
            get {
                return ResourceManager.GetString("MeasureWeightE", resourceCulture);
            }
        }
        
        public static string MeasureWeightF {
            get {
                return ResourceManager.GetString("MeasureWeightF", resourceCulture);
            }
        }
        
        public static string MeasureWeightG {
            get {
                return ResourceManager.GetString("MeasureWeightG", resourceCulture);
            }
        }
        
        public static string Measuring {
            get {
                return ResourceManager.GetString("Measuring", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap media_end {
            get {
                object obj = ResourceManager.GetObject("media_end", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap media_play {
            get {
                object obj = ResourceManager.GetObject("media_play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap media_play_green {
            get {
                object obj = ResourceManager.GetObject("media_play_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap media_stop_red {
            get {
                object obj = ResourceManager.GetObject("media_stop_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap media_stop_red2 {
            get {
                object obj = ResourceManager.GetObject("media_stop_red2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap media_stop_red3 {
            get {
                object obj = ResourceManager.GetObject("media_stop_red3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MeltPoint {
            get {
                return ResourceManager.GetString("MeltPoint", resourceCulture);
            }
        }
        
        public static string MeltTemp {
            get {
                return ResourceManager.GetString("MeltTemp", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap MercDscTray48x48 {
            get {
                object obj = ResourceManager.GetObject("MercDscTray48x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MercSdtTray48x48 {
            get {
                object obj = ResourceManager.GetObject("MercSdtTray48x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Mercury {
            get {
                return ResourceManager.GetString("Mercury", resourceCulture);
            }
        }
        
        public static string MercuryBalanceFlowSegment {
            get {
                return ResourceManager.GetString("MercuryBalanceFlowSegment", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap mercuryblanktray {
            get {
                object obj = ResourceManager.GetObject("mercuryblanktray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap mercuryblanktraygreen {
            get {
                object obj = ResourceManager.GetObject("mercuryblanktraygreen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap mercurybutton {
            get {
                object obj = ResourceManager.GetObject("mercurybutton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap mercurybuttoninverse {
            get {
                object obj = ResourceManager.GetObject("mercurybuttoninverse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MercuryDSC {
            get {
                return ResourceManager.GetString("MercuryDSC", resourceCulture);
            }
        }
        
        public static string MercuryDSCInstrumentName {
            get {
                return ResourceManager.GetString("MercuryDSCInstrumentName", resourceCulture);
            }
        }
        
        public static string MercuryHumiditySegment {
            get {
                return ResourceManager.GetString("MercuryHumiditySegment", resourceCulture);
            }
        }
        
        public static string MercuryIncrementHumiditySegment {
            get {
                return ResourceManager.GetString("MercuryIncrementHumiditySegment", resourceCulture);
            }
        }
        
        public static string MercuryProcedureType_Empty {
            get {
                return ResourceManager.GetString("MercuryProcedureType_Empty", resourceCulture);
            }
        }
        
        public static string MercuryProcedureType_NotATemplate {
            get {
                return ResourceManager.GetString("MercuryProcedureType_NotATemplate", resourceCulture);
            }
        }
        
        public static string MercuryProcedureType_StandardCustom {
            get {
                return ResourceManager.GetString("MercuryProcedureType_StandardCustom", resourceCulture);
            }
        }
        
        public static string MercurySDT {
            get {
                return ResourceManager.GetString("MercurySDT", resourceCulture);
            }
        }
        
        public static string MercurySDTInstrumentName {
            get {
                return ResourceManager.GetString("MercurySDTInstrumentName", resourceCulture);
            }
        }
        
        public static string MercuryTGA {
            get {
                return ResourceManager.GetString("MercuryTGA", resourceCulture);
            }
        }
        
        public static string MercuryTGAInstrumentName {
            get {
                return ResourceManager.GetString("MercuryTGAInstrumentName", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap message {
            get {
                object obj = ResourceManager.GetObject("message", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MessageBoxDescriptionFailToFindDirectoryForEmbeddedFile {
            get {
                return ResourceManager.GetString("MessageBoxDescriptionFailToFindDirectoryForEmbeddedFile", resourceCulture);
            }
        }
        
        public static string MessageBoxTitleFailToFindDirectoryForEmbeddedFile {
            get {
                return ResourceManager.GetString("MessageBoxTitleFailToFindDirectoryForEmbeddedFile", resourceCulture);
            }
        }
        
        public static string MessageBoxTitleForError {
            get {
                return ResourceManager.GetString("MessageBoxTitleForError", resourceCulture);
            }
        }
        
        public static string MessageID {
            get {
                return ResourceManager.GetString("MessageID", resourceCulture);
            }
        }
        
        public static string MetalizedQuartz {
            get {
                return ResourceManager.GetString("MetalizedQuartz", resourceCulture);
            }
        }
        
        public static string Methane {
            get {
                return ResourceManager.GetString("Methane", resourceCulture);
            }
        }
        
        public static string MethodEnd {
            get {
                return ResourceManager.GetString("MethodEnd", resourceCulture);
            }
        }
        
        public static string MethodEndConditions {
            get {
                return ResourceManager.GetString("MethodEndConditions", resourceCulture);
            }
        }
        
        public static string MethodLog {
            get {
                return ResourceManager.GetString("MethodLog", resourceCulture);
            }
        }
        
        public static string MethodLogEntry {
            get {
                return ResourceManager.GetString("MethodLogEntry", resourceCulture);
            }
        }
        
        public static string MethodObjectCannotNull {
            get {
                return ResourceManager.GetString("MethodObjectCannotNull", resourceCulture);
            }
        }
        
        public static string MethodSegments {
            get {
                return ResourceManager.GetString("MethodSegments", resourceCulture);
            }
        }
        
        public static string MethodSegmentsInvalid {
            get {
                return ResourceManager.GetString("MethodSegmentsInvalid", resourceCulture);
            }
        }
        
        public static string MethodStart {
            get {
                return ResourceManager.GetString("MethodStart", resourceCulture);
            }
        }
        
        public static string MethodTime {
            get {
                return ResourceManager.GetString("MethodTime", resourceCulture);
            }
        }
        
        public static string MfgMotorCycle {
            get {
                return ResourceManager.GetString("MfgMotorCycle", resourceCulture);
            }
        }
        
        public static string mg {
            get {
                return ResourceManager.GetString("mg", resourceCulture);
            }
        }
    }
}
