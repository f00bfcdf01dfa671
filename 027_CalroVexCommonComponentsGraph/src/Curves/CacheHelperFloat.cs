/*
 * Keeps float curve positions for the shared caching logic in CacheHelper. GetPosition turns
 * values into float positions, and the base compares each pair with the last stored one. New pairs
 * go into XPositions and YPositions at the running unique count. Segments that run past the int
 * range are clipped by FindIntersections and written by AddPoint into the same buffers, which
 * share bufferSize with the base index arrays.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Drawing;
    using CalroVex.CommonComponents.Graph.Other;

    internal class CacheHelperFloat : CacheHelper
    {
        public CacheHelperFloat(int bufferSize) : base(bufferSize)
        {
            this.XPositions = new float[bufferSize];
            this.YPositions = new float[bufferSize];

            // Sentinel last position, kept until SetLastPosition or AddPoint overwrites it; the
            // base checks LastWasValid first, so the first point is stored whatever this value is.
            this.LastXPositionFloat = float.MinValue;
            this.LastYPositionFloat = float.MinValue;
        }

        public float[] XPositions { get; private set; }

        public float[] YPositions { get; private set; }

        public float LastXPositionFloat { get; set; }

        public float LastYPositionFloat { get; set; }

        public override double LastXPosition => this.LastXPositionFloat;
        public override double LastYPosition => this.LastYPositionFloat;

        public override CachePersistSettings Settings
        {
            // The float snapshot also holds the last float positions, so a resumed run merges repeats.
            get { return new CachePersistSettingsFloat(this); }

            set
            {
                if (value != null)
                {
                    // Only this helper's getter makes the snapshots it is given back, so each is
                    // a float snapshot and restores the last float positions with the shared fields.
                    ((CachePersistSettingsFloat)value).CopyToHelper(this);
                }
            }
        }

        public override PositionWrapper GetPosition(double xValue, double yValue, out bool isMinX, out bool isMinY)
        {
            var positionX = Round(xValue, out isMinX);
            var positionY = Round(yValue, out isMinY);

            return new PositionWrapper() { PointF = new PointF(positionX, positionY) };
        }

        public override bool PositionDiffersFromLast(PositionWrapper position)
        {
            return (position.PointF.X != this.LastXPositionFloat) || (position.PointF.Y != this.LastYPositionFloat);
        }

        public override bool EitherPositionMatches(PositionWrapper position)
        {
            return (position.PointF.X == this.LastXPositionFloat) || (position.PointF.Y == this.LastYPositionFloat);
        }

        public override void SetPosition(int uniqueCount, PositionWrapper position)
        {
            this.XPositions[uniqueCount] = position.PointF.X;
            this.YPositions[uniqueCount] = position.PointF.Y;
        }

        public override void SetLastPosition(PositionWrapper position)
        {
            this.LastXPositionFloat = position.PointF.X;
            this.LastYPositionFloat = position.PointF.Y;
        }

        public override int FindIntersections(int firstPointIndex, int secondPointIndex, double valueX1, double valueY1, double valueX2, double valueY2, CacheHelper helper, int uniqueCount)
        {
            // (float)int.MaxValue is 2147483648, and subtracting int.MinValue gives 4294967296, so
            // the rectangle starting at int.MinValue spans the whole int range on both axes.
            var maxValue = ((float)int.MaxValue) - int.MinValue;
            var initialBounds = new RectangleF(int.MinValue, int.MinValue, maxValue, maxValue);

            PointF intersectionPoint1;
            PointF intersectionPoint2;
            var cnt = IntersectionHelper.FindIntersectionWithBounds(valueX1, valueY1, valueX2, valueY2, initialBounds, out intersectionPoint1, out intersectionPoint2);

            // The first clipped point is tagged with the first original index and a second one, if
            // found, with the second; each takes its own slot.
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

        private int AddPoint(int pointIndex, CacheHelper helper, int uniqueCount, PointF intersection)
        {
            bool isMin;
            var newX = Round(intersection.X, out isMin);

            // A coordinate that truncates to int.MinValue is stored as exactly int.MinValue.
            this.XPositions[uniqueCount] = (isMin) ? int.MinValue : newX;

            newX = Round(intersection.Y, out isMin);

            this.YPositions[uniqueCount] = isMin ? int.MinValue : newX;

            // Only the first original index is set for the new slot; LastValidEntry adds
            // PointsStoredCount, so slot 5 after 100 stored points gives 105.
            helper.FirstOriginalPointIndexes[uniqueCount] = pointIndex;
            this.LastXPositionFloat = this.XPositions[uniqueCount];
            this.LastYPositionFloat = this.YPositions[uniqueCount];
            helper.LastWasValid = true;
            helper.LastValidEntry = uniqueCount + helper.PointsStoredCount;
            uniqueCount++;
            return uniqueCount;
        }

        /// <summary>
        /// Unlike the int helper this does no rounding: 10.26 comes back as 10.26f, so a later
        /// point merges with the last one only when its float coordinates match exactly. isMin is
        /// set when the value truncates to int.MinValue, for example -2147483648.3.
        /// </summary>
        private float Round(double value, out bool isMin)
        {
            var temp = (int)value;

            isMin = temp == int.MinValue;

            // round implicit.
            var result = (float)value;
            return result;
        }
    }
}
