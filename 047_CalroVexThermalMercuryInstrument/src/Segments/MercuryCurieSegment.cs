namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    /// <summary>
    /// Defaults of the Curie calibration ramp the TGA Curie procedure builds when none are given.
    /// The values are of our own choosing: a 10 °C/min ramp from room temperature (25 °C) up to
    /// 1000 °C, which spans the Curie points of the usual reference metals.
    /// </summary>
    public static class MercuryCurieSegment
    {
        public const float DefaultRampRate = 10f;
        public const float DefaultLowerBoundTemperature = 25f;
        public const float DefaultUpperBoundTemperature = 1000f;
    }
}
