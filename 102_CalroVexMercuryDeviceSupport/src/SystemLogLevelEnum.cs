namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The level of a system log message.
    /// </summary>
    public enum SystemLogLevelEnum
    {
        /// <summary>
        /// Critical error.
        /// </summary>
        CriticalError,
        /// <summary>
        /// Major error.
        /// </summary>
        MajorError,
        /// <summary>
        /// Minor error.
        /// </summary>
        MinorError,
        /// <summary>
        /// Message for the user.
        /// </summary>
        UserMessage,
        /// <summary>
        /// Debug message.
        /// </summary>
        DebugMessage,
        // Names the syslog handling uses for the same levels
        Emergency = CriticalError,
        Error = MajorError,
        Warning = MinorError,
        Info = UserMessage,
        Debug = DebugMessage,
        SysLog_Unknown,
    }
}
