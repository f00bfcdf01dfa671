/*
 * Read-only tick values: interval count or size, and a label offset.
 */
namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface ITickSettings
    {
        bool TickIntervalCountSpecified { get; }
        int TickIntervalCount { get; }
        double TickInterval { get; }
        double LabelOffset { get; }
    }
}
