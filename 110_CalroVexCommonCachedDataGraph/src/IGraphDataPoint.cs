/*
 * Describes one serializable graph point: an integer X with seconds and DateTime views of it, plus
 * Y and Y2 values.
 */
using CalroVex.Common.CachedDataSource;

namespace CalroVex.Common.CachedDataGraph
{
    public interface IGraphDataPoint : ISerializableObject
    {
        long X { get; }

        double SecondsX { get; }
        
        System.DateTime Time { get; }

        double Y { get; }
        double Y2 { get; }
    }
}
