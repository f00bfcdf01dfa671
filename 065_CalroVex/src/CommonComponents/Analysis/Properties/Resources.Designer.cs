namespace CalroVex.CommonComponents.Analysis.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalroVex.Common.Analysis.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AdditionalTextMergeSteps {
            get {
                return ResourceManager.GetString("AdditionalTextMergeSteps", resourceCulture);
            }
        }
        
        internal static string AdditionalTextSplitOneFile {
            get {
                return ResourceManager.GetString("AdditionalTextSplitOneFile", resourceCulture);
            }
        }
        
        internal static string AdditionalTextSplitOneFilePerStep {
            get {
                return ResourceManager.GetString("AdditionalTextSplitOneFilePerStep", resourceCulture);
            }
        }
        
        internal static string AdditionalTextToCreep {
            get {
                return ResourceManager.GetString("AdditionalTextToCreep", resourceCulture);
            }
        }
        
        internal static string AdditionalTextToMemoryFunction {
            get {
                return ResourceManager.GetString("AdditionalTextToMemoryFunction", resourceCulture);
            }
        }
        
        internal static string AdditionalTextToOscillation {
            get {
                return ResourceManager.GetString("AdditionalTextToOscillation", resourceCulture);
            }
        }
        
        internal static string AdditionalTextToOscillationDFT {
            get {
                return ResourceManager.GetString("AdditionalTextToOscillationDFT", resourceCulture);
            }
        }
        
        internal static string AdditionalTextToStressGrowth {
            get {
                return ResourceManager.GetString("AdditionalTextToStressGrowth", resourceCulture);
            }
        }
        
        internal static string AdditionalTextToStressRelaxation {
            get {
                return ResourceManager.GetString("AdditionalTextToStressRelaxation", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AdjustAnalysisParamCopyToInput {
            get {
                object obj = ResourceManager.GetObject("AdjustAnalysisParamCopyToInput", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AdjustAnalysisParamEdit {
            get {
                object obj = ResourceManager.GetObject("AdjustAnalysisParamEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AdjustAnalysisParamLargeDecrease {
            get {
                object obj = ResourceManager.GetObject("AdjustAnalysisParamLargeDecrease", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AdjustAnalysisParamLargeIncrease {
            get {
                object obj = ResourceManager.GetObject("AdjustAnalysisParamLargeIncrease", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AdjustAnalysisParamSmallIncrease {
            get {
                object obj = ResourceManager.GetObject("AdjustAnalysisParamSmallIncrease", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AdjustAnalysisParamSmalllDecrease {
            get {
                object obj = ResourceManager.GetObject("AdjustAnalysisParamSmalllDecrease", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AnalysedZone {
            get {
                return ResourceManager.GetString("AnalysedZone", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisAppearance16 {
            get {
                object obj = ResourceManager.GetObject("AnalysisAppearance16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AnalysisCalculatedParameter_GetValueText_Not_found {
            get {
                return ResourceManager.GetString("AnalysisCalculatedParameter_GetValueText_Not_found", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisColorBank32 {
            get {
                object obj = ResourceManager.GetObject("AnalysisColorBank32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AnalysisError {
            get {
                return ResourceManager.GetString("AnalysisError", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorAttemptToRunWhenAlreadyRun {
            get {
                return ResourceManager.GetString("AnalysisErrorAttemptToRunWhenAlreadyRun", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorAttemptToRunWhenAlreadyRunning {
            get {
                return ResourceManager.GetString("AnalysisErrorAttemptToRunWhenAlreadyRunning", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorAveragedPreshearDataMissing {
            get {
                return ResourceManager.GetString("AnalysisErrorAveragedPreshearDataMissing", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorFlowEnergyRequiredVariablesNotPresent {
            get {
                return ResourceManager.GetString("AnalysisErrorFlowEnergyRequiredVariablesNotPresent", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorInsufficientDataToRun {
            get {
                return ResourceManager.GetString("AnalysisErrorInsufficientDataToRun", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorInsufficientPointsToRun {
            get {
                return ResourceManager.GetString("AnalysisErrorInsufficientPointsToRun", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorInsufficientPointsToRunLibraryModel {
            get {
                return ResourceManager.GetString("AnalysisErrorInsufficientPointsToRunLibraryModel", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorNormalStressMissing {
            get {
                return ResourceManager.GetString("AnalysisErrorNormalStressMissing", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorStepError {
            get {
                return ResourceManager.GetString("AnalysisErrorStepError", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorStorageModulusLossModulusOrTanDeltaMissing {
            get {
                return ResourceManager.GetString("AnalysisErrorStorageModulusLossModulusTanDeltaMissing", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorTemperatureOrTimeMissing {
            get {
                return ResourceManager.GetString("AnalysisErrorTemperatureOrTimeMissing", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorTimeMissing {
            get {
                return ResourceManager.GetString("AnalysisErrorTimeMissing", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorTooFewRegions {
            get {
                return ResourceManager.GetString("AnalysisErrorTooFewRegions", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorUnknownError {
            get {
                return ResourceManager.GetString("AnalysisErrorUnknownError", resourceCulture);
            }
        }
        
        internal static string AnalysisErrorWeightOrWeightPercentMissing {
            get {
                return ResourceManager.GetString("AnalysisErrorWeightOrWeightPercentMissing", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisHeader {
            get {
                object obj = ResourceManager.GetObject("AnalysisHeader", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string analysisHelper_BuildHeatingRateLabel_ {
            get {
                return ResourceManager.GetString("analysisHelper_BuildHeatingRateLabel_", resourceCulture);
            }
        }
        
        internal static string AnalysisLabelNotAvailableYet {
            get {
                return ResourceManager.GetString("AnalysisLabelNotAvailableYet", resourceCulture);
            }
        }
        
        internal static string AnalysisLibrary_DefaultNameFormat {
            get {
                return ResourceManager.GetString("AnalysisLibrary_DefaultNameFormat", resourceCulture);
            }
        }
        
        internal static string AnalysisLibrary_NameAlreadyExists {
            get {
                return ResourceManager.GetString("AnalysisLibrary_NameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string AnalysisLibrary_NameAlreadyExistsTitle {
            get {
                return ResourceManager.GetString("AnalysisLibrary_NameAlreadyExistsTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisLibrary32 {
            get {
                object obj = ResourceManager.GetObject("AnalysisLibrary32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AnalysisLibraryManageForm_DeleteAll_Text {
            get {
                return ResourceManager.GetString("AnalysisLibraryManageForm_DeleteAll_Text", resourceCulture);
            }
        }
        
        internal static string AnalysisLibraryManageForm_DeleteAll_Title {
            get {
                return ResourceManager.GetString("AnalysisLibraryManageForm_DeleteAll_Title", resourceCulture);
            }
        }
        
        internal static string AnalysisLibraryModelFailedToLoad {
            get {
                return ResourceManager.GetString("AnalysisLibraryModelFailedToLoad", resourceCulture);
            }
        }
        
        internal static string AnalysisLibraryModelFailedtoSave {
            get {
                return ResourceManager.GetString("AnalysisLibraryModelFailedtoSave", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisLimits {
            get {
                object obj = ResourceManager.GetObject("AnalysisLimits", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AnalysisLimitsWholeCurve {
            get {
                return ResourceManager.GetString("AnalysisLimitsWholeCurve", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisLock16 {
            get {
                object obj = ResourceManager.GetObject("AnalysisLock16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisLockAll16 {
            get {
                object obj = ResourceManager.GetObject("AnalysisLockAll16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisModel {
            get {
                object obj = ResourceManager.GetObject("AnalysisModel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AnalysisModel_StateText_Unknown {
            get {
                return ResourceManager.GetString("AnalysisModel_StateText_Unknown", resourceCulture);
            }
        }
        
        internal static string AnalysisModelDefaultDescription {
            get {
                return ResourceManager.GetString("AnalysisModelDefaultDescription", resourceCulture);
            }
        }
        
        internal static string AnalysisModelDefaultDisplayEquation {
            get {
                return ResourceManager.GetString("AnalysisModelDefaultDisplayEquation", resourceCulture);
            }
        }
        
        internal static string AnalysisModelDefaultName {
            get {
                return ResourceManager.GetString("AnalysisModelDefaultName", resourceCulture);
            }
        }
        
        internal static string AnalysisModelDefinition_LoadVisible_Bad_Visible_in_analysis_model_definition {
            get {
                return ResourceManager.GetString("AnalysisModelDefinition_LoadVisible_Bad_Visible_in_analysis_model_definition", resourceCulture);
            }
        }
        
        internal static string AnalysisModelFactory_LoadFromResources_Exception {
            get {
                return ResourceManager.GetString("AnalysisModelFactory_LoadFromResources_Exception", resourceCulture);
            }
        }
        
        internal static string AnalysisParamControl_getName__null_ {
            get {
                return ResourceManager.GetString("AnalysisParamControl_getName__null_", resourceCulture);
            }
        }
        
        internal static string AnalysisParamControl_modeBtnText_Free {
            get {
                return ResourceManager.GetString("AnalysisParamControl_modeBtnText_Free", resourceCulture);
            }
        }
        
        internal static string AnalysisParamControl_modeBtnText_Guess {
            get {
                return ResourceManager.GetString("AnalysisParamControl_modeBtnText_Guess", resourceCulture);
            }
        }
        
        internal static string AnalysisParamControl_modeBtnText_Lock {
            get {
                return ResourceManager.GetString("AnalysisParamControl_modeBtnText_Lock", resourceCulture);
            }
        }
        
        internal static string AnalysisPassFailFormFirstValueColumn {
            get {
                return ResourceManager.GetString("AnalysisPassFailFormFirstValueColumn", resourceCulture);
            }
        }
        
        internal static string AnalysisPassFailFormParameterColumn {
            get {
                return ResourceManager.GetString("AnalysisPassFailFormParameterColumn", resourceCulture);
            }
        }
        
        internal static string AnalysisPassFailFormPassFailTypeColumn {
            get {
                return ResourceManager.GetString("AnalysisPassFailFormPassFailTypeColumn", resourceCulture);
            }
        }
        
        internal static string AnalysisPassFailFormSecondValueColumn {
            get {
                return ResourceManager.GetString("AnalysisPassFailFormSecondValueColumn", resourceCulture);
            }
        }
        
        internal static string AnalysisPointCalculationText {
            get {
                return ResourceManager.GetString("AnalysisPointCalculationText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisRecalculate16 {
            get {
                object obj = ResourceManager.GetObject("AnalysisRecalculate16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AnalysisStatusMsg_Init_Fitting_Data {
            get {
                return ResourceManager.GetString("AnalysisStatusMsg_Init_Fitting_Data", resourceCulture);
            }
        }
        
        internal static string AnalysisStatusMsg_onIdleTick_Iteration___0__Error___1_ {
            get {
                return ResourceManager.GetString("AnalysisStatusMsg_onIdleTick_Iteration___0__Error___1_", resourceCulture);
            }
        }
        
        internal static string AnalysisStep_InputZoneDescriptor_Not_set_TODO {
            get {
                return ResourceManager.GetString("AnalysisStep_InputZoneDescriptor_Not_set_TODO", resourceCulture);
            }
        }
        
        internal static string AnalysisStepDefaultDescription {
            get {
                return ResourceManager.GetString("AnalysisStepDefaultDescription", resourceCulture);
            }
        }
        
        internal static string AnalysisStepDefaultName {
            get {
                return ResourceManager.GetString("AnalysisStepDefaultName", resourceCulture);
            }
        }
        
        internal static string AnalysisStepStateFinished {
            get {
                return ResourceManager.GetString("AnalysisStepStateFinished", resourceCulture);
            }
        }
        
        internal static string AnalysisStepStateFinishedAndAdjusting {
            get {
                return ResourceManager.GetString("AnalysisStepStateFinishedAndAdjusting", resourceCulture);
            }
        }
        
        internal static string AnalysisStepStateFinishedAndSecondaryAdjusting {
            get {
                return ResourceManager.GetString("AnalysisStepStateFinishedAndSecondaryAdjusting", resourceCulture);
            }
        }
        
        internal static string AnalysisStepStateRunning {
            get {
                return ResourceManager.GetString("AnalysisStepStateRunning", resourceCulture);
            }
        }
        
        internal static string AnalysisStepStateSelectingData {
            get {
                return ResourceManager.GetString("AnalysisStepStateSelectingData", resourceCulture);
            }
        }
        
        internal static string AnalysisStepStateSelectingInputParameters {
            get {
                return ResourceManager.GetString("AnalysisStepStateSelectingInputParameters", resourceCulture);
            }
        }
        
        internal static string AnalysisStepTerminationReasonAbortedByUser {
            get {
                return ResourceManager.GetString("AnalysisStepTerminationReasonAbortedByUser", resourceCulture);
            }
        }
        
        internal static string AnalysisStepTerminationReasonAcceptedByUser {
            get {
                return ResourceManager.GetString("AnalysisStepTerminationReasonAcceptedByUser", resourceCulture);
            }
        }
        
        internal static string AnalysisStepTerminationReasonFatalError {
            get {
                return ResourceManager.GetString("AnalysisStepTerminationReasonFatalError", resourceCulture);
            }
        }
        
        internal static string AnalysisStepTerminationReasonFinishedNormally {
            get {
                return ResourceManager.GetString("AnalysisStepTerminationReasonFinishedNormally", resourceCulture);
            }
        }
        
        internal static string AnalysisStepTerminationReasonMaxIterationsExceeded {
            get {
                return ResourceManager.GetString("AnalysisStepTerminationReasonMaxIterationsExceeded", resourceCulture);
            }
        }
        
        internal static string AnalysisThermalDefinitions_AnalysisThermalDefinitions_AnalysisThermalScalars_xml_load_failed {
            get {
                return ResourceManager.GetString("AnalysisThermalDefinitions_AnalysisThermalDefinitions_AnalysisThermalScalars_xml_load_failed", resourceCulture);
            }
        }
        
        internal static string AnalysisThermalDefinitions_AnalysisThermalDefinitions_AnalysisThermalVariables_xml_load_failed {
            get {
                return ResourceManager.GetString("AnalysisThermalDefinitions_AnalysisThermalDefinitions_AnalysisThermalVariables_xml_load_failed", resourceCulture);
            }
        }
        
        internal static string AnalysisThermalRampType {
            get {
                return ResourceManager.GetString("AnalysisThermalRampType", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisUnlock16 {
            get {
                object obj = ResourceManager.GetObject("AnalysisUnlock16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisUnlockAll16 {
            get {
                object obj = ResourceManager.GetObject("AnalysisUnlockAll16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AnalysisUnlockWithHint16 {
            get {
                object obj = ResourceManager.GetObject("AnalysisUnlockWithHint16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AnalysisUserModelsFailedToCreateDirectory {
            get {
                return ResourceManager.GetString("AnalysisUserModelsFailedToCreateDirectory", resourceCulture);
            }
        }
        
        internal static string AnalysisUserModelsFailedToLoadAll {
            get {
                return ResourceManager.GetString("AnalysisUserModelsFailedToLoadAll", resourceCulture);
            }
        }
        
        internal static string ArrheniusHalfTimeInvalidTemplate {
            get {
                return ResourceManager.GetString("ArrheniusHalfTimeInvalidTemplate", resourceCulture);
            }
        }
        
        internal static string ArrheniusKamalK1Invalid {
            get {
                return ResourceManager.GetString("ArrheniusKamalK1Invalid", resourceCulture);
            }
        }
        
        internal static string ArrheniusRateConstInvalidTemplate {
            get {
                return ResourceManager.GetString("ArrheniusRateConstInvalidTemplate", resourceCulture);
            }
        }
        
        internal static string AverageAnalysisResultsFile_buildSourceZone_Source_Matrix {
            get {
                return ResourceManager.GetString("AverageAnalysisResultsFile_buildSourceZone_Source_Matrix", resourceCulture);
            }
        }
        
        internal static string AveragedBy {
            get {
                return ResourceManager.GetString("AveragedBy", resourceCulture);
            }
        }
        
        internal static string AvgXYMatrix_AvgXYMatrix_Missing_variable_in_matrix {
            get {
                return ResourceManager.GetString("AvgXYMatrix_AvgXYMatrix_Missing_variable_in_matrix", resourceCulture);
            }
        }
        
        internal static string BaselineCalculationError {
            get {
                return ResourceManager.GetString("BaselineCalculationError", resourceCulture);
            }
        }
        
        internal static string ConversionRangeStringTemplate {
            get {
                return ResourceManager.GetString("ConversionRangeStringTemplate", resourceCulture);
            }
        }
        
        internal static string ConversionTransformationIsoTempZone {
            get {
                return ResourceManager.GetString("ConversionTransformationIsoTempZone", resourceCulture);
            }
        }
        
        internal static string ConversionTransformationRampZone {
            get {
                return ResourceManager.GetString("ConversionTransformationRampZone", resourceCulture);
            }
        }
        
        internal static string Cursor {
            get {
                return ResourceManager.GetString("Cursor", resourceCulture);
            }
        }
        
        internal static string DerivativeFailure {
            get {
                return ResourceManager.GetString("DerivativeFailure", resourceCulture);
            }
        }
        
        internal static string Desmear {
            get {
                return ResourceManager.GetString("Desmear", resourceCulture);
            }
        }
        
        internal static string DSCAutoErrorIgnoreBreaksInDataNotSupported {
            get {
                return ResourceManager.GetString("DSCAutoErrorIgnoreBreaksInDataNotSupported", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipCoolerPerformanceDegradingAtEndOfStep {
            get {
                return ResourceManager.GetString("DSCAutoTipCoolerPerformanceDegradingAtEndOfStep", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipCoolFromHigherTemperature {
            get {
                return ResourceManager.GetString("DSCAutoTipCoolFromHigherTemperature", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipCoolToLowerTemperature {
            get {
                return ResourceManager.GetString("DSCAutoTipCoolToLowerTemperature", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipDecompositionAtEndOfHeating {
            get {
                return ResourceManager.GetString("DSCAutoTipDecompositionAtEndOfHeating", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipHeaterPerformanceDegradingAtEndOfStep {
            get {
                return ResourceManager.GetString("DSCAutoTipHeaterPerformanceDegradingAtEndOfStep", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipHeatFromLowerTemperature {
            get {
                return ResourceManager.GetString("DSCAutoTipHeatFromLowerTemperature", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipHeatToHigherTemperature {
            get {
                return ResourceManager.GetString("DSCAutoTipHeatToHigherTemperature", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipNoBaselineFound {
            get {
                return ResourceManager.GetString("DSCAutoTipNoBaselineFound", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipNoEffectsFound {
            get {
                return ResourceManager.GetString("DSCAutoTipNoEffectsFound", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipNoisyData {
            get {
                return ResourceManager.GetString("DSCAutoTipNoisyData", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipTemperatureControlNonLinearDuringTransition {
            get {
                return ResourceManager.GetString("DSCAutoTipTemperatureControlNonLinearDuringTransition", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipTooFewPoints {
            get {
                return ResourceManager.GetString("DSCAutoTipTooFewPoints", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipWarningZeroMass {
            get {
                return ResourceManager.GetString("DSCAutoTipWarningZeroMass", resourceCulture);
            }
        }
        
        internal static string DSCAutoTipZeroMassNotAnalyzed {
            get {
                return ResourceManager.GetString("DSCAutoTipZeroMassNotAnalyzed", resourceCulture);
            }
        }
        
        internal static string EnterNumber {
            get {
                return ResourceManager.GetString("EnterNumber", resourceCulture);
            }
        }
        
        internal static string EnterValidIntegerRange {
            get {
                return ResourceManager.GetString("EnterValidIntegerRange", resourceCulture);
            }
        }
        
        internal static string EnterValidUnits {
            get {
                return ResourceManager.GetString("EnterValidUnits", resourceCulture);
            }
        }
        
        internal static string EnthalpyMatrix_ColumnNames_idHfdT {
            get {
                return ResourceManager.GetString("EnthalpyMatrix_ColumnNames_idHfdT", resourceCulture);
            }
        }
        
        internal static string EnthalpyMatrix_ColumnNames_iHf {
            get {
                return ResourceManager.GetString("EnthalpyMatrix_ColumnNames_iHf", resourceCulture);
            }
        }
        
        internal static string EnthalpyMatrix_ColumnNames_Temperature {
            get {
                return ResourceManager.GetString("EnthalpyMatrix_ColumnNames_Temperature", resourceCulture);
            }
        }
        
        internal static string EnthalpyMatrix_ColumnNames_time {
            get {
                return ResourceManager.GetString("EnthalpyMatrix_ColumnNames_time", resourceCulture);
            }
        }
        
        internal static string Fail {
            get {
                return ResourceManager.GetString("Fail", resourceCulture);
            }
        }
        
        internal static string FailedToCreateAnalysisLibraryDirectory {
            get {
                return ResourceManager.GetString("FailedToCreateAnalysisLibraryDirectory", resourceCulture);
            }
        }
        
        internal static string FailedToDeleteAnalysisLibraryFiles {
            get {
                return ResourceManager.GetString("FailedToDeleteAnalysisLibraryFiles", resourceCulture);
            }
        }
        
        internal static string FileNameModifierASTMKinetics {
            get {
                return ResourceManager.GetString("FileNameModifierASTMKinetics", resourceCulture);
            }
        }
        
        internal static string FileNameModifierContinuousRelaxation {
            get {
                return ResourceManager.GetString("FileNameModifierContinuousRelaxation", resourceCulture);
            }
        }
        
        internal static string FileNameModifierContinuousRetardation {
            get {
                return ResourceManager.GetString("FileNameModifierContinuousRetardation", resourceCulture);
            }
        }
        
        internal static string FileNameModifierCoxMerz {
            get {
                return ResourceManager.GetString("FileNameModifierCoxMerz", resourceCulture);
            }
        }
        
        internal static string FileNameModifierCreep {
            get {
                return ResourceManager.GetString("FileNameModifierCreep", resourceCulture);
            }
        }
        
        internal static string FileNameModifierDFT {
            get {
                return ResourceManager.GetString("FileNameModifierDFT", resourceCulture);
            }
        }
        
        internal static string FileNameModifierDiscreteRelaxation {
            get {
                return ResourceManager.GetString("FileNameModifierDiscreteRelaxation", resourceCulture);
            }
        }
        
        internal static string FileNameModifierDiscreteRetardation {
            get {
                return ResourceManager.GetString("FileNameModifierDiscreteRetardation", resourceCulture);
            }
        }
        
        internal static string FileNameModifierDriftSubtraction {
            get {
                return ResourceManager.GetString("FileNameModifierDriftSubtraction", resourceCulture);
            }
        }
        
        internal static string FileNameModifierHeatCapacityThreeRun {
            get {
                return ResourceManager.GetString("FileNameModifierHeatCapacityThreeRun", resourceCulture);
            }
        }
        
        internal static string FileNameModifierIsoKineticsSet {
            get {
                return ResourceManager.GetString("FileNameModifierIsoKineticsSet", resourceCulture);
            }
        }
        
        internal static string FileNameModifierKinConverIsoConv {
            get {
                return ResourceManager.GetString("FileNameModifierKinConverIsoConv", resourceCulture);
            }
        }
        
        internal static string FileNameModifierKinConverIsoConvRange {
            get {
                return ResourceManager.GetString("FileNameModifierKinConverIsoConvRange", resourceCulture);
            }
        }
        
        internal static string FileNameModifierKinConverIsoTemp {
            get {
                return ResourceManager.GetString("FileNameModifierKinConverIsoTemp", resourceCulture);
            }
        }
        
        internal static string FileNameModifierKinConverIsoTempRange {
            get {
                return ResourceManager.GetString("FileNameModifierKinConverIsoTempRange", resourceCulture);
            }
        }
        
        internal static string FileNameModifierKineticsConversion {
            get {
                return ResourceManager.GetString("FileNameModifierKineticsConversion", resourceCulture);
            }
        }
        
        internal static string FileNameModifierKineticsIsoConversion {
            get {
                return ResourceManager.GetString("FileNameModifierKineticsIsoConversion", resourceCulture);
            }
        }
        
        internal static string FileNameModifierKineticsRateConst {
            get {
                return ResourceManager.GetString("FileNameModifierKineticsRateConst", resourceCulture);
            }
        }
        
        internal static string FileNameModifierMemoryFunction {
            get {
                return ResourceManager.GetString("FileNameModifierMemoryFunction", resourceCulture);
            }
        }
        
        internal static string FileNameModifierMergeSteps {
            get {
                return ResourceManager.GetString("FileNameModifierMergeSteps", resourceCulture);
            }
        }
        
        internal static string FileNameModifierModelFreeKinetics {
            get {
                return ResourceManager.GetString("FileNameModifierModelFreeKinetics", resourceCulture);
            }
        }
        
        internal static string FileNameModifierMWD {
            get {
                return ResourceManager.GetString("FileNameModifierMWD", resourceCulture);
            }
        }
        
        internal static string FileNameModifierOscillation {
            get {
                return ResourceManager.GetString("FileNameModifierOscillation", resourceCulture);
            }
        }
        
        internal static string FileNameModifierSplit {
            get {
                return ResourceManager.GetString("FileNameModifierSplit", resourceCulture);
            }
        }
        
        internal static string FileNameModifierStressGrowth {
            get {
                return ResourceManager.GetString("FileNameModifierStressGrowth", resourceCulture);
            }
        }
        
        internal static string FileNameModifierStressRelaxation {
            get {
                return ResourceManager.GetString("FileNameModifierStressRelaxation", resourceCulture);
            }
        }
        
        internal static string FileNameModifierTempLagTransform {
            get {
                return ResourceManager.GetString("FileNameModifierTempLagTransform", resourceCulture);
            }
        }
        
        internal static string FileNameModifierTGAKinetics {
            get {
                return ResourceManager.GetString("FileNameModifierTGAKinetics", resourceCulture);
            }
        }
        
        internal static string FileNameModifierTGAKineticsHeatingRate {
            get {
                return ResourceManager.GetString("FileNameModifierTGAKineticsHeatingRate", resourceCulture);
            }
        }
        
        internal static string FileNameModifierWindowCorrelation {
            get {
                return ResourceManager.GetString("FileNameModifierWindowCorrelation", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap form_green {
            get {
                object obj = ResourceManager.GetObject("form_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string GCrossoverStep_CreateOutputParameterLabelVisibility_Modulus_crossovers {
            get {
                return ResourceManager.GetString("GCrossoverStep_CreateOutputParameterLabelVisibility_Modulus_crossovers", resourceCulture);
            }
        }
        
        internal static string GCrossoverStep_CreateOutputParameterLabelVisibility_X_crossovers {
            get {
                return ResourceManager.GetString("GCrossoverStep_CreateOutputParameterLabelVisibility_X_crossovers", resourceCulture);
            }
        }
        
        internal static string GlassTransitionXCursorTooltips {
            get {
                return ResourceManager.GetString("GlassTransitionXCursorTooltips", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap IntelligentAnalysis32 {
            get {
                object obj = ResourceManager.GetObject("IntelligentAnalysis32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string IsoArrheniusStep_RebuildKineticsMatrix_KamalKineticsStep_RebuildKineticsMatrix___not_valid {
            get {
                return ResourceManager.GetString("IsoArrheniusStep_RebuildKineticsMatrix_KamalKineticsStep_RebuildKineticsMatrix___not_valid", resourceCulture);
            }
        }
        
        internal static string IsoConversionPlotConvTimeZoneName {
            get {
                return ResourceManager.GetString("IsoConversionPlotConvTimeZoneName", resourceCulture);
            }
        }
        
        internal static string IsoConversionPlotRateConstZoneName {
            get {
                return ResourceManager.GetString("IsoConversionPlotRateConstZoneName", resourceCulture);
            }
        }
        
        internal static string IsoKineticsSet_bwDoWorkSimultaneous_Calculation_aborted_due_to_exception {
            get {
                return ResourceManager.GetString("IsoKineticsSet_bwDoWorkSimultaneous_Calculation_aborted_due_to_exception", resourceCulture);
            }
        }
        
        internal static string IsoKineticsSet_CalculationCompleted {
            get {
                return ResourceManager.GetString("IsoKineticsSet_CalculationCompleted", resourceCulture);
            }
        }
        
        internal static string IsoKineticsSet_CalculationStarted {
            get {
                return ResourceManager.GetString("IsoKineticsSet_CalculationStarted", resourceCulture);
            }
        }
        
        internal static string Iterations {
            get {
                return ResourceManager.GetString("Iterations", resourceCulture);
            }
        }
        
        internal static string KineticsConversionTransformForm_onOptions_Hide_Options____ {
            get {
                return ResourceManager.GetString("KineticsConversionTransformForm_onOptions_Hide_Options____", resourceCulture);
            }
        }
        
        internal static string KineticsConversionTransformForm_onOptions_Show_Options___ {
            get {
                return ResourceManager.GetString("KineticsConversionTransformForm_onOptions_Show_Options___", resourceCulture);
            }
        }
        
        internal static string KineticsConversionTransformFormTempRangeString {
            get {
                return ResourceManager.GetString("KineticsConversionTransformFormTempRangeString", resourceCulture);
            }
        }
        
        internal static string KineticsCrystallizationStep_addConversionZone_Crystallization {
            get {
                return ResourceManager.GetString("KineticsCrystallizationStep_addConversionZone_Crystallization", resourceCulture);
            }
        }
        
        internal static string KineticsFormBase_ConversionRangeString {
            get {
                return ResourceManager.GetString("KineticsFormBase_ConversionRangeString", resourceCulture);
            }
        }
        
        internal static string KineticsModelAutocatalyzed {
            get {
                return ResourceManager.GetString("KineticsModelAutocatalyzed", resourceCulture);
            }
        }
        
        internal static string KineticsModelAvrami {
            get {
                return ResourceManager.GetString("KineticsModelAvrami", resourceCulture);
            }
        }
        
        internal static string KineticsModelKamal {
            get {
                return ResourceManager.GetString("KineticsModelKamal", resourceCulture);
            }
        }
        
        internal static string KineticsModelMalkin {
            get {
                return ResourceManager.GetString("KineticsModelMalkin", resourceCulture);
            }
        }
        
        internal static string KineticsModelNthOrder {
            get {
                return ResourceManager.GetString("KineticsModelNthOrder", resourceCulture);
            }
        }
        
        internal static string KineticsPlotsFormTitleIsoConversion {
            get {
                return ResourceManager.GetString("KineticsPlotsFormTitleIsoConversion", resourceCulture);
            }
        }
        
        internal static string KineticsPlotsFormTitleIsoThermal {
            get {
                return ResourceManager.GetString("KineticsPlotsFormTitleIsoThermal", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityBaselineEndpoints {
            get {
                return ResourceManager.GetString("LabelVisibilityBaselineEndpoints", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityBaselineEndpointsNoText {
            get {
                return ResourceManager.GetString("LabelVisibilityBaselineEndpointsNoText", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityBaselineEndpointsX {
            get {
                return ResourceManager.GetString("LabelVisibilityBaselineEndpointsX", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityBaselineEndpointsY {
            get {
                return ResourceManager.GetString("LabelVisibilityBaselineEndpointsY", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityCursorPoints {
            get {
                return ResourceManager.GetString("LabelVisibilityCursorPoints", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityCursorPointsNoText {
            get {
                return ResourceManager.GetString("LabelVisibilityCursorPointsNoText", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityCursorPointsX {
            get {
                return ResourceManager.GetString("LabelVisibilityCursorPointsX", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityCursorPointsY {
            get {
                return ResourceManager.GetString("LabelVisibilityCursorPointsY", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityInputData {
            get {
                return ResourceManager.GetString("LabelVisibilityInputData", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityModelName {
            get {
                return ResourceManager.GetString("LabelVisibilityModelName", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityOnsetEndpoints {
            get {
                return ResourceManager.GetString("LabelVisibilityOnsetEndpoints", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityPassFail {
            get {
                return ResourceManager.GetString("LabelVisibilityPassFail", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityPointValues {
            get {
                return ResourceManager.GetString("LabelVisibilityPointValues", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityXVariable {
            get {
                return ResourceManager.GetString("LabelVisibilityXVariable", resourceCulture);
            }
        }
        
        internal static string LabelVisibilityYVariable {
            get {
                return ResourceManager.GetString("LabelVisibilityYVariable", resourceCulture);
            }
        }
        
        internal static string LimsExportAnalysedZoneKey {
            get {
                return ResourceManager.GetString("LimsExportAnalysedZoneKey", resourceCulture);
            }
        }
        
        internal static string LimsExportModelKey {
            get {
                return ResourceManager.GetString("LimsExportModelKey", resourceCulture);
            }
        }
        
        internal static string LinearMode {
            get {
                return ResourceManager.GetString("LinearMode", resourceCulture);
            }
        }
        
        internal static string LinearTransformCalculationError {
            get {
                return ResourceManager.GetString("LinearTransformCalculationError", resourceCulture);
            }
        }
        
        internal static string LogMode {
            get {
                return ResourceManager.GetString("LogMode", resourceCulture);
            }
        }
        
        internal static string LowerLimit1LabelMultiple {
            get {
                return ResourceManager.GetString("LowerLimit1LabelMultiple", resourceCulture);
            }
        }
        
        internal static string LowerLimit1LabelSingle {
            get {
                return ResourceManager.GetString("LowerLimit1LabelSingle", resourceCulture);
            }
        }
        
        internal static string MFKMatrixNL_calc_MFKMatrixNL__Invalid_calculation_Method__0_ {
            get {
                return ResourceManager.GetString("MFKMatrixNL_calc_MFKMatrixNL__Invalid_calculation_Method__0_", resourceCulture);
            }
        }
        
        internal static string MFKMatrixSet_AddConversion_MFK__Invalid_calculation_Method__0_ {
            get {
                return ResourceManager.GetString("MFKMatrixSet_AddConversion_MFK__Invalid_calculation_Method__0_", resourceCulture);
            }
        }
        
        internal static string Model {
            get {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }
        
        internal static string ModelFreeKineticsEaZone {
            get {
                return ResourceManager.GetString("ModelFreeKineticsEaZone", resourceCulture);
            }
        }
        
        internal static string ModelSelectForm_FillTree_Library {
            get {
                return ResourceManager.GetString("ModelSelectForm_FillTree_Library", resourceCulture);
            }
        }
        
        internal static string ModelSelectForm_FillTree_Mathematical {
            get {
                return ResourceManager.GetString("ModelSelectForm_FillTree_Mathematical", resourceCulture);
            }
        }
        
        internal static string ModelSelectForm_FillTree_Theoretical {
            get {
                return ResourceManager.GetString("ModelSelectForm_FillTree_Theoretical", resourceCulture);
            }
        }
        
        internal static string MonotonicAutoTipsASTME3076FailedWithNoModulusFallback {
            get {
                return ResourceManager.GetString("MonotonicAutoTipsASTME3076FailedWithNoModulusFallback", resourceCulture);
            }
        }
        
        internal static string mwdOrcheErrorNoError {
            get {
                return ResourceManager.GetString("mwdOrcheErrorNoError", resourceCulture);
            }
        }
        
        internal static string mwdOrcheErrorStr {
            get {
                return ResourceManager.GetString("mwdOrcheErrorStr", resourceCulture);
            }
        }
        
        internal static string mwdOrcheState_ErrException {
            get {
                return ResourceManager.GetString("mwdOrcheState_ErrException", resourceCulture);
            }
        }
        
        internal static string mwdOrcheState_ErrNullOrche {
            get {
                return ResourceManager.GetString("mwdOrcheState_ErrNullOrche", resourceCulture);
            }
        }
        
        internal static string mwdOrcheState_ErrOutFile {
            get {
                return ResourceManager.GetString("mwdOrcheState_ErrOutFile", resourceCulture);
            }
        }
        
        internal static string mwdOrcheState_ErrTimeOut {
            get {
                return ResourceManager.GetString("mwdOrcheState_ErrTimeOut", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string NotifyFailedToFindOrAdjustRunningModelsButton {
            get {
                return ResourceManager.GetString("NotifyFailedToFindOrAdjustRunningModelsButton", resourceCulture);
            }
        }
        
        internal static string NotifyUnexpectedError {
            get {
                return ResourceManager.GetString("NotifyUnexpectedError", resourceCulture);
            }
        }
        
        internal static string OrcheMwd_doCalculation_Error_spawning_Orchestrator {
            get {
                return ResourceManager.GetString("OrcheMwd_doCalculation_Error_spawning_Orchestrator", resourceCulture);
            }
        }
        
        internal static string OrcheMwd_parseScalars_None {
            get {
                return ResourceManager.GetString("OrcheMwd_parseScalars_None", resourceCulture);
            }
        }
        
        internal static string ParametersFormAt {
            get {
                return ResourceManager.GetString("ParametersFormAt", resourceCulture);
            }
        }
        
        internal static string ParametersFormInputValue {
            get {
                return ResourceManager.GetString("ParametersFormInputValue", resourceCulture);
            }
        }
        
        internal static string ParametersFormMaximum {
            get {
                return ResourceManager.GetString("ParametersFormMaximum", resourceCulture);
            }
        }
        
        internal static string ParametersFormMinimum {
            get {
                return ResourceManager.GetString("ParametersFormMinimum", resourceCulture);
            }
        }
        
        internal static string ParametersFormOutputValue {
            get {
                return ResourceManager.GetString("ParametersFormOutputValue", resourceCulture);
            }
        }
        
        internal static string ParametersFormParameter {
            get {
                return ResourceManager.GetString("ParametersFormParameter", resourceCulture);
            }
        }
        
        internal static string ParametersFormValue {
            get {
                return ResourceManager.GetString("ParametersFormValue", resourceCulture);
            }
        }
        
        internal static string ParametersFormVariable {
            get {
                return ResourceManager.GetString("ParametersFormVariable", resourceCulture);
            }
        }
        
        internal static string Pass {
            get {
                return ResourceManager.GetString("Pass", resourceCulture);
            }
        }
        
        internal static string PassFailAnalysisZone {
            get {
                return ResourceManager.GetString("PassFailAnalysisZone", resourceCulture);
            }
        }
        
        internal static string PassFailLabel {
            get {
                return ResourceManager.GetString("PassFailLabel", resourceCulture);
            }
        }
        
        internal static string PassFailMinMax {
            get {
                return ResourceManager.GetString("PassFailMinMax", resourceCulture);
            }
        }
        
        internal static string PassFailTargetAndPercentTolerance {
            get {
                return ResourceManager.GetString("PassFailTargetAndPercentTolerance", resourceCulture);
            }
        }
        
        internal static string PassFailTargetAndValueTolerance {
            get {
                return ResourceManager.GetString("PassFailTargetAndValueTolerance", resourceCulture);
            }
        }
        
        internal static string PeakIntegrationBaselineExtrapolationFailed {
            get {
                return ResourceManager.GetString("PeakIntegrationBaselineExtrapolationFailed", resourceCulture);
            }
        }
        
        internal static string PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_area {
            get {
                return ResourceManager.GetString("PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_area", resourceCulture);
            }
        }
        
        internal static string PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_area__ {
            get {
                return ResourceManager.GetString("PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_area__", resourceCulture);
            }
        }
        
        internal static string PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_left {
            get {
                return ResourceManager.GetString("PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_left", resourceCulture);
            }
        }
        
        internal static string PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_right {
            get {
                return ResourceManager.GetString("PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_right", resourceCulture);
            }
        }
        
        internal static string PeakIntegrationXCursorTooltips {
            get {
                return ResourceManager.GetString("PeakIntegrationXCursorTooltips", resourceCulture);
            }
        }
        
        internal static string PeakMaxXCursorTooltips {
            get {
                return ResourceManager.GetString("PeakMaxXCursorTooltips", resourceCulture);
            }
        }
        
        internal static string PleaseContactTA {
            get {
                return ResourceManager.GetString("PleaseContactTA", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap PointValueDelete16 {
            get {
                object obj = ResourceManager.GetObject("PointValueDelete16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointValueDeleteAll16 {
            get {
                object obj = ResourceManager.GetObject("PointValueDeleteAll16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointValueEdit16 {
            get {
                object obj = ResourceManager.GetObject("PointValueEdit16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointValueLoadDefaults16 {
            get {
                object obj = ResourceManager.GetObject("PointValueLoadDefaults16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointValueNew16 {
            get {
                object obj = ResourceManager.GetObject("PointValueNew16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointValues16 {
            get {
                object obj = ResourceManager.GetObject("PointValues16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointValueSaveDefaults {
            get {
                object obj = ResourceManager.GetObject("PointValueSaveDefaults", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Purity {
            get {
                return ResourceManager.GetString("Purity", resourceCulture);
            }
        }
        
        internal static string PurityMwNagLimit {
            get {
                return ResourceManager.GetString("PurityMwNagLimit", resourceCulture);
            }
        }
        
        internal static string RangeErrorCloseClose {
            get {
                return ResourceManager.GetString("RangeErrorCloseClose", resourceCulture);
            }
        }
        
        internal static string RangeErrorGreaterThanOrEqualTo {
            get {
                return ResourceManager.GetString("RangeErrorGreaterThanOrEqualTo", resourceCulture);
            }
        }
        
        internal static string RangeErrorWithUnitOpenClose {
            get {
                return ResourceManager.GetString("RangeErrorWithUnitOpenClose", resourceCulture);
            }
        }
        
        internal static string ResultsLogStepAndAnalysisId {
            get {
                return ResourceManager.GetString("ResultsLogStepAndAnalysisId", resourceCulture);
            }
        }
        
        internal static string sapphire {
            get {
                return ResourceManager.GetString("sapphire", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap save16 {
            get {
                object obj = ResourceManager.GetObject("save16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SignalChangeXCursorTooltips {
            get {
                return ResourceManager.GetString("SignalChangeXCursorTooltips", resourceCulture);
            }
        }
        
        internal static string SignalMaxXCursorTooltips {
            get {
                return ResourceManager.GetString("SignalMaxXCursorTooltips", resourceCulture);
            }
        }
        
        internal static string SignalMinXCursorTooltips {
            get {
                return ResourceManager.GetString("SignalMinXCursorTooltips", resourceCulture);
            }
        }
        
        internal static string SolliaStep_AddOrUpdateZone_Sollia {
            get {
                return ResourceManager.GetString("SolliaStep_AddOrUpdateZone_Sollia", resourceCulture);
            }
        }
        
        internal static string SorptionBasedAnalysisWeightChangeInvaid {
            get {
                return ResourceManager.GetString("SorptionBasedAnalysisWeightChangeInvaid", resourceCulture);
            }
        }
        
        internal static string SorptionBasedAnalysisXaxis {
            get {
                return ResourceManager.GetString("SorptionBasedAnalysisXaxis", resourceCulture);
            }
        }
        
        internal static string SorptionBasedAnalysisYaxis {
            get {
                return ResourceManager.GetString("SorptionBasedAnalysisYaxis", resourceCulture);
            }
        }
        
        internal static string SorptionKineticsAnalysisXaxis {
            get {
                return ResourceManager.GetString("SorptionKineticsAnalysisXaxis", resourceCulture);
            }
        }
        
        internal static string SortedBy {
            get {
                return ResourceManager.GetString("SortedBy", resourceCulture);
            }
        }
        
        internal static string SpectrumModelFailedToConverge {
            get {
                return ResourceManager.GetString("SpectrumModelFailedToConverge", resourceCulture);
            }
        }
        
        internal static string SpectrumStepElements {
            get {
                return ResourceManager.GetString("SpectrumStepElements", resourceCulture);
            }
        }
        
        internal static string StandardError {
            get {
                return ResourceManager.GetString("StandardError", resourceCulture);
            }
        }
        
        internal static string TerminationReason {
            get {
                return ResourceManager.GetString("TerminationReason", resourceCulture);
            }
        }
        
        internal static string TransformationNameASTMKinetics {
            get {
                return ResourceManager.GetString("TransformationNameASTMKinetics", resourceCulture);
            }
        }
        
        internal static string TransformationNameDiscreteRelaxation {
            get {
                return ResourceManager.GetString("TransformationNameDiscreteRelaxation", resourceCulture);
            }
        }
        
        internal static string TransformationNameDiscreteRetardation {
            get {
                return ResourceManager.GetString("TransformationNameDiscreteRetardation", resourceCulture);
            }
        }
        
        internal static string TransformationNameHeatCapacityThreeRun {
            get {
                return ResourceManager.GetString("TransformationNameHeatCapacityThreeRun", resourceCulture);
            }
        }
        
        internal static string TransformationNameIsoKineticsSet {
            get {
                return ResourceManager.GetString("TransformationNameIsoKineticsSet", resourceCulture);
            }
        }
        
        internal static string TransformationNameKineticsConversion {
            get {
                return ResourceManager.GetString("TransformationNameKineticsConversion", resourceCulture);
            }
        }
        
        internal static string TransformationNameKineticsIsoConversion {
            get {
                return ResourceManager.GetString("TransformationNameKineticsIsoConversion", resourceCulture);
            }
        }
        
        internal static string TransformationNameMemoryFunction {
            get {
                return ResourceManager.GetString("TransformationNameMemoryFunction", resourceCulture);
            }
        }
        
        internal static string TransformationNameMergeSteps {
            get {
                return ResourceManager.GetString("TransformationNameMergeSteps", resourceCulture);
            }
        }
        
        internal static string TransformationNameModelFreeKinetics {
            get {
                return ResourceManager.GetString("TransformationNameModelFreeKinetics", resourceCulture);
            }
        }
        
        internal static string TransformationNameRateConstConversion {
            get {
                return ResourceManager.GetString("TransformationNameRateConstConversion", resourceCulture);
            }
        }
        
        internal static string TransformationNameSplit {
            get {
                return ResourceManager.GetString("TransformationNameSplit", resourceCulture);
            }
        }
        
        internal static string TransformationNameStressGrowth {
            get {
                return ResourceManager.GetString("TransformationNameStressGrowth", resourceCulture);
            }
        }
        
        internal static string TransformationNameStressRelaxation {
            get {
                return ResourceManager.GetString("TransformationNameStressRelaxation", resourceCulture);
            }
        }
        
        internal static string TransformationNameTempLagTransform {
            get {
                return ResourceManager.GetString("TransformationNameTempLagTransform", resourceCulture);
            }
        }
        
        internal static string TransformationNameTGAKinetics {
            get {
                return ResourceManager.GetString("TransformationNameTGAKinetics", resourceCulture);
            }
        }
        
        internal static string TransformationNameTGAKineticsHeatingRate {
            get {
                return ResourceManager.GetString("TransformationNameTGAKineticsHeatingRate", resourceCulture);
            }
        }
        
        internal static string TransformationNameToCreep {
            get {
                return ResourceManager.GetString("TransformationNameToCreep", resourceCulture);
            }
        }
        
        internal static string TransformationNameToDFT {
            get {
                return ResourceManager.GetString("TransformationNameToDFT", resourceCulture);
            }
        }
        
        internal static string TransformationNameToOscillation {
            get {
                return ResourceManager.GetString("TransformationNameToOscillation", resourceCulture);
            }
        }
        
        internal static string TransformationNameToOscillationDFT {
            get {
                return ResourceManager.GetString("TransformationNameToOscillationDFT", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap TTSGenerateMasterCurve {
            get {
                object obj = ResourceManager.GetObject("TTSGenerateMasterCurve", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TTSSetReference {
            get {
                object obj = ResourceManager.GetObject("TTSSetReference", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TTSShiftCurves32 {
            get {
                object obj = ResourceManager.GetObject("TTSShiftCurves32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string UpperLimit1LabelMultiple {
            get {
                return ResourceManager.GetString("UpperLimit1LabelMultiple", resourceCulture);
            }
        }
        
        internal static string UpperLimit1LabelSingle {
            get {
                return ResourceManager.GetString("UpperLimit1LabelSingle", resourceCulture);
            }
        }
        
        internal static string UserModelFailedToParse {
            get {
                return ResourceManager.GetString("UserModelFailedToParse", resourceCulture);
            }
        }
        
        internal static string UserModelMissingScalars {
            get {
                return ResourceManager.GetString("UserModelMissingScalars", resourceCulture);
            }
        }
        
        internal static string VariableLogText {
            get {
                return ResourceManager.GetString("VariableLogText", resourceCulture);
            }
        }
        
        internal static string VariableLogTextAbsolute {
            get {
                return ResourceManager.GetString("VariableLogTextAbsolute", resourceCulture);
            }
        }
        
        internal static string VariableLogTextLog {
            get {
                return ResourceManager.GetString("VariableLogTextLog", resourceCulture);
            }
        }
        
        internal static string VariableLogTextLog10 {
            get {
                return ResourceManager.GetString("VariableLogTextLog10", resourceCulture);
            }
        }
        
        internal static string WindowWidthFixed {
            get {
                return ResourceManager.GetString("WindowWidthFixed", resourceCulture);
            }
        }
        
        internal static string WindowWidthPercent {
            get {
                return ResourceManager.GetString("WindowWidthPercent", resourceCulture);
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
