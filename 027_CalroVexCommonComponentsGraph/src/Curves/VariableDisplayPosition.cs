namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Collections.Generic;
    using System.Drawing;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Variables;

    /// <summary>
    /// The cached screen positions of one curve (an X and a Y variable on their axes). Each
    /// display point stands for a run of original results points, from its first to its last
    /// original point index; the curve is broken after the display points listed as breaks.
    /// Derived classes store the positions as ints or floats. Every access locks on Key.
    /// </summary>
    public abstract class VariableDisplayPosition
    {
        private readonly List<int> _firstOriginalPointIndexes;
        private readonly List<int> _lastOriginalPointIndexes;
        private readonly List<int> _breakCurveAfter = new List<int>();

        protected VariableDisplayPosition(IAxis xAxis, IVariableDisplay xVariable, IAxis yAxis, IVariableDisplay yVariable, object key, int numberOfPoints)
            : this(numberOfPoints)
        {
            XAxis = xAxis;
            XVariable = xVariable;
            YAxis = yAxis;
            YVariable = yVariable;
            Key = key ?? new object();
        }

        protected VariableDisplayPosition(int numberOfPoints)
        {
            _firstOriginalPointIndexes = new List<int>(numberOfPoints);
            _lastOriginalPointIndexes = new List<int>(numberOfPoints);
            Key = new object();
        }

        protected VariableDisplayPosition()
            : this(0)
        {
        }

        public IAxis XAxis { get; private set; }

        public IVariableDisplay XVariable { get; private set; }

        public IAxis YAxis { get; private set; }

        public IVariableDisplay YVariable { get; private set; }

        /// <summary>
        /// The object every read and write of the positions locks on.
        /// </summary>
        public object Key { get; private set; }

        /// <summary>
        /// How many results points the cache covers so far.
        /// </summary>
        public int KnownPointCount { get; set; }

        /// <summary>
        /// The cache helper's state kept between cache runs, so a later run can continue.
        /// </summary>
        public CachePersistSettings Settings { get; set; }

        /// <summary>
        /// Subtracted from positions when stored and added back when read.
        /// </summary>
        public Point RoundedOffset { get; private set; }

        public bool NonZeroOffset
        {
            get { return RoundedOffset != Point.Empty; }
        }

        public abstract int DisplayPointCount { get; }

        public abstract PositionWrapper this[int index] { get; }

        public abstract bool UsesIntegers { get; }

        public abstract void Set(int startIndex, int countToStore, CacheHelper cachedArrays);

        public abstract bool IsDefinedPoint(int index);

        public abstract List<PointRange> InsertPoints(List<PointRange> points, bool insertOnly);

        public abstract void AppendPoints(int count);

        public abstract List<PositionWrapper> GetUniquePoints(int fromPoint1, int toPoint1);

        public void ResetOffset()
        {
            RoundedOffset = Point.Empty;
        }

        /// <summary>
        /// Moves every position by offset pixels in X, without recomputing them.
        /// </summary>
        public void OffsetPositionsX(double offset)
        {
            lock (Key)
            {
                RoundedOffset = new Point(RoundedOffset.X + (int)System.Math.Round(offset), RoundedOffset.Y);
            }
        }

        /// <summary>
        /// Moves every position by offset pixels in Y, without recomputing them.
        /// </summary>
        public void OffsetPositionsY(double offset)
        {
            lock (Key)
            {
                RoundedOffset = new Point(RoundedOffset.X, RoundedOffset.Y + (int)System.Math.Round(offset));
            }
        }

        /// <summary>
        /// Whether the curve plots the variable, in X or in Y.
        /// </summary>
        public bool ContainsVariable(System.Guid variableId)
        {
            return (XVariable != null && XVariable.Id == variableId) || (YVariable != null && YVariable.Id == variableId);
        }

        /// <summary>
        /// True when index lies in none of the invalid ranges (a null list means all are valid).
        /// </summary>
        public static bool IsValidPoint(int index, List<PointRange> invalidPoints)
        {
            if (invalidPoints != null)
            {
                foreach (PointRange range in invalidPoints)
                {
                    if (index >= range.Start && index <= range.End)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The first original point index of a display point, -1 when it has none.
        /// </summary>
        public int GetFirstOriginalPointIndex(int displayIndex)
        {
            lock (Key)
            {
                return displayIndex >= 0 && displayIndex < _firstOriginalPointIndexes.Count ? _firstOriginalPointIndexes[displayIndex] : -1;
            }
        }

        /// <summary>
        /// The last original point index of a display point, -1 when it has none.
        /// </summary>
        public int GetLastOriginalPointIndex(int displayIndex)
        {
            lock (Key)
            {
                return displayIndex >= 0 && displayIndex < _lastOriginalPointIndexes.Count ? _lastOriginalPointIndexes[displayIndex] : -1;
            }
        }

        /// <summary>
        /// The original points a display point stands for, first to last.
        /// </summary>
        public IntRange GetPointRange(int displayIndex)
        {
            return new IntRange(GetFirstOriginalPointIndex(displayIndex), GetLastOriginalPointIndex(displayIndex));
        }

        public void SetLastOriginalPointIndex(int displayIndex, int originalPointIndex)
        {
            lock (Key)
            {
                if (displayIndex >= 0 && displayIndex < _lastOriginalPointIndexes.Count)
                    _lastOriginalPointIndexes[displayIndex] = originalPointIndex;
            }
        }

        /// <summary>
        /// The display point that stands for an original point: the first whose run ends at or
        /// after it; -1 when the original point is after every run.
        /// </summary>
        public int GetDisplayPointIndex(int originalPointIndex)
        {
            lock (Key)
            {
                for (int i = 0; i < _lastOriginalPointIndexes.Count; i++)
                {
                    if (_lastOriginalPointIndexes[i] >= originalPointIndex)
                        return i;
                }
                return -1;
            }
        }

        /// <summary>
        /// The display index after which the breakIndex-th break falls; -1 when there are no
        /// more breaks.
        /// </summary>
        public int GetBreakCurveAfter(int breakIndex)
        {
            lock (Key)
            {
                return breakIndex >= 0 && breakIndex < _breakCurveAfter.Count ? _breakCurveAfter[breakIndex] : -1;
            }
        }

        /// <summary>
        /// Adds the helper's break entries, kept in order and without repeats.
        /// </summary>
        protected void AppendBreakEntries(List<int> breakCurveAfter)
        {
            foreach (int displayIndex in breakCurveAfter)
            {
                int at = _breakCurveAfter.BinarySearch(displayIndex);
                if (at < 0)
                    _breakCurveAfter.Insert(~at, displayIndex);
            }
        }

        /// <summary>
        /// Pads the original point indexes with -1 up to the display point count, after the
        /// positions were padded to a later start index.
        /// </summary>
        protected void SetOriginalPointIndexes(CacheHelper cacheHelper)
        {
            int count = DisplayPointCount;
            while (_firstOriginalPointIndexes.Count < count)
            {
                _firstOriginalPointIndexes.Add(-1);
                _lastOriginalPointIndexes.Add(-1);
            }
        }

        /// <summary>
        /// Replaces the original point indexes of display point startIndex + copyIndex with the
        /// helper's entry copyIndex.
        /// </summary>
        protected void SetOriginalPointIndexes(int startIndex, int copyIndex, CacheHelper cacheHelper)
        {
            int displayIndex = startIndex + copyIndex;
            while (_firstOriginalPointIndexes.Count <= displayIndex)
            {
                _firstOriginalPointIndexes.Add(-1);
                _lastOriginalPointIndexes.Add(-1);
            }
            _firstOriginalPointIndexes[displayIndex] = cacheHelper.FirstOriginalPointIndexes[copyIndex];
            _lastOriginalPointIndexes[displayIndex] = cacheHelper.LastOriginalPointIndexes[copyIndex];
        }

        /// <summary>
        /// Appends the helper's entries from copyIndex up to countToStore.
        /// </summary>
        protected void AppendPointIndexes(int startIndex, int countToStore, int copyIndex, CacheHelper cacheHelper)
        {
            for (int i = copyIndex; i < countToStore; i++)
            {
                _firstOriginalPointIndexes.Add(cacheHelper.FirstOriginalPointIndexes[i]);
                _lastOriginalPointIndexes.Add(cacheHelper.LastOriginalPointIndexes[i]);
            }
        }

        /// <summary>
        /// Appends the helper's first countToStore entries.
        /// </summary>
        protected void AppendToOriginalPointIndexes(int countToStore, CacheHelper cacheHelper)
        {
            AppendPointIndexes(0, countToStore, 0, cacheHelper);
        }
    }
}
