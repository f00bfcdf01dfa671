namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Segment ids of results zones. RampData is the id the transformations look for to find the
    /// ramp zone (0x30006, as in MercuryTransformationBase.GetRampZone).
    /// </summary>
    public enum SegmentStateId : uint
    {
        RampData = 0x00030006,
    }
}
