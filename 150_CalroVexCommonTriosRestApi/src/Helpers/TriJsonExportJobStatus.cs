namespace CalroVex.Common.TriosRestApi.Helpers
{
    /// <summary>
    /// Lifecycle states for an export job (REST polling).
    /// </summary>
    internal enum TriJsonExportJobStatus
    {
        /// <summary>
        /// Order matters: values are numbered from 0 in declaration order.
        /// </summary>
        Pending,
        Running,
        Completed,
        Failed,
        TimedOut
    }
}
