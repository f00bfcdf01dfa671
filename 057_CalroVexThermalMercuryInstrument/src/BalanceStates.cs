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
        Balanced = Stable,
    }
}
