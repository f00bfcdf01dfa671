namespace CalroVex.Utils
{
    /// <summary>
    /// Priorities for IClientScheduler.AddClientForIdleProcessing.
    /// </summary>
    public static class IdleSchedulerLevel
    {
        /// <summary>
        /// The priority of ordinary idle-time clients.
        /// </summary>
        public const int Normal = 5;
    }
}
