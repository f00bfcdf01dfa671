using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;

namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	///     GraphResultsMatrixCache cache positions of points before instantiation of the graph.
	///     The pupose of caching is to speed up the graph.
	/// </summary>
	internal class GraphResultsMatrixCache : IDisposable
	{
		private bool _alreadyDisposed;
		private readonly GraphResultsMatrix _graphResultsMatrix;
		private int _scaleRangePointCount;
		private MainGraph _mainGraph;
		private VariableDisplayPositionCollection _cachedPositions; // contains the cached curve positions
		private readonly GraphResultsMatrixCachedRanges _cachedRanges = new GraphResultsMatrixCachedRanges(); // contains the cached curve ranges

		/// <summary>
		///     Initializes a new instance of the <see cref="GraphResultsMatrixCache" /> class.
		/// </summary>
		/// <param name="graphResultsMatrix"> The graph results matrix. </param>
		/// <param name="mainGraph"> The main graph where the curves are displayed. </param>
		public GraphResultsMatrixCache(GraphResultsMatrix graphResultsMatrix, MainGraph mainGraph)
		{
			CheckParameter.ForNull(mainGraph, "mainGraph");
			CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");
			_graphResultsMatrix = graphResultsMatrix;
			_mainGraph = mainGraph;
			// Counts are cached before the positions collection is created.
			CacheCounts();
			CreateCachedPositions(false);
		}

		/// <summary>
		///     Gets the actual number of points in the active result matrix.
		/// </summary>
		public int NumberOfPoints
		{
			get
			{
				return CachedActiveNumberOfPoints;
			}
		}

		/// <summary>
		///     Gets the number of variables in the active result matrix.
		/// </summary>
		public int NumberOfVariables
		{
			get
			{
				return CachedActiveNumberOfVariables;
			}
		}

		/// <summary>
		///     Gets the number of points that determines which points should be displayed during
		///     scale range temporary. This is used in connection with sorting.
		/// </summary>
		public int NumberOfScaleRangePoints
		{
			get
			{
				// Capped at the current point count. For example, a remembered count of 500 with
				// 300 points gives 300.
				return _scaleRangePointCount >= NumberOfPoints ? NumberOfPoints : _scaleRangePointCount;
			}
		}

		/// <summary>
		///     Gets the number of cached points.
		/// </summary>
		public int NumberOfCachedPoints
		{
			get
			{
				return _cachedPositions == null ? 0 : _cachedPositions.NumberOfCachedPoints;
			}
		}

		/// <summary>
		///     Gets the number of known cached points.
		///     In connection with delayed updates we sometimes cache less points than
		///     the actual PointCount.
		/// </summary>
		public int KnownPointCount
		{
			get
			{
				return _cachedPositions == null ? 0 : _cachedPositions.KnownPointCount;
			}
		}

		/// <summary>
		///     Gets the point count that should be cached.
		/// </summary>
		public int PointCountToDraw
		{
			get
			{
				// With delayed updates, only the points already cached are drawn.
				if (_mainGraph != null && _mainGraph.DelayedUpdateEnabled)
				{
					return KnownPointCount;
				}

				return NumberOfPoints;
			}
		}

		/// <summary>
		///     Gets the number of points of the original curve.
		/// </summary>
		public int CachedOriginalNumberOfPoints
		{
			get;
			private set;
		}

		/// <summary>
		///     Gets the number of points for the active curve.
		/// </summary>
		public int CachedActiveNumberOfPoints
		{
			get;
			private set;
		}

		/// <summary>
		///     Gets the number of variables for the active curve.
		/// </summary>
		public int CachedActiveNumberOfVariables
		{
			get;
			private set;
		}

		/// <summary>
		///     Gets the cached ranges.
		/// </summary>
		/// <value> The cached ranges. </value>
		public GraphResultsMatrixCachedRanges CachedRanges
		{
			get
			{
				return _cachedRanges;
			}
		}

		/// <summary>
		///     Gets or sets the transaction manager.
		/// </summary>
		/// <value> The transaction manager. </value>
		public ITransactionManager TransactionManager
		{
			get
			{
				return _cachedPositions == null ? null : _cachedPositions.TransactionManager;
			}

			set
			{
				if (_cachedPositions != null)
				{
					_cachedPositions.TransactionManager = value;
				}
			}
		}

		/// <summary>
		///     Walks through all points and calculate the display positions.
		/// </summary>
		/// <param name="curveX"> The curve's X coordinate. </param>
		/// <param name="curveY"> The curve's Y coordinate. </param>
		/// <param name="ignoreHidden"> determines if we should ignore if a point is invalid. </param>
		/// <returns>
		///     index of the cached display position.
		/// </returns>
		private int CacheDisplayPositions(CurveAxis curveX, CurveAxis curveY, bool ignoreHidden)
		{
			if (_cachedPositions != null)
			{
				using (Transaction.On(_cachedPositions))
				{
					_cachedPositions.Add(curveX, curveY);
					int foundIndex = _cachedPositions.FindEntry(curveX, curveY);
					if (foundIndex >= 0)
					{
						int count = PointCountToDraw;
						// The entry is created even before both scales are calculated, but its
						// positions are only filled once they are.
						if (curveX.Axis.ScaleCalculated && curveY.Axis.ScaleCalculated)
						{
							CacheDisplayPositions(curveX, curveY, ignoreHidden, 0, count, _cachedPositions[foundIndex]);
						}
					}

					// The entry's index is returned even when no positions were computed.
					return foundIndex;
				}
			}

			return -1;
		}

		private void CacheDisplayPositions(CurveAxis curveX, CurveAxis curveY, bool ignoreHidden, int startIndex, int numberOfPointsToCache, VariableDisplayPosition cache)
		{
			int columnIndexX = curveX.ColumnIndex; // index of the X variable (needed to get the values)
			int columnIndexY = curveY.ColumnIndex; // index of the Y variable (needed to get the values)
			// Nothing is cached when either column index is negative or there is no active matrix.
			// The entry keeps its previous content.
			if (columnIndexX < 0 || columnIndexY < 0 || _graphResultsMatrix.ActiveResultsMatrix == null)
			{
				return;
			}

			int bufferSize = GraphResultsMatrix.GetBufferSize(numberOfPointsToCache); // buffer size needed for memory operation
			CacheHelper helper = CreateCacheHelper(cache, bufferSize);
			// When resuming after point 0, the helper continues with the settings left in the
			// cache. The cache's copy is cleared until the end of the method.
			if (startIndex > 0)
			{
				helper.Settings = cache.Settings;
				cache.Settings = null;
			}

			int swipeOffset = 0;
			cache.ResetOffset();
			bool doInitializeFlags = true;
			while (swipeOffset < numberOfPointsToCache)
			{
				// count is calculated to protect the buffer from memory overflow errors.
				int count = GraphResultsMatrix.GetBufferNumberOfPoints(swipeOffset, bufferSize, numberOfPointsToCache);
				int numberOfUniqueValuesInBuffer;
				using (Transaction.On(_graphResultsMatrix.ActiveResultsMatrix))
				{
					helper.XValues = _graphResultsMatrix.GetNumericValues(columnIndexX, swipeOffset + startIndex, count, ignoreHidden);
					helper.YValues = _graphResultsMatrix.GetNumericValues(columnIndexY, swipeOffset + startIndex, count, ignoreHidden);
					if (!ignoreHidden && _mainGraph != null)
					{
						helper.DoDisplayFlags = _graphResultsMatrix.ActiveResultsMatrix.GetApplicableIndices(columnIndexX, columnIndexY, _mainGraph.Settings.HideInvalidPoints, swipeOffset + startIndex, count);
					}
					else if (doInitializeFlags)
					{
						helper.InitializeFlags(bufferSize);
					}
				}

				// FlagInfinity may clear flags for infinite values. Its result decides whether the
				// flags are initialized again on the next pass, when they are not read from the
				// matrix.
				doInitializeFlags = ResultsValueHelper.FlagInfinity(helper.XValues, helper.YValues, 0, helper.DoDisplayFlags, count, ignoreHidden);
				numberOfUniqueValuesInBuffer = CacheDisplayPositions(cache, swipeOffset + startIndex, count, helper);
				// This must run before cache.Set, while DisplayPointCount - 1 is still the last
				// entry of the previous buffer.
				if (helper.DoSetLastOriginalPointIndex && cache.DisplayPointCount > 0)
				{
					cache.SetLastOriginalPointIndex(cache.DisplayPointCount - 1, helper.LastOriginalPointIndex);
				}

				// A buffer with no unique positions is still stored when it holds curve breaks.
				// Otherwise a gap spanning a whole buffer would be lost.
				if (numberOfUniqueValuesInBuffer > 0 || helper.BreakCurveAfter.Count > 0)
				{
					cache.Set(cache.DisplayPointCount, numberOfUniqueValuesInBuffer, helper);
					helper.PointsStoredCount += numberOfUniqueValuesInBuffer;
				}

				swipeOffset += count;
				// Breaks are per buffer. They are cleared only after Set has stored them.
				helper.BreakCurveAfter.Clear();
			}

			// For a partial range this is the range's count, not the total.
			// CacheUndefinedPositions overwrites it with the total afterwards.
			cache.KnownPointCount = numberOfPointsToCache;
			cache.Settings = helper.Settings;
		}

		private static CacheHelper CreateCacheHelper(VariableDisplayPosition cache, int bufferSize)
		{
			CacheHelper helper;
			if (cache.UsesIntegers)
			{
				helper = new CacheHelperInt(bufferSize);
			}
			else
			{
				helper = new CacheHelperFloat(bufferSize);
			}

			// New entries are numbered after the positions already stored, so indexes stay global
			// when appending.
			helper.PointsStoredCount = cache.DisplayPointCount;
			return helper;
		}

		private int CacheDisplayPositions(VariableDisplayPosition cache, int startPointIndex, int count, CacheHelper helper)
		{
			int index = 0;
			AxisDefinition xAxis = cache.XAxis as AxisDefinition;
			AxisDefinition yAxis = cache.YAxis as AxisDefinition;
			helper.DoSetLastOriginalPointIndex = false;
			helper.LastOriginalPointIndex = -1;
			if (xAxis != null && yAxis != null)
			{
				// The conversions below write into the arrays they are given, so clones keep
				// helper.XValues and helper.YValues as base values. Order matters: base value to
				// display value, then the shift factor, then display position.
				double[] valuesX = (double[])helper.XValues.Clone();
				double[] valuesY = (double[])helper.YValues.Clone();
				xAxis.BaseValueToDisplayValue(valuesX, count, cache.XVariable);
				yAxis.BaseValueToDisplayValue(valuesY, count, cache.YVariable);
				int displayedVariableIndex = cache.YAxis.DisplayedVariables.IndexOf(cache.YVariable.Id);
				// Both shifts take the Y axis index and the Y variable's position among the Y
				// axis's displayed variables, so the X shift is picked by the Y curve as well.
				_graphResultsMatrix.ShiftFactors.ApplyShiftFactor(valuesX, count, xAxis, xAxis.ScaleType, yAxis.Index, displayedVariableIndex);
				_graphResultsMatrix.ShiftFactors.ApplyShiftFactor(valuesY, count, yAxis, yAxis.ScaleType, yAxis.Index, displayedVariableIndex);
				xAxis.DisplayValueToDisplayPosition(valuesX, count);
				yAxis.DisplayValueToDisplayPosition(valuesY, count);
				for (int pointIndex = 0; pointIndex < count; pointIndex++)
				{
					if (helper.DoDisplayFlags[pointIndex] && !double.IsNaN(valuesX[pointIndex]) && !double.IsNaN(valuesY[pointIndex]))
					{
						bool xOutside;
						bool yOutside;
						PositionWrapper computedPosition = helper.GetPosition(valuesX[pointIndex], valuesY[pointIndex], out xOutside, out yOutside);
						// A point landing on the same position as the last stored one adds no
						// entry. Only the last original point index of that entry moves forward,
						// so the returned count holds unique positions only.
						if (!helper.LastWasValid || helper.PositionDiffersFromLast(computedPosition))
						{
							if (xOutside || yOutside)
							{
								// this point is outside
								PointRelativePosition relativePosition = WhichSide.Test2(int.MinValue, int.MaxValue, int.MinValue, int.MaxValue, valuesX[pointIndex], valuesY[pointIndex]);
								if (helper.LastWasOutside)
								{
									index = CacheWhenBothOutside(startPointIndex, helper, relativePosition, index, pointIndex, valuesX, valuesY);
								}
								else
								{
									// last point was within, see if there is an intersection
									if (helper.LastWasValid)
									{
										index = helper.FindIntersections(helper.LastValidEntry, startPointIndex + pointIndex, helper.LastXPosition, helper.LastYPosition, valuesX[pointIndex], valuesY[pointIndex], helper, index);
									}
								}

								helper.SetOutsideEntry(startPointIndex + pointIndex, relativePosition, valuesX[pointIndex], valuesY[pointIndex]);
							}
							else
							{
								// this point is within so check to see if the last point was outside.
								if (helper.LastWasOutside)
								{
									index = helper.FindIntersections(helper.LastOutsideEntry, startPointIndex + pointIndex, helper.LastOutsideXPosition, helper.LastOutsideYPosition, valuesX[pointIndex], valuesY[pointIndex], helper, index);
								}

								// add the point
								helper.SetPosition(index, computedPosition);
								// First and last original index start equal. Later duplicates move
								// only the last one.
								helper.FirstOriginalPointIndexes[index] = startPointIndex + pointIndex;
								helper.LastOriginalPointIndexes[index] = startPointIndex + pointIndex;
								helper.SetLastPosition(computedPosition);
								helper.LastWasValid = true;
								// LastValidEntry counts across buffers. For example, with 120
								// positions already stored and index 5 it is 125, which is what
								// BreakCurveAfter needs.
								helper.LastValidEntry = index + helper.PointsStoredCount;
								helper.LastWasOutside = false;
								index++;
							}
						}
						else
						{
							if (helper.EitherPositionMatches(computedPosition))
							{
								// same position so update last original point index
								if (index > 0)
								{
									helper.LastOriginalPointIndexes[index - 1] = startPointIndex + pointIndex;
								}
								else
								{
									// At index 0 the duplicate belongs to the last entry stored by
									// an earlier buffer. The caller writes it through
									// SetLastOriginalPointIndex before the new buffer is appended.
									helper.DoSetLastOriginalPointIndex = true;
									helper.LastOriginalPointIndex = startPointIndex + pointIndex;
								}
							}
						}
					}
					else
					{
						// this point is missing (too big or too small)
						if (helper.LastWasValid)
						{
							helper.LastWasValid = false;
							if (helper.LastValidEntry >= 0)
							{
								helper.BreakCurveAfter.Add(helper.LastValidEntry);
							}
						}

						helper.LastWasOutside = false;
					}
				}
			}

			return index;
		}

		/// <summary>
		/// Decides whether a segment between two outside points can cross the visible area. With X
		/// on the same side, this only happens when X is within and the Y side changed. With the X
		/// side changed and the Y side unchanged, it only happens when Y is within. When both sides
		/// changed it is always tested. Returns the updated unique count.
		/// </summary>
		private int CacheWhenBothOutside(int startPointIndex, CacheHelper helper, PointRelativePosition relativePosition, int uniqueCount, int pointIndex, double[] valuesX, double[] valuesY)
		{
			PointRelativePosition xPosition = relativePosition & PointRelativePosition.XMask;
			PointRelativePosition yPosition = relativePosition & PointRelativePosition.YMask;
			PointRelativePosition lastXPosition = helper.LastOutsideRelativePosition & PointRelativePosition.XMask;
			PointRelativePosition lastYPosition = helper.LastOutsideRelativePosition & PointRelativePosition.YMask;
			bool hasIntersections = false;
			if (lastXPosition == xPosition)
			{
				// if the x is within we need to detect the change of y position situation
				if (xPosition == PointRelativePosition.Within)
				{
					if (lastYPosition != yPosition)
					{
						hasIntersections = true;
					}
				}
			}
			else
			{
				// if the x is not the same, we need to check what the y is.  If the y position
				// yis same, we need to see if this is outside within which is the special case.
				// such as within top or within right.
				if (lastYPosition == yPosition)
				{
					hasIntersections = yPosition == PointRelativePosition.YWithin;
				}
				else
				{
					hasIntersections = true;
				}
			}

			if (hasIntersections)
			{
				uniqueCount = helper.FindIntersections(helper.LastOutsideEntry, startPointIndex + pointIndex, helper.LastOutsideXPosition, helper.LastOutsideYPosition, valuesX[pointIndex], valuesY[pointIndex], helper, uniqueCount);
			}

			return uniqueCount;
		}

		private void CacheDisplayPositions(VariableDisplayPosition cache, List<PointRange> points, bool ignoreHidden)
		{
			if (cache.XAxis.ScaleCalculated && cache.YAxis.ScaleCalculated)
			{
				int maxBytes = 0;
				for (int i = 0; i < points.Count; i++)
				{
					if (points[i].Count > maxBytes)
					{
						maxBytes = points[i].Count;
					}
				}

				// Curve axes are rebuilt from the entry's own axes and variables so each range
				// goes through the same buffered path.
				CurveAxis curveX = new CurveAxis(cache.XAxis, cache.XVariable, _graphResultsMatrix);
				CurveAxis curveY = new CurveAxis(cache.YAxis, cache.YVariable, _graphResultsMatrix);
				foreach (PointRange range in points)
				{
					CacheDisplayPositions(curveX, curveY, ignoreHidden, range.Start, range.Count, cache);
				}
			}
		}

		/// <summary>
		///     Inserts the points into cache.
		/// </summary>
		/// <param name="points">List of the points to insert.</param>
		/// <param name="doCachePositions">
		///     Determines if we want to cache the inserted
		///     positions.
		/// </param>
		public void InsertPointsIntoCache(List<PointRange> points, bool doCachePositions)
		{
			if (_cachedPositions != null)
			{
				using (Transaction.On(_cachedPositions))
				{
					// The collection returns the ranges that need positions, or null.
					List<PointRange> range = _cachedPositions.InsertPointsIntoCache(points, NumberOfPoints);
					if (doCachePositions && range != null)
					{
						for (int i = 0; i < _cachedPositions.Count; i++)
						{
							// Inserted points are cached without ignoring hidden ones.
							CacheDisplayPositions(_cachedPositions[i], range, false);
						}
					}
				}
			}
		}

		public void RemoveVariablesFromCache(List<Guid> variables)
		{
			if (_cachedPositions != null)
			{
				using (Transaction.On(_cachedPositions))
				{
					// Walks backwards so RemoveAt does not shift entries still to be checked. The
					// break removes each entry only once.
					for (int index = _cachedPositions.Count - 1; index >= 0; index--)
					{
						for (int j = 0; j < variables.Count; j++)
						{
							if (_cachedPositions[index].ContainsVariable(variables[j]))
							{
								_cachedPositions.RemoveAt(index);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		///     Caches counts in the separate variable. This way we can tell if the counts in the
		///     graph results matrix has changed.
		/// </summary>
		public void CacheCounts()
		{
			if (_graphResultsMatrix.ActiveResultsMatrix != null)
			{
				using (Transaction.On(_graphResultsMatrix.ActiveResultsMatrix))
				using (Transaction.On(_graphResultsMatrix.OriginalResultsMatrix))
				{
					CachedOriginalNumberOfPoints = _graphResultsMatrix.OriginalResultsMatrix.PointCount;
					// Without a results matrix copy, the active count equals the original count.
					CachedActiveNumberOfPoints = _graphResultsMatrix.UsingResultsMatrixCopy ? _graphResultsMatrix.ActiveResultsMatrix.PointCount : CachedOriginalNumberOfPoints;
					CachedActiveNumberOfVariables = _graphResultsMatrix.ActiveResultsMatrix.VariableCount;
				}
			}
		}

		/// <summary>
		/// All entries are dropped. They are rebuilt lazily by GetVariableDisplayPosition.
		/// </summary>
		internal void BeforePrint()
		{
			CreateCachedPositions(true);
		}

		internal void AfterPrint()
		{
			CreateCachedPositions(false);
		}

		internal void RememberScaleRangePointCount()
		{
			_scaleRangePointCount = _graphResultsMatrix.TemporaryRangePointCount;
		}

		/// <summary>
		///     Reset the cache.
		/// </summary>
		/// <param name="clearRanges">
		///     determines if we should also clear the ranges as
		///     well.
		/// </param>
		internal void ClearCache(bool clearRanges = false)
		{
			if (_cachedPositions != null)
			{
				using (Transaction.On(_cachedPositions))
				{
					_cachedPositions.Clear();
					if (clearRanges)
					{
						_cachedRanges.ClearCachedRanges();
					}
				}
			}
		}

		/// <summary>
		///     Clears the cache by axis.
		/// </summary>
		/// <param name="axis">The axis.</param>
		internal void ClearCache(IAxis axis)
		{
			if (_cachedPositions != null)
			{
				using (Transaction.On(_cachedPositions))
				{
					_cachedPositions.Clear(axis);
				}
			}
		}

		/// <summary>
		///     returns the variable display position.
		/// </summary>
		/// <param name="axisX"> The x axis. </param>
		/// <param name="axisY"> The y axis. </param>
		/// <returns>
		///     The <see cref="VariableDisplayPosition" />.
		/// </returns>
		/// <exception cref="System.InvalidOperationException"> </exception>
		internal VariableDisplayPosition GetVariableDisplayPosition(CurveAxis axisX, CurveAxis axisY)
		{
			if (_cachedPositions != null)
			{
				using (Transaction.On(_cachedPositions))
				{
					// variable display positions can only be cached for axis
					// individually so we won't bother with composite axes here
					// because we don't want to have to break down the composite
					// axes and potentianlly return an array of VariableDisplayPosition's.
					AxisDefinition axis = axisX.Axis as AxisDefinition;
					if (axis != null && axis.Parent != null)
					{
						// With delayed updates, hidden points are ignored.
						bool ignoreHidden = axis.Parent.DelayedUpdateEnabled;
						int index = _cachedPositions.FindEntry(axisX, axisY);
						if (index < 0)
						{
							index = CacheDisplayPositions(axisX, axisY, ignoreHidden);
						}

						if (index >= 0)
						{
							VariableDisplayPosition position = _cachedPositions[index];
							// A lazy extension covers every entry, not just the one returned.
							if (position.KnownPointCount < NumberOfPoints)
							{
								// update the cache to include any known points
								CacheUndefinedPositions(ignoreHidden);
							}

							return position;
						}
					}
				}
			}

			// Reached when the cache is disposed, when the X axis is not an AxisDefinition or has
			// no parent, or when no entry could be created.
			throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.ResultsMatrixFailure, "The display positions could not be cached."));
		}

		private void CacheUndefinedPositions(bool ignoreHidden)
		{
			if (_cachedPositions != null && _graphResultsMatrix.ActiveResultsMatrix != null)
			{
				using (Transaction.On(_cachedPositions))
				{
					if (_cachedPositions.Count > 0)
					{
						VariableDisplayPosition position = _cachedPositions[0];
						using (Transaction.On(_graphResultsMatrix.ActiveResultsMatrix))
						{
							int requiredPointCount = NumberOfPoints; // the total number of points
							// Every entry is extended from the first entry's KnownPointCount up to
							// NumberOfPoints.
							int startIndex = position.KnownPointCount; // the first point needed to complete the insertion
							if (requiredPointCount > startIndex)
							{
								List<PointRange> range = new List<PointRange>();
								range.Add(new PointRange(startIndex, requiredPointCount - startIndex));
								for (int i = 0; i < _cachedPositions.Count; i++)
								{
									CacheDisplayPositions(_cachedPositions[i], range, ignoreHidden);
									// Must follow the call above, which leaves KnownPointCount at
									// the range's count.
									_cachedPositions[i].KnownPointCount = requiredPointCount;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		///     Offsets the cached positions by amount.
		/// </summary>
		/// <param name="axis"> The axis. </param>
		/// <param name="offset"> The offset. </param>
		internal void OffsetCachedPositions(IAxis axis, double offset)
		{
			if (_cachedPositions != null)
			{
				using (Transaction.On(_cachedPositions))
				{
					for (int i = 0; i < _cachedPositions.Count; i++)
					{
						// cached positions can only be cached by individual axis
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

		/// <summary>
		///     Clears the cache by variable
		/// </summary>
		/// <param name="variableId">The variable id.</param>
		public void ClearCache(Guid variableId)
		{
			// An empty id clears every entry but keeps the cached ranges.
			if (variableId == Guid.Empty)
			{
				ClearCache(false);
			}
			else
			{
				if (_mainGraph != null)
				{
					ClearCache(variableId, _mainGraph.XAxes);
					ClearCache(variableId, _mainGraph.YAxes);
				}
			}
		}

		/// <summary>
		///     Clears all.
		/// </summary>
		public void ClearAll()
		{
			ClearCache(false);
			// Unlike ClearCache(false), this also clears the ranges and re-reads the counts.
			CachedRanges.ClearCachedRanges();
			CacheCounts();
		}

		private void ClearCache(Guid variableId, IEnumerable<IAxis> axes)
		{
			foreach (IAxis axis in axes)
			{
				for (int i = 0; i < axis.DisplayedVariablesCount; i++)
				{
					var displayedVariable = axis.GetDisplayedVariableWithOverride(i);
					if (displayedVariable != null && displayedVariable.Id == variableId)
					{
						// One clear per axis is enough, even if the variable is shown on it more
						// than once.
						ClearCache(axis as AxisDefinition);   // cached positions can only be cleared by individual axis
						break;
					}
				}
			}
		}

		/// <summary>
		/// Runs once. Afterwards the positions collection is null, so most methods do nothing and
		/// GetVariableDisplayPosition throws.
		/// </summary>
		protected virtual void Dispose(bool isDisposing)
		{
			if (_alreadyDisposed)
			{
				return;
			}

			if (isDisposing)
			{
				DisposeCachedPositions();
				// Drops the graph reference, so PointCountToDraw falls back to NumberOfPoints.
				_mainGraph = null;
			}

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

		/// <summary>
		///     Creates the cached positions.
		/// </summary>
		/// <param name="isPrinting">if set to <c>true</c> printing else not printing.</param>
		public void CreateCachedPositions(bool isPrinting)
		{
			// The old collection is disposed before it is replaced. Entries set earlier, and any
			// TransactionManager set through the property, are lost.
			DisposeCachedPositions();
			if (isPrinting)
			{
				// Printing uses float positions, while the screen uses integer positions.
				_cachedPositions = new VariableDisplayPositionCollectionFloat();
			}
			else
			{
				_cachedPositions = new VariableDisplayPositionCollectionInt();
			}

			// ActiveResultsMatrix must be non-null here, including at construction, or this
			// throws.
			_cachedPositions.TransactionManager = _graphResultsMatrix.ActiveResultsMatrix.TransactionManager;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
