namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// RampAmountType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum RampAmountType
    {
        Cycles = 0,
        Rate = 1,
        Time = 2,
    }
}
