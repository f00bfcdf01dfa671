/*
 * Wraps a results matrix as the data source for one curve. Values are read from the matrix, made
 * absolute, shifted and converted to display units, and are used for axis ranges, hit-testing and
 * interpolation. With delayed update enabled, the constructor builds a private copy that holds
 * only the displayed variables. OnDelayedUpdate then copies newly appended points from the
 * original into that copy under transactions on both matrices, and tracks per variable how far
 * copying has got. Change events from the original are filtered, moved to the graph's control
 * thread, and turned into cache clears and graph notifications. Axis ranges are cached per
 * variable pair and extended over new points only; legend and information text comes from
 * overrides, a snapshot or the matrix.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Keeps the original matrix, plus a separate active matrix while a copy is in use. Every read
    /// path goes through ActiveResultsMatrix, so callers see the copy during delayed update and the
    /// original otherwise. The constructor subscribes to the original's change events, and Dispose
    /// is needed to remove that handler and release a copy.
    /// </summary>
    public class GraphResultsMatrix : IGraphResultsMatrix, IDisposable, IGraphResultsMatrixShiftFactors
    {
        /// <summary>
        /// Sequence number read from a static counter during construction: the first instance gets
        /// 0, the next 1, and so on. Instances built through the protected parameterless
        /// constructor keep the default of 0.
        /// </summary>
        public int ThisCount { get; private set; }

        private const bool UseCopyDuringRun = true;
        /// <summary>
        /// Largest number of points read or copied in one chunk. GetBufferSize caps every buffer at
        /// this value, so 2500 points are processed as 1000, 1000 and 500.
        /// </summary>
        private const int MaxValueBufferSize = 1000;
        private static int _objectCount;

        readonly ResultsMatrix _resultsMatrixOriginal;
        readonly IResultsFile _resultsFile;
        readonly IResultsZone _resultsZone;
        readonly string _specialCurveName;
        readonly bool _isSpecialCurve;
        readonly IPlottingDataSource _plottingDataSource;
        /// <summary>
        /// True while ActiveResultsMatrix is a private copy rather than the original. It decides
        /// which matrices get transactions, where legend and information text come from, and
        /// whether Dispose releases the active matrix.
        /// </summary>
        bool _usingResultsMatrixCopy;
        /// <summary>
        /// Starts as Points, but the constructor always overwrites it through the validating
        /// SelectionType setter.
        /// </summary>
        GraphCurveSelectionType _selectionType = GraphCurveSelectionType.Points;
        GraphCurveMoveType _moveType;
        bool _displayed = true;
        bool _displayedInLegend = true;
        readonly GraphResultsMatrixShiftFactors _shiftFactors;

        /// <summary>
        /// For each displayed variable, the number of points already copied from the original into
        /// the copy. This lets each delayed update copy only the new tail of every column instead
        /// of the whole column.
        /// </summary>
        readonly List<LastAppendedPointInformation> _lastAppendedPoints = new List<LastAppendedPointInformation>();

        bool _alreadyDisposed;
        MainGraph _mainGraph;
        string _overriddenLegendText;
        bool _useOverriddenLegendText;
        /// <summary>
        /// Information and legend text captured from the original during the first copy. While
        /// either is still null, the next copy suspends redraw and fills them.
        /// </summary>
        List<GraphTextItem> _cachedInformationTextItems;
        List<CachedLegendTextItem> _cachedLegendItems;
        bool _doShowProperties;
        /// <summary>
        /// Cache of point counts, display positions and axis ranges. It is created for this
        /// instance in the constructor and disposed by Dispose.
        /// </summary>
        readonly GraphResultsMatrixCache _cache;

        /// <summary>
        /// Both enum values are checked against their defined members, so values cast from
        /// out-of-range integers throw before any state is set. Order matters: shift factors and
        /// cache are built before InitializeForRun, which may replace ActiveResultsMatrix with a
        /// copy. The cache's transaction manager is taken only afterwards, so it belongs to
        /// whichever matrix ends up active.
        /// </summary>
        public GraphResultsMatrix(ResultsMatrix resultsMatrixIn, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType, string specialCurveName, MainGraph mainGraph, IPlottingDataSource plottingDataSource = null)
        {
            CheckParameter.ForNull(mainGraph, "mainGraph");
            CheckParameter.ForNull(resultsMatrixIn, "ResultsMatrixIn");          

            // The postfix increment stores the counter's value before the increment, then advances
            // the shared counter for the next instance.
            ThisCount = _objectCount++;

            if (selectionType != GraphCurveSelectionType.ContiguousPoints && selectionType != GraphCurveSelectionType.Curve && selectionType != GraphCurveSelectionType.None && selectionType != GraphCurveSelectionType.Points && selectionType != GraphCurveSelectionType.SinglePoint)
            {
                throw new ArgumentOutOfRangeException("selectionType", selectionType, String.Format(Properties.Resources.ResultsMatrixFailure, "Invalid curve selection type"));
            }

            if (moveType != GraphCurveMoveType.CurveXOnly && moveType != GraphCurveMoveType.CurveXAndY && moveType != GraphCurveMoveType.CurveYOnly && moveType != GraphCurveMoveType.None && moveType != GraphCurveMoveType.PointXOnly && moveType != GraphCurveMoveType.PointXAndY && moveType != GraphCurveMoveType.PointYOnly)
            {
                throw new ArgumentOutOfRangeException("moveType", moveType, String.Format(Properties.Resources.ResultsMatrixFailure, "Invalid graph curve move type."));
            }

            // Null is rejected, but an empty name is accepted and marks an ordinary curve through
            // _isSpecialCurve.
            CheckParameter.ForNull(specialCurveName, "The special curve name cannot be null.");

            SelectionType = selectionType;
            MoveType = moveType;
            _resultsMatrixOriginal = resultsMatrixIn;
            ActiveResultsMatrix = resultsMatrixIn;
            _plottingDataSource = plottingDataSource;
            if (_plottingDataSource != null)
            {
                // The delegate reads ActiveResultsMatrix each time it is invoked. The data source
                // therefore follows a later switch between copy and original without being
                // registered again.
                _plottingDataSource.UpdateDataDelegate(() => ActiveResultsMatrix);
            }
            _resultsFile = resultsMatrixIn.File;
            _resultsZone = resultsMatrixIn.Zone;
            _mainGraph = mainGraph;
            _shiftFactors = new GraphResultsMatrixShiftFactors(this, _mainGraph);
            _specialCurveName = specialCurveName;
            _isSpecialCurve = !string.IsNullOrEmpty(_specialCurveName);

            _cache = new GraphResultsMatrixCache(this, mainGraph);

            // With delayed update on, curve reads come from a copy. The copy only grows when
            // OnDelayedUpdate runs, directly or through OnDelayedUpdateStateChanged.
            if (mainGraph.DelayedUpdateEnabled)
            {
                InitializeForRun(mainGraph);
            }

            _cache.TransactionManager = ActiveResultsMatrix.TransactionManager;

            // The backing field starts false, so this assignment goes through the setter and
            // notifies the graph that available objects changed, during construction.
            DoShowProperties = true;

            // Only the original's events are subscribed; changes made to a copy raise nothing
            // here. Dispose removes this same handler.
            _resultsMatrixOriginal.Events.OnChanged += ResultsMatrixMatrixChanged;

            // Point counts are cached last, once the active matrix is settled.
            _cache.CachePointCounts();
        }

        /// <summary>
        /// Builds the copy. Any points already counted are first registered with the cache as one
        /// prepended range from point 0. A new empty matrix then gets a column for every variable
        /// the graph displays. If points were counted, every column is filled up to the cached
        /// original count. The normalized-variables capability is captured from the original here,
        /// because CanCalculateNormalizedVariables reads this snapshot while the copy is active.
        /// </summary>
        private void InitializeForRun(MainGraph mainGraph)
        {
            if (_cache.CachedOriginalPointCount > 0)
            {
                _cache.PrependRange(new PointRange(0, _cache.CachedOriginalPointCount));
            }
            _usingResultsMatrixCopy = true;
            if (_usingResultsMatrixCopy)
            {
                ActiveResultsMatrix = new ResultsMatrix();
                List<Guid> displayedIds = mainGraph.GetAllDisplayedVariables();
                foreach (Guid id in displayedIds)
                {
                    // AddVariableToCopy skips variables the original lacks, so displayed variables
                    // that exist only elsewhere get no column in the copy.
                    AddVariableToCopy(id);
                }

                _canCalculateNormalizedVariables = _resultsMatrixOriginal.CanCalculateNormalizedVariables;
                if (_cache.CachedOriginalPointCount > 0)
                {
                    CopyPointsFromOriginal(_cache.CachedOriginalPointCount);
                }
            }
        }

        /// <summary>
        /// Leaves every field at its default. For instances built this way the cache, shift factors
        /// and both matrices are null.
        /// </summary>
        protected GraphResultsMatrix()
        {
        }

        /// <summary>
        /// Reads the active point count held by the cache. It changes only when CachePointCounts
        /// runs, not at the moment points are appended to a matrix.
        /// </summary>
        public int NumberOfPoints
        { 
            get
            {
                return _cache.CachedActivePointCount;
            }
        }

        public int NumberOfCachedPoints
        {
            get
            {
                return _cache.NumberOfCachedPoints;
            }
        }

        public int TemporaryRangePointCount { get; set; }

        /// <summary>
        /// Reports the active matrix, so the id is the copy's while a copy is in use. It is
        /// Guid.Empty after Dispose has released a copy.
        /// </summary>
        public Guid MatrixId
        {
            get
            {
                return ActiveResultsMatrix != null ? ActiveResultsMatrix.Id : Guid.Empty;
            }
        }

        public Guid ZoneId
        {
            get
            {
                return _resultsZone != null ? _resultsZone.Id : Guid.Empty;
            }
        }

        public Guid FileId
        {
            get
            {
                return _resultsFile != null ? _resultsFile.Id : Guid.Empty;
            }
        }

        public ResultsMatrix OriginalResultsMatrix
        {
            get
            {
                return _resultsMatrixOriginal;
            }
        }

        /// <summary>
        /// Falls back to the active matrix itself when no separate data source was given. All range
        /// scans in this class go through this object.
        /// </summary>
        public IPlottingDataSource PlottingDataSource
        {
            get
            {
                return _plottingDataSource ?? (IPlottingDataSource)ActiveResultsMatrix;
            }
        }

        public ResultsMatrix ActiveResultsMatrix { get; private set; }

        public IResultsFile ResultsFile
        {
            get
            {
                return _resultsFile;
            }
        }

        public IResultsZone Zone
        {
            get
            {
                return _resultsZone;
            }
        }

        public GraphCurveSelectionType SelectionType
        {
            get
            {
                return _selectionType;
            }
            set
            {
                // Only the five defined selection values pass. Anything else throws
                // ArgumentOutOfRangeException and leaves the previous value in place.
                if (value != GraphCurveSelectionType.None && value != GraphCurveSelectionType.Curve && value != GraphCurveSelectionType.Points && value != GraphCurveSelectionType.SinglePoint && value != GraphCurveSelectionType.ContiguousPoints)
                {
                    throw new ArgumentOutOfRangeException("value", value, String.Format(Properties.Resources.ResultsMatrixFailure, "Invalid graph curve selection type."));
                }
                _selectionType = value;
            }
        }

        /// <summary>
        /// The selection checks below all derive from the single stored type. None allows nothing.
        /// Curve passes CanSelect but none of the point checks. SinglePoint allows one point.
        /// Points and ContiguousPoints allow several, and only ContiguousPoints limits them to a
        /// run.
        /// </summary>
        public bool CanSelect
        {
            get
            {
                return (_selectionType != GraphCurveSelectionType.None);
            }
        }

        public bool CanSelectAnyPoints
        {
            get
            {
                return _selectionType == GraphCurveSelectionType.Points ||
                       _selectionType == GraphCurveSelectionType.ContiguousPoints ||
                       _selectionType == GraphCurveSelectionType.SinglePoint;
            }
        }

        public bool CanSelectMultiplePoints
        {
            get
            {
                return _selectionType == GraphCurveSelectionType.Points ||
                       _selectionType == GraphCurveSelectionType.ContiguousPoints;
            }
        }

        public bool CanOnlySelectContiguousPoints
        {
            get
            {
                return _selectionType == GraphCurveSelectionType.ContiguousPoints;
            }
        }

        public GraphCurveMoveType MoveType
        {
            get
            {
                return _moveType;
            }
            set
            {
                // The same seven move values accepted by the constructor are the only ones allowed
                // here.
                if (value != GraphCurveMoveType.None && value != GraphCurveMoveType.CurveXOnly && value != GraphCurveMoveType.CurveYOnly && value != GraphCurveMoveType.CurveXAndY && value != GraphCurveMoveType.PointXOnly && value != GraphCurveMoveType.PointYOnly && value != GraphCurveMoveType.PointXAndY)
                {
                    throw new ArgumentOutOfRangeException("value", value, String.Format(Properties.Resources.ResultsMatrixFailure, "Invalid graph curve move type."));
                }
                _moveType = value;
            }
        }

        /// <summary>
        /// Curve move types allow shifting the whole curve on X, Y or both; point move types allow
        /// moving single points. CanMoveCurveX and CanMoveCurveY only look at curve moves.
        /// </summary>
        public bool CanMoveCurve
        {
            get
            {
                return (_moveType == GraphCurveMoveType.CurveXOnly || _moveType == GraphCurveMoveType.CurveYOnly || _moveType == GraphCurveMoveType.CurveXAndY);
            }
        }

        public bool CanMoveCurveX
        {
            get
            {
                return (_moveType == GraphCurveMoveType.CurveXOnly || _moveType == GraphCurveMoveType.CurveXAndY);
            }
        }

        public bool CanMoveCurveY
        {
            get
            {
                return (_moveType == GraphCurveMoveType.CurveYOnly || _moveType == GraphCurveMoveType.CurveXAndY);
            }
        }

        public bool CanMovePoints
        {
            get
            {
                return (_moveType == GraphCurveMoveType.PointXOnly || _moveType == GraphCurveMoveType.PointYOnly || _moveType == GraphCurveMoveType.PointXAndY);
            }
        }

        public bool Displayed
        {
            get
            {
                return _displayed;
            }
            set
            {
                _displayed = value;
            }
        }

        public bool DisplayedInLegend
        {
            get
            {
                return _displayedInLegend;
            }
            set
            {
                _displayedInLegend = value;
            }
        }

        /// <summary>
        /// A curve appears in the legend only when it is displayed and also flagged for the legend.
        /// </summary>
        public bool DoDisplayInLegend
        {
            get
            {
                return _displayed && DisplayedInLegend;
            }
        }

        public string OverriddenLegendText
        {
            get
            {
                return _overriddenLegendText;
            }
            set
            {
                // On a real change the text is also written into every curve override found for
                // this instance, so they stay in step. The legend is refreshed only when override
                // text is currently in use.
                if (_overriddenLegendText != value)
                {
                    _overriddenLegendText = value;
                    CurvesDisplaySettings curvesSettings = _mainGraph.CurvesSettings as CurvesDisplaySettings;
                    if (curvesSettings != null)
                    {
                        List<CurveOverride> overrides = curvesSettings.CurveOverrides.Find(this);
                        foreach (CurveOverride o in overrides)
                        {
                            o.OverriddenLegendText = value;
                        }
                    }
                    if (_useOverriddenLegendText && _mainGraph != null)
                    {
                        _mainGraph.OnLegendContentsChanged(true);
                    }
                }
            }
        }
        
        public bool UseOverriddenLegendText
        {
            get
            {
                return _useOverriddenLegendText;
            }
            set
            {
                // Changing the flag always refreshes the legend, since GetLegendText chooses
                // between override text and automatic text on this flag.
                if (_useOverriddenLegendText != value)
                {
                    _useOverriddenLegendText = value;
                    if (_mainGraph != null)
                    {
                        _mainGraph.OnLegendContentsChanged(true);
                    }
                }
            }
        }
        
        public bool IsForeground { get; set; }

        public List<Guid> AvailableLegendIds
        {
            get
            {
                // Without a calculator on the original matrix there are no legend ids, and a new
                // empty list is returned.
                return OriginalResultsMatrix.CalculatorPresent ? OriginalResultsMatrix.AvailableGraphLegendIds : new List<Guid>();
            }
        }

        public string SpecialCurveName
        {
            get 
            {
                return _specialCurveName;
            }
        }

        public bool IsSpecialCurve
        {
            get
            {
                return _isSpecialCurve;
            }
        }
        
        public bool DoShowProperties
        {
            get
            {
                return _doShowProperties;
            }
            set
            {
                // The graph hears about a change only when the value actually differs.
                if (_doShowProperties != value)
                {
                    _doShowProperties = value;
                    if (_mainGraph != null)
                    {
                        _mainGraph.OnAvailableObjectsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Reads and writes reach the same shift-factor object, once through the field and once
        /// through the ShiftFactors property.
        /// </summary>
        public double XShiftFactor
        {
            get
            {
                return _shiftFactors.XShiftFactor;
            }
            set
            {
                ShiftFactors.XShiftFactor = value;
            }
        }

        internal bool CanCalculateNormalizedVariables
        {
            get
            {
                // While a copy is in use, this returns the value captured from the original in
                // InitializeForRun. Otherwise it asks the active matrix, which is then the
                // original.
                return (_usingResultsMatrixCopy) ? _canCalculateNormalizedVariables : ActiveResultsMatrix.CanCalculateNormalizedVariables;
            }
        }
        bool _canCalculateNormalizedVariables;

        public GraphResultsMatrixShiftFactors ShiftFactors
        {
            get
            {
                return _shiftFactors;
            }
        }
        
        public List<Guid> RestrictVariableIds { get; set; }

        public GraphResultsMatrixCachedRanges CachedRanges
        {
            get
            {
                return _cache.CachedRanges;
            }
        }

        public bool UsingResultsMatrixCopy
        {
            get
            {
                return _usingResultsMatrixCopy;
            }
        }
        
        public GraphResultsMatrixCache Cache
        {
            get
            {
                return _cache;
            }
        }
        
        public IntRange GetPointRange(DoubleRange visibleRangeX, VariableDisplayPosition positions, IVariableDisplay variable)
        {
            int columnIndex;
            // The result depends only on whether the variable is in the active matrix and on the
            // display point count. For 250 display points it is 0..249, and IntRange.Undefined if
            // the variable is missing.
            if (ContainsVariable(variable.Id, out columnIndex))
            {
                return new IntRange(0, positions.DisplayPointCount - 1);
            }
            return IntRange.Undefined;
        }

        public double GetValue(int pointIndex, ICurveAxis curveAxis, int axisIndexY)
        {
            AxisDefinition axis;
            // Only a curve axis backed by an AxisDefinition yields a column. Any other axis
            // returns 0.0.
            int columnIndex = GetColumnIndex(curveAxis, out axis);
            if (columnIndex >= 0) 
            {
                // The raw value is made absolute for an absolute-scale axis, then shifted for this
                // axis and Y index. The result stays in base units, with no display conversion.
                double value = GetNumericValue(curveAxis.ColumnIndex, pointIndex); 
                
                if(axis.AbsoluteScale)
                {
                    value = Math.Abs(value);
                }
                
                return ShiftFactors.ApplyShiftFactor(value, axis, axis.ScaleType, axisIndexY, curveAxis.Variable, curveAxis.VariableIndex);
            }
            return 0.0;
        }
        
        public double[] GetValues(int startPointIndex, ICurveAxis curveAxis, int axisIndexY, int numberOfPoints, int variableIndexY)
        {
            double[] values = null;
            AxisDefinition axis;
            int columnIndex = GetColumnIndex(curveAxis, out axis);
            if (columnIndex >= 0)
            {
                // Steps run in order: read with undefined checking, absolute value, shift factor,
                // then log on a log axis. Non-positive values become NaN there so they cannot be
                // drawn. For [-2, 0, 100] on an absolute log axis with no shift, the absolute step
                // gives [2, 0, 100] and the log step turns 0 into NaN. Returns null when the axis
                // is not an AxisDefinition.
                values = GetNumericValues(columnIndex, startPointIndex, numberOfPoints, true);
                if (axis.AbsoluteScale)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = Math.Abs(values[i]);
                    }
                }
                ShiftFactors.ApplyShiftFactor(values, numberOfPoints, curveAxis.Axis, curveAxis.Axis.ScaleType, axisIndexY, variableIndexY);

                IAxis strictAxis = curveAxis.Axis;
                if(strictAxis.LogScale)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = values[i] > 0 ? axis.Log(values[i]) : Double.NaN;
                    }
                }
            }
            return values;
        }

        public double GetDisplayValue(int pointIndex, ICurveAxis curveAxis, int axisIndexY)
        {
            AxisDefinition axis;
            int columnIndex = GetColumnIndex(curveAxis, out axis);
            if (columnIndex >= 0)
            {
                // Same steps as GetValue, followed by conversion from base to display units, so
                // the shift is applied in base units before conversion.
                double value = GetNumericValue(columnIndex, pointIndex);

                if(axis.AbsoluteScale)
                {
                    value = Math.Abs(value);
                }

                value = ShiftFactors.ApplyShiftFactor(value, axis, axis.ScaleType, axisIndexY, curveAxis.Variable, curveAxis.VariableIndex);
                return axis.BaseValueToDisplayValue(value, curveAxis.Variable);
            }
            return 0.0;
        }

        public double[] GetDisplayValues(int startPointIndex, ICurveAxis curveAxis, int axisIndexY, int numberOfPoints, int variableIndexY)
        {
            double[] values = null;
            AxisDefinition axis;
            int columnIndex = GetColumnIndex(curveAxis, out axis);
            if (columnIndex >= 0)
            {
                // Here the whole buffer is first converted to display units in place, then made
                // absolute, then shifted. Returns null when the axis is not an AxisDefinition.
                values = GetNumericValues(columnIndex, startPointIndex, numberOfPoints, true);
                axis.BaseValueToDisplayValue(values, numberOfPoints, curveAxis.Variable);
                if (axis.AbsoluteScale)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = Math.Abs(values[i]);
                    }
                }
                ShiftFactors.ApplyShiftFactor(values, numberOfPoints, axis, axis.ScaleType, axisIndexY, variableIndexY);
            }
            return values;
        }

        public DisplayValue GetValueDisplayPosition(int pointIndex, CurveAxis curveAxis, int axisIndexY)
        {
            // Combines base value, display value and screen position for one point. If the axis
            // rejects the display value, the position is NaN and the flag false. If the axis is
            // not an AxisDefinition, all values are NaN.
            AxisDefinition axis = curveAxis.Axis as AxisDefinition;
            if (axis != null)
            {
                double baseValue = GetValue(pointIndex, curveAxis, axisIndexY);
                double displayValue = axis.BaseValueToDisplayValue(baseValue, curveAxis.Variable);
                if (axis.IsValidValue(displayValue))
                {
                    float position = axis.DisplayValueToDisplayPosition(displayValue);
                    return new DisplayValue(baseValue, displayValue, position, true);
                }
                return new DisplayValue(baseValue, displayValue, Single.NaN, false);
            }
            return new DisplayValue(Double.NaN, Double.NaN, Single.NaN, false);
        }

        /// <summary>
        /// Get the actual value from the results matrix
        /// </summary>
        /// <param name="variableIndex">The variable index to get the value from.</param>
        /// <param name="pointNumber">The index of the point.</param>
        /// <returns>The value.</returns>
        public double GetNumericValue(int variableIndex, int pointNumber)
        {
            return (ActiveResultsMatrix != null ? ActiveResultsMatrix.GetDouble(variableIndex, pointNumber) : Double.NaN);
        }

        /// <summary>
        /// Get the actual value from the results matrix
        /// </summary>
        /// <param name="variableId">The variable to get the value from.</param>
        /// <param name="pointNumber">The index of the point.</param>
        /// <returns>The value.</returns>
        public double GetNumericValue(Guid variableId, int pointNumber)
        {
            return (ActiveResultsMatrix != null ? ActiveResultsMatrix.GetDouble(variableId, pointNumber) : Double.NaN);
        }

        /// <summary>
        /// Get the actual value from the results matrix
        /// </summary>
        /// <param name="variableIndex">The variable index to get the value from.</param>
        /// <param name="startPointNumber">The start index of the range of points.</param>
        /// <param name="count">The number of points to return.</param>
        /// <param name="checkForUndefined">Check for undefined flag.</param>
        /// <returns>The values.</returns>
        public double[] GetNumericValues(int variableIndex, int startPointNumber, int count, bool checkForUndefined)
        {
            return (ActiveResultsMatrix != null ? ActiveResultsMatrix.GetDoubles(variableIndex, startPointNumber, count, checkForUndefined) : new double[0]);
        }

        /// <summary>
        /// Gets extended range of X-Axis.
        /// </summary>
        /// <param name="mainAxis">Variable and scale type for main axis.</param>
        /// <param name="otherAxis">Variable and scale type for the other axis.</param>
        /// <param name="ignoreHidden">True to ignore hidden.</param>
        /// <returns>Extended data range.</returns>
        public DoubleRange GetExtendedRangeXAxis(AxisAndVariable mainAxis, AxisAndVariable otherAxis, bool ignoreHidden)
        {           
            // Extends the range over points added since the last call instead of rescanning all of
            // them. With no active matrix it returns Undefined and leaves the cache untouched.
            if (ActiveResultsMatrix == null)
            {
                return DoubleRange.Undefined;
            }
         
            bool isLogScaleMainAxis = AxisScaling.IsLogScale(mainAxis.AxisScaleType);
            bool isAbsoluteScaleMainAxis = AxisScaling.IsAbsoluteScale(mainAxis.AxisScaleType);
            bool isMainLogOrAbs = isLogScaleMainAxis || isAbsoluteScaleMainAxis;
            bool isLogScaleOtherAxis = AxisScaling.IsLogScale(otherAxis.AxisScaleType);
            bool isAbsoluteScaleOtherAxis = AxisScaling.IsAbsoluteScale(otherAxis.AxisScaleType);

            VariableAndScaleType mainAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(mainAxis.ResultsVariableIndex),
                mainAxis.AxisScaleType);

            VariableAndScaleType otherAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(otherAxis.ResultsVariableIndex),
                otherAxis.AxisScaleType);

            // Derivative variables never use the cache, so their range is rescanned from point 0
            // on every call. Other pairs reuse an entry keyed by both variables and their scale
            // types.
            RangeCache cachedRange = null;
            if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(mainAxisVarInfo.VariableId) &&
                !VariablesManager.Instance.Derivatives.IsDerivativeVariable(otherAxisVarInfo.VariableId))
            {
                cachedRange = _cache.CachedRanges.FindCachedRange(mainAxisVarInfo, otherAxisVarInfo);
            }

            DoubleRange rangeXAxis = DoubleRange.Undefined;
            int startPointIndex = 0;
            // A cached entry holds the range already found and the point count it covered. With
            // 800 points cached and 1200 now, the scan starts at 800 and reads 400.
            if (cachedRange != null)
            {
                startPointIndex = cachedRange.PointCount;
                rangeXAxis = cachedRange.Range;
            }

            int toRead = NumberOfPoints - startPointIndex;
            // The buffer is capped at 1000 points. The ignore array is only created when hidden
            // points are skipped, and it is sized to the same buffer.
            int bufferSize = GetBufferSize(toRead);
            
            bool[] ignore = null;
            if(ignoreHidden)
            {
                ignore = new bool[bufferSize];
            }
            
            // Nothing new to read, so the cached range, or Undefined on a miss, is returned
            // without writing to the cache.
            if (bufferSize <= 0)
            {
                return rangeXAxis;
            }
         
            // The cached range is stored in display units with shifts applied. For a linear main
            // axis it is converted back to unshifted base units so the data source can extend it
            // with raw values. Log and absolute main axes skip this conversion before and after
            // the scan.
            if (!isMainLogOrAbs && rangeXAxis.Valid)
            {
                double min = ConvertFromDisplayAndRemoveShiftFactor(rangeXAxis.Min, mainAxis);
                double max = ConvertFromDisplayAndRemoveShiftFactor(rangeXAxis.Max, mainAxis);
                rangeXAxis = new DoubleRange(min, max);
            }
            
            // The data source scans from startPointIndex to NumberOfPoints in buffers and widens
            // rangeXAxis by reference. The two delegates shift and convert each buffer for the
            // main and the other axis. The hide-invalid setting is read through a delegate, which
            // is null when no graph is attached.
            PlottingDataSource.FindRangeXAxis(mainAxis.ResultsVariableIndex, otherAxis.ResultsVariableIndex, startPointIndex, NumberOfPoints, bufferSize, ignoreHidden, isLogScaleMainAxis, isAbsoluteScaleMainAxis, isMainLogOrAbs, isLogScaleOtherAxis, isAbsoluteScaleOtherAxis, ignore, (double[] values, int numberOfPoints)=> ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, mainAxis), (double[] values, int numberOfPoints)=> ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, otherAxis), _mainGraph == null ? null : () => _mainGraph.Settings.HideInvalidPoints, ResultsValueHelper.FlagInfinity,  ref rangeXAxis);
            
            if (!isMainLogOrAbs && rangeXAxis.Valid)
            {
                // Converted back to shifted display units before storing, which is the form the
                // next call converts from.
                double min = ApplyShiftFactorAndConvertToDisplay(rangeXAxis.Min, mainAxis);
                double max = ApplyShiftFactorAndConvertToDisplay(rangeXAxis.Max, mainAxis);
                rangeXAxis = new DoubleRange(min, max);
            }

            // A miss adds a new entry, and this happens on every call for derivative variables. A
            // hit is updated in place with the new range and point count.
            if (cachedRange == null)
            {
                _cache.CachedRanges.AddCachedRange(mainAxisVarInfo, otherAxisVarInfo, rangeXAxis, NumberOfPoints);
            }
            else
            {
                cachedRange.Range = rangeXAxis;
                cachedRange.PointCount = NumberOfPoints;
            }
            return rangeXAxis;
        }

        /// <summary>
        /// Recalculates the X-Axis scale  
        /// </summary>
        /// <param name="mainAxis">The main axis.</param>
        /// <param name="otherAxis">The other axis.</param>
        /// <param name="ignoreHidden">True to ignore hidden points.</param>
        /// <returns>The range.</returns>
        public DoubleRange RecalculateXAxisScale(AxisAndVariable mainAxis, AxisAndVariable otherAxis, bool ignoreHidden)
        {
            // Same steps as GetExtendedRangeXAxis, but scanning through the data source's
            // RecalculateXAxisScale. There is no early return when no points remain, so the data
            // source is called and the cache entry rewritten even with nothing new to read.
            if (ActiveResultsMatrix == null)
            {
                return DoubleRange.Undefined;
            }

            bool isLogScaleMainAxis = AxisScaling.IsLogScale(mainAxis.AxisScaleType);
            bool isAbsoluteScaleMainAxis = AxisScaling.IsAbsoluteScale(mainAxis.AxisScaleType);
            bool isMainLogOrAbs = isLogScaleMainAxis || isAbsoluteScaleMainAxis;
            bool isLogScaleOtherAxis = AxisScaling.IsLogScale(otherAxis.AxisScaleType);
            bool isAbsoluteScaleOtherAxis = AxisScaling.IsAbsoluteScale(otherAxis.AxisScaleType);

            VariableAndScaleType mainAxisVarInfo = new VariableAndScaleType(
              ActiveResultsMatrix.GetVariable(mainAxis.ResultsVariableIndex),
              mainAxis.AxisScaleType);

            VariableAndScaleType otherAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(otherAxis.ResultsVariableIndex),
                otherAxis.AxisScaleType);

            RangeCache cachedRange = null;
            if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(mainAxisVarInfo.VariableId) &&
                !VariablesManager.Instance.Derivatives.IsDerivativeVariable(otherAxisVarInfo.VariableId))
            {
                cachedRange = _cache.CachedRanges.FindCachedRange(mainAxisVarInfo, otherAxisVarInfo);
            }

            DoubleRange rangeXAxis = DoubleRange.Undefined;
            int startPointIndex = 0;
            if (cachedRange != null)
            {
                startPointIndex = cachedRange.PointCount;
                rangeXAxis = cachedRange.Range;
            }

            // toRead can be 0 here, which gives a zero-length buffer and a zero-length ignore
            // array.
            int toRead = NumberOfPoints - startPointIndex;
            int bufferSize = GetBufferSize(toRead);

            bool[] ignore = null;
            if (ignoreHidden)
            {
                ignore = new bool[bufferSize];
            }

            if (!isMainLogOrAbs && rangeXAxis.Valid)
            {
                double min = ConvertFromDisplayAndRemoveShiftFactor(rangeXAxis.Min, mainAxis);
                double max = ConvertFromDisplayAndRemoveShiftFactor(rangeXAxis.Max, mainAxis);
                rangeXAxis = new DoubleRange(min, max);
            }

            PlottingDataSource.RecalculateXAxisScale(mainAxis.ResultsVariableIndex, otherAxis.ResultsVariableIndex, startPointIndex, NumberOfPoints, bufferSize, ignoreHidden, isLogScaleMainAxis, isAbsoluteScaleMainAxis, isMainLogOrAbs, isLogScaleOtherAxis, isAbsoluteScaleOtherAxis, ignore, (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, mainAxis), (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, otherAxis), _mainGraph == null ? null : () => _mainGraph.Settings.HideInvalidPoints, ResultsValueHelper.FlagInfinity, ref rangeXAxis);

            if (!isMainLogOrAbs && rangeXAxis.Valid)
            {
                double min = ApplyShiftFactorAndConvertToDisplay(rangeXAxis.Min, mainAxis);
                double max = ApplyShiftFactorAndConvertToDisplay(rangeXAxis.Max, mainAxis);
                rangeXAxis = new DoubleRange(min, max);
            }

            if (cachedRange == null)
            {
                _cache.CachedRanges.AddCachedRange(mainAxisVarInfo, otherAxisVarInfo, rangeXAxis, NumberOfPoints);
            }
            else
            {
                cachedRange.Range = rangeXAxis;
                cachedRange.PointCount = NumberOfPoints;
            }
            return rangeXAxis;
        }

        /// <summary>
        /// Calculates the X-Axis cached range.
        /// </summary>
        /// <param name="mainAxis">The main axis.</param>
        /// <param name="otherAxis">The other axis.</param>
        /// <param name="ignoreHidden">True to ignore hidden points.</param>
        /// <returns>The range.</returns>
        public DoubleRange CacheExtendedRangeXAxis_GetRangeForScaleIsValid(AxisAndVariable mainAxis, AxisAndVariable otherAxis, bool ignoreHidden)
        {
            // Same incremental pattern, scanning through FindRangeXAxis_GetRangeForScaleIsValid.
            // It looks up and writes the same cache entry as the other X range methods for this
            // variable pair.
            if (ActiveResultsMatrix == null)
            {
                return DoubleRange.Undefined;
            }

            bool isLogScaleMainAxis = AxisScaling.IsLogScale(mainAxis.AxisScaleType);
            bool isAbsoluteScaleMainAxis = AxisScaling.IsAbsoluteScale(mainAxis.AxisScaleType);
            bool isMainLogOrAbs = isLogScaleMainAxis || isAbsoluteScaleMainAxis;
            bool isLogScaleOtherAxis = AxisScaling.IsLogScale(otherAxis.AxisScaleType);
            bool isAbsoluteScaleOtherAxis = AxisScaling.IsAbsoluteScale(otherAxis.AxisScaleType);

            VariableAndScaleType mainAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(mainAxis.ResultsVariableIndex),
                mainAxis.AxisScaleType);

            VariableAndScaleType otherAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(otherAxis.ResultsVariableIndex),
                otherAxis.AxisScaleType);

            RangeCache cachedRange = null;
            if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(mainAxisVarInfo.VariableId) &&
                !VariablesManager.Instance.Derivatives.IsDerivativeVariable(otherAxisVarInfo.VariableId))
            {
                cachedRange = _cache.CachedRanges.FindCachedRange(mainAxisVarInfo, otherAxisVarInfo);
            }

            DoubleRange rangeXAxis = DoubleRange.Undefined;
            int startPointIndex = 0;
            if (cachedRange != null)
            {
                startPointIndex = cachedRange.PointCount;
                rangeXAxis = cachedRange.Range;
            }

            int toRead = NumberOfPoints - startPointIndex;
            int bufferSize = GetBufferSize(toRead);

            bool[] ignore = null;
            if (ignoreHidden)
            {
                ignore = new bool[bufferSize];
            }

            if (bufferSize <= 0)
            {
                return rangeXAxis;
            }

            if (!isMainLogOrAbs && rangeXAxis.Valid)
            {
                double min = ConvertFromDisplayAndRemoveShiftFactor(rangeXAxis.Min, mainAxis);
                double max = ConvertFromDisplayAndRemoveShiftFactor(rangeXAxis.Max, mainAxis);
                rangeXAxis = new DoubleRange(min, max);
            }

            PlottingDataSource.FindRangeXAxis_GetRangeForScaleIsValid(mainAxis.ResultsVariableIndex, otherAxis.ResultsVariableIndex, startPointIndex, NumberOfPoints, bufferSize, ignoreHidden, isLogScaleMainAxis, isAbsoluteScaleMainAxis, isMainLogOrAbs, isLogScaleOtherAxis, isAbsoluteScaleOtherAxis, ignore, (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, mainAxis), (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, otherAxis), _mainGraph == null ? null : () => _mainGraph.Settings.HideInvalidPoints, ResultsValueHelper.FlagInfinity, ref rangeXAxis);

            if (!isMainLogOrAbs && rangeXAxis.Valid)
            {
                double min = ApplyShiftFactorAndConvertToDisplay(rangeXAxis.Min, mainAxis);
                double max = ApplyShiftFactorAndConvertToDisplay(rangeXAxis.Max, mainAxis);
                rangeXAxis = new DoubleRange(min, max);
            }

            if (cachedRange == null)
            {
                _cache.CachedRanges.AddCachedRange(mainAxisVarInfo, otherAxisVarInfo, rangeXAxis, NumberOfPoints);
            }
            else
            {
                cachedRange.Range = rangeXAxis;
                cachedRange.PointCount = NumberOfPoints;
            }
            return rangeXAxis;
        }

        /// <summary>
        /// Gets extended range of Y-Axis.
        /// </summary>
        /// <param name="mainAxis">Variable and scale type for main axis.</param>
        /// <param name="otherAxis">Variable and scale type for the other axis.</param>
        /// <param name="ignoreHidden">True to ignore hidden.</param>
        /// <returns>Extended data range.</returns>
        public DoubleRange GetExtendedRangeYAxis(AxisAndVariable mainAxis, AxisAndVariable otherAxis, bool ignoreHidden)
        {
            // Y-axis counterpart of GetExtendedRangeXAxis, scanning through FindRangeYAxis. The
            // cache lookup, unit conversions, buffer sizing and early return follow the same
            // rules.
            if (ActiveResultsMatrix == null)
            {
                return DoubleRange.Undefined;
            }

            bool isLogScaleMainAxis = AxisScaling.IsLogScale(mainAxis.AxisScaleType);
            bool isAbsoluteScaleMainAxis = AxisScaling.IsAbsoluteScale(mainAxis.AxisScaleType);
            bool isMainLogOrAbs = isLogScaleMainAxis || isAbsoluteScaleMainAxis;
            bool isLogScaleOtherAxis = AxisScaling.IsLogScale(otherAxis.AxisScaleType);
            bool isAbsoluteScaleOtherAxis = AxisScaling.IsAbsoluteScale(otherAxis.AxisScaleType);

            VariableAndScaleType mainAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(mainAxis.ResultsVariableIndex),
                mainAxis.AxisScaleType);

            VariableAndScaleType otherAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(otherAxis.ResultsVariableIndex),
                otherAxis.AxisScaleType);

            RangeCache cachedRange = null;
            if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(mainAxisVarInfo.VariableId) &&
                !VariablesManager.Instance.Derivatives.IsDerivativeVariable(otherAxisVarInfo.VariableId))
            {
                cachedRange = _cache.CachedRanges.FindCachedRange(mainAxisVarInfo, otherAxisVarInfo);
            }

            DoubleRange rangeYAxis = DoubleRange.Undefined;
            int startPointIndex = 0;
            if (cachedRange != null)
            {
                startPointIndex = cachedRange.PointCount;
                rangeYAxis = cachedRange.Range;
            }

            int toRead = NumberOfPoints - startPointIndex;
            int bufferSize = GetBufferSize(toRead);

            bool[] ignore = null;
            if (ignoreHidden)
            {
                ignore = new bool[bufferSize];
            }

            if (bufferSize <= 0)
            {
                return rangeYAxis;
            }
         
            if (!isMainLogOrAbs && rangeYAxis.Valid)
            {
                double min = ConvertFromDisplayAndRemoveShiftFactor(rangeYAxis.Min, mainAxis);
                double max = ConvertFromDisplayAndRemoveShiftFactor(rangeYAxis.Max, mainAxis);
                rangeYAxis = new DoubleRange(min, max);
            }

            PlottingDataSource.FindRangeYAxis(mainAxis.ResultsVariableIndex, otherAxis.ResultsVariableIndex, startPointIndex, NumberOfPoints, bufferSize, ignoreHidden, isLogScaleMainAxis, isAbsoluteScaleMainAxis, isMainLogOrAbs, isLogScaleOtherAxis, isAbsoluteScaleOtherAxis, ignore, (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, mainAxis), (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, otherAxis), _mainGraph == null ? null : () => _mainGraph.Settings.HideInvalidPoints, ResultsValueHelper.FlagInfinity, ref rangeYAxis);

            if (!isMainLogOrAbs && rangeYAxis.Valid)
            {
                double min = ApplyShiftFactorAndConvertToDisplay(rangeYAxis.Min, mainAxis);
                double max = ApplyShiftFactorAndConvertToDisplay(rangeYAxis.Max, mainAxis);
                rangeYAxis = new DoubleRange(min, max);
            }

            if (cachedRange == null)
            {
                _cache.CachedRanges.AddCachedRange(mainAxisVarInfo, otherAxisVarInfo, rangeYAxis, NumberOfPoints);
            }
            else
            {
                cachedRange.Range = rangeYAxis;
                cachedRange.PointCount = NumberOfPoints;
            }
            return rangeYAxis;
        }

        /// <summary>
        /// Recalculates the Y-Axis scale
        /// </summary>
        /// <param name="mainAxis">The main axis.</param>
        /// <param name="otherAxis">The other axis.</param>
        /// <param name="ignoreHidden">True to ignore hidden points.</param>
        /// <returns>The range.</returns>
        public DoubleRange RecalculateYAxisScale(AxisAndVariable mainAxis, AxisAndVariable otherAxis, bool ignoreHidden)
        {
            // Y counterpart of RecalculateXAxisScale. It also lacks the early return, so an empty
            // read still calls the data source and rewrites the cache entry.
            if (ActiveResultsMatrix == null)
            {
                return DoubleRange.Undefined;
            }

            bool isLogScaleMainAxis = AxisScaling.IsLogScale(mainAxis.AxisScaleType);
            bool isAbsoluteScaleMainAxis = AxisScaling.IsAbsoluteScale(mainAxis.AxisScaleType);
            bool isMainLogOrAbs = isLogScaleMainAxis || isAbsoluteScaleMainAxis;
            bool isLogScaleOtherAxis = AxisScaling.IsLogScale(otherAxis.AxisScaleType);
            bool isAbsoluteScaleOtherAxis = AxisScaling.IsAbsoluteScale(otherAxis.AxisScaleType);

            VariableAndScaleType mainAxisVarInfo = new VariableAndScaleType(
              ActiveResultsMatrix.GetVariable(mainAxis.ResultsVariableIndex),
              mainAxis.AxisScaleType);

            VariableAndScaleType otherAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(otherAxis.ResultsVariableIndex),
                otherAxis.AxisScaleType);

            RangeCache cachedRange = null;
            if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(mainAxisVarInfo.VariableId) &&
                !VariablesManager.Instance.Derivatives.IsDerivativeVariable(otherAxisVarInfo.VariableId))
            {
                cachedRange = _cache.CachedRanges.FindCachedRange(mainAxisVarInfo, otherAxisVarInfo);
            }

            DoubleRange rangeYAxis = DoubleRange.Undefined;
            int startPointIndex = 0;
            if (cachedRange != null)
            {
                startPointIndex = cachedRange.PointCount;
                rangeYAxis = cachedRange.Range;
            }

            int toRead = NumberOfPoints - startPointIndex;
            int bufferSize = GetBufferSize(toRead);

            bool[] ignore = null;
            if (ignoreHidden)
            {
                ignore = new bool[bufferSize];
            }

            if (!isMainLogOrAbs && rangeYAxis.Valid)
            {
                double min = ConvertFromDisplayAndRemoveShiftFactor(rangeYAxis.Min, mainAxis);
                double max = ConvertFromDisplayAndRemoveShiftFactor(rangeYAxis.Max, mainAxis);
                rangeYAxis = new DoubleRange(min, max);
            }

            PlottingDataSource.RecalculateYAxisScale(mainAxis.ResultsVariableIndex, otherAxis.ResultsVariableIndex, startPointIndex, NumberOfPoints, bufferSize, ignoreHidden, isLogScaleMainAxis, isAbsoluteScaleMainAxis, isMainLogOrAbs, isLogScaleOtherAxis, isAbsoluteScaleOtherAxis, ignore, (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, mainAxis), (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, otherAxis), _mainGraph == null ? null : () => _mainGraph.Settings.HideInvalidPoints, ResultsValueHelper.FlagInfinity, ref rangeYAxis);

            if (!isMainLogOrAbs && rangeYAxis.Valid)
            {
                double min = ApplyShiftFactorAndConvertToDisplay(rangeYAxis.Min, mainAxis);
                double max = ApplyShiftFactorAndConvertToDisplay(rangeYAxis.Max, mainAxis);
                rangeYAxis = new DoubleRange(min, max);
            }

            if (cachedRange == null)
            {
                _cache.CachedRanges.AddCachedRange(mainAxisVarInfo, otherAxisVarInfo, rangeYAxis, NumberOfPoints);
            }
            else
            {
                cachedRange.Range = rangeYAxis;
                cachedRange.PointCount = NumberOfPoints;
            }
            return rangeYAxis;
        }

        /// <summary>
        /// Calculates the Y-Axis cached range.
        /// </summary>
        /// <param name="mainAxis">The main axis.</param>
        /// <param name="otherAxis">The other axis.</param>
        /// <param name="ignoreHidden">True to ignore hidden points.</param>
        /// <returns>The range.</returns>
        public DoubleRange CacheExtendedRangeYAxis_ForScaleIsValid(AxisAndVariable mainAxis, AxisAndVariable otherAxis, bool ignoreHidden)
        {
            // Y counterpart of the X scale-validity range, scanning through
            // FindRangeYAxis_GetRangeForScaleIsValid and sharing the cache entry for the variable
            // pair.
            if (ActiveResultsMatrix == null)
            {
                return DoubleRange.Undefined;
            }

            bool isLogScaleMainAxis = AxisScaling.IsLogScale(mainAxis.AxisScaleType);
            bool isAbsoluteScaleMainAxis = AxisScaling.IsAbsoluteScale(mainAxis.AxisScaleType);
            bool isMainLogOrAbs = isLogScaleMainAxis || isAbsoluteScaleMainAxis;
            bool isLogScaleOtherAxis = AxisScaling.IsLogScale(otherAxis.AxisScaleType);
            bool isAbsoluteScaleOtherAxis = AxisScaling.IsAbsoluteScale(otherAxis.AxisScaleType);

            VariableAndScaleType mainAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(mainAxis.ResultsVariableIndex),
                mainAxis.AxisScaleType);

            VariableAndScaleType otherAxisVarInfo = new VariableAndScaleType(
                ActiveResultsMatrix.GetVariable(otherAxis.ResultsVariableIndex),
                otherAxis.AxisScaleType);

            RangeCache cachedRange = null;
            if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(mainAxisVarInfo.VariableId) &&
                !VariablesManager.Instance.Derivatives.IsDerivativeVariable(otherAxisVarInfo.VariableId))
            {
                cachedRange = _cache.CachedRanges.FindCachedRange(mainAxisVarInfo, otherAxisVarInfo);
            }

            DoubleRange rangeYAxis = DoubleRange.Undefined;
            int startPointIndex = 0;
            if (cachedRange != null)
            {
                startPointIndex = cachedRange.PointCount;
                rangeYAxis = cachedRange.Range;
            }

            int toRead = NumberOfPoints - startPointIndex;
            int bufferSize = GetBufferSize(toRead);

            bool[] ignore = null;
            if (ignoreHidden)
            {
                ignore = new bool[bufferSize];
            }

            if (bufferSize <= 0)
            {
                return rangeYAxis;
            }

            if (!isMainLogOrAbs && rangeYAxis.Valid)
            {
                double min = ConvertFromDisplayAndRemoveShiftFactor(rangeYAxis.Min, mainAxis);
                double max = ConvertFromDisplayAndRemoveShiftFactor(rangeYAxis.Max, mainAxis);
                rangeYAxis = new DoubleRange(min, max);
            }

            PlottingDataSource.FindRangeYAxis_GetRangeForScaleIsValid(mainAxis.ResultsVariableIndex, otherAxis.ResultsVariableIndex, startPointIndex, NumberOfPoints, bufferSize, ignoreHidden, isLogScaleMainAxis, isAbsoluteScaleMainAxis, isMainLogOrAbs, isLogScaleOtherAxis, isAbsoluteScaleOtherAxis, ignore, (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, mainAxis), (double[] values, int numberOfPoints) => ApplyShiftFactorAndConvertToDisplay(values, numberOfPoints, otherAxis), _mainGraph == null ? null : () => _mainGraph.Settings.HideInvalidPoints, ResultsValueHelper.FlagInfinity, ref rangeYAxis);

            if (!isMainLogOrAbs && rangeYAxis.Valid)
            {
                double min = ApplyShiftFactorAndConvertToDisplay(rangeYAxis.Min, mainAxis);
                double max = ApplyShiftFactorAndConvertToDisplay(rangeYAxis.Max, mainAxis);
                rangeYAxis = new DoubleRange(min, max);
            }

            if (cachedRange == null)
            {
                _cache.CachedRanges.AddCachedRange(mainAxisVarInfo, otherAxisVarInfo, rangeYAxis, NumberOfPoints);
            }
            else
            {
                cachedRange.Range = rangeYAxis;
                cachedRange.PointCount = NumberOfPoints;
            }
            return rangeYAxis;
        }

        public bool TryGetVariableIndex(IVariableDisplay variable, out int columnIndex)
        {
            // A null variable gives false with index -1. Otherwise the index comes from the active
            // matrix, which during a copy holds only displayed columns.
            if (variable != null)
            {
                return (ContainsVariable(variable.Id, out columnIndex));
            }
            
            columnIndex = -1;
            return false;
        }
        
        double ConvertFromDisplayAndRemoveShiftFactor(double value, AxisAndVariable axisInformation)
        {
            // Inverse of ApplyShiftFactorAndConvertToDisplay, running the steps in reverse:
            // display units go back to base units first, then the shift is removed.
            double result = axisInformation.Variable.ConvertFromDisplay(value, axisInformation.Preferences, null);
            result = ShiftFactors.RemoveShiftFactor(result, axisInformation, axisInformation.GetAxisVariableIndex());
            return result;
        }

        double ApplyShiftFactorAndConvertToDisplay(double value, AxisAndVariable axisInformation)
        {
            // The shift is applied in base units, then converted to display. The variable's
            // position among the axis's displayed variables selects the Y shift.
            double result = ShiftFactors.ApplyShiftFactor(value, axisInformation, axisInformation.Axis.DisplayedVariables.IndexOf(axisInformation.Variable.Id));
            result = axisInformation.Variable.ConvertToDisplay(result, axisInformation.Preferences, null);
            return result;
        }

        void ApplyShiftFactorAndConvertToDisplay(double[] values, int numberOfPoints, AxisAndVariable axisInformation)
        {
            // Array form used as the per-buffer callback in the range scans. It changes the buffer
            // in place and finds the variable's position through GetAxisVariableIndex.
            ShiftFactors.ApplyShiftFactor(values, numberOfPoints, axisInformation, axisInformation.GetAxisVariableIndex());
            axisInformation.Variable.ConvertToDisplay(values, numberOfPoints, axisInformation.Preferences, null);
        }

        /// <summary>
        /// Get the range for the visible points.
        /// </summary>
        /// <param name="columnIndexX">The column holding values for X.</param>
        /// <param name="axisX">X axis.</param>
        /// <param name="axisY">Y axis.</param>
        /// <param name="preferences">To get the variable preferences.</param>
        public DoubleRange GetVisibleXRange(int columnIndexX, CurveAxis axisX, CurveAxis axisY, IVariablePreferences preferences)
        {
            // Returns the X range, in display units with the shift applied, over applicable points
            // within KnownPointCount. Infinite X values are skipped. On a log Y axis, points with
            // Y at or below zero are skipped; on a log X axis, X values at or below zero are skipped.
            DoubleRange result = DoubleRange.Undefined;
            
            if (ActiveResultsMatrix != null)
            {
                // Points are read in buffers of at most 1000 from point 0 up to NumberOfPoints.
                int bufferSize = GetBufferSize(NumberOfPoints);

                int columnIndexY;
                int startPointIndex = 0;
                // The Y column index is used to check that the Y variable exists and, on a log Y
                // axis, to read Y values so points can be excluded.
                ActiveResultsMatrix.ContainsVariable(axisY.Variable.Id, out columnIndexY);

                if (columnIndexX >= 0 && columnIndexY >= 0)
                {
                    VariableDisplayPosition positions = _cache.GetVariableDisplayPosition(axisX, axisY);

                    AxisDefinition axisAbsDefX = axisX.Axis as AxisDefinition;
                    AxisDefinition axisAbsDefY = axisY.Axis as AxisDefinition;
                    if (axisAbsDefX != null && axisAbsDefY != null)
                    {
                        while (startPointIndex < NumberOfPoints)
                        {
                            bool isAnyBufferLogX = AxisScaling.IsLogScale(axisX.Axis.ScaleType);
                            bool isAnyBufferAbsoluteX = AxisScaling.IsAbsoluteScale(axisX.Axis.ScaleType);
                            bool isAnyBufferLogY = AxisScaling.IsLogScale(axisY.Axis.ScaleType);
                            bool isAnyBufferAbsoluteY = AxisScaling.IsAbsoluteScale(axisY.Axis.ScaleType);

                            int toRead = GetBufferNumberOfPoints(startPointIndex, bufferSize, NumberOfPoints);
                            
                            double[] valuesX = GetNumericValues(columnIndexX, startPointIndex, toRead, false);
                            ShiftFactors.ApplyShiftFactor(valuesX, toRead, axisAbsDefX, axisAbsDefX.ScaleType, axisY.Axis.Index, axisX.VariableIndex);
                            axisX.Variable.ConvertToDisplay(valuesX, toRead, preferences, null);
                            
                            double[] valuesY = null;
                            // Y values are only needed on a log Y axis. There, points with Y at or
                            // below zero cannot be drawn, so they do not widen the X range.
                            if (isAnyBufferLogY)
                            {
                                valuesY = GetNumericValues(columnIndexY, startPointIndex, toRead, false);
                                ShiftFactors.ApplyShiftFactor(valuesY, toRead, axisY.Axis, axisY.Axis.ScaleType, axisY.Axis.Index, axisY.VariableIndex);
                                axisY.Variable.ConvertToDisplay(valuesY, toRead, preferences, null);
                            }

                            // Without a graph there is no hide-invalid setting, so the loop stops
                            // and the result stays Undefined.
                            if (_mainGraph == null)
                            {
                                break;
                            }
                            // Applicable flags depend on both columns and on whether invalid
                            // points are hidden. The array is indexed from the start of this
                            // buffer, not from point 0.
                            bool[] applicable = ActiveResultsMatrix.GetApplicableIndices(columnIndexX, columnIndexY, _mainGraph.Settings.HideInvalidPoints, startPointIndex, toRead);
                            for (int i = 0; i < toRead; i++)
                            {
                                if (applicable[i] && (startPointIndex + i) < positions.KnownPointCount)
                                {
                                    double value = valuesX[i];
                                    if (!Double.IsInfinity(value))
                                    {
                                        if (isAnyBufferAbsoluteX)
                                        {
                                            value = Math.Abs(value);
                                        }

                                        bool ignore = false;
                                        if (isAnyBufferLogY)
                                        {
                                            double valueY = valuesY[i];
                                            if (isAnyBufferAbsoluteY)
                                            {
                                                valueY = Math.Abs(valueY);
                                            }
                                            ignore = DoubleRange.ValueLessThanOrEqual(valueY, 0);
                                        }
                                        if (!ignore)
                                        {
                                            if (isAnyBufferLogX)
                                            {
                                                if (DoubleRange.ValueLessThanOrEqual(value, 0))
                                                {
                                                    ignore = true;
                                                }
                                            }
                                        }

                                        if (!ignore)
                                        {
                                            result.Update(value);
                                        }
                                    }
                                }
                            }

                            startPointIndex += toRead;
                        }
                    }
                }
            }
            
            return result;
        }

        public double GetInterpolatedValue(double valueToFindAxis1, double nearestValueAxis2, CurveAxis axis1, bool absoluteScale, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, out NearestPoint nearest)
        {
            double result = Double.NaN;
            nearest = new NearestPoint(-1, Double.NaN);

            // Candidates come from GetNearestPoints: exact X matches as single points, and
            // neighbour pairs whose X values enclose the searched value.
            List<NearestPoint> nearestPoints = GetNearestPoints(valueToFindAxis1, axis1, axis2, preferences, absoluteScale, axisIndexY);
            if (nearestPoints.Count > 0)
            {
                // With one candidate, an exact match reads its Y display value directly and a pair
                // is interpolated.
                if (nearestPoints.Count == 1)
                {
                    if (nearestPoints[0].SinglePoint)
                    {
                        result = GetDisplayValue(nearestPoints[0].PreviousPointIndex, axis2, axisIndexY);
                    }
                    else
                    {
                        result = GetInterpolatedValue(valueToFindAxis1, ref axis1, ref axis2, axisIndexY, nearestPoints[0]);
                    }
                    nearest = nearestPoints[0];
                }
                else
                {
                    // Several candidates occur, for example, when a curve crosses the X value
                    // twice; the one whose Y is closest to nearestValueAxis2 wins. With Y values
                    // 3.0 and 7.5 and nearestValueAxis2 = 7, the distances are 4 and 0.5, so 7.5
                    // is returned. NaN values are skipped, including non-positive single points on
                    // a log Y axis. If all are skipped, the result is NaN and nearest keeps index
                    // -1.
                    AxisDefinition axisAbs = axis2.Axis as AxisDefinition;
                    if (axisAbs != null)
                    {
                        int nearestIndex = -1;
                        double minimumDistance = Double.NaN;
                        double nearestAxis2Value = Double.NaN;

                        for (int i = 0; i < nearestPoints.Count; i++)
                        {
                            double value2;
                            if (nearestPoints[i].SinglePoint)
                            {
                                value2 = GetDisplayValue(nearestPoints[i].PreviousPointIndex, axis2, axisIndexY);
                                if (axisAbs.LogScale && DoubleRange.ValueLessThanOrEqual(value2, 0))
                                {
                                    value2 = Double.NaN;
                                }
                            }
                            else
                            {
                                value2 = GetInterpolatedValue(valueToFindAxis1, ref axis1, ref axis2, axisIndexY, nearestPoints[i]);
                            }

                            if (!Double.IsNaN(value2))
                            {
                                if (nearestIndex == -1 || Math.Abs(value2 - nearestValueAxis2) < minimumDistance)
                                {
                                    nearestIndex = i;
                                    minimumDistance = Math.Abs(value2 - nearestValueAxis2);
                                    nearestAxis2Value = value2;
                                }
                            }
                        }
                        result = nearestAxis2Value;
                        if (nearestIndex >= 0)
                        {
                            nearest = nearestPoints[nearestIndex];
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Either a single matched point, when both indices are equal, or the two neighbouring
        /// points whose X values enclose the searched value. The values held are X display values
        /// before any absolute step. The two-argument form with index -1 is how callers mark that
        /// no point was found.
        /// </summary>
        public struct NearestPoint
        {
            readonly int _previousPointIndex;
            readonly int _nextPointIndex;
            readonly double _previousPointValue;
            readonly double _nextPointValue;

            public NearestPoint(int previousPointIndex, double previousPointValue, int nextPointIndex,
                double nextPointValue)
            {
                _previousPointIndex = previousPointIndex;
                _previousPointValue = previousPointValue;
                _nextPointIndex = nextPointIndex;
                _nextPointValue = nextPointValue;
            }

            /// <summary>
            /// Single point constructor.
            /// </summary>
            public NearestPoint(int pointIndex, double pointValue)
            {
                _previousPointIndex = pointIndex;
                _previousPointValue = pointValue;
                _nextPointIndex = pointIndex;
                _nextPointValue = pointValue;
            }

            public int PreviousPointIndex
            {
                get
                {
                    return _previousPointIndex;
                }
            }

            public int NextPointIndex
            {
                get
                {
                    return _nextPointIndex;
                }
            }

            public double PreviousPointValue
            {
                get
                {
                    return _previousPointValue;
                }
            }

            public double NextPointValue
            {
                get
                {
                    return _nextPointValue;
                }
            }

            /// <summary>
            /// If the point is just to be a single point.
            /// </summary>
            public bool SinglePoint
            {
                get
                {
                    // Both constructors can produce equal indices, but only the single-point form
                    // does so by design.
                    return (NextPointIndex == PreviousPointIndex);
                }
            }
        }

        public double FindFirstVisiblePointAfter(double valueToFind, CurveAxis axis1, bool absoluteScale, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, out int pointIndexBefore, out int pointIndexAfter)
        {
            // Scans forward in data order and stops at the first point that is defined, finite,
            // drawable on both axes and inside both calculated scale ranges, with X equal to or
            // above valueToFind. An equal X returns valueToFind and a greater X returns that X.
            // Both out indices get the same point. Data order decides, so for X values 5, 9, 7 and
            // a target of 6 the result is 9. NaN and -1 mean nothing matched or a scale was not
            // calculated.
            pointIndexBefore = -1;
            pointIndexAfter = -1;

            int startPointIndex = 0;
            AxisDefinition axisAbs1;
            int columnIndexX = GetColumnIndex(axis1, out axisAbs1);
            AxisDefinition axisAbs2;
            int columnIndexY = GetColumnIndex(axis2, out axisAbs2);
            if (columnIndexX >= 0 && columnIndexY >= 0 && ActiveResultsMatrix != null)
            {
                if (axisAbs1 != null && axisAbs1.ScaleCalculated && axisAbs2.ScaleCalculated)
                {
                    DoubleRange scaleRange1 = axisAbs1.Scaling.CalculatedScaling.ScaleRange;
                    DoubleRange scaleRange2 = axisAbs2.Scaling.CalculatedScaling.ScaleRange;

                    while (startPointIndex < NumberOfPoints)
                    {
                        ValueAccessHelper axisValues = GetValuesToTest(axis1, axis2, preferences, axisIndexY, startPointIndex, columnIndexX, columnIndexY, axisAbs1);

                        for (int i = 0; i < axisValues.NumberOfPoints; i++)
                        {
                            if (axisValues.IsPointDefined(i))
                            {
                                //X Axis value
                                double testValue = axisValues.GetXValue(i);
                                if (!Double.IsInfinity(testValue))
                                {
                                    double value1 = testValue;
                                    if (absoluteScale)
                                    {
                                        value1 = Math.Abs(value1);
                                    }
                                    
                                    if (!GetDoIgnoreValue(axisAbs1, value1))
                                    {
                                        //Y Axis value
                                        double value2 = axisValues.GetYValue(i);
                                        if (axisAbs2.AbsoluteScale)
                                        {
                                            value2 = Math.Abs(value2);
                                        }

                                        if (!GetDoIgnoreValue(axisAbs2, value2))
                                        {
                                            // Points outside the current calculated scale of
                                            // either axis are not visible, so they are passed
                                            // over.
                                            bool inRange = (scaleRange1.InRange(value1) && scaleRange2.InRange(value2));
                                            if (inRange)
                                            {
                                                bool isEqual = DoubleRange.AreValuesEqual(valueToFind, value1);
                                                if (isEqual)
                                                {
                                                    pointIndexBefore = startPointIndex + i;
                                                    pointIndexAfter = pointIndexBefore;
                                                    return valueToFind;
                                                }
                                                if (DoubleRange.ValueGreaterThan(value1, valueToFind))
                                                {
                                                    pointIndexBefore = startPointIndex + i;
                                                    pointIndexAfter = startPointIndex + i;
                                                    return value1;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        startPointIndex += axisValues.NumberOfPoints;
                    }
                }
            }

            return Double.NaN;
        }

        public double FindLastVisiblePointBefore(double valueToFind, CurveAxis axis1, bool absoluteScale, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, out int pointIndexBefore, out int pointIndexAfter)
        {
            // Backward counterpart of FindFirstVisiblePointAfter. It starts at the last point and
            // returns the first visible X that is equal to valueToFind or below it. The below test
            // is given a tolerance of 1e-35.
            pointIndexBefore = -1;
            pointIndexAfter = -1;

            int startPointIndex = NumberOfPoints - 1;
            AxisDefinition axisAbs1;
            int columnIndexX = GetColumnIndex(axis1, out axisAbs1);
            AxisDefinition axisAbs2;
            int columnIndexY = GetColumnIndex(axis2, out axisAbs2);
            if (columnIndexX >= 0 && columnIndexY >= 0 && ActiveResultsMatrix != null)
            {
                if (axisAbs1 != null && axisAbs1.ScaleCalculated && axisAbs2.ScaleCalculated)
                {
                    DoubleRange scaleRange1 = axisAbs1.Scaling.CalculatedScaling.ScaleRange;
                    DoubleRange scaleRange2 = axisAbs2.Scaling.CalculatedScaling.ScaleRange;

                    while (startPointIndex >= 0)
                    {
                        ValueAccessHelper axisValues = GetValuesToTestReverse(axis1, axis2, preferences, axisIndexY, startPointIndex , columnIndexX, columnIndexY, axisAbs1);
                        // Buffers are read backwards, so a buffer index is turned into a point
                        // index from the buffer's first point. With 1500 points the first buffer
                        // covers 500..1499, and i = 999 is point 1499. The next buffer covers
                        // 0..499.
                        int bufferStartIndex = startPointIndex - axisValues.NumberOfPoints + 1;

                        for (int i = axisValues.NumberOfPoints - 1; i >= 0; i--)
                        {
                            if (axisValues.IsPointDefined(i))
                            {
                                //X Axis value
                                double testValue = axisValues.GetXValue(i);
                                if (!Double.IsInfinity(testValue))
                                {
                                    double value1 = testValue;
                                    if (absoluteScale)
                                    {
                                        value1 = Math.Abs(value1);
                                    }

                                    if (!GetDoIgnoreValue(axisAbs1, value1))
                                    {
                                        //Y Axis value
                                        double value2 = axisValues.GetYValue(i);
                                        if (!GetDoIgnoreValue(axisAbs2, value2))
                                        {
                                            if (axisAbs2.AbsoluteScale)
                                            {
                                                value2 = Math.Abs(value2);
                                            }

                                            bool inRange = (scaleRange1.InRange(value1) && scaleRange2.InRange(value2));
                                            if (inRange)
                                            {
                                                bool isEqual = DoubleRange.AreValuesEqual(valueToFind, value1);
                                                if (isEqual)
                                                {
                                                    pointIndexBefore = bufferStartIndex + i;
                                                    pointIndexAfter = pointIndexBefore;
                                                    return valueToFind;
                                                }
                                                if (DoubleRange.ValueLessThan(value1, valueToFind, 1e-35))
                                                {
                                                    pointIndexBefore = bufferStartIndex + i;
                                                    pointIndexAfter = bufferStartIndex + i;
                                                    return value1;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        startPointIndex -= axisValues.NumberOfPoints;
                    }
                }
            }

            return Double.NaN;
        }

        public int FindPointIndex(double valueToFind, int columnIndexX, CurveAxis axisX, CurveAxis axisY, IVariablePreferences preferences, out double minDistance)
        {
            // Walks the X column in order, shifting and converting each applicable, finite value
            // to display units. For every pair of consecutive kept points that encloses
            // valueToFind, the nearer of the two is kept if it beats the best distance so far. For
            // X values 0, 10, 20 and a target of 12, only 10 and 20 enclose it; the distances are
            // 2 and 8, so index 1 is returned with minDistance 2. No enclosing pair gives -1 and
            // NaN.
            int resultIndex = -1;
            minDistance = Double.NaN;

            // Variable must exist in the ResultsMatrix (not cached because we need its column index to access raw values)
            if (ActiveResultsMatrix != null)
            {
                int bufferSize = GetBufferSize(NumberOfPoints);

                int startPointIndex = 0;
                int firstPointIndex = -1;
                double firstValue = Double.NaN;

                if (columnIndexX >= 0)
                {
                    // Points at or beyond KnownPointCount of the display positions are skipped.
                    VariableDisplayPosition positions = _cache.GetVariableDisplayPosition(axisX, axisY);

                    AxisDefinition axisAbs = axisX.Axis as AxisDefinition;
                    if (axisAbs != null)
                    {
                        while (startPointIndex < NumberOfPoints)
                        {
                            int toRead = GetBufferNumberOfPoints(startPointIndex, bufferSize, NumberOfPoints);
                            double[] values = GetNumericValues(columnIndexX, startPointIndex, toRead, false);

                            // Without a graph the hide-invalid setting is not available, so the
                            // search stops with nothing found.
                            if(_mainGraph == null)
                            {
                                break;
                            }

                            bool[] applicable = ActiveResultsMatrix.GetApplicableIndices(new List<int> { columnIndexX }, _mainGraph.Settings.HideInvalidPoints, startPointIndex, toRead);
                            for (int i = 0; i < toRead; i++)
                            {
                                if (applicable[i] && (startPointIndex + i) < positions.KnownPointCount)
                                {
                                    double value = values[i];
                                    if (!Double.IsInfinity(value))
                                    {
                                        value = ShiftFactors.ApplyShiftFactor(value, axisAbs, axisAbs.ScaleType, axisY.Axis.Index, axisX.Variable, axisAbs.DisplayedVariables.IndexOf(axisX.Variable.Id));
                                        value = axisX.Variable.ConvertToDisplay(value, preferences, null);
                                        if (firstPointIndex >= 0)
                                        {
                                            if (InBetweenDataPoints(valueToFind, firstValue, value))
                                            {
                                                int nearestIndex;
                                                double distance = DistanceToNearest(valueToFind, firstValue, firstPointIndex, value, startPointIndex + i, out nearestIndex);
                                                if (Double.IsNaN(minDistance) || distance < minDistance)
                                                {
                                                    minDistance = distance;
                                                    resultIndex = nearestIndex;
                                                }
                                            }
                                        }

                                        // The previous kept point carries across buffers, so pairs
                                        // that straddle a buffer boundary are still tested.
                                        firstPointIndex = startPointIndex + i;
                                        firstValue = value;
                                    }
                                }
                            }

                            startPointIndex += toRead;
                        }

                        // A one-point curve has no pair, so it matches only if its value equals
                        // valueToFind, with distance 0.
                        if (NumberOfPoints == 1)
                        {
                            // single point
                            if (DoubleRange.AreValuesEqual(valueToFind, firstValue))
                            {
                                resultIndex = 0;
                                minDistance = 0;
                            }
                        }
                    }
                }
            }

            return resultIndex;
        }

        public DoubleRange GetRange(int columnIndexX, IVariableDisplay variable, int startPointIndex, int endPointIndex, IVariablePreferences preferences)
        {
            // Display-unit range of one column over points startPointIndex to endPointIndex, both
            // included. Non-applicable and infinite values are skipped, and no shift factor is
            // applied. For points 10 to 2509, the 2500 points are read as 1000, 1000 and 500. The
            // result is Undefined when the column index is negative, no graph is attached or no
            // value qualifies.
            DoubleRange result = DoubleRange.Undefined;
            if (ActiveResultsMatrix != null)
            {
                int bufferSize = GetBufferSize(endPointIndex - startPointIndex + 1);

                if (columnIndexX >= 0)
                {
                    while (startPointIndex <= endPointIndex)
                    {
                        int toRead = GetBufferNumberOfPoints(startPointIndex, bufferSize, endPointIndex + 1);
                        double[] values = GetNumericValues(columnIndexX, startPointIndex, toRead, false);

                        if(_mainGraph == null)
                        {
                            break;
                        }

                        bool[] applicable = ActiveResultsMatrix.GetApplicableIndices(new List<int> { columnIndexX }, _mainGraph.Settings.HideInvalidPoints, startPointIndex, toRead);
                        for (int i = 0; i < toRead; i++)
                        {
                            if (applicable[i])
                            {
                                double value = values[i];
                                if (!Double.IsInfinity(value))
                                {
                                    value = variable.ConvertToDisplay(value, preferences, null);
                                    result.Update(value);
                                }
                            }
                        }

                        startPointIndex += toRead;
                    }
                }
            }

            return result;
        }

        double DistanceToNearest(double valueToFind, double value1, int index1, double value2, int index2, out int nearestIndex)
        {
            // Ties go to the second point. With valueToFind 15 between 10 and 20, both distances
            // are 5 and index2 is returned.
            double distance1 = Math.Abs(valueToFind - value1);
            double distance2 = Math.Abs(valueToFind - value2);
            if (distance1 < distance2)
            {
                nearestIndex = index1;
                return distance1;
            }
            nearestIndex = index2;
            return distance2;
        }

        bool InBetweenDataPoints(double valueToFind, double lastValueToTest, double value)
        {
            // The pair is ordered first so that descending data works too: values 20 then 10 still
            // enclose 12. Whether an end point counts as inside is decided by DoubleRange.InRange.
            DoubleRange range = new DoubleRange(lastValueToTest, value);
            range.Order();
            return range.InRange(valueToFind);
        }
        
        private List<NearestPoint> GetNearestPoints(double valueToFind, CurveAxis axisX, CurveAxis axisY, IVariablePreferences preferences, bool absoluteScale, int axisIndexY)
        {
            // Scans forward and collects every exact X match and every pair of consecutive kept
            // points whose X values strictly enclose valueToFind. Points are dropped when
            // undefined, infinite or non-positive on a log axis. For X values 1, 3, 5, 3, 1 and a
            // target of 2, the pairs (0,1) and (3,4) are both returned, so the caller must choose.
            // Comparisons use the absolute X when absoluteScale is set, while the stored values
            // are taken before that step.
            List<NearestPoint> result = new List<NearestPoint>();
            
            double previousValue = Double.NaN;
            double previousCompValue = Double.NaN;
            int prevPointIndex = -1;
            int startPointIndex = 0;

            // Variable must exist in the ResultsMatrix (not cached because we need its column index to access raw values)
            int columnIndexX = axisX.ColumnIndex;
            int columnIndexY = axisY.ColumnIndex;
            if (columnIndexX >= 0 && columnIndexY >= 0 && ActiveResultsMatrix != null)
            {
                AxisDefinition axisAbs = axisX.Axis as AxisDefinition;

                if (axisAbs != null && axisAbs.ScaleCalculated && axisY.Axis.ScaleCalculated)
                {
                    while (startPointIndex < NumberOfPoints)
                    {
                        ValueAccessHelper axisValues = GetValuesToTest(axisX, axisY, preferences, axisIndexY, startPointIndex, columnIndexX, columnIndexY, axisAbs);

                        for (int i = 0; i < axisValues.NumberOfPoints; i++)
                        {
                            if (axisValues.IsPointDefined(i))
                            {
                                //X Axis value
                                double testValue = axisValues.GetXValue(i);
                                if (!Double.IsInfinity(testValue))
                                {
                                    double value = testValue;
                                    if (absoluteScale)
                                    {
                                        value = Math.Abs(value);
                                    }
                                    if (!GetDoIgnoreValue(axisX.Axis, value))
                                    {
                                        //Y Axis value
                                        double valueCompare = axisValues.GetYValue(i);
                                        if (!GetDoIgnoreValue(axisY.Axis, valueCompare))
                                        {
                                            if (DoubleRange.AreValuesEqual(valueToFind, value))
                                            {
                                                result.Add(new NearestPoint(startPointIndex + i, testValue));
                                            }
                                            else
                                            {
                                                if (!Double.IsNaN(previousCompValue))
                                                {
                                                    if (DoubleRange.ValueGreaterThan(valueToFind, Math.Min(previousCompValue, value)) && DoubleRange.ValueLessThan(valueToFind, Math.Max(previousCompValue, value), 1e-35))
                                                    {
                                                        result.Add(new NearestPoint(prevPointIndex, previousValue, startPointIndex + i, testValue));
                                                    }
                                                }
                                            }

                                            previousValue = testValue;
                                            previousCompValue = value;
                                            prevPointIndex = startPointIndex + i;
                                        }
                                    }
                                }
                            }
                        }

                        startPointIndex += axisValues.NumberOfPoints;
                    }
                }
            }

            return result;
        }

        private bool GetDoIgnoreValue(IAxis axis, double valueToTest)
        {
            // A log axis cannot show zero or negative values, so such values are left out of
            // searches and ranges on that axis.
            return (axis.LogScale && DoubleRange.ValueLessThanOrEqual(valueToTest, 0));
        }

        public void OnDelayedUpdateStateChanged()
        {
            // Runs a final delayed update with a 15-second transaction timeout, then switches
            // reads back to the original and disposes the copy. ActiveResultsMatrix already points
            // at the original before the copy is disposed. If the transactions cannot be started,
            // the copy stays in use and only a trace line is written.
            if (OnDelayedUpdate(15000))
            {
                if (_usingResultsMatrixCopy)
                {
                    ResultsMatrix copy = ActiveResultsMatrix;
                    ActiveResultsMatrix = _resultsMatrixOriginal;
                    _usingResultsMatrixCopy = false;
                    if (copy != null)
                    {
                        copy.Dispose();
                    }
                }
            }
            else
            {
                Trace.WriteLine("OnDelayedUpdateStateChanged - failed to start transaction");
            }
        }

        public void OnDelayedUpdate()
        {
            // Routine refresh with a short 50 ms timeout, so a busy matrix makes it return quickly
            // without copying.
            OnDelayedUpdate(50);
        }

        public bool OnDelayedUpdate(int timeoutMilliseconds)
        {
            // Takes a transaction on the active matrix, and on the original too when a copy is in
            // use. Only when every needed transaction starts does it recount, copy new points and
            // notify the graph. The new range starts at the earliest copy position among displayed
            // variables: with positions 500 and 560 and 620 original points, it is start 500,
            // count 120. With no positions recorded the start is 0, so all points are reported.
            // The return value says whether the transactions were obtained, not whether points
            // were added.
            bool startedOriginalTransaction = false;
            bool startedCopyTransaction = false;
            try
            {
                if (ActiveResultsMatrix != null)
                {
                    startedCopyTransaction = ActiveResultsMatrix.StartTransaction(false, timeoutMilliseconds) > 0;
                    if (_usingResultsMatrixCopy)
                    {
                        startedOriginalTransaction = OriginalResultsMatrix.StartTransaction(false, timeoutMilliseconds) > 0;
                    }
                    // Without a copy, the active matrix is the original, so its single transaction
                    // is enough.
                    if (startedCopyTransaction && (startedOriginalTransaction || !_usingResultsMatrixCopy))
                    {
                        // Counts are refreshed before deciding whether anything is new, so
                        // CachedOriginalPointCount reflects the original. They are refreshed again
                        // after copying so the active count includes the copied points.
                        _cache.CachePointCounts();
                        int totalNumberOfPoints = _cache.CachedOriginalPointCount;
                        int lastAppendedPoint = GetEarliestLastAppendedPoint();
                        if (totalNumberOfPoints > lastAppendedPoint)
                        {

                            List<PointRange> ranges = new List<PointRange> { new PointRange(lastAppendedPoint, totalNumberOfPoints - lastAppendedPoint) };


                            if (_usingResultsMatrixCopy)
                            {
                                CopyPointsFromOriginal(totalNumberOfPoints);
                            }

                            _cache.CachePointCounts();

                            if (_mainGraph != null)
                            {
                                _mainGraph.OnInsertedPoints(this, new InsertedPointsEventArgs(ranges), IgnoreTimer.Yes);
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine("OnDelayedUpdate - transaction on copy failed");
                    }
                }
            }
            finally
            {
                // Every transaction that was started is ended here, even if copying or notifying
                // throws.
                if (startedCopyTransaction)
                {
                    ActiveResultsMatrix.EndTransaction();
                }

                if (startedOriginalTransaction)
                {
                    _resultsMatrixOriginal.EndTransaction();
                }
            }
            return (startedCopyTransaction && (startedOriginalTransaction || !_usingResultsMatrixCopy));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [Localizable(false)]
        public override string ToString()
        {
            // Diagnostic text only. Localizable(false) marks these literal format strings as not
            // meant for translation.
            string s = String.Format("GRMatrix : special {0} zone {1}", IsSpecialCurve, ZoneId);
            if (ResultsFile != null)
            {
                s += String.Format(" file {0}", ResultsFile.FullFileName);
            }
            return s;
        }

        /// <summary>
        /// Shortcut with no axes, so curve-specific overrides are never consulted.
        /// </summary>
        public string GetLegendText(List<Guid> automaticTextIds)
        {
            bool isOverridden;
            return GetLegendText(automaticTextIds, null, null, -1, Guid.Empty, out isOverridden);
        }

        /// <summary>
        /// As above, but a file or zone id lets a file or zone override take precedence over this
        /// instance's own text.
        /// </summary>
        public string GetLegendText(List<Guid> automaticTextIds, Guid fileOrZoneId)
        {
            bool isOverridden;
            return GetLegendText(automaticTextIds, null, null, -1, fileOrZoneId, out isOverridden);
        }
        
        /// <summary>
        /// Pairs a legend text id with the text captured for it from the original.
        /// </summary>
        private class CachedLegendTextItem
        {
            public CachedLegendTextItem(string text, Guid id)
            {
                Text = text;
                Id = id;
            }
            public string Text { get; private set; }
            public Guid Id { get; private set; }
        }
        
        /// <summary>
        /// Get the legend text if overridden for curve if set otherwise for file or zone if set.
        /// </summary>
        public string GetLegendText(List<Guid> automaticTextIds, IAxis axisX, IAxis axisY, int variableIndexY, Guid fileOrZoneId, out bool isOverridden)
        {
            // Picks text in this order. First, an override on the exact curve when both axes are
            // given. Otherwise, a file or zone override when an id is given. Then this instance's
            // override text when enabled and non-empty. Finally, automatic text built from
            // automaticTextIds, taken from the snapshot once it exists and from the active matrix
            // before that. Empty text results without a graph or when its curve settings are not
            // CurvesDisplaySettings.
            isOverridden = false;

            if (_mainGraph != null)
            {
                CurvesDisplaySettings curvesSettings = _mainGraph.CurvesSettings as CurvesDisplaySettings;
                if (curvesSettings != null)
                {
                    if (axisX != null && axisY != null)
                    {
                        // The curve key uses the X axis's first displayed variable and the Y
                        // variable at variableIndexY, so variableIndexY has to be valid for the Y
                        // axis.
                        CurveOverride curveOverride = curvesSettings.CurveOverrides.Find(new GraphCurve(this, axisX, axisX.GetDisplayedVariableWithOverride(0), axisY, axisY.DisplayedVariables[variableIndexY]));
                        if (curveOverride != null && !string.IsNullOrEmpty(curveOverride.OverriddenLegendText))
                        {
                            isOverridden = true;
                            return curveOverride.OverriddenLegendText;
                        }
                    }
                    else
                    {
                        if (fileOrZoneId != Guid.Empty)
                        {
                            CurveOverride fileOverride = curvesSettings.CurveOverrides.Find(fileOrZoneId);
                            if (fileOverride != null && !string.IsNullOrEmpty(fileOverride.OverriddenLegendText))
                            {
                                isOverridden = true;
                                return fileOverride.OverriddenLegendText;
                            }
                        }
                    }
                
                    if (!UseOverriddenLegendText || string.IsNullOrEmpty(OverriddenLegendText))
                    {
                        string text = String.Empty;
                        if (automaticTextIds.Count > 0)
                        {
                            if (_cachedLegendItems != null)
                            {
                                text = GetLegendTextFromCache(automaticTextIds, text);
                            }
                            else
                            {
                                text = GetLegendTextFromResultsMatrix(automaticTextIds, text);
                            }
                        }
                        return text;
                    }
                    isOverridden = true;
                    return OverriddenLegendText;
                }
            }
            return String.Empty;
        }

        public List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            // Always ends up querying the original: directly while a copy is in use, and through
            // the active matrix, which is then the original, otherwise.
            List<Guid> result = new List<Guid>();
            if (_usingResultsMatrixCopy)
            {
                if (_resultsMatrixOriginal != null)
                {
                    result = _resultsMatrixOriginal.GetGraphTextItemScalarIds(scalarId, scalarPool);
                }
            }
            else
            {
                if (ActiveResultsMatrix != null)
                {
                    result = ActiveResultsMatrix.GetGraphTextItemScalarIds(scalarId, scalarPool);
                }
            }
            return result;
        }

        public List<GraphTextItem> GetInformationTextItems()
        {
            // While a copy is in use, the snapshot from the first copy is returned, or an empty
            // list before one exists, and the original is not locked. Otherwise the original is
            // read live under a transaction.
            List<GraphTextItem> result;
            if (_usingResultsMatrixCopy)
            {
                result = _cachedInformationTextItems ?? new List<GraphTextItem>();
            }
            else
            {
                using (Transaction trans = Transaction.On(_resultsMatrixOriginal))
                {
                    result = _resultsMatrixOriginal.CalculatorPresent ? _resultsMatrixOriginal.GetInformationTextItems() : new List<GraphTextItem>();
                }
            }
            return result;
        }

        public Scalar GetInformationScalar(GraphTextItem item)
        {
            // Always reads the original under a transaction; returns null when it has no
            // calculator.
            Scalar result = null;
            using (Transaction trans = Transaction.On(_resultsMatrixOriginal))
            {
                if (_resultsMatrixOriginal.CalculatorPresent)
                {
                    result = _resultsMatrixOriginal.GetGraphTextItem(item.Id);
                }
            }
            return result;
        }

        string GetLegendTextFromCache(List<Guid> automaticTextIds, string text)
        {
            // Builds text in the order of the filtered ids, using the first cached entry for each.
            // Ids with no cached entry add nothing.
            if (automaticTextIds.Count > 0 && _cachedLegendItems != null && _cachedLegendItems.Count > 0)
            {
                List<Guid> fixedItems = FixLegendItems(automaticTextIds);
                foreach (Guid cachedId in fixedItems)
                {
                    foreach (CachedLegendTextItem item in _cachedLegendItems)
                    {
                        if (item.Id == cachedId)
                        {
                            text = AppendLegendItem(text, item.Text);
                            break;
                        }
                    }
                }
            }
            return text;
        }

        string GetLegendTextFromResultsMatrix(List<Guid> automaticTextIds, string text)
        {
            // Reads the current scalars for the filtered ids from the active matrix, which during
            // delayed update is the copy.
            if (automaticTextIds.Count > 0 && ActiveResultsMatrix != null && ActiveResultsMatrix.CalculatorPresent)
            {
                List<Guid> fixedItems = FixLegendItems(automaticTextIds);
                List<Scalar> texts = ActiveResultsMatrix.GetGraphTextItems(fixedItems);
                foreach (Scalar scalar in texts)
                {
                    text = AppendLegendItem(text, GetScalarText(scalar));
                }
            }
            return text;
        }

        /// <summary>
        /// Append to legend list using list separator.
        /// </summary>
        static string AppendLegendItem(string text, string itemText)
        {
            // Line breaks inside an item become spaces and the item is trimmed. With a list
            // separator of ",", appending " Run\r\n2 " to "Sample 1" gives "Sample 1,Run 2". An
            // empty item still adds a separator when text is already non-empty.
            if (text.Length > 0)
            {
                text += CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
            itemText = itemText.Replace("\r\n", " ");
            text += itemText.Trim();
            return text;
        }
        
        List<Guid> FixLegendItems(List<Guid> textIds)
        {
            // Without a results file, the file-related ids are removed from the caller's list
            // itself. The variable name id is then removed only from the returned copy, so it
            // never reaches the text lookups.
            if (_resultsFile == null)
            {
                textIds.Remove(ScalarIds.GraphLegendFileName);
                textIds.Remove(ScalarIds.GraphTextFullFileName);
                textIds.Remove(ScalarIds.GraphLegendOperator);
                textIds.Remove(ScalarIds.GraphLegendProject);
                textIds.Remove(ScalarIds.GraphLegendGeometryName);
                textIds.Remove(ScalarIds.GraphLegendProcedureName);
                textIds.Remove(ScalarIds.GraphLegendSampleName);
                textIds.Remove(ScalarIds.GraphLegendSampleNotes);
                textIds.Remove(ScalarIds.GraphLegendInstrumentId);
            }
            List<Guid> legendIds = new List<Guid>(textIds);
            legendIds.Remove(ScalarIds.GraphLegendVariableName);
            return legendIds;
        }

        static string GetScalarText(Scalar scalar)
        {
            // Numeric scalars give no legend text, only string scalars do.
            if (scalar.IsNumeric)
            {
                return string.Empty;
            }
            return scalar.GetString();
        }

        void CacheLegendItems()
        {
            // Captures text for every legend id the original offers, after filtering, pairing the
            // i-th scalar with the i-th id. It relies on GetGraphTextItems returning one scalar
            // per id, in order. Without a calculator the list stays empty but non-null, which
            // still counts as cached for CopyPointsFromOriginal and GetLegendText.
            _cachedLegendItems = new List<CachedLegendTextItem>();
            if (OriginalResultsMatrix.CalculatorPresent)
            {
                List<Guid> textIds = OriginalResultsMatrix.AvailableGraphLegendIds;
                textIds = FixLegendItems(textIds);

                List<Scalar> texts = OriginalResultsMatrix.GetGraphTextItems(textIds);
                for (int i = 0; i < textIds.Count; i++)
                {
                    Scalar scalar = texts[i];
                    string text = string.Empty;
                    if (scalar.IsNumeric)
                    {
                        // suppress text for numeric values
                    }
                    else
                    {
                        text = scalar.GetString();
                    }
                    _cachedLegendItems.Add(new CachedLegendTextItem(text, textIds[i]));
                }
            }
        }

        IEnumerable<PointRange> OnInsertedPoints(InsertedPointsEventArgs e)
        {
            // Clears every cached count, position and range before forwarding. The ranges are
            // returned so that OnMatrixChanged can recognise value changes inside them later in
            // the same batch.
            if (_mainGraph != null)
            {
                _cache.ClearAll();
                _mainGraph.OnInsertedPoints(this, e, IgnoreTimer.No);
            }
            return e.PointRanges;
        }

        void OnRemovedPoints(RemovedPointsEventArgs e)
        {
            if (_mainGraph != null)
            {
                // The graph is asked for its total point count before the cache is cleared, and
                // that count is passed to OnRemovedPoints afterwards.
                int totalNumberOfPoints = _mainGraph.OnBeforeRemovePoints(this, e);
                _cache.ClearAll();
                _mainGraph.OnRemovedPoints(this, e, totalNumberOfPoints);
            }
        }

        void OnRemovedVariables(RemovedVariablesEventArgs e)
        {
            if (_mainGraph != null)
            {
                foreach (Guid varId in e.Variables)
                {
                    // A variable gone from the original but still in the active matrix can only be
                    // a column of the copy, so it is dropped there together with its copy
                    // position. Without a copy both references are the same matrix and nothing is
                    // removed here.
                    if (!_resultsMatrixOriginal.ContainsVariable(varId) && ActiveResultsMatrix.ContainsVariable(varId))
                    {
                        ActiveResultsMatrix.RemoveVariable(varId);
                        RemoveLastAppendedPoint(varId);
                    }
                }
                // Cache entries are removed and counts refreshed before the graph hears of the
                // removal.
                _cache.RemoveVariablesFromCache(e.Variables);
                _cache.CachePointCounts();
                _mainGraph.OnRemovedVariables(this, e);
            }
        }

        void OnInsertedVariables(InsertedVariablesEventArgs e)
        {
            if (_mainGraph != null)
            {
                // The graph is told first, and point counts are recounted afterwards.
                _mainGraph.OnInsertedVariables(this, e);
                _cache.CachePointCounts();
            }
        }
       
        void OnModifiedPointValues(ModifiedPointValuesEventArgs e)
        {
            if (_mainGraph != null)
            {
                // The event's column index is resolved against the original. An index outside its
                // columns yields Guid.Empty, which is then used to clear cache entries and ranges.
                Guid variableId = GetIdFromVariableIndex(e.VariableIndex);  
                _cache.ClearCache(variableId);
                _cache.CachedRanges.ClearCachedRanges(variableId);
                _mainGraph.OnModifiedPointValues(this, e.PointRanges, variableId);
            }
        }

        void OnModifiedPointFlags()
        {
            if (_mainGraph != null)
            {
                // All cached values and ranges are dropped. Special curves are not reported to the
                // graph as modified.
                _cache.ClearCache(false);
                _cache.CachedRanges.ClearCachedRanges();
                if (!IsSpecialCurve)
                {
                    _mainGraph.OnModifiedCurve(this, Guid.Empty);
                }
            }
        }

        void OnMatrixCleared()
        {
            if (_mainGraph != null)
            {
                // Clears cached values but not cached ranges before telling the graph.
                _cache.ClearCache(false);
                _mainGraph.OnMatrixCleared(this);
            }
        }

        /// <summary>
        /// Called when the matrix is changed.
        /// </summary>
        /// <param name="sender">The result matrix.</param>
        /// <param name="e">The parameters of the changed matrix.</param>
        void ResultsMatrixMatrixChanged(object sender, MultipleEventArgs e)
        {
            // Runs on whichever thread raised the event, and any exception is reported without a
            // dialog instead of reaching the matrix that raised it. With delayed update on for an
            // ordinary curve, a batch holding inserted points, flag changes or value changes to a
            // non-derivative column is not handled here at all, including its other events; the
            // copy is refreshed only by OnDelayedUpdate.
            try
            {
                if (_mainGraph != null)
                {
                    if (_mainGraph.ParentControl != null)
                    {
                        bool calculationPointChanged = false;
                        if (_mainGraph.DelayedUpdateEnabled && !IsSpecialCurve)
                        {
                            for (int i = 0; i < e.Count; i++)
                            {
                                SingleEventArgs args = e[i];
                                switch ((ResultsMatrixEventType)args.Type)
                                {
                                    case ResultsMatrixEventType.InsertedPoints:
                                    case ResultsMatrixEventType.ModifiedPointFlags:
                                        {
                                            calculationPointChanged = true;
                                            break;
                                        }
                                    case ResultsMatrixEventType.ModifiedPointValues:
                                        {
                                            int variableIndex = ((ModifiedPointValuesEventArgs)args).VariableIndex;
                                            // A column index of -1 never marks the batch.
                                            if (variableIndex != -1)
                                            {
                                                Guid variableId = _resultsMatrixOriginal.GetVariable(variableIndex);
                                                if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(variableId))
                                                {
                                                    calculationPointChanged = true;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }

                        if (!calculationPointChanged)
                        {
                            if (_mainGraph.ParentControl.InvokeRequired)
                            {
                                // BeginInvoke queues the call and returns at once, so the batch is
                                // handled later on the control's thread.
                                _mainGraph.ParentControl.BeginInvoke(new MatrixChangedDelegate(OnMatrixChanged), e);
                            }
                            else
                            {
                                OnMatrixChanged(e);
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine("ResultsMatrix_MatrixChanged ParentControl null");
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 13022, "Failed to handle the results matrix changing", ex, false);
            }
        }

        void OnMatrixChanged(MultipleEventArgs e)
        {
            // Handles a batch under a transaction on the original. A reload anywhere in the batch
            // replaces all other handling.
            using (Transaction trans = Transaction.On(_resultsMatrixOriginal))
            {
                // check for a data reload
                ReloadedEventArgs reloadedArgs = e.GetLastOccurrence((int)ResultsMatrixEventType.Reloaded) as ReloadedEventArgs;
                if (reloadedArgs != null)
                {
                    OnDataReloaded();
                    return;
                }
            
                if (_mainGraph == null)
                {
                    return;
                }
                // For a special curve with delayed update, clearing the copy positions makes
                // OnDelayedUpdate start from point 0, so every point is copied again and reported
                // as inserted.
                if (_mainGraph.DelayedUpdateEnabled && IsSpecialCurve)
                {
                    _lastAppendedPoints.Clear();
                    OnDelayedUpdate();
                    return;
                }

                bool insertedPoints = false;
                List<PointRange> insertedRanges = new List<PointRange>();
                // Events are handled in batch order, so inserted ranges seen earlier decide
                // whether later value changes are ignored.
                for (int i = 0; i < e.Count; i++)
                {
                    SingleEventArgs args = e[i];
                    switch ((ResultsMatrixEventType)args.Type)
                    {
                        case ResultsMatrixEventType.InsertedPoints:
                            insertedRanges.AddRange(OnInsertedPoints((InsertedPointsEventArgs)args));
                            insertedPoints = true;
                            break;
                        case ResultsMatrixEventType.RemovedPoints:
                            OnRemovedPoints((RemovedPointsEventArgs)args);
                            break;
                        case ResultsMatrixEventType.ModifiedPointValues:
                            ModifiedPointValuesEventArgs modifiedArgs = (ModifiedPointValuesEventArgs)args;
                            bool ignorePoints = false;
                            if (insertedPoints)
                            {
                                // The modified points are actual a result of inserting points, therefore
                                // graphically they should be ignored - or we will see the curve, the curve changes, 
                                // then we see it again - looks bad.
                                for (int x = 0; x < insertedRanges.Count && !ignorePoints; x++)
                                {
                                    for (int mod = 0; mod < modifiedArgs.PointRanges.Count; mod++)
                                    {
                                        PointRange modifiedRange = modifiedArgs.PointRanges[mod];
                                        // Only the first and last point of each modified range are
                                        // tested. With points 100..149 inserted, a change to
                                        // 120..129 is ignored, while a change to 90..99 is still
                                        // handled.
                                        if (insertedRanges[x].IsPointInRange(modifiedRange.Start) || 
                                            insertedRanges[x].IsPointInRange(modifiedRange.Start + modifiedRange.Count - 1))
                                        {
                                            ignorePoints = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (!ignorePoints)
                            {
                                OnModifiedPointValues(modifiedArgs);
                            }
                            break;
                        case ResultsMatrixEventType.RemovedVariables:
                            OnRemovedVariables((RemovedVariablesEventArgs)args);
                            break;                            
                        case ResultsMatrixEventType.InsertedVariables:
                            OnInsertedVariables((InsertedVariablesEventArgs)args);
                            break;
                        case ResultsMatrixEventType.ModifiedPointFlags:
                            OnModifiedPointFlags();
                            break;
                        case ResultsMatrixEventType.MatrixCleared:
                            OnMatrixCleared();
                            break;
                    }
                }
            }
        }

        void OnDataReloaded()
        {
            // Drops all cached data before the graph reloads from this instance.
            if (_mainGraph != null)
            {
                _cache.ClearAll();
                _mainGraph.OnDataReloaded(this);
            }
        }

        double GetInterpolatedValue(double valueToFindAxis1, ref CurveAxis axisX, ref CurveAxis axisY, int axisIndexY, NearestPoint nearestPoint)
        {
            // Interpolates Y at valueToFindAxis1 on the straight line through the two neighbours.
            // It works in log space on a log axis and takes the antilog of the result on a log Y
            // axis. On linear axes, neighbours (1, 10) and (3, 30) give 20 at X = 2. X values come
            // from the NearestPoint, and Y values are read again in display units. A log Y axis
            // with a non-positive neighbour gives NaN, as does an axis that is not an
            // AxisDefinition.
            double previousValueAxis2 = GetDisplayValue(nearestPoint.PreviousPointIndex, axisY, axisIndexY);
            double nextValueAxis2 = GetDisplayValue(nearestPoint.NextPointIndex, axisY, axisIndexY);
            AxisDefinition axisAbsX = axisX.Axis as AxisDefinition;
            AxisDefinition axisAbsY = axisY.Axis as AxisDefinition;
            if (axisAbsX != null && axisAbsY != null)
            {
                AxisDefinition axisAbs2 = axisY.Axis as AxisDefinition;
                if (!axisAbs2.LogScale || (previousValueAxis2 > 0 && nextValueAxis2 > 0))
                {
                    double previousValueAxis1 = nearestPoint.PreviousPointValue;
                    double nextValueAxis1 = nearestPoint.NextPointValue;
                    if (axisAbsX.LogScale)
                    {
                        previousValueAxis1 = axisAbsX.Log(previousValueAxis1);
                        nextValueAxis1 = axisAbsX.Log(nextValueAxis1);
                        valueToFindAxis1 = axisAbsX.Log(valueToFindAxis1);
                    }
                    if (axisY.Axis.LogScale)
                    {
                        previousValueAxis2 = axisAbsY.Log(previousValueAxis2);
                        nextValueAxis2 = axisAbsY.Log(nextValueAxis2);
                    }
                    Line line = new Line(previousValueAxis1, previousValueAxis2, nextValueAxis1, nextValueAxis2);
                    double actualValueAxis2 = line.YatX(valueToFindAxis1);
                    if (axisY.Axis.LogScale)
                    {
                        actualValueAxis2 = axisAbsY.Antilog(actualValueAxis2);
                    }
                    return actualValueAxis2;
                }
            }
            return Double.NaN;
        }

        Guid GetIdFromVariableIndex(int variableIndex)
        {
            // The index comes from the original's events, so it is resolved in the original; an
            // index outside its columns gives Guid.Empty.
            return (variableIndex >= 0 && _resultsMatrixOriginal != null && variableIndex < _resultsMatrixOriginal.VariableCount ? _resultsMatrixOriginal.GetVariable(variableIndex) : Guid.Empty);
        }

        int GetColumnIndex(ICurveAxis curveAxis, out AxisDefinition axis)
        {
            // Only an AxisDefinition axis yields its column index. Otherwise the result is -1 with
            // a null axis, which every caller treats as no value.
            int columnIndex = -1;
            axis = null;
            if (curveAxis != null)
            {
                axis = curveAxis.Axis as AxisDefinition;
                if (axis != null)
                {
                    columnIndex = curveAxis.ColumnIndex;
                }
            }
            return columnIndex;
        }

        void AddVariableToCopy(Guid variableId, bool isCalculated = false, ResultsColumn.DefaultValueType defaultValueType = ResultsColumn.DefaultValueType.LastValue)
        {
            // Adds a column to the copy only for a variable the original has and the copy lacks,
            // so repeated calls do nothing. Date-time columns stay DateTime, integer columns stay
            // Int, and every other storage type is created as Double.
            if (_resultsMatrixOriginal.ContainsVariable(variableId) && !ActiveResultsMatrix.ContainsVariable(variableId))
            {
                int columnIndex = _resultsMatrixOriginal.GetVariableIndex(variableId);
                ActiveResultsMatrix.AddVariable(variableId, _resultsMatrixOriginal.IsColumnDateTime(columnIndex) ? ValueStorageType.DateTime: (_resultsMatrixOriginal.GetColumnStorageType(columnIndex) == ValueStorageType.Int ? ValueStorageType.Int : ValueStorageType.Double), isCalculated ? ResultsColumn.IsCalculated.Yes : ResultsColumn.IsCalculated.No, defaultValueType, false);
            }
        }

        void CopyPointsFromOriginal(int totalNumberOfPoints)
        {
            // Grows the copy to totalNumberOfPoints and, per displayed variable, copies only the
            // points after its recorded position, then records totalNumberOfPoints as the new
            // position. With A copied up to 500 and B newly displayed, a total of 620 copies 120
            // points of A from 500 and all 620 of B from 0. The first copy also snapshots
            // information and legend text and tells the graph, with redraw suspended and resumed
            // in finally.
            bool needsRedraw = (_cachedLegendItems == null || _cachedInformationTextItems == null);
            if (_mainGraph != null && ActiveResultsMatrix != null)
            {
                try
                {
                    if (needsRedraw)
                    {
                        _mainGraph.SuspendRedraw();
                    }

                    // Transactions are taken on the copy first and then on the original, the same
                    // order used by the per-variable overload and OnAxisVariablesChanged.
                    using (Transaction transCopy = Transaction.On(ActiveResultsMatrix))
                    {
                        using (Transaction trans = Transaction.On(_resultsMatrixOriginal))
                        {
                            List<Guid> displayedIds = _mainGraph.GetAllDisplayedVariables();

                            ActiveResultsMatrix.PointCount = totalNumberOfPoints;
                            foreach (Guid id in displayedIds)
                            {
                                int firstNewPoint = GetLastAppendedPoint(id);
                                int numberOfNewPoints = totalNumberOfPoints - firstNewPoint;

                                CopyPointsFromOriginal(firstNewPoint, numberOfNewPoints, totalNumberOfPoints, id);

                                SetLastAppendedPoint(totalNumberOfPoints, id);
                            }

                            if (_cachedInformationTextItems == null)
                            {
                                _cachedInformationTextItems = _resultsMatrixOriginal.CalculatorPresent ? _resultsMatrixOriginal.GetInformationTextItems() : new List<GraphTextItem>();
                                _mainGraph.OnInformationTextChanged(false);
                            }

                            if (_cachedLegendItems == null)
                            {
                                CacheLegendItems();
                                _mainGraph.OnLegendContentsChanged(false);
                            }
                        }
                    }
                }
                finally
                {
                    if (needsRedraw)
                    {
                        _mainGraph.ResumeRedraw();
                    }
                }
            }
        }

        void CopyPointsFromOriginal(int startIndex, int countToCopy, int totalNumberOfPoints, Guid variableId)
        {
            // Derivative variables are always recopied from point 0, so their whole column is
            // refreshed. Values move in chunks of at most 1000 points, read with undefined
            // checking and written as experiment values; 2500 points go as 1000, 1000 and 500.
            if (ActiveResultsMatrix != null)
            {
                using (Transaction transCopy = Transaction.On(ActiveResultsMatrix))
                {
                    using (Transaction trans = Transaction.On(_resultsMatrixOriginal))
                    {
                        if (VariablesManager.Instance.Derivatives.IsDerivativeVariable(variableId))
                        {
                            startIndex = 0;
                            countToCopy = totalNumberOfPoints;
                        }

                        ActiveResultsMatrix.PointCount = totalNumberOfPoints;
                        
                        // Nothing is copied unless the variable has a column in both matrices, but
                        // the point count is still set.
                        if (_resultsMatrixOriginal.ContainsVariable(variableId) && ActiveResultsMatrix.ContainsVariable(variableId))
                        {
                            int originalColumn = _resultsMatrixOriginal.GetVariableIndex(variableId);
                            int copyColumn = ActiveResultsMatrix.GetVariableIndex(variableId);
                            if (copyColumn >= 0 && originalColumn >= 0)
                            {
                                int index = 0;
                                while (index < countToCopy)
                                {
                                    int toRead = (countToCopy - index) > MaxValueBufferSize ? MaxValueBufferSize : countToCopy - index;
                                    double[] values = _resultsMatrixOriginal.GetDoubles(originalColumn, index + startIndex, toRead, true);
                                    ActiveResultsMatrix.SetValues(copyColumn, index + startIndex, toRead, values, FromExperiment.Yes);
                                    index += toRead;
                                }
                            }
                        }
                        // A copy starting at point 0, either a first copy or a derivative
                        // variable, also clears that variable's cached ranges, which were built
                        // from the earlier contents.
                        if (startIndex == 0)
                        {
                            _cache.CachedRanges.ClearCachedRanges(variableId);
                        }
                    }
                }
            }
        }

        private void SetLastAppendedPoint(int count, Guid variableId)
        {
            // Updates the variable's entry or adds one. Each variable has at most one entry,
            // because the lookup runs before every add.
            LastAppendedPointInformation info = FindLastAppendedPoint(variableId);
            if (info != null)
            {
                info.LastAppendedPoint = count;
            }
            else
            {
                _lastAppendedPoints.Add(new LastAppendedPointInformation { LastAppendedPoint = count, VariableId = variableId });
            }
        }

        LastAppendedPointInformation FindLastAppendedPoint(Guid variableId)
        {
            foreach (LastAppendedPointInformation info in _lastAppendedPoints)
            {
                if (info.VariableId == variableId)
                {
                    return info;
                }
            }
            return null;
        }

        int GetEarliestLastAppendedPoint()
        {
            // Smallest copy position among entries for variables that are displayed now; entries
            // for variables no longer displayed are ignored. Returns 0 when none match or no graph
            // is attached. For positions 500, 560 and 620 it returns 500.
            int result = 0;
            if (_mainGraph != null)
            {
                List<Guid> displayedIds = _mainGraph.GetAllDisplayedVariables();

                bool first = true;
                foreach (LastAppendedPointInformation info in _lastAppendedPoints)
                {
                    if (displayedIds.Contains(info.VariableId))
                    {
                        if (first)
                        {
                            result = info.LastAppendedPoint;
                            first = false;
                        }
                        else
                        {
                            result = Math.Min(result, info.LastAppendedPoint);
                        }
                    }
                }
            }

            return result;
        }

        int GetLastAppendedPoint(Guid variableId)
        {
            // A variable never copied starts at 0, so its whole column gets copied.
            LastAppendedPointInformation info = FindLastAppendedPoint(variableId);
            return (info != null) ? info.LastAppendedPoint : 0;
        }

        void RemoveLastAppendedPoint(Guid variableId)
        {
            // Removes the first entry for the variable, which is the only one SetLastAppendedPoint
            // allows.
            for (int i = 0; i < _lastAppendedPoints.Count; i++)
            {
                LastAppendedPointInformation info = _lastAppendedPoints[i];
                if (info.VariableId == variableId)
                {
                    _lastAppendedPoints.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// One copy position per variable, kept in _lastAppendedPoints.
        /// </summary>
        class LastAppendedPointInformation
        {
            public Guid VariableId { get; set; }
            public int LastAppendedPoint { get; set; }
        }

        /// <summary>
        /// The shift-factor members below forward to the shared GraphResultsMatrixShiftFactors
        /// object, which the constructor bound to this instance and the graph.
        /// </summary>
        public double GetYShiftFactor(Guid variableId)
        {
            return ShiftFactors.GetYShiftFactor(variableId);
        }
        
        public double GetYShiftFactor(int axisIndexY, int variableIndexY)
        {
            return _shiftFactors.GetYShiftFactor(axisIndexY, variableIndexY);
        }
        
        public void SetYShiftFactor(Guid variableId, double shiftFactor)
        {
            ShiftFactors.SetYShiftFactor(variableId, shiftFactor);
        }

        public void SetYShiftFactor(int axisIndexY, int variableIndexY, double shiftFactor)
        {
            ShiftFactors.SetYShiftFactor(axisIndexY, variableIndexY, shiftFactor);
        }
        
        public void ResetShiftFactors()
        {
            ShiftFactors.ResetShiftFactors();
        }

        public int GetOriginalPointIndex(int index, ICurveAxis axisX, ICurveAxis axisY)
        {
            // Maps a display point index to the first original point it came from; indices outside
            // 0..DisplayPointCount-1 give -1. The explicit casts to CurveAxis throw
            // InvalidCastException for any other ICurveAxis implementation.
            int originalPoint = -1;
            VariableDisplayPosition positions = _cache.GetVariableDisplayPosition((CurveAxis)axisX, (CurveAxis)axisY);
            if (positions != null)
            {
                if (index >= 0 && index < positions.DisplayPointCount)
                {
                    originalPoint = positions.GetFirstOriginalPointIndex(index);
                }
            }
            return originalPoint;
        }

        public int GetCachedPointIndex(int originalPointIndex, ICurveAxis axisX, ICurveAxis axisY)
        {
            // Reverse mapping from an original point index below NumberOfPoints to its display
            // index; otherwise -1.
            int cachedPointIndex = -1;
            VariableDisplayPosition positions = _cache.GetVariableDisplayPosition((CurveAxis)axisX, (CurveAxis)axisY);
            if (positions != null)
            {
                if (originalPointIndex >= 0 && originalPointIndex < NumberOfPoints)
                {
                    cachedPointIndex = positions.GetDisplayPointIndex(originalPointIndex);
                }
            }
            return cachedPointIndex;
        }

        public int GetCachedPointCount(ICurveAxis axisX, ICurveAxis axisY)
        {
            // Number of display points for this axis pair, or 0 when no position data exists.
            int displayPointCount = 0;
            VariableDisplayPosition positions = _cache.GetVariableDisplayPosition((CurveAxis)axisX, (CurveAxis)axisY);
            if (positions != null)
            {
                displayPointCount = positions.DisplayPointCount;
            }
            return displayPointCount;            
        }

        public List<PointRange> GetInvalidPoints(IGraphCurve curve, double[] valuesX, double[] valuesY, IVariablePreferences preferences)
        {
            // Builds runs of points that should not be drawn from the applicable flags of both
            // columns. Infinite values go through ResultsValueHelper.FlagInfinity, and on a log
            // axis NaN values are excluded too. For flags false, true, true, false, false, false,
            // true, false over 8 points, the ranges are (start 0, count 1), (3, 3) and (7, 1).
            // Returns an empty list when valuesX is null, no graph is attached or a scale is not
            // calculated yet.
            List<PointRange> invalidPoints = new List<PointRange>();

            if (valuesX == null)
                return invalidPoints;

            int count = valuesX.Length;

            if (_mainGraph != null && ActiveResultsMatrix != null && curve.XAxis.Axis.ScaleCalculated && curve.YAxis.Axis.ScaleCalculated)
            {
                int bufferSize = GetBufferSize(count);

                int startPointIndex = 0;

                int columnIndexX = curve.XAxis.ColumnIndex;
                int columnIndexY = curve.YAxis.ColumnIndex;
                if (columnIndexX >= 0 && columnIndexY >= 0)
                {
                    bool isAnyBufferLogX = AxisScaling.IsLogScale(curve.XAxis.Axis.ScaleType);
                    bool isAnyBufferLogY = AxisScaling.IsLogScale(curve.YAxis.Axis.ScaleType);

                    int lastInvalidStart = -1;
                    int lastInvalidEnd = -1;

                    while (startPointIndex < count)
                    {
                        int toRead = GetBufferNumberOfPoints(startPointIndex, bufferSize, count);
                        
                        bool[] applicable;
                        using(Transaction trans = Transaction.On(ActiveResultsMatrix))
                        {
                            applicable = ActiveResultsMatrix.GetApplicableIndices(columnIndexX, columnIndexY, _mainGraph.Settings.HideInvalidPoints, startPointIndex, toRead);
                        }
                        // The value arrays are indexed by absolute point index, while applicable
                        // is indexed within the buffer, hence startPointIndex + i below.
                        ResultsValueHelper.FlagInfinity(valuesX, valuesY, startPointIndex, applicable, toRead, false);
                        // NaN values are dropped only when either axis is logarithmic; on linear
                        // axes they keep their applicable flag.
                        if (isAnyBufferLogX || isAnyBufferLogY)
                        {
                            for (int i = 0; i < toRead; i++)
                            {
                                if (applicable[i])
                                {
                                    if (Double.IsNaN(valuesX[startPointIndex + i]) || Double.IsNaN(valuesY[startPointIndex + i]))
                                    {
                                        applicable[i] = false;
                                    }
                                }
                            }
                        }

                        for(int i = 0; i < toRead; i++)
                        {
                            // An open run survives between buffers, so a run crossing a buffer
                            // boundary is reported as one range.
                            if(!applicable[i])
                            {
                                //The value should not be plotted
                                if(lastInvalidStart == -1)
                                {
                                    //First of a new set
                                    lastInvalidStart = i + startPointIndex;
                                    lastInvalidEnd = i + startPointIndex;
                                }
                                else
                                {
                                    lastInvalidEnd = i + startPointIndex;
                                }
                            }
                            else
                            {
                                //The value should be plotted
                                if(lastInvalidStart != -1)
                                {
                                    //End of last invalid block
                                    invalidPoints.Add(new PointRange(lastInvalidStart, lastInvalidEnd - lastInvalidStart + 1));
                                    lastInvalidStart = -1;
                                    lastInvalidEnd = -1;
                                }
                            }
                        }
                        startPointIndex += toRead;
                    }

                    // A run still open at the end is closed here, so trailing invalid points are
                    // reported too.
                    if (lastInvalidStart != -1)
                    {
                        //End of last invalid block
                        invalidPoints.Add(new PointRange(lastInvalidStart, lastInvalidEnd - lastInvalidStart + 1));
                    }
                }
            }
            return invalidPoints;
        }

        /// <summary>
        /// Get the number of points for the buffer to read.
        /// </summary>
        /// <param name="valueIndex">Value start index.</param>
        /// <param name="bufferSize">Normal buffer size.</param>
        /// <param name="numberOfPointsToCache">The total number of points to cache, we don't want to read past the end of this value.</param>
        /// <returns>Number of points to read.</returns>
        public static int GetBufferNumberOfPoints(int valueIndex, int bufferSize, int numberOfPointsToCache)
        {
            // A full buffer unless that would pass the end. At 2000 with buffer 1000 and 2500
            // points, 3000 would pass 2500, so 500 are read.
            int toRead = valueIndex + bufferSize <= numberOfPointsToCache ? bufferSize : numberOfPointsToCache - valueIndex;
            return toRead;
        }

        /// <summary>
        /// Get the buffer size for reading the given number of points, limited to the maximum buffer size.
        /// </summary>
        /// <param name="numberOfPoints">The number of points to read.</param>
        /// <returns>The buffer size.</returns>
        public static int GetBufferSize(int numberOfPoints)
        {
            // Caps at MaxValueBufferSize: 2500 gives 1000 and 300 gives 300. Zero and negative
            // counts pass through unchanged.
            int bufferSize = numberOfPoints > MaxValueBufferSize ? MaxValueBufferSize : numberOfPoints;
            return bufferSize;
        }

        internal void OnAxisVariablesChanged()
        {
            // When a copy is in use and a displayed variable is missing from it, the missing
            // columns are added. Then every displayed variable, not only the new ones, is recopied
            // from point 0 up to the cached original count. Shift factors and point counts are
            // refreshed in every case, copy or not.
            if (_mainGraph != null && _mainGraph.DelayedUpdateEnabled && _usingResultsMatrixCopy && ActiveResultsMatrix != null)
            {
                using (Transaction transCopy = Transaction.On(ActiveResultsMatrix))
                {
                    List<Guid> displayedIds = _mainGraph.GetAllDisplayedVariables();
                    if (!ActiveResultsMatrix.ContainsVariables(displayedIds))
                    {
                        using (Transaction trans = Transaction.On(_resultsMatrixOriginal))
                        {
                            foreach (Guid id in displayedIds)
                            {
                                if (!ActiveResultsMatrix.ContainsVariable(id))
                                {
                                    AddVariableToCopy(id, false, ResultsColumn.DefaultValueType.NotSpecified);
                                }
                                if (_cache.CachedOriginalPointCount > 0)
                                {
                                    CopyPointsFromOriginal(0, _cache.CachedOriginalPointCount, _cache.CachedOriginalPointCount, id);
                                }
                            }
                        }
                    }
                }
            }
            
            ShiftFactors.UpdateShiftFactors();
            _cache.CachePointCounts();
        }

        internal void OnAxisUnitsOverrideChanged(AxisDefinition axis)
        {
            // Cached ranges are held in display units with shifts applied, so a change of units
            // invalidates all of them along with the shift factors.
            ResetShiftFactors();
            _cache.CachedRanges.ClearCachedRanges();
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Disposes the cache and removes the handler from the original's events. The active
            // matrix is disposed and released only when it is a copy; the original is not disposed
            // here. Clearing _mainGraph makes later event handlers return without acting. Repeat
            // calls return at once.
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                if (_cache != null)
                {
                    _cache.Dispose();
                }

                if (_resultsMatrixOriginal != null && _resultsMatrixOriginal.Events != null)
                {
                    _resultsMatrixOriginal.Events.OnChanged -= ResultsMatrixMatrixChanged;
                }
                
                if (_usingResultsMatrixCopy && ActiveResultsMatrix != null)
                {
                    ActiveResultsMatrix.Dispose();
                    ActiveResultsMatrix = null;
                }
                
                _mainGraph = null;
            }
            
            _alreadyDisposed = true;
        }
        
        public bool Contains(ResultsMatrix testResultsMatrix)
        {
            // True for either the active or the original matrix, so a copy matches too.
            return (ActiveResultsMatrix == testResultsMatrix) || (OriginalResultsMatrix == testResultsMatrix);
        }

        public bool ContainsVariable(Guid variable)
        {
            // Looks only in the active matrix. While a copy is in use it lacks original columns
            // that are not displayed, so ContainsVariableOriginal can differ.
            return ActiveResultsMatrix != null && ActiveResultsMatrix.ContainsVariable(variable);
        }

        public bool ContainsVariableOriginal(Guid variable)
        {
            return _resultsMatrixOriginal != null && _resultsMatrixOriginal.ContainsVariable(variable);
        }

        public bool ContainsVariable(Guid variable, out int foundIndex)
        {
            // foundIndex is -1 when there is no active matrix; otherwise the active matrix sets
            // it.
            foundIndex = -1;
            return ActiveResultsMatrix != null && ActiveResultsMatrix.ContainsVariable(variable, out foundIndex);
        }

        public VariableDisplayCollection GetAvailableVariables(bool extendedList)
        {
            // The type mask passed to GetVariables differs between the extended and the normal
            // list by one bit only.
            int types = 0x0001 | 0x0008 | 0x0020 | 0x0040;
            if (extendedList)
            {
                types |= 0x0004;
            }
            else
            {
                types |= 0x0002;
            }

            using (Transaction trans = Transaction.On(_resultsMatrixOriginal))
            {
                List<Guid> ids = _resultsMatrixOriginal.GetVariables(types, false);
                VariableDisplayCollection result = new VariableDisplayCollection();
                foreach (Guid varId in ids)
                {
                    // Variables without a column in the original take their storage type from a
                    // user-defined variable override. Otherwise they count as string and are left
                    // out below, as are binary ones.
                    ValueStorageType type = ValueStorageType.String;
                    if (_resultsMatrixOriginal.ContainsVariable(varId))
                    {
                        type = _resultsMatrixOriginal.GetColumnStorageType(varId);
                    }
                    else
                    {
                        if (_mainGraph != null)
                        {
                            VariableWithOverride varOverride = _mainGraph.GetVariable(varId) as VariableWithOverride;
                            if (varOverride != null)
                            {
                                UserDefinedVariable udCalc = varOverride.Variable as UserDefinedVariable;
                                if (udCalc != null)
                                {
                                    type = udCalc.StorageType;
                                }
                            }
                        }
                    }

                    if (type != ValueStorageType.Binary && type != ValueStorageType.String)
                    {
                        if (_mainGraph != null)
                        {
                            IVariableDisplay v = _mainGraph.GetVariable(varId);
                            if (v != null)
                            {
                                result.Add(v);
                            }
                        }
                    }
                }
                // Dual X axis variables are offered only when the original supports them.
                if (_resultsMatrixOriginal.SupportsDualXAxis)
                {
                    AddDualXAxisVariable(result, VariableConstants.TimeAndTemperature);
                    AddDualXAxisVariable(result, VariableConstants.TemperatureAndTime);
                }
                return result;
            }
        }
        
        void AddDualXAxisVariable(VariableDisplayCollection variables, Guid dualVariableId)
        {
            // Adds the combined variable only if the graph resolves it as a variable list and the
            // original has every variable it combines.
            IVariableDisplay dualVariable = _mainGraph.GetVariable(dualVariableId);
            if (dualVariable != null && dualVariable.IsVariableList)
            {
                bool allFound = true;

                List<Guid> containedVariables = dualVariable.GetVariableIds();
                foreach (Guid id in containedVariables)
                {
                    if (!_resultsMatrixOriginal.ContainsVariable(id))
                    {
                        allFound = false;
                        break;
                    }
                }
                if (allFound)
                {
                    variables.Add(dualVariable);
                }
            }
        }

        public VariableDisplayCollection GetDefaultVariables(int axisIndex)
        {
            // With a calculator, the original's defaults for axisIndex are resolved through the
            // graph. Without one, a fixed set is used: index 0 gives AngularFrequency, 2 GPrime, 3
            // GDoublePrime and 4 TanDelta, while any other index, 1 included, gives an empty
            // collection. Variables the graph cannot resolve are skipped.
            using (Transaction trans = Transaction.On(_resultsMatrixOriginal))
            {
                VariableDisplayCollection result = new VariableDisplayCollection();
                if (_resultsMatrixOriginal.CalculatorPresent)
                {
                    if (_mainGraph != null)
                    {
                        GraphAxisDefaults defaults = _resultsMatrixOriginal.GetDefaultGraphVariables()[axisIndex];
                        foreach (Guid varId in defaults.Variables)
                        {
                            IVariableDisplay v = _mainGraph.GetVariable(varId);
                            if (v != null)
                            {
                                result.Add(v);
                            }
                        }
                    }
                }
                else
                {
                    GraphAxisDefaults defaults = new GraphAxisDefaults();
                    switch (axisIndex)
                    {
                        case 0:
                            defaults.Variables.Add(VariableConstants.AngularFrequency);
                            defaults.ScaleType = AxisScaleTypes.Log;
                            break;
                        case 2:
                            defaults.Variables.Add(VariableConstants.GPrime);
                            defaults.ScaleType = AxisScaleTypes.Log;
                            break;
                        case 3:
                            defaults.Variables.Add(VariableConstants.GDoublePrime);
                            defaults.ScaleType = AxisScaleTypes.Log;
                            break;
                        case 4:
                            defaults.Variables.Add(VariableConstants.TanDelta);
                            break;
                    }

                    if (_mainGraph != null)
                    {
                        foreach (Guid varId in defaults.Variables)
                        {
                            IVariableDisplay v = _mainGraph.GetVariable(varId);
                            if (v != null)
                            {
                                result.Add(v);
                            }
                        }
                    }
                }
                return result;
            }
        }
     
        public void AddVariableIfRequired(IVariableDisplay variable)
        {
            int foundIndex;
            // Does nothing when the active matrix already has the variable or the variable is not
            // an IVariable.
            if (ActiveResultsMatrix != null && !ContainsVariable(variable.Id, out foundIndex))
            {
                IVariable updatedVariable = variable as IVariable;
                if (updatedVariable != null)
                {
                    // While a copy is in use and the original has the column, it is added to the
                    // copy with the original's default-value type and the variable's calculated
                    // flag. Otherwise only a user-defined variable is added, and it goes to the
                    // original.
                    if (ActiveResultsMatrix != _resultsMatrixOriginal && _resultsMatrixOriginal.ContainsVariable(variable.Id))
                    {
                        AddVariableToCopy(variable.Id, updatedVariable.IsCalculated, _resultsMatrixOriginal.GetColumnDefaultValue(variable.Id));
                    }
                    else
                    {
                        if (updatedVariable.Type == VariableType.UserDefined)
                        {
                            OriginalResultsMatrix.AddVariable(variable.Id, updatedVariable.IsCalculated ? ResultsColumn.IsCalculated.Yes : ResultsColumn.IsCalculated.No);
                        }
                    }
                }
            }
        }

        public void ApplyShiftFactor(double[] displayValues, int count, IAxis axis, AxisScaleTypes axisScaleType, int axisIndexY, int variableIndexY)
        {
            // Forwards to the shared shift factors; the values are changed in place.
            ShiftFactors.ApplyShiftFactor(displayValues, count, axis, axisScaleType, axisIndexY, variableIndexY);
        }

        public ValueAccessHelper GetValuesToTest(CurveAxis axis1, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, int valueIndex, int columnIndexX, int columnIndexY, AxisDefinition axisX)
        {
            // Uses the X curve axis's variable index to choose the X shift.
            return GetValuesToTest(axis1.VariableIndex, axis2, preferences, axisIndexY, valueIndex, columnIndexX, columnIndexY, axisX);
        }

        public ValueAccessHelper GetValuesToTest(int variableIndex1, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, int valueIndex, int columnIndexX, int columnIndexY, AxisDefinition axisX)
        {
            // Reads one buffer from valueIndex, capped at 1000 points and at the end of the data.
            // X values are shifted and converted with the X axis's first displayed variable. Y
            // values come from GetDisplayValues. The flags of both columns are kept so
            // ValueAccessHelper can tell which points are defined.
            int bufferSize = GetBufferSize(NumberOfPoints);
            int bufferNumberOfPoints = GetBufferNumberOfPoints(valueIndex, bufferSize, NumberOfPoints);
            
            double[] testValues = GetNumericValues(columnIndexX, valueIndex, bufferNumberOfPoints, true);
            ResultsValueFlags[] valuesFlags = ActiveResultsMatrix.GetValueFlags(columnIndexX, valueIndex, bufferNumberOfPoints);
            ResultsValueFlags[] valuesFlagsY = ActiveResultsMatrix.GetValueFlags(columnIndexY, valueIndex, bufferNumberOfPoints);

            ShiftFactors.ApplyShiftFactor(testValues, bufferNumberOfPoints, axisX, axisX.ScaleType, axisIndexY, variableIndex1);

            axisX.GetDisplayedVariableWithOverride(0).ConvertToDisplay(testValues, bufferNumberOfPoints, preferences, null);

            double[] valuesY = GetDisplayValues(valueIndex, axis2, axisIndexY, bufferNumberOfPoints, axisIndexY);
            return new ValueAccessHelper(bufferNumberOfPoints, testValues, valuesFlags, valuesY, valuesFlagsY);
        }

        ValueAccessHelper GetValuesToTestReverse(CurveAxis axis1, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, int valueIndex, int columnIndexX, int columnIndexY, AxisDefinition axisX)
        {
            int bufferSize = GetBufferSize(NumberOfPoints);
            // Reads the buffer that ends at valueIndex. At 1499 with a 1000-point buffer it covers
            // 500..1499; at 300 it covers 0..300 with 301 points. Conversions match
            // GetValuesToTest.
            int bufferNumberOfPoints = (valueIndex - bufferSize) < 0 ? valueIndex + 1 : bufferSize;
            int startIndex = valueIndex - bufferNumberOfPoints + 1;

            double[] testValues = GetNumericValues(columnIndexX, startIndex, bufferNumberOfPoints, true);
            ResultsValueFlags[] valuesFlags = ActiveResultsMatrix.GetValueFlags(columnIndexX, startIndex, bufferNumberOfPoints);
            ResultsValueFlags[] valuesFlagsY = ActiveResultsMatrix.GetValueFlags(columnIndexY, startIndex, bufferNumberOfPoints);

            ShiftFactors.ApplyShiftFactor(testValues, bufferNumberOfPoints, axisX, axisX.ScaleType, axisIndexY, axis1.VariableIndex);

            axisX.GetDisplayedVariableWithOverride(0).ConvertToDisplay(testValues, bufferNumberOfPoints, preferences, null);

            double[] valuesY = GetDisplayValues(startIndex, axis2, axisIndexY, bufferNumberOfPoints, axisIndexY);
            return new ValueAccessHelper(bufferNumberOfPoints, testValues, valuesFlags, valuesY, valuesFlagsY);
        }
    }
}
