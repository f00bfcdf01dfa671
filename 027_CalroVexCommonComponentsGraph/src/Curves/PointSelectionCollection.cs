using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// The selected runs of points of a curve, in the order they were selected.
    /// </summary>
    public class PointSelectionCollection : List<PointSelection>
    {
        public PointSelectionCollection()
        {
        }

        public PointSelectionCollection(IEnumerable<PointSelection> selections)
            : base(selections)
        {
        }

        public bool AnyPointsSelected
        {
            get { return Count > 0; }
        }

        /// <summary>
        /// The number of points in all runs together.
        /// </summary>
        public int PointsSelectedCount
        {
            get
            {
                int count = 0;
                foreach (PointSelection selection in this)
                    count += selection.Count;
                return count;
            }
        }

        public bool IsPointSelected(int pointIndex)
        {
            foreach (PointSelection selection in this)
            {
                if (selection.Contains(pointIndex))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a run of the single point, before the first run that starts after it, so runs
        /// kept in order stay in order.
        /// </summary>
        public void SelectPoint(int pointIndex)
        {
            int index = 0;
            while (index < Count && this[index].Low <= pointIndex)
                index++;
            Insert(index, new PointSelection(pointIndex));
        }

        public PointSelectionCollection Clone()
        {
            return new PointSelectionCollection(this);
        }
    }
}
