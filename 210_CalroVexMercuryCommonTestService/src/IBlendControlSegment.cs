namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Segment that controls a blend and ends at a given percentage.
    /// </summary>
    public interface IBlendControlSegment
    {
        /// <summary>
        /// This is the blend percentage at which the segment ends.
        /// </summary>
        float EndPercent { get; }
    }
}
