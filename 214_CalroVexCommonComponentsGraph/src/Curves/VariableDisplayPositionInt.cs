using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.Graph.DynamicRendering;
using CalroVex.CommonComponents.General;
using System.Diagnostics;
using CalroVex.CommonComponents.Variables;


namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Display positions for a graph curve variable, using integers for storage.
    /// </summary>
    internal class VariableDisplayPositionInt : VariableDisplayPosition
    {
        /// <summary>
        /// horizontal positions in display space.
        /// </summary>
        private List<int> _displayPositionsX;
    
        /// <summary>
        /// vertical positions in display space.
        /// </summary>
        private List<int> _displayPositionsY;
    
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDisplayPositionInt"/> class.
        /// </summary>
        /// <param name="xAxis">The x axis.</param>
        /// <param name="xVariable">The x variable.</param>
        /// <param name="yAxis">The y axis.</param>
        /// <param name="yVariable">The y variable.</param>
        /// <param name="key">The key.</param>
        /// <param name="numberOfPoints">The number of points.</param>
        public VariableDisplayPositionInt(IAxis xAxis, IVariableDisplay xVariable, IAxis yAxis,
            IVariableDisplay yVariable, object key, int numberOfPoints)
            : base(xAxis, xVariable, yAxis, yVariable, key, numberOfPoints)
        {
            Initialize(numberOfPoints);
        }
    
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDisplayPositionInt"/> class.
        /// </summary>
        /// <param name="numberOfPoints">The number of points.</param>
        public VariableDisplayPositionInt(int numberOfPoints)
            : base(numberOfPoints)
        {
            Initialize(numberOfPoints);
        }
    
    
        /// <summary>
        /// Constructor for serialization
        /// </summary>
        protected VariableDisplayPositionInt()
        {
        }
    
        /// <summary>
        /// Initializes the specified number of points.
        /// </summary>
        /// <param name="numberOfPoints">The number of points.</param>
        protected void Initialize(int numberOfPoints)
        {
            // numberOfPoints only sets the starting capacity. Both lists start empty, and
            // DisplayPointCount grows as points are set or appended.
            _displayPositionsX = new List<int>(numberOfPoints);
            _displayPositionsY = new List<int>(numberOfPoints);
        }
    
        /// <summary>
        /// Number of points in the display space.
        /// </summary>
        /// <value>The display point count.</value>
        public override int DisplayPointCount
        {
            get
            {
                // Every access to the position lists locks on Key, so Key must be non-null and
                // shared by all writers of this object.
                lock (Key)
                    return _displayPositionsX.Count;
            }
        }
    
        /// <summary>
        /// Gets the <see cref="PositionWrapper"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value></value>
        public override PositionWrapper this[int index]
        {
            get
            {
                lock (Key)
                {
                    PositionWrapper result = new PositionWrapper();
                    // An index out of range does not throw. It returns a default PositionWrapper
                    // and writes a trace line.
                    if (index >= 0 && index < _displayPositionsX.Count)
                        result.Point = new Point(_displayPositionsX[index] + RoundedOffset.X,
                                                 _displayPositionsY[index] + RoundedOffset.Y);
                    else
                    {
                        Trace.WriteLine("Invalid index in VDP " + index + " " + _displayPositionsX.Count);
                    } // end else
                    return result;
                } // end lock
            } // end get
        } // end indexer
    
        /// <inheritdoc />
        public override bool UsesIntegers
        {
            get { return true; }
        }
    
        /// <summary>
        /// Sets the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="x">The x in display space.</param>
        /// <param name="y">The y in display space.</param>
        public void Set(int index, int x, int y)
        {
            lock (Key)
            {
                // Setting the index equal to Count appends a point. Any larger index falls to the
                // else branch and causes List to throw, so points must be filled in order.
                if (index == _displayPositionsX.Count)
                {
                    // The offset is subtracted here to match the indexer, which adds it back. For
                    // example, with an offset of (10, 5), a call to Set(i, 110, 55) stores (100,
                    // 50).
                    _displayPositionsX.Add(x - RoundedOffset.X);
                    _displayPositionsY.Add(y - RoundedOffset.Y);
                } // end if
                else
                {
                    _displayPositionsX[index] = x - RoundedOffset.X;
                    _displayPositionsY[index] = y - RoundedOffset.Y;
                } // end else
            } // end lock
        } // end method
    
        /// <summary>
        /// Sets the specified start index.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="countToStore">The count to store.</param>
        /// <param name="cachedArrays">The cached arrays.</param>
        public override void Set(int startIndex, int countToStore, CacheHelper cachedArrays)
        {
            CacheHelperInt intArrays = cachedArrays as CacheHelperInt;
            if (intArrays != null)
            {
                lock (Key)
                {
                    // A zero count only carries break markers, and no positions change.
                    if (countToStore == 0)
                        AppendBreakEntries(intArrays.BreakCurveAfter);
                    else
                    {
                        // This changes the caller's cache arrays in place. The offset is
                        // subtracted before any of the paths below copy values from them.
                        AddOffsetToPositions(countToStore, intArrays.XPositions, intArrays.YPositions);
                        if (startIndex == _displayPositionsX.Count)
                            Append(countToStore, intArrays);
                        else
                        {
                            if (startIndex > _displayPositionsX.Count)
                            {
                                // The gap between Count and startIndex is filled with zeros, the
                                // array default. The break indexes are then shifted by the gap
                                // length so they point past the padding.
                                int[] data = new int[startIndex - _displayPositionsX.Count];
                                _displayPositionsX.AddRange(data);
                                _displayPositionsY.AddRange(data);
                                SetOriginalPointIndexes(intArrays);
                                for (int i = 0; i < intArrays.BreakCurveAfter.Count; i++)
                                    intArrays.BreakCurveAfter[i] += data.Length;
                                Append(countToStore, intArrays);
                            } // end if
                            else // startIndex < _displayPositionsX.Count
                            {
                                // Example: with Count 10, startIndex 8 and countToStore 5, points
                                // 8 and 9 are overwritten here, and the remaining 3 are appended
                                // below.
                                int i;
                                // First, overwrite any existing points.
                                for (i = 0;
                                     i < _displayPositionsX.Count - startIndex && i < countToStore;
                                     i++)
                                {
                                    _displayPositionsX[startIndex + i] = intArrays.XPositions[i];
                                    _displayPositionsY[startIndex + i] = intArrays.YPositions[i];
                                    SetOriginalPointIndexes(startIndex, i, intArrays);
                                } // end for
                                // Then if there are more points to store, append them.
                                if (countToStore - (_displayPositionsX.Count - startIndex) > 0)
                                {
                                    AppendPositions(startIndex, countToStore, i, intArrays);
                                    AppendPointIndexes(startIndex, countToStore, i, intArrays);
                                } // end if
                            } // end else
                        } // end else
                    } // end else
                } // end lock
            }
        } // end method
    
        /// <summary>
        /// Determines whether [is defined point] [the specified index].
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns><c>true</c> if [is defined point] [the specified index]; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is less than zero.</exception>
        public override bool IsDefinedPoint(int index)
        {
            // Only X is checked, because undefined points always get int.MaxValue in both lists
            // together. A negative index, or one at or past Count, makes List throw.
            lock (Key)
                return _displayPositionsX[index] != int.MaxValue;
        }
    
        /// <inheritdoc />
        public override List<PointRange> InsertPoints(List<PointRange> points, bool insertOnly)
        {
            lock (Key)
            {
                // The ranges are expected in ascending Start order. Each returned range is moved
                // by the counts of the ranges before it. For example, (2,3) and (5,1) become (2,3)
                // and (8,1).
                bool simpleAppend = true;
                List<PointRange> resultRanges = new List<PointRange>();
                int insertOffset = 0;
                foreach (PointRange range in points)
                {
                    if (range.Start < _displayPositionsX.Count)
                        simpleAppend = false;
                    resultRanges.Add(new PointRange(range.Start + insertOffset, range.Count));
                    insertOffset += range.Count;
                } // end foreach
                // When every range starts at or beyond the current end, nothing has to shift and
                // the points can just be appended.
                if (simpleAppend)
                {
                    int count = 0;
                    for (int rangeIndex = 0; rangeIndex < points.Count; rangeIndex++)
                        count += points[rangeIndex].Count;
                    // With insertOnly set, only the known count rises, and no placeholder
                    // positions are added.
                    if (insertOnly == false)
                        AppendPoints(count);
                    else // insert only.
                        KnownPointCount += count;
                } // end if
                else
                {
                    int previousPointCount = DisplayPointCount;
                    // The lists are rebuilt with int.MaxValue placeholders at each range, and the
                    // existing points after it are shifted back. The new lists replace the old
                    // ones while the lock is still held.
                    List<int> xPositions = new List<int>(_displayPositionsX.Count + insertOffset);
                    List<int> yPositions = new List<int>(_displayPositionsX.Count + insertOffset);
                    insertOffset = 0;
                    int currentIndex = 0;
                    foreach (PointRange range in points)
                    {
                        while (currentIndex < range.Start && currentIndex < _displayPositionsX.Count)
                        {
                            xPositions.Add(_displayPositionsX[currentIndex]);
                            yPositions.Add(_displayPositionsY[currentIndex]);
                            currentIndex++;
                        } // end while
                        for (int insertedIndex = 0; insertedIndex < range.Count; insertedIndex++)
                        {
                            xPositions.Add(int.MaxValue);
                            yPositions.Add(int.MaxValue);
                        } // end for
                        insertOffset += range.Count;
                    } // end foreach
                    while (currentIndex < _displayPositionsX.Count)
                    {
                        xPositions.Add(_displayPositionsX[currentIndex]);
                        yPositions.Add(_displayPositionsY[currentIndex]);
                        currentIndex++;
                    } // end while
                    _displayPositionsX = xPositions;
                    _displayPositionsY = yPositions;
                    KnownPointCount += DisplayPointCount - previousPointCount;
                } // end else
                return resultRanges;
            }
        } // end method
    
        /// <inheritdoc />
        public override void AppendPoints(int count)
        {
            lock (Key)
            {
                // A single point is added directly, which avoids building a temporary list.
                if (count == 1)
                {
                    _displayPositionsX.Add(int.MaxValue);
                    _displayPositionsY.Add(int.MaxValue);
                } // end if
                else
                {
                    List<int> maxValues = new List<int>(count);
                    for (int i = 0; i < count; i++)
                        maxValues.Add(int.MaxValue);
                    _displayPositionsX.AddRange(maxValues);
                    _displayPositionsY.AddRange(maxValues);
                } // end else
                // KnownPointCount is reset to the full list length, not increased by count.
                KnownPointCount = _displayPositionsX.Count;
            }
        } // end method
    
        #region Point handling
    
        /// <inheritdoc />
        public override List<PositionWrapper> GetUniquePoints(int fromPoint1, int toPoint1)
        {
            List<PositionWrapper> result;
            Point previousPoint;
            int count;
            if (fromPoint1 < toPoint1)
            {
                count = toPoint1 - fromPoint1 + 1;
                result = new List<PositionWrapper>(count);
                previousPoint = Point.Empty;
                for (int currentPoint = fromPoint1; currentPoint <= toPoint1; currentPoint++)
                {
                    PositionWrapper currentCurvePoint = this[currentPoint];
                    Point currentPoint2 = currentCurvePoint.Point;
                    if (currentPoint == fromPoint1 || currentPoint2 != previousPoint)
                    {
                        result.Add(new PositionWrapper { Point = currentPoint2 });
                        previousPoint = currentPoint2;
                    } // end -- if (point != previousPoint)
                } // end for
            } // end if
            else // ---------- do points count down
            {
                count = fromPoint1 - toPoint1 + 1;
                result = new List<PositionWrapper>(count);
                Point previousPoint2 = Point.Empty;
                for (int currentPoint = fromPoint1; currentPoint >= toPoint1; currentPoint--)
                {
                    PositionWrapper currentCurvePoint = this[currentPoint];
                    Point currentPoint2 = currentCurvePoint.Point;
                    if (currentPoint == fromPoint1 || currentPoint2 != previousPoint2)
                    {
                        result.Add(new PositionWrapper { Point = currentPoint2 });
                        previousPoint2 = currentPoint2;
                    } // end -- if (point != previousPoint)
                } // end for
            } // end else
            return result;
        } // end method
    
        #endregion
    
        #region Private Methods
    
        private void AppendPositions(int startIndex, int countToStore, int startCopyIndex, CacheHelperInt intArrays)
        {
            // This is the number of points past the current end. For example, with Count 10,
            // startIndex 8 and countToStore 5, copyCount is 3, copied from source index
            // startCopyIndex (2) up to 4.
            int copyCount = countToStore - (_displayPositionsX.Count - startIndex);
            int[] data = new int[copyCount];
    
            // Append x's
            int newDataIndex = 0;
            for (int i = startCopyIndex; i < countToStore; i++, newDataIndex++)
                data[newDataIndex] = intArrays.XPositions[i];
            _displayPositionsX.AddRange(data);
    
            // Append y's
            newDataIndex = 0;
            for (int i = startCopyIndex; i < countToStore; i++, newDataIndex++)
                data[newDataIndex] = intArrays.YPositions[i];
            _displayPositionsY.AddRange(data);
        } // end method
    
        private void AddOffsetToPositions(int countToStore, int[] xPositions, int[] yPositions)
        {
            if (NonZeroOffset)
            {
                for (int arrayIndex = 0; arrayIndex < countToStore; arrayIndex++)
                {
                    // Sentinel values must keep their exact value, so they are not shifted. Only X
                    // is tested, and Y follows whatever X decides.
                    if (xPositions[arrayIndex] != int.MaxValue && xPositions[arrayIndex] != int.MinValue)
                    {
                        xPositions[arrayIndex] -= RoundedOffset.X;
                        yPositions[arrayIndex] -= RoundedOffset.Y;
                    } // end if
                } // end for
            } // end if
        } // end method
    
        private void Append(int countToStore, CacheHelperInt cachedArrays)
        {
            // Break entries are added before the positions, even when countToStore is 0.
            AppendBreakEntries(cachedArrays.BreakCurveAfter);
            if (countToStore > 0)
            {
                AddRange(_displayPositionsX, cachedArrays.XPositions, countToStore);
                AddRange(_displayPositionsY, cachedArrays.YPositions, countToStore);
                AppendToOriginalPointIndexes(countToStore, cachedArrays);
            }
        } // end method
    
        private static void AddRange(List<int> data, int[] dataToAppend, int count)
        {
            // Capacity is set to exactly the needed size, so every call can reallocate the list.
            // count must not be larger than the array length.
            data.Capacity = data.Count + count;
            for (int i = 0; i < count; i++)
                data.Add(dataToAppend[i]);
        } // end method
    
        #endregion
    } // end class
} // end of namespace 
