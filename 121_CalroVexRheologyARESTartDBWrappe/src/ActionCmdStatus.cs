namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Encapsulates the action command status.
    /// </summary>
    enum actionCmdStatus
    {
        /// <summary>
        /// Nothing is in progress.
        /// </summary>
        Idle     = 0,
        /// <summary>
        /// Values after Running are distinct powers of two, but Idle, RunCmd and Running are not
        /// separate bits, so only the error and stop codes can be tested as flags.
        /// </summary>
        RunCmd   = 1,
        Running  = 2,
        Error    = 4,
        BadCmd   = 16,
        CmdError = 32,
        Abort    = 64,
        Stop     = 128,
    }

}
