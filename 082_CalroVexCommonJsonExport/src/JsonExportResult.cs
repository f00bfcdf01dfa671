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
        ExportInProgress
    }
}
