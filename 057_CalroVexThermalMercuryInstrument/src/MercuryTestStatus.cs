namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// default(MercuryTestStatus) is Design (0), not None.
    /// </summary>
    public enum MercuryTestStatus : int
    {
        Design = 0,           // Currently being edited, not ready for running
        Scheduled = 1,        // Ready for running, but not running yet
        Running = 2,           // Start was executed, but still need completion and/ restart
        Incomplete = 3,           // Data saved, but ended short of completion
        Completed = 4,        // Ended successfully
        History = 5,          // A calc test - no executable data
        /// <summary>
        /// None is 6, not 0.
        /// </summary>
        None = 6,           // Default value of MTD
		/// <summary>
		/// CalibrationSetup is 7 and comes after None.
		/// </summary>
		CalibrationSetup = 7
    }
}
