namespace CalroVex.ThermalResources.Properties {
    public partial class Resources {
        
        public static string mgmv {
            get {
                return ResourceManager.GetString("mgmv", resourceCulture);
            }
        }
        
        public static string mgpercount {
            get {
                return ResourceManager.GetString("mgpercount", resourceCulture);
            }
        }
        
        public static string MicroMeter {
            get {
                return ResourceManager.GetString("MicroMeter", resourceCulture);
            }
        }
        
        public static string MicroV {
            get {
                return ResourceManager.GetString("MicroV", resourceCulture);
            }
        }
        
        public static string MicroVperC {
            get {
                return ResourceManager.GetString("MicroVperC", resourceCulture);
            }
        }
        
        public static string MilliWattsPerC {
            get {
                return ResourceManager.GetString("MilliWattsPerC", resourceCulture);
            }
        }
        
        public static string min {
            get {
                return ResourceManager.GetString("min", resourceCulture);
            }
        }
        
        public static string MinLoadTemperature {
            get {
                return ResourceManager.GetString("MinLoadTemperature", resourceCulture);
            }
        }
        
        public static string MinUnloadTemperature {
            get {
                return ResourceManager.GetString("MinUnloadTemperature", resourceCulture);
            }
        }
        
        public static string minute {
            get {
                return ResourceManager.GetString("minute", resourceCulture);
            }
        }
        
        public static string minutes {
            get {
                return ResourceManager.GetString("minutes", resourceCulture);
            }
        }
        
        public static string MismachedTypeTAIntSet_TADoubleSet {
            get {
                return ResourceManager.GetString("MismachedTypeTAIntSet_TADoubleSet", resourceCulture);
            }
        }
        
        public static string MismatchedBaselineCalibration {
            get {
                return ResourceManager.GetString("MismatchedBaselineCalibration", resourceCulture);
            }
        }
        
        public static string MissingFile {
            get {
                return ResourceManager.GetString("MissingFile", resourceCulture);
            }
        }
        
        public static string MissingFileInfo {
            get {
                return ResourceManager.GetString("MissingFileInfo", resourceCulture);
            }
        }
        
        public static string MissingMaterialWeight {
            get {
                return ResourceManager.GetString("MissingMaterialWeight", resourceCulture);
            }
        }
        
        public static string MissingMaterialWeightDSC {
            get {
                return ResourceManager.GetString("MissingMaterialWeightDSC", resourceCulture);
            }
        }
        
        public static string MissingSignals {
            get {
                return ResourceManager.GetString("MissingSignals", resourceCulture);
            }
        }
        
        public static string ml_min2 {
            get {
                return ResourceManager.GetString("ml/min2", resourceCulture);
            }
        }
        
        public static string mm {
            get {
                return ResourceManager.GetString("mm", resourceCulture);
            }
        }
        
        public static string mm2 {
            get {
                return ResourceManager.GetString("mm2", resourceCulture);
            }
        }
        
