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
        Tampering = DataChange
    }
}
