using System;
using System.Collections.Generic;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentElectroForce;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    /// <summary>
    ///     Apex wrapper for PlottingDataSource that implements:
    ///         Plot XAxis Windowing: For each plot display the max 50000 points. Initially this will be the last
    ///         50000 points. The user can pan / zoom and adjust this range.
    ///         Compute YAxis : Only used the cached point (current window in x-axis) for the y-axis scale calculation.
    /// </summary>
    public class ApexPlottingDataSource : IPlottingDataSource, ITransactionable
    {
        private Func<IResultsMatrix> _getWrappedDataSource;
        private readonly INotifyable2 _logger;
        private readonly int _dataWindowPointCountLimit;
        private readonly Func<bool> _isLive;

        /// <summary>
        /// A missing gate counts as live, so windowing is on unless a caller passes a delegate that
        /// returns false.
        /// </summary>
        private bool IsLive => _isLive?.Invoke() ?? true;

        /// <summary>
        ///     Per-xAxisColumnIndex cache of the most recent x-window range invocation.
        ///     Lets CachePoints place its bounded window over the same range as the
        ///     paired yToXScale recompute. Entry removed when a fallback path invokes
        ///     the inner PDS.
        /// </summary>
        private readonly Dictionary<int, (int startIndex, int endIndexInclusive, int totalPointCount, DoubleRange xRange)> _xAxisWindowCache =
            new Dictionary<int, (int, int, int, DoubleRange)>();

        /// <summary>
        ///     Only the limiting factor denoted by dataWindowPointCount should be used by the constructor.
        ///     isLive indicates whether the current test is a live run and is used as a gate for all
        ///     windowing behavior. This defaults to true per the current live-run invariants;
        ///     unit tests which need to exercise multi-pass behavior over precomputed tests must
        ///     set this to false.
        /// </summary>
        /// <param name="getWrappedDataSource">Getter for the wrapped results matrix object</param>
        /// <param name="logger">Apex logger instance</param>
        /// <param name="dataWindowPointCountLimit">Limiting factor for cached point within the x-range specified</param>
        /// <param name="isLive">Gate for temporary override when running unit tests with precomputed results</param>
        public ApexPlottingDataSource(Func<IResultsMatrix> getWrappedDataSource, INotifyable2 logger,
            int dataWindowPointCountLimit = 50000, Func<bool> isLive = null)
        {
            // This is called first so that a null getter throws before any other field is set.
            UpdateDataDelegate(getWrappedDataSource);
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _dataWindowPointCountLimit = dataWindowPointCountLimit;
            _isLive = isLive;
        }

        /// <summary>
        ///     Calculate the max and min boundaries for the x-axis
        ///     * Does not include cached points
        /// </summary>
        /// <param name="mainAxisResultsVariableIndex"></param>
        /// <param name="otherAxisResultsVariableIndex"></param>
        /// <param name="valueOffset"></param>
        /// <param name="cachedNumberOfPoints"></param>
        /// <param name="bufferSize"></param>
        /// <param name="ignoreHidden"></param>
        /// <param name="isLogScale"></param>
        /// <param name="isAbsoluteScale"></param>
        /// <param name="convertBeforeChecking"></param>
        /// <param name="otherIsLogScale"></param>
        /// <param name="otherIsAbsoluteScale"></param>
        /// <param name="doDisplayFlags"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayMainAxis"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayOtherAxis"></param>
        /// <param name="hideInvalidPoints"></param>
        /// <param name="flagInfinity"></param>
        /// <param name="valueRange"></param>
        public void FindRangeXAxis(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange)
        {
            // Only the number of points past the offset is checked against the logging limit.
            var pointCount = cachedNumberOfPoints - valueOffset;
            if (ExceededExpectedCountRange(pointCount))
            {
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50020,
                    $"{nameof(FindRangeXAxis)}: point count {pointCount} over limit {_dataWindowPointCountLimit}.");
            }
            _getWrappedDataSource().FindRangeXAxis(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex,
                valueOffset, cachedNumberOfPoints, bufferSize, ignoreHidden, isLogScale, isAbsoluteScale,
                convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale, doDisplayFlags,
                applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis,
                hideInvalidPoints, flagInfinity, ref valueRange);
        }
        /// <summary>
        /// The test is strict: a count exactly equal to the limit is not windowed.
        /// </summary>
        private bool AboveWindowingThreshold(int totalPointCount) => totalPointCount > _dataWindowPointCountLimit;

        private bool XAxisIsOrdered(int mainAxisResultsVariableIndex)
        {
            // Known, basic limitation: this statement will need to be revisited if we
            // add additional monotonic x-shafts.
            var xShaft = _getWrappedDataSource().GetVariable(mainAxisResultsVariableIndex);
            // This compares the variable identifier, not the data. Any other x variable is treated
            // as unordered and is never windowed.
            return xShaft == ElectroForceVariableConstants.AxialCount || xShaft == VariableConstants.ExperimentTimeSeconds;
        }

        /// <summary>
        ///     Calculate the max and min boundaries for the y-axis
        ///     * Does not include cached points
        /// </summary>
        /// <param name="mainAxisResultsVariableIndex"></param>
        /// <param name="otherAxisResultsVariableIndex"></param>
        /// <param name="valueOffset"></param>
        /// <param name="cachedNumberOfPoints"></param>
        /// <param name="bufferSize"></param>
        /// <param name="ignoreHidden"></param>
        /// <param name="isLogScale"></param>
        /// <param name="isAbsoluteScale"></param>
        /// <param name="convertBeforeChecking"></param>
        /// <param name="otherIsLogScale"></param>
        /// <param name="otherIsAbsoluteScale"></param>
        /// <param name="doDisplayFlags"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayMainAxis"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayOtherAxis"></param>
        /// <param name="hideInvalidPoints"></param>
        /// <param name="flagInfinity"></param>
        /// <param name="valueRange"></param>
        public void FindRangeYAxis(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange)
        {
            var pointCount = cachedNumberOfPoints - valueOffset;
            if (ExceededExpectedCountRange(pointCount))
            {
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50020,
                    $"{nameof(FindRangeYAxis)}: point count {pointCount} over limit {_dataWindowPointCountLimit}.");
            }
            _getWrappedDataSource().FindRangeYAxis(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex,
                valueOffset, cachedNumberOfPoints, bufferSize, ignoreHidden, isLogScale, isAbsoluteScale,
                convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale, doDisplayFlags,
                applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis,
                hideInvalidPoints, flagInfinity, ref valueRange);
        }


        /// <summary>
        ///     Handles the initial caching before the axes are created.
        /// </summary>
        /// <param name="columnIndexX"></param>
        /// <param name="columnIndexY"></param>
        /// <param name="ignoreHidden"></param>
        /// <param name="startIndex"></param>
        /// <param name="numberOfPointsToCache"></param>
        /// <param name="bufferSize"></param>
        /// <param name="helper"></param>
        /// <param name="hideInvalidPoints"></param>
        /// <param name="convertDataToDisplay"></param>
        /// <param name="onPositionsCached"></param>
        /// <param name="hasAxes"></param>
        /// <param name="beforePositionsCached"></param>
        /// <param name="shallowCloneXValues"></param>
        /// <param name="shallowCloneYValues"></param>
        public void CachePoints(
            int columnIndexX,
            int columnIndexY,
            bool ignoreHidden,
            int startIndex,
            int numberOfPointsToCache,
            int bufferSize,
            ICacheHelper helper,
            Func<bool> hideInvalidPoints,
            Action<int, double[], double[]> convertDataToDisplay,
            Action<int> onPositionsCached,
            Func<bool> hasAxes,
            Func<int, bool, int, double[], double[], bool[], bool> beforePositionsCached,
            Func<double[]> shallowCloneXValues,
            Func<double[]> shallowCloneYValues)
        {
            // The startIndex == 0 and matching totalPointCount tests make this path apply only to
            // a first full cache of the same point count that RecalculateXAxisScale just windowed.
            // A later or partial cache takes the fallback.
            if (_xAxisWindowCache.TryGetValue(columnIndexX, out var cached)
                && cached.totalPointCount == numberOfPointsToCache
                && startIndex == 0)
            {
                // The paired yToXScale recompute already recognized this column as
                // oversized and cached a window — place the x-cache over exactly
                // that window. Never call FallbackCachePoints on this path: its
                // bounded cache capacity would grow the arrays to the full store.
                var lower = cached.startIndex;
                // The window bounds are inclusive, so the count adds one. A cached window of
                // 50000..99999 gives 50000 points.
                var count = cached.endIndexInclusive - lower + 1;
                LimitedCachePoints(columnIndexX, columnIndexY, ignoreHidden, bufferSize, helper, hideInvalidPoints,
                    convertDataToDisplay, onPositionsCached, hasAxes, beforePositionsCached, shallowCloneXValues,
                    shallowCloneYValues, lower, count);
                return;
            }
            FallbackCachePoints(columnIndexX, columnIndexY, ignoreHidden, startIndex, numberOfPointsToCache, bufferSize,
                helper, hideInvalidPoints, convertDataToDisplay, onPositionsCached, hasAxes, beforePositionsCached,
                shallowCloneXValues, shallowCloneYValues);
        }

        private void LimitedCachePoints(
            int columnIndexX,
            int columnIndexY,
            bool ignoreHidden,
            int bufferSize,
            ICacheHelper helper,
            Func<bool> hideInvalidPoints,
            Action<int, double[], double[]> convertDataToDisplay,
            Action<int> onPositionsCached,
            Func<bool> hasAxes,
            Func<int, bool, int, double[], double[], bool[], bool> beforePositionsCached,
            Func<double[]> shallowCloneXValues,
            Func<double[]> shallowCloneYValues,
            int lowerIndex,
            int pointsToCache)
        {
            if (ExceededExpectedCountRange(pointsToCache))
            {
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50020,
                    $"{nameof(LimitedCachePoints)}: point count {pointsToCache} over limit {_dataWindowPointCountLimit}.");
            }
            _getWrappedDataSource().CachePoints(columnIndexX, columnIndexY, ignoreHidden, lowerIndex, pointsToCache,
                bufferSize, helper, hideInvalidPoints, convertDataToDisplay, onPositionsCached, hasAxes,
                beforePositionsCached, shallowCloneXValues, shallowCloneYValues);
        }

        /// <summary>
        /// Logging fires only above twice the limit. With the default of 50000, a count of 100001
        /// logs and 100000 does not. The log entry only reports; the request still goes ahead.
        /// </summary>
        private bool ExceededExpectedCountRange(int pointsToCache) => pointsToCache > 2 * _dataWindowPointCountLimit;

        private void FallbackCachePoints(
            int columnIndexX,
            int columnIndexY,
            bool ignoreHidden,
            int startIndex,
            int numberOfPointsToCache,
            int bufferSize,
            ICacheHelper helper,
            Func<bool> hideInvalidPoints,
            Action<int, double[], double[]> convertDataToDisplay,
            Action<int> onPositionsCached,
            Func<bool> hasAxes,
            Func<int, bool, int, double[], double[], bool[], bool> beforePositionsCached,
            Func<double[]> shallowCloneXValues,
            Func<double[]> shallowCloneYValues)
        {
            // Exceptionally hard to understand or debug the left / right axis issues that
            // happen when we don't have either a good test suite or presence in code or logging.
            // The cost of emitting an extra line is low to catch exceptionally difficult to
            // reproduction and intricate false positives.
            if (ExceededExpectedCountRange(numberOfPointsToCache))
            {
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50020,
                    $"{nameof(FallbackCachePoints)}: point count {numberOfPointsToCache} over limit {_dataWindowPointCountLimit}.");
            }
            _getWrappedDataSource().CachePoints(columnIndexX, columnIndexY, ignoreHidden, startIndex,
                numberOfPointsToCache, bufferSize, helper, hideInvalidPoints, convertDataToDisplay, onPositionsCached,
                hasAxes, beforePositionsCached, shallowCloneXValues, shallowCloneYValues);
        }


        /// <summary>
        ///     CachePoints for when the axes now have values. Cache just the visible points.
        /// </summary>
        /// <param name="columnIndexX"></param>
        /// <param name="columnIndexY"></param>
        /// <param name="xScale"></param>
        /// <param name="yScale"></param>
        /// <param name="ignoreHidden"></param>
        /// <param name="startIndex"></param>
        /// <param name="numberOfPointsToCache"></param>
        /// <param name="bufferSize"></param>
        /// <param name="helper"></param>
        /// <param name="hideInvalidPoints"></param>
        /// <param name="convertDataToDisplay"></param>
        /// <param name="onPositionsCached"></param>
        /// <param name="hasAxes"></param>
        /// <param name="beforePositionsCached"></param>
        /// <param name="shallowCloneXValues"></param>
        /// <param name="shallowCloneYValues"></param>
        public void CachePoints(
            int columnIndexX,
            int columnIndexY,
            DoubleRange xScale,
            DoubleRange yScale,
            bool ignoreHidden,
            int startIndex,
            int numberOfPointsToCache,
            int bufferSize,
            ICacheHelper helper,
            Func<bool> hideInvalidPoints,
            Action<int, double[], double[]> convertDataToDisplay,
            Action<int> onPositionsCached,
            Func<bool> hasAxes,
            Func<int, bool, int, double[], double[], bool[], bool> beforePositionsCached,
            Func<double[]> shallowCloneXValues,
            Func<double[]> shallowCloneYValues)
        {
            AppendPointsToCachedCurve(columnIndexX, columnIndexY, xScale, yScale, ignoreHidden, startIndex,
                numberOfPointsToCache, bufferSize, helper, hideInvalidPoints, convertDataToDisplay, onPositionsCached,
                hasAxes, beforePositionsCached, shallowCloneXValues, shallowCloneYValues);
        }

        /// <summary>
        ///     Inherited ITransactionable methods
        ///     Pass through to the inner plotting data source.
        /// </summary>
        /// <returns></returns>
        public int StartTransaction()
        {
            // Transactions are passed through to the store returned by the current getter. If
            // UpdateDataDelegate swaps the store between StartTransaction and EndTransaction, the
            // two calls reach different stores.
            return _getWrappedDataSource().StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeOut, int milliSeconds)
        {
            return _getWrappedDataSource().StartTransaction(exceptionOnTimeOut, milliSeconds);
        }

        public int EndTransaction()
        {
            return _getWrappedDataSource().EndTransaction();
        }

        /// <summary>
        ///     Full manifest methods
        /// </summary>
        /// <param name="mainAxisResultsVariableIndex"></param>
        /// <param name="otherAxisResultsVariableIndex"></param>
        /// <param name="valueOffset"></param>
        /// <param name="cachedNumberOfPoints"></param>
        /// <param name="bufferSize"></param>
        /// <param name="ignoreHidden"></param>
        /// <param name="isLogScale"></param>
        /// <param name="isAbsoluteScale"></param>
        /// <param name="convertBeforeChecking"></param>
        /// <param name="otherIsLogScale"></param>
        /// <param name="otherIsAbsoluteScale"></param>
        /// <param name="doDisplayFlags"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayMainAxis"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayOtherAxis"></param>
        /// <param name="hideInvalidPoints"></param>
        /// <param name="flagInfinity"></param>
        /// <param name="valueRange"></param>
        public void FindRangeXAxis_GetRangeForScaleIsValid(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange)
        {
            // No gating, passthrough.
            _getWrappedDataSource().FindRangeXAxis_GetRangeForScaleIsValid(mainAxisResultsVariableIndex,
                otherAxisResultsVariableIndex, valueOffset, cachedNumberOfPoints, bufferSize, ignoreHidden, isLogScale,
                isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale, doDisplayFlags,
                applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis,
                hideInvalidPoints, flagInfinity, ref valueRange);
        }

        public void FindRangeYAxis_GetRangeForScaleIsValid(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange)
        {
            // No gating, passthrough.
            _getWrappedDataSource().FindRangeYAxis_GetRangeForScaleIsValid(mainAxisResultsVariableIndex,
                otherAxisResultsVariableIndex, valueOffset, cachedNumberOfPoints, bufferSize, ignoreHidden, isLogScale,
                isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale, doDisplayFlags,
                applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis,
                hideInvalidPoints, flagInfinity, ref valueRange);
        }

        public void RecalculateXAxisScale(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int totalPointCount,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange)
        {
            // Only a full recompute (offset 0) or a no-op (offset equal to the count) is
            // supported. Any partial offset is reset to 0, so the whole range is scanned.
            if (valueOffset != 0 && valueOffset != totalPointCount)
            {
                // Test Harness does not use this WM_ message. Defensive programming only.
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50022,
                    $"{nameof(RecalculateXAxisScale)}: unsupported partial range (vo: {valueOffset}, tpc: {totalPointCount}); " +
                    "recomputing from scratch.");
                valueOffset = 0;
            }

            // Use a x-windowed approach, judging on the range of the main/x-axis variable index,
            // if the point count is over our defined limit.
            if (ShouldWindowRange(mainAxisResultsVariableIndex, totalPointCount) && IsLive)
            {
                // A new window is computed only when nothing is cached or the store has grown.
                // Otherwise the same range is returned, so repeated rescales at one point count
                // keep the user's range unchanged.
                if (!_xAxisWindowCache.TryGetValue(mainAxisResultsVariableIndex, out var cached)
                    || totalPointCount > cached.totalPointCount)
                {
                    valueRange = CacheRecentXWindow(mainAxisResultsVariableIndex, totalPointCount, valueRange);
                }
                else
                {
                    // Reuse the x-window already cached for this variable index at this point count.
                    var cachedRange = cached.xRange;
                    valueRange = cachedRange;
                }
            }
            else
            {
                // The entry is removed so CachePoints does not later place a window over data this
                // path scaled in full.
                _xAxisWindowCache.Remove(mainAxisResultsVariableIndex);
                valueRange = FallbackFindRangeXAxis_CalculateScale(mainAxisResultsVariableIndex,
                    otherAxisResultsVariableIndex, valueOffset, totalPointCount, bufferSize, ignoreHidden, isLogScale,
                    isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale, doDisplayFlags,
                    applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis,
                    hideInvalidPoints, flagInfinity, valueRange);
            }
        }

        private DoubleRange FallbackFindRangeXAxis_CalculateScale(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int totalPointCount,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            DoubleRange valueRange)
        {
            // Exceptionally hard to understand or debug the left / right axis issues that
            // happen when we don't have either a good test suite or presence in code or logging.
            // The cost of emitting an extra line is low to catch exceptionally difficult to
            // reproduction and intricate false positives.
            if (ExceededExpectedCountRange(totalPointCount))
            {
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50020,
                    $"{nameof(FallbackFindRangeXAxis_CalculateScale)}: point count {totalPointCount} over limit {_dataWindowPointCountLimit}.");
            }
            _getWrappedDataSource().RecalculateXAxisScale(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex,
                valueOffset, totalPointCount, bufferSize, ignoreHidden, isLogScale, isAbsoluteScale,
                convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale, doDisplayFlags,
                applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis,
                hideInvalidPoints, flagInfinity, ref valueRange);
            return valueRange;
        }

        private bool ShouldWindowRange(int mainAxisResultsVariableIndex, int totalPointCount)
        {
            return AboveWindowingThreshold(totalPointCount) && XAxisIsOrdered(mainAxisResultsVariableIndex);
        }

        /// <summary>
        ///     Reads the max and min of the final window of mainAxisResultsVariableIndex,
        ///     sorts a valid (ordered) range, stores it alongside the window indices in
        ///     _xAxisWindowCache, and returns the sorted range. Any existing cache
        ///     for this variable index is overwritten.
        /// </summary>
        private DoubleRange CacheRecentXWindow(int mainAxisResultsVariableIndex, int totalPointCount,
            DoubleRange valueRange)
        {
            var endIndex = totalPointCount - 1;
            // This keeps the last _dataWindowPointCountLimit points. With 120000 points and a
            // limit of 50000 the window is 70000..119999. Math.Max stops it going negative when
            // the total is below the limit.
            var startIndex = Math.Max(0, totalPointCount - _dataWindowPointCountLimit);
            var dataSource = _getWrappedDataSource();
            // The minimum and maximum are read only at the window ends. That is valid only because
            // the x column is monotonic; Order() then swaps them if the column decreases.
            var valueMax = dataSource.GetDouble(mainAxisResultsVariableIndex, endIndex);
            var valueMin = dataSource.GetDouble(mainAxisResultsVariableIndex, startIndex);
            valueRange.Max = valueMax;
            valueRange.Min = valueMin;
            valueRange.Order();

            // The total point count is stored with the window so that later calls can tell whether
            // the store has grown since the window was taken.
            _xAxisWindowCache[mainAxisResultsVariableIndex] =
                (startIndex, endIndex, totalPointCount, valueRange);

            return valueRange;
        }

        /// <summary>
        ///     Populate _xAxisWindowCache for xAxisVariableIndex if it isn't already valid.
        ///     No-op when an entry of the same or greater length already exists.
        /// </summary>
        private void EnsureXWindowCached(int xAxisVariableIndex, int totalPointCount)
        {
            // An entry is reused whenever the store has not grown past its recorded count. An
            // existing window is never shrunk or rebuilt for a smaller count.
            if (_xAxisWindowCache.TryGetValue(xAxisVariableIndex, out var existing)
                && totalPointCount <= existing.totalPointCount)
            {
                return;
            }

            if (ShouldWindowRange(xAxisVariableIndex, totalPointCount))
            {
                // The returned range is discarded; only the cache entry is needed here.
                // DoubleRange.Undefined serves as the starting value that CacheRecentXWindow
                // overwrites.
                CacheRecentXWindow(xAxisVariableIndex, totalPointCount, DoubleRange.Undefined);
            }
        }


        public void RecalculateYAxisScale(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int totalPointCount,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange)
        {
            if (valueOffset != 0 && valueOffset != totalPointCount)
            {
                // Test Harness does not use this WM_ message. Defensive programming only.
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50022,
                    $"{nameof(RecalculateYAxisScale)}: unsupported partial range (vo: {valueOffset}, tpc: {totalPointCount}); recomputing from scratch.");
                valueOffset = 0;
            }

            // If the point count is below the threshold do not use window.
            if (AboveWindowingThreshold(totalPointCount) && IsLive)
            {
                var args = new FindRangeArgs
                {
                    ignoreHidden = ignoreHidden,
                    isLogScale = isLogScale,
                    isAbsoluteScale = isAbsoluteScale,
                    convertBeforeChecking = convertBeforeChecking,
                    otherIsLogScale = otherIsLogScale,
                    otherIsAbsoluteScale = otherIsAbsoluteScale,
                    doDisplayFlags = doDisplayFlags,
                    applyShiftFactorAndConvertToDisplayMainAxis = applyShiftFactorAndConvertToDisplayMainAxis,
                    applyShiftFactorAndConvertToDisplayOtherAxis = applyShiftFactorAndConvertToDisplayOtherAxis,
                    hideInvalidPoints = hideInvalidPoints,
                    flagInfinity = flagInfinity
                };

                // The YAxis stats + trim are computed over the x-window cached for the
                // OtherAxis variable when one exists at this point count; otherwise it
                // falls back to an unbounded scan.
                // CacheRecentXWindow returns the exact (startIndex, endIndex) window the
                // x-side CachePoints caches. Passing that same window into
                // LimitedFindRangeYAxis_CalculateScale makes the YAxis scan produce a
                // stat that is consistent with the points the renderer will draw.
                EnsureXWindowCached(otherAxisResultsVariableIndex, totalPointCount);
                if (_xAxisWindowCache.TryGetValue(otherAxisResultsVariableIndex, out var cached))
                {
                    valueRange = LimitedFindRangeYAxis_CalculateScale(mainAxisResultsVariableIndex,
                        otherAxisResultsVariableIndex, bufferSize, valueRange, args,
                        cached.startIndex, cached.endIndexInclusive);
                }
                else
                {
                    // Window doesn't warrant limiting even under the current cap, or a
                    // transient anomaly (OtherAxis variable index momentarily lagging the
                    // matrix on a create or delete storm). Fall back to the unbounded
                    // full-range scan.
                    valueRange = FallbackFindRangeYAxis_CalculateScaleArgs(mainAxisResultsVariableIndex,
                        otherAxisResultsVariableIndex, valueOffset, totalPointCount, bufferSize, valueRange, args);
                }
            }
            else
            {
                // If all points available, just use the wrapped function.
                _getWrappedDataSource().RecalculateYAxisScale(mainAxisResultsVariableIndex,
                    otherAxisResultsVariableIndex, valueOffset, totalPointCount, bufferSize, ignoreHidden,
                    isLogScale, isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale,
                    doDisplayFlags, applyShiftFactorAndConvertToDisplayMainAxis,
                    applyShiftFactorAndConvertToDisplayOtherAxis, hideInvalidPoints, flagInfinity, ref valueRange);
            }
        }

        private DoubleRange LimitedFindRangeYAxis_CalculateScale(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int bufferSize,
            DoubleRange valueRange,
            FindRangeArgs args,
            int startIndex,
            int endIndex)
        {
            var pointCount = endIndex - startIndex + 1;
            if (ExceededExpectedCountRange(pointCount))
            {
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50020,
                    $"{nameof(LimitedFindRangeYAxis_CalculateScale)}: point count {pointCount} over limit {_dataWindowPointCountLimit}.");
            }
            // Here the window's start and exclusive end (inclusive end plus one) are passed in the
            // positions the inner call names valueOffset and cachedNumberOfPoints.
            return _getWrappedDataSource().RecalculateYAxisScale(mainAxisResultsVariableIndex,
                otherAxisResultsVariableIndex,
                startIndex, endIndex + 1, bufferSize, args, valueRange);
        }

        private DoubleRange FallbackFindRangeYAxis_CalculateScaleArgs(int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int totalPointCount,
            int bufferSize,
            DoubleRange valueRange,
            FindRangeArgs args)
        {
            // Exceptionally hard to understand or debug the left / right axis issues that
            // happen when we don't have either a good test suite or presence in code or logging.
            // The cost of emitting an extra line is low to catch exceptionally difficult to
            // reproduction and intricate false positives.
            if (ExceededExpectedCountRange(totalPointCount))
            {
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50020,
                    $"{nameof(FallbackFindRangeYAxis_CalculateScaleArgs)}: point count {totalPointCount} over limit {_dataWindowPointCountLimit}.");
            }
            return _getWrappedDataSource().RecalculateYAxisScale(mainAxisResultsVariableIndex,
                otherAxisResultsVariableIndex,
                valueOffset, totalPointCount, bufferSize, args, valueRange);
        }

        public DoubleRange RecalculateYAxisScale(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            FindRangeArgs args,
            DoubleRange previousRange)
        {
            // No gating, passthrough.
            // Rely on RecalculateYAxisScale at higher level
            if (ExceededExpectedCountRange(cachedNumberOfPoints))
            {
                _logger.NotifyNoDialog(NotificationLevel.Level2, 50020,
                    $"{nameof(RecalculateYAxisScale)}: point count {cachedNumberOfPoints} over limit {_dataWindowPointCountLimit}.");
            }
            return _getWrappedDataSource().RecalculateYAxisScale(mainAxisResultsVariableIndex,
                otherAxisResultsVariableIndex,
                valueOffset, cachedNumberOfPoints, bufferSize, args, previousRange);
        }

        /// <summary>
        ///     Used by windowed caching and when a new store is made available.
        ///     Falls back to wrapping results matrix.
        /// </summary>
        /// <param name="getWrappedDataSource"></param>
        public void UpdateDataDelegate(Func<IResultsMatrix> getWrappedDataSource)
        {
            _getWrappedDataSource = getWrappedDataSource ?? throw new ArgumentNullException(nameof(getWrappedDataSource));
        }

        /// <summary>
        ///     Adds additional points to the cached curve. When the x-axis is ordered and the point count is
        ///     above the windowing threshold, only the points from the lower bound of the x-scale up to the
        ///     last available point are cached. In all other cases the requested points are cached as usual.
        /// </summary>
        /// <param name="columnIndexX"></param>
        /// <param name="columnIndexY"></param>
        /// <param name="xScale"></param>
        /// <param name="yScale"></param>
        /// <param name="ignoreHidden"></param>
        /// <param name="startIndex"></param>
        /// <param name="numberOfPointsToCache"></param>
        /// <param name="bufferSize"></param>
        /// <param name="helper"></param>
        /// <param name="hideInvalidPoints"></param>
        /// <param name="convertDataToDisplay"></param>
        /// <param name="onPositionsCached"></param>
        /// <param name="hasAxes"></param>
        /// <param name="beforePositionsCached"></param>
        /// <param name="shallowCloneXValues"></param>
        /// <param name="shallowCloneYValues"></param>
        public void AppendPointsToCachedCurve(
            int columnIndexX,
            int columnIndexY,
            DoubleRange xScale,
            DoubleRange yScale,
            bool ignoreHidden,
            int startIndex,
            int numberOfPointsToCache,
            int bufferSize,
            ICacheHelper helper,
            Func<bool> hideInvalidPoints,
            Action<int, double[], double[]> convertDataToDisplay,
            Action<int> onPositionsCached,
            Func<bool> hasAxes,
            Func<int, bool, int, double[], double[], bool[], bool> beforePositionsCached,
            Func<double[]> shallowCloneXValues,
            Func<double[]> shallowCloneYValues)
        {
            // Below the threshold, an unordered x axis or not live: cache everything as usual.
            if (!(ShouldWindowRange(columnIndexX, numberOfPointsToCache) && IsLive))
            {
                // Same as unmodified implementation - all other cases standard caching.
                FallbackCachePoints(columnIndexX, columnIndexY, ignoreHidden, startIndex, numberOfPointsToCache,
                    bufferSize, helper, hideInvalidPoints, convertDataToDisplay, onPositionsCached, hasAxes,
                    beforePositionsCached, shallowCloneXValues, shallowCloneYValues);
                return;
            }

            // Ordered series caching.
            var dataSource = _getWrappedDataSource();
            // The index is taken from the store's live PointCount rather than from
            // numberOfPointsToCache. Points appended since the request are therefore included up
            // to the newest one.
            var lowerIndex = FindLowIndex(dataSource, columnIndexX, xScale, dataSource.PointCount);
            // The cached span always runs to the last point in the store. Its size follows the
            // current x-scale minimum, not the window limit, so a wide zoom can cache more than
            // the limit.
            var pointsToCache = dataSource.PointCount - lowerIndex;

            LimitedCachePoints(columnIndexX, columnIndexY, ignoreHidden, bufferSize, helper, hideInvalidPoints,
                convertDataToDisplay, onPositionsCached, hasAxes, beforePositionsCached, shallowCloneXValues,
                shallowCloneYValues, lowerIndex, pointsToCache);
        }

        private static int FindLowIndex(IResultsMatrix dataSource, int columnIndexX, DoubleRange xScale,
            int totalPointCount)
        {
            var xVarGuid = dataSource.GetVariable(columnIndexX);
            // This list must stay identical to the one in XAxisIsOrdered. If a variable is added
            // in one place only, windowing will either throw here or silently skip.
            if (xVarGuid != ElectroForceVariableConstants.AxialCount &&
                xVarGuid != VariableConstants.ExperimentTimeSeconds)
            {
                // Binary search is only meaningful over a monotonic column. Reaching this with any
                // other variable means the ShouldWindowRange gate and this check have diverged.
                throw new ArgumentException($"Invalid windowing variable: {xVarGuid}.");
            }
            return BinarySearchLowerBound(dataSource, columnIndexX, xScale.Min, totalPointCount);
        }

        /// <summary>
        ///     Returns the index of the point just *before* the first element
        ///     greater than or equal to the minimum provided.
        /// </summary>
        private static int BinarySearchLowerBound(IResultsMatrix dataSource, int columnIndex, double target,
            int totalPointCount)
        {
            // An empty column has no element to read. Returning 0 makes the caller cache zero
            // points from index 0.
            if (totalPointCount == 0)
            {
                return 0;
            }
            // The loop narrows [low, high] to the first index whose value is >= target. This
            // relies on the column being non-decreasing, which the caller only assumes for the two
            // ordered x variables.
            int low = 0, high = totalPointCount - 1;
            while (low < high)
            {
                // low + (high - low) / 2 cannot overflow int the way (low + high) / 2 can on very
                // large point counts.
                var mid = low + ((high - low) / 2);
                if (dataSource.GetDouble(columnIndex, mid) < target)
                    low = mid + 1;
                else
                    high = mid;
            }
            // If low points to a value greater than the target - step back one, unless the first point in a cached set.
            return dataSource.GetDouble(columnIndex, low) < target ? low : Math.Max(0, low - 1);
        }
    }
}