        public static string Mode {
            get {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }
        
        public static string ModifyAnalysis {
            get {
                return ResourceManager.GetString("ModifyAnalysis", resourceCulture);
            }
        }
        
        public static string Modulate {
            get {
                return ResourceManager.GetString("Modulate", resourceCulture);
            }
        }
        
        public static string Modulated {
            get {
                return ResourceManager.GetString("Modulated", resourceCulture);
            }
        }
        
        public static string ModulatedConventional {
            get {
                return ResourceManager.GetString("ModulatedConventional", resourceCulture);
            }
        }
        
        public static string ModulatedDimensionChange {
            get {
                return ResourceManager.GetString("ModulatedDimensionChange", resourceCulture);
            }
        }
        
        public static string ModulatedDSC {
            get {
                return ResourceManager.GetString("ModulatedDSC", resourceCulture);
            }
        }
        
        public static string ModulatedDSCQuasiIso {
            get {
                return ResourceManager.GetString("ModulatedDSCQuasiIso", resourceCulture);
            }
        }
        
        public static string ModulatedHeatOnly {
            get {
                return ResourceManager.GetString("ModulatedHeatOnly", resourceCulture);
            }
        }
        
        public static string ModulatedHiRes {
            get {
                return ResourceManager.GetString("ModulatedHiRes", resourceCulture);
            }
        }
        
        public static string ModulatedHiResTGA {
            get {
                return ResourceManager.GetString("ModulatedHiResTGA", resourceCulture);
            }
        }
        
        public static string ModulatedNotSupportedInT1HeatFlow {
            get {
                return ResourceManager.GetString("ModulatedNotSupportedInT1HeatFlow", resourceCulture);
            }
        }
        
        public static string ModulatedNotSupportedInT4HeatFlow {
            get {
                return ResourceManager.GetString("ModulatedNotSupportedInT4HeatFlow", resourceCulture);
            }
        }
        
        public static string ModulatedQuasiIsothermal {
            get {
                return ResourceManager.GetString("ModulatedQuasiIsothermal", resourceCulture);
            }
        }
        
        public static string ModulatedTempRampDescription {
            get {
                return ResourceManager.GetString("ModulatedTempRampDescription", resourceCulture);
            }
        }
        
        public static string ModulatedTGConventional {
            get {
                return ResourceManager.GetString("ModulatedTGConventional", resourceCulture);
            }
        }
        
        public static string ModulatedTGQuasi {
            get {
                return ResourceManager.GetString("ModulatedTGQuasi", resourceCulture);
            }
        }
        
        public static string ModulatedTMA {
            get {
                return ResourceManager.GetString("ModulatedTMA", resourceCulture);
            }
        }
        
        public static string ModulateForce {
            get {
                return ResourceManager.GetString("ModulateForce", resourceCulture);
            }
        }
        
        public static string ModulateTemperature {
            get {
                return ResourceManager.GetString("ModulateTemperature", resourceCulture);
            }
        }
        
        public static string ModulateTemperatureAmplitude {
            get {
                return ResourceManager.GetString("ModulateTemperatureAmplitude", resourceCulture);
            }
        }
        
        public static string ModulationFrequency {
            get {
                return ResourceManager.GetString("ModulationFrequency", resourceCulture);
            }
        }
        
        public static string ModulationLicensed {
            get {
                return ResourceManager.GetString("ModulationLicensed", resourceCulture);
            }
        }
        
        public static string ModulationPeriod {
            get {
                return ResourceManager.GetString("ModulationPeriod", resourceCulture);
            }
        }
        
        public static string Module {
            get {
                return ResourceManager.GetString("Module", resourceCulture);
            }
        }
        
        public static string ModuleError {
            get {
                return ResourceManager.GetString("ModuleError", resourceCulture);
            }
        }
        
        public static string Moment {
            get {
                return ResourceManager.GetString("Moment", resourceCulture);
            }
        }
        
        public static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        
        public static string MoveDown {
            get {
                return ResourceManager.GetString("MoveDown", resourceCulture);
            }
        }
        
        public static string MoveFurnacePressed {
            get {
                return ResourceManager.GetString("MoveFurnacePressed", resourceCulture);
            }
        }
        
        public static string MovePan {
            get {
                return ResourceManager.GetString("MovePan", resourceCulture);
            }
        }
        
        public static string MoveToTheDesignQueue {
            get {
                return ResourceManager.GetString("MoveToTheDesignQueue", resourceCulture);
            }
        }
        
        public static string MoveToTheRunningQueue {
            get {
                return ResourceManager.GetString("MoveToTheRunningQueue", resourceCulture);
            }
        }
        
        public static string MoveUp {
            get {
                return ResourceManager.GetString("MoveUp", resourceCulture);
            }
        }
        
        public static string Moving {
            get {
                return ResourceManager.GetString("Moving", resourceCulture);
            }
        }
        
        public static string MPa {
            get {
                return ResourceManager.GetString("MPa", resourceCulture);
            }
        }
        
        public static string MTGA {
            get {
                return ResourceManager.GetString("MTGA", resourceCulture);
            }
        }
        
        public static string MTMACTE {
            get {
                return ResourceManager.GetString("MTMACTE", resourceCulture);
            }
        }
        
        public static string MTMACTECalibration {
            get {
                return ResourceManager.GetString("MTMACTECalibration", resourceCulture);
            }
        }
        
        public static string MTMACTEConstant {
            get {
                return ResourceManager.GetString("MTMACTEConstant", resourceCulture);
            }
        }
        
        public static string MultiSampleFileSplittingChanged {
            get {
                return ResourceManager.GetString("MultiSampleFileSplittingChanged", resourceCulture);
            }
        }
        
        public static string MustAssignParentFormInDesigner {
            get {
                return ResourceManager.GetString("MustAssignParentFormInDesigner", resourceCulture);
            }
        }
        
        public static string MustSelectPans {
            get {
                return ResourceManager.GetString("MustSelectPans", resourceCulture);
            }
        }
        
        public static string mV {
            get {
                return ResourceManager.GetString("mV", resourceCulture);
            }
        }
        
        public static string mW {
            get {
                return ResourceManager.GetString("mW", resourceCulture);
            }
        }
        
        public static string N2 {
            get {
                return ResourceManager.GetString("N2", resourceCulture);
            }
        }
        
        public static string NA {
            get {
                return ResourceManager.GetString("NA", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string Name_me {
            get {
                return ResourceManager.GetString("Name_me", resourceCulture);
            }
        }
        
        public static string Name1 {
            get {
                return ResourceManager.GetString("Name1", resourceCulture);
            }
        }
        
        public static string NameOfInstrument {
            get {
                return ResourceManager.GetString("NameOfInstrument", resourceCulture);
            }
        }
        
        public static string NanoCtrl {
            get {
                return ResourceManager.GetString("NanoCtrl", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap nav_plain_blue {
            get {
                object obj = ResourceManager.GetObject("nav_plain_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap nav_plain_blue_inactive {
            get {
                object obj = ResourceManager.GetObject("nav_plain_blue_inactive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap nav_plain_green {
            get {
                object obj = ResourceManager.GetObject("nav_plain_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap nav_plain_red {
            get {
                object obj = ResourceManager.GetObject("nav_plain_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_beginning {
            get {
                object obj = ResourceManager.GetObject("navigate_beginning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_cross {
            get {
                object obj = ResourceManager.GetObject("navigate_cross", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_down2 {
            get {
                object obj = ResourceManager.GetObject("navigate_down2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_end {
            get {
                object obj = ResourceManager.GetObject("navigate_end", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_left {
            get {
                object obj = ResourceManager.GetObject("navigate_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_left2 {
            get {
                object obj = ResourceManager.GetObject("navigate_left2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_right {
            get {
                object obj = ResourceManager.GetObject("navigate_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_right2 {
            get {
                object obj = ResourceManager.GetObject("navigate_right2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_up2 {
            get {
                object obj = ResourceManager.GetObject("navigate_up2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap NavigationActive {
            get {
                object obj = ResourceManager.GetObject("NavigationActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NeedInstallPostgreSqlToFolder {
            get {
                return ResourceManager.GetString("NeedInstallPostgreSqlToFolder", resourceCulture);
            }
        }
        
        public static string Neon {
            get {
                return ResourceManager.GetString("Neon", resourceCulture);
            }
        }
        
        public static string NewLine {
            get {
                return ResourceManager.GetString("NewLine", resourceCulture);
            }
        }
        
        public static string NewStandard {
            get {
                return ResourceManager.GetString("NewStandard", resourceCulture);
            }
        }
        
        public static string Newton {
            get {
                return ResourceManager.GetString("Newton", resourceCulture);
            }
        }
        
        public static string NGDataFileInfo_GetHeaderObjectFromFileStream_Invalid_header_size__the_data_file_header_may_not_exist_or_in_correct_format_ {
            get {
                return ResourceManager.GetString("NGDataFileInfo_GetHeaderObjectFromFileStream_Invalid_header_size__the_data_file_header_may_not_exist_or_in_correct_format_", resourceCulture);
            }
        }
        
        public static string NGDataFileInfo_GetProcedureType_The_instrument_type_is_not_supported_ {
            get {
                return ResourceManager.GetString("NGDataFileInfo_GetProcedureType_The_instrument_type_is_not_supported_", resourceCulture);
            }
        }
        
        public static string NGDataFileInfo_LoadDataFile_LoadDataFile_Binary_section____0___1_ {
            get {
                return ResourceManager.GetString("NGDataFileInfo_LoadDataFile_LoadDataFile_Binary_section____0___1_", resourceCulture);
            }
        }
        
        public static string NGDataFileInfo_LoadDataFile_LoadDataFile_Binary_section____0__The_file_is_corrupted__column_counts_do_not_match_ {
            get {
                return ResourceManager.GetString("NGDataFileInfo_LoadDataFile_LoadDataFile_Binary_section____0__The_file_is_corrupted__column_counts_do_not_match_", resourceCulture);
            }
        }
        
        public static string NGDataFileInfo_LoadDataFile_LoadDataFile_Binary_section____0__The_file_is_corrupted__file_contains_partial_rows_ {
            get {
                return ResourceManager.GetString("NGDataFileInfo_LoadDataFile_LoadDataFile_Binary_section____0__The_file_is_corrupted__file_contains_partial_rows_", resourceCulture);
            }
        }
        
        public static string NGDataFileInfo_LoadDataFile_Unsupported_data_file_type {
            get {
                return ResourceManager.GetString("NGDataFileInfo_LoadDataFile_Unsupported_data_file_type", resourceCulture);
            }
        }
        
        public static string NGDataFileInfo_SetFileState_Unrecognized_file_state_ {
            get {
                return ResourceManager.GetString("NGDataFileInfo_SetFileState_Unrecognized_file_state_", resourceCulture);
            }
        }
        
        public static string NGDSCOptions_OptionForm_Unknown_option {
            get {
                return ResourceManager.GetString("NGDSCOptions_OptionForm_Unknown_option", resourceCulture);
            }
        }
        
        public static string NGExperimentForm_SetSampleBarText_Sample {
            get {
                return ResourceManager.GetString("NGExperimentForm_SetSampleBarText_Sample", resourceCulture);
            }
        }
        
        public static string NGExperimentForm_SetSampleBarText_Sample__modified_ {
            get {
                return ResourceManager.GetString("NGExperimentForm_SetSampleBarText_Sample__modified_", resourceCulture);
            }
        }
        
        public static string NGTGAOptions_OptionForm_Unknown_option {
            get {
                return ResourceManager.GetString("NGTGAOptions_OptionForm_Unknown_option", resourceCulture);
            }
        }
        
        public static string Ni37Co63 {
            get {
                return ResourceManager.GetString("Ni37Co63", resourceCulture);
            }
        }
        
        public static string Ni63Co37 {
            get {
                return ResourceManager.GetString("Ni63Co37", resourceCulture);
            }
        }
        
        public static string Ni83Co17 {
            get {
                return ResourceManager.GetString("Ni83Co17", resourceCulture);
            }
        }
        
        public static string Nickel {
            get {
                return ResourceManager.GetString("Nickel", resourceCulture);
            }
        }
        
        public static string Nitrogen {
            get {
                return ResourceManager.GetString("Nitrogen", resourceCulture);
            }
        }
        
        public static string NitrousOxide {
            get {
                return ResourceManager.GetString("NitrousOxide", resourceCulture);
            }
        }
        
        public static string Nm {
            get {
                return ResourceManager.GetString("Nm", resourceCulture);
            }
        }
        
        public static string Nmbr {
            get {
                return ResourceManager.GetString("Nmbr", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoAppAssociateFileMsg {
            get {
                return ResourceManager.GetString("NoAppAssociateFileMsg", resourceCulture);
            }
        }
        
        public static string NoChange {
            get {
                return ResourceManager.GetString("NoChange", resourceCulture);
            }
        }
        
        public static string NoCoolerAttached {
            get {
                return ResourceManager.GetString("NoCoolerAttached", resourceCulture);
            }
        }
        
        public static string NoEndDate {
            get {
                return ResourceManager.GetString("NoEndDate", resourceCulture);
            }
        }
        
        public static string NoGasLinePressureSegment {
            get {
                return ResourceManager.GetString("NoGasLinePressureSegment", resourceCulture);
            }
        }
        
        public static string NoHeatFlowCalibration {
            get {
                return ResourceManager.GetString("NoHeatFlowCalibration", resourceCulture);
            }
        }
        
        public static string NoHistoryAccessWhenOffline {
            get {
                return ResourceManager.GetString("NoHistoryAccessWhenOffline", resourceCulture);
            }
        }
        
        public static string NoInstErrorWarningMsg {
            get {
                return ResourceManager.GetString("NoInstErrorWarningMsg", resourceCulture);
            }
        }
        
        public static string NoKCellApplied {
            get {
                return ResourceManager.GetString("NoKCellApplied", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NoneFound {
            get {
                return ResourceManager.GetString("NoneFound", resourceCulture);
            }
        }
        
        public static string NonRevDimensionChange {
            get {
                return ResourceManager.GetString("NonRevDimensionChange", resourceCulture);
            }
        }
        
        public static string NoOffset {
            get {
                return ResourceManager.GetString("NoOffset", resourceCulture);
            }
        }
        
        public static string NoProcedureInRunningQueue {
            get {
                return ResourceManager.GetString("NoProcedureInRunningQueue", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap NoProgress {
            get {
                object obj = ResourceManager.GetObject("NoProgress", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NoSegment {
            get {
                return ResourceManager.GetString("NoSegment", resourceCulture);
            }
        }
        
        public static string NoSegmentCollection {
            get {
                return ResourceManager.GetString("NoSegmentCollection", resourceCulture);
            }
        }
        
        public static string NoSetSelected {
            get {
                return ResourceManager.GetString("NoSetSelected", resourceCulture);
            }
        }
        
        public static string NoStorageForSynchronization {
            get {
                return ResourceManager.GetString("NoStorageForSynchronization", resourceCulture);
            }
        }
        
        public static string NoT1Applied {
            get {
                return ResourceManager.GetString("NoT1Applied", resourceCulture);
            }
        }
        
        public static string NoT1CalibrationOnInstrument {
            get {
                return ResourceManager.GetString("NoT1CalibrationOnInstrument", resourceCulture);
            }
        }
        
        public static string NotAllowDropSegment {
            get {
                return ResourceManager.GetString("NotAllowDropSegment", resourceCulture);
            }
        }
        
        public static string NotAllowed {
            get {
                return ResourceManager.GetString("NotAllowed", resourceCulture);
            }
        }
        
        public static string NotAllowedAccessToInstrument {
            get {
                return ResourceManager.GetString("NotAllowedAccessToInstrument", resourceCulture);
            }
        }
        
        public static string NotAllowedTitle {
            get {
                return ResourceManager.GetString("NotAllowedTitle", resourceCulture);
            }
        }
        
        public static string NotAllowedWhenOffline {
            get {
                return ResourceManager.GetString("NotAllowedWhenOffline", resourceCulture);
            }
        }
        
        public static string NotAllowTemplateEditing {
            get {
                return ResourceManager.GetString("NotAllowTemplateEditing", resourceCulture);
            }
        }
        
        public static string NotAllowWeightCalibration {
            get {
                return ResourceManager.GetString("NotAllowWeightCalibration", resourceCulture);
            }
        }
        
        public static string NotApplied {
            get {
                return ResourceManager.GetString("NotApplied", resourceCulture);
            }
        }
        
        public static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        public static string NotDotNetCollectionObject {
            get {
                return ResourceManager.GetString("NotDotNetCollectionObject", resourceCulture);
            }
        }
        
        public static string NoTemperatureApplied {
            get {
                return ResourceManager.GetString("NoTemperatureApplied", resourceCulture);
            }
        }
        
        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        public static string NoTestSelected {
            get {
                return ResourceManager.GetString("NoTestSelected", resourceCulture);
            }
        }
        
        public static string NotificationCode {
            get {
                return ResourceManager.GetString("NotificationCode", resourceCulture);
            }
        }
        
        public static string NotificationLevel {
            get {
                return ResourceManager.GetString("NotificationLevel", resourceCulture);
            }
        }
        
        public static string NotificationOfUpdateAvailable {
            get {
                return ResourceManager.GetString("NotificationOfUpdateAvailable", resourceCulture);
            }
        }
        
        public static string NotifyEmbeddedUpgradeFileSentFailed {
            get {
                return ResourceManager.GetString("NotifyEmbeddedUpgradeFileSentFailed", resourceCulture);
            }
        }
        
        public static string NotifyEmbeddedUpgradeFileSentSuccessfully {
            get {
                return ResourceManager.GetString("NotifyEmbeddedUpgradeFileSentSuccessfully", resourceCulture);
            }
        }
        
        public static string NotifyExceptionEmbeddedUpgrade {
            get {
                return ResourceManager.GetString("NotifyExceptionEmbeddedUpgrade", resourceCulture);
            }
        }
        
        public static string NotifyFileLoadError {
            get {
                return ResourceManager.GetString("NotifyFileLoadError", resourceCulture);
            }
        }
        
        public static string NotifyFileLoadErrorOutOfRangeData {
            get {
                return ResourceManager.GetString("NotifyFileLoadErrorOutOfRangeData", resourceCulture);
            }
        }
        
        public static string NotifyLoadedProcedureFileFailed {
            get {
                return ResourceManager.GetString("NotifyLoadedProcedureFileFailed", resourceCulture);
            }
        }
        
        public static string NotifyLoadedProcedureFileSuccessfully {
            get {
                return ResourceManager.GetString("NotifyLoadedProcedureFileSuccessfully", resourceCulture);
            }
        }
        
        public static string NotifyMethodFailedToLoad {
            get {
                return ResourceManager.GetString("NotifyMethodFailedToLoad", resourceCulture);
            }
        }
        
        public static string NotifyMethodLoadedSuccessfully {
            get {
                return ResourceManager.GetString("NotifyMethodLoadedSuccessfully", resourceCulture);
            }
        }
        
        public static string NotifyProcedureFailedToLoad {
            get {
                return ResourceManager.GetString("NotifyProcedureFailedToLoad", resourceCulture);
            }
        }
        
        public static string NotifyProcedureGuidMismatchEncountered {
            get {
                return ResourceManager.GetString("NotifyProcedureGuidMismatchEncountered", resourceCulture);
            }
        }
        
        public static string NotifyProcedureLoadedSuccessfully {
            get {
                return ResourceManager.GetString("NotifyProcedureLoadedSuccessfully", resourceCulture);
            }
        }
        
        public static string NotifyProcedureSaveSuccessfully {
            get {
                return ResourceManager.GetString("NotifyProcedureSaveSuccessfully", resourceCulture);
            }
        }
        
        public static string NotifySavedProcedureFileFailed {
            get {
                return ResourceManager.GetString("NotifySavedProcedureFileFailed", resourceCulture);
            }
        }
        
        public static string NotifySavedProcedureFileSuccessfully {
            get {
                return ResourceManager.GetString("NotifySavedProcedureFileSuccessfully", resourceCulture);
            }
        }
        
        public static string NotifyUnexpectedNullProcedureGuidEncountered {
            get {
                return ResourceManager.GetString("NotifyUnexpectedNullProcedureGuidEncountered", resourceCulture);
            }
        }
        
        public static string NotReady {
            get {
                return ResourceManager.GetString("NotReady", resourceCulture);
            }
        }
        
        public static string NotRun {
            get {
                return ResourceManager.GetString("NotRun", resourceCulture);
            }
        }
        
        public static string NotSpecifiedHeader {
            get {
                return ResourceManager.GetString("NotSpecifiedHeader", resourceCulture);
            }
        }
        
        public static string NotTared {
            get {
                return ResourceManager.GetString("NotTared", resourceCulture);
            }
        }
        
        public static string NoTZeroApplied {
            get {
                return ResourceManager.GetString("NoTZeroApplied", resourceCulture);
            }
        }
        
        public static string NoTZeroCalibration {
            get {
                return ResourceManager.GetString("NoTZeroCalibration", resourceCulture);
            }
        }
        
        public static string NoValueAt25C {
            get {
                return ResourceManager.GetString("NoValueAt25C", resourceCulture);
            }
        }
        
        public static string NoWeightCalApplied {
            get {
                return ResourceManager.GetString("NoWeightCalApplied", resourceCulture);
            }
        }
        
        public static string NoWeightWarning {
            get {
                return ResourceManager.GetString("NoWeightWarning", resourceCulture);
            }
        }
        
        public static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        public static string NumberOfCycles {
            get {
                return ResourceManager.GetString("NumberOfCycles", resourceCulture);
            }
        }
        
        public static string NumberOfIncrements {
            get {
                return ResourceManager.GetString("NumberOfIncrements", resourceCulture);
            }
        }
        
        public static string NumberOfRunsToCreate {
            get {
                return ResourceManager.GetString("NumberOfRunsToCreate", resourceCulture);
            }
        }
        
        public static string NumofRecordDeleted {
            get {
                return ResourceManager.GetString("NumofRecordDeleted", resourceCulture);
            }
        }
        
        public static string NumofRecordsDeleted {
            get {
                return ResourceManager.GetString("NumofRecordsDeleted", resourceCulture);
            }
        }
        
        public static string O2 {
            get {
                return ResourceManager.GetString("O2", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Objects {
            get {
                object obj = ResourceManager.GetObject("Objects", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string OFF {
            get {
                return ResourceManager.GetString("OFF", resourceCulture);
            }
        }
        
        public static string Offline {
            get {
                return ResourceManager.GetString("Offline", resourceCulture);
            }
        }
        
        public static string OfflineFileDoesnotExistFmt {
            get {
                return ResourceManager.GetString("OfflineFileDoesnotExistFmt", resourceCulture);
            }
        }
        
        public static string OfflineSignalListFileDoesnotExistFmt1 {
            get {
                return ResourceManager.GetString("OfflineSignalListFileDoesnotExistFmt1", resourceCulture);
            }
        }
        
        public static string OfflineSignalListFileDoesnotMatch {
            get {
                return ResourceManager.GetString("OfflineSignalListFileDoesnotMatch", resourceCulture);
            }
        }
        
        public static string Offset {
            get {
                return ResourceManager.GetString("Offset", resourceCulture);
            }
        }
        
        public static string OffsetAtXBar {
            get {
                return ResourceManager.GetString("OffsetAtXBar", resourceCulture);
            }
        }
        
        public static string OffsetCannotBeZero {
            get {
                return ResourceManager.GetString("OffsetCannotBeZero", resourceCulture);
            }
        }
        
        public static string OffsetHigh {
            get {
                return ResourceManager.GetString("OffsetHigh", resourceCulture);
            }
        }
        
        public static string OffsetLow {
            get {
                return ResourceManager.GetString("OffsetLow", resourceCulture);
            }
        }
        
        public static string OffsetTooLarge {
            get {
                return ResourceManager.GetString("OffsetTooLarge", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string OLEDBError {
            get {
                return ResourceManager.GetString("OLEDBError", resourceCulture);
            }
        }
        
        public static string ON {
            get {
                return ResourceManager.GetString("ON", resourceCulture);
            }
        }
        
        public static string Once {
            get {
                return ResourceManager.GetString("Once", resourceCulture);
            }
        }
        
        public static string Online {
            get {
                return ResourceManager.GetString("Online", resourceCulture);
            }
        }
        
        public static string OnsetSlope {
            get {
                return ResourceManager.GetString("OnsetSlope", resourceCulture);
            }
        }
        
        public static string OnsetSlopemWC {
            get {
                return ResourceManager.GetString("OnsetSlopemWC", resourceCulture);
            }
        }
        
        public static string OnThe {
            get {
                return ResourceManager.GetString("OnThe", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenAllFiles {
            get {
                return ResourceManager.GetString("OpenAllFiles", resourceCulture);
            }
        }
        
        public static string OpenBackupLogFile {
            get {
                return ResourceManager.GetString("OpenBackupLogFile", resourceCulture);
            }
        }
        
        public static string OpenCloseLid {
            get {
                return ResourceManager.GetString("OpenCloseLid", resourceCulture);
            }
        }
        
        public static string OpenFurnace {
            get {
                return ResourceManager.GetString("OpenFurnace", resourceCulture);
            }
        }
        
        public static string OpenHelpForMoreInformation {
            get {
                return ResourceManager.GetString("OpenHelpForMoreInformation", resourceCulture);
            }
        }
        
        public static string OpenInResultsPane {
            get {
                return ResourceManager.GetString("OpenInResultsPane", resourceCulture);
            }
        }
        
        public static string OpenProcedureFileFilter {
            get {
                return ResourceManager.GetString("OpenProcedureFileFilter", resourceCulture);
            }
        }
        
        public static string OpenSampleDataFileDlgTitle {
            get {
                return ResourceManager.GetString("OpenSampleDataFileDlgTitle", resourceCulture);
            }
        }
        
        public static string OpenSequenceFileFilterString {
            get {
                return ResourceManager.GetString("OpenSequenceFileFilterString", resourceCulture);
            }
        }
        
        public static string OpenShutter {
            get {
                return ResourceManager.GetString("OpenShutter", resourceCulture);
            }
        }
        
        public static string OpenTemplateFileFilter {
            get {
                return ResourceManager.GetString("OpenTemplateFileFilter", resourceCulture);
            }
        }
        
        public static string OpenTheFurnace {
            get {
                return ResourceManager.GetString("OpenTheFurnace", resourceCulture);
            }
        }
        
        public static string OpenTheLid {
            get {
                return ResourceManager.GetString("OpenTheLid", resourceCulture);
            }
        }
        
        public static string OpenThermalDataFileFilter {
            get {
                return ResourceManager.GetString("OpenThermalDataFileFilter", resourceCulture);
            }
        }
        
        public static string Operator {
            get {
                return ResourceManager.GetString("Operator", resourceCulture);
            }
        }
        
        public static string OptionDSCStandards_fillRow_Default__ {
            get {
                return ResourceManager.GetString("OptionDSCStandards_fillRow_Default__", resourceCulture);
            }
        }
        
        public static string OptionDSCStandards_fillRow_Delete {
            get {
                return ResourceManager.GetString("OptionDSCStandards_fillRow_Delete", resourceCulture);
            }
        }
    }
}
