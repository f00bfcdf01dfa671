/*
 * Gives indexed access to a set of points stored as parallel arrays of x values, y values and
 * their per-value flags. NumberOfPoints is stored as given and callers index from 0 up to it.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Curves
{
    public class ValueAccessHelper
    {
        private readonly double[] _valuesX;
        private readonly ResultsValueFlags[] _valueFlagsX;
        private readonly ResultsValueFlags[] _valueFlagsY;
        private readonly double[] _valuesY;

        public int NumberOfPoints { get; private set; }

        public ValueAccessHelper(int numberOfPoints, double[] valuesX, ResultsValueFlags[] valueFlagsX, double[] valuesY, ResultsValueFlags[] valueFlagsY)
        {
            NumberOfPoints = numberOfPoints;
            _valuesX = valuesX;
            _valueFlagsX = valueFlagsX;
            _valuesY = valuesY;
            _valueFlagsY = valueFlagsY;
        }

        /// <summary>
        /// Both coordinates must have Defined set and neither may have Undefined set, so one bad
        /// coordinate makes the whole point undefined.
        /// </summary>
        public bool IsPointDefined(int index)
        {
            return _valueFlagsX[index].Defined && _valueFlagsY[index].Defined && !_valueFlagsX[index].Undefined && !_valueFlagsY[index].Undefined;
        }

        public double GetXValue(int index)
        {
            return _valuesX[index];
        }

        public double GetYValue(int index)
        {
            return _valuesY[index];
        }
    }
}
