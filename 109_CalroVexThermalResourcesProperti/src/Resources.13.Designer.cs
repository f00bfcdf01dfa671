namespace CalroVex.ThermalResources.Properties {
    public partial class Resources {
        
        public static string RowAppearance_DisplayName {
            get {
                return ResourceManager.GetString("RowAppearance_DisplayName", resourceCulture);
            }
        }
        
        public static string RowHeight_Description {
            get {
                return ResourceManager.GetString("RowHeight_Description", resourceCulture);
            }
        }
        
        public static string RowHeight_DisplayName {
            get {
                return ResourceManager.GetString("RowHeight_DisplayName", resourceCulture);
            }
        }
        
        public static string RowSettings_Category {
            get {
                return ResourceManager.GetString("RowSettings_Category", resourceCulture);
            }
        }
        
        public static string RPCCommunicationError {
            get {
                return ResourceManager.GetString("RPCCommunicationError", resourceCulture);
            }
        }
        
        public static string RuboWeightCalStep1 {
            get {
                return ResourceManager.GetString("RuboWeightCalStep1", resourceCulture);
            }
        }
        
        public static string RuboWeightCalStep2 {
            get {
                return ResourceManager.GetString("RuboWeightCalStep2", resourceCulture);
            }
        }
        
        public static string RuboWeightCalStep3 {
            get {
                return ResourceManager.GetString("RuboWeightCalStep3", resourceCulture);
            }
        }
        
        public static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }
        
        public static string RunAll {
            get {
                return ResourceManager.GetString("RunAll", resourceCulture);
            }
        }
        
        public static string rundate {
            get {
                return ResourceManager.GetString("rundate", resourceCulture);
            }
        }
        
        public static string RunDateTime {
            get {
                return ResourceManager.GetString("RunDateTime", resourceCulture);
            }
        }
        
        public static string RunExperiment {
            get {
                return ResourceManager.GetString("RunExperiment", resourceCulture);
            }
        }
        
        public static string RunInDesignQueue {
            get {
                return ResourceManager.GetString("RunInDesignQueue", resourceCulture);
            }
        }
        
        public static string RunInIncompleteQueue {
            get {
                return ResourceManager.GetString("RunInIncompleteQueue", resourceCulture);
            }
        }
        
        public static string RunInRunningQueue {
            get {
                return ResourceManager.GetString("RunInRunningQueue", resourceCulture);
            }
        }
        
        public static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }
        
        public static string RunningMethod {
            get {
                return ResourceManager.GetString("RunningMethod", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RunningMethodLargeImage {
            get {
                object obj = ResourceManager.GetObject("RunningMethodLargeImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RunningMethodList {
            get {
                return ResourceManager.GetString("RunningMethodList", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RunningMethodSmallImage {
            get {
                object obj = ResourceManager.GetObject("RunningMethodSmallImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RunningQueue {
            get {
                return ResourceManager.GetString("RunningQueue", resourceCulture);
            }
        }
        
        public static string RunningQueueProperties {
            get {
                return ResourceManager.GetString("RunningQueueProperties", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap runningview {
            get {
                object obj = ResourceManager.GetObject("runningview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RunningWarning {
            get {
                return ResourceManager.GetString("RunningWarning", resourceCulture);
            }
        }
        
        public static string runnumber {
            get {
                return ResourceManager.GetString("runnumber", resourceCulture);
            }
        }
        
        public static string RunOperationCanceled {
            get {
                return ResourceManager.GetString("RunOperationCanceled", resourceCulture);
            }
        }
        
        public static string RunStatus {
            get {
                return ResourceManager.GetString("RunStatus", resourceCulture);
            }
        }
        
        public static string runtime {
            get {
                return ResourceManager.GetString("runtime", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RunView16 {
            get {
                object obj = ResourceManager.GetObject("RunView16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap RunView161 {
            get {
                object obj = ResourceManager.GetObject("RunView161", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string S {
            get {
                return ResourceManager.GetString("S", resourceCulture);
            }
        }
        
        public static string s_pt {
            get {
                return ResourceManager.GetString("s_pt", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap s1 {
            get {
                object obj = ResourceManager.GetObject("s1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap s2 {
            get {
                object obj = ResourceManager.GetObject("s2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap s3 {
            get {
                object obj = ResourceManager.GetObject("s3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SAInformationOptionsTitle {
            get {
                return ResourceManager.GetString("SAInformationOptionsTitle", resourceCulture);
            }
        }
        
        public static string Salt {
            get {
                return ResourceManager.GetString("Salt", resourceCulture);
            }
        }
        
        public static string SaltDeliquescence {
            get {
                return ResourceManager.GetString("SaltDeliquescence", resourceCulture);
            }
        }
        
        public static string SaltDeliquescenceDescription {
            get {
                return ResourceManager.GetString("SaltDeliquescenceDescription", resourceCulture);
            }
        }
        
        public static string SameScheduledSequenceWarning {
            get {
                return ResourceManager.GetString("SameScheduledSequenceWarning", resourceCulture);
            }
        }
        
        public static string Sample {
            get {
                return ResourceManager.GetString("Sample", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Sample10DisabledStartTray {
            get {
                object obj = ResourceManager.GetObject("Sample10DisabledStartTray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Sample10EmptyTray {
            get {
                object obj = ResourceManager.GetObject("Sample10EmptyTray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Sample10StartTray {
            get {
                object obj = ResourceManager.GetObject("Sample10StartTray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Sample10StopTray {
            get {
                object obj = ResourceManager.GetObject("Sample10StopTray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SampleA {
            get {
                return ResourceManager.GetString("SampleA", resourceCulture);
            }
        }
        
        public static string SampleAMass {
            get {
                return ResourceManager.GetString("SampleAMass", resourceCulture);
            }
        }
        
        public static string SampleAMassPreWeigh {
            get {
                return ResourceManager.GetString("SampleAMassPreWeigh", resourceCulture);
            }
        }
        
        public static string SampleAName {
            get {
                return ResourceManager.GetString("SampleAName", resourceCulture);
            }
        }
        
        public static string SampleAPanType {
            get {
                return ResourceManager.GetString("SampleAPanType", resourceCulture);
            }
        }
        
        public static string SampleB {
            get {
                return ResourceManager.GetString("SampleB", resourceCulture);
            }
        }
        
        public static string SampleBarColor_Description {
            get {
                return ResourceManager.GetString("SampleBarColor_Description", resourceCulture);
            }
        }
        
        public static string SampleBarColor_DisplayName {
            get {
                return ResourceManager.GetString("SampleBarColor_DisplayName", resourceCulture);
            }
        }
        
        public static string SampleBeamGain {
            get {
                return ResourceManager.GetString("SampleBeamGain", resourceCulture);
            }
        }
        
        public static string SampleBeamWeight {
            get {
                return ResourceManager.GetString("SampleBeamWeight", resourceCulture);
            }
        }
        
        public static string SampleBeamWeightAt200C {
            get {
                return ResourceManager.GetString("SampleBeamWeightAt200C", resourceCulture);
            }
        }
        
        public static string SampleBias {
            get {
                return ResourceManager.GetString("SampleBias", resourceCulture);
            }
        }
        
        public static string SampleBMass {
            get {
                return ResourceManager.GetString("SampleBMass", resourceCulture);
            }
        }
        
        public static string SampleBMassPreWeigh {
            get {
                return ResourceManager.GetString("SampleBMassPreWeigh", resourceCulture);
            }
        }
        
        public static string SampleBName {
            get {
                return ResourceManager.GetString("SampleBName", resourceCulture);
            }
        }
        
        public static string SampleBPanType {
            get {
                return ResourceManager.GetString("SampleBPanType", resourceCulture);
            }
        }
        
        public static string SampleC {
            get {
                return ResourceManager.GetString("SampleC", resourceCulture);
            }
        }
        
        public static string SampleCName {
            get {
                return ResourceManager.GetString("SampleCName", resourceCulture);
            }
        }
        
        public static string SampleColdJunctionADC {
            get {
                return ResourceManager.GetString("SampleColdJunctionADC", resourceCulture);
            }
        }
        
        public static string SampleColdJunctionADCVoltage {
            get {
                return ResourceManager.GetString("SampleColdJunctionADCVoltage", resourceCulture);
            }
        }
        
        public static string SampleColdJunctionTemperature {
            get {
                return ResourceManager.GetString("SampleColdJunctionTemperature", resourceCulture);
            }
        }
        
        public static string SampleColdJunctionTemperatureRaw {
            get {
                return ResourceManager.GetString("SampleColdJunctionTemperatureRaw", resourceCulture);
            }
        }
        
        public static string SampleColdJunctionVoltage {
            get {
                return ResourceManager.GetString("SampleColdJunctionVoltage", resourceCulture);
            }
        }
        
        public static string SampleFlow {
            get {
                return ResourceManager.GetString("SampleFlow", resourceCulture);
            }
        }
        
        public static string SampleFlowRateChangedTo {
            get {
                return ResourceManager.GetString("SampleFlowRateChangedTo", resourceCulture);
            }
        }
        
        public static string SampleGasInputStateChanged {
            get {
                return ResourceManager.GetString("SampleGasInputStateChanged", resourceCulture);
            }
        }
        
        public static string SampleInfo {
            get {
                return ResourceManager.GetString("SampleInfo", resourceCulture);
            }
        }
        
        public static string SampleInfoForm_OnSelectedProcedureChanged_OnSelectedProcedureChanged_function_threw_exception__ {
            get {
                return ResourceManager.GetString("SampleInfoForm_OnSelectedProcedureChanged_OnSelectedProcedureChanged_function_threw_exception__", resourceCulture);
            }
        }
        
        public static string SampleInformation {
            get {
                return ResourceManager.GetString("SampleInformation", resourceCulture);
            }
        }
        
        public static string SampleInterval {
            get {
                return ResourceManager.GetString("SampleInterval", resourceCulture);
            }
        }
        
        public static string SampleMass {
            get {
                return ResourceManager.GetString("SampleMass", resourceCulture);
            }
        }
        
        public static string SampleMassC {
            get {
                return ResourceManager.GetString("SampleMassC", resourceCulture);
            }
        }
        
        public static string SampleMassMg {
            get {
                return ResourceManager.GetString("SampleMassMg", resourceCulture);
            }
        }
        
        public static string SampleMode {
            get {
                return ResourceManager.GetString("SampleMode", resourceCulture);
            }
        }
        
        public static string SampleName {
            get {
                return ResourceManager.GetString("SampleName", resourceCulture);
            }
        }
        
        public static string SamplePan {
            get {
                return ResourceManager.GetString("SamplePan", resourceCulture);
            }
        }
        
        public static string SamplePanLoaded {
            get {
                return ResourceManager.GetString("SamplePanLoaded", resourceCulture);
            }
        }
        
        public static string SamplePanMass {
            get {
                return ResourceManager.GetString("SamplePanMass", resourceCulture);
            }
        }
        
        public static string SamplePanNumber {
            get {
                return ResourceManager.GetString("SamplePanNumber", resourceCulture);
            }
        }
        
        public static string SamplePans {
            get {
                return ResourceManager.GetString("SamplePans", resourceCulture);
            }
        }
        
        public static string SamplePanType {
            get {
                return ResourceManager.GetString("SamplePanType", resourceCulture);
            }
        }
        
        public static string SampleParam1Error {
            get {
                return ResourceManager.GetString("SampleParam1Error", resourceCulture);
            }
        }
        
        public static string SampleParam2Error {
            get {
                return ResourceManager.GetString("SampleParam2Error", resourceCulture);
            }
        }
        
        public static string SampleParam3Error {
            get {
                return ResourceManager.GetString("SampleParam3Error", resourceCulture);
            }
        }
        
        public static string SampleParameter1 {
            get {
                return ResourceManager.GetString("SampleParameter1", resourceCulture);
            }
        }
        
        public static string SampleParameter2 {
            get {
                return ResourceManager.GetString("SampleParameter2", resourceCulture);
            }
        }
        
        public static string SampleParameter3 {
            get {
                return ResourceManager.GetString("SampleParameter3", resourceCulture);
            }
        }
        
        public static string SampleParameterCannotBeZero {
            get {
                return ResourceManager.GetString("SampleParameterCannotBeZero", resourceCulture);
            }
        }
        
        public static string SampleParameterCannotBeZeroIsoStrain {
            get {
                return ResourceManager.GetString("SampleParameterCannotBeZeroIsoStrain", resourceCulture);
            }
        }
        
        public static string SampleParameterCannotBeZeroRampStrain {
            get {
                return ResourceManager.GetString("SampleParameterCannotBeZeroRampStrain", resourceCulture);
            }
        }
        
        public static string SampleParameterCannotBeZeroSetStrain {
            get {
                return ResourceManager.GetString("SampleParameterCannotBeZeroSetStrain", resourceCulture);
            }
        }
        
        public static string SampleParameterCannotBeZeroStressRamp {
            get {
                return ResourceManager.GetString("SampleParameterCannotBeZeroStressRamp", resourceCulture);
            }
        }
        
        public static string SampleParamterCannotBeZeroStressStrainParameter {
            get {
                return ResourceManager.GetString("SampleParamterCannotBeZeroStressStrainParameter", resourceCulture);
            }
        }
        
        public static string SampleRate {
            get {
                return ResourceManager.GetString("SampleRate", resourceCulture);
            }
        }
        
        public static string SampleSequenceEnable {
            get {
                return ResourceManager.GetString("SampleSequenceEnable", resourceCulture);
            }
        }
        
        public static string SampleSequencingEnable {
            get {
                return ResourceManager.GetString("SampleSequencingEnable", resourceCulture);
            }
        }
        
        public static string SampleShape {
            get {
                return ResourceManager.GetString("SampleShape", resourceCulture);
            }
        }
        
        public static string SampleShapeCannotBeUnknown {
            get {
                return ResourceManager.GetString("SampleShapeCannotBeUnknown", resourceCulture);
            }
        }
        
        public static string SampleShapeCannotBeUnknownIsoStrain {
            get {
                return ResourceManager.GetString("SampleShapeCannotBeUnknownIsoStrain", resourceCulture);
            }
        }
        
        public static string SampleShapeCannotBeUnknownRampStrain {
            get {
                return ResourceManager.GetString("SampleShapeCannotBeUnknownRampStrain", resourceCulture);
            }
        }
        
        public static string SampleShapeCannotBeUnknownSetStrain {
            get {
                return ResourceManager.GetString("SampleShapeCannotBeUnknownSetStrain", resourceCulture);
            }
        }
        
        public static string SampleShapeCannotBeUnknownStressRamp {
            get {
                return ResourceManager.GetString("SampleShapeCannotBeUnknownStressRamp", resourceCulture);
            }
        }
        
        public static string SampleShapeCannotBeUnknownStressStrainParameter {
            get {
                return ResourceManager.GetString("SampleShapeCannotBeUnknownStressStrainParameter", resourceCulture);
            }
        }
        
        public static string SampleShapeNotPresent {
            get {
                return ResourceManager.GetString("SampleShapeNotPresent", resourceCulture);
            }
        }
        
        public static string SampleSize {
            get {
                return ResourceManager.GetString("SampleSize", resourceCulture);
            }
        }
        
        public static string SampleStandardsBase_LoadSampleStandards_The_file___0___may_have_been_corrupted_ {
            get {
                return ResourceManager.GetString("SampleStandardsBase_LoadSampleStandards_The_file___0___may_have_been_corrupted_", resourceCulture);
            }
        }
        
        public static string SampleTempCorr {
            get {
                return ResourceManager.GetString("SampleTempCorr", resourceCulture);
            }
        }
        
        public static string SampleTemperatureADC {
            get {
                return ResourceManager.GetString("SampleTemperatureADC", resourceCulture);
            }
        }
        
        public static string SampleTemperatureADCVoltage {
            get {
                return ResourceManager.GetString("SampleTemperatureADCVoltage", resourceCulture);
            }
        }
        
        public static string SampleTemperatureUncorrected {
            get {
                return ResourceManager.GetString("SampleTemperatureUncorrected", resourceCulture);
            }
        }
        
        public static string SampleToolTitle {
            get {
                return ResourceManager.GetString("SampleToolTitle", resourceCulture);
            }
        }
        
        public static string SampleWeight {
            get {
                return ResourceManager.GetString("SampleWeight", resourceCulture);
            }
        }
        
        public static string SamplingInterval {
            get {
                return ResourceManager.GetString("SamplingInterval", resourceCulture);
            }
        }
        
        public static string SamplingIntervalChanged {
            get {
                return ResourceManager.GetString("SamplingIntervalChanged", resourceCulture);
            }
        }
        
        public static string SamplingMode {
            get {
                return ResourceManager.GetString("SamplingMode", resourceCulture);
            }
        }
        
        public static string SamplingModeChanged {
            get {
                return ResourceManager.GetString("SamplingModeChanged", resourceCulture);
            }
        }
        
        public static string SamplingRate {
            get {
                return ResourceManager.GetString("SamplingRate", resourceCulture);
            }
        }
        
        public static string Sapphire {
            get {
                return ResourceManager.GetString("Sapphire", resourceCulture);
            }
        }
        
        public static string SAPrintInformationTemplate {
            get {
                return ResourceManager.GetString("SAPrintInformationTemplate", resourceCulture);
            }
        }
        
        public static string SaturatorEmptyChanged {
            get {
                return ResourceManager.GetString("SaturatorEmptyChanged", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveDBMissMatchedInstrument {
            get {
                return ResourceManager.GetString("SaveDBMissMatchedInstrument", resourceCulture);
            }
        }
        
        public static string SaveDBWrongInstrumentType {
            get {
                return ResourceManager.GetString("SaveDBWrongInstrumentType", resourceCulture);
            }
        }
        
        public static string SaveInstrumentCalibrationsToFile {
            get {
                return ResourceManager.GetString("SaveInstrumentCalibrationsToFile", resourceCulture);
            }
        }
        
        public static string SaveProcedureToMyFavorites {
            get {
                return ResourceManager.GetString("SaveProcedureToMyFavorites", resourceCulture);
            }
        }
        
        public static string SaveReferenceTable {
            get {
                return ResourceManager.GetString("SaveReferenceTable", resourceCulture);
            }
        }
        
        public static string SAVersionTableEntry {
            get {
                return ResourceManager.GetString("SAVersionTableEntry", resourceCulture);
            }
        }
        
        public static string SaveSelectedAsASet {
            get {
                return ResourceManager.GetString("SaveSelectedAsASet", resourceCulture);
            }
        }
        
        public static string SaveSequence {
            get {
                return ResourceManager.GetString("SaveSequence", resourceCulture);
            }
        }
        
        public static string SaveSequenceFile {
            get {
                return ResourceManager.GetString("SaveSequenceFile", resourceCulture);
            }
        }
        
        public static string SaveToFile {
            get {
                return ResourceManager.GetString("SaveToFile", resourceCulture);
            }
        }
        
        public static string ScalarFactor {
            get {
                return ResourceManager.GetString("ScalarFactor", resourceCulture);
            }
        }
        
        public static string ScalarsFilter {
            get {
                return ResourceManager.GetString("ScalarsFilter", resourceCulture);
            }
        }
        
        public static string ScaleFactor {
            get {
                return ResourceManager.GetString("ScaleFactor", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap scalers16 {
            get {
                object obj = ResourceManager.GetObject("scalers16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap scalers161 {
            get {
                object obj = ResourceManager.GetObject("scalers161", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap scales__2_ {
            get {
                object obj = ResourceManager.GetObject("scales__2_", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap scales__2_1 {
            get {
                object obj = ResourceManager.GetObject("scales__2_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap scales__2_2 {
            get {
                object obj = ResourceManager.GetObject("scales__2_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap scales48 {
            get {
                object obj = ResourceManager.GetObject("scales48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap schedule16 {
            get {
                object obj = ResourceManager.GetObject("schedule16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ScheduleAll {
            get {
                return ResourceManager.GetString("ScheduleAll", resourceCulture);
            }
        }
        
        public static string ScheduledSequenceFiles {
            get {
                return ResourceManager.GetString("ScheduledSequenceFiles", resourceCulture);
            }
        }
        
        public static string ScheduledTestIsReady {
            get {
                return ResourceManager.GetString("ScheduledTestIsReady", resourceCulture);
            }
        }
        
        public static string ScheduledTime {
            get {
                return ResourceManager.GetString("ScheduledTime", resourceCulture);
            }
        }
        
        public static string ScheduleQueue {
            get {
                return ResourceManager.GetString("ScheduleQueue", resourceCulture);
            }
        }
        
        public static string ScheduleSelectedRuns {
            get {
                return ResourceManager.GetString("ScheduleSelectedRuns", resourceCulture);
            }
        }
        
        public static string ScheduleSequence {
            get {
                return ResourceManager.GetString("ScheduleSequence", resourceCulture);
            }
        }
        
        public static string ScheduleSequenceName {
            get {
                return ResourceManager.GetString("ScheduleSequenceName", resourceCulture);
            }
        }
        
        public static string ScheduleTimeFormatError {
            get {
                return ResourceManager.GetString("ScheduleTimeFormatError", resourceCulture);
            }
        }
        
        public static string SComments {
            get {
                return ResourceManager.GetString("SComments", resourceCulture);
            }
        }
        
        public static string SDT {
            get {
                return ResourceManager.GetString("SDT", resourceCulture);
            }
        }
        
        public static string SdtMissingMaterialWeight {
            get {
                return ResourceManager.GetString("SdtMissingMaterialWeight", resourceCulture);
            }
        }
        
        public static string SDTWeightCalTransformation_ECurveStepName {
            get {
                return ResourceManager.GetString("SDTWeightCalTransformation_ECurveStepName", resourceCulture);
            }
        }
        
        public static string SDTWeightCalTransformation_EmptyStepName {
            get {
                return ResourceManager.GetString("SDTWeightCalTransformation_EmptyStepName", resourceCulture);
            }
        }
        
        public static string SDTWeightCalTransformation_SampleStepName {
            get {
                return ResourceManager.GetString("SDTWeightCalTransformation_SampleStepName", resourceCulture);
            }
        }
        
        public static string SDTWeightCalTransformation_Transform_SDT_WeightCal {
            get {
                return ResourceManager.GetString("SDTWeightCalTransformation_Transform_SDT_WeightCal", resourceCulture);
            }
        }
        
        public static string SealedAluminum {
            get {
                return ResourceManager.GetString("SealedAluminum", resourceCulture);
            }
        }
        
        public static string SealedCopper {
            get {
                return ResourceManager.GetString("SealedCopper", resourceCulture);
            }
        }
        
        public static string SecondaryGasSelection {
            get {
                return ResourceManager.GetString("SecondaryGasSelection", resourceCulture);
            }
        }
        
        public static string SecondaryPurge {
            get {
                return ResourceManager.GetString("SecondaryPurge", resourceCulture);
            }
        }
        
        public static string SecondaryPurgeEnabled {
            get {
                return ResourceManager.GetString("SecondaryPurgeEnabled", resourceCulture);
            }
        }
        
        public static string SecondaryPurgeWhenLidOpen {
            get {
                return ResourceManager.GetString("SecondaryPurgeWhenLidOpen", resourceCulture);
            }
        }
        
        public static string SecondsPoint {
            get {
                return ResourceManager.GetString("SecondsPoint", resourceCulture);
            }
        }
        
        public static string secperimage {
            get {
                return ResourceManager.GetString("secperimage", resourceCulture);
            }
        }
        
        public static string Segment {
            get {
                return ResourceManager.GetString("Segment", resourceCulture);
            }
        }
        
        public static string SegmentNumber {
            get {
                return ResourceManager.GetString("SegmentNumber", resourceCulture);
            }
        }
        
        public static string Segments {
            get {
                return ResourceManager.GetString("Segments", resourceCulture);
            }
        }
        
        public static string SegmentToolTitle {
            get {
                return ResourceManager.GetString("SegmentToolTitle", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectDesignFileToOpen {
            get {
                return ResourceManager.GetString("SelectDesignFileToOpen", resourceCulture);
            }
        }
        
        public static string SelectDestinationFolder {
            get {
                return ResourceManager.GetString("SelectDestinationFolder", resourceCulture);
            }
        }
        
        public static string SelectedCalibrations {
            get {
                return ResourceManager.GetString("SelectedCalibrations", resourceCulture);
            }
        }
        
        public static string SelectedGasChannel {
            get {
                return ResourceManager.GetString("SelectedGasChannel", resourceCulture);
            }
        }
        
        public static string SelectedHeatFlow {
            get {
                return ResourceManager.GetString("SelectedHeatFlow", resourceCulture);
            }
        }
        
        public static string SelectedPans {
            get {
                return ResourceManager.GetString("SelectedPans", resourceCulture);
            }
        }
        
        public static string SelectedPressureCellGasTypeChanged {
            get {
                return ResourceManager.GetString("SelectedPressureCellGasTypeChanged", resourceCulture);
            }
        }
        
        public static string SelectedToTare {
            get {
                return ResourceManager.GetString("SelectedToTare", resourceCulture);
            }
        }
        
        public static string SelectFilePath {
            get {
                return ResourceManager.GetString("SelectFilePath", resourceCulture);
            }
        }
        
        public static string SelectFolder {
            get {
                return ResourceManager.GetString("SelectFolder", resourceCulture);
            }
        }
        
        public static string SelectFolderForBackupInstrumentDatabase {
            get {
                return ResourceManager.GetString("SelectFolderForBackupInstrumentDatabase", resourceCulture);
            }
        }
        
        public static string SelectGas {
            get {
                return ResourceManager.GetString("SelectGas", resourceCulture);
            }
        }
        
        public static string SelectHeatFlow {
            get {
                return ResourceManager.GetString("SelectHeatFlow", resourceCulture);
            }
        }
        
        public static string SelectHeatFlow1 {
            get {
                return ResourceManager.GetString("SelectHeatFlow1", resourceCulture);
            }
        }
        
        public static string SelectHistoryData {
            get {
                return ResourceManager.GetString("SelectHistoryData", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap selection {
            get {
                object obj = ResourceManager.GetObject("selection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SelectionBackgroundColor_Description {
            get {
                return ResourceManager.GetString("SelectionBackgroundColor_Description", resourceCulture);
            }
        }
        
        public static string SelectionBackgroundColor_DisplayName {
            get {
                return ResourceManager.GetString("SelectionBackgroundColor_DisplayName", resourceCulture);
            }
        }
        
        public static string SelectionBackgroundColor2_Description {
            get {
                return ResourceManager.GetString("SelectionBackgroundColor2_Description", resourceCulture);
            }
        }
        
        public static string SelectionBackgroundColor2_DisplayName {
            get {
                return ResourceManager.GetString("SelectionBackgroundColor2_DisplayName", resourceCulture);
            }
        }
        
        public static string SelectionSettings_Category {
            get {
                return ResourceManager.GetString("SelectionSettings_Category", resourceCulture);
            }
        }
        
        public static string SelectionTextColor_Description {
            get {
                return ResourceManager.GetString("SelectionTextColor_Description", resourceCulture);
            }
        }
        
        public static string SelectionTextColor_DisplayName {
            get {
                return ResourceManager.GetString("SelectionTextColor_DisplayName", resourceCulture);
            }
        }
        
        public static string SelectLidType {
            get {
                return ResourceManager.GetString("SelectLidType", resourceCulture);
            }
        }
        
        public static string SelectMethodSegment {
            get {
                return ResourceManager.GetString("SelectMethodSegment", resourceCulture);
            }
        }
        
        public static string SelectMethodXmlFile {
            get {
                return ResourceManager.GetString("SelectMethodXmlFile", resourceCulture);
            }
        }
        
        public static string SelectOrEnterFileName {
            get {
                return ResourceManager.GetString("SelectOrEnterFileName", resourceCulture);
            }
        }
        
        public static string SelectProbe {
            get {
                return ResourceManager.GetString("SelectProbe", resourceCulture);
            }
        }
        
        public static string SelectSegments {
            get {
                return ResourceManager.GetString("SelectSegments", resourceCulture);
            }
        }
        
        public static string SelectSignalForm_FillSignalList_Failed_to_fill_the_signal_list_in_SelectSignalForm_FillSignalList__ {
            get {
                return ResourceManager.GetString("SelectSignalForm_FillSignalList_Failed_to_fill_the_signal_list_in_SelectSignalForm_FillSignalList__", resourceCulture);
            }
        }
        
        public static string SelectSignalForm_UpdateWindowTitle_Run__0____Stored_Signals___1___2__ {
            get {
                return ResourceManager.GetString("SelectSignalForm_UpdateWindowTitle_Run__0____Stored_Signals___1___2__", resourceCulture);
            }
        }
        
        public static string SelectSignals {
            get {
                return ResourceManager.GetString("SelectSignals", resourceCulture);
            }
        }
        
        public static string SelectUpdateFilesTitle {
            get {
                return ResourceManager.GetString("SelectUpdateFilesTitle", resourceCulture);
            }
        }
        
        public static string SelectXmlFileToOpen {
            get {
                return ResourceManager.GetString("SelectXmlFileToOpen", resourceCulture);
            }
        }
        
        public static string SemiAutomatic {
            get {
                return ResourceManager.GetString("SemiAutomatic", resourceCulture);
            }
        }
        
        public static string SEnablePanMass {
            get {
                return ResourceManager.GetString("SEnablePanMass", resourceCulture);
            }
        }
        
        public static string SendHistoryTitle {
            get {
                return ResourceManager.GetString("SendHistoryTitle", resourceCulture);
            }
        }
        
        public static string SendProcedureToDesignView {
            get {
                return ResourceManager.GetString("SendProcedureToDesignView", resourceCulture);
            }
        }
        
        public static string SendProcedureToRunningQueue {
            get {
                return ResourceManager.GetString("SendProcedureToRunningQueue", resourceCulture);
            }
        }
        
        public static string SendToDesignView {
            get {
                return ResourceManager.GetString("SendToDesignView", resourceCulture);
            }
        }
        
        public static string SendToRunningQueue {
            get {
                return ResourceManager.GetString("SendToRunningQueue", resourceCulture);
            }
        }
        
        public static string Sensitivity {
            get {
                return ResourceManager.GetString("Sensitivity", resourceCulture);
            }
        }
        
        public static string SensitivityValue {
            get {
                return ResourceManager.GetString("SensitivityValue", resourceCulture);
            }
        }
    }
}
