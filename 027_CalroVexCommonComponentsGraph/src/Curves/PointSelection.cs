using System;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// A run of selected points from Start to End inclusive. End may lie before Start when the
    /// selection was made backwards from its anchor.
    /// </summary>
    public struct PointSelection
    {
        public PointSelection(int point)
            : this(point, point)
        {
        }

        public PointSelection(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        /// <summary>
        /// The lower of Start and End.
        /// </summary>
        public int Low
        {
            get { return Math.Min(Start, End); }
        }

        /// <summary>
        /// The higher of Start and End.
        /// </summary>
        public int High
        {
            get { return Math.Max(Start, End); }
        }

        /// <summary>
        /// The number of points in the run.
        /// </summary>
        public int Count
        {
            get { return High - Low + 1; }
        }

        public bool Contains(int pointIndex)
        {
            return pointIndex >= Low && pointIndex <= High;
        }
    }
}
