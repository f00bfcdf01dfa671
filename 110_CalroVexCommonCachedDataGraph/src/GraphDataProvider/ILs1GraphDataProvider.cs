/*
 * Declares a disposable source of graph points that callers can read by tick range, by index, or
 * at either end. It also exposes X, Y and Y2 bounds with a reset, a point count, a clear operation
 * and its settings.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.Common.CachedDataGraph.GraphDataProvider
{
    public interface ILs1GraphDataProvider : IDisposable
    {
        double MinX { get; }
        double MaxX { get; }
        double MinY { get; }
        double MaxY { get; }
        double MinY2 { get; }
        double MaxY2 { get; }

        void ResetMinMaxXY();

        GraphDataPoint GetDataPoint(long startTicks);

        List<GraphDataPoint> GetDataPointRange(long startTicks, long endTicks);
        GraphDataPoint GetPoint(long index);

        List<GraphDataPoint> GetDataPoints(long index, long count);

        GraphDataPoint GetLastDataPoint();

        GraphDataPoint GetFirstDataPoint();

        long GetCount();

        void Clear();

        Ls1GraphDataProviderSettings Settings { get; }
    }
}
