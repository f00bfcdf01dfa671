/*
 * Declares the default settings a results manager starts from, along with the choice enums some of
 * those settings use. The two removal enums give one number several names. No, Keep and the
 * DoNotRemove form are all 0, while Yes, Delete and the Remove form are all 1. Each enum then adds
 * two more specific options at 2 and 3. The interface only has getters, so whoever supplies it
 * fixes every default, including the connected-balance weight thresholds.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum RemovePreviousGraphsDuringRun
    {
        No,
        Yes,
        GraphsFromCurrentTestInActiveRunningGraphView,
        ForAnalysisRecalculation,
        Delete = Yes,
        RemovePreviousGraph = Yes,
        Keep = No,
        DoNotRemovePreviousGraphsDuringRun = No,
        RemovePreviousGraphsDuringRun = Yes,
    }

    /// <summary>
    /// RetainOldViews equals No (0), and RemoveOldViewsAfterRefresh equals Yes (1), so they cannot
    /// be told apart from those values once stored.
    /// </summary>
    public enum RemovePreviousSpreadsheetsDuringRun
    {
        No,
        Yes,
        AllSpreadsheetsFromPriorTests,
        ForAnalysisRecalculation,
        Delete = Yes,
        Keep = No,
        RetainOldViews = No,
        DoNotRemovePreviousSpreadsheetsDuringRun = No,
        RemovePreviousSpreadsheetsDuringRun = Yes,
        RemoveOldViewsAfterRefresh = Yes,
    }

    /// <summary>
    /// Values run 0 to 3 with no aliases.
    /// </summary>
    public enum ToolTipBehaviour
    {
        None,
        FilePath,
        ShowAll,
        ReactivateForNewMessages,
    }

    public interface IResultsManagerDefaultSettings
    {
        bool DefaultShowLines { get; }
        GroupBy DefaultGroupBy { get; }
        ToolTipBehaviour DefaultToolTipBehaviour { get; }
        OnFileOpen DefaultOnFileOpen { get; }
        bool DefaultLoadViewSettingsOnOpen { get; }
        bool DefaultGraphVariablesToSpreadsheet { get; }
        bool DefaultSaveNotificationsToXml { get; }
        bool DefaultPromptBeforeSave { get; }
        bool DefaultDoSaveFileAsJsonAtEndOfRun { get; }
        bool DefaultDoSaveFileAsJsonAfterManualSave { get; }
        bool DefaultDoCompressJsonExportAsGzip { get; }
        bool DefaultDoCloseFileAtEndOfRun { get; }
        bool DefaultAskToAddTriosDirectories { get; }
        RemovePreviousGraphsDuringRun DefaultRemovePreviousGraphsDuringRun { get; }
        GraphViewsDuringRun DefaultGraphViewsDuringRun { get; }
        RemovePreviousSpreadsheetsDuringRun DefaultRemovePreviousSpreadsheetsDuringRun { get; }
        bool DefaultIncludePresentationSettings { get; }
        string DefaultSaveNameTemplate { get; }
        int DefaultRunNumber { get; }
        bool DefaultIsWysiwigDisabled { get; }
        int DefaultExportImageWidth { get; }
        int DefaultExportImageHeight { get; }
        bool DefaultGraphPrintMatchAspectRatio { get; }
        bool DefaultConnectedBalanceEnabled { get; }
        /// <summary>
        /// Thresholds are in milligrams, so a weight in grams must be multiplied by 1000 first: 0.5
        /// g becomes 500.
        /// </summary>
        double DefaultConnectedBalancePanWeightThresholdInMilligrams { get; }
        double DefaultConnectedBalanceSampleWeightThresholdInMilligrams { get; }
    }
}
