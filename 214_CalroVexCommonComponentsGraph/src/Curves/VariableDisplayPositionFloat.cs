using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Class to store the display positions or display points of a variable that has float data
    /// </summary>
    internal class VariableDisplayPositionFloat : VariableDisplayPosition
    {
        /// <summary>
        /// Positions are stored with RoundedOffset subtracted; the indexer adds it back, so every
        /// write must subtract it first or points come back shifted.
        /// </summary>
        private List<float> _displayPositionsX;
        /// <summary>
        /// Always the same length as _displayPositionsX; both lists are indexed together and only
        /// the X count is checked.
        /// </summary>
        private List<float> _displayPositionsY;

        /// <summary>Constructor</summary>
        /// <param name="xAxis">X Axis</param>
        /// <param name="xVariable">Variable in X axis</param>
        /// <param name="yAxis">Y Axis</param>
        /// <param name="yVariable">Variable on Y axis</param>
        /// <param name="key">ResultsKey of the results being plotted on Y axis</param>
        /// <param name="numberOfPoints">Initial capacity of the lists that store the display positions</param>
        public VariableDisplayPositionFloat(IAxis xAxis, IVariableDisplay xVariable, IAxis yAxis, IVariableDisplay yVariable, object key, int numberOfPoints)
            : base(xAxis, xVariable, yAxis, yVariable, key, numberOfPoints)
        {
            Initialize(numberOfPoints);
        }

        /// <summary>Constructor</summary>
        public VariableDisplayPositionFloat(int numberOfPoints) : base(numberOfPoints)
        {
            Initialize(numberOfPoints);
        }

        /// <summary>Common code for constructors</summary>
        /// <param name="numberOfPoints">Initial capacity of the lists that store the display positions</param>
        protected void Initialize(int numberOfPoints)
        {
            _displayPositionsX = new List<float>(numberOfPoints);
            _displayPositionsY = new List<float>(numberOfPoints);
        }

        /// <summary>Stops visibility issue</summary>
        protected VariableDisplayPositionFloat()
        {
        }

        #region Members from Base

        /// <summary>
        /// Returns the number of display points
        /// </summary>
        public override int DisplayPointCount
        {
            get
            {
                // Key is the lock shared by all readers and writers of the position lists, so a
                // count read here matches the lists at that moment.
                lock (Key)
                {
                    return _displayPositionsX.Count;
                }
            }
        }


        /// <summary>
        /// Gets the point at givenindex
        /// </summary>
        /// <param name="index">Point index</param>
        public override PositionWrapper this[int index]
        {
            get
            {
                lock (Key)
                {
                    PositionWrapper wrapper = new PositionWrapper();
                    // An out-of-range index does not throw: the wrapper comes back with default
                    // points and a trace line is written.
                    if (index >= 0 && index < _displayPositionsX.Count)
                    {
                        // The offset subtracted on storage is added back here, so callers always
                        // see full display coordinates.
                        wrapper.PointF = new PointF(_displayPositionsX[index] + RoundedOffset.X, _displayPositionsY[index] + RoundedOffset.Y);
                        // Rounds to the nearest pixel for integer drawing; for example 10.5 rounds
                        // to 10 and 11.5 to 12, since Math.Round rounds halves to even.
                        wrapper.Point = new Point((int)Math.Round(wrapper.PointF.X), (int)Math.Round(wrapper.PointF.Y));
                    }
                    else
                    {
                        Trace.WriteLine("Invalid index in VDP " + index.ToString() + " " + _displayPositionsX.Count.ToString());
                    }
                    return wrapper;
                }
            }
        }

        public override bool UsesIntegers
        {
            get { return false; }
        }

        #endregion

        #region Setting and appending

        /// <summary>
        /// Sets the position for the given index
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="x">X value in results units</param>
        /// <param name="y">Y value in results units</param>
        public void Set(int index, float x, float y)
        {
            lock (Key)
            {
                // Only an index equal to the current count appends; an index past the count throws
                // from the list indexer, so points must be set in order or already allocated.
                if (index == _displayPositionsX.Count)
                {
                    _displayPositionsX.Add(x - RoundedOffset.X);
                    _displayPositionsY.Add(y - RoundedOffset.Y);
                }
                else
                {
                    _displayPositionsX[index] = x - RoundedOffset.X;
                    _displayPositionsY[index] = y - RoundedOffset.Y;
                }
            }
        }

        /// <summary>
        /// Sets the positions for a range of indices from a cache helper
        /// </summary>
        /// <param name="startIndex">Index to start assigning values from</param>
        /// <param name="countToStore">Number of points to assing values for</param>
        /// <param name="cachedArrays">Container with the values</param>
        public override void Set(int startIndex, int countToStore, CacheHelper cachedArrays)
        {
            // Caches of any other type are ignored without error.
            var floatArrays = cachedArrays as CacheHelperFloat;
            if (floatArrays != null)
            {
                lock (Key)
                {
                    // A zero count still carries curve breaks, which are recorded without storing
                    // any positions.
                    if (countToStore == 0)
                    {
                        AppendBreakEntries(floatArrays.BreakCurveAfter);
                    }
                    else
                    {
                        // Add offset to all values that are not inders
                        AddOffsetToPositions(countToStore, floatArrays.XPositions, floatArrays.YPositions);
                        // Exactly at the end: a plain append with no gap and no overwrite.
                        if (startIndex == _displayPositionsX.Count)
                        {
                            Append(countToStore, floatArrays);
                        }
                        else
                        {
                            // Gaps between the stored points and startIndex are filled with zeros
                            // before the new points are appended.
                            if (startIndex > _displayPositionsX.Count)
                            {
                                float[] toAdd = new float[startIndex - _displayPositionsX.Count];
                                _displayPositionsX.AddRange(toAdd);
                                _displayPositionsY.AddRange(toAdd);
                                // Allocate entries in the original point indexes list
                                SetOriginalPointIndexes(floatArrays);
                                // Break indices in the cache are relative to the new points, so
                                // they are shifted by the gap length; for example a break after 2
                                // with a 3-point gap becomes 5. This changes the caller's cache.
                                for (int i = 0; i < floatArrays.BreakCurveAfter.Count; i++)
                                {
                                    floatArrays.BreakCurveAfter[i] += toAdd.Length;
                                }
                                Append(countToStore, floatArrays);
                            }
                            else
                            {
                                int i = 0;
                                // Overwrites only the part that overlaps existing points; i ends
                                // at the number overwritten.
                                for (; i < _displayPositionsX.Count - startIndex && i < countToStore; i++)
                                {
                                    _displayPositionsX[startIndex + i] = floatArrays.XPositions[i];
                                    _displayPositionsY[startIndex + i] = floatArrays.YPositions[i];
                                    SetOriginalPointIndexes(startIndex, i, floatArrays);
                                }

                                // Any points left past the old end are appended; for example count
                                // 10, startIndex 8, 5 points of which 2 are overwritten and 3
                                // appended.
                                if (countToStore - (_displayPositionsX.Count - startIndex) > 0)
                                {
                                    AppendPositions(startIndex, countToStore, i, floatArrays);
                                    AppendPointIndexes(startIndex, countToStore, i, floatArrays);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Inserting

        /// <summary>
        /// Tells us if the point at the given index has been defined.
        /// If this returns true, for lines we can use this defined point as the start of our line
        /// </summary>
        /// <param name="index">Index of the point to query</param>
        /// <returns>True if the point has been defined, false otherwise</returns>
        public override bool IsDefinedPoint(int index)
        {
            lock (Key)
            {
                // int.MaxValue marks a point that has not been calculated yet; the value is exact
                // as a float, so the comparison holds. An index out of range throws here.
                return _displayPositionsX[index] != int.MaxValue;
            }
        }

        /// <summary>
        /// Inserts space for the given number of points at each given point
        /// </summary>
        /// <param name="points">List of points to insert before</param>
        /// <param name="insertOnly">This is a real insert</param>
        /// <returns>The place we actually inserted at for each given point start.  This may be different if the points were already known.</returns>
        public override List<PointRange> InsertPoints(List<PointRange> points, bool insertOnly)
        {
            lock (Key)
            {
                // Check for all points are capacity points
                bool allCapacityPoints = true;
                List<PointRange> insertedPoints = new List<PointRange>();
                // Each range start is moved by the sizes of the ranges before it, giving its
                // position after insertion; for example ranges (2,3) and (5,1) become (2,3) and
                // (8,1).
                int offset = 0;
                foreach (PointRange pointRange in points)
                {
                    // If every range starts at or after the end, nothing needs shifting and the
                    // points can simply be appended.
                    if (pointRange.Start < _displayPositionsX.Count)
                    {
                        allCapacityPoints = false;
                    }
                    insertedPoints.Add(new PointRange(pointRange.Start + offset, pointRange.Count));
                    offset += pointRange.Count;
                }

                if (allCapacityPoints)
                {
                    int count = 0;
                    for (int i = 0; i < points.Count; i++)
                    {
                        count += points[i].Count;
                    }
                    // A real insert only raises KnownPointCount and allocates no storage;
                    // otherwise empty placeholder points are appended.
                    if (!insertOnly)
                    {
                        AppendPoints(count);
                    }
                    else
                    {
                        KnownPointCount += count;
                    }
                }
                else
                {
                    // Taken before the lists are rebuilt, so the change in count can be applied to
                    // KnownPointCount afterwards.
                    int knownPointCount = DisplayPointCount;

                    // We need to insert points
                    List<float> newX = new List<float>(_displayPositionsX.Count + offset);
                    List<float> newY = new List<float>(_displayPositionsX.Count + offset);
                    offset = 0;

                    int pointIndex = 0;
                    foreach (PointRange pointRange in points)
                    {
                        // Copies the existing points before this range; the ranges must be sorted
                        // by Start for the output order to be right.
                        while(pointIndex < pointRange.Start && pointIndex < _displayPositionsX.Count)
                        {
                            newX.Add(_displayPositionsX[pointIndex]);
                            newY.Add(_displayPositionsY[pointIndex]);
                            pointIndex++;
                        }
                        for (int i = 0; i < pointRange.Count; i++)
                        {
                            // Indicate that the values are unknown - this is for values past what we know have been calculated
                            newX.Add(int.MaxValue);
                            newY.Add(int.MaxValue);
                        }
                        offset += pointRange.Count;
                    }

                    while(pointIndex < _displayPositionsX.Count)
                    {
                        newX.Add(_displayPositionsX[pointIndex]);
                        newY.Add(_displayPositionsY[pointIndex]);
                        pointIndex++;
                    }

                    _displayPositionsX = newX;
                    _displayPositionsY = newY;

                    // The new count minus knownPointCount is the number of points inserted,
                    // so KnownPointCount goes up by that number.
                    KnownPointCount += DisplayPointCount - knownPointCount;
                }

                return insertedPoints;
            }
        }

        /// <summary>
        /// Adds the given number of empty points to be recalculated
        /// </summary>
        /// <param name="count">Number of points to be appended</param>
        public override void AppendPoints(int count)
        {
            lock (Key)
            {
                if (count == 1)
                {
                    _displayPositionsX.Add(int.MaxValue);
                    _displayPositionsY.Add(int.MaxValue);
                }
                else
                {
                    List<float> toAdd = new List<float>(count);
                    for (int i = 0; i < count; i++)
                    {
                        toAdd.Add(int.MaxValue);
                    }
                    _displayPositionsX.AddRange(toAdd);
                    _displayPositionsY.AddRange(toAdd);
                }

                // After appending, every stored slot counts as known, placeholders included.
                KnownPointCount = _displayPositionsX.Count;
            }
        }
        #endregion
        #region GetUniquePoint
        /// <summary>
        /// Gets a list of unique points between the two indexes
        /// </summary>
        /// <param name="fromPoint1">Point one (inclusive)</param>
        /// <param name="toPoint1">Point two (inclusive)</param>
        /// <returns>A list of point wrappers with unique points.  A point will not be duplicated in this list</returns>
        public override List<PositionWrapper> GetUniquePoints(int fromPoint1, int toPoint1)
        {
            List<PositionWrapper> points;
            int length;
            // Walks from fromPoint1 toward toPoint1 in either direction, so the result keeps the
            // order the caller asked for.
            if (fromPoint1 < toPoint1)
            {
                length = toPoint1 - fromPoint1 + 1;
                points = new List<PositionWrapper>(length);
                // The first point is always kept. Only consecutive duplicates are removed.
                PointF previousPoint = PointF.Empty;
                for (int i = fromPoint1; i <= toPoint1; i++)
                {
                    PositionWrapper wrapper = this[i];
                    PointF thisPoint = wrapper.PointF;
                    if (i == fromPoint1 || thisPoint != previousPoint)
                    {
                        // Only PointF is filled; the integer Point of the wrapper is left at its
                        // default.
                        points.Add(new PositionWrapper
                        {
                            PointF = thisPoint
                        });
                        previousPoint = thisPoint;
                    }
                }
            }
            else
            {
                length = fromPoint1 - toPoint1 + 1;
                points = new List<PositionWrapper>(length);
                PointF previousPoint = PointF.Empty;
                for (int i = fromPoint1; i >= toPoint1; i--)
                {
                    PositionWrapper wrapper = this[i];
                    PointF thisPoint = wrapper.PointF;
                    if (i == fromPoint1 || thisPoint != previousPoint)
                    {
                        points.Add(new PositionWrapper
                        {
                            PointF = thisPoint
                        });
                        previousPoint = thisPoint;
                    }
                }
            }
            return points;
        }
        #endregion

        #region Private

        /// <summary>
        ///  Copies positions from data storage
        /// </summary>
        /// <param name="startIndex">Index to start storing values in this display position</param>
        /// <param name="countToStore">Number of points to copy</param>
        /// <param name="startCopyIndex">Index to start copying values from data storage</param>
        /// <param name="floatArrays">Data storage with the values</param>
        private void AppendPositions(int startIndex, int countToStore, int startCopyIndex, CacheHelperFloat floatArrays)
        {
            // Now append the rest
            float[] toAdd = new float[countToStore - (_displayPositionsX.Count - startIndex)];
            int j = 0;

            for (int i = startCopyIndex; i < countToStore; i++, j++)
            {
                toAdd[j] = floatArrays.XPositions[i];
            }
            _displayPositionsX.AddRange(toAdd);

            j = 0;
            for (int i = startCopyIndex; i < countToStore; i++, j++)
            {
                toAdd[j] = floatArrays.YPositions[i];
            }
            _displayPositionsY.AddRange(toAdd);
        }

        /// <summary>
        /// Adds offset to values in the given arrays
        /// </summary>
        /// <param name="countToStore">Number of values in the arrays</param>
        /// <param name="xPositions">x values to add offset to</param>
        /// <param name="yPositions">y values to add offset to</param>
        private void AddOffsetToPositions(int countToStore, float[] xPositions, float[] yPositions)
        {
            // We have to loop and check for no data (we really should not have "no data" in the middle!)
            if (NonZeroOffset)
            {
                for (int i = 0; i < countToStore; i++)
                {
                    if (xPositions[i] != int.MaxValue && xPositions[i] != int.MinValue)
                    {
                        xPositions[i] -= RoundedOffset.X;
                        yPositions[i] -= RoundedOffset.Y;
                    }
                }
            }
        }

        /// <summary>
        /// Append the values in the given data container
        /// </summary>
        /// <param name="countToStore">Number of points to append</param>
        /// <param name="cachedArrays">Data container with the values</param>
        private void Append(int countToStore, CacheHelperFloat cachedArrays)
        {
            // Breaks are recorded before the positions are added, the same order as the zero-count
            // path.
            AppendBreakEntries(cachedArrays.BreakCurveAfter);

            if (countToStore > 0)
            {
                AddRange(_displayPositionsX, cachedArrays.XPositions, countToStore);
                AddRange(_displayPositionsY, cachedArrays.YPositions, countToStore);
                AppendToOriginalPointIndexes(countToStore, cachedArrays);
            }
        }

        /// <summary>
        /// Put all given values in data list
        /// </summary>
        /// <param name="data">List to store the values in</param>
        /// <param name="dataToAppend">Values to store</param>
        /// <param name="count">Number of values to store</param>
        private static void AddRange(List<float> data, float[] dataToAppend, int count)
        {
            // Setting the capacity up front avoids repeated growth during the loop; it must not be
            // less than Count, which holds since count is not negative.
            data.Capacity = data.Count + count;
            for (int i = 0; i < count; i++)
            {
                data.Add(dataToAppend[i]);
            }
        }

        #endregion
    }
}
