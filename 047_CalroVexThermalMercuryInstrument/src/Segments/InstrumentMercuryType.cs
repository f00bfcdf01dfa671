namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    /// <summary>
    /// Ids of the common Mercury segments, the same ids MercuryInstrumentItemSegmentFactory maps
    /// back to segments.
    /// </summary>
    public static class InstrumentMercuryType
    {
        public const uint MercuryRepeatSegment = 0x00030000;
        public const uint MercuryDataOnOffSegment = 0x00030001;
        public const uint MercurySampleIntervalSegment = 0x00030002;
        public const uint MercuryDataMarkSegment = 0x00030003;
        public const uint MercuryEquilibrateSegment = 0x00030005;
        public const uint MercuryRampSegment = 0x00030006;
    }
}
