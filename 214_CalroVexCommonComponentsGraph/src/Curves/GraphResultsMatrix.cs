namespace CalroVex.CommonComponents.Graph.Curves
{
	#region Using
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.Windows.Forms;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.Graph.Axis;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.CommonComponents.Variables;
	using CalroVex.PublicInterfaces.Utils.Enums;
	using CalroVex.Utils;
	#endregion Using

	/// <summary>
	/// Curve Results Matrix
	/// </summary>
	internal class GraphResultsMatrix : IGraphResultsMatrix, IDisposable, IGraphResultsMatrixShiftFactors
	{
		#region Private, Protected and Internal Members
		private const bool UseCopyDuringRun = true;

		/// <summary>
		/// The largest number of values read or copied per call.
		/// </summary>
		private const int MaxValueBufferSize = 1000;

		private readonly ResultsMatrix _resultsMatrixOriginal; // this is the actual results matrix.

		private readonly ResultsFile _resultsFile;

		private readonly ResultsZone _resultsZone;

		private readonly string _specialCurveName;

		private readonly bool _isSpecialCurve;

		private ResultsMatrix _resultsMatrix; // this is a copy of the actual results matrix.

		private bool _usingResultsMatrixCopy;

		private GraphCurveMoveType _moveType;

		private readonly GraphResultsMatrixShiftFactors _shiftFactors; // Shift factors for all dynamic analysis results matrix curves

		private bool _alreadyDisposed;

		private MainGraph _mainGraph;

		private string _overriddenLegendText;

		private bool _useOverriddenLegendText;

		/// <summary>
		/// Null until the first copy. Once set, it holds the snapshot used during the run.
		/// </summary>
		private List<GraphTextItem> _cachedInformationTextItems;

		private List<CachedLegendTextItem> _cachedLegendItems;

		private bool _doShowProperties;

		private bool _canCalculateNormalizedVariables;

		private readonly GraphResultsMatrixCache _cache;

		private static int _objectCount;

		#endregion Private, Protected and Internal Members

		#region Public Methods

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="GraphResultsMatrix"/> class.
		/// </summary>
		/// <param name="resultsMatrix">
		/// The matrix that must not be null
		/// </param>
		/// <param name="specialCurveName">
		/// The special curve name
		/// </param>
		/// <param name="mainGraph">
		/// cannot be null
		/// </param>
		public GraphResultsMatrix(ResultsMatrix resultsMatrix, string specialCurveName, MainGraph mainGraph)
			: this(resultsMatrix, GraphCurveSelectionType.Points, GraphCurveMoveType.None, specialCurveName, mainGraph)
		{
		}

		private GraphCurveSelectionType _selectionType = GraphCurveSelectionType.Points;

		private bool _displayed = true;

		private bool _displayedInLegend = true;

		/// <summary>
		/// One entry per variable, holding the number of points already copied into the copy.
		/// </summary>
		private readonly List<LastAppendedPointInformation> _lastAppendedPoints = new List<LastAppendedPointInformation>();

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="GraphResultsMatrix"/> class.
		/// </summary>
		/// <param name="resultsMatrixIn">
		/// results matrix cannot be null
		/// </param>
		/// <param name="selectionType">
		/// The selection type.
		/// </param>
		/// <param name="moveType">
		/// The move Type.
		/// </param>
		/// <param name="specialCurveName">
		/// The special curve name
		/// </param>
		/// <param name="mainGraph">
		/// cannot be null
		/// </param>
		public GraphResultsMatrix(ResultsMatrix resultsMatrixIn, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType, string specialCurveName, MainGraph mainGraph)
		{
			CheckParameter.ForNull(mainGraph, "mainGraph");
			CheckParameter.ForNull(resultsMatrixIn, "ResultsMatrixIn");

			// The counter is static and shared by all instances. The first instance gets 0.
			ThisCount = _objectCount++;

			if (selectionType != GraphCurveSelectionType.None
				&& selectionType != GraphCurveSelectionType.Curve
				&& selectionType != GraphCurveSelectionType.Points
				&& selectionType != GraphCurveSelectionType.ContiguousPoints
				&& selectionType != GraphCurveSelectionType.SinglePoint)
			{
				throw new ArgumentOutOfRangeException(
					"selectionType",
					selectionType,
					string.Format(CultureInfo.CurrentCulture, Properties.Resources.ResultsMatrixFailure, "Invalid curve selection type"));
			}

			if (moveType != GraphCurveMoveType.None
				&& moveType != GraphCurveMoveType.PointXOnly
				&& moveType != GraphCurveMoveType.PointYOnly
				&& moveType != GraphCurveMoveType.PointXAndY
				&& moveType != GraphCurveMoveType.CurveXOnly
				&& moveType != GraphCurveMoveType.CurveYOnly
				&& moveType != GraphCurveMoveType.CurveXAndY)
			{
				throw new ArgumentOutOfRangeException(
					"moveType",
					moveType,
					string.Format(CultureInfo.CurrentCulture, Properties.Resources.ResultsMatrixFailure, "Invalid graph curve move type."));
			}

			CheckParameter.ForNull(specialCurveName, "The special curve name cannot be null.");

			this.SelectionType = selectionType;
			this.MoveType = moveType;

			// Both fields refer to the same matrix until InitializeForRun replaces _resultsMatrix
			// with a copy.
			_resultsMatrixOriginal = resultsMatrixIn;

			_resultsMatrix = resultsMatrixIn;

			// Determine the file and zone that this graph curve results matrix came from.
			_resultsFile = resultsMatrixIn.File;
			_resultsZone = resultsMatrixIn.Zone;

			_mainGraph = mainGraph;

			_shiftFactors = new GraphResultsMatrixShiftFactors(this, _mainGraph);

            _specialCurveName = specialCurveName;
			// Null was rejected above, so an empty name marks an ordinary curve.
			_isSpecialCurve = !string.IsNullOrEmpty(_specialCurveName);

			_cache = new GraphResultsMatrixCache(this, mainGraph);

			// This must run after _cache is created and before the transaction manager is read
			// from _resultsMatrix. That way the cache takes the copy's manager whenever a copy was
			// made.
			if (mainGraph.DelayedUpdateEnabled)
			{
				InitializeForRun(mainGraph);
			}

			// Set Transaction Manager
			_cache.TransactionManager = _resultsMatrix.TransactionManager;

			this.DoShowProperties = true;

			// The subscription is on the original, not on the copy, so changes written by the run
			// reach this curve. Dispose removes the same handler.
			_resultsMatrixOriginal.Events.OnChanged += ResultsMatrixMatrixChanged;

			this._cache.CacheCounts();
		}


		/// <summary>
		/// Called only when the graph has delayed update enabled. The curve then always draws from
		/// a private copy of the results matrix, and the original keeps being filled by the run.
		/// _cache must already exist, because the saved point count is read from it.
		/// </summary>
		private void InitializeForRun(MainGraph mainGraph)
		{
			// Determine if we're running or not.
			if (_cache.CachedOriginalNumberOfPoints > 0)
			{
				// We're loading a saved result set.  Must have been a run stopped by the user.
				// Get all the points cached.
				_cache.InsertPointsIntoCache(new List<PointRange>() 
					{
						new PointRange(0, _cache.CachedOriginalNumberOfPoints)
					}, false);
			}

			// Are we running or have we recently run.
			_usingResultsMatrixCopy = true;

			// If we are actually running or recently ran, create a copy of the active results matrix.
			if (_usingResultsMatrixCopy)
			{
				// Create a copy of the active results matrix.
				_resultsMatrix = new ResultsMatrix();

				// Set defaults
				List<Guid> displayedVariables = mainGraph.GetAllDisplayedVariables();
				foreach (Guid variable in displayedVariables)
				{
					AddVariableToCopy(variable);
				}

				// The new copy cannot answer this itself, so the original's value is captured once
				// here. CanCalculateNormalizedVariables returns this value while the copy is in
				// use.
				_canCalculateNormalizedVariables = _resultsMatrixOriginal.CanCalculateNormalizedVariables;

				if (_cache.CachedOriginalNumberOfPoints > 0)
				{
					// Copy the points we know about from the active results matrix.
					CopyPointsFromOriginal(_cache.CachedOriginalNumberOfPoints);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphResultsMatrix"/> class.
		/// </summary>
		protected GraphResultsMatrix()
		{
		}

		/// <summary>
		/// Gets the instance count of this object.
		/// </summary>
		public int ThisCount { get; private set; }

		#region IGraphResultsMatrix Members

		/// <summary>
		/// Gets the cached number of points
		/// </summary>
		public int NumberOfPoints
		{
			get
			{
				return _cache.CachedActiveNumberOfPoints;
			}
		}

		/// <summary>
		/// Gets the cached number of variables.
		/// </summary>
		public int NumberOfVariables
		{
			get
			{
				return _cache.CachedActiveNumberOfVariables;
			}
		}

		/// <summary>
		/// Gets the cached number of displayed points.
		/// </summary>
		public int NumberOfScaleRangePoints
		{
			get
			{
				return _cache.NumberOfScaleRangePoints;
			}
		}

		/// <summary>
		/// Gets the cached number of points.
		/// </summary>
		public int NumberOfCachedPoints
		{
			get { return _cache.NumberOfCachedPoints; }
		}

		/// <summary>
		/// Gets the known point count.
		/// </summary>
		public int KnownPointCount
		{
			get { return _cache.KnownPointCount; }
		}

		/// <summary>
		/// Gets / sets the temporary range point count.
		/// </summary>
		public int TemporaryRangePointCount { get;  set; }

		/// <summary>
		/// Gets the matrix id.
		/// </summary>
		public Guid MatrixId
		{
			get
			{
				return _resultsMatrix != null ? _resultsMatrix.Id : Guid.Empty;
			}
		}

		/// <summary>
		/// Gets the zone id.
		/// </summary>
		public Guid ZoneId
		{
			get 
			{
                return this._resultsZone != null ? this._resultsZone.Id : Guid.Empty;
			}
		}

		/// <summary>
		/// Gets the ResultsFile id.
		/// </summary>
		public Guid FileId
		{
			get
			{
                return _resultsFile != null ? _resultsFile.Id : Guid.Empty;
			}
		}

		/// <summary>
		/// Gets the matrix events event.
		/// </summary>
		public TransactedEventsManager MatrixEvents
		{
			get
			{
				return _resultsMatrix != null ? _resultsMatrix.Events : null;
			}
		}

		/// <summary>
		/// Gets the original results matrix.
		/// </summary>
		public ResultsMatrix OriginalResultsMatrix
		{
			get
            {
                return this._resultsMatrixOriginal;
            }
		}

		/// <summary>
		/// Gets the active results matrix.
		/// </summary>
		public ResultsMatrix ActiveResultsMatrix
		{
			get 
			{
				return this._resultsMatrix;
			}
		}

		/// <summary>
		/// Gets the ResultsFile this matrix came from
		/// </summary>
		public ResultsFile ResultsFile
		{
			get
			{
				return _resultsFile;
			}
		}

		/// <summary>
		/// Gets the Zone this matrix came from
		/// </summary>
		public ResultsZone Zone
		{
			get
			{
				return _resultsZone;
			}
		}

		/// <summary>
		/// Gets the results zone previous to this zone.
		/// </summary>
		public ResultsZone PreviousResultsZone
		{
			get
			{
				// Returns the last zone listed before the first zone whose matrix is the active
				// matrix. The result is null when there is no file or when that zone comes first.
				ResultsZone resultsZone = null;
				ResultsFile resultsFile = ResultsFile;
				if (resultsFile != null)
				{
					for (int i = 0; i < resultsFile.Count; i++)
					{
						if (resultsFile[i].Matrix != _resultsMatrixOriginal)
						{
							resultsZone = resultsFile[i];
						}
						else
						{
							break;
						}
					}
				}
				return resultsZone;
			}
		}

		/// <summary>
		/// Gets the selection type.
		/// </summary>
		public GraphCurveSelectionType SelectionType
		{
			get
			{
				return _selectionType;
			}

			set
			{
				if (value != GraphCurveSelectionType.None 
					&& value != GraphCurveSelectionType.Curve 
					&& value != GraphCurveSelectionType.Points
					&& value != GraphCurveSelectionType.SinglePoint
					&& value != GraphCurveSelectionType.ContiguousPoints)
				{
					throw new ArgumentOutOfRangeException(
						"value",
						value,
						string.Format(CultureInfo.CurrentCulture, Properties.Resources.ResultsMatrixFailure, "Invalid graph curve selection type."));
				}

				_selectionType = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether not the curve can be selected
		/// </summary>
		public bool CanSelect
		{
			get
			{
				return _selectionType != GraphCurveSelectionType.None;
			}
		}


		/// <summary>
		/// Gets a value indicating whether the curve can be selected (curve level)
		/// or any of the curve's points can be selected.
		/// </summary>
		public bool CanSelectAnyPoints
		{
			get
			{
				return _selectionType == GraphCurveSelectionType.Points
					|| _selectionType == GraphCurveSelectionType.ContiguousPoints
					|| _selectionType == GraphCurveSelectionType.SinglePoint;
			}
		}

		/// <summary>
		/// Gets a value indicating whether multiple points can be selected
		/// </summary>
		public bool CanSelectMultiplePoints
		{
			get
			{
				return _selectionType == GraphCurveSelectionType.Points || _selectionType == GraphCurveSelectionType.ContiguousPoints;
			}
		}

		/// <summary>
		/// Gets a value indicating whether contiguous points can only be selected.
		/// </summary>
		public bool CanOnlySelectContiguousPoints
		{
			get
			{
				return _selectionType == GraphCurveSelectionType.ContiguousPoints;
			}
		}

		/// <summary>
		/// Gets the curve move type.
		/// </summary>
		public GraphCurveMoveType MoveType
		{
			get
			{
				return _moveType;
			}

			set
			{
				if (value != GraphCurveMoveType.None 
					&& value != GraphCurveMoveType.CurveXOnly 
					&& value != GraphCurveMoveType.CurveYOnly 
					&& value != GraphCurveMoveType.CurveXAndY
					&& value != GraphCurveMoveType.PointXOnly 
					&& value != GraphCurveMoveType.PointYOnly 
					&& value != GraphCurveMoveType.PointXAndY)
				{
					throw new ArgumentOutOfRangeException(
						"value",
						value,
						string.Format(CultureInfo.CurrentCulture, Properties.Resources.ResultsMatrixFailure, "Invalid graph curve move type."));
				}

				_moveType = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the curve can be moved in one or both directions
		/// </summary>
		public bool CanMoveCurve
		{
			get
			{
				return _moveType == GraphCurveMoveType.CurveXOnly 
					|| _moveType == GraphCurveMoveType.CurveYOnly 
					|| _moveType == GraphCurveMoveType.CurveXAndY;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the curve can be moved in the X direction.
		/// </summary>
		public bool CanMoveCurveX
		{
			get
			{
				return _moveType == GraphCurveMoveType.CurveXOnly || _moveType == GraphCurveMoveType.CurveXAndY;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the curve can be moved in the Y direction
		/// </summary>
		public bool CanMoveCurveY
		{
			get
			{
				return _moveType == GraphCurveMoveType.CurveYOnly || _moveType == GraphCurveMoveType.CurveXAndY;
			}
		}

		/// <summary>
		/// Gets a value indicating whether one or both of the points can be moved.
		/// </summary>
		public bool CanMovePoints
		{
			get
			{
				return _moveType == GraphCurveMoveType.PointXOnly || _moveType == GraphCurveMoveType.PointYOnly || _moveType == GraphCurveMoveType.PointXAndY;
			}
		}

		/// <summary>
		/// Gets / sets the displayed state of the matrix.
		/// </summary>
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

		/// <summary>
		/// Gets / sets the displayed in legend state of the matrix.
		/// </summary>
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
		/// Gets a value indicating whether the matrix should be displayed in the legend.
		/// </summary>
		public bool DoDisplayInLegend
		{
			get 
			{
				return _displayed && DisplayedInLegend;
			}
		}

		/// <summary>
		/// Gets / sets the overridden matrix legend text.
		/// </summary>
		public string OverriddenLegendText
		{
			get 
			{
				return _overriddenLegendText;
			}

			set 
			{
				// The text is pushed to every curve override found for this matrix. The legend is
				// refreshed only while the override is in use.
				if (_overriddenLegendText != value)
				{
					_overriddenLegendText = value;

					CurvesDisplaySettings curveSettings = this._mainGraph.CurvesSettings as CurvesDisplaySettings;
					if (curveSettings != null)
					{
						List<CurveOverride> mcurveOverrides = curveSettings.CurveOverrides.Find(this);
						foreach (CurveOverride curveOverride in mcurveOverrides)
						{
							curveOverride.OverriddenLegendText = value;
						}
					}

					if (_useOverriddenLegendText && this._mainGraph != null)
					{
						this._mainGraph.OnLegendContentsChanged(true);
					}
				}
			}
		}

		/// <summary>
		/// Gets / sets whether or not to use the override.
		/// </summary>
		public bool UseOverriddenLegendText
		{
			get 
			{ 
				return _useOverriddenLegendText; 
			}

			set
			{
				if (_useOverriddenLegendText != value)
				{
					_useOverriddenLegendText = value;
					if (this._mainGraph != null)
					{
						this._mainGraph.OnLegendContentsChanged(true);
					}
				}
			}
		}

		/// <summary>
		/// Gets / sets a value indicating whether this matrix is in the foreground.
		/// </summary>
		public bool IsForeground { get; set; }

		/// <summary>
		/// Gets the available legend ids (If a calculator is not used, an empty list of available legend ids is returned).
		/// </summary>
		public List<Guid> AvailableLegendIds
		{
			get 
			{ 
				// We want the real available legend ids and not the copy's available legend ids.
				return OriginalResultsMatrix.CalculatorPresent ? OriginalResultsMatrix.AvailableGraphLegendIds : new List<Guid>();
			}
		}

		/// <summary>
		/// Gets the special curve name.
		/// </summary>
		public string SpecialCurveName
		{
			get
			{
				return _specialCurveName;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the results matrix is a special curve or not.
		/// </summary>
		public bool IsSpecialCurve
		{
			get
			{
				return _isSpecialCurve;
			}
		}

		/// <summary>
		/// Gets / sets a value indicating whether to show the properties in the menu or not.
		/// </summary>
		public bool DoShowProperties 
		{
			get
			{
				return _doShowProperties;
			}

			set
			{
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
		/// Gets / sets x shift factor.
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

		#endregion // IGraphResultsMatrix Members

		#region Internal

		internal bool CanCalculateNormalizedVariables
		{
			get
			{
				// While the copy is in use, this returns the value captured in InitializeForRun.
				return _usingResultsMatrixCopy ? _canCalculateNormalizedVariables : ActiveResultsMatrix.CanCalculateNormalizedVariables;
			}
		}

		/// <summary>
		/// Gets shift factors.
		/// </summary>
		internal GraphResultsMatrixShiftFactors ShiftFactors
		{
			get
			{
				return _shiftFactors;
			}
		}

		#endregion // Internal

		#region IGraphResultsMatrixShiftFactors Members

		/// <summary>
		/// Gets / sets the restrict variable ids.
		/// </summary>
		public List<Guid> RestrictVariableIds {get; set;}

		#endregion // IGraphResultsMatrixShiftFactors Members

		/// <summary>
		/// Gets the cached ranges.
		/// </summary>
		public GraphResultsMatrixCachedRanges CachedRanges
		{
			get
			{
				return _cache.CachedRanges;
			}
		}

        /// <summary>
        /// Returns the value of whether or not the graphresultmatrix is using the results matrix copy
        /// </summary>
        public bool UsingResultsMatrixCopy
        {
            get
            {
                return this._usingResultsMatrixCopy;
            }
        }

		/// <summary>
		/// Gets the cache.
		/// </summary>
		public GraphResultsMatrixCache Cache
		{
			get 
			{
				return this._cache;
			}
		}

		/// <summary>
		/// Returns true if the given axis has any data displayed.
		/// </summary>
		/// <param name="axis">The axis that must not be null</param>
		/// <returns>bool for if axis has data or not</returns>
		public bool AnyData(IAxis axis)
		{
			CheckParameter.ForNull(axis, "The axis cannot be null.");

			// Stops at the first displayed variable this matrix contains. The result is then true
			// only if there is at least one point.
			bool returnResult = false;

			Int32 variableCount = axis.DisplayedVariablesCount;
			for (Int32 index = 0; index < variableCount; index++)
			{
				IVariableDisplay variable = axis.GetDisplayedVariableWithOverride(index);
				if (variable != null)
				{
					Int32 foundIndex;
					if (this.ContainsVariable(variable.Id, out foundIndex))
					{
						if (this.NumberOfPoints > 0)
						{
							returnResult = true;
						}
						break;
					}
				}
			}
			return returnResult;
		}

		/// <summary>
		/// Gets the point range.
		/// </summary>
		/// <param name="visibleRangeX">The visible range x that is not used</param>
		/// <param name="positions">The calculated positions</param>
		/// <param name="variable">The variable to use</param>
		/// <returns>An int range for the number of points.</returns>
		public IntRange GetPointRange(DoubleRange visibleRangeX, VariableDisplayPosition positions, IVariableDisplay variable)
		{
			// visibleRangeX is ignored. The full display range is returned. Example: 250 display
			// points give 0 to 249.
			int index;
			if (ContainsVariable(variable.Id, out index))
			{
				return new IntRange(0, positions.DisplayPointCount - 1);
			}

			return IntRange.Undefined;
		}

		/// <summary>
		/// Returns the curve value at the point index specified
		/// </summary>
		/// <param name="pointIndex">point index</param>
		/// <param name="curveAxis">curve x axis</param>
		/// <param name="axisIndexY">y axis index</param>
		/// <returns>the value of the curve at the point index specified</returns>
		public double GetValue(int pointIndex, ICurveAxis curveAxis, int axisIndexY)
		{
			AxisDefinition axis;
			int columnIndex = GetColumnIndex(curveAxis, out axis);
			if (columnIndex >= 0)
			{
				double value = GetNumericValue(curveAxis.ColumnIndex, pointIndex);

				// Apply absolute and shift factors to value.
				if (axis.AbsoluteScale)
				{
					value = Math.Abs(value);
				}

				return ShiftFactors.ApplyShiftFactor(value, axis, axis.ScaleType, axisIndexY, curveAxis.Variable, curveAxis.VariableIndex);
			}

			return 0;
		}

		/// <summary>
		/// Returns the curve values between the point indexes specified
		/// </summary>
		/// <param name="startPointIndex">start point index</param>
		/// <param name="curveAxis">curve x axis</param>
		/// <param name="axisIndexY">Y axis index</param>
		/// <param name="numberOfPoints">number of points to cache</param>
		/// <param name="variableIndexY">y variable index</param>
		/// <returns>the values of the curve between the point indexes specified</returns>
		public double[] GetValues(int startPointIndex, ICurveAxis curveAxis, int axisIndexY, int numberOfPoints, int variableIndexY)
		{
			// Returns null when the column is not found. The operations run in this order:
			// absolute value, then shift factor, then logarithm. On log axes, values at or below
			// zero become NaN so they are not drawn.
			double[] values = null;

			AxisDefinition axis;
			int columnIndex = GetColumnIndex(curveAxis, out axis);
			if (columnIndex >= 0)
			{
				// Get values from results matrix	
				values = GetNumericValues(columnIndex, startPointIndex, numberOfPoints, true);

				// Finish calculation
				if (axis.AbsoluteScale)
				{
					for (int i = 0; i < values.Length; i++)
					{
						values[i] = Math.Abs(values[i]);
					}
				}

				ShiftFactors.ApplyShiftFactor(values, numberOfPoints, curveAxis.Axis, curveAxis.Axis.ScaleType, axisIndexY, variableIndexY);
				if (curveAxis.Axis.LogScale)
				{
					for (int i = 0; i < values.Length; i++)
					{
						values[i] = values[i] > 0 ? axis.Log(values[i]) : double.NaN;
					}
				}
			}

			return values;
		}

		/// <summary>
		/// Returns the double display value at the point index specified
		/// </summary>
		/// <param name="pointIndex">point index</param>
		/// <param name="curveAxis">curve axis</param>
		/// <param name="axisIndexY">y axis index</param>
		/// <returns>the double display value at the point index specified</returns>
		public double GetDisplayValue(int pointIndex, ICurveAxis curveAxis, int axisIndexY)
		{
			AxisDefinition axis;
			var columnIndex = GetColumnIndex(curveAxis, out axis);

			if (columnIndex >= 0)
			{
				// The operations run in this order: absolute value, then shift factor, then
				// display conversion.
				double value = GetNumericValue(columnIndex, pointIndex);

				// Apply absolute and shift factors to value.
				if (axis.AbsoluteScale)
				{
					value = Math.Abs(value);
				}

				value = ShiftFactors.ApplyShiftFactor(value, axis, axis.ScaleType, axisIndexY, curveAxis.Variable, curveAxis.VariableIndex);

				// Get display value
				return axis.BaseValueToDisplayValue(value, curveAxis.Variable);
			}

			return 0;
		}

		/// <summary>
		/// Returns the double display values between the point indexes specified
		/// </summary>
		/// <param name="startPointIndex">start point index</param>
		/// <param name="curveAxis">curve axis</param>
		/// <param name="axisIndexY">y axis index</param>
		/// <param name="numberOfPoints">number of points to cache</param>
		/// <param name="variableIndexY">y variable index</param>
		/// <returns>the double display values between the point indexes specified</returns>
		public double[] GetDisplayValues(int startPointIndex, ICurveAxis curveAxis, int axisIndexY, int numberOfPoints, int variableIndexY)
		{
			double[] values = null;

			AxisDefinition axis;
			int columnIndex = GetColumnIndex(curveAxis, out axis);
			if (columnIndex >= 0)
			{
				// Get values from results matrix	
				values = GetNumericValues(columnIndex, startPointIndex, numberOfPoints, true);

				// Finish calculation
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

		/// <summary>
		/// Gets the <see cref="DisplayValue"/>.
		/// </summary>
		/// <param name="pointIndex">The point to use.</param>
		/// <param name="axis">The axis to use.</param>
		/// <param name="axisIndexY">THe axis index.</param>
		/// <param name="variable">The variable</param>
		/// <returns>The <see cref="DisplayValue"/>.</returns>
		public DisplayValue GetValueDisplayPosition(int pointIndex, IAxis axis, int axisIndexY, IVariableDisplay variable)
	    {
			return this.GetValueDisplayPosition(pointIndex, new CurveAxis(axis, variable, this), axisIndexY);
	    }

		/// <summary>
		/// Gets the value display position.
		/// </summary>
		/// <param name="pointIndex">The point to use.</param>
		/// <param name="curveAxis">The curve axis to use.</param>
		/// <param name="axisIndexY">The axis index.</param>
		/// <returns>The display value.</returns>
		public DisplayValue GetValueDisplayPosition(int pointIndex, CurveAxis curveAxis, int axisIndexY)
		{
			// The DisplayValue contains only NaN and false when the axis is not an AxisDefinition.
			// When the value is not valid for the axis, the numbers are kept and the position is
			// NaN.
			AxisDefinition axis = curveAxis.Axis as AxisDefinition;
			if (axis != null)
			{
				double nonDisplayNumericValue = GetValue(pointIndex, curveAxis, axisIndexY);
				double numericValue = axis.BaseValueToDisplayValue(nonDisplayNumericValue, curveAxis.Variable);
				if (axis.IsValidValue(numericValue))
				{
					// Translate the numeric value to the display position.
					float displayValue = axis.DisplayValueToDisplayPosition(numericValue);
					return new DisplayValue(nonDisplayNumericValue, numericValue, displayValue, true);
				}

				return new DisplayValue(nonDisplayNumericValue, numericValue, float.NaN, false);
			}

			return new DisplayValue(double.NaN, double.NaN, float.NaN, false);
		}

		/// <summary>
		/// Gets a value identified by variable id and point.
		/// </summary>
		/// <param name="variableIndex">The variable index</param>
		/// <param name="pointNumber">The point at which the value should be returned.</param>
		/// <returns>The display value at the specified criteria. If matrix is not available NaN is returned</returns>
		public double GetNumericValue(int variableIndex, int pointNumber)
		{
            // After disposal of a copy, _resultsMatrix is null and NaN is returned.
            return _resultsMatrix != null ? _resultsMatrix.GetDouble(variableIndex, pointNumber) : double.NaN;
		}

		/// <summary>
		/// Gets a value identified by variable id and point.
		/// </summary>
		/// <param name="variableId">The variable id.</param>
		/// <param name="pointNumber">The point at which the value should be returned.</param>
		/// <returns>The display value at the specified criteria. If matrix is not available NaN is returned</returns>
		public double GetNumericValue(Guid variableId, int pointNumber)
		{
			return _resultsMatrix != null ? _resultsMatrix.GetDouble(variableId, pointNumber) : double.NaN;
		}

		/// <summary>
		/// Gets all the values identified by variable and start point.
		/// </summary>
		/// <param name="variableIndex">The variable index.</param>
		/// <param name="startPointNumber">The start point.</param>
		/// <param name="count">The number of points to query.</param>
		/// <returns>An array of all the appropriate data.</returns>
		public double[] GetNumericValues(int variableIndex, int startPointNumber, int count)
		{
			return _resultsMatrix != null ? _resultsMatrix.GetDoubles(variableIndex, startPointNumber, count, true) : new double[0];
		}

		/// <summary>
		/// Gets all the values identified by variable and start point.
		/// </summary>
		/// <param name="variableIndex">The variable index.</param>
		/// <param name="startPointNumber">The start point.</param>
		/// <param name="count">The number of points to query.</param>
		/// <param name="checkForUndefined">True to check for undefined.</param>
		/// <returns>An array of all the appropriate data.</returns>
		public double[] GetNumericValues(int variableIndex, int startPointNumber, int count, bool checkForUndefined)
		{
			return _resultsMatrix != null ? _resultsMatrix.GetDoubles(variableIndex, startPointNumber, count, checkForUndefined) : new double[0];
		}

		/// <summary>
		/// Gets all the values identified by variable and start point.
		/// </summary>
		/// <param name="variableId">The variable id.</param>
		/// <param name="startPointNumber">The start point.</param>
		/// <param name="count">The number of points to query.</param>
		/// <returns>An array of all the appropriate data.</returns>
		public double[] GetNumericValues(Guid variableId, int startPointNumber, int count)
		{
			return _resultsMatrix != null ? _resultsMatrix.GetDoubles(_resultsMatrix.GetVariableIndex(variableId), startPointNumber, count, true) : new double[0];
		}

		/// <summary>
		/// Gets the range for variable identified.
		/// </summary>
		/// <param name="mainAxis">The main axis information</param>
		/// <param name="otherAxis">The other axis information</param>
		/// <param name="ignoreHidden">True to ignore hidden points.</param>
		/// <returns>The range  display value for the variable identified.</returns>
		public DoubleRange GetExtendedRange(AxisAndVariable mainAxis, AxisAndVariable otherAxis, bool ignoreHidden)
		{
			// Returns the range of the main axis variable in display units. The range is cached
			// per variable and scale-type pair, together with the number of points it covers.
			// Later calls scan only the points added since then.
			DoubleRange returnResult = DoubleRange.Undefined;
			if (null != _resultsMatrix)
			{
				// We're only getting the range for the selected variable index
                bool isLogScale = AxisScaling.IsLogScale(mainAxis.AxisScaleType);
                bool isAbsoluteScale = AxisScaling.IsAbsoluteScale(mainAxis.AxisScaleType);

                // On log or absolute axes, sign and positivity must be tested on displayed values.
                // Each buffer is therefore shifted and converted before testing. On other axes
                // only the final min and max are converted, which saves converting every value.
                bool doCheckForValid = isLogScale || isAbsoluteScale;
				bool isLogScaleOther = AxisScaling.IsLogScale(otherAxis.AxisScaleType);
				bool isAbsoluteScaleOther = AxisScaling.IsAbsoluteScale(otherAxis.AxisScaleType);
				VariableAndScaleType variableScaleTypeDisplay = new VariableAndScaleType(_resultsMatrix.GetVariable(mainAxis.ResultsVariableIndex), mainAxis.AxisScaleType);
				VariableAndScaleType variableScaleTypeDisplayOther = new VariableAndScaleType(_resultsMatrix.GetVariable(otherAxis.ResultsVariableIndex), otherAxis.AxisScaleType);
				RangeCache cachedRange = null;
				// Derivative variables never use a cached range. Their range is always rebuilt
				// from point 0, because CopyPointsFromOriginal recalculates them in full.
				if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(variableScaleTypeDisplay.VariableId) && !VariablesManager.Instance.Derivatives.IsDerivativeVariable(variableScaleTypeDisplayOther.VariableId))
				{
					cachedRange = _cache.CachedRanges.FindCachedRange(variableScaleTypeDisplay, variableScaleTypeDisplayOther);
				}

				int cachedCount = 0;
				if (null != cachedRange)
				{
					cachedCount = cachedRange.PointCount;

					// The cached range is valid for the number of points cached.
					returnResult = cachedRange.Range;
				}

				// Example: 2500 points with 1800 already cached gives 700 points to scan in one
				// buffer of 700. When everything is cached, the buffer size is 0 and the cached
				// range is returned without being rewritten.
				int actualIndexPointsToSearch = NumberOfPoints - cachedCount;
				int bufferSize = GetBufferSize(actualIndexPointsToSearch);
				bool[] validPoints = null;

				// With ignoreHidden, the array is allocated once and every point counts as valid.
				// Otherwise validity comes from the matrix and the HideInvalidPoints setting for
				// each buffer.
				if (ignoreHidden)
				{
					validPoints = new bool[bufferSize];
				}

				if (bufferSize > 0)
				{
					if (!doCheckForValid)
					{
						if (returnResult.Valid)
						{
							// The cached range is stored in display units. Its ends are taken back
							// to raw values here so that they merge with raw values from the scan.
							// They are converted again after the loop.
							double min = this.ConvertFromDisplayAndRemoveShiftFactor(returnResult.Min, mainAxis);
							double max = this.ConvertFromDisplayAndRemoveShiftFactor(returnResult.Max, mainAxis);
							returnResult = new DoubleRange(min, max);
						}
					}

					while (cachedCount < NumberOfPoints)
					{
						int numberOfPointsToCache = cachedCount + bufferSize <= NumberOfPoints ? bufferSize : NumberOfPoints - cachedCount;

						double[] values = GetNumericValues(mainAxis.ResultsVariableIndex, cachedCount, numberOfPointsToCache, ignoreHidden);
						double[] valuesOther = null;

						if (isLogScaleOther)
						{
							valuesOther = GetNumericValues(otherAxis.ResultsVariableIndex, cachedCount, numberOfPointsToCache, ignoreHidden);
						}

						if (!ignoreHidden)
						{
							// With no graph there are no settings to read for validity, so
							// scanning stops.
							if (this._mainGraph == null)
							{
								break;
							}
							validPoints = this._resultsMatrix.GetApplicableIndices(mainAxis.ResultsVariableIndex, otherAxis.ResultsVariableIndex, this._mainGraph.Settings.HideInvalidPoints, cachedCount, numberOfPointsToCache);
						}
						else
						{
							for (int i = 0; i < bufferSize; i++)
							{
								validPoints[i] = true;
							}
						}

						ResultsValueHelper.FlagInfinity(values, valuesOther, 0, validPoints, numberOfPointsToCache, ignoreHidden);

						if (doCheckForValid)
						{
							ApplyShiftFactorAndConvertToDisplay(values, numberOfPointsToCache, mainAxis);
						}

						if (isLogScaleOther)
						{
							ApplyShiftFactorAndConvertToDisplay(valuesOther, numberOfPointsToCache, otherAxis);
						}

						for (int i = 0; i < numberOfPointsToCache; i++)
						{
							if (validPoints[i])
							{
								bool skip = false;
								// On a log scale for the other axis, points whose other value is
								// zero or below cannot be plotted there, so they do not widen this
								// range.
								if (isLogScaleOther)
								{
									double otherValueToTest = valuesOther[i];
									if (isAbsoluteScaleOther)
									{
										otherValueToTest = Math.Abs(otherValueToTest);
									}
									skip = DoubleRange.ValueLessThanOrEqual(otherValueToTest, 0);
								}

								if (!skip)
								{
									double valueToTest = values[i];
									if (isAbsoluteScale)
									{
										valueToTest = Math.Abs(valueToTest);
									}

									// On a log main axis only positive values count.
									if (!isLogScale || valueToTest > 0)
									{
										returnResult.Update(valueToTest);
									}
								}
							}
						}

						cachedCount += numberOfPointsToCache;
					}

					if (!doCheckForValid)
					{
						if (returnResult.Valid)
						{
							double min = this.ApplyShiftFactorAndConvertToDisplay(returnResult.Min, mainAxis);
							double max = this.ApplyShiftFactorAndConvertToDisplay(returnResult.Max, mainAxis);
							returnResult = new DoubleRange(min, max);
						}
					}

					// The range is stored with the current point count, so the next call starts
					// scanning after it.
					if (null == cachedRange)
					{
						// Cache the newly found range.
						_cache.CachedRanges.AddCachedRange(variableScaleTypeDisplay, variableScaleTypeDisplayOther, returnResult, NumberOfPoints);
					}
					else
					{
						cachedRange.Range = returnResult;
						cachedRange.PointCount = NumberOfPoints;
					}
				}
			}

			return returnResult;
		}

		private double ConvertFromDisplayAndRemoveShiftFactor(double value, AxisAndVariable axisInformation)
		{
			double returnValue = axisInformation.Variable.ConvertFromDisplay(value, axisInformation.Preferences, null);
			returnValue = ShiftFactors.RemoveShiftFactor(returnValue, axisInformation, axisInformation.GetAxisVariableIndex());
			return returnValue;
		}

		private double ApplyShiftFactorAndConvertToDisplay(double value, AxisAndVariable axisInformation)
		{
			double returnValue = ShiftFactors.ApplyShiftFactor(value, axisInformation, axisInformation.Axis.DisplayedVariables.IndexOf(axisInformation.Variable.Id));
			returnValue = axisInformation.Variable.ConvertToDisplay(returnValue, axisInformation.Preferences, null);
			return returnValue;
		}

		private void ApplyShiftFactorAndConvertToDisplay(double[] values, int numberOfPoints, AxisAndVariable axisInformation)
		{
			ShiftFactors.ApplyShiftFactor(values, numberOfPoints, axisInformation, axisInformation.GetAxisVariableIndex());
			axisInformation.Variable.ConvertToDisplay(values, numberOfPoints, axisInformation.Preferences, null);
		}

		/// <summary>
		/// Sets the visible range X.
		/// </summary>
		/// <param name="columnIndexX">The x column index.</param>
		/// <param name="axisX">The axis.</param>
		/// <param name="axisY">The axis for columnIndexY</param>
		/// <param name="preferences">The preferences.</param>
		/// <returns>The get visible range x.</returns>
		public DoubleRange GetVisibleXRange(
			int columnIndexX,
			CurveAxis axisX,
			CurveAxis axisY,
			IVariablePreferences preferences)
		{
			// Returns the X range, in display units, of the points that are valid for both columns
			// and have display positions. The X values are shifted and converted before they are
			// tested.
			DoubleRange returnResult = DoubleRange.Undefined;
			if (null != this._resultsMatrix)
			{
				int bufferSize = GetBufferSize(NumberOfPoints);
				int columnIndexY;
				int valueIndex = 0;

				this._resultsMatrix.ContainsVariable(axisY.Variable.Id, out columnIndexY);
				if (columnIndexX >= 0 && columnIndexY >= 0)
				{
					VariableDisplayPosition positions = this._cache.GetVariableDisplayPosition(axisX, axisY);
					AxisDefinition axis = axisX.Axis as AxisDefinition;
					AxisDefinition axisDisplayY = axisY.Axis as AxisDefinition;
					if (axis != null && axisDisplayY != null)
					{
						while (valueIndex < NumberOfPoints)
						{
                            bool isLogScale = AxisScaling.IsLogScale(axisX.Axis.ScaleType);
                            bool isAbsoluteScale = AxisScaling.IsAbsoluteScale(axisX.Axis.ScaleType);
                            bool isLogScaleY = AxisScaling.IsLogScale(axisY.Axis.ScaleType);
                            bool isAbsoluteScaleY = AxisScaling.IsAbsoluteScale(axisY.Axis.ScaleType);

							int numberOfPointsToCache = GetBufferNumberOfPoints(valueIndex, bufferSize, NumberOfPoints);

							double[] values = this.GetNumericValues(columnIndexX, valueIndex, numberOfPointsToCache, false);
							this.ShiftFactors.ApplyShiftFactor(values, numberOfPointsToCache, axis, axis.ScaleType, axisY.Axis.Index, axisX.VariableIndex);
							axisX.Variable.ConvertToDisplay(values, numberOfPointsToCache, preferences, null);	

							double[] valuesY = null;

							// Y values are read only when the Y axis is logarithmic, because they
							// are needed only to drop points with Y at or below zero.
							if (isLogScaleY)
							{
								valuesY = this.GetNumericValues(columnIndexY, valueIndex, numberOfPointsToCache, false);
								this.ShiftFactors.ApplyShiftFactor(valuesY, numberOfPointsToCache, axisY.Axis, axisY.Axis.ScaleType, axisY.Axis.Index, axisY.VariableIndex);
								axisY.Variable.ConvertToDisplay(valuesY, numberOfPointsToCache, preferences, null);		
							}

							if (this._mainGraph == null)
							{
								break;
							}
							bool[] validPoints = this._resultsMatrix.GetApplicableIndices(columnIndexX, columnIndexY, this._mainGraph.Settings.HideInvalidPoints, valueIndex, numberOfPointsToCache);
							for (int i = 0; i < numberOfPointsToCache; ++i)
							{
								// Points at or beyond KnownPointCount have no display position yet
								// and are skipped.
								if (validPoints[i] && (valueIndex + i) < positions.KnownPointCount)
								{
									double currentValue = values[i];

									// check for positive infinity or negative infinity
									if (!double.IsInfinity(currentValue))
									{
										if (isAbsoluteScale)
										{
											currentValue = Math.Abs(currentValue);
										}

										bool ignoreValue = false;
										if (isLogScaleY)
										{
											double valueYToTest = valuesY[i];
											if (isAbsoluteScaleY)
											{
												valueYToTest = Math.Abs(valueYToTest);
											}

											// DF6235 - for log scale, ignore Y values <= 0
											ignoreValue = DoubleRange.ValueLessThanOrEqual(valueYToTest, 0);	
										}

										if (!ignoreValue)
										{
											if (isLogScale)
											{
												// For log scale, for X values < 0, we are ignoring the value.
												if (currentValue < 0)
												{
													ignoreValue = true;
												}	
											}
										}

										if (!ignoreValue)
										{
											returnResult.Update(currentValue);	
										}
									}
								}
							}

							valueIndex += numberOfPointsToCache;
						}
					}
				}
			}

			return returnResult;
		}

		/// <summary>
		/// Gets the interpolated value.
		/// </summary>
		/// <param name="valueToFindAxis1">The value to find axis1.</param>
		/// <param name="nearestValueAxis2">The nearest value axis2.</param>
		/// <param name="axis1">The axis1.</param>
		/// <param name="absoluteScale">if set to <c>true</c> [absolute scale].</param>
		/// <param name="axis2">The axis2.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="axisIndexY">Index of the axis Y.</param>
		/// <param name="nearest">The nearest.</param>
		/// <returns>The double.</returns>
		public double GetInterpolatedValue(
			double valueToFindAxis1,
			double nearestValueAxis2,
			CurveAxis axis1, 
			bool absoluteScale, 
			CurveAxis axis2, 
			IVariablePreferences preferences,
			int axisIndexY,
			out NearestPoint nearest)
		{
			// Picks the value on axis2 at valueToFind on axis1. Several candidates arise where the
			// curve crosses valueToFind more than once. The candidate closest to nearestValueAxis2
			// wins. If there are no candidates, nearest stays (-1, NaN) and the result is NaN.
			double result = double.NaN;
			nearest = new NearestPoint(-1, double.NaN);
			List<NearestPoint> nearestPoints = this.GetNearestPoints(valueToFindAxis1, axis1, axis2, preferences, absoluteScale, axisIndexY);
			if (nearestPoints.Count > 0)
			{
				if (nearestPoints.Count == 1)
				{
					if (nearestPoints[0].SinglePoint)
					{
						result = this.GetDisplayValue(nearestPoints[0].PreviousPointIndex, axis2, axisIndexY);
					}
					else
					{
						result = this.GetInterpolatedValue(valueToFindAxis1, ref axis1, ref axis2, axisIndexY, nearestPoints[0]);
					}

					nearest = nearestPoints[0];
				}
				else
				{
					AxisDefinition axis2Definition = axis2.Axis as AxisDefinition;
					if (axis2Definition != null)
					{
						int nearestIndex = -1;
						double distance = double.NaN;
						double resultToUse = double.NaN;

						for (int i = 0; i < nearestPoints.Count; i++)
						{
							double candidateResult;
							if (nearestPoints[i].SinglePoint)
							{
								candidateResult = this.GetDisplayValue(nearestPoints[i].PreviousPointIndex, axis2, axisIndexY);
								// On a log axis2, an exact-hit value at or below zero cannot be
								// shown, so it is dropped as a candidate.
								if (axis2Definition.LogScale && DoubleRange.ValueLessThanOrEqual(candidateResult, 0))
								{
									candidateResult = double.NaN;
								}
							}
							else
							{
								candidateResult = this.GetInterpolatedValue(valueToFindAxis1, ref axis1, ref axis2, axisIndexY, nearestPoints[i]);
							}

							if (!double.IsNaN(candidateResult))
							{
								// Example: candidates 3.0 and 7.5 with nearestValueAxis2 at 7 give
								// distances 4 and 0.5, so 7.5 is used.
								if (nearestIndex == -1 || Math.Abs(candidateResult - nearestValueAxis2) < distance)
								{
									nearestIndex = i;
									distance = Math.Abs(candidateResult - nearestValueAxis2);
									resultToUse = candidateResult;
								}
							}
						}

						result = resultToUse;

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
		/// Finds the nearest visible point.
		/// </summary>
		/// <param name="valueToFind">The value to find.</param>
		/// <param name="axis1">The axis1.</param>
		/// <param name="absoluteScale">if set to <c>true</c> [absolute scale].</param>
		/// <param name="axis2">The axis2.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="axisIndexY">Index of the axis Y.</param>
		/// <returns>The nearest point.</returns>
		public List<NearestPoint> FindNearestVisiblePoint(ref double valueToFind, CurveAxis axis1, bool absoluteScale, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY)
		{
			// Lists the points whose X equals valueToFind, as single NearestPoint entries. It also
			// lists each consecutive pair of points that brackets valueToFind. Only points inside
			// both displayed scale ranges can be added. The previous point is still tracked when
			// it lies outside the range, so a pair may start off screen. Example: X values 1, 3, 5
			// and valueToFind 4 give the pair (1, 2).
			List<NearestPoint> returnResult = new List<NearestPoint>();

			double lastValue = Double.NaN;
			double lastValueToTest = Double.NaN;
			int lastIndex = -1;
			bool lastValueToTestInRange = false;

			int valueIndex = 0;

			AxisDefinition axisX;
			int columnIndexX = GetColumnIndex(axis1, out axisX);

			AxisDefinition axisY;
			int columnIndexY = GetColumnIndex(axis2, out axisY);

			if (columnIndexX >= 0 && columnIndexY >= 0 && null != this._resultsMatrix)
			{
				if (axisX != null && axisX.ScaleCalculated && axisY.ScaleCalculated)
				{
					DoubleRange scaleRangeDisplayedX = axisX.Scaling.CalculatedScaling.ScaleRange;
					DoubleRange scaleRangeDisplayedY = axisY.Scaling.CalculatedScaling.ScaleRange;

					while (valueIndex < this.NumberOfPoints)
					{
						ValueAccessHelper valuesToTest = GetValuesToTest(axis1, axis2, preferences, axisIndexY, valueIndex, columnIndexX, columnIndexY, axisX);
						for (int i = 0; i < valuesToTest.NumberOfPoints; i++)
						{
							if (valuesToTest.IsPointDefined(i))
							{
								double currentValue = valuesToTest.GetXValue(i);

								if (double.IsInfinity(currentValue))
								{
									// Skip Positive/Negative Infinity
									continue;
								}

								double currentValueToTest = currentValue;

								if (absoluteScale)
								{
									currentValueToTest = Math.Abs(currentValueToTest);
								}

								if (GetDoIgnoreValue(axisX, currentValueToTest))
								{
									continue;
								}

								double currentValueYToTest = valuesToTest.GetYValue(i);
								if (GetDoIgnoreValue(axisY, currentValueYToTest))
								{
									continue;
								}

								bool currentValueToTestInRange = scaleRangeDisplayedX.InRange(currentValueToTest) && scaleRangeDisplayedY.InRange(currentValueYToTest);

								if (currentValueToTestInRange)
								{
									if (DoubleRange.AreValuesEqual(valueToFind, currentValueToTest))
									{
										returnResult.Add(new NearestPoint(valueIndex + i, currentValue));
									}
									else if (!double.IsNaN(lastValueToTest))
									{
										// The bounds are strict, and hits equal to an end point
										// were caught as exact matches above. The 1e-35 tolerance
										// is passed only to the upper bound.
										if (DoubleRange.ValueGreaterThan(valueToFind, Math.Min(lastValueToTest, currentValueToTest)) 
											&& DoubleRange.ValueLessThan(valueToFind, Math.Max(lastValueToTest, currentValueToTest), 1e-35))
										{
											if (lastValueToTestInRange)
											{
												returnResult.Add(new NearestPoint(lastIndex, lastValue, valueIndex + i, currentValue));
											}
											else
											{
												returnResult.Add(new NearestPoint(lastIndex, lastValue, valueIndex + i, currentValue));
											}
										}
									}
								}

								lastValue = currentValue;
								lastValueToTest = currentValueToTest;
								lastIndex = valueIndex + i;
								lastValueToTestInRange = currentValueToTestInRange;
							}
						}

						valueIndex += valuesToTest.NumberOfPoints;
					}
				}
			}

			return returnResult;
		}

		/// <summary>
		/// Finds the first visible point after.
		/// </summary>
		/// <param name="valueToFind">The value to find.</param>
		/// <param name="axis1">The axis1.</param>
		/// <param name="absoluteScale">if set to <c>true</c> [absolute scale].</param>
		/// <param name="axis2">The axis2.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="axisIndexY">Index of the axis Y.</param>
		/// <param name="pointIndexBefore">The point index before.</param>
		/// <param name="pointIndexAfter">The point index after.</param>
		/// <returns>The nearest point after.</returns>
		public double FindFirstVisiblePointAfter(double valueToFind, CurveAxis axis1, bool absoluteScale, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, out int pointIndexBefore, out int pointIndexAfter)
		{
			// Scans forward and returns the first point in index order that is visible and has X
			// at or above valueToFind. This is not necessarily the smallest such X. Both indices
			// get the same point. NaN and -1 mean no point qualified.
			pointIndexBefore = -1;
			pointIndexAfter = -1;

			int valueIndex = 0;

			AxisDefinition axisX;
			int columnIndexX = GetColumnIndex(axis1, out axisX);

			AxisDefinition axisY;
			int columnIndexY = GetColumnIndex(axis2, out axisY);

			if (columnIndexX >= 0 && columnIndexY >= 0 && null != this._resultsMatrix)
			{
				if (axisX != null && axisX.ScaleCalculated && axisY.ScaleCalculated)
				{
					DoubleRange scaleRangeDisplayedX = axisX.Scaling.CalculatedScaling.ScaleRange;
					DoubleRange scaleRangeDisplayedY = axisY.Scaling.CalculatedScaling.ScaleRange;

					while (valueIndex < this.NumberOfPoints)
					{
						ValueAccessHelper valuesToTest = GetValuesToTest(axis1, axis2, preferences, axisIndexY, valueIndex, columnIndexX, columnIndexY, axisX);
						for (int i = 0; i < valuesToTest.NumberOfPoints; i++)
						{
							if (valuesToTest.IsPointDefined(i))
							{
								double currentValue = valuesToTest.GetXValue(i);

								if (double.IsInfinity(currentValue))
								{
									// Skip Positive/Negative Infinity
									continue;
								}

								double currentValueToTest = currentValue;

								if (absoluteScale)
								{
									currentValueToTest = Math.Abs(currentValueToTest);
								}

								if (GetDoIgnoreValue(axisX, currentValueToTest))
								{
									continue;
								}

								double currentValueYToTest = valuesToTest.GetYValue(i);
								if (axisY.AbsoluteScale)
								{
									currentValueYToTest = Math.Abs(currentValueYToTest);
								}

								if (GetDoIgnoreValue(axisY, currentValueYToTest))
								{
									continue;
								}

								bool currentValueToTestInRange = scaleRangeDisplayedX.InRange(currentValueToTest) && scaleRangeDisplayedY.InRange(currentValueYToTest);

								if (currentValueToTestInRange)
								{
									if (DoubleRange.AreValuesEqual(valueToFind, currentValueToTest))
									{
										// We found an exact match.
										pointIndexBefore = valueIndex + i;
										pointIndexAfter = pointIndexBefore;
										// On an exact match, valueToFind itself is returned rather
										// than the stored value.
										return valueToFind;
									}

                                    if (DoubleRange.ValueGreaterThan(currentValueToTest, valueToFind))
									{
										pointIndexBefore = valueIndex + i;
										pointIndexAfter = valueIndex + i;
										return currentValueToTest;
									}
								}
							}
						}

						valueIndex += valuesToTest.NumberOfPoints;
					}
				}
			}

			return double.NaN;
		}

		/// <summary>
		/// Finds the last visible point before.
		/// </summary>
		/// <param name="valueToFind">The value to find.</param>
		/// <param name="axis1">The axis1.</param>
		/// <param name="absoluteScale">if set to <c>true</c> [absolute scale].</param>
		/// <param name="axis2">The axis2.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="axisIndexY">Index of the axis Y.</param>
		/// <param name="pointIndexBefore">The point index before.</param>
		/// <param name="pointIndexAfter">The point index after.</param>
		/// <returns>The nearest point before.</returns>
		public double FindLastVisiblePointBefore(double valueToFind, CurveAxis axis1, bool absoluteScale, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, out int pointIndexBefore, out int pointIndexAfter)
		{
			pointIndexBefore = -1;
			pointIndexAfter = -1;

			// Scans backward, from the last point toward the first, one buffer at a time.
			int valueIndex = this.NumberOfPoints - 1;

			AxisDefinition axisX;
			int columnIndexX = GetColumnIndex(axis1, out axisX);

			AxisDefinition axisY;
			int columnIndexY = GetColumnIndex(axis2, out axisY);

			if (columnIndexX >= 0 && columnIndexY >= 0 && null != this._resultsMatrix)
			{
				if (axisX != null && axisX.ScaleCalculated && axisY.ScaleCalculated)
				{
					DoubleRange scaleRangeDisplayedX = axisX.Scaling.CalculatedScaling.ScaleRange;
					DoubleRange scaleRangeDisplayedY = axisY.Scaling.CalculatedScaling.ScaleRange;

					while (valueIndex >= 0)
					{
						ValueAccessHelper valuesToTest = GetValuesToTestReverse(axis1, axis2, preferences, axisIndexY, valueIndex, columnIndexX, columnIndexY, axisX);
						// Maps the buffer's local index i to a point index. Example: with 2500
						// points, the blocks are 1500 to 2499, then 500 to 1499, then 0 to 499.
						int startIndex = valueIndex - valuesToTest.NumberOfPoints + 1;
						for (int i = valuesToTest.NumberOfPoints - 1; i >= 0; i--)
						{
							if (valuesToTest.IsPointDefined(i))
							{
								double currentValue = valuesToTest.GetXValue(i);

								if (double.IsInfinity(currentValue))
								{
									// Skip Positive/Negative Infinity
									continue;
								}

								double currentValueToTest = currentValue;

								if (absoluteScale)
								{
									currentValueToTest = Math.Abs(currentValueToTest);
								}

								if (GetDoIgnoreValue(axisX, currentValueToTest))
								{
									continue;
								}

								double currentValueYToTest = valuesToTest.GetYValue(i);
								if (GetDoIgnoreValue(axisY, currentValueYToTest))
								{
									continue;
								}

								if (axisY.AbsoluteScale)
								{
									currentValueYToTest = Math.Abs(currentValueYToTest);
								}

								bool currentValueToTestInRange = scaleRangeDisplayedX.InRange(currentValueToTest) && scaleRangeDisplayedY.InRange(currentValueYToTest);

								if (currentValueToTestInRange)
								{
									if (DoubleRange.AreValuesEqual(valueToFind, currentValueToTest))
									{
										// We found an exact match.
										pointIndexBefore = startIndex + i;
										pointIndexAfter = pointIndexBefore;
										return valueToFind;
									}

                                    if (DoubleRange.ValueLessThan(currentValueToTest, valueToFind, 1e-35))
									{
										pointIndexBefore = startIndex + i;
										pointIndexAfter = startIndex + i;
										return currentValueToTest;
									}
								}
							}
						}

						valueIndex -= valuesToTest.NumberOfPoints;
					}
				}
			}

			return double.NaN;
		}

		/// <summary>
		/// Gets the nearest matching point point.
		/// </summary>
		/// <param name="valueToFind">The value to find.</param>
		/// <param name="columnIndexX">The column index X.</param>
		/// <param name="axisX">The axis X</param>
		/// <param name="axisY">The axis Y.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="minDistance">The min Distance.</param>
		/// <returns>The nearest matching point index or -1.</returns>
		public int FindPointIndex(double valueToFind, int columnIndexX, CurveAxis axisX, CurveAxis axisY, IVariablePreferences preferences, out double minDistance)
		{
			// Looks at each consecutive pair of valid, positioned points whose displayed X values
			// enclose valueToFind. From each pair it takes the end point closer to valueToFind,
			// and it returns the closest one overall. minDistance stays NaN and the result is -1
			// when no pair encloses the value.
			int nearestPoint = -1;
			minDistance = double.NaN;

			if (null != _resultsMatrix)
			{
				int bufferSize = GetBufferSize(NumberOfPoints);
				int valueIndex = 0;
				int lastIndex = -1;
				double lastValue = double.NaN;

				if (columnIndexX >= 0)
				{
					VariableDisplayPosition positions = _cache.GetVariableDisplayPosition(axisX, axisY);
					AxisDefinition axis = axisX.Axis as AxisDefinition;
					if (axis != null)
					{
						while (valueIndex < NumberOfPoints)
						{
							int numberOfPointsToCache = GetBufferNumberOfPoints(valueIndex, bufferSize, NumberOfPoints);

							double[] values = GetNumericValues(columnIndexX, valueIndex, numberOfPointsToCache, false);

							if (this._mainGraph == null)
							{
								break;
							}
							bool[] validPoints = _resultsMatrix.GetApplicableIndices(new List<int>() { columnIndexX }, this._mainGraph.Settings.HideInvalidPoints, valueIndex, numberOfPointsToCache);
							for (int i = 0; i < numberOfPointsToCache; i++)
							{
								// Check the valid point.
								if (validPoints[i] && (valueIndex + i) < positions.KnownPointCount)
								{
									double currentValue = values[i];

									if (!double.IsInfinity(currentValue))
									{
										// Get the shift factor and display value
										currentValue = ShiftFactors.ApplyShiftFactor(currentValue, axis, axis.ScaleType, axisY.Axis.Index, axisX.Variable, axis.DisplayedVariables.IndexOf(axisX.Variable.Id));

										currentValue = axisX.Variable.ConvertToDisplay(currentValue, preferences, null);			

										// Determine if the nearest point is between the two points.
										if (lastIndex >= 0)
										{
											if (this.InBetweenDataPoints(valueToFind, lastValue, currentValue))
											{
												int calculatedNearestPoint;
												double distance = this.DistanceToNearest(valueToFind, lastValue, lastIndex, currentValue, (valueIndex + i), out calculatedNearestPoint);
												if (double.IsNaN(minDistance) || (distance < minDistance))
												{
													minDistance = distance;
													nearestPoint = calculatedNearestPoint;
												}
											}
										}

										lastIndex = valueIndex + i;
										lastValue = currentValue;
									}
								}
							}

							valueIndex += numberOfPointsToCache;
						}

						// DT27967 - special case where there is only one point
						if (this.NumberOfPoints == 1)
						{
							if (DoubleRange.AreValuesEqual(valueToFind, lastValue))
							{
								nearestPoint = 0;
								minDistance = 0;
							}
						}
					}
				}
			}

			return nearestPoint;
		}

		/// <summary>
		/// Gets the range from startPointIndex to endPointIndex, inclusive. Used for getting range of curve for selected points.
		/// </summary>
		/// <param name="columnIndexX">The column index.</param>
		/// <param name="variable">The variable</param>
		/// <param name="startPointIndex">The start point index.</param>
		/// <param name="endPointIndex">The end point index.</param>
		/// <param name="preferences">The preferences.</param>
		/// <returns>The range.</returns>
		public DoubleRange GetRange(int columnIndexX, IVariableDisplay variable, int startPointIndex, int endPointIndex, IVariablePreferences preferences)
		{
			// Both ends are inclusive. Example: start 10 and end 19 read 10 points. Values are
			// converted to display units, and infinite or invalid points are skipped.
			DoubleRange returnResult = DoubleRange.Undefined;

			if (null != this._resultsMatrix)
			{
				int bufferSize = GetBufferSize(endPointIndex - startPointIndex + 1);
				int startCachePointIndex = startPointIndex;

				if (columnIndexX >= 0)
				{
					while (startCachePointIndex <= endPointIndex)
					{
						int numberOfPointsToCache = GetBufferNumberOfPoints(startCachePointIndex, bufferSize, endPointIndex + 1);

						double[] values = this.GetNumericValues(columnIndexX, startCachePointIndex, numberOfPointsToCache, false);

						if (this._mainGraph == null)
						{
							break;
						}
						bool[] validPoints = this._resultsMatrix.GetApplicableIndices(new List<int>() { columnIndexX }, this._mainGraph.Settings.HideInvalidPoints, startCachePointIndex, numberOfPointsToCache);
						for (int i = 0; i < numberOfPointsToCache; i++)
						{
							// Check the valid point.
							if (validPoints[i])
							{
								double currentValue = values[i];

								if (!double.IsInfinity(currentValue))
								{
									currentValue = variable.ConvertToDisplay(currentValue, preferences, null);			

									returnResult.Update(currentValue);
								}
							}
						}

						startCachePointIndex += numberOfPointsToCache;
					}
				}
			}

			return returnResult;
		}

		private double DistanceToNearest(double valueToFind, double value1, int index1, double value2, int index2, out int nearestIndex)
		{
			double distance1 = Math.Abs(valueToFind - value1);
			double distance2 = Math.Abs(valueToFind - value2);
			// On a tie, the later point (index2) wins.
			if (distance1 < distance2)
			{
				nearestIndex = index1;
				return distance1;
			}

			nearestIndex = index2;
			return distance2;
		}

		private bool InBetweenDataPoints(double valueToFind, double lastValueToTest, double value)
		{
			// The range is ordered first so that pairs in descending order are tested the same way
			// as ascending ones.
			DoubleRange range = new DoubleRange(lastValueToTest, value);
			range.Order();
			return range.InRange(valueToFind);
		}

		/// <summary>
		/// Gets a block of display values to test starting at the given point.
		/// </summary>
		/// <param name="axis1">The X curve axis.</param>
		/// <param name="axis2">The Y curve axis.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="axisIndexY">Index of the axis Y.</param>
		/// <param name="valueIndex">The start point index.</param>
		/// <param name="columnIndexX">The X column index.</param>
		/// <param name="columnIndexY">The Y column index.</param>
		/// <param name="axisX">The X axis.</param>
		/// <returns>The values to test.</returns>
		public ValueAccessHelper GetValuesToTest(CurveAxis axis1, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, int valueIndex, int columnIndexX, int columnIndexY, AxisDefinition axisX)
		{
			return GetValuesToTest(axis1.VariableIndex, axis2, preferences, axisIndexY, valueIndex, columnIndexX, columnIndexY, axisX);
		}

		/// <summary>
		/// Gets a block of display values to test starting at the given point.
		/// </summary>
		/// <param name="variableIndex1">The X variable index.</param>
		/// <param name="axis2">The Y curve axis.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="axisIndexY">Index of the axis Y.</param>
		/// <param name="valueIndex">The start point index.</param>
		/// <param name="columnIndexX">The X column index.</param>
		/// <param name="columnIndexY">The Y column index.</param>
		/// <param name="axisX">The X axis.</param>
		/// <returns>The values to test.</returns>
		public ValueAccessHelper GetValuesToTest(int variableIndex1, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, int valueIndex, int columnIndexX, int columnIndexY, AxisDefinition axisX)
		{
			// Reads one buffer of at most 1000 points starting at valueIndex. X is shifted and
			// converted through the axis's first displayed variable. Y comes from
			// GetDisplayValues. The flags of both columns are kept so IsPointDefined can reject
			// undefined points.
			int bufferSize = GetBufferSize(NumberOfPoints);
			int numberOfPointsToCache = GetBufferNumberOfPoints(valueIndex, bufferSize, NumberOfPoints);

			double[] valuesX = GetNumericValues(columnIndexX, valueIndex, numberOfPointsToCache, true);
			ResultsValueFlags[] flagsX = _resultsMatrix.GetValueFlags(columnIndexX, valueIndex, numberOfPointsToCache);
			ResultsValueFlags[] flagsY = _resultsMatrix.GetValueFlags(columnIndexY, valueIndex, numberOfPointsToCache);

			ShiftFactors.ApplyShiftFactor(valuesX, numberOfPointsToCache, axisX, axisX.ScaleType, axisIndexY, variableIndex1);
			axisX.GetDisplayedVariableWithOverride(0).ConvertToDisplay(valuesX, numberOfPointsToCache, preferences, null);

			double[] valuesY = GetDisplayValues(valueIndex, axis2, axisIndexY, numberOfPointsToCache, axisIndexY);
			return new ValueAccessHelper(numberOfPointsToCache, valuesX, flagsX, valuesY, flagsY);
		}

		/// <summary>
		/// The mirror of GetValuesToTest. The block ends at valueIndex, inclusive, and extends back
		/// by at most one buffer. Example: valueIndex 499 with a buffer of 1000 gives 500 points
		/// starting at 0.
		/// </summary>
		private ValueAccessHelper GetValuesToTestReverse(CurveAxis axis1, CurveAxis axis2, IVariablePreferences preferences, int axisIndexY, int valueIndex, int columnIndexX, int columnIndexY, AxisDefinition axisX)
		{
			int bufferSize = GetBufferSize(NumberOfPoints);
			int numberOfPointsToCache;
			if (valueIndex - bufferSize >= 0)
			{
				numberOfPointsToCache = bufferSize;
			}
			else
			{
				numberOfPointsToCache = valueIndex + 1;
			}

			int startIndex = valueIndex - numberOfPointsToCache + 1;

			double[] valuesX = GetNumericValues(columnIndexX, startIndex, numberOfPointsToCache, true);
			ResultsValueFlags[] flagsX = _resultsMatrix.GetValueFlags(columnIndexX, startIndex, numberOfPointsToCache);
			ResultsValueFlags[] flagsY = _resultsMatrix.GetValueFlags(columnIndexY, startIndex, numberOfPointsToCache);

			ShiftFactors.ApplyShiftFactor(valuesX, numberOfPointsToCache, axisX, axisX.ScaleType, axisIndexY, axis1.VariableIndex);
			axisX.GetDisplayedVariableWithOverride(0).ConvertToDisplay(valuesX, numberOfPointsToCache, preferences, null);

			double[] valuesY = GetDisplayValues(startIndex, axis2, axisIndexY, numberOfPointsToCache, axisIndexY);
			return new ValueAccessHelper(numberOfPointsToCache, valuesX, flagsX, valuesY, flagsY);
		}

		/// <summary>
		/// Handles the delayed update state changing by switching back to the original results matrix.
		/// </summary>
		public void OnDelayedUpdateStateChanged()
		{
			// Runs one last delayed update first, so the copy holds every point before the switch.
			// It may wait up to fifteen seconds for the transactions. If they cannot be started,
			// the copy stays active and only a trace line is written.
			if (OnDelayedUpdate(15000))
			{
				if (_usingResultsMatrixCopy)
				{
					// The copy is kept in a local and disposed only after _resultsMatrix points at
					// the original. This way _resultsMatrix never refers to a disposed matrix.
					ResultsMatrix resultsMatrixCopy = _resultsMatrix;
					_resultsMatrix = _resultsMatrixOriginal;
					_usingResultsMatrixCopy = false;
					if (resultsMatrixCopy != null)
					{
						resultsMatrixCopy.Dispose();
					}
				}
			}
			else
			{
				Trace.WriteLine("OnDelayedUpdateStateChanged - failed to start transaction");
			}
		}

		/// <summary>
		/// Performs a delayed update with the default timeout.
		/// </summary>
		public void OnDelayedUpdate()
		{
			OnDelayedUpdate(50);
		}

		/// <summary>
		/// Performs a delayed update by copying any new points and notifying the graph.
		/// </summary>
		/// <param name="timeoutMilliseconds">The transaction timeout in milliseconds.</param>
		/// <returns>True if the required transactions were started.</returns>
		public bool OnDelayedUpdate(int timeoutMilliseconds)
		{
			// Copies any new points from the original matrix into the copy and notifies the graph.
			// It needs a transaction on the active matrix. When a copy is in use, it also needs
			// one on the original. Each transaction waits at most timeoutMilliseconds. Work is
			// done only when every needed transaction started, and the finally block ends only the
			// ones that did start. The return value says whether that condition held.
			bool originalTransactionStarted = false;
			bool transactionStarted = false;
			try
			{
				if (null != _resultsMatrix)
				{
					transactionStarted = _resultsMatrix.StartTransaction(false, timeoutMilliseconds) > 0;
					if (_usingResultsMatrixCopy)
					{
						originalTransactionStarted = OriginalResultsMatrix.StartTransaction(false, timeoutMilliseconds) > 0;
					}

					if (transactionStarted && (originalTransactionStarted || !_usingResultsMatrixCopy))
					{
						_cache.CacheCounts();
						// Only points appended since the earliest per-variable mark are new.
						// Example: two displayed variables were last copied up to 120 and 100, and
						// the original now holds 150 points. The range is then PointRange(100,
						// 50), which covers points 100 to 149.
						int originalNumberOfPoints = _cache.CachedOriginalNumberOfPoints;
						int earliestLastAppendedPoint = GetEarliestLastAppendedPoint();
						// If no variable is behind the original count, nothing is copied and the
						// graph is not notified.
						if (originalNumberOfPoints > earliestLastAppendedPoint)
						{
							List<PointRange> pointRanges = new List<PointRange>()
								{
									new PointRange(earliestLastAppendedPoint, originalNumberOfPoints - earliestLastAppendedPoint)
								};

							if (_usingResultsMatrixCopy)
							{
								CopyPointsFromOriginal(originalNumberOfPoints);
							}

							// Counts are cached again after the copy so the graph sees the new
							// point count when it handles the inserted ranges.
							_cache.CacheCounts();
							if (_mainGraph != null)
							{
								_mainGraph.OnInsertedPoints(this, new InsertedPointsEventArgs(pointRanges), IgnoreTimer.Yes);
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
				if (transactionStarted)
				{
					_resultsMatrix.EndTransaction();
				}

				if (originalTransactionStarted)
				{
					_resultsMatrixOriginal.EndTransaction();
				}
			}

			return transactionStarted && (originalTransactionStarted || !_usingResultsMatrixCopy);
		}

		#region IGraphResultsMatrixShiftFactors Members

		/// <summary>
		/// Gets the Y shift factor for the given variable or zero if not found.
		/// </summary>
		/// <param name="variableId">The variable id.</param>
		/// <returns>The shift factor.</returns>
		public double GetYShiftFactor(Guid variableId)
		{
			return ShiftFactors.GetYShiftFactor(variableId);
		}

		/// <summary>
		/// Gets the Y shift factor based on the axis and variable index.
		/// </summary>
		/// <param name="axisIndexY">The y axis index.</param>
		/// <param name="variableIndexY">The y variable index.</param>
		/// <returns>The y shift factor.</returns>
		public double GetYShiftFactor(int axisIndexY, int variableIndexY)
		{
			return _shiftFactors.GetYShiftFactor(axisIndexY, variableIndexY);
		}

		/// <summary>
		/// Sets the y shift factor.
		/// </summary>
		/// <param name="variableId">The variable id.</param>
		/// <param name="shiftFactor">The shift factor.</param>
		public void SetYShiftFactor(Guid variableId, double shiftFactor)
		{
			ShiftFactors.SetYShiftFactor(variableId, shiftFactor);
		}

		/// <summary>
		/// Sets the y shift factor.
		/// </summary>
		/// <param name="axisIndexY">The Y axis index.</param>
		/// <param name="variableIndexY">THe y variable index.</param>
		/// <param name="shiftFactor">The y shift factor.</param>
		public void SetYShiftFactor(int axisIndexY, int variableIndexY, double shiftFactor)
		{
			ShiftFactors.SetYShiftFactor(axisIndexY, variableIndexY, shiftFactor);
		}
		/// <summary>
		/// Resets the y shift factors for all variables in all rows.
		/// </summary>
		public void ResetShiftFactors()
		{
			ShiftFactors.ResetShiftFactors();
		}

		/// <summary>
		/// Gets the original point index.
		/// </summary>
		/// <param name="index">The index to use.</param>
		/// <param name="axisX">The X axis.</param>
		/// <param name="axisY">The Y axis.</param>
		/// <returns>The original point index.</returns>
		public int GetOriginalPointIndex(int index, ICurveAxis axisX, ICurveAxis axisY)
		{
			int returnResult = -1;
			VariableDisplayPosition position = _cache.GetVariableDisplayPosition((CurveAxis)axisX, (CurveAxis)axisY);
			if (position != null)
			{
				// Out-of-range indices return -1 without asking the cache.
				if (index >= 0 && index < position.DisplayPointCount)
				{
					returnResult = position.GetFirstOriginalPointIndex(index);
				}
			}
			
			return returnResult;
		}

		/// <summary>
		/// Gets the cached point index.
		/// </summary>
		/// <param name="originalPointIndex">The original point index.</param>
		/// <param name="axisX">The X axis.</param>
		/// <param name="axisY">The Y axis.</param>
		/// <returns>The cached point index.</returns>
		public int GetCachedPointIndex(int originalPointIndex, ICurveAxis axisX, ICurveAxis axisY)
		{
			int returnResult = -1;
			VariableDisplayPosition position = _cache.GetVariableDisplayPosition((CurveAxis)axisX, (CurveAxis)axisY);
			if (position != null)
			{
				if (originalPointIndex >= 0 && originalPointIndex < NumberOfPoints)
				{
					returnResult = position.GetDisplayPointIndex(originalPointIndex);
				}
			}

			return returnResult;
		}

		/// <summary>
		/// Gets the cached point count.
		/// </summary>
		/// <param name="axisX">The X axis.</param>
		/// <param name="axisY">The Y axis.</param>
		/// <returns>The cached point count.</returns>
		public int GetCachedPointCount(ICurveAxis axisX, ICurveAxis axisY)
		{
			int returnResult = 0;
			VariableDisplayPosition position = _cache.GetVariableDisplayPosition((CurveAxis)axisX, (CurveAxis)axisY);
			if (position != null)
			{
				returnResult = position.DisplayPointCount;
			}
			
			return returnResult;
		}

		/// <summary>
		/// Gets the invalid points for the given curve.
		/// </summary>
		/// <param name="curve">The curve to use.</param>
		/// <param name="valuesX">The values to test for X.</param>
		/// <param name="valuesY">The values to test for Y.</param>
        /// <param name="preferences">The preferences to use.</param>
		/// <returns>A list of invalid point ranges.</returns>
		public List<PointRange> GetInvalidPoints(IGraphCurve curve, double[] valuesX, double[] valuesY, IVariablePreferences preferences)
		{
			// Merges runs of invalid points into PointRange entries. Example: validity T F F T F
			// gives (1, 2) and (4, 1). valuesX and valuesY are indexed by absolute point, so each
			// needs at least valuesX.Length entries. A run that crosses a buffer boundary
			// continues, because its start and end survive from one buffer to the next.
			List<PointRange> invalidPoints = new List<PointRange>();

            if (valuesX == null)
            {
                return invalidPoints;
            }

			int numberOfPoints = valuesX.Length;
			if (null != this._mainGraph && null != this._resultsMatrix && curve.XAxis.Axis.ScaleCalculated && curve.YAxis.Axis.ScaleCalculated)
			{
				int bufferSize = GetBufferSize(numberOfPoints);
				int valueIndex = 0;
				int columnIndex = curve.XAxis.ColumnIndex;
				int columnIndexY = curve.YAxis.ColumnIndex;

				if (columnIndex >= 0 && columnIndexY >= 0)
				{
					bool doHandleLog = AxisScaling.IsLogScale(curve.XAxis.Axis.ScaleType);
					bool doHandleLogY = AxisScaling.IsLogScale(curve.YAxis.Axis.ScaleType);

					int endPointRange = -1;
					int startPointRange = -1;

					while (valueIndex < numberOfPoints)
					{
						int numberOfPointsToCache = GetBufferNumberOfPoints(valueIndex, bufferSize, numberOfPoints);

						bool[] validPoints;
						// The transaction covers only the validity query, and it is taken once per
						// buffer.
						using (Transaction transaction = Transaction.On(this._resultsMatrix))
						{
							validPoints = this._resultsMatrix.GetApplicableIndices(columnIndex, columnIndexY, this._mainGraph.Settings.HideInvalidPoints, valueIndex, numberOfPointsToCache);
						}

						ResultsValueHelper.FlagInfinity(valuesX, valuesY, valueIndex, validPoints, numberOfPointsToCache, false);
						// Log-scale values at or below zero reach this method as NaN, since
						// GetValues maps them to NaN. Such points count as invalid here.
						if (doHandleLog || doHandleLogY)
						{
							// for log scale axes, log scale data of 0 is invalid.
							for (int i = 0; i < numberOfPointsToCache; i++)
							{
								if (validPoints[i])
								{
									if (double.IsNaN(valuesX[valueIndex + i]) || double.IsNaN(valuesY[valueIndex + i]))
									{
										validPoints[i] = false;
									}
								}
							}
						}

						for (int i = 0; i < numberOfPointsToCache; i++)
						{
							if (!validPoints[i])
							{
								if (startPointRange == -1)
								{
									startPointRange = i + valueIndex;
									endPointRange = i + valueIndex;
								}
								else
								{
									endPointRange = i + valueIndex;
								}
							}
							else
							{
								if (startPointRange != -1)
								{
									invalidPoints.Add(new PointRange(startPointRange, endPointRange - startPointRange + 1));
									startPointRange = -1;
									endPointRange = -1;
								}
							}
						}

						valueIndex += numberOfPointsToCache;
					}

					// Closes a run that reaches the last point.
					if (startPointRange != -1)
					{
						invalidPoints.Add(new PointRange(startPointRange, endPointRange - startPointRange + 1));
					}
				}
			}

			return invalidPoints;
		}

		/// <summary>
		/// Gets the buffer number of points.
		/// </summary>
		/// <param name="valueIndex">Index of the value.</param>
		/// <param name="bufferSize">Size of the buffer.</param>
		/// <param name="numberOfPointsToCache">The number of points to cache.</param>
		/// <returns>The get buffer number of points.</returns>
		public static int GetBufferNumberOfPoints(int valueIndex, int bufferSize, int numberOfPointsToCache)
		{
			// The last parameter is the exclusive end of the whole span, not a count. Example:
			// valueIndex 2000, bufferSize 1000 and end 2500 give 500.
			return valueIndex + bufferSize <= numberOfPointsToCache ? bufferSize : numberOfPointsToCache - valueIndex;
		}

		/// <summary>
		/// Gets the buffer size.
		/// </summary>
		/// <param name="numberOfPoints">The number of points.</param>
		/// <returns>The get buffer size.</returns>
		public static int GetBufferSize(int numberOfPoints)
		{
			// The result is capped at 1000. An empty curve gives 0, so the buffered loops do not
			// run.
			return numberOfPoints > MaxValueBufferSize ? MaxValueBufferSize : numberOfPoints;
		}

		#endregion // IGraphResultsMatrixShiftFactors Members
		#endregion Public Methods

		#region Internal Methods

		internal void OnAxisVariablesChanged()
		{
			// Runs only while the copy is in use. A variable newly shown on an axis is added to
			// the copy when the original has it. As soon as any displayed variable is missing,
			// every displayed variable is copied again from point 0.
			if (_mainGraph != null && _mainGraph.DelayedUpdateEnabled && _usingResultsMatrixCopy && null != this._resultsMatrix)
			{
				using (Transaction matrixTransaction = Transaction.On(this._resultsMatrix))
				{
					List<Guid> displayedVariables = _mainGraph.GetAllDisplayedVariables();
					if (!_resultsMatrix.ContainsVariables(displayedVariables))
					{
						using (Transaction matrixTransaction2 = Transaction.On(this._resultsMatrixOriginal))
						{
							foreach (Guid variable in displayedVariables)
							{
								if (!_resultsMatrix.ContainsVariable(variable))
								{
									AddVariableToCopy(variable, false, ResultsColumn.DefaultValueType.DefaultValue);
								}

								if (_cache.CachedOriginalNumberOfPoints > 0)
								{
									CopyPointsFromOriginal(0, _cache.CachedOriginalNumberOfPoints, _cache.CachedOriginalNumberOfPoints, variable);
								}
							}
						}
					}
				}
			}

			// Shift factors and counts are refreshed even when no copy is in use.
			this.ShiftFactors.UpdateShiftFactors();

			_cache.CacheCounts();
		}

		internal void OnAxisUnitsOverrideChanged(AxisDefinition axis)
		{
			// Cached ranges are stored in display units, so they are no longer correct when the
			// axis units change.
			ResetShiftFactors();
			_cache.CachedRanges.ClearCachedRanges();
		}

		#endregion Internal Methods

		#region Disposable Methods

		/// <summary>
		/// Disposes of the instance
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Returns a string around the results matrix.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> .
		/// </returns>
		[Localizable(false)]
		public override string ToString()
		{
			string text = string.Format("GRMatrix : special {0} zone {1}", IsSpecialCurve, ZoneId);
			if (ResultsFile != null)
			{
				text += string.Format(" file {0}", ResultsFile.FullFileName);
			}

			return (text);
		}

		/// <summary>
		/// Gets the matrix legend text.
		/// </summary>
		/// <param name="automaticTextIds">text ids to get.</param>
		/// <returns>The matrix legend text.</returns>
		public string GetLegendText(List<Guid> automaticTextIds)
		{
			bool isOverridden;
			return GetLegendText(automaticTextIds, null, null, -1, Guid.Empty, out isOverridden);
		}

		/// <summary>
		/// Gets the matrix legend text.
		/// </summary>
		/// <param name="automaticTextIds">Text ids to get.</param>
		/// <param name="fileOrZoneId">The file or zone id to check for overridden legend text.</param>
		/// <returns>The matrix legend text.</returns>
		public string GetLegendText(List<Guid> automaticTextIds, Guid fileOrZoneId)
		{
			bool isOverridden;
			return GetLegendText(automaticTextIds, null, null, -1, fileOrZoneId, out isOverridden);
		}

		/// <summary>
		/// Gets the matrix legend text.
		/// </summary>
		/// <param name="automaticTextIds">Text ids to get.</param>
		/// <param name="axisX">The X axis to use if the legend is overridden.</param>
		/// <param name="axisY">The Y axis to use if the legend is overridden.</param>
		/// <param name="variableIndexY">Y axis variable index to use if the legend is overridden.</param>
		/// <returns>The matrix legend text.</returns>
		public string GetLegendText(List<Guid> automaticTextIds, IAxis axisX, IAxis axisY, int variableIndexY)
		{
			bool isOverridden;
			return GetLegendText(automaticTextIds, axisX, axisY, variableIndexY, Guid.Empty, out isOverridden);
		}

		/// <summary>
		/// Gets the matrix legend text and a boolean to tell if the text was overridden or not.
		/// </summary>
		/// <param name="automaticTextIds">Text ids to get.</param>
		/// <param name="axisX">The X axis to use if the legend is overridden.</param>
		/// <param name="axisY">The Y axis to use if the legend is overridden.</param>
		/// <param name="variableIndexY">Y axis variable index to use if the legend is overridden.</param>
		/// <param name="fileOrZoneId">The file or zone id to check for overridden legend text.</param>
		/// <param name="isOverridden">Output - true if the text is overridden, false if it is not.</param>
		/// <returns>The matrix legend text.</returns>
		public string GetLegendText(
			List<Guid> automaticTextIds, 
			IAxis axisX, 
			IAxis axisY, 
			int variableIndexY, 
			Guid fileOrZoneId,
			out bool isOverridden)
		{
			// Precedence order: first a curve override, looked up only when both axes are given.
			// Then a file or zone override, looked up only when they are not. Then this matrix's
			// own override, if it is enabled and not empty. Last, automatic text, which comes from
			// the snapshot while a run is copied and from the results matrix otherwise. With no
			// graph or no CurvesDisplaySettings, the result is an empty string.
			isOverridden = false;

			if (null != this._mainGraph)
			{
				CurvesDisplaySettings curvesSettings = this._mainGraph.CurvesSettings as CurvesDisplaySettings;
				if (curvesSettings != null)
				{
					// Check for graph curve overrides first.
					if (axisX != null && axisY != null)
					{
						// variableIndexY must be a valid index into axisY's displayed variables.
						CurveOverride curveOverride = curvesSettings.CurveOverrides.Find(new GraphCurve(this, axisX, axisX.GetDisplayedVariableWithOverride(0), axisY, axisY.DisplayedVariables[variableIndexY]));
						if (curveOverride != null && !string.IsNullOrEmpty(curveOverride.OverriddenLegendText))
						{
							isOverridden = true;
							return curveOverride.OverriddenLegendText;
						}
					}
					else
					{
						// Check for file or zone overrides for legend text.
						if (fileOrZoneId != Guid.Empty)
						{
							CurveOverride curveOverride = curvesSettings.CurveOverrides.Find(fileOrZoneId);
							if (curveOverride != null && !string.IsNullOrEmpty(curveOverride.OverriddenLegendText))
							{
								isOverridden = true;
								return curveOverride.OverriddenLegendText;
							}
						}
					}

					if (!_useOverriddenLegendText || string.IsNullOrEmpty(_overriddenLegendText))
					{
						// An empty string ignores the overridden legend text.
						string text = string.Empty;
						if (automaticTextIds.Count > 0)
						{
							if (null != _cachedLegendItems)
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
					return _overriddenLegendText;
				}
			}

			return string.Empty;
		}

        /// <summary>
        /// Sees if the scalar id belongs to the graph matrix.
        /// </summary>
        /// <param name="scalarId">The scalar id to use.</param>
        /// <param name="scalarPool">The scalar pool to use.</param>
        /// <returns>List of IDs of scalars.</returns>
        public List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            List<Guid> returnResult = new List<Guid>();

            // The copy does not hold the calculator data, so the original is asked instead.
            if (_usingResultsMatrixCopy)
            {
                // Use the original results matrix
                if (this._resultsMatrixOriginal != null)
                {
                    returnResult = _resultsMatrixOriginal.GetGraphTextItemScalarIds(scalarId, scalarPool);
                }
            }
            else
            {
                // Not using the results matrix copy, use the active results matrix
                if (this.ActiveResultsMatrix != null)
                {
                    returnResult = _resultsMatrix.GetGraphTextItemScalarIds(scalarId, scalarPool);
                }
            }

            return returnResult;
        }
        
        /// <summary>
        /// Gets the scalar text items.
        /// </summary>
        /// <returns>The scalar text items.</returns>
		public List<GraphTextItem> GetInformationTextItems()
		{
			List<GraphTextItem> returnResult;
			// While the copy is in use, the list taken at the first copy is returned as is. Before
			// that, an empty list is returned.
			if (_usingResultsMatrixCopy)
			{
				if (null != _cachedInformationTextItems)
				{
					returnResult = _cachedInformationTextItems;
				}
				else
				{
					// This doesn't require an original results matrix.
					returnResult = new List<GraphTextItem>();
				}
			}
			else
			{
				using (Transaction transaction = Transaction.On(_resultsMatrixOriginal))
				{
					if (_resultsMatrixOriginal.CalculatorPresent)
					{
						returnResult = _resultsMatrixOriginal.GetInformationTextItems();
					}
					else
					{
						// This doesn't require an original results matrix.
						returnResult = new List<GraphTextItem>();
					}
				}
			}

			return returnResult;
		}

		/// <summary>
		/// Gets the scalar text items.
		/// </summary>
		/// <param name="item">The item to use.</param>
		/// <returns>The scalar text items.</returns>
		public Scalar GetInformationScalar(GraphTextItem item)
		{
			Scalar result = null;

			using (Transaction transaction = Transaction.On(_resultsMatrixOriginal))
			{
				if (_resultsMatrixOriginal.CalculatorPresent)
				{
					result = _resultsMatrixOriginal.GetGraphTextItem(item.Id);
				}
			}

			return result;
		}
		
		/// <summary>
		/// Determines if the matrix matches the given matrix.
		/// </summary>
		/// <param name="testResultsMatrix">Results matrix to use for comparison.</param>
		/// <returns>True or false.</returns>
		public bool Contains(ResultsMatrix testResultsMatrix)
		{
			return this._resultsMatrix == testResultsMatrix || this.OriginalResultsMatrix == testResultsMatrix;
		}

		/// <summary>
		/// Determines if the variable is in the variables list that is being used for graphing.
		/// </summary>
		/// <param name="variable">The variable to use.</param>
		/// <returns>True or false.</returns>
		public bool ContainsVariable(Guid variable)
		{
			return _resultsMatrix != null && _resultsMatrix.ContainsVariable(variable);
		}

		/// <summary>
		/// Determines if the variable is in the variables list that is being used for graphing in the original results matrix.
		/// </summary>
		/// <param name="variable">The variable to use.</param>
		/// <returns>True or false.</returns>
		public bool ContainsVariableOriginal(Guid variable)
		{
			return _resultsMatrixOriginal != null && _resultsMatrixOriginal.ContainsVariable(variable);
		}

		/// <summary>
		/// Determines if the variable is in the variables list that is being used for graphing.
		/// </summary>
		/// <param name="variable">The variable to use.</param>
		/// <param name="foundIndex">The index found.</param>
		/// <returns>True or false.</returns>
		public bool ContainsVariable(Guid variable, out int foundIndex)
		{
			foundIndex = -1;
			return _resultsMatrix != null && _resultsMatrix.ContainsVariable(variable, out foundIndex);
		}

		/// <summary>
		/// Gets the available variables.
		/// </summary>
		/// <param name="extendedList">True for the extended list, false for the normal list.</param>
		/// <returns>The available variables.</returns>
		public VariableDisplayCollection GetAvailableVariables(bool extendedList)
		{
			int flags = 105;
			if (extendedList)
			{
				flags |= 4;
			}
			else
			{
				flags |= 2;
			}

			using (Transaction transaction = Transaction.On(_resultsMatrixOriginal))
			{
				List<Guid> ids = _resultsMatrixOriginal.GetVariables(flags, false);
				VariableDisplayCollection variables = new VariableDisplayCollection();

				foreach (Guid guid in ids)
				{
					// Make sure the returned variables are allowed to be on the graph to avoid exceptions in header variable dialog.
					ValueStorageType storageType = ValueStorageType.String;
					if (_resultsMatrixOriginal.ContainsVariable(guid))
					{
						storageType = _resultsMatrixOriginal.GetColumnStorageType(guid);
					}
					else
					{
						if (_mainGraph != null)
						{
							VariableWithOverride variableWithOverride = _mainGraph.GetVariable(guid) as VariableWithOverride;
							if (variableWithOverride != null)
							{
								UserDefinedVariable userDefinedVariable = variableWithOverride.Variable as UserDefinedVariable;
								if (userDefinedVariable != null)
								{
									storageType = userDefinedVariable.StorageType;
								}
							}
						}
					}

					// Date and String variables cannot be graphed. A variable not found in the
					// original defaults to String, and is kept only if a user-defined variable
					// supplies another storage type.
					if (storageType != ValueStorageType.Date && storageType != ValueStorageType.String && _mainGraph != null)
					{
						IVariableDisplay variable = _mainGraph.GetVariable(guid);
						if (variable != null)
						{
							variables.Add(variable);
						}
					}
				}

				// Add paired variables if all the member variables are allowed.
				if (this._resultsMatrixOriginal.SupportsDualXAxis)
				{
					AddDualXAxisVariable(variables, VariableConstants.TimeAndTemperature);
					AddDualXAxisVariable(variables, VariableConstants.TemperatureAndTime);
				}

				return variables;
			}
		}

		/// <summary>
		/// Adds the dual x axis variable to the variables list passed in.
		/// </summary>
		/// <param name="variables">The variables to use.</param>
		/// <param name="dualVariableId">The dual variable id.</param>
		private void AddDualXAxisVariable(VariableDisplayCollection variables, Guid dualVariableId)
		{
			IVariableDisplay variableTt = _mainGraph.GetVariable(dualVariableId);
			if (variableTt != null && variableTt.IsVariableList)
			{
				bool containAllMembers = true;
				List<Guid> memberVariables = variableTt.GetVariableIds();
				foreach (Guid memberVariableId in memberVariables)
				{
					if (!_resultsMatrixOriginal.ContainsVariable(memberVariableId))
					{
						containAllMembers = false;
						break;
					}
				}

				if (containAllMembers)
				{
					variables.Add(variableTt);
				}
			}
		}

		/// <summary>
		/// Gets the default variables.
		/// </summary>
		/// <param name="axisIndex">The axis to use.</param>
		/// <returns>The default variables.</returns>
		public VariableDisplayCollection GetDefaultVariables(int axisIndex)
		{
			using (Transaction transaction = Transaction.On(_resultsMatrixOriginal))
			{
				VariableDisplayCollection variables = new VariableDisplayCollection();

				if (_resultsMatrixOriginal.CalculatorPresent)
				{
					if (null != this._mainGraph)
					{
						// axisIndex must be a valid index into the calculator's default axis list.
						GraphAxisDefaults defaults = this._resultsMatrixOriginal.GetDefaultGraphVariables()[axisIndex];
						foreach (Guid guid in defaults.Variables)
						{
							IVariableDisplay variable = _mainGraph.GetVariable(guid);
							if (variable != null)
							{
								variables.Add(variable);
							}
						}
					}
				}
				else
				{
					GraphAxisDefaults defaults = new GraphAxisDefaults();
					// Without a calculator, fixed defaults exist for axes 0, 2, 3 and 4. Any other
					// axis index gets an empty collection.
					switch (axisIndex)
					{
						case 0:
							defaults.Variables.Add(VariableConstants.AngularFrequency); // Omega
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
						foreach (Guid guid in defaults.Variables)
						{
							IVariableDisplay variable = _mainGraph.GetVariable(guid);
							if (variable != null)
							{
								variables.Add(variable);
							}
						}
					}
				}

				return variables;
			}
		}

		/// <summary>
		/// Adds a variable if required if it doesn't exist.
		/// </summary>
		/// <param name="variable">The variable to use.</param>
		public void AddVariableIfRequired(IVariableDisplay variable)
		{
			int foundIndex;
			if (this._resultsMatrix != null && !ContainsVariable(variable.Id, out foundIndex))
			{
				IVariable regularVariable = variable as IVariable;
				if (regularVariable != null)
				{
					// While a copy is in use, the column is copied from the original together with
					// its default value. Otherwise, user variables are added to the original, and
					// the original is also the active matrix when no copy exists.
					if (this._resultsMatrix != this._resultsMatrixOriginal && this._resultsMatrixOriginal.ContainsVariable(variable.Id))
					{
						// Add the previous value from the original results matrix (recalculations).
						AddVariableToCopy(variable.Id, regularVariable.IsCalculated, this._resultsMatrixOriginal.GetColumnDefaultValue(variable.Id));
					}
					else if (regularVariable.Type == VariableType.User)
					{
						this.OriginalResultsMatrix.AddVariable(variable.Id, regularVariable.IsCalculated ? ResultsColumn.IsCalculated.Yes : ResultsColumn.IsCalculated.No);
					}
				}
			}
		}
		#endregion Disposable Members
        #region Protected Methods

        /// <summary>
        /// Disposes of the instance.
        /// </summary>
        /// <param name="isDisposing">True if disposing.</param>
		protected virtual void Dispose(bool isDisposing)
		{
			if (_alreadyDisposed)
			{
				return;
			}

			// The original matrix is never disposed here. Only the copy this class created is
			// disposed.
			if (isDisposing)
			{
				if (null != _cache)
				{
					_cache.Dispose();
				}

				if (null != _resultsMatrixOriginal && null != _resultsMatrixOriginal.Events)
				{
					// The handler is removed before the copy is disposed and the graph reference
					// is cleared. A matrix change arriving later no longer reaches this instance.
					_resultsMatrixOriginal.Events.OnChanged -= ResultsMatrixMatrixChanged;
				}

				if (_usingResultsMatrixCopy && null != this._resultsMatrix)
				{
					this._resultsMatrix.Dispose();
					this._resultsMatrix = null;
				}

				// Many methods here check _mainGraph for null and do nothing when it is null, so
				// clearing it disables them after disposal.
				_mainGraph = null;
			}

			_alreadyDisposed = true;
		}

        #endregion Protected Methods

        #region Private Methods

        private static string AppendLegendItem(string text, string itemText)
		{
			// The separator is the current culture's list separator. Example: "Sample A" followed
			// by "Run\r\n2" gives "Sample A,Run 2" when the separator is a comma.
			if (text.Length > 0)
			{
				text += CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			}

			// Convert carriage returns to spaces.
			itemText = itemText.Replace("\r\n", " ");
			text += itemText.Trim();
			return text;
		}

		private static string GetScalarText(Scalar scalar)
		{
			// Numeric scalars contribute empty text.
			return scalar.IsNumeric ? string.Empty : scalar.GetString();
		}
		
		private string GetLegendTextFromCache(List<Guid> automaticTextIds, string text)
		{
			if (automaticTextIds.Count > 0)
			{
				if (null != this._cachedLegendItems && this._cachedLegendItems.Count > 0)
				{
					// The output follows the order of the requested ids. Ids with no cached item
					// are skipped.
					List<Guid> automaticTextIdsToGet = FixLegendItems(automaticTextIds);
					foreach (Guid id in automaticTextIdsToGet)
					{
						foreach (CachedLegendTextItem item in this._cachedLegendItems)
						{
							if (item.Id == id)
							{
								text = AppendLegendItem(text, item.Text);
								break;
							}
						}
					}
				}
			}

			return text;
		}

		private List<Guid> FixLegendItems(List<Guid> textIds)
		{
			// When there is no file, file-dependent ids are removed from the caller's list itself.
			// The variable name id is removed only from the returned copy.
			if (this._resultsFile == null)
			{
				// If there isn't a ResultsFile, ignore those items that rely on it.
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

			List<Guid> textIdsToGet = new List<Guid>(textIds);
			textIdsToGet.Remove(ScalarIds.GraphLegendVariableName);
			return textIdsToGet;
		}

		/// <summary>
		/// Takes a snapshot of the legend text during a run. texts[i] must belong to
		/// automaticTextIds[i]. Without a calculator, the list stays empty but not null, so the
		/// legend later uses this empty cache.
		/// </summary>
		private void CacheLegendItems()
		{
			this._cachedLegendItems = new List<CachedLegendTextItem>();

			if (this.OriginalResultsMatrix.CalculatorPresent)
			{
				// For a run, the caching should be easier (Only called when a calculator is present).
				// Get the original legend text (don't need transaction)
				List<Guid> automaticTextIds = this.OriginalResultsMatrix.AvailableGraphLegendIds;
				automaticTextIds = this.FixLegendItems(automaticTextIds);

				List<Scalar> texts = this.OriginalResultsMatrix.GetGraphTextItems(automaticTextIds);

				for (int i = 0; i < automaticTextIds.Count; i++)
				{
					Scalar item = texts[i];
					string text = string.Empty;
					if (!item.IsNumeric)
					{
						text = item.GetString();
					}

					this._cachedLegendItems.Add(new CachedLegendTextItem(text, automaticTextIds[i]));
				}
			}
		}

		private IEnumerable<PointRange> OnInsertedPoints(InsertedPointsEventArgs e)
		{
			// Cache point positions for the new points.
			if (null != this._mainGraph)
			{
				// The whole cache is cleared before the graph is told, so the graph rebuilds
				// positions that include the new points. The ranges are returned so
				// OnMatrixChanged can skip value changes to the same points.
				this._cache.ClearAll();

				this._mainGraph.OnInsertedPoints(this, e, IgnoreTimer.No);
			}

			return e.PointRanges;
		}
		
		private void OnRemovedPoints(RemovedPointsEventArgs e)
		{
			// Clear point positions for the removed points.
			if (null != this._mainGraph)
			{
				// This is called before ClearAll, so the graph still sees the cache as it was. The
				// count it returns is passed on to OnRemovedPoints.
				int temporaryPointCount = this._mainGraph.OnBeforeRemovePoints(this, e);

				this._cache.ClearAll();

				this._mainGraph.OnRemovedPoints(this, e, temporaryPointCount);
			}
		}

		private void OnRemovedVariables(RemovedVariablesEventArgs e)
		{
			// Remove the points positions for cached variables.
			if (null != this._mainGraph)
			{
				foreach (Guid variable in e.Variables)
				{
					// A variable is removed from the copy only if the original no longer has it.
					// Its tracking entry is dropped too, so if the variable is added again it is
					// copied from point 0.
					if (!_resultsMatrixOriginal.ContainsVariable(variable))
					{
                        if (this._resultsMatrix.ContainsVariable(variable))
						{
							this._resultsMatrix.RemoveVariable(variable);

							this.RemoveLastAppendedPoint(variable);
						}
					}
				}

				this._cache.RemoveVariablesFromCache(e.Variables);
				this._cache.CacheCounts();
				
				this._mainGraph.OnRemovedVariables(this, e);
			}
		}

		private void OnInsertedVariables(InsertedVariablesEventArgs e)
		{
			// Cache point screen positions points
			if (null != this._mainGraph)
			{
				this._mainGraph.OnInsertedVariables(this, e);
				this._cache.CacheCounts();
			}
		}

		private void OnModifiedPointValues(ModifiedPointValuesEventArgs e)
		{
			// Cache point screen positions points
			if (this._mainGraph != null)
			{
				// Modify points positions for points with modified values.
				Guid variableId = GetIdFromVariableIndex(e.VariableIndex);
				this._cache.ClearCache(variableId);
				this._cache.CachedRanges.ClearCachedRanges(variableId);
				this._mainGraph.OnModifiedPointValues(this, e.PointRanges, variableId);
			}
		}

		private void OnModifiedPointFlags()
		{
			// Cache point screen positions points
			if (null != this._mainGraph)
			{
				// Modify points range cached information.
				this._cache.ClearCache(false);
				this._cache.CachedRanges.ClearCachedRanges();
				if (!this.IsSpecialCurve)
				{
					this._mainGraph.OnModifiedCurve(this, Guid.Empty);
				}
			}
		}

		private void OnMatrixCleared()
		{
			// Clear and recreate cached information.
			if (null != this._mainGraph)
			{
				// Clear point positions for the cleared points.
				this._cache.ClearCache(false);

				this._mainGraph.OnMatrixCleared(this);
			}
		}

		/// <summary>
		/// Handles the status changed event.
		/// </summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e"><see cref="System.EventArgs"/>EventArgs</param>
		private void ResultsMatrixMatrixChanged(object sender, MultipleEventArgs e)
		{
			// This function is the delegate for matrix changes.
			try
			{
				// Determine if changes to the matrix apply to this graph curve.
				if (_mainGraph != null)
				{
					if (_mainGraph.ParentControl != null)
					{
						// With delayed update on, a batch containing inserted points, flag changes
						// or non-derivative value changes is not forwarded at all. Those changes
						// reach the graph through OnDelayedUpdate copying from the original.
						bool needToPreProcessOneOrMoreCalls = false;
						if (_mainGraph.DelayedUpdateEnabled && !IsSpecialCurve)
						{
							// Look for any inserted points.
							for (int i = 0; i < e.Count; i++)
							{
								SingleEventArgs eventArgs = e[i];
								ResultsMatrixEventType resultsMatrixEventType = (ResultsMatrixEventType)eventArgs.Type;
								switch (resultsMatrixEventType)
								{
									case ResultsMatrixEventType.InsertedPoints:
									case ResultsMatrixEventType.ModifiedPointFlags:
										needToPreProcessOneOrMoreCalls = true;
										break;

									case ResultsMatrixEventType.ModifiedPointValues:
										ModifiedPointValuesEventArgs modifiedValuesEventArgs = eventArgs as ModifiedPointValuesEventArgs;
										int variableIndex = modifiedValuesEventArgs.VariableIndex;
										if (variableIndex != -1)
										{
											// Derivative variables don't need pre-processing.
											Guid variableId = this._resultsMatrixOriginal.GetVariable(variableIndex);
											if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(variableId))
											{
												needToPreProcessOneOrMoreCalls = true;
											}
										}
										
										break;
								}
							}
						}

						if (!needToPreProcessOneOrMoreCalls)
						{
							// Most of the time we've been in the main thread or for multiple files multiple messages, were in the worker thread.
							if (this._mainGraph.ParentControl.InvokeRequired)
							{
								// BeginInvoke returns at once, so the batch is handled later on
								// the control's thread.
								this._mainGraph.ParentControl.BeginInvoke(new MatrixChangedDelegate(OnMatrixChanged), new object[] { e });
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
				// Exceptions are logged and not rethrown, so a failure does not propagate back
				// into the code that raised the event.
				MainAppNotify.NotifyNoDialog(NotificationLevel.LogicalError, 13022, "Failed to handle the results matrix changing", ex, false);
			}
		}

		private void OnMatrixChanged(MultipleEventArgs e)
		{
			using (Transaction transaction = Transaction.On(_resultsMatrixOriginal))
			{
				// If a reload appears anywhere in the batch, only the reload is handled and the
				// other events in the batch are ignored.
				ReloadedEventArgs reloadedEventArgs = e.GetLastOccurrence((int)ResultsMatrixEventType.Reloaded) as ReloadedEventArgs;
				if (reloadedEventArgs != null)
				{
					OnDataReloaded();
				}
				else
				{
					if (_mainGraph == null)
					{
						return;
					}

					if (_mainGraph.DelayedUpdateEnabled && IsSpecialCurve)
					{
						// Clearing the marks makes OnDelayedUpdate copy every displayed variable
						// again from point 0.
						_lastAppendedPoints.Clear();
						OnDelayedUpdate();
					}
					else
					{
						bool pointsInserted = false;
						List<PointRange> insertedPointRanges = new List<PointRange>();
						for (int i = 0; i < e.Count; i++)
						{
							SingleEventArgs eventArgs = e[i];
							ResultsMatrixEventType resultsMatrixEventType = (ResultsMatrixEventType)eventArgs.Type;
							switch (resultsMatrixEventType)
							{
								case ResultsMatrixEventType.InsertedPoints:
									insertedPointRanges.AddRange(OnInsertedPoints((InsertedPointsEventArgs)eventArgs));
									pointsInserted = true;
									break;

								case ResultsMatrixEventType.RemovedPoints:
									OnRemovedPoints((RemovedPointsEventArgs)eventArgs);
									break;

								case ResultsMatrixEventType.ModifiedPointValues:
									ModifiedPointValuesEventArgs modifiedValuesEventArgs = (ModifiedPointValuesEventArgs)eventArgs;
									bool alreadyInserted = false;
									if (pointsInserted)
									{
										// Modified points that were just inserted are already handled.
										for (int j = 0; j < insertedPointRanges.Count && !alreadyInserted; j++)
										{
											for (int k = 0; k < modifiedValuesEventArgs.PointRanges.Count; k++)
											{
												PointRange modifiedRange = modifiedValuesEventArgs.PointRanges[k];
												// A change whose first or last point lies in a range
												// inserted earlier in the same batch is skipped,
												// because the insertion already cleared the cache.
												// Example: inserted (100, 20) covers 100 to 119, so
												// a change at (115, 10) is skipped.
												if (insertedPointRanges[j].IsPointInRange(modifiedRange.Start) || insertedPointRanges[j].IsPointInRange(modifiedRange.Start + modifiedRange.Count - 1))
												{
													alreadyInserted = true;
													break;
												}
											}
										}
									}

									if (!alreadyInserted)
									{
										OnModifiedPointValues(modifiedValuesEventArgs);
									}

									break;

								case ResultsMatrixEventType.RemovedVariables:
									OnRemovedVariables((RemovedVariablesEventArgs)eventArgs);
									break;

								case ResultsMatrixEventType.InsertedVariables:
									OnInsertedVariables((InsertedVariablesEventArgs)eventArgs);
									break;

								case ResultsMatrixEventType.ModifiedPointFlags:
									OnModifiedPointFlags();
									break;

								case ResultsMatrixEventType.Cleared:
									OnMatrixCleared();
									break;
							}
						}
					}
				}
			}
		}

		private void OnDataReloaded()
		{
			if (null != this._mainGraph)
			{
				this._cache.ClearAll();
				this._mainGraph.OnDataReloaded(this);
			}
		}

		/// <summary>
		/// Gets the nearest point on the graph.
		/// </summary>
		/// <param name="valueToFind">The value to find.</param>
		/// <param name="axisX">The axis X.</param>
		/// <param name="axisY">The axis Y.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="absoluteScale">True to use absolute scale.</param>
		/// <param name="axisIndexY">The axis index Y.</param>
		/// <returns>The nearest point.</returns>
		private List<NearestPoint> GetNearestPoints(double valueToFind, CurveAxis axisX, CurveAxis axisY, IVariablePreferences preferences, bool absoluteScale, int axisIndexY)
		{
			// Works like FindNearestVisiblePoint, but without limiting points to the displayed
			// scale ranges.
			List<NearestPoint> returnResult = new List<NearestPoint>();

			double lastValue = Double.NaN;
			double lastValueToTest = Double.NaN;
			int lastIndex = -1;

			int valueIndex = 0;

			int columnIndexX = axisX.ColumnIndex;
			int columnIndexY = axisY.ColumnIndex;
			if (columnIndexX >= 0 && columnIndexY >= 0 && null != this._resultsMatrix)
			{
				AxisDefinition axisDefinition = axisX.Axis as AxisDefinition;
				if (axisDefinition != null && axisDefinition.ScaleCalculated && axisY.Axis.ScaleCalculated)
				{
					while (valueIndex < this.NumberOfPoints)
					{
						ValueAccessHelper valuesToTest = GetValuesToTest(axisX, axisY, preferences, axisIndexY, valueIndex, columnIndexX, columnIndexY, axisDefinition);
						for (int i = 0; i < valuesToTest.NumberOfPoints; i++)
						{
							if (valuesToTest.IsPointDefined(i))
							{
								double currentValue = valuesToTest.GetXValue(i);
								if (double.IsInfinity(currentValue))
								{
									// Skip Positive/Negative Infinity
									continue;
								}

								double currentValueToTest = currentValue;

								if (absoluteScale)
								{
									currentValueToTest = Math.Abs(currentValueToTest);
								}

								if (GetDoIgnoreValue(axisX.Axis, currentValueToTest))
								{
									continue;
								}

								double currentValueYToTest = valuesToTest.GetYValue(i);
								if (GetDoIgnoreValue(axisY.Axis, currentValueYToTest))
								{
									continue;
								}

								if (DoubleRange.AreValuesEqual(valueToFind, currentValueToTest))
								{
									returnResult.Add(new NearestPoint(valueIndex + i, currentValue));
								}
                                else if (!double.IsNaN(lastValueToTest))
								{
									if (DoubleRange.ValueGreaterThan(valueToFind, Math.Min(lastValueToTest, currentValueToTest)) 
										&& DoubleRange.ValueLessThan(valueToFind, Math.Max(lastValueToTest, currentValueToTest), 1e-35))
									{
										returnResult.Add(new NearestPoint(lastIndex, lastValue, valueIndex + i, currentValue));
									}
								}

								lastValue = currentValue;
								lastValueToTest = currentValueToTest;
								lastIndex = valueIndex + i;
							}
						}

						valueIndex += valuesToTest.NumberOfPoints;
					}
				}
			}

			return returnResult;
		}

		private bool GetDoIgnoreValue(IAxis axis, double valueToTest)
		{
			// On a log axis, values at or below zero cannot be drawn.
			if (axis.LogScale)
			{
				if (DoubleRange.ValueLessThanOrEqual(valueToTest, 0))
				{
					return true;
				}
			}

			return false;
		}

		private void CopyPointsFromOriginal(int totalNumberOfPoints)
		{
			// Determine if the event handlers will run repaint logic.
			bool resumeDelayedRedraw = _cachedLegendItems == null || _cachedInformationTextItems == null;

			if (this._mainGraph != null && null != this._resultsMatrix)
			{
				try
				{
					if (resumeDelayedRedraw)
					{
						this._mainGraph.SuspendRedraw();
					}
					// The copy is locked before the original. This is the same order used by the
					// other methods in this class.
					using (Transaction matrixTransactionOurs = Transaction.On(_resultsMatrix))
					{
						using (Transaction matrixTransactionOriginal = Transaction.On(this._resultsMatrixOriginal))
						{
                            List<Guid> displayedVariables = this._mainGraph.GetAllDisplayedVariables();

							// Determine the point count to use.
							this._resultsMatrix.PointCount = totalNumberOfPoints;

							// Insert the number of points and use the last good point
							foreach (Guid variable in displayedVariables)
							{
								// Each variable resumes from its own mark. Example: mark 400 and a
								// total of 650 copy points 400 to 649 and move the mark to 650.
								int startIndex = GetLastAppendedPoint(variable);
								int countToCopy = totalNumberOfPoints - startIndex;
								this.CopyPointsFromOriginal(startIndex, countToCopy, totalNumberOfPoints, variable);
								this.SetLastAppendedPoint(totalNumberOfPoints, variable);
							}

							if (_cachedInformationTextItems == null)
							{
								_cachedInformationTextItems = _resultsMatrixOriginal.CalculatorPresent ? _resultsMatrixOriginal.GetInformationTextItems() : new List<GraphTextItem>();
								this._mainGraph.OnInformationTextChanged(false);
							}

							if (_cachedLegendItems == null)
							{
								this.CacheLegendItems();
								this._mainGraph.OnLegendContentsChanged(false);
							}
						}
					}
				}
				finally
				{
					// Make sure we always turn redraw back on even in the case of thrown exception.
					if (resumeDelayedRedraw)
					{
						this._mainGraph.ResumeRedraw();
					}
				}
			}
		}

		private void CopyPointsFromOriginal(int startIndex, int countToCopy, int totalNumberOfPoints, Guid variableId)
		{
			if (null != this._resultsMatrix)
			{
				using (Transaction matrixTransaction = Transaction.On(this._resultsMatrix))
				{
					// Suspend a transaction on the original matrix so we don't change it accidentally.
					using (Transaction matrixTransaction2 = Transaction.On(this._resultsMatrixOriginal))
					{
						// Derivative variables are always recalculated in full, so the copy starts
						// at point 0.
						if (VariablesManager.Instance.Derivatives.IsDerivativeVariable(variableId))
						{
							// Assume we have to calculate all the points (previous variable doesn't support calculating x points at a time)
							startIndex = 0;
							countToCopy = totalNumberOfPoints;
						}

						// Only increase the size, don't shrink it to avoid race conditions with several columns calculating.
						this._resultsMatrix.PointCount = totalNumberOfPoints;

						if (this._resultsMatrixOriginal.ContainsVariable(variableId) && this._resultsMatrix.ContainsVariable(variableId))
						{
							int originalVariableIndex = this._resultsMatrixOriginal.GetVariableIndex(variableId);
							int ourVariableIndex = this._resultsMatrix.GetVariableIndex(variableId);

							if (ourVariableIndex >= 0 && originalVariableIndex >= 0)
							{
								int toCacheIndex = 0;
								while (toCacheIndex < countToCopy)
								{
									// Values are copied in blocks of at most 1000.
									int numberOfPointsToCache = countToCopy - toCacheIndex > GraphResultsMatrix.MaxValueBufferSize ? GraphResultsMatrix.MaxValueBufferSize : countToCopy - toCacheIndex;

									double[] values = this._resultsMatrixOriginal.GetDoubles(originalVariableIndex, toCacheIndex + startIndex, numberOfPointsToCache, true);
									this._resultsMatrix.SetValues(ourVariableIndex, toCacheIndex + startIndex, numberOfPointsToCache, values, FromExperiment.DoNotSet);
									toCacheIndex += numberOfPointsToCache;
								}
							}
						}

						// Copying from point 0 replaces the whole column, so any cached range for
						// it is out of date.
						if (startIndex == 0)
						{
							this._cache.CachedRanges.ClearCachedRanges(variableId);
						}
					}
				}
			}
		}

		private void SetLastAppendedPoint(int count, Guid variableId)
		{
			LastAppendedPointInformation lastPointAdd = FindLastAppendedPoint(variableId);

			if (lastPointAdd != null)
			{
				lastPointAdd.LastAppendedPoint = count;
			}
			else
			{
				_lastAppendedPoints.Add(new LastAppendedPointInformation() { LastAppendedPoint = count, VariableId = variableId });
			}
		}

		private LastAppendedPointInformation FindLastAppendedPoint(Guid variableId)
		{
			foreach (LastAppendedPointInformation lastPointAdd in _lastAppendedPoints)
			{
				if (lastPointAdd.VariableId == variableId)
				{
					return lastPointAdd;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the earliest point across all variables for this matrix.
		/// </summary>
		/// <returns>The point.</returns>
		private int GetEarliestLastAppendedPoint()
		{
			// Only displayed variables count. A displayed variable with no entry is not taken into
			// account. With no entries at all the result is 0, which copies from the start.
			int returnResult = 0;
			if (null != this._mainGraph)
			{
				List<Guid> allDisplayedVariables = this._mainGraph.GetAllDisplayedVariables();
				bool firstTime = true;
				foreach (LastAppendedPointInformation info in _lastAppendedPoints)
				{
					if (allDisplayedVariables.Contains(info.VariableId))
					{
						if (firstTime)
						{
							returnResult = info.LastAppendedPoint;
							firstTime = false;
						}
						else
						{
							returnResult = Math.Min(returnResult, info.LastAppendedPoint);
						}
					}
				}
			}

			return returnResult;
		}

		private int GetLastAppendedPoint(Guid variableId)
		{
			LastAppendedPointInformation lastPointAdd = this.FindLastAppendedPoint(variableId);

			// A variable with no entry has not been copied yet, so it starts at 0.
			return lastPointAdd != null ? lastPointAdd.LastAppendedPoint : 0;
		}

		private void RemoveLastAppendedPoint(Guid variableId)
		{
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

		private class LastAppendedPointInformation
		{
			public Guid VariableId { get; set; }

			public int LastAppendedPoint { get; set; }
		}

		/// <summary>
		/// Gets the interpolated value.
		/// </summary>
		/// <param name="valueToFindAxis1">The value to find axis1.</param>
		/// <param name="axisX">The axis1.</param>
		/// <param name="axisY">The axis2.</param>
		/// <param name="axisIndexY">Index of the axis Y.</param>
		/// <param name="nearestPoint">The nearest point.</param>
		/// <returns>The double.</returns>
		private double GetInterpolatedValue(
			double valueToFindAxis1,
			ref CurveAxis axisX, 
			ref CurveAxis axisY,
			int axisIndexY,
			NearestPoint nearestPoint)
		{
			// Interpolates linearly between the two bracketing points. On log axes this is done in
			// log space and taken back with Antilog. Example on linear axes: points (2, 10) and
			// (4, 20) give 15 at X = 3.
			double previousResult = GetDisplayValue(nearestPoint.PreviousPointIndex, axisY, axisIndexY);
			double nextResult = GetDisplayValue(nearestPoint.NextPointIndex, axisY, axisIndexY);
			AxisDefinition axisXDefinition = axisX.Axis as AxisDefinition;
			AxisDefinition axisYDefinition = axisY.Axis as AxisDefinition;
			if (axisXDefinition != null && axisYDefinition != null)
			{
				// On a log Y axis, both end values must be positive. Otherwise the result is NaN.
				if (!((axisY.Axis as AxisDefinition).LogScale) || previousResult > 0 && nextResult > 0)
				{
					double x1 = nearestPoint.PreviousPointValue;
					double x2 = nearestPoint.NextPointValue;
					if (axisXDefinition.LogScale)
					{
						x1 = axisXDefinition.Log(x1);
						x2 = axisXDefinition.Log(x2);
						valueToFindAxis1 = axisXDefinition.Log(valueToFindAxis1);
					}

					if (axisY.Axis.LogScale)
					{
						previousResult = axisYDefinition.Log(previousResult);
						nextResult = axisYDefinition.Log(nextResult);
					}

					Line line = new Line(x1, previousResult, x2, nextResult);
					double result = line.YatX(valueToFindAxis1);
					if (axisY.Axis.LogScale)
					{
						result = axisYDefinition.Antilog(result);
					}

					return result;
				}
			}

			return double.NaN;
		}

		private string GetLegendTextFromResultsMatrix(List<Guid> automaticTextIds, string text)
		{
			if (automaticTextIds.Count > 0)
			{
				// Automatic text exists only when the active matrix has a calculator.
				if (null != this._resultsMatrix && this._resultsMatrix.CalculatorPresent)
				{
					List<Guid> automaticTextIdsToGet = FixLegendItems(automaticTextIds);

					// Using the copy of the results matrix, automatic text won't exist for recalculations (only when running).
					List<Scalar> items = this._resultsMatrix.GetGraphTextItems(automaticTextIdsToGet);
					foreach (Scalar item in items)
					{
						text = AppendLegendItem(text, GetScalarText(item));
					}
				}
			}

			return text;
		}

		/// <summary>
		/// Gets the variable id from the variable index.
		/// </summary>
		/// <param name="variableIndex">The variable index to use.</param>
		/// <returns>The variable id, or an empty id if the index is not valid.</returns>
		private Guid GetIdFromVariableIndex(int variableIndex)
		{
			if (variableIndex < 0 || this._resultsMatrix == null || variableIndex >= this._resultsMatrix.VariableCount)
			{
				return Guid.Empty;
			}

			return this._resultsMatrix.GetVariable(variableIndex);
		}

		/// <summary>
		/// A nearest point or pair of points around a value.
		/// </summary>
		public struct NearestPoint
		{
			private readonly int _previousPointIndex;
			private readonly int _nextPointIndex;
			private readonly double _previousPointValue;
			private readonly double _nextPointValue;

			public NearestPoint(int previousPointIndex, double previousPointValue, int nextPointIndex, double nextPointValue)
			{
				this._previousPointIndex = previousPointIndex;
				this._previousPointValue = previousPointValue;
				this._nextPointIndex = nextPointIndex;
				this._nextPointValue = nextPointValue;
			}

			public NearestPoint(int pointIndex, double pointValue)
			{
				// Both ends are set to the same point, so SinglePoint is true for exact matches.
				this._previousPointIndex = pointIndex;
				this._previousPointValue = pointValue;
				this._nextPointIndex = pointIndex;
				this._nextPointValue = pointValue;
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

			public bool SinglePoint
			{
				get
				{
					return this.NextPointIndex == this.PreviousPointIndex;
				}
			}
		}

		private class CachedLegendTextItem
		{
			public CachedLegendTextItem(string text, Guid id)
			{
				this.Text = text;
				this.Id = id;
			}

			public string Text { get; private set; }

			public Guid Id { get; private set; }
		}

		private int GetColumnIndex(ICurveAxis curveAxis, out AxisDefinition axis)
		{
			// Returns -1 and a null axis when the curve axis is missing or its axis is not an
			// AxisDefinition. Callers test for a non-negative result before using axis.
			int returnResult = -1;
			axis = null;
			if (curveAxis != null)
			{
				axis = curveAxis.Axis as AxisDefinition;
				if (axis != null)
				{
					returnResult = curveAxis.ColumnIndex;
				}
			}

			return returnResult;
		}

		/// <summary>
		/// Copies the variable to the copy results matrix if the original one already contains it.
		/// </summary>
		/// <param name="variableId">The variable id to add.</param>
		/// <param name="isCalculated">True if the copy should set isCalculated to true; false to just leave it in the original state otherwise.</param>
		/// <param name="defaultValueType">The default value type to use.</param>
		private void AddVariableToCopy(Guid variableId, bool isCalculated = false, ResultsColumn.DefaultValueType defaultValueType = ResultsColumn.DefaultValueType.NotSet)
		{
			// Does nothing when the original lacks the variable or the copy already has it.
			// DateTime and Boolean columns keep their storage type, and every other column is
			// stored as Double.
			if (this._resultsMatrixOriginal.ContainsVariable(variableId) && !this._resultsMatrix.ContainsVariable(variableId))
			{
				int originalVariableIndex = this._resultsMatrixOriginal.GetVariableIndex(variableId);
				this._resultsMatrix.AddVariable(
					variableId,
					this._resultsMatrixOriginal.IsColumnDateTime(originalVariableIndex) ? ValueStorageType.DateTime : (this._resultsMatrixOriginal.GetColumnStorageType(originalVariableIndex) == ValueStorageType.Boolean ? ValueStorageType.Boolean : ValueStorageType.Double),
					isCalculated ? ResultsColumn.IsCalculated.Yes : ResultsColumn.IsCalculated.No,
					defaultValueType,
					false);
			}
		}
		#endregion Private Methods
	}
}
