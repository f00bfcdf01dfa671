using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// The nearest point found so far on the curves of one results matrix against one X curve
    /// axis: Update keeps a candidate only when it is nearer. Distance is the squared distance
    /// measured by the caller; until the first update nothing is defined and Distance is
    /// double.MaxValue.
    /// </summary>
    public class DataPointDistance : ISubSelection
    {
        private CurveAxis _xAxis;
        private IAxis _yAxis;
        private IVariableDisplay _yVariable;

        public DataPointDistance(IGraphResultsMatrix graphResultsMatrix, CurveAxis xAxis)
        {
            GraphResultsMatrix = graphResultsMatrix;
            _xAxis = xAxis;
            PointIndex = -1;
            ActualPointIndex = -1;
            Distance = double.MaxValue;
        }

        public IGraphResultsMatrix GraphResultsMatrix { get; private set; }

        /// <summary>
        /// The index of the point among the displayed points.
        /// </summary>
        public int PointIndex { get; private set; }

        /// <summary>
        /// The index of the point in the results matrix.
        /// </summary>
        public int ActualPointIndex { get; private set; }

        public double Distance { get; private set; }

        public bool IsDefined
        {
            get { return PointIndex >= 0 && GraphResultsMatrix != null && _yAxis != null && _yVariable != null; }
        }

        /// <summary>
        /// Takes the point when it is nearer than the one kept; returns whether it was taken.
        /// </summary>
        public bool Update(int pointIndex, int actualPointIndex, IAxis yAxis, IVariableDisplay yVariable, double distance)
        {
            if (PointIndex >= 0 && distance >= Distance)
            {
                return false;
            }
            PointIndex = pointIndex;
            ActualPointIndex = actualPointIndex;
            _yAxis = yAxis;
            _yVariable = yVariable;
            Distance = distance;
            return true;
        }

        /// <summary>
        /// Takes the other's point, matrix and axes when it is defined and nearer; returns whether
        /// it was taken.
        /// </summary>
        public bool Update(DataPointDistance other)
        {
            if (other == null || !other.IsDefined || (IsDefined && other.Distance >= Distance))
            {
                return false;
            }
            GraphResultsMatrix = other.GraphResultsMatrix;
            _xAxis = other._xAxis;
            PointIndex = other.PointIndex;
            ActualPointIndex = other.ActualPointIndex;
            _yAxis = other._yAxis;
            _yVariable = other._yVariable;
            Distance = other.Distance;
            return true;
        }

        /// <summary>
        /// The curve the point lies on; GraphCurve.Undefined while nothing is defined.
        /// </summary>
        public GraphCurve GetCurve()
        {
            if (!IsDefined)
            {
                return GraphCurve.Undefined;
            }
            return new GraphCurve(GraphResultsMatrix, _xAxis, new CurveAxis(_yAxis, _yVariable, GraphResultsMatrix));
        }
    }
}
