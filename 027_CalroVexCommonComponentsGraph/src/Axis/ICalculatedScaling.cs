/*
 * Read-only result of a scale calculation: min, max, ticks and ranges, with only InitialValues
 * writable. GetCachedMin and GetCachedMax take IncludeOffset.No or Yes to pick the form without or
 * with the offset.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface ICalculatedScaling
    {
        double[] GetTickValues(bool inScale);
        double[] GetDoubleTickValues(bool inScale);
        DoubleRange InitialValues { get; set; }
        bool LogScale { get; }
        double Max { get; }
        double Min { get; }
        double CachedRange { get; }
        double CachedOffset { get; }
        int NumberOfTickIntervals { get; }
        int NumberOfTicks { get; }
        double GetCachedMin(IncludeOffset doIncludeOffset);
        double GetCachedMax(IncludeOffset doIncludeOffset);
        DoubleRange ScaleRange { get; }
        DoubleRange DataRange { get; }
        double TickInterval { get; }
        bool NumberOfTickIntervalsSpecified { get; }
    }
}
