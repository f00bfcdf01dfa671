using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// A calculated axis scale: its limits, the tick interval and the number of tick intervals
    /// between the limits.
    /// </summary>
    internal class ScalingInfo
    {
        public ScalingInfo(DoubleRange range, double tickInterval, int numberOfTickIntervals)
            : this(range.Min, range.Max, tickInterval, numberOfTickIntervals)
        {
        }

        public ScalingInfo(double min, double max, double tickInterval, int numberOfTickIntervals)
        {
            Min = min;
            Max = max;
            TickInterval = tickInterval;
            NumberOfTickIntervals = numberOfTickIntervals;
        }

        public double Min { get; set; }

        public double Max { get; set; }

        public double TickInterval { get; set; }

        public int NumberOfTickIntervals { get; set; }
    }
}
