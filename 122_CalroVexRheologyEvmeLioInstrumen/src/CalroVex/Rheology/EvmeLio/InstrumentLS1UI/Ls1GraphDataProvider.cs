/*
 * Keeps a file-backed cache of graph points for live LS1 data and serves them back by index or by
 * tick range. The constructor creates the cache file and subscribes to the event hub's
 * Ls1DataReceived event. If the file already holds data, it also restores the first and last
 * points. Each incoming Ls1Data batch becomes points: X is the experiment time in ticks, Y comes
 * from the settings' column, and Y2 comes from a second column or is double.MinValue. Each batch
 * widens the running min/max extents, raises a collection-ready event and is appended to the file.
 * Dispose detaches the handler and disposes the source.
 */
using System;
using System.Linq;
using CalroVex.Common.CachedDataGraph;
using CalroVex.Common.CachedDataGraph.GraphDataProvider;
using CalroVex.Common.CachedDataSource;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Search;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI
{
    public class Ls1GraphDataProvider : ILs1GraphDataProvider, IDisposable
    {
        private IDataSource<GraphDataPoint> _dataSource = null;
        private ILs1EventHub _eventHub;
        /// <summary>
        /// Copies of the first and last stored points, so the getters need not read the file; they
        /// are set on restore and on each append.
        /// </summary>
        private GraphDataPoint _firstDataPoint;

        private GraphDataPoint _lastDataPoint;
        /// <summary>
        /// Running extents over every point seen since the last ResetMinMaxXY; Clear does not reset
        /// them.
        /// </summary>
        private double _minX, _maxX, _minY, _maxY, _minY2, _maxY2;
        public Ls1GraphDataProviderSettings Settings { get; private set; }

        public double MinX => _minX;
        public double MaxX => _maxX;
        public double MinY => _minY;
        public double MaxY => _maxY;
        public double MinY2 => _minY2;
        public double MaxY2 => _maxY2;

        public Ls1GraphDataProvider(ILs1EventHub ls1EventHub, Ls1GraphDataProviderSettings settings, bool deleteExistingFile = true)
        {
            _eventHub = ls1EventHub;
            Settings = settings;

            string cacheFolder = System.IO.Path.Combine(App.Prefs.GetApplicationDataPath(ApplicationDataScope.ApplicationData),
                Strings.ApexFolder, Strings.CacheFolder);

            if (!System.IO.Directory.Exists(cacheFolder))
            {
                System.IO.Directory.CreateDirectory(cacheFolder);
            }

            // The GUID is appended straight onto the file name, so each provider gets its own
            // cache file.
            string cacheFile = System.IO.Path.Combine(cacheFolder, settings.CacheFilename) + Guid.NewGuid();

            // Only this point's WriteSize is used, to fix the width of each record in the file.
            GraphDataPoint defaultPoint = new GraphDataPoint(0, 0, double.MinValue);
            _dataSource = new FileCachedDataSource<GraphDataPoint>(cacheFile, defaultPoint.WriteSize, deleteExistingFile: deleteExistingFile);

            ResetMinMaxXY();
            Subscribe();

            // When a kept file already holds points, the first and last records are read back so
            // the getters can report them; the extents stay at their reset values.
            if (_dataSource?.Count > 0)
            {
                GraphDataPoint first = new GraphDataPoint();
                GraphDataPoint last = new GraphDataPoint();
                _dataSource?.Read(0, out first);
                _dataSource?.Read(_dataSource.Count - 1, out last);

                SetFirstDataPoint(first);
                SetLastDataPoint(last);
            }
        }

        public static Ls1GraphDataProvider Create(ILs1EventHub ls1EventHub, Ls1GraphDataProviderSettings settings, bool deleteExistingFile)
        {
            return new Ls1GraphDataProvider(ls1EventHub, settings, deleteExistingFile);
        }

        public GraphDataPoint GetDataPoint(long ticks)
        {
            // Search for a match first.
            long index = ModifiedBinarySearch.GetOffset(_dataSource, ticks, 0);

            // The initial values are replaced by the out read at the index the search returned for
            // ticks.
            GraphDataPoint point = new GraphDataPoint(double.MinValue, double.MinValue, double.MinValue);
            _dataSource.Read(index, out point);

            return point;
        }

        public System.Collections.Generic.List<GraphDataPoint> GetDataPointRange(long startTicks, long endTicks)
        {
            var graphPoints = new System.Collections.Generic.List<GraphDataPoint>();

            if (_dataSource != null)
            {
                long startIndex = 0;

                startIndex = ModifiedBinarySearch.GetOffset(_dataSource, startTicks, 0);
                // The end offset is searched from startIndex onward, and the difference is the
                // number of records to read; for example, a start of 100 and an end of 140 read 40
                // points.
                int count = (int)(ModifiedBinarySearch.GetOffset(_dataSource, endTicks, startIndex, 32, false) - startIndex);
                GraphDataPoint[] point = new GraphDataPoint[count];

                // ReadArray can return fewer points than requested, so only the first pointsRead
                // entries are kept.
                long pointsRead = _dataSource.ReadArray(startIndex, ref point, 0, count);
                graphPoints = new System.Collections.Generic.List<GraphDataPoint>(point.Take((int)pointsRead)).ToList();
            }

            return graphPoints;
        }

        /// <summary>
        /// Returns X and Y of the cached last point with Y2 forced to double.MinValue, so the
        /// second-axis value is not passed on; returns an empty point when there is no source.
        /// </summary>
        public GraphDataPoint GetLastDataPoint()
        {
            if (_dataSource == null)
            {
                // Return an empty point.
                return new GraphDataPoint();
            }

            // Return the last data point.
            return new GraphDataPoint(_lastDataPoint.X, _lastDataPoint.Y, double.MinValue);
        }

        /// <summary>
        /// Works like GetLastDataPoint, but for the cached first point.
        /// </summary>
        public GraphDataPoint GetFirstDataPoint()
        {
            if (_dataSource == null)
            {
                // Return an empty point.
                return new GraphDataPoint();
            }
            // Return the first data point.
            return new GraphDataPoint(_firstDataPoint.X, _firstDataPoint.Y, double.MinValue);
        }

        public void Clear()
        {
            // Empties the file only; the cached first and last points and the extents keep their
            // values until they are replaced.
            _dataSource?.Clear();
        }

        public void Dispose()
        {
            // Without this, the hub keeps a reference to the provider and keeps calling its
            // handler after the source is disposed.
            UnSubscribe();

            ((IDisposable)_dataSource)?.Dispose();
        }

        public System.Collections.Generic.List<GraphDataPoint> GetDataPoints(long index, long count)
        {
            GraphDataPoint[] points = new GraphDataPoint[count];
            System.Collections.Generic.List<GraphDataPoint> retList = new System.Collections.Generic.List<GraphDataPoint>();
            if (_dataSource != null)
            {
                // Reads up to count records starting at index; a short read near the end of the
                // file is trimmed below.
                var eventsRead = _dataSource.ReadArray(index, ref points, 0, (int)count);

                if (eventsRead < count)
                {
                    points = points.Take((int)eventsRead).ToArray();
                }

                retList = points.ToList();
            }

            return retList;
        }

        public long GetCount()
        {
            // Reports 0 when there is no source.
            return _dataSource?.Count ?? 0;
        }

        public GraphDataPoint GetPoint(long index)
        {
            GraphDataPoint point = new GraphDataPoint();

            if (_dataSource != null)
            {
                _dataSource.Read(index, out point);
            }

            return point;
        }

        /// <summary>
        /// Starting each maximum at MinValue and each minimum at MaxValue means the first reading
        /// sets both limits. Y2 limits are reset the same way.
        /// </summary>
        public void ResetMinMaxXY()
        {
            _maxX = double.MinValue;
            _minX = double.MaxValue;

            _maxY = double.MinValue;
            _minY = double.MaxValue;

            _maxY2 = double.MinValue;
            _minY2 = double.MaxValue;
        }

        private void SetFirstDataPoint(GraphDataPoint point)
        {
            _firstDataPoint = new GraphDataPoint(point.X, point.Y, point.Y2);
        }

        private void SetLastDataPoint(GraphDataPoint point)
        {
            _lastDataPoint = new GraphDataPoint(point.X, point.Y, point.Y2);
        }

        private void OnLs1DataReceived(object sender, Ls1Data e)
        {
            System.Collections.Generic.List<GraphDataPoint> graphPoints = new System.Collections.Generic.List<GraphDataPoint>();

            bool isy2axis = !string.IsNullOrEmpty(Settings.YAxis2Name);

            for (int i = 0; i < e.ExperimentTime.Count; i++)
            {
                // Converts seconds to ticks; for example, 1.5 s gives 15,000,000 ticks.
                long ticks = (long)(e.ExperimentTime[i] * TimeSpan.TicksPerSecond);
                // The default DateTime has zero ticks, so adding ticks to it returns the same
                // number, and X is the elapsed time in ticks.
                long xValue = new System.DateTime().AddTicks(ticks).Ticks;
                double y = e.Data[Settings.YAxisColumnIndex][i];
                // double.MinValue stands for "no second-axis value" when YAxis2Name is empty.
                double y2 = double.MinValue;

                if (isy2axis)
                {
                    y2 = e.Data[Settings.YAxis2ColumnIndex][i];
                }

                graphPoints.Add(new GraphDataPoint(xValue, y, y2));
                // The extents are widened here, point by point, because AddDataPointRange does not
                // update them.
                UpdateMinMaxXY(xValue, y, y2);
            }

            // Add as a range
            AddDataPointRange(graphPoints);
        }

        /// <summary>
        /// The single-point path records the first point if the file is empty and skips a point
        /// equal to the last stored record. Otherwise it updates the last point and extents, writes
        /// the point and raises PointDataReady.
        /// </summary>
        private void AddDataPoint(GraphDataPoint dataPoint)
        {
            if (_dataSource != null)
            {
                // Save first data point.
                if (_dataSource.Count == 0)
                {
                    SetFirstDataPoint(dataPoint);
                }

                // Prevent duplicates at the end of the file.
                if (_dataSource.Count > 0)
                {
                    GraphDataPoint lastPoint = GetPoint(_dataSource.Count - 1);

                    // Uses exact equality on all three values; a point that differs in any of them
                    // is written.
                    if (dataPoint.X == lastPoint.X && dataPoint.Y == lastPoint.Y && dataPoint.Y2 == lastPoint.Y2)
                    {
                        return;
                    }
                }

                // Save last data point.
                SetLastDataPoint(dataPoint);

                UpdateMinMaxXY(dataPoint.X, dataPoint.Y, dataPoint.Y2);

                _dataSource.Write(dataPoint);

                _eventHub?.RaisePointDataReady(dataPoint);
            }
        }

        /// <summary>
        /// Wraps a tick/value pair into a point with no second-axis value.
        /// </summary>
        private void AddDataPoint(long ticks, long value)
        {
            GraphDataPoint dataPoint = new GraphDataPoint(ticks, value, double.MinValue);

            AddDataPoint(dataPoint);
        }

        /// <summary>
        /// Unlike the single-point path, this does no duplicate check and no extent update; an
        /// empty list changes nothing.
        /// </summary>
        private void AddDataPointRange(System.Collections.Generic.List<GraphDataPoint> dataPoints)
        {
            if (dataPoints.Count > 0)
            {
                // Save first data point.
                if (_dataSource.Count == 0)
                {
                    SetFirstDataPoint(dataPoints[0]);
                }

                SetLastDataPoint(dataPoints[dataPoints.Count - 1]);

                // The collection-ready event is raised before the points are written to the file.
                _eventHub.RaisePointDataCollectionReady(dataPoints);
                _dataSource.Write(dataPoints.ToArray());
            }
        }

        private void Subscribe()
        {
            // Attached once, in the constructor; the matching detach is in UnSubscribe, which only
            // Dispose calls.
            _eventHub.Ls1DataReceived += OnLs1DataReceived;
        }

        private void UnSubscribe()
        {
            _eventHub.Ls1DataReceived -= OnLs1DataReceived;
        }

        private void UpdateMinMaxXY(double x, double y, double y2)
        {
            // For example, after a reset the first point with x = 5 sets both max and min to 5,
            // and a next point with x = 3 lowers only the min to 3.
            if (x > _maxX)
            {
                _maxX = x;
            }

            if (x < _minX)
            {
                _minX = x;
            }

            if (y > _maxY)
            {
                _maxY = y;
            }

            if (y < _minY)
            {
                _minY = y;
            }

            if (y2 > _maxY2)
            {
                _maxY2 = y2;
            }

            if (y2 < _minY2)
            {
                _minY2 = y2;
            }
        }

        private class Strings
        {
            /// <summary>
            /// Folder names, APEX and then GraphCache, under the application data path where cache
            /// files are created.
            /// </summary>
            public const string ApexFolder = "APEX";
            public const string CacheFolder = "GraphCache";
        }
    }
}
