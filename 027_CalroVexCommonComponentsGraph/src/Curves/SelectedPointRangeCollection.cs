using System.Collections;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// The selected runs of points of a curve; Count is the number of runs. While a curve is
    /// drawn the runs are walked in point order: the active run is the next one not yet passed,
    /// and NextActive moves on to the run after it.
    /// </summary>
    public class SelectedPointRangeCollection : IEnumerable<PointSelection>
    {
        private readonly PointSelectionCollection _selections;
        private readonly List<PointSelection> _inPointOrder;
        private int _activeIndex;

        public SelectedPointRangeCollection(PointSelectionCollection selections)
        {
            _selections = selections.Clone();
            _inPointOrder = new List<PointSelection>(_selections);
            _inPointOrder.Sort((a, b) => a.Low.CompareTo(b.Low));
        }

        public int Count
        {
            get { return _selections.Count; }
        }

        /// <summary>
        /// The run at the index, in selection order.
        /// </summary>
        public PointSelection this[int index]
        {
            get { return _selections[index]; }
        }

        public bool IsPointSelected(int pointIndex)
        {
            return _selections.IsPointSelected(pointIndex);
        }

        /// <summary>
        /// The lowest and highest selected point; both -1 when nothing is selected.
        /// </summary>
        public void GetFirstAndLast(out int first, out int last)
        {
            first = -1;
            last = -1;
            foreach (PointSelection selection in _selections)
            {
                if (first < 0 || selection.Low < first)
                    first = selection.Low;
                if (last < 0 || selection.High > last)
                    last = selection.High;
            }
        }

        /// <summary>
        /// True while a run is left to walk.
        /// </summary>
        public bool IsActive
        {
            get { return _activeIndex < _inPointOrder.Count; }
        }

        /// <summary>
        /// The first point of the active run; int.MaxValue when no run is left.
        /// </summary>
        public int ActiveStartPointIndex
        {
            get { return IsActive ? _inPointOrder[_activeIndex].Low : int.MaxValue; }
        }

        /// <summary>
        /// The last point of the active run; int.MaxValue when no run is left.
        /// </summary>
        public int ActiveEndPointIndex
        {
            get { return IsActive ? _inPointOrder[_activeIndex].High : int.MaxValue; }
        }

        /// <summary>
        /// The number of points in the active run; 0 when no run is left.
        /// </summary>
        public int ActivePointCount
        {
            get { return IsActive ? _inPointOrder[_activeIndex].Count : 0; }
        }

        public void NextActive()
        {
            if (IsActive)
                _activeIndex++;
        }

        public IEnumerator<PointSelection> GetEnumerator()
        {
            return _selections.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
