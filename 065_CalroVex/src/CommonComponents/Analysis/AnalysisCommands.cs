/*
 * Holds the string names of analysis commands as compile-time constants, grouped by feature: the
 * curve analysis lifecycle, transforms, derivatives, TTS, MWD, the analysis database, kinetics,
 * powder analysis and LS1 modes. IAnalyseableView.CanExecuteCommand and ExecuteCommand take a
 * command as a string, and these values are the names that string can carry. Because every member
 * is const, its value is copied into each assembly that uses it when that assembly is compiled.
 * Changing a value therefore needs those assemblies rebuilt, and any copy of the old string kept
 * or compared elsewhere stops matching.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// A static class that holds only constants, so it cannot be instantiated. Each member is a
    /// plain string with no behaviour attached, and callers compare or pass the value itself.
    /// </summary>
    public static class AnalysisCommands
    {
        /// <summary>
        /// Like most members here, its value is the member name spelled character for character, so
        /// the identifier seen in code is the exact string passed at run time.
        /// </summary>
        public const string AnalysisTab = "AnalysisTab"; // used to allow custom implementation of analysis functions

        /// <summary>
        /// Model selection commands: the model, its id, the model dialog and variable matching.
        /// Each is a separate string, so a handler must check each one explicitly.
        /// </summary>
        public const string AnalysisModel = "AnalysisModel";
        public const string AnalysisModelId = "AnalysisModelId";
        public const string AnalysisModelDialog = "AnalysisModelDialog";
        public const string AnalysisMatchVariables = "AnalysisMatchVariables";

        /// <summary>
        /// Lifecycle commands for one analysis. AnalysisDelete, AnalysisDeleteAll and
        /// AnalysisDeleteAllContext are three distinct strings, so a handler that matches one does
        /// not catch the others.
        /// </summary>
        public const string AnalysisStart = "AnalysisStart";
        public const string AnalysisMacroStart = "AnalysisMacroStart";
        public const string AnalysisDelete = "AnalysisDelete";
        public const string AnalysisDeleteAll = "AnalysisDeleteAll";
        public const string AnalysisDeleteAllContext = "AnalysisDeleteAllContext";
        /// <summary>
        /// Adjusting is split into a start command and a finish command with different values, so
        /// entering and leaving adjust mode arrive as two separate commands.
        /// </summary>
        public const string AnalysisAdjust = "AnalysisAdjust";
        public const string AnalysisAdjustFinish = "AnalysisAdjustFinish";
        public const string AnalysisAccept = "AnalysisAccept";

        /// <summary>
        /// AnalysisTransform and AnalysisForceFit have their own Can/do pair on IAnalyseableView
        /// (CanAnalysisTransform, CanAnalysisForceFit).
        /// </summary>
        public const string AnalysisTransform = "AnalysisTransform";
        public const string AnalysisForceFit = "AnalysisForceFit";

        /// <summary>
        /// The smoothing command has a separate adjust variant, while desmear has a single command
        /// only.
        /// </summary>
        public const string AnalysisSmooth = "AnalysisSmooth";
        public const string AnalysisSmoothAdjust = "AnalysisSmoothAdjust";
        public const string AnalysisDesmear = "AnalysisDesmear";

        // used by custom curve analysis dialogs
        public const string AnalysisBaselineSubtraction = "AnalysisBaselineSubtraction";
        /// <summary>
        /// "AnalysisLinearTransform" is a prefix of the X and Y variants' values. Matching by
        /// prefix instead of by whole string would therefore treat all three as the same command.
        /// </summary>
        public const string AnalysisLinearTransform = "AnalysisLinearTransform";
        public const string AnalysisLinearTransformX = "AnalysisLinearTransformX";
        public const string AnalysisLinearTransformY = "AnalysisLinearTransformY";
        public const string AnalysisFindPeak = "AnalysisFindPeak";
        public const string AnalysisFindValley = "AnalysisFindValley";
        public const string AnalysisUnlockParameter = "AnalysisUnlockParameter";
        /// <summary>
        /// Built by concatenating two constants, so the compiler folds it to
        /// "AnalysisUnlockParameterWithHint". Renaming the value of AnalysisUnlockParameter changes
        /// this value as well.
        /// </summary>
        public const string AnalysisUnlockParameterWithHint = AnalysisUnlockParameter + "WithHint";
        public const string AnalysisLockParameter = "AnalysisLockParameter";
        public const string AnalysisAdjustParameter = "AnalysisAdjustParameter";
        /// <summary>
        /// The all-parameters variants sit next to the single-parameter ones, but they are
        /// unrelated strings rather than a flag on them.
        /// </summary>
        public const string AnalysisUnlockAllParameters = "AnalysisUnlockAllParameters"; // 4.0.11.130+
        public const string AnalysisUserModels = "AnalysisUserModels"; // 4.0.11.130+
        public const string AnalysisLockAllParameters = "AnalysisLockAllParameters"; // 4.0.11.130+

        // custom analysis dialogs
        public const string AnalysisShiftRotate = "AnalysisShiftRotate";
        /// <summary>
        /// "AnalysisRotate", "AnalysisShiftRotate" and "AnalysisAutoShiftRotate" share a suffix, so
        /// matching on the end of a string would mix them up. Only whole-string comparison tells
        /// them apart.
        /// </summary>
        public const string AnalysisRotate = "AnalysisRotate"; // new in 4.0.11.46
        public const string AnalysisAutoShiftRotate = "AnalysisAutoShiftRotate";

        // reject - new in 4.0.11.87.
        public const string AnalysisReject = "AnalysisReject";

        // fourier transform output to oscillation
        public const string FTTransformToOscillation = "FTTransformToOscillation";

        // fourier transform calculate coefficients
        public const string FTCalculateCoefficients = "FTCalculateCoefficients";

        // fourier transform even harmonics
        public const string FTHideEvenHarmonics = "FTHideEvenHarmonics";
        /// <summary>
        /// Showing and hiding even harmonics are two separate commands rather than one toggle.
        /// </summary>
        public const string FTShowEvenHarmonics = "FTShowEvenHarmonics";

        // Graph in Analysis
        public const string GraphAddDerivative = "GraphAddDerivative";
        /// <summary>
        /// The first and second derivative are each offered plain, against time and against
        /// temperature. That gives six add commands, for example
        /// GraphAddSecondDerivativeTemperature for a second derivative taken against temperature.
        /// </summary>
        public const string GraphAddSecondDerivative = "GraphAddSecondDerivative";
        public const string GraphAddDerivativeTime = "GraphAddDerivativeTime";
        public const string GraphAddSecondDerivativeTime = "GraphAddSecondDerivativeTime";
        public const string GraphAddDerivativeTemperature = "GraphAddDerivativeTemperature";
        public const string GraphAddSecondDerivativeTemperature = "GraphAddSecondDerivativeTemperature";
        /// <summary>
        /// The popup, single and all variants of derivative removal are three different strings.
        /// IAnalyseableView exposes RemoveDerivative and RemoveAllDerivatives, each with its own
        /// Can property.
        /// </summary>
        public const string GraphRemoveDerivativePopup = "GraphRemoveDerivativePopup";
        public const string GraphRemoveDerivative = "GraphRemoveDerivative";
        public const string GraphRemoveAllDerivatives = "GraphRemoveAllDerivatives";
        /// <summary>
        /// These carry the Graph prefix like the derivative commands above and are matched as whole
        /// strings like every other command.
        /// </summary>
        public const string GraphDerivativeAdjustMode = "GraphDerivativeAdjustMode";
        public const string GraphDerivative = "GraphDerivative";
        public const string GraphSecondDerivative = "GraphSecondDerivative";

        // TTS commands
        public const string TTSQuickWizard = "TTSQuickWizard";
        /// <summary>
        /// Begin and end are distinct commands, so each TTS session is opened and closed by two
        /// separate names.
        /// </summary>
        public const string TTSBeginSession = "TTSBeginSession";
        public const string TTSEndSession = "TTSEndSession";
        public const string TTSSetReferenceCurve = "TTSSetReferenceCurve";
        public const string TTSShiftAllCurves = "TTSShiftAllCurves";
        public const string TTSResetFactors = "TTSResetFactors";
        public const string TTSResetYFactors = "TTSResetYFactors";
        public const string TTSGenerateMasterCurve = "TTSGenerateMasterCurve";
        public const string TTSOptions = "TTSOptions";
        public const string TTSToggleShiftDirection = "TTSToggleShiftDirection";
        /// <summary>
        /// Four directions, each with a normal and a Large form, make eight movement commands. For
        /// example, TTSLargeUp is the large step upward.
        /// </summary>
        public const string TTSLeft = "TTSLeft";
        public const string TTSLargeLeft = "TTSLargeLeft";
        public const string TTSRight = "TTSRight";
        public const string TTSLargeRight = "TTSLargeRight";
        public const string TTSUp = "TTSUp";
        public const string TTSLargeUp = "TTSLargeUp";
        public const string TTSDown = "TTSDown";
        public const string TTSLargeDown = "TTSLargeDown";

        // molecular weight distribution
        public const string MWDMatchVariables = "MWDMatchVariables";
        /// <summary>
        /// MWD has its own start, transform and delete commands, parallel to the general analysis
        /// ones but with different strings.
        /// </summary>
        public const string MWDStart = "MWDStart";
        public const string MWDTransform = "MWDTransform";
        public const string MWDDelete = "MWDDelete";
        public const string MWDDeleteAll = "MWDDeleteAll";

        // generic results file transformations - new in 4.0.13.34
        public const string AnalysisAllTransformations = "AnalysisAllTransformations"; // meta command to use for command guid for running the transformation
        public const string AnalysisCreateSummaryResultsFile = "AnalysisCreateSummaryResultsFile"; // to create and open a summary results file with calculated scalars

        /// <summary>
        /// General analysis commands. Several come in a plain and a Context form that differ only
        /// by that suffix, and each form must be handled on its own.
        /// </summary>
        public const string AnalysisCancelWizard = "AnalysisCancelWizard";
        public const string AnalysisAnalyze = "AnalysisAnalyze";
        /// <summary>
        /// "Repeat last" exists in a plain and a context form, and "repeat saved" in a context form
        /// only. That makes three separate strings.
        /// </summary>
        public const string AnalysisAnalyzeRepeatLast = "AnalysisAnalyzeRepeatLast";
        public const string AnalysisAnalyzeRepeatLastContext = "AnalysisAnalyzeRepeatLastContext";
        public const string AnalysisAnalyzeRepeatSavedContext = "AnalysisAnalyzeRepeatSavedContext";
        public const string AnalysisEditAfterAnalyze = "AnalysisEditAfterAnalyze";
        public const string AnalysisSensitivity = "AnalysisSensitivity";
        public const string AnalysisOptions = "AnalysisOptions";
        public const string AnalysisEdit = "AnalysisEdit";
        /// <summary>
        /// Edit, start, delete and delete-all (AnalysisDeleteAllContext, above) each have a Context
        /// twin. So do GraphMergeByTime and AnalysisAnalyzeRepeatLast.
        /// </summary>
        public const string AnalysisEditContext = "AnalysisEditContext";
        public const string AnalysisStartContext = "AnalysisStartContext";
        public const string AnalysisContext = "AnalysisContext";
        /// <summary>
        /// A different string from AnalysisContext because of the trailing 1, so the two are never
        /// treated as the same command.
        /// </summary>
        public const string AnalysisContext1 = "AnalysisContext1";
        public const string AnalysisDeleteContext = "AnalysisDeleteContext";
        /// <summary>
        /// Reduce, trim and keep data are three separate commands.
        /// </summary>
        public const string AnalysisReduceData = "AnalysisReduceData";
        public const string AnalysisTrimData = "AnalysisTrimData";
        public const string AnalysisKeepData = "AnalysisKeepData";
        public const string AnalysisSecondaryAdjust = "AnalysisSecondaryAdjust";
        public const string AnalysisTertiaryAdjust = "AnalysisTertiaryAdjust";
        /// <summary>
        /// Database commands. Send and SendAll match the IAnalyseableView Can properties
        /// CanSendToAnalysisDatabase and CanSendAllToAnalysisDatabase.
        /// </summary>
        public const string AnalysisDatabaseNew = "AnalysisDatabaseNew";
        public const string AnalysisDatabaseSelect = "AnalysisDatabaseSelect";
        public const string AnalysisDatabase = "AnalysisDatabase";
        public const string AnalysisDatabaseNone = "AnalysisDatabaseNone";
        public const string AnalysisDatabaseSend = "AnalysisDatabaseSend";
        public const string AnalysisDatabaseSendAll = "AnalysisDatabaseSendAll";
        public const string AnalysisDatabaseRemoveAll = "AnalysisDatabaseRemoveAll";
        public const string AnalysisDatabaseMirror = "AnalysisDatabaseMirror";
        public const string AnalysisDatabaseAppendOnly = "AnalysisDatabaseAppendOnly";
        public const string AnalysisDatabaseCreateFromResults = "AnalysisDatabaseCreateFromResults";
        /// <summary>
        /// These carry the Graph prefix but are grouped here among the analysis commands. Their
        /// values still equal their names.
        /// </summary>
        public const string GraphMergeByTime = "GraphMergeByTime";
        public const string GraphMergeByTimeContext = "GraphMergeByTimeContext";
        /// <summary>
        /// Library commands cover the context menu entry, choosing a library model, managing the
        /// library and saving to it.
        /// </summary>
        public const string AnalysisLibraryContext = "AnalysisLibraryContext";
        public const string AnalysisLibraryModel = "AnalysisLibraryModel";
        public const string AnalysisLibraryManage = "AnalysisLibraryManage";
        public const string AnalysisLibrarySave = "AnalysisLibrarySave";

        // for sending values to scalars or to user scalars
        public const string AnalysisSendToStepUserScalar = "AnalysisSendToStepUserScalar";

        /// <summary>
        /// Breaks the Analysis prefix used by its neighbours, but its value equals its name like
        /// the rest.
        /// </summary>
        public const string IntelligentAnalysis = "IntelligentAnalysis";

        // DSC auto methods
        public const string AnalysisAutoDSCBaselines = "AnalysisAutoDSCBaselines";

        // even better than toggle selected is just hide all analyses
        public const string AnalysisHideAll = "AnalysisHideAll";

        #region TGA Kinetics

        public const string KineticsConversionStart = "KineticsConversionStart";
        public const string KineticsPlots = "KineticsPlots";
        public const string KineticsPlotStart = "KineticsPlotStart";

        // QC binds to the transformations to make it simpler (for us) to switch them.
        public const string KineticsSetIsothermal = "KineticsSetIsoKineticsSetTransformation";
        public const string KineticsSetDynamic = "KineticsSetASTMKineticsTransformation";
        public const string KineticsSetConversion = "KineticsSetKineticsConversionTransformation";
        public const string KineticsSetRateConstant = "KineticsSetKineticsRateConstTransformation";
        public const string KineticsSetTgaHeatingRate = "KineticsSetTGAKineticsHeatingRateTransformation";
        /// <summary>
        /// The value "KineticsChunkFunctions" does not contain the member name, so a lookup by
        /// value must use that string.
        /// </summary>
        public const string KineticsTab = "KineticsChunkFunctions";
        public const string KineticsMatchConversionVariables = "KineticsMatchConversionVariables";

        // these ones bind to the transformations for plotting.
        public const string KineticsSetIsoThermalPlot = "KineticsSetKineticsIsoThermalPlotTransformation";
        public const string KineticsSetIsoConversionPlot = "KineticsSetKineticsIsoConversionPlotTransformation";
        /// <summary>
        /// The value "KineticsSetTGAKineticsIsoConvTransformation" is distinct from
        /// KineticsSetTgaHeatingRate's value, even though both start with "KineticsSetTGAKinetics".
        /// </summary>
        public const string KineticsSetTga = "KineticsSetTGAKineticsIsoConvTransformation";

        // new Model Kinetics stuff
        public const string KineticsModelStart = "KineticsModelStart";
        /// <summary>
        /// KineticsModelStart and KineticsModel are two different commands, unlike the single tab
        /// command above.
        /// </summary>
        public const string KineticsModel = "KineticsModel";

        #endregion

        #region Powder Analysis

        /// <summary>
        /// The tab command is shared by the powder analyses below.
        /// </summary>
        public const string PowderAnalysisTab = "PowderAnalysisTab";

        /// <summary>
        /// Used to change to the correct tab to configure/run powder shear analysis.
        /// </summary>
        public const string PowderShearAnalysis = "PowderShearAnalysis";
        /// <summary>
        /// Shear, flowability and wall friction each pair a tab command with an Adjust command.
        /// Compressibility below has only the tab command.
        /// </summary>
        public const string PowderShearAnalysisAdjust = "PowderShearAnalysisAdjust";

        /// <summary>
        /// Used to change to the correct tab to configure/run powder flowability analysis.
        /// </summary>
        public const string PowderFlowabilityAnalysis = "PowderFlowabilityAnalysis";
        public const string PowderFlowabilityAnalysisAdjust = "PowderFlowabilityAnalysisAdjust";

        /// <summary>
        /// Used to change to the correct tab to configure/run powder wall friction analysis.
        /// </summary>
        public const string PowderWallFrictionAnalysis = "PowderWallFrictionAnalysis";
        public const string PowderWallFrictionAnalysisAdjust = "PowderWallFrictionAnalysisAdjust";

        /// <summary>
        /// Used to change to the correct tab to configure/run powder bulk density over compression.
        /// </summary>
        public const string PowderCompressibilityAnalysis = "PowderCompressibilityAnalysis";

        /// <summary>
        /// Used for Acoustic Impedance Flow Sweep 1 Hz transformation: exmaple: AnalysisDetailsSection / "RheoImpedanceFlowSweepTransformation"
        /// </summary>
        public const string RheoImpedanceFlowSweepTransformation = "RheoImpedanceFlowSweepTransformation";


        #endregion

        #region Tensile Analysis

        /// <summary>
        /// LS1ModeSelect is built from this constant, so changing this value changes both.
        /// </summary>
        public const string LS1Mode = "LS1Mode";
        /// <summary>
        /// Folds at compile time to "LS1ModeSelect".
        /// </summary>
        public const string LS1ModeSelect = LS1Mode + "Select";
        // in order to refill the LS1Mode menu based on the active procedure selection
        public const string LS1_ASTMD790 = "LS1_ASTMD790";
        /// <summary>
        /// Each procedure value starts with "LS1_", for example LS1_ISO527 → "LS1_ISO527".
        /// </summary>
        public const string LS1_ASTME8 = "LS1_ASTME8";
        public const string LS1_ASTMD638 = "LS1_ASTM638";
        public const string LS1_ISO37 = "LS1_ISO37";
        public const string LS1_ISO527 = "LS1_ISO527";
        /// <summary>
        /// Two numbered custom slots follow the fixed procedures.
        /// </summary>
        public const string LS1_CUSTOM1 = "LS1_CUSTOM1";
        public const string LS1_CUSTOM2 = "LS1_CUSTOM2";

        #endregion

    }
}
