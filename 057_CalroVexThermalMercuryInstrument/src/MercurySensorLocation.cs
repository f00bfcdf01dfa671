namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// The values are implicit, from Sample = 0 to UnSet = 4.
    /// </summary>
    public enum MercurySensorLocation
    {
        Sample,
        Reference,
        SampleB,
        SampleC,
        UnSet,
        Front
    }
}
