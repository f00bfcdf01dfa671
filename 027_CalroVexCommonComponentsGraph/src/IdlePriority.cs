namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Priorities for the idle scheduler (MainApp.App.IdleScheduler); lower numbers are called first.
    /// </summary>
    public static class IdlePriority
    {
        /// <summary>
        /// Drawing work that goes before every other idle client.
        /// </summary>
        public const int DrawHighest = 0;
    }
}
