namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    /// <summary>
    /// Ramp types of the zones the SDT calibration transforms write; the value is of our own
    /// choosing.
    /// </summary>
    public enum RampType
    {
        General = 0,
    }
}
