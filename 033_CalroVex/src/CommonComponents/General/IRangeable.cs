/*
 * Reports six bounds in one call: the overall, positive-only and absolute minimum and maximum.
 */
namespace CalroVex.CommonComponents.General
{
    public interface IRangeable
    {
        void GetRanges(
            out double min,
            out double max,
            out double minPositive,
            out double maxPositive,
            out double minAbsolute,
            out double maxAbsolute);
    }
}
