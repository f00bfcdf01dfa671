using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Variables;

using CalroVex.CommonComponents.General;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Caches the pixel positions of a range of points in the actual results matrix
    /// </summary>
    /// <remarks>
    /// <para>The cache consists of the GraphResultsMatrixCachedPositions class, and currently holds two things:</para>
    /// <para>1. A GraphResultsMatrixCachedPositions class which is updated when pixel positions are first read from the data.</para>
    /// <para>2. The range of cached positions. This is limited in terms of size: currently the cache is only capable of holding the two ranges of integers, and floats associated with printing and zooming.</para>
    /// </remarks>
    public class GraphResultsMatrixCache : IDisposable
    {
        #region members
        private bool _alreadyDisposed;
        private readonly GraphResultsMatrix _graphResultsMatrix;
        private readonly GraphResultsMatrixCachedRanges _cachedRanges = new GraphResultsMatrixCachedRanges();
        private int _scaleRangePointCount;
        private MainGraph _mainGraph;
        private VariableDisplayPositionCollection _cachedPositions;
        #endregion

        #region constructors
        public GraphResultsMatrixCache(GraphResultsMatrix graphResultsMatrix, MainGraph mainGraph)
        {
            CheckParameter.ForNull(mainGraph, nameof(mainGraph));
            CheckParameter.ForNull(graphResultsMatrix, nameof(graphResultsMatrix));
            _graphResultsMatrix = graphResultsMatrix;
            _mainGraph = mainGraph;
            // Point counts are read before the collection is created. CachePointCounts tolerates a
            // missing ActiveResultsMatrix, but CreateCachedPositions reads its TransactionManager.
            CachePointCounts();
            CreateCachedPositions(false);
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets the number of cached points for the entire cached matrix.
        /// Cached points are a subset of the KnownPointCount
        /// </summary>
        /// <seealso cref="GraphResultsMatrixCache.KnownPointCount"/>
        public int NumberOfCachedPoints
        {
            get
            {
                // Zero once the collection is gone after Dispose.
                return _cachedPositions != null ? _cachedPositions.NumberOfCachedPoints : 0;
            }
        }

        /// <summary>
        /// Gets the number of cached points for the entire cached matrix
        /// </summary>
        /// <remarks>
        /// The downsized matrix may currently represent more points than the results matrix
        /// because of delayed updates in acquisition.
        /// KnownPointCount is the total number of points in the resultsmatrix 
        /// which may currently exceed the storage limitation in the cached portion.
        /// However this is the number of points that should be considered <i>known</i> when
        /// drawing or when creating snapped points.  This property checks the physical
        /// portion to determine where new points can be acquired.
        /// </remarks> 
        /// <seealso cref="NumberOfCachedPoints"/>
        public int KnownPointCount
        {
            get
            {
                return _cachedPositions != null ? _cachedPositions.KnownPointCount : 0;
            }
        }


        /// <summary>
        /// Gets the number of points to draw for the given curve.
        /// Includes temporary hiding of points due to delayed update acquisition.
        /// </summary>
        public int PointCountToDraw
        {
            get
            {
                // Under delayed update, the number drawn is the cache's known count instead of the
                // count read by CachePointCounts.
                if (_mainGraph != null && _mainGraph.DelayedUpdateEnabled)
                {
                    return KnownPointCount;
                }

                return CachedActivePointCount;
            }
        }

        /// <summary>
        /// Gets the number of points in the original results matrix, whichever of original or inactive, is active.
        /// </summary>
        public int CachedOriginalPointCount { get; private set; }
        /// <summary>
        /// Gets the number of points currently in the active results matrix.
        /// </summary>
        public int CachedActivePointCount { get; private set; }

        /// <summary>
        /// <see cref="IGraphResultsMatrix.NumberOfVariables"/>
        /// </summary>
        public int CachedActiveNumberOfVariables { get; private set; }

        /// <summary>
        /// A utility class for caching volatile information about axis scales
        /// </summary>
        public GraphResultsMatrixCachedRanges CachedRanges
        {
            get
            {
                return _cachedRanges;
            }
        }

        /// <summary>
        /// Gets or Sets a transaction manager to be used with cached position data
        /// </summary>
        /// <seealso cref="TransactionManager" />
        public ITransactionManager TransactionManager
        {
            // A manager set here is not kept. Nothing is stored while no collection exists, and
            // CreateCachedPositions replaces the collection and takes the active matrix's manager.
            get { return _cachedPositions != null ? _cachedPositions.TransactionManager : null; }
            set
            {
                if (_cachedPositions != null)
                {
                    _cachedPositions.TransactionManager = value;
                }
            }
        }
        #endregion

        #region methods
        private void CacheDisplayPositions(CurveAxis curveX, CurveAxis curveY, bool ignoreHidden, VariableDisplayPosition cache)
        {
            int countToProcess;
            DoubleRange? xScale;
            DoubleRange? yScale;

            // Positions are always cached from point 0. With delayed update on, this count comes
            // from the cache's known count rather than from the active matrix.
            countToProcess = PointCountToDraw;

            // only copy scales if they are non null
            double? curveXScaleMin = curveX.Axis?.Scaling?.CalculatedScaling?.Min;
            double? curveXScaleMax = curveX.Axis?.Scaling?.CalculatedScaling?.Max;
            double? curveYScaleMin = curveY.Axis?.Scaling?.CalculatedScaling?.Min;
            double? curveYScaleMax = curveY.Axis?.Scaling?.CalculatedScaling?.Max;

            // A scale is used only when both ends are present on both axes. Otherwise the source
            // is called without scales.
            xScale = curveXScaleMin != null && curveXScaleMax != null ? new DoubleRange((double)curveXScaleMin, (double)curveXScaleMax) : (DoubleRange?)null;
            yScale = curveYScaleMin != null && curveYScaleMax != null ? new DoubleRange((double)curveYScaleMin, (double)curveYScaleMax) : (DoubleRange?)null;

            if (xScale != null && yScale != null)
            {
                CacheDisplayPositions(curveX, curveY, ignoreHidden, 0, countToProcess, cache, (DoubleRange)xScale, (DoubleRange)yScale);
            }
            else
            {
                CacheDisplayPositions(curveX, curveY, ignoreHidden, 0, countToProcess, cache);
            }
        }

        private void CacheDisplayPositions(CurveAxis curveX, CurveAxis curveY, bool ignoreHidden, int startIndex, int numberOfPointsToCache, VariableDisplayPosition cache)
        {
            CacheDisplayPositionsImpl(_graphResultsMatrix.PlottingDataSource, _mainGraph.Settings,
                        _graphResultsMatrix.ShiftFactors,
                        curveX.ColumnIndex, curveY.ColumnIndex,
                        ignoreHidden, startIndex, numberOfPointsToCache, cache);
        }

        /// <summary>
        /// This append-only version of this method does not expect to be dealing with hidden phase-data periods.
        /// </summary>
        private void AppendPointsToCachedCurve(CurveAxis curveX, CurveAxis curveY, bool ignoreHidden, int startIndex, int numberOfPointsToCache, VariableDisplayPosition cache, DoubleRange xRange, DoubleRange yRange)
        {
            AppendPointsToCachedCurveImpl(_graphResultsMatrix.PlottingDataSource, _mainGraph.Settings,
                        _graphResultsMatrix.ShiftFactors,
                        curveX.ColumnIndex, curveY.ColumnIndex,
                        ignoreHidden, startIndex, numberOfPointsToCache, cache, xRange, yRange);
        }

        /// <summary>
        /// This version is only used to cache a range that was set by the user
        /// </summary>
        /// <param name="curveX">the x variable, axis & column index</param>
        /// <param name="curveY">the y variable, axis & column index</param>
        /// <param name="ignoreHidden">if true, ignores hidden phases (and is usuall false)</param>
        /// <param name="startIndex">original matrix start index to cache</param>
        /// <param name="numberOfPointsToCache">number of points to cache</param>
        /// <param name="cache">the vaiable display position object to cache in</param>
        /// <param name="xScale">the x scale for the user-defined range</param>
        /// <param name="yScale">the y scale for the user-defined range</param>
        private void CacheDisplayPositions(CurveAxis curveX, CurveAxis curveY, bool ignoreHidden, int startIndex, int numberOfPointsToCache, VariableDisplayPosition cache, DoubleRange xScale, DoubleRange yScale)
        {
            CacheDisplayPositionsImpl(_graphResultsMatrix.PlottingDataSource, _mainGraph.Settings,
                        _graphResultsMatrix.ShiftFactors,
                        curveX.ColumnIndex, curveY.ColumnIndex,
                        ignoreHidden, startIndex, numberOfPointsToCache, cache, xScale, yScale);
        }

        /// <summary>
        /// This version allows the caller to specify exactlys which scales should be refreshed in the plottingsource
        /// </summary>
        /// <param name="curveX">the x variable, axis & column index</param>
        /// <param name="curveY">the y variable, axis & column index</param>
        /// <param name="ignoreHidden">if true, ignores hidden phases (and is usuall false)</param>
        /// <param name="startIndex">original matrix start index to cache</param>
        /// <param name="numberOfPointsToCache">number of points to cache</param>
        /// <param name="cache">the vaiable display position object to cache in</param>
        /// <param name="xScale">the x scale for the user-defined range</param>
        /// <param name="yScale">the y scale for the user-defined range</param>
        private void CacheDisplayPositions(CurveAxis curveX, CurveAxis curveY, bool ignoreHidden, int startIndex, int numberOfPointsToCache, VariableDisplayPosition cache, DoubleRange xScale, DoubleRange yScale, List<(AxisDefinition axis, bool pointCountChanged, bool scaleTypeChanged)> recalculatedScales)
        {
            CacheDisplayPositionsImpl(_graphResultsMatrix.PlottingDataSource, _mainGraph.Settings,
                        _graphResultsMatrix.ShiftFactors,
                        curveX.ColumnIndex, curveY.ColumnIndex,
                        ignoreHidden, startIndex, numberOfPointsToCache, cache, xScale, yScale, recalculatedScales);
        }

        public static void CacheDisplayPositionsImpl(IPlottingDataSource plottingSource, IGraphSettings _graphSettings, IGraphResultsMatrixShiftFactors _shiftFactors, 
                                                     int columnIndexX, int columnIndexY, bool ignoreHidden, int startIndex, 
                                                     int numberOfPointsToCache, VariableDisplayPosition cache)
        {
            // A negative column index or a missing source leaves the cache untouched, including
            // KnownPointCount. GetVariableDisplayPosition will therefore still see those points as
            // unknown.
            if (columnIndexX < 0 || columnIndexY < 0 || plottingSource == null)
            {
                return;
            }

            int bufferSize = GraphResultsMatrix.GetBufferSize(numberOfPointsToCache);
            CacheHelper helper = GraphResultsMatrixCache.CreateCacheHelper(cache, bufferSize);

            // copy the current variable-display-position values, since the helper will overwrite them
            // as (we guess) the overhead of copying the temporary values over into the helper, would be higher than the overhead 
            // of copying the current values once
            if (startIndex > 0)
            {
                // The cache's settings are handed to the helper here and written back from the
                // helper at the end. With startIndex 0 nothing is carried over, so the cache ends
                // up with whatever settings the helper built during this call.
                helper.Settings = cache.Settings;
                cache.Settings = null;
            }

            cache.ResetOffset();

            // set up the delegate
            Func<bool> hideInvalidPoints = _graphSettings == null ? (Func<bool>)null : () => _graphSettings != null && _graphSettings.HideInvalidPoints;

            // it looks tempting to somehow source the named variables directly from the variable objects, but we now simply
            // need to pass the columnIndices to the plottingsource.CachePoints(), and do any internal index re-mapping on the data source's end 
            plottingSource.CachePoints(columnIndexX, columnIndexY, ignoreHidden,
                                       startIndex, numberOfPointsToCache,
                                       bufferSize, helper, hideInvalidPoints,
                                       (int pointCount, double[] valuesX, double[] valuesY) =>
                                       {
                                           IAxis axisX = cache.XAxis;
                                           IAxis axisY = cache.YAxis;

                                           // The order of these steps matters. Base values become
                                           // display values, shift factors are applied in display
                                           // units, and only then are the values turned into pixel
                                           // positions. The same arrays pass through every step.
                                           axisX.BaseValueToDisplayValue(valuesX, pointCount, cache.XVariable);
                                           axisY.BaseValueToDisplayValue(valuesY, pointCount, cache.YVariable);

                                           // use yAxis VariableIndex
                                           int yVariableIndex = cache.YAxis.DisplayedVariables.IndexOf(cache.YVariable.Id);

                                           //shift factors operate only on display values, so we need to apply before position
                                           ApplyShiftFactorX(valuesX, pointCount, axisY.Index, yVariableIndex);
                                           ApplyShiftFactorY(valuesY, pointCount, axisY.Index, yVariableIndex);

                                           axisX.DisplayValueToDisplayPosition(valuesX, pointCount);
                                           axisY.DisplayValueToDisplayPosition(valuesY, pointCount);

                                           // Both shift lookups use the Y axis index and the Y
                                           // variable's position on that axis. So the X shift of a
                                           // curve is selected by its Y variable, not by its X
                                           // variable.
                                           void ApplyShiftFactorX(double[] displayValues, int countToProcess, int axisIndexY, int yVariableIndex)
                                           {
                                               // cache XAxis, source-XScaleType
                                               _shiftFactors.ApplyShiftFactor(displayValues, countToProcess, cache.XAxis, cache.XAxis.ScaleType, axisIndexY, yVariableIndex);
                                           }

                                           void ApplyShiftFactorY(double[] displayValues, int countToProcess, int axisIndexY, int yVariableIndex)
                                           {
                                               // cache YAxis, source-YScaleType
                                               _shiftFactors.ApplyShiftFactor(displayValues, countToProcess, cache.YAxis, cache.YAxis.ScaleType, axisIndexY, yVariableIndex);
                                           }
                                       }, // this action, equates to CacheDisplayPositionsWithShiftFactor(helper.XValues, helper.YValues, pointsToCopy); in the caller
                                       (int theCount) =>
                                       {
                                            // Before a new chunk is stored, the last point already
                                            // stored is tagged with the original matrix index the
                                            // helper recorded. This happens only when the source
                                            // asked for it and at least one point exists.
                                            if (helper.DoSetLastOriginalPointIndex && cache.DisplayPointCount > 0)
                                            {
                                                cache.SetLastOriginalPointIndex(cache.DisplayPointCount - 1, helper.LastOriginalPointIndex);
                                            }

                                            // A chunk with no points is still stored while curve
                                            // breaks are pending, so a break after the last stored
                                            // point is not lost.
                                            if (theCount > 0 || helper.BreakCurveAfter.Count > 0)
                                            {
                                                cache.Set(cache.DisplayPointCount, theCount, helper);
                                                helper.PointsStoredCount += theCount;
                                            }
                                            
                                            // Breaks are cleared after every chunk so they are not
                                            // applied again to the next one.
                                            helper.BreakCurveAfter.Clear();
                                       },
                                       () => cache.XAxis != null && cache.YAxis != null,
                                       (int buffSize, bool doInitializeFlags, int numberOfPoints, double[] xValues, double[] yValues, bool[] flags) =>
                                       {
                                           // Per-chunk state is reset each time the source
                                           // supplies a buffer. The helper keeps references to the
                                           // source's arrays rather than copies, and the clone
                                           // delegates below hand out independent copies of them.
                                           helper.DoSetLastOriginalPointIndex = false;
                                           helper.LastOriginalPointIndex = -1;
                                           helper.XValues = xValues;
                                           helper.YValues = yValues;

                                           // Source flags are used only when hidden phases matter
                                           // and hideInvalidPoints exists. That delegate is null
                                           // only when no graph settings were passed, and it reads
                                           // HideInvalidPoints on every call. Otherwise the
                                           // helper's own flags are reset when the source requests
                                           // it.
                                           if (!ignoreHidden && hideInvalidPoints != null)
                                           {
                                               helper.DoDisplayFlags = flags;
                                           }
                                           else if (doInitializeFlags)
                                           {
                                               helper.InitializeFlags(buffSize);
                                           }

                                           // The FlagInfinity result is returned to the source as
                                           // the next doInitializeFlags value.
                                           doInitializeFlags = ResultsValueHelper.FlagInfinity(helper.XValues, helper.YValues, 0, helper.DoDisplayFlags, numberOfPoints, ignoreHidden);

                                           return doInitializeFlags;
                                       },
                                       () => (double[])helper.XValues.Clone(),
                                       () => (double[])helper.YValues.Clone());
            // Called through CacheDisplayPositions, startIndex is 0, so this count is the total
            // number of known points. With a nonzero startIndex it would be only the number of
            // points in this call.
            cache.KnownPointCount = numberOfPointsToCache;
            cache.Settings = helper.Settings;
        }

        /// <summary>
        /// Same steps as CacheDisplayPositionsImpl, except that the source's
        /// AppendPointsToCachedCurve is called with the current axis ranges. KnownPointCount
        /// receives the appended count, not the total.
        /// </summary>
        public static void AppendPointsToCachedCurveImpl(IPlottingDataSource plottingSource, IGraphSettings _graphSettings, IGraphResultsMatrixShiftFactors _shiftFactors,
                                                     int columnIndexX, int columnIndexY, bool ignoreHidden, int startIndex,
                                                     int numberOfPointsToCache, VariableDisplayPosition cache, DoubleRange xRange, DoubleRange yRange)
        {
            if (columnIndexX < 0 || columnIndexY < 0 || plottingSource == null)
            {
                return;
            }

            int bufferSize = GraphResultsMatrix.GetBufferSize(numberOfPointsToCache);
            CacheHelper helper = GraphResultsMatrixCache.CreateCacheHelper(cache, bufferSize);

            // copy the current variable-display-position values, since the helper will overwrite them
            // as (we guess) the overhead of copying the temporary values over into the helper, would be higher than the overhead 
            // of copying the current values once
            if (startIndex > 0)
            {
                helper.Settings = cache.Settings;
                cache.Settings = null;
            }

            cache.ResetOffset();

            // set up the delegate
            Func<bool> hideInvalidPoints = _graphSettings == null ? (Func<bool>)null : () => _graphSettings != null && _graphSettings.HideInvalidPoints;

            // it looks tempting to somehow source the named variables directly from the variable objects, but we now simply
            // need to pass the columnIndices to the plottingsource.CachePoints(), and do any internal index re-mapping on the data source's end 
            plottingSource.AppendPointsToCachedCurve(columnIndexX, columnIndexY, xRange, yRange, ignoreHidden,
                                       startIndex, numberOfPointsToCache,
                                       bufferSize, helper, hideInvalidPoints,
                                       (int pointCount, double[] valuesX, double[] valuesY) =>
                                       {
                                           IAxis axisX = cache.XAxis;
                                           IAxis axisY = cache.YAxis;

                                           axisX.BaseValueToDisplayValue(valuesX, pointCount, cache.XVariable);
                                           axisY.BaseValueToDisplayValue(valuesY, pointCount, cache.YVariable);

                                           // use yAxis VariableIndex
                                           int yVariableIndex = cache.YAxis.DisplayedVariables.IndexOf(cache.YVariable.Id);

                                           //shift factors operate only on display values, so we need to apply before position
                                           ApplyShiftFactorX(valuesX, pointCount, axisY.Index, yVariableIndex);
                                           ApplyShiftFactorY(valuesY, pointCount, axisY.Index, yVariableIndex);

                                           axisX.DisplayValueToDisplayPosition(valuesX, pointCount);
                                           axisY.DisplayValueToDisplayPosition(valuesY, pointCount);

                                           void ApplyShiftFactorX(double[] displayValues, int countToProcess, int axisIndexY, int yVariableIndex)
                                           {
                                               // cache XAxis, source-XScaleType
                                               _shiftFactors.ApplyShiftFactor(displayValues, countToProcess, cache.XAxis, cache.XAxis.ScaleType, axisIndexY, yVariableIndex);
                                           }

                                           void ApplyShiftFactorY(double[] displayValues, int countToProcess, int axisIndexY, int yVariableIndex)
                                           {
                                               // cache YAxis, source-YScaleType
                                               _shiftFactors.ApplyShiftFactor(displayValues, countToProcess, cache.YAxis, cache.YAxis.ScaleType, axisIndexY, yVariableIndex);
                                           }
                                       }, // this action, equates to CacheDisplayPositionsWithShiftFactor(helper.XValues, helper.YValues, pointsToCopy); in the caller
                                       (int theCount) =>
                                       {
                                           if (helper.DoSetLastOriginalPointIndex && cache.DisplayPointCount > 0)
                                           {
                                               cache.SetLastOriginalPointIndex(cache.DisplayPointCount - 1, helper.LastOriginalPointIndex);
                                           }

                                           if (theCount > 0 || helper.BreakCurveAfter.Count > 0)
                                           {
                                               cache.Set(cache.DisplayPointCount, theCount, helper);
                                               helper.PointsStoredCount += theCount;
                                           }

                                           helper.BreakCurveAfter.Clear();
                                       },
                                       () => cache.XAxis != null && cache.YAxis != null,
                                       (int buffSize, bool doInitializeFlags, int numberOfPoints, double[] xValues, double[] yValues, bool[] flags) =>
                                       {
                                           helper.DoSetLastOriginalPointIndex = false;
                                           helper.LastOriginalPointIndex = -1;
                                           helper.XValues = xValues;
                                           helper.YValues = yValues;

                                           if (!ignoreHidden && hideInvalidPoints != null)
                                           {
                                               helper.DoDisplayFlags = flags;
                                           }
                                           else if (doInitializeFlags)
                                           {
                                               helper.InitializeFlags(buffSize);
                                           }

                                           doInitializeFlags = ResultsValueHelper.FlagInfinity(helper.XValues, helper.YValues, 0, helper.DoDisplayFlags, numberOfPoints, ignoreHidden);

                                           return doInitializeFlags;
                                       },
                                       () => (double[])helper.XValues.Clone(),
                                       () => (double[])helper.YValues.Clone());
            // For an append this is only the number of points appended, because startIndex is not
            // added. AppendPointsToAllCachedCurves overwrites it with the total afterwards.
            cache.KnownPointCount = numberOfPointsToCache;
            cache.Settings = helper.Settings;
        }

        /// <summary>
        /// Same steps as the unscaled overload, except that the source is given the X and Y scales.
        /// </summary>
        public static void CacheDisplayPositionsImpl(IPlottingDataSource plottingSource, IGraphSettings _graphSettings, 
                                                     IGraphResultsMatrixShiftFactors _shiftFactors,
                                                     int columnIndexX, int columnIndexY, bool ignoreHidden, int startIndex, 
                                                     int numberOfPointsToCache, VariableDisplayPosition cache, DoubleRange xScale, DoubleRange yScale)
        {
            if (columnIndexX < 0 || columnIndexY < 0 || plottingSource == null)
            {
                return;
            }

            int bufferSize = GraphResultsMatrix.GetBufferSize(numberOfPointsToCache);
            CacheHelper helper = GraphResultsMatrixCache.CreateCacheHelper(cache, bufferSize);

            // copy the current variable-display-position values, since the helper will overwrite them
            // as (we guess) the overhead of copying the temporary values over into the helper, would be higher than the overhead 
            // of copying the current values once
            if (startIndex > 0)
            {
                helper.Settings = cache.Settings;
                cache.Settings = null;
            }

            cache.ResetOffset();

            // set up the delegate
            Func<bool> hideInvalidPoints = _graphSettings == null ? (Func<bool>)null : () => _graphSettings != null && _graphSettings.HideInvalidPoints;

            // it looks tempting to somehow source the named variables directly from the variable objects, but we now simply
            // need to pass the columnIndices to the plottingsource.CachePoints(), and do any internal index re-mapping on the data source's end 
            plottingSource.CachePoints(columnIndexX, columnIndexY, xScale, yScale, ignoreHidden,
                                       startIndex, numberOfPointsToCache,
                                       bufferSize, helper, hideInvalidPoints,
                                       (int pointCount, double[] valuesX, double[] valuesY) =>
                                       {
                                           IAxis axisX = cache.XAxis;
                                           IAxis axisY = cache.YAxis;

                                           axisX.BaseValueToDisplayValue(valuesX, pointCount, cache.XVariable);
                                           axisY.BaseValueToDisplayValue(valuesY, pointCount, cache.YVariable);

                                           // use yAxis VariableIndex
                                           int yVariableIndex = cache.YAxis.DisplayedVariables.IndexOf(cache.YVariable.Id);

                                           //shift factors operate only on display values, so we need to apply before position
                                           ApplyShiftFactorX(valuesX, pointCount, axisY.Index, yVariableIndex);
                                           ApplyShiftFactorY(valuesY, pointCount, axisY.Index, yVariableIndex);

                                           axisX.DisplayValueToDisplayPosition(valuesX, pointCount);
                                           axisY.DisplayValueToDisplayPosition(valuesY, pointCount);

                                           void ApplyShiftFactorX(double[] displayValues, int countToProcess, int axisIndexY, int yVariableIndex)
                                           {
                                               // cache XAxis, source-XScaleType
                                               _shiftFactors.ApplyShiftFactor(displayValues, countToProcess, cache.XAxis, cache.XAxis.ScaleType, axisIndexY, yVariableIndex);
                                           }

                                           void ApplyShiftFactorY(double[] displayValues, int countToProcess, int axisIndexY, int yVariableIndex)
                                           {
                                               // cache YAxis, source-YScaleType
                                               _shiftFactors.ApplyShiftFactor(displayValues, countToProcess, cache.YAxis, cache.YAxis.ScaleType, axisIndexY, yVariableIndex);
                                           }
                                       }, // this action, equates to CacheDisplayPositionsWithShiftFactor(helper.XValues, helper.YValues, pointsToCopy); in the caller
                                       (int theCount) =>
                                       {
                                           if (helper.DoSetLastOriginalPointIndex && cache.DisplayPointCount > 0)
                                           {
                                               cache.SetLastOriginalPointIndex(cache.DisplayPointCount - 1, helper.LastOriginalPointIndex);
                                           }

                                           if (theCount > 0 || helper.BreakCurveAfter.Count > 0)
                                           {
                                               cache.Set(cache.DisplayPointCount, theCount, helper);
                                               helper.PointsStoredCount += theCount;
                                           }

                                           helper.BreakCurveAfter.Clear();
                                       },
                                       () => cache.XAxis != null && cache.YAxis != null,
                                       (int buffSize, bool doInitializeFlags, int numberOfPoints, double[] xValues, double[] yValues, bool[] flags) =>
                                       {
                                           helper.DoSetLastOriginalPointIndex = false;
                                           helper.LastOriginalPointIndex = -1;
                                           helper.XValues = xValues;
                                           helper.YValues = yValues;

                                           if (!ignoreHidden && hideInvalidPoints != null)
                                           {
                                               helper.DoDisplayFlags = flags;
                                           }
                                           else if (doInitializeFlags)
                                           {
                                               helper.InitializeFlags(buffSize);
                                           }

                                           doInitializeFlags = ResultsValueHelper.FlagInfinity(helper.XValues, helper.YValues, 0, helper.DoDisplayFlags, numberOfPoints, ignoreHidden);

                                           return doInitializeFlags;
                                       },
                                       () => (double[])helper.XValues.Clone(),
                                       () => (double[])helper.YValues.Clone());
            cache.KnownPointCount = numberOfPointsToCache;
            cache.Settings = helper.Settings;
        }

        /// <summary>
        /// This version allows the caller to specify exactlys which scales should be refreshed in the plottingsource
        /// </summary>
        /// <param name="ignoreHidden">if true, ignores hidden phases (and is usuall false)</param>
        /// <param name="startIndex">original matrix start index to cache</param>
        /// <param name="numberOfPointsToCache">number of points to cache</param>
        /// <param name="cache">the vaiable display position object to cache in</param>
        /// <param name="xScale">the x scale for the user-defined range</param>
        /// <param name="yScale">the y scale for the user-defined range</param>
        public static void CacheDisplayPositionsImpl(IPlottingDataSource plottingSource, IGraphSettings _graphSettings, IGraphResultsMatrixShiftFactors _shiftFactors,
                                                     int columnIndexX, int columnIndexY, bool ignoreHidden, int startIndex,
                                                     int numberOfPointsToCache, VariableDisplayPosition cache, DoubleRange xScale, DoubleRange yScale,
                                                     List<(AxisDefinition axis, bool pointCountChanged, bool scaleTypeChanged)> recalculatedScales)
        {
            if (columnIndexX < 0 || columnIndexY < 0 || plottingSource == null)
            {
                return;
            }

            int bufferSize = GraphResultsMatrix.GetBufferSize(numberOfPointsToCache);
            CacheHelper helper = GraphResultsMatrixCache.CreateCacheHelper(cache, bufferSize);

            // copy the current variable-display-position values, since the helper will overwrite them
            // as (we guess) the overhead of copying the temporary values over into the helper, would be higher than the overhead 
            // of copying the current values once
            if (startIndex > 0)
            {
                helper.Settings = cache.Settings;
                cache.Settings = null;
            }

            cache.ResetOffset();

            // set up the delegate
            Func<bool> hideInvalidPoints = _graphSettings == null ? (Func<bool>)null : () => _graphSettings != null && _graphSettings.HideInvalidPoints;

            foreach (var section in recalculatedScales)
            {
                var axis = section.axis;
                var pointCountChanged = section.pointCountChanged;
                var scaleTypeChanged = section.scaleTypeChanged;
            }

            // it looks tempting to somehow source the named variables directly from the variable objects, but we now simply
            // need to pass the columnIndices to the plottingsource.CachePoints(), and do any internal index re-mapping on the data source's end 
            plottingSource.CachePoints(columnIndexX, columnIndexY, xScale, yScale, ignoreHidden,
                                       startIndex, numberOfPointsToCache,
                                       bufferSize, helper, hideInvalidPoints,
                                       (int pointCount, double[] valuesX, double[] valuesY) =>
                                       {
                                           IAxis axisX = cache.XAxis;
                                           IAxis axisY = cache.YAxis;

                                           axisX.BaseValueToDisplayValue(valuesX, pointCount, cache.XVariable);
                                           axisY.BaseValueToDisplayValue(valuesY, pointCount, cache.YVariable);

                                           // use yAxis VariableIndex
                                           int yVariableIndex = cache.YAxis.DisplayedVariables.IndexOf(cache.YVariable.Id);

                                            //shift factors operate only on display values, so we need to apply before position
                                            ApplyShiftFactorX(valuesX, pointCount, axisY.Index, yVariableIndex);
                                            ApplyShiftFactorY(valuesY, pointCount, axisY.Index, yVariableIndex);

                                            axisX.DisplayValueToDisplayPosition(valuesX, pointCount);
                                            axisY.DisplayValueToDisplayPosition(valuesY, pointCount);

                                           void ApplyShiftFactorX(double[] displayValues, int countToProcess, int axisIndexY, int yVariableIndex)
                                           {
                                               // cache XAxis, source-XScaleType
                                               _shiftFactors.ApplyShiftFactor(displayValues, countToProcess, cache.XAxis, cache.XAxis.ScaleType, axisIndexY, yVariableIndex);
                                           }

                                           void ApplyShiftFactorY(double[] displayValues, int countToProcess, int axisIndexY, int yVariableIndex)
                                           {
                                               // cache YAxis, source-YScaleType
                                               _shiftFactors.ApplyShiftFactor(displayValues, countToProcess, cache.YAxis, cache.YAxis.ScaleType, axisIndexY, yVariableIndex);
                                           }
                                       }, // this action, equates to CacheDisplayPositionsWithShiftFactor(helper.XValues, helper.YValues, pointsToCopy); in the caller
                                       (int theCount) =>
                                       {
                                           if (helper.DoSetLastOriginalPointIndex && cache.DisplayPointCount > 0)
                                           {
                                               cache.SetLastOriginalPointIndex(cache.DisplayPointCount - 1, helper.LastOriginalPointIndex);
                                           }

                                           if (theCount > 0 || helper.BreakCurveAfter.Count > 0)
                                           {
                                               cache.Set(cache.DisplayPointCount, theCount, helper);
                                               helper.PointsStoredCount += theCount;
                                           }

                                           helper.BreakCurveAfter.Clear();
                                       },
                                       () => cache.XAxis != null && cache.YAxis != null,
                                       (int buffSize, bool doInitializeFlags, int numberOfPoints, double[] xValues, double[] yValues, bool[] flags) =>
                                       {
                                           helper.DoSetLastOriginalPointIndex = false;
                                           helper.LastOriginalPointIndex = -1;
                                           helper.XValues = xValues;
                                           helper.YValues = yValues;

                                           if (!ignoreHidden && hideInvalidPoints != null)
                                           {
                                               helper.DoDisplayFlags = flags;
                                           }
                                           else if (doInitializeFlags)
                                           {
                                               helper.InitializeFlags(buffSize);
                                           }

                                           doInitializeFlags = ResultsValueHelper.FlagInfinity(helper.XValues, helper.YValues, 0, helper.DoDisplayFlags, numberOfPoints, ignoreHidden);

                                           return doInitializeFlags;
                                       },
                                       () => (double[])helper.XValues.Clone(),
                                       () => (double[])helper.YValues.Clone());
            cache.KnownPointCount = numberOfPointsToCache;
            cache.Settings = helper.Settings;
        }

        /// <param name="cache">the vaiable display position object to cache in</param>
        /// <param name="bufferSize">size of the data buffer</param>
        private static CacheHelper CreateCacheHelper(VariableDisplayPosition cache, int bufferSize)
        {
            CacheHelper helper;
            
            // The helper type follows cache.UsesIntegers, so the stored positions match the
            // precision of the entry.
            if (cache.UsesIntegers)
            {
                helper = new CacheHelperInt(bufferSize);
            }
            else
            {
                helper = new CacheHelperFloat(bufferSize);
            }

            // Starting at the cache's current display count makes stored points land after those
            // already held instead of overwriting them. The store delegate likewise passes
            // cache.DisplayPointCount as the start.
            helper.PointsStoredCount = cache.DisplayPointCount;

            return helper;
        }

        /// <summary>
        /// This version is only used to cache a range that was set by the user
        /// </summary>
        /// <param name="cache">the vaiable display position object to cache in</param>
        /// <param name="pointRange">points range to cache</param>
        /// <param name="ignoreHidden">apply/ignore hidden color ranges</param>
        /// <param name="xRange">the current x range in plot data</param>
        /// <param name="yRange">the current y range in plot data</param>
        private void AppendPointsToCachedCurve(VariableDisplayPosition cache, PointRange pointRange, bool ignoreHidden, DoubleRange xRange, DoubleRange yRange)
        {
            // The CurveAxis objects are built from the entry's own axes and variables, so the
            // append targets exactly the curve this entry holds.
            CurveAxis axisX = new CurveAxis(cache.XAxis, cache.XVariable, _graphResultsMatrix);
            CurveAxis axisY = new CurveAxis(cache.YAxis, cache.YVariable, _graphResultsMatrix);
            AppendPointsToCachedCurve(axisX, axisY, ignoreHidden, pointRange.Start, pointRange.Count, cache, xRange, yRange);
        }

        /// <summary>
        /// This method is primarily used when history is deleted, which requires introducing rows at the start of the matrix.
        /// After rows are restored to the matrix, this method updates the cache if was done instead of clearing it.
        /// </summary>
        /// <param name="startingRange">Defines the included range of new data.</param>
        public void PrependRange(PointRange startingRange)
        {
            // Inserts using CachedActivePointCount as of the last CachePointCounts call. Without a
            // collection nothing happens.
            if (_cachedPositions != null)
            {
                using (Transaction.On(_cachedPositions))
                {
                    _cachedPositions.InsertPointsIntoCache(startingRange, CachedActivePointCount);
                }
            }
        }

        /// <summary>
        /// Removes the position data for the specified variable.  This function should be called
        /// when a variable is removed from the ResultsMatrix
        /// </summary>
        public void RemoveVariablesFromCache(List<Guid> variables)
        {
            if (_cachedPositions != null)
            {
                using (Transaction.On(_cachedPositions))
                {
                    // The loop walks backwards so RemoveAt does not shift entries still to be
                    // checked. The break stops an index that was already removed from being
                    // removed again for another matching id. An empty list removes nothing.
                    for (int i = _cachedPositions.Count - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < variables.Count; j++)
                        {
                            if (_cachedPositions[i].ContainsVariable(variables[j]))
                            {
                                _cachedPositions.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
            }
        }
        public void CachePointCounts()
        {
            if (_graphResultsMatrix.ActiveResultsMatrix == null)
            {
                // Returning early keeps the counts from the previous call.
                return;
            }

            using (Transaction.On(_graphResultsMatrix.ActiveResultsMatrix))
            {
                using (Transaction.On(_graphResultsMatrix.OriginalResultsMatrix))
                {
                    // Both counts start from the original matrix. The active count differs only
                    // while a copy of the results matrix is in use, and OriginalResultsMatrix must
                    // then be set as well.
                    CachedActivePointCount = CachedOriginalPointCount = _graphResultsMatrix.OriginalResultsMatrix.PointCount;

                    if (_graphResultsMatrix.UsingResultsMatrixCopy)
                    {
                        CachedActivePointCount = _graphResultsMatrix.ActiveResultsMatrix.PointCount;
                    }
                    CachedActiveNumberOfVariables = _graphResultsMatrix.ActiveResultsMatrix.VariableCount;

                }
            }
        }
        /// <summary>
        /// Replaces the collection with a float one. Every cached position, on all curves, is
        /// dropped and recomputed at print precision when next requested.
        /// </summary>
        internal void BeforePrint()
        {
            // based upon design guidance, Print and Export/Image operations reallocate the full, double precision variable matrices 
            // for positioning calculations.  This method does not guarantee that this will happen, but presents the order of events
            // as Print will be calling.  If axis scaling is not changed before Export and Print/Print Preview, caching of the values
            // should be satisfactory.

            CreateCachedPositions(true);
        }

        internal void AfterPrint()
        {
            // Drops the print positions and returns to integer positions. Screen positions are
            // then rebuilt from scratch, and any transaction manager set in between is replaced.
            CreateCachedPositions(false);
        }

        internal void RememberScaleRangePointCount()
        {
            _scaleRangePointCount = _graphResultsMatrix.TemporaryRangePointCount;
        }

        /// <summary>
        /// Clears out all saved positions and proceeds to new snapping and drawing
        /// </summary>
        internal void ClearCache(bool clearRanges = false)
        {
            // Ranges are cleared only while a collection exists. ClearAll clears them regardless.
            if (_cachedPositions != null)
            {
                using(Transaction.On(_cachedPositions))
                {
                    
                    _cachedPositions.Clear();

                    if (clearRanges)
                    {
                        _cachedRanges.ClearCachedRanges();
                    }

                }
            }
        }

        internal void ClearCache(IAxis axis)
        {
            if (_cachedPositions != null)
            {
                using(Transaction.On(_cachedPositions))
                {
                    _cachedPositions.Clear(axis);
                    
                }
            }
        }

        /// <summary>
        /// Returns a VariableDisplayPosition object corresponding to the given curve axis objects
        /// </summary>
        /// <seealso cref="VariableDisplayPosition"/>
        /// <exception cref="InvalidOperationException">Thrown if the cache positions are null</exception>
        internal VariableDisplayPosition GetVariableDisplayPosition(CurveAxis axisX, CurveAxis axisY)
        {
            // The collection is null only after Dispose, so a disposed cache cannot be queried.
            if (_cachedPositions == null)
            {
                throw new InvalidOperationException(string.Format(Resources.ResultsMatrixFailure, "The display positions could not be cached."));
            }

            using (Transaction.On(_cachedPositions))
            {
                bool allowTypeCast = (axisX.Axis as AxisDefinition) != null;

                // The X axis must be an AxisDefinition with a parent graph. That parent's
                // DelayedUpdateEnabled decides whether hidden phases are ignored.
                if (!allowTypeCast || ((AxisDefinition)axisX.Axis).Parent == null)
                {
                    throw new InvalidOperationException(string.Format(Resources.ResultsMatrixFailure, "The display positions could not be cached."));
                }

                AxisDefinition axisDef = (AxisDefinition)axisX.Axis;
                bool ignoreHidden = axisDef.Parent.DelayedUpdateEnabled;

                VariableDisplayPosition cacheEntry = FindOrCreateCacheEntry(axisX, axisY, ignoreHidden);

                // The test uses the requested entry, but the append below starts from the first
                // entry's KnownPointCount and applies one range to every entry. So all entries are
                // expected to share the same known count. There is always a first entry here,
                // because FindOrCreateCacheEntry has just found or added one.
                if (cacheEntry.KnownPointCount < CachedActivePointCount)
                {
                    // this function deals with the rest of the cache
                    VariableDisplayPosition firstCacheEntry = _cachedPositions[0];
                    if (firstCacheEntry.XAxis.ScaleCalculated && firstCacheEntry.YAxis.ScaleCalculated)
                    {
                        AppendPointsToAllCachedCurves(firstCacheEntry, ignoreHidden);
                    }
                    else
                    {
                        // Positions cannot be computed while the first entry's scales are not
                        // calculated, so only the known counts move forward. Because every entry
                        // then reports those points as known, AppendPointsToAllCachedCurves will
                        // not append them later; they come back only when the cache is cleared and
                        // rebuilt.
                        UpdateKnownPointCounts(firstCacheEntry, ignoreHidden);
                    }
                }

                return cacheEntry;
            }
        }

        private VariableDisplayPosition FindOrCreateCacheEntry(CurveAxis axisX, CurveAxis axisY, bool ignoreHidden)
        {
            // An existing entry is returned as found; bringing it up to date is left to
            // GetVariableDisplayPosition.
            int index = _cachedPositions.FindEntry(axisX, axisY);

            if (index >= 0)
            {
                return _cachedPositions[index];
            }

            // A new entry gets positions at once only when both scales are calculated. Otherwise
            // it is left without positions until later appends or a rebuild.
            VariableDisplayPosition curveCacheEntry = _cachedPositions.Add(axisX, axisY);

            // the positions will not be known at the beginning, but may be calculated if
            // this is a (subsequent) print.
            if (axisX.Axis.ScaleCalculated && axisY.Axis.ScaleCalculated)
            {
                // only copy scales if they are non null
                double? curveXScaleMin = axisX.Axis?.Scaling?.CalculatedScaling?.Min;
                double? curveXScaleMax = axisX.Axis?.Scaling?.CalculatedScaling?.Max;
                double? curveYScaleMin = axisY.Axis?.Scaling?.CalculatedScaling?.Min;
                double? curveYScaleMax = axisY.Axis?.Scaling?.CalculatedScaling?.Max;

                DoubleRange? xScale = curveXScaleMin != null && curveXScaleMax != null ? new DoubleRange((double)curveXScaleMin, (double)curveXScaleMax) : (DoubleRange?)null;
                DoubleRange? yScale = curveYScaleMin != null && curveYScaleMax != null ? new DoubleRange((double)curveYScaleMin, (double)curveYScaleMax) : (DoubleRange?)null;
                CacheDisplayPositions(axisX, axisY, ignoreHidden, curveCacheEntry);
            }
            return curveCacheEntry;
        }


        /// <summary>
        /// Updates the cached positions for all of the curves besides the first one to avoid multiple passes through the 
        /// largest part of the data
        /// </summary>
        /// <param name="firstCurve">the cached positions for the first curve</param>
        /// <param name="ignoreHidden">if true hidden phases will be ignored (and is usually false)</param>
        private void AppendPointsToAllCachedCurves(VariableDisplayPosition firstCurve, bool ignoreHidden)
        {
            if (_graphResultsMatrix.ActiveResultsMatrix == null)
            {
                return;
            }

            using (Transaction.On(_graphResultsMatrix.ActiveResultsMatrix))
            {
                // Nothing to append when the first entry already knows every active point.
                if (CachedActivePointCount <= firstCurve.KnownPointCount)
                {
                    return;
                }

                // Example: the first entry knows 1000 points and the active matrix holds 1250.
                // Then startIndex is 1000, numberOfPointsToCache is 250, and points 1000 to 1249
                // are appended to every curve as one range.
                int pointCountToCache = CachedActivePointCount;
                int startIndex = firstCurve.KnownPointCount;
                int numberOfPointsToCache = pointCountToCache - startIndex;

                PointRange pointRange = new PointRange(startIndex, numberOfPointsToCache);

                for (int curveIndex = 0; curveIndex < _cachedPositions.Count; curveIndex++)
                {
                    VariableDisplayPosition curveCache = _cachedPositions[curveIndex];

                    if (BothScalesCalculated(curveCache))
                    {
                        double xMin = curveCache.XAxis.Scaling.CalculatedScaling.Min;
                        double xMax = curveCache.XAxis.Scaling.CalculatedScaling.Max;
                        double yMin = curveCache.YAxis.Scaling.CalculatedScaling.Min;
                        double yMax = curveCache.YAxis.Scaling.CalculatedScaling.Max;
                        DoubleRange xRange = new DoubleRange(xMin, xMax);
                        DoubleRange yRange = new DoubleRange(yMin, yMax);

                        AppendPointsToCachedCurve(curveCache, pointRange, ignoreHidden, xRange, yRange);
                    }
                    // This is set even for curves whose scales are not calculated, so those curves
                    // skip this range on later appends. It also replaces the appended count that
                    // AppendPointsToCachedCurveImpl wrote into KnownPointCount with the full
                    // total, 1250 in the example above.
                    curveCache.KnownPointCount = pointCountToCache;
                }
            }
        }

        /// <summary>
        /// Null-safe on the entry and both axes; a missing axis counts as not calculated.
        /// </summary>
        private bool BothScalesCalculated(VariableDisplayPosition curveCache)
        {
            return curveCache?.XAxis?.ScaleCalculated == true && curveCache?.YAxis?.ScaleCalculated == true;
        }

        private void UpdateKnownPointCounts(VariableDisplayPosition firstCurve, bool ignoreHidden)
        {
            if (_graphResultsMatrix.ActiveResultsMatrix == null)
            {
                return;
            }

            VariableDisplayPosition curveCache = firstCurve;
            using (Transaction.On(_graphResultsMatrix.ActiveResultsMatrix))
            {
                if (CachedActivePointCount <= curveCache.KnownPointCount)
                {
                    return;
                }

                int pointCountToCache = CachedActivePointCount;

                // Every entry, not only the first, is set to the active count.
                for (int curveIndex = 0; curveIndex < _cachedPositions.Count; curveIndex++)
                {
                    VariableDisplayPosition cache = _cachedPositions[curveIndex];
                    cache.KnownPointCount = pointCountToCache;
                }
            }
        }

        /// <summary>
        /// Moves stored positions by offset without recomputing them from data. Each entry is
        /// shifted on one axis only, with X checked first.
        /// </summary>
        internal void OffsetCachedPositions(IAxis axis, double offset)
        {
            if (_cachedPositions != null)
            {

                using(Transaction.On(_cachedPositions))
                {

                    for (int i = 0; i < _cachedPositions.Count; i++)
                    {
                        if (_cachedPositions[i].XAxis == axis)
                        {
                            _cachedPositions[i].OffsetPositionsX(offset);
                        }
                        else if (_cachedPositions[i].YAxis == axis)
                        {
                            _cachedPositions[i].OffsetPositionsY(offset);
                        }
                    }
                }
            }
        }
        public void ClearCache(Guid variableId)
        {
            // Guid.Empty clears every entry but keeps the cached ranges.
            if (variableId == Guid.Empty)
            {
                ClearCache(false);
            }
            else
            {
                // After Dispose _mainGraph is null, so clearing a specific variable does nothing.
                if (_mainGraph != null)
                {
                    // look for axes containing this variable
                    ClearCache(variableId, _mainGraph.XAxes);
                    ClearCache(variableId, _mainGraph.YAxes);
                }
            }
        }

        public void ClearAll()
        {
            // Point counts are reread last, so the next request compares entries against the
            // current matrix size.
            ClearCache(false);
            CachedRanges.ClearCachedRanges();
            CachePointCounts();
        }

        private void ClearCache(Guid variableId, IEnumerable<IAxis> axes)
        {
            foreach (IAxis axis in axes)
            {
                for (int index = 0; index < axis.DisplayedVariablesCount; index++)
                {
                    IVariableDisplay displayVariable = axis.GetDisplayedVariableWithOverride(index);
                    if (displayVariable != null && displayVariable.Id == variableId)
                    {
                        // Only axes that display the variable are cleared. The break stops each
                        // axis from being cleared more than once.
                        ClearCache(axis as AxisDefinition);
                        break;
                    }
                }
            }
        }
        #region IDisposable Members
        /// <summary>
        /// Releases cache resources
        /// </summary>
        /// <param name="isDisposing">true if called from the Dispose() method</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Disposal runs once; repeated calls return immediately.
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Managed state is released only when called from Dispose(). Clearing _mainGraph
                // also makes PointCountToDraw fall back to CachedActivePointCount.
                DisposeCachedPositions();
                _mainGraph = null;
            }

            // Indicate that the instance has been disposed.
            _alreadyDisposed = true;
        }

        private void DisposeCachedPositions()
        {
            if (_cachedPositions != null)
            {
                _cachedPositions.Dispose();
                _cachedPositions = null;
            }
        }

        public void CreateCachedPositions(bool isPrinting)
        {
            // The old collection is always disposed first. Switching precision therefore discards
            // every cached position and any transaction manager that was set on the old
            // collection.
            DisposeCachedPositions();

            if (isPrinting)
            {
                _cachedPositions = new VariableDisplayPositionCollectionFloat();
            }
            else
            {
                _cachedPositions = new VariableDisplayPositionCollectionInt();
            }
            // ActiveResultsMatrix must be non-null here, which the constructor also relies on.
            _cachedPositions.TransactionManager = _graphResultsMatrix.ActiveResultsMatrix.TransactionManager;
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases our cached variable items
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion  
        #endregion
    }

}
