namespace CalroVex.CommonComponents.ResultsHandler.ResultsLog
{
    /// <summary>
    /// Kind of a results log entry. Stored as a byte; the names and order match the legacy
    /// CalroVex.Common.LegacyTriFileFormat.ResultsLogItemType keywords.
    /// </summary>
    public enum ResultsLogItemType
    {
        Debug,
        DataChange,
        Analysis,
        Information,
        Note,
        Limit,
        UserAction,
        Tampering = DataChange,
        // Names the main program's callers use for the kinds above; no new stored values.
        Operator = UserAction,
        Action = UserAction,
        User = UserAction,
        Command = UserAction,
        GUI = UserAction,
        ExportAction = UserAction,
        AnalysisAction = Analysis,
        AnalysisChange = Analysis,
        Transform = Analysis,
        Transformation = Analysis,
        Change = DataChange,
        Annotation = Note,
        Report = Information,
        Event = Information,
        EventAdded = Information,
        Informational = Information,
        General = Information,
        Completed = Information,
        Auto = Information,
        Config = Information,
        Configuration = Information,
        Signature = Information,
        Instrument = Information,
        Results = Information,
        Error = Information
    }
}
