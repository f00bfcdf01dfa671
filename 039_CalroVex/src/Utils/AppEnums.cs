/*
 * Shared enumerations for app kind, view-settings chunks and save level, data scope, document and
 * document view kinds, and flow-control commands; many members are aliases of others.
 */
namespace CalroVex.Utils
{
    public enum AppType
    {
        Trios,
        FastTrack,
        Other,
        Script,
        TabbedModern
    }

    /// <summary>
    /// Identifies a chunk of the view settings.
    /// </summary>
    public enum AppViewSettingsChunkType
    {
        /// <summary>
        /// One member for each of the three chunks IAppViewSettings exposes;
        /// RefreshView(AppViewSettingsChunkType) takes one of them.
        /// </summary>
        DataSettings,
        DataProcedureSettings,
        PresentationSettings
    }

    public enum AppViewSettingsSave
    {
        Minimum,
        Full,
        All = Full,
        Temporary = Minimum
    }

    /// <summary>
    /// Most names are aliases of CurrentUser (0) or AllUsers (1); only GlobalUser, UserRelative and
    /// UserSpecific (2, 3, 4) are new values, so Global and GlobalUser differ.
    /// </summary>
    public enum ApplicationDataScope
    {
        CurrentUser,
        AllUsers,
        Common = AllUsers,
        User = CurrentUser,
        LocalMachine = AllUsers,
        Department = AllUsers,
        Shared = AllUsers,
        Local = CurrentUser,
        App = AllUsers,
        ApplicationData = CurrentUser,
        Machine = AllUsers,
        Global = AllUsers,
        All = AllUsers,
        System = AllUsers,
        Local_User = CurrentUser,
        ThisUser = CurrentUser,
        GlobalUser = 2,
        UserRelative = 3,
        UserSpecific = 4,
    }

    public enum DocumentType
    {
        Unknown,
        Results,
        Geometry,
        Procedure,
        Instrument,
        Experiment,
        History,
        Diagnostics,
        ResultsFileList,
        BlocklyScript,
        PythonSource,
        BlocklyPackage,
        BqrMethod,
        TriosMercuryData,
        ResultCopy = Results,
        Thermal = 14,
        Script = 15,
        TaScript = Script,
        Result = Results,
        ResultsDocument = Results,
        ResultsFile = Results,
        Data = Results,
        /// <summary>
        /// DataFile equals Procedure (3), not Results (1) like the other data-named aliases.
        /// </summary>
        DataFile = Procedure
    }

    public enum DocumentViewType
    {
        Unknown,
        Geometry,
        ExperimentGeometryNotRun,
        ExperimentGeometryRun,
        SampleNotRun,
        SampleRun,
        // Members the main program's callers use.
        Dialog = 1000,
        /// <summary>
        /// Numbering continues from Dialog = 1000, so these run 1001 to 1004, apart from the view
        /// kinds 0 to 5.
        /// </summary>
        DialogPanelAdd = 1001,
        DialogPanelEdit = 1002,
        DialogPanelSampleAdd = 1003,
        DialogPanelSampleEdit = 1004,
    }

    public enum FlowControlCommand
    {
        Null,
        Initialize,
        EndStep
    }
}
