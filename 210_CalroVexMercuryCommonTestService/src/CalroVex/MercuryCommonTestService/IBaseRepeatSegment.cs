

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A segment that repeats a run of earlier segments.
    /// </summary>
    public interface IBaseRepeatSegment
    {
        int SegmentIndexRepeatingBackTo { get; }
    }
}
