namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Stopped is 0 and is the default value.
    /// </summary>
    public enum MercuryMotionState
    {
        Stopped = 0,
        Opening = 1,
        Closing = 2,
        Homing  = 3,
    }
}
