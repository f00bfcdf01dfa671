/*
 * Presents a curve's selected points as a flat sequence of point indices, read from a private copy
 * of the runs passed in. Runs are yielded in selection order, each walked from Start to End, so a
 * backward run comes out descending. Count adds up the run lengths, so a point in two overlapping
 * runs is counted and yielded twice.
 */
using System.Collections;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// The selected point indices of a curve, run by run; Count is the number of points.
    /// </summary>
    public class SelectedPointCollection : IEnumerable<int>
    {
        private readonly PointSelectionCollection _selections;

        public SelectedPointCollection(PointSelectionCollection selections)
        {
            // Cloning means later changes to the caller's collection do not alter this view.
            _selections = selections.Clone();
        }

        public int Count
        {
            get { return _selections.PointsSelectedCount; }
        }

        public IEnumerator<int> GetEnumerator()
        {
            foreach (PointSelection selection in _selections)
            {
                if (selection.Start <= selection.End)
                {
                    for (int i = selection.Start; i <= selection.End; i++)
                        yield return i;
                }
                else
                {
                    for (int i = selection.Start; i >= selection.End; i--)
                        yield return i;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
