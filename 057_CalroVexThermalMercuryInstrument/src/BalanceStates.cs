namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Summary description for BalanceState.
    /// </summary>
    public enum BalanceStates
    {
        /// <summary>
        /// The railed states indicate that the reading is at one end of its range.
        /// </summary>
        Stabilizing = 0,
        Stable,
        PositiveRailed,
        NegativeRailed,
        Autozero = 4,
        Hanging = 5,
        HangingWithHook = 6,
        Over = 7,
        Unknown = 8,
        FaultsDetected = 9,
        // States of the SA balance (SA FEP node); values of our own choosing, numbered on.
        StartupInProcess = 10,
        ShutDownInProcess = 11,
        ShutDown = 12,
        Running = 13,
        Balanced = Stable,
    }
}
