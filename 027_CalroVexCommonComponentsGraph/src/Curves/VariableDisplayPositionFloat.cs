/*
 * Stores a curve's display positions as two parallel float lists kept relative to RoundedOffset.
 * Writes subtract the offset, and the indexer adds it back and also returns a rounded integer
 * Point. Public members reach the lists under lock (Key), directly or through the indexer. Entries
 * not yet positioned hold int.MaxValue, which IsDefinedPoint tests for. AppendPoints and
 * InsertPoints create those entries, and the bulk Set fills positions from cache arrays by
 * appending, padding a gap with zeros, or overwriting in place, depending on where startIndex
 * falls.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Graph;
    using CalroVex.CommonComponents.Variables;

    internal class VariableDisplayPositionFloat : VariableDisplayPosition
    {
        #region Fields

        /// <summary>
        /// Parallel to _displayPositionsY. Every method adds or replaces entries in pairs, so both
        /// lists keep the same length.
        /// </summary>
        private List<float> _displayPositionsX;

        private List<float> _displayPositionsY;

        #endregion Fields

        #region Constructors and Destructors

        public VariableDisplayPositionFloat(IAxis xAxis, IVariableDisplay xVariable, IAxis yAxis, IVariableDisplay yVariable, object key, int numberOfPoints)
            : base(xAxis, xVariable, yAxis, yVariable, key, numberOfPoints)
        {
            Initialize(numberOfPoints);
        }

        public VariableDisplayPositionFloat(int numberOfPoints)
            : base(numberOfPoints)
        {
            Initialize(numberOfPoints);
        }

        /// <summary>
        /// Only reserves capacity: the lists start empty, so DisplayPointCount is 0 until points
        /// are set or appended.
        /// </summary>
        protected void Initialize(int numberOfPoints)
        {
            _displayPositionsX = new List<float>(numberOfPoints);
            _displayPositionsY = new List<float>(numberOfPoints);
        }

        /// <summary>
        /// Leaves both lists null, so Initialize must run before any member reads them.
        /// </summary>
        protected VariableDisplayPositionFloat()
        {
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public override int DisplayPointCount
        {
            get
            {
                lock (Key)
                {
                    return _displayPositionsX.Count;
                }
            }
        }

        public override PositionWrapper this[int index]
        {
            get
            {
                lock (Key)
                {
                    PositionWrapper wrapper = new PositionWrapper();
                    // An out-of-range index is logged and returns a default wrapper instead of
                    // throwing. In range, the offset is added back and Point is the PointF rounded
                    // half to even, so 10.5 and 11.5 give 10 and 12.
                    if ((index >= 0) && (index < _displayPositionsX.Count))
                    {
                        // get the position and explicitly round it.
                        wrapper.PointF = new PointF(_displayPositionsX[index] + RoundedOffset.X, _displayPositionsY[index] + RoundedOffset.Y);
                        wrapper.Point = new Point((int)Math.Round(wrapper.PointF.X), (int)Math.Round(wrapper.PointF.Y));
                    }
                    else
                    {
                        Trace.WriteLine("Invalid index in VDP " + index + " " + _displayPositionsX.Count);
                    }

                    return wrapper;
                }
            }
        }

        public override bool UsesIntegers
        {
            get
            {
                return false;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// index may be at most the current count: an equal index appends a pair, and a smaller one
        /// overwrites. A larger index makes the List indexer throw.
        /// </summary>
        public void Set(int index, float x, float y)
        {
            lock (Key)
            {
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
        /// Acts only when the cache helper is a CacheHelperFloat. When countToStore is 0, only
        /// break entries are recorded. Otherwise the cache's position arrays are shifted by the
        /// offset in place and then stored: appended when startIndex equals the count, appended
        /// after zero padding when startIndex is beyond the count, or overwritten and then extended
        /// when it falls inside.
        /// </summary>
        public override void Set(int startIndex, int countToStore, CacheHelper cachedArrays)
        {
            CacheHelperFloat floatArrays = cachedArrays as CacheHelperFloat;
            if (floatArrays != null)
            {
                lock (Key)
                {
                    if (countToStore == 0)
                    {
                        AppendBreakEntries(floatArrays.BreakCurveAfter);
                    }
                    else
                    {
                        AddOffsetToPositions(countToStore, floatArrays.XPositions, floatArrays.YPositions);
                        if (startIndex == _displayPositionsX.Count)
                        {
                            // we can just append them
                            Append(countToStore, floatArrays);
                        }
                        else
                        {
                            // The gap is padded with zeros rather than the int.MaxValue sentinel.
                            // Break indexes are shifted by the gap length so they refer to
                            // positions after the padding.
                            if (startIndex > _displayPositionsX.Count)
                            {
                                float[] gapFiller = new float[startIndex - _displayPositionsX.Count];
                                _displayPositionsX.AddRange(gapFiller);
                                _displayPositionsY.AddRange(gapFiller);
                                SetOriginalPointIndexes(floatArrays);
                                for (int i = 0; i < floatArrays.BreakCurveAfter.Count; i++)
                                {
                                    floatArrays.BreakCurveAfter[i] += gapFiller.Length;
                                }

                                Append(countToStore, floatArrays);
                            }
                            else
                            {
                                // Overlap example: with 10 stored, startIndex 8 and countToStore
                                // 5, entries 0 and 1 overwrite positions 8 and 9, copyIndex ends
                                // at 2, and 5 - (10 - 8) = 3 entries are appended from there.
                                int copyIndex;
                                for (copyIndex = 0; copyIndex < _displayPositionsX.Count - startIndex && copyIndex < countToStore; copyIndex++)
                                {
                                    _displayPositionsX[startIndex + copyIndex] = floatArrays.XPositions[copyIndex];
                                    _displayPositionsY[startIndex + copyIndex] = floatArrays.YPositions[copyIndex];
                                    SetOriginalPointIndexes(startIndex, copyIndex, floatArrays);
                                }

                                if (countToStore - (_displayPositionsX.Count - startIndex) > 0)
                                {
                                    AppendPositions(startIndex, countToStore, copyIndex, floatArrays);
                                    AppendPointIndexes(startIndex, countToStore, copyIndex, floatArrays);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only X is tested. The stored sentinel compares equal because int.MaxValue is converted
        /// to float for the comparison. index must be in range.
        /// </summary>
        public override bool IsDefinedPoint(int index)
        {
            lock (Key)
            {
                return _displayPositionsX[index] != int.MaxValue;
            }
        }

        /// <summary>
        /// Ranges are expected in ascending Start order, with each Start given in pre-insertion
        /// positions. The returned list shifts each Start by the counts of earlier ranges, so
        /// (1,2),(3,1) becomes (1,2),(5,1), the positions the inserted entries occupy.
        /// </summary>
        public override List<PointRange> InsertPoints(List<PointRange> points, bool insertOnly)
        {
            lock (Key)
            {
                bool simpleInsert = true;
                List<PointRange> rangesWithOffset = new List<PointRange>();
                int offset = 0;
                foreach (PointRange pointRange in points)
                {
                    if (pointRange.Start < _displayPositionsX.Count)
                    {
                        simpleInsert = false;
                    }

                    rangesWithOffset.Add(new PointRange(pointRange.Start + offset, pointRange.Count));
                    offset += pointRange.Count;
                }

                // When every range starts at or past the end, nothing has to move. Either
                // sentinels are appended, or with insertOnly only KnownPointCount grows and the
                // lists stay unchanged.
                if (simpleInsert)
                {
                    int totalCount = 0;
                    for (int i = 0; i < points.Count; i++)
                    {
                        totalCount += points[i].Count;
                    }

                    if (!insertOnly)
                    {
                        AppendPoints(totalCount);
                    }
                    else
                    {
                        KnownPointCount += totalCount;
                    }
                }
                else
                {
                    // Rebuilds both lists by copying existing entries up to each range's Start and
                    // then adding Count sentinels: five points a to e with ranges (1,2),(3,1)
                    // become a,S,S,b,c,S,d,e.
                    int originalCount = DisplayPointCount;
                    List<float> newDisplayPositionX;
                    List<float> newDisplayPositionY;

                    newDisplayPositionX = new List<float>(_displayPositionsX.Count + offset);
                    newDisplayPositionY = new List<float>(_displayPositionsX.Count + offset);

                    offset = 0;
                    int existingIndex = 0;
                    foreach (PointRange pointRange in points)
                    {
                        while (existingIndex < pointRange.Start && existingIndex < _displayPositionsX.Count)
                        {
                            newDisplayPositionX.Add(_displayPositionsX[existingIndex]);
                            newDisplayPositionY.Add(_displayPositionsY[existingIndex]);
                            existingIndex++;
                        }

                        for (int index = 0; index < pointRange.Count; index++)
                        {
                            newDisplayPositionX.Add(int.MaxValue);
                            newDisplayPositionY.Add(int.MaxValue);
                        }

                        offset += pointRange.Count;
                    }

                    while (existingIndex < _displayPositionsX.Count)
                    {
                        newDisplayPositionX.Add(_displayPositionsX[existingIndex]);
                        newDisplayPositionY.Add(_displayPositionsY[existingIndex]);
                        existingIndex++;
                    }

                    _displayPositionsX = newDisplayPositionX;
                    _displayPositionsY = newDisplayPositionY;

                    // KnownPointCount is raised by the new count minus the old one, the number of
                    // points inserted.
                    KnownPointCount += DisplayPointCount - originalCount;
                }

                return rangesWithOffset;
            }
        }

        /// <summary>
        /// Appends count sentinel pairs and then sets KnownPointCount to the list length instead of
        /// adding to it. A count of 0 adds nothing but still resets KnownPointCount.
        /// </summary>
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
                    List<float> gapFiller = new List<float>(count);
                    for (int i = 0; i < count; i++)
                    {
                        gapFiller.Add(int.MaxValue);
                    }
                    
                    _displayPositionsX.AddRange(gapFiller);
                    _displayPositionsY.AddRange(gapFiller);
                }

                KnownPointCount = _displayPositionsX.Count;
            }
        }

        /// <summary>
        /// Walks the range in either direction inclusively and keeps only points that differ from
        /// the one before, so runs of repeated positions collapse to one; the first point is
        /// always kept.
        /// </summary>
        public override List<PositionWrapper> GetUniquePoints(int fromPoint1, int toPoint1)
        {
            List<PositionWrapper> points;
            if (fromPoint1 < toPoint1)
            {
                int count = toPoint1 - fromPoint1 + 1;
                points = new List<PositionWrapper>(count);
                PointF lastValue = PointF.Empty;
                for (int i = fromPoint1; i <= toPoint1; i++)
                {
                    PositionWrapper wrapper = this[i];
                    PointF point = wrapper.PointF;
                    if (i == fromPoint1 || point != lastValue)
                    {
                        // Only PointF is set on the returned wrappers. Each this[i] read takes the
                        // lock separately, not once across the whole loop.
                        points.Add(new PositionWrapper()
                                       {
                                           PointF = point
                                       });
                        lastValue = point;
                    }
                }
            }
            else
            {
                // Equal endpoints take this branch and return a single point.
                int count = fromPoint1 - toPoint1 + 1;
                points = new List<PositionWrapper>(count);
                PointF lastValue = PointF.Empty;
                for (int i = fromPoint1; i >= toPoint1; i--)
                {
                    PositionWrapper wrapper = this[i];
                    PointF point = wrapper.PointF;
                    if (i == fromPoint1 || point != lastValue)
                    {
                        points.Add(new PositionWrapper()
                                       {
                                           PointF = point
                                       });
                        lastValue = point;
                    }
                }
            }

            return points;
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// The buffer length countToStore - (count - startIndex) matches the entries copied,
        /// because the caller's overwrite loop leaves startCopyIndex at count - startIndex. One
        /// buffer is filled with X values and added, then refilled with Y values.
        /// </summary>
        private void AppendPositions(int startIndex, int countToStore, int startCopyIndex, CacheHelperFloat floatArrays)
        {
            float[] gapFiller = new float[countToStore - (_displayPositionsX.Count - startIndex)];
            int index = 0;
            for (int i = startCopyIndex; i < countToStore; i++, index++)
            {
               gapFiller[index] = floatArrays.XPositions[i];
            }

            _displayPositionsX.AddRange(gapFiller);
            index = 0;
            for (int i = startCopyIndex; i < countToStore; i++, index++)
            {
               gapFiller[index] = floatArrays.YPositions[i];
            }

            _displayPositionsY.AddRange(gapFiller);
        }

        /// <summary>
        /// Modifies the cache's own arrays in place. Entries whose X is int.MaxValue or
        /// int.MinValue are skipped, so blank markers stay recognisable, and Y is adjusted only
        /// together with a non-blank X.
        /// </summary>
        private void AddOffsetToPositions(int countToStore, float[] xPositions, float[] yPositions)
        {
            if (NonZeroOffset)
            {
                for (int i = 0; i < countToStore; i++)
                {
                    // do not adjust blank values
                    if ((xPositions[i] != int.MaxValue) && (xPositions[i] != int.MinValue))
                    {
                        xPositions[i] -= RoundedOffset.X;

                        // with float values there is no longer a minus for Y values.
                        yPositions[i] -= RoundedOffset.Y;
                    }
                }
            }
        }

        /// <summary>
        /// Break entries are recorded before positions are added. The count check leaves the lists
        /// and index mapping untouched when nothing is to be copied.
        /// </summary>
        private void Append(int countToStore, CacheHelperFloat cachedArrays)
        {
            AppendBreakEntries(cachedArrays.BreakCurveAfter);
            if (countToStore > 0)
            {
                AddRange(_displayPositionsX, cachedArrays.XPositions, countToStore);
                AddRange(_displayPositionsY, cachedArrays.YPositions, countToStore);
                AppendToOriginalPointIndexes(countToStore, cachedArrays);
            }
        }

        /// <summary>
        /// Copies only the first count entries, so the cache arrays may be longer than the data
        /// they hold.
        /// </summary>
        private static void AddRange(List<float> data, float[] dataToAppend, int count)
        {
            for (int i = 0; i < count; i++)
            {
                data.Add(dataToAppend[i]);
            }
        }

        #endregion Methods
    }
}
