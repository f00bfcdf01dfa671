namespace CalroVex.Common.JsonExport
{
    /// <summary>
    /// Possible outcomes of one export request.
    /// </summary>
    public enum JsonExportResult
    {
        Succeeded,
        Failed,
        NotSupported,
        /// <summary>
        /// Reported when another export is already running.
        /// </summary>
        ExportInProgress,
        /// <summary>
        /// The user cancelled the export.
        /// </summary>
        Cancelled,
        /// <summary>
        /// The export failed and the failure has already been reported.
        /// </summary>
        FailSilently,
        UnsupportedSchemaVersion = NotSupported,
        InProgress = ExportInProgress
    }
}
