/*
 * Read-only sub-tick values: whether shown, plus an interval count or size.
 */
namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface ISubTickSettings
    {
        bool Displayed { get; }
        int SubTickIntervalCount { get; }
        double SubTickInterval { get; }
        bool TickIntervalCountSpecified { get; }
    }
}
