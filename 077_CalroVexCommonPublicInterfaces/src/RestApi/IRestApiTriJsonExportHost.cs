namespace CalroVex.Common.PublicInterfaces.RestApi
{
    /// <summary>
    /// Diagnostic export of the active HR <c>.tri</c> to JSON5 artifacts.
    /// Implemented by verification hosts that know the instrument data path; intentionally not on
    /// the runtime <c>CalroVex.Instruments.Hr.Abstract.IInstrument</c> session facade.
    /// </summary>
    public interface IRestApiTriJsonExportHost
    {
        /// <summary>
        /// Exports the .tri file at path to JSON; the result reports per-file status and paths
        /// rather than throwing for a skipped or failed file.
        /// </summary>
        RestApiTriJsonExportResult ExportTriToJson(string path, bool compressed);
    }

    /// <summary>Per-file outcome for a diagnostic <c>.tri</c> → JSON export.</summary>
    public enum TriJsonExportFileStatus
    {
        /// <summary>
        /// Order is part of the contract; reordering changes the underlying values.
        /// </summary>
        Succeeded,
        Skipped,
        Failed,
    }

    /// <summary>
    /// Derives from MarshalByRefObject, so across an AppDomain boundary the caller holds a proxy
    /// and each property read is a remote call.
    /// </summary>
    public sealed class RestApiTriJsonExportResult : System.MarshalByRefObject
    {
        /// <summary>
        /// Defaults to Skipped, so a result that is never filled in reads as not exported rather
        /// than as succeeded.
        /// </summary>
        public TriJsonExportFileStatus Status { get; set; } = TriJsonExportFileStatus.Skipped;

        /// <summary>
        /// String members start empty rather than null, so callers can log or compare them without
        /// null checks.
        /// </summary>
        public string Message { get; set; } = string.Empty;

        public string TriFilePath { get; set; } = string.Empty;

        public string DefaultOutputDirectory { get; set; } = string.Empty;

        public bool Compressed { get; set; }

        public string JsonFilePath { get; set; } = string.Empty;

        /// <summary>
        /// Set when the export as a whole did not run; null or empty when it did.
        /// </summary>
        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// One entry per exported .tri file.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<TriJsonExportOutputItem> Outputs { get; set; }
    }

    /// <summary>Outcome of one .tri file of an export; copied across an AppDomain boundary.</summary>
    [System.Serializable]
    public sealed class TriJsonExportOutputItem
    {
        public string SourcePath { get; set; }

        public System.Collections.Generic.IReadOnlyList<string> OutputPaths { get; set; }

        public TriJsonExportFileStatus Status { get; set; }

        public string Message { get; set; }
    }
}
