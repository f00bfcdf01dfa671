/*
 * Plain data holders for the application settings exchanged through the REST settings path: user
 * settings, JSON export settings, analysis settings and LIMS export settings. Every property has a
 * public getter and setter and no validation, so range and consistency checks belong to whatever
 * fills or applies these objects. Permission flags sit in separate classes held as properties next
 * to the values they accompany.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ApplicationSupport
{
    /// <summary>
    /// Only three user settings have a permission flag in this class.
    /// </summary>
    public sealed class RestApiUserSettingsPermissions
    {
        public bool CanEditCompanyName { get; set; }
        public bool CanEditSavePath { get; set; }
        public bool CanEditSaveFileNameTemplate { get; set; }
    }

    public sealed class RestApiAnalysisSettingsPermissions
    {
        public bool CanEditAnalysis { get; set; }
    }

    public sealed class RestApiUserSettings
    {
        /// <summary>
        /// Null unless assigned, since nothing here creates it; readers must handle a missing
        /// permissions object.
        /// </summary>
        public RestApiUserSettingsPermissions Permissions { get; set; }
        public GroupBy GroupBy { get; set; }
        public OnFileOpen OnFileOpen { get; set; }
        public string SavePath { get; set; }
        public string SaveFileNameTemplate { get; set; }
        public int RunNumber { get; set; }
        public string CompanyNameForXmlExport { get; set; }
        public bool LoadViewSettingsOnOpen { get; set; }
        public bool SaveNotificationsToXml { get; set; }
        public bool GraphVariablesToSpreadsheet { get; set; }
        public bool RemovePreviousGraphsDuringRun { get; set; }
        public GraphViewsDuringRun GraphViewsDuringRun { get; set; }
        public bool RemovePreviousSpreadsheetsDuringRun { get; set; }
        public bool DoPromptBeforeSave { get; set; }
        public bool DoCloseFileAtEndOfRun { get; set; }
        public bool IncludePresentationSettingsInTemplate { get; set; }
        public bool AskToAddTriosDirectories { get; set; }
        public bool IsWysiwygDisabled { get; set; }
        public int ExportImageWidth { get; set; }
        public int ExportImageHeight { get; set; }
        public bool GraphPrintMatchAspectRatio { get; set; }
        public int DefaultMaxLegendEntriesForNewGraphs { get; set; }
        /// <summary>
        /// The only nullable flag, so it can also be left unset; every other bool here defaults to
        /// false.
        /// </summary>
        public bool? RheoGuideEnabled { get; set; }
    }

    public sealed class RestApiJsonSettings
    {
        public bool DoSaveFileAsJsonAtEndOfRun { get; set; }
        public bool DoSaveFileAsJsonAfterManualSave { get; set; }
        public bool DoCompressJsonExportAsGzip { get; set; }
    }

    public sealed class RestApiAnalysisSettings
    {
        /// <summary>
        /// Null unless assigned, like the user settings permissions.
        /// </summary>
        public RestApiAnalysisSettingsPermissions Permissions { get; set; }
        public SmoothingType SmoothingTechnique { get; set; }
        public DerivativeTechnique DerivativeTechnique { get; set; }
        public DerivativeAndSmoothingWindowType DerivativeAndSmoothingWindowType { get; set; }
        /// <summary>
        /// Window sizes appear twice, as whole percentages here and as point counts held in doubles
        /// below; this class does not decide which of them applies.
        /// </summary>
        public int SmoothingWindowPercent { get; set; }
        public int DerivativeWindowPercent { get; set; }
        public int SecondDerivativeWindowPercent { get; set; }
        public double SmoothingWindowPoints { get; set; }
        public double DerivativeWindowPoints { get; set; }
        public double SecondDerivativeWindowPoints { get; set; }
        public AnalysisReduceForm.Technique ReductionTechnique { get; set; }
        public bool AppendOnlyDefaultForView { get; set; }
        public bool MirrorModeDefaultForView { get; set; }
        public bool AdjustBeforeAnalyze { get; set; }
        public bool ApplyOtherPrecision { get; set; }
        public RestApiAnalysisVariableFormat AnalysisVariableFormat { get; set; }
        public int AnalysisVariablePrecision { get; set; }
    }

    /// <summary>
    /// Holds a folder path and an on/off switch, with no check that the path exists.
    /// </summary>
    public sealed class RestApiLimsSettings
    {
        public string FolderPath { get; set; }
        public bool AutomaticExport { get; set; }
    }
}
