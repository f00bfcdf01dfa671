namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// The values are implicit from 0. Inserting a member shifts every later value.
    /// </summary>
    public enum MercuryStandardType : int
    {
        MercuryTemperatureKCell = 0,
        MercuryHeatCp,
        RuboTemperature,
        MercuryCTE,
        MercuryHumidityVerification,
    }
}
