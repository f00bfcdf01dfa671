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
        COOL = 4,
        Close = 5,
        HEAT = 6,
        IDLE = 7,
        Idle = 8,
        Open = 9,
        Stop = 10,
        SupportDetect = 11,
        // Values of our own choosing for the motion states the SA and SDT nodes name
        Moving = 12,
        UNINITIALIZED = 13,
    }
}
