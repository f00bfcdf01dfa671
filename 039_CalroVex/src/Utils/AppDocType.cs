namespace CalroVex.Utils
{
    /// <summary>
    /// Document type codes returned by IAppDocEx.Type (an int) for documents that are not in
    /// DocumentType. Callers both cast them to int and compare them with Type directly, so they
    /// are int constants; the values start above DocumentType's so the two never overlap.
    /// </summary>
    public static class AppDocType
    {
        public const int Calibration = 100;
        public const int Methodology = 101;
        public const int ExperimentHistoryDoc = 102;
    }
}
