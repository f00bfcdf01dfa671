using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Thins a step's matrix down to _reduceTo points and keeps the chosen original indices in
    /// order.
    /// </summary>
    public class AnalysisReduce
    {
        private int _reduceTo;
        private readonly AnalysisReduceForm.Technique _technique;
        private readonly AnalysisReduceForm.ScaleType _xScaleType, _yScaleType;
        private readonly Guid _xVariable, _yVariable;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="form"></param>
        public AnalysisReduce(AnalysisReduceForm form)
        {
            _reduceTo = form.ReduceTo;
            _technique = form.TechniqueToUse;
            _xScaleType = form.XScaleType;
            _yScaleType = form.YScaleType;
            _xVariable = form.XVariable;
            _yVariable = form.YVariable;
        }

        /// <summary>
        /// Reduce the given step, using the current settings for this Reducer.
        /// </summary>
        /// <param name="step"></param>
        public void Reduce(IResultsZone step)
        {
            // Runs inside a transaction on the step. When the step already has _reduceTo points or
            // fewer, it is left untouched.
            using (var trans = Transaction.On(step))
            {
                if (_reduceTo < step.Matrix.PointCount)
                {
                    int[] indicesToSave = GetPointsToSave(step);
                    RemovePoints(step, indicesToSave);
                }
            }
        }

        /// <summary>
        /// Returns the original point indices to keep, with length _reduceTo. Unused slots stay 0,
        /// which keeps point 0. With _reduceTo of 1 or less, only zeros are returned.
        /// </summary>
        private int[] GetPointsToSave(IResultsZone step)
        {
            var pointsToSave = new int[_reduceTo];
            int p = 0;

            int pointCount = step.Matrix.PointCount;
            if (_reduceTo > 1)
            {
                if (_technique == AnalysisReduceForm.Technique.PointRegions)
                {
                    // Spaces points evenly by index and always includes the first and last. For
                    // example, 11 points reduced to 5 gives a step of 2.5 and keeps 0, 2, 5, 7 and
                    // 10.
                    double stepSize = (pointCount - 1.0) / (_reduceTo - 1);
                    double nextPoint = 0;

                    pointsToSave[p++] = (int)nextPoint;
                    for (int i = 0; i < _reduceTo - 1; ++i)
                    {
                        nextPoint += stepSize;
                        pointsToSave[p++] = (int)nextPoint;
                    }
                    pointsToSave[_reduceTo - 1] = pointCount - 1;
                }
                else
                {
                    // Either EqualXRegions or EqualCurvePathRegions
                    // Make a sorted copy of the matrix containing the two
                    // variables that we're dealing with in this case
                    var m = (_technique == AnalysisReduceForm.Technique.EqualXRegions)
                                ? new TAMatrix(step.Matrix, new List<Guid> {_xVariable}, false) : // don't include bad points
                                    new TAMatrix(step.Matrix, new List<Guid> { _xVariable, _yVariable }, false); // don't include bad points
                    // Sorting by column 0 lets the region walk below rely on x increasing with the
                    // row.
                    m.Sort(0);

                    // Work out any scale issues next
                    if (_xScaleType == AnalysisReduceForm.ScaleType.Log)
                    {
                        m.Log10Column(0);
                    }
                    if (_technique == AnalysisReduceForm.Technique.EqualCurvePathRegions && _yScaleType == AnalysisReduceForm.ScaleType.Log)
                    {
                        m.Log10Column(1);
                    }

                    // Always keep the bad points
                    int numBadPoints = pointCount - m.RowCount;
                    // The lowered target is kept local, so each call starts from the same target.
                    int reduceTo = _reduceTo - numBadPoints;
                    // The bad points are the original indices that are missing from the copy.
                    var inCopy = new bool[pointCount];
                    for (int i = 0; i < m.RowCount; ++i)
                    {
                        inCopy[m.GetOriginalIndex(i)] = true;
                    }
                    for (int i = 0; i < pointCount && p < pointsToSave.Length; ++i)
                    {
                        if (!inCopy[i])
                        {
                            pointsToSave[p++] = i;
                        }
                    }

                    // Now check if we've still got to save
                    if (reduceTo > 1)
                    {
                        if (_technique == AnalysisReduceForm.Technique.EqualCurvePathRegions)
                        {
                            double xMin, xMax;
                            m.GetRange(0, out xMin, out xMax);
                            double yMin, yMax;
                            m.GetRange(1, out yMin, out yMax);
                            // Get the ranges for x and y
                            double xRange = xMax - xMin;
                            double yRange = yMax - yMin;
                            var curveLength = new TAVector(m.RowCount);
                            double xLast = m[0, 0]; // first x
                            double yLast = m[0, 1]; // first y
                            double length = 0;
                            for (int i = 0; i < m.RowCount; ++i)
                            {
                                double x = m[i, 0];
                                double y = m[i, 1];
                                // Scaling each delta by its range makes x and y count equally in
                                // the path length. A flat range adds nothing.
                                double xd = xRange > 0 ? (x - xLast)/xRange : 0;
                                double yd = yRange > 0 ? (y - yLast)/yRange : 0;
                                length += Math.Sqrt(yd*yd + xd*xd);
                                curveLength[i] = length;
                                xLast = x;
                                yLast = y;
                            }
                            // Replace the x variables with the cumulative squares
                            m.CopyColumnFrom(0, curveLength);
                        }

                        // We want the points to decrease in x along the way
                        // so let's go backwards!
                        // Walk all the points in x, moving the current one as soon as I find the first point less than it
                        double minX, maxX;
                        m.GetRange(0, out minX, out maxX);
                        double stepSize = (maxX - minX)/(reduceTo - 1);
                        // Starts at the largest value and keeps a point each time the next lower
                        // row falls below the current threshold. This gives about one point per
                        // step of width.
                        double nextValue = maxX - stepSize;
                        bool useThis = true;
                        for (int j = m.RowCount - 1; j >= 0; --j)
                        {
                            if (useThis)
                            {
                                pointsToSave[p++] = m.GetOriginalIndex(j);
                                useThis = false;
                            }
                            if (j > 0)
                            {
                                if (m[j - 1, 0] < nextValue)
                                {
                                    useThis = true;
                                    nextValue -= stepSize;
                                }
                            }
                        }

                        // Ask ourselves if the last index is in there...
                        if (p < reduceTo)
                        {
                            pointsToSave[p] = m.GetOriginalIndex(0);
                        }
                    }
                }
            }
            return pointsToSave;
        }

        /// <summary>
        /// Remove all of the points from the grid not marked in the list
        /// </summary>
        /// <param name="step"></param>
        /// <param name="pointsToKeep"></param>
        private void RemovePoints(IResultsZone step, int[] pointsToKeep)
        {
            Array.Sort(pointsToKeep);
            int end = pointsToKeep[pointsToKeep.Length - 1];
            if (end < step.Matrix.PointCount - 1)
            {
                // Remove points off the end if we have to
                step.Matrix.RemovePoint(end + 1, step.Matrix.PointCount - end - 1);
            }
            for (int i = pointsToKeep.Length - 1; i > 0; --i)
            {
                int next = pointsToKeep[i];
                int prev = pointsToKeep[i - 1];
                if (next - prev > 1)
                {
                    step.Matrix.RemovePoint(prev + 1, next - prev - 1);
                }
            }
            // Start got missed... remove it
            int start = pointsToKeep[0];
            if (start > 0)
            {
                step.Matrix.RemovePoint(0, start);
            }
        }
    }
}
