namespace CalroVex.ZenvoTor
{
    /// <summary>
    /// Instrument item ids of the JalraRix divider segments (see JalraRixInstrumentItemSegmentFactory).
    /// </summary>
    public enum SegmentIds : uint
    {
        JalraRixPrepEndSegment = 196640,
        JalraRixMeasure1Segment = 196641,
        JalraRixMeasure2Segment = 196642,
    }
}
