/*
 * Keeps whole-pixel int positions for the shared caching logic in CacheHelper. GetPosition rounds
 * values to ints, and the base compares each pair with the last stored one and merges repeats. New
 * pairs go into XPositions and YPositions at the running unique count. Segments that run past the
 * int range are clipped by FindIntersections and written by AddPoint into the same buffers, which
 * share bufferSize with the base index arrays.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Drawing;
    using CalroVex.CommonComponents.Graph.Other;

    internal class CacheHelperInt : CacheHelper
    {
        public CacheHelperInt(int bufferSize) : base(bufferSize)
        {
            this.XPositions = new int[bufferSize];
            this.YPositions = new int[bufferSize];

            // Sentinel last position, replaced by SetLastPosition or AddPoint; the base checks
            // LastWasValid first, so the first point is stored regardless of this value.
            this.LastXPositionInt = int.MinValue;
            this.LastYPositionInt = int.MinValue;
        }

        public int[] XPositions { get; private set; }

        public int[] YPositions { get; private set; }

        public int LastXPositionInt { get; set; }

        public int LastYPositionInt { get; set; }

        public override double LastXPosition => this.LastXPositionInt;
        public override double LastYPosition => this.LastYPositionInt;

        public override CachePersistSettings Settings
        {
            // The int snapshot also holds the last int positions, so a resumed run merges repeats.
            get { return new CachePersistSettingsInt(this); }

            set
            {
                if (value != null)
                {
                    // Only this helper's getter makes the snapshots it is given back, so each is
                    // an int snapshot and restores the last int positions with the shared fields.
                    ((CachePersistSettingsInt)value).CopyToHelper(this);
                }
            }
        }

        public override PositionWrapper GetPosition(double xValue, double yValue, out bool isMinX, out bool isMinY)
        {
            var positionX = this.Round(xValue, out isMinX);
            var positionY = this.Round(yValue, out isMinY);

            return new PositionWrapper() { Point = new Point(positionX, positionY) };
        }

        public override bool PositionDiffersFromLast(PositionWrapper position)
        {
            return (position.Point.X != this.LastXPositionInt) || (position.Point.Y != this.LastYPositionInt);
        }

        /// <summary>
        /// Reports a match when at least one coordinate equals the last one; the base calls it only
        /// after PositionDiffersFromLast returned false.
        /// </summary>
        public override bool EitherPositionMatches(PositionWrapper position)
        {
            return (position.Point.X == this.LastXPositionInt) || (position.Point.Y == this.LastYPositionInt);
        }

        public override void SetPosition(int uniqueCount, PositionWrapper position)
        {
            this.XPositions[uniqueCount] = position.Point.X;
            this.YPositions[uniqueCount] = position.Point.Y;
        }

        public override void SetLastPosition(PositionWrapper position)
        {
            this.LastXPositionInt = position.Point.X;
            this.LastYPositionInt = position.Point.Y;
        }

        public override int FindIntersections(int firstPointIndex, int secondPointIndex, double valueX1, double valueY1, double valueX2, double valueY2, CacheHelper helper, int uniqueCount)
        {
            // The clip rectangle starts at int.MinValue and is 4294967296 wide and high, covering
            // the full int range.
            var maxValue = ((float)int.MaxValue) - int.MinValue;
            var initialBounds = new RectangleF(int.MinValue, int.MinValue, maxValue, maxValue);

            Point intersectionPoint1;
            Point intersectionPoint2;
            var cnt = IntersectionHelper.FindIntersectionWithBounds(valueX1, valueY1, valueX2, valueY2, initialBounds, out intersectionPoint1, out intersectionPoint2);

            if (cnt > 0)
            {
                uniqueCount = AddPoint(firstPointIndex, helper, uniqueCount, intersectionPoint1);

                if (cnt > 1)
                {
                    uniqueCount = AddPoint(secondPointIndex, helper, uniqueCount, intersectionPoint2);
                }
            }

            return uniqueCount;
        }

        private int AddPoint(int pointIndex, CacheHelper helper, int uniqueCount, Point intersection)
        {
            bool isMin;
            var newX = this.Round(intersection.X, out isMin);

            // An intersection coordinate equal to int.MinValue is stored as -2147483647, so
            // clipped points never hold int.MinValue itself.
            this.XPositions[uniqueCount] = (isMin) ? int.MinValue + 1 : newX;

            newX = this.Round(intersection.Y, out isMin);

            this.YPositions[uniqueCount] = isMin ? int.MinValue + 1 : newX;

            // Only the first original index is recorded; LastValidEntry offsets the slot by
            // PointsStoredCount, so slot 5 after 100 stored points gives 105.
            helper.FirstOriginalPointIndexes[uniqueCount] = pointIndex;
            this.LastXPositionInt = this.XPositions[uniqueCount];
            this.LastYPositionInt = this.YPositions[uniqueCount];
            helper.LastWasValid = true;
            helper.LastValidEntry = uniqueCount + helper.PointsStoredCount;
            uniqueCount++;
            return uniqueCount;
        }

        /// <summary>
        /// Rounds half up from the truncated value: 3.5 gives 4 and 3.4 gives 3. -2.7 truncates to
        /// -2 and stays there, because -2.7 - (-2) is below .5. A value that truncates to
        /// int.MinValue is returned as is, with isMin set.
        /// </summary>
        private int Round(double value, out bool isMin)
        {
            var temp = (int)value;

            isMin = temp == int.MinValue;
            if (!isMin)
            {
                if ((value - temp) >= .5)
                {
                    return temp + 1;
                }
            }

            return temp;
        }
    }
}
