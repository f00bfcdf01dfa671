namespace CalroVex.InstrumentMercuryDSC
{
    /// <summary>
    /// Ids of DSC instrument segments, the ids the segment classes give their base.
    /// </summary>
    public enum InstrumentSegmentTypesDsc : uint
    {
        /// <summary>
        /// The air cool segment (MercuryAirCoolSegment).
        /// </summary>
        DSCSegment_AirCool = 0x00030010,
    }
}
