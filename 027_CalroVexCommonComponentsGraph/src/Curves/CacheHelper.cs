namespace CalroVex.CommonComponents.Graph.Curves
{
    using System;
    using System.Collections.Generic;
    using CalroVex.Common.ResultsHandler;

    /// <summary>
    /// Shared caching state and algorithm; subclasses decide the coordinate type and rounding.
    /// Index arrays hold bufferSize slots, and uniqueCount must stay below that.
    /// </summary>
    public abstract class CacheHelper : ICacheHelper
    {
        public abstract double LastXPosition { get; }

        public abstract double LastYPosition { get; }

        public abstract CachePersistSettings Settings { get; set; }

        public abstract PositionWrapper GetPosition(double xValue, double yValue, out bool isMinX, out bool isMinY);

        public abstract bool PositionDiffersFromLast(PositionWrapper position);

        public abstract bool EitherPositionMatches(PositionWrapper position);

        public abstract void SetPosition(int uniqueCount, PositionWrapper position);

        public abstract void SetLastPosition(PositionWrapper position);

        public abstract int FindIntersections(int firstPointIndex, int secondPointIndex, double valueX1, double valueY1, double valueX2, double valueY2, CacheHelper helper, int uniqueCount);

        protected CacheHelper(int bufferSize)
        {
            this.FirstOriginalPointIndexes = new int[bufferSize];
            this.LastOriginalPointIndexes = new int[bufferSize];

            this.BreakCurveAfter = new List<int>();
            // -1 means no valid point yet, so no curve break is recorded before the first valid
            // point.
            this.LastValidEntry = -1;
        }

        public double[] XValues { get; set; }

        public double[] YValues { get; set; }

        public bool[] DoDisplayFlags { get; set; }

        public int[] FirstOriginalPointIndexes { get; private set; }

        public int[] LastOriginalPointIndexes { get; private set; }

        public bool LastWasValid { get; set; }

        public int LastValidEntry { get; set; }

        public bool LastWasOutside { get; set; }

        public int LastOutsideEntry { get; set; }

        public PointRelativePosition LastOutsideRelativePosition { get; set; }

        public double LastOutsideXPosition { get; set; }

        public double LastOutsideYPosition { get; set; }

        public int PointsStoredCount { get; set; }

        public List<int> BreakCurveAfter { get; private set; }

        public bool DoSetLastOriginalPointIndex { get; set; }

        public int LastOriginalPointIndex { get; set; }

        /// <summary>
        /// Every point is displayed unless a caller clears its flag afterwards; count must cover
        /// every pointIndex passed in.
        /// </summary>
        public void InitializeFlags(int count)
        {
            this.DoDisplayFlags = new bool[count];

            // flip all of the bits to true.
            for (var index = 0; index < count; index++)
            {
                this.DoDisplayFlags[index] = true;
            }
        }

        /// <summary>
        /// Remembers the last far off-graph point so the next point can be clipped against the
        /// segment between them.
        /// </summary>
        public void SetOutsideEntry(int pointIndex, PointRelativePosition relativePosition, double xDisplayValue, double yDisplayValue)
        {
            this.LastWasOutside = true;

            this.LastOutsideEntry = pointIndex;
            this.LastOutsideRelativePosition = relativePosition;
            this.LastOutsideXPosition = xDisplayValue;
            this.LastOutsideYPosition = yDisplayValue;
        }

        public int TryCachePoint(int uniqueCount, double[] valuesX, double[] valuesY, int pointIndex, double xValue, double yValue, int globalPointIndex)
        {
            return TryCachePoint(this, uniqueCount, valuesX, valuesY, pointIndex, xValue, yValue, globalPointIndex);
        }

        /// <summary>
        /// This is the "main" caching function that is the workhorse of the caching class.
        /// </summary>
        /// <param name="helper">
        /// Helper to hold the resulting points.
        /// </param>
        /// <param name="uniqueCount">
        /// Number of unique points in the helper object so far.
        /// </param>
        /// <param name="valuesX">
        /// Entire set of X values from which to cache the point.
        /// </param>
        /// <param name="valuesY">
        /// Entire set of Y values from which to cache the point.
        /// </param>
        /// <param name="pointIndex">
        /// Index of input point into valuesX and valuesY.
        /// </param>
        /// <param name="xValue">
        /// The x value of the point to cache into local coordinate system.
        /// </param>
        /// <param name="yValue">
        /// The y value of the point to cache into local coordinate system.
        /// </param>
        /// <param name="globalPointIndex">
        /// The globally unique index of this point.
        /// </param>
        /// <returns>
        /// The number of unique points in the cached data. Never less than the number of unique points going in.
        /// </returns>
        private static int TryCachePoint(CacheHelper helper, int uniqueCount, double[] valuesX, double[] valuesY, int pointIndex, double xValue, double yValue, int globalPointIndex)
        {
            // A hidden point or a NaN in either coordinate breaks the curve instead of being
            // plotted.
            if (helper.DoDisplayFlags[pointIndex] && (!double.IsNaN(xValue) && !double.IsNaN(yValue)))
            {
                bool isMinX;
                bool isMinY;

                var position = helper.GetPosition(xValue, yValue, out isMinX, out isMinY);

                // A point is new when nothing valid came before it or its position changed;
                // otherwise it merges into the previous entry.
                if (!helper.LastWasValid || helper.PositionDiffersFromLast(position))
                {
                    if ((isMinX | isMinY))
                    {
                        // is one of the points so far off the graph that it rounded to the int.minvalue?
                        // if so, we need to do a line intersection calculation
                        // (we're going to intersect it against the graph bounds) instead of just adding
                        // end point.
                        var relativePosition = WhichSide.Test2(int.MinValue, int.MaxValue, int.MinValue, int.MaxValue, xValue, yValue);

                        if (helper.LastWasOutside)
                        {
                            uniqueCount = CacheWhenBothOutside(globalPointIndex, helper, relativePosition, uniqueCount, pointIndex, valuesX, valuesY);
                        }
                        else
                        {
                            // Only a valid previous point can be joined; after a break, the far
                            // point is just remembered.
                            if (helper.LastWasValid)
                            {
                                uniqueCount = helper.FindIntersections(helper.LastValidEntry, globalPointIndex, helper.LastXPosition, helper.LastYPosition, xValue, yValue, helper, uniqueCount);
                            }
                        }

                        // Recorded even when no crossing was added, so the next point can still be
                        // joined to this one.
                        helper.SetOutsideEntry(globalPointIndex, relativePosition, xValue, yValue);
                    }
                    else
                    {
                        if (helper.LastWasOutside)
                        {
                            // intersect new point with last point if last was outside...
                            uniqueCount = helper.FindIntersections(helper.LastOutsideEntry, globalPointIndex, helper.LastOutsideXPosition, helper.LastOutsideYPosition, xValue, yValue, helper, uniqueCount);
                        }

                        // The crossing points come first, so the stored order follows the curve.
                        helper.SetPosition(uniqueCount, position);

                        helper.FirstOriginalPointIndexes[uniqueCount] = globalPointIndex;
                        helper.LastOriginalPointIndexes[uniqueCount] = globalPointIndex;

                        helper.SetLastPosition(position);

                        helper.LastWasValid = true;
                        // LastValidEntry is an overall index across batches, in the same form
                        // BreakCurveAfter uses.
                        helper.LastValidEntry = uniqueCount + helper.PointsStoredCount;

                        helper.LastWasOutside = false;

                        uniqueCount++;
                    }
                }
                else
                {
                    // got the same position - just increment.
                    // we use pairs of points here to avoid running off the end of the array.
                    if (helper.EitherPositionMatches(position))
                    {
                        // With nothing cached yet in this batch, the index is kept aside for the
                        // caller to apply to the last entry of the previous batch.
                        if (uniqueCount > 0)
                        {
                            helper.LastOriginalPointIndexes[uniqueCount - 1] = globalPointIndex;
                        }
                        else
                        {
                            helper.DoSetLastOriginalPointIndex = true;
                            helper.LastOriginalPointIndex = globalPointIndex;
                        }
                    }
                }
            }
            else
            {
                // we're over an undefined set of points, so we need to stop here, and start with a new curve...
                if (helper.LastWasValid)
                {
                    // we've already stored one unique position, or more, so split it...
                    helper.LastWasValid = false;

                    // The break is recorded after the last valid entry; a second NaN in a row adds
                    // no break because LastWasValid is already false.
                    if (helper.LastValidEntry >= 0)
                    {
                        helper.BreakCurveAfter.Add(helper.LastValidEntry);
                    }
                }

                // The outside flag has to be cleared if there is a
                // NaN value found. Resetting the flag means that when
                // another point shows up after all the NaN values, it won't
                // try to recursively intersect against the last outside point,
                // which caused the blank region.
                helper.LastWasOutside = false;
            }

            return uniqueCount;
        }

        /// <summary>
        /// Two far points in a row: a crossing is computed only when the segment may pass through
        /// the visible range, i.e. when they lie on different sides.
        /// </summary>
        private static int CacheWhenBothOutside(int globalPointIndex, CacheHelper helper, PointRelativePosition relativePosition, int uniqueCount, int pointIndex, double[] valuesX, double[] valuesY)
        {
            var xFlagForList = relativePosition & PointRelativePosition.XMask;
            var yFlagForList = relativePosition & PointRelativePosition.YMask;

            var xFlagForLast = helper.LastOutsideRelativePosition & PointRelativePosition.XMask;
            var yFlagForLast = helper.LastOutsideRelativePosition & PointRelativePosition.YMask;

            var doIntersect = false;
            // Same x side: only when both are within in x can a different y side make the segment
            // cross.
            if (xFlagForLast == xFlagForList)
            {
                if (xFlagForList == PointRelativePosition.Within)//(within for x, but need to test y)
                {
                    if (yFlagForLast != yFlagForList)
                    {
                        // y is different, so need to intersect
                        doIntersect = true;
                    }
                }
            }
            else
            {
                // Different x sides with the same y side cross only if y is within; different
                // sides on both axes always get tested.
                if (yFlagForLast == yFlagForList)
                {
                    if (yFlagForList == PointRelativePosition.YWithin)
                    {
                        // x is different, so need to intersect
                        doIntersect = true;
                    }
                }
                else
                {
                    doIntersect = true;
                }
            }

            if (doIntersect)
            {
                uniqueCount = helper.FindIntersections(helper.LastOutsideEntry, globalPointIndex, helper.LastOutsideXPosition, helper.LastOutsideYPosition, valuesX[pointIndex], valuesY[pointIndex], helper, uniqueCount);
            }

            return uniqueCount;
        }
    }
}
