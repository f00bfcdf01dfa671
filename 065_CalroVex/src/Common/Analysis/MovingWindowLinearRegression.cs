/*
 * Fits a least-squares line to the latest points, which are fed in one at a time, over a window of
 * fixed size. AddPoint pushes each point and its x*y and x*x products onto parallel queues and
 * adds them to running sums. Once the window overflows, the oldest entries are dequeued and
 * subtracted, so the slope is recomputed from the sums without rescanning the window.
 */
using System.Collections.Generic;

namespace CalroVex.Common.Analysis
{
    public class MovingWindowLinearRegression
    {
        public readonly int WindowSize;

        public double Slope { get; private set; }
        public int EndIndex { get; private set; }
        public double EndY { get; private set; }


        public MovingWindowLinearRegression(int windowSize)
        {
            WindowSize = windowSize;

            _xy = new Queue<double>();   // values of x * y
            _x = new Queue<double>();    // values of x
            _y = new Queue<double>();    // values of y
            _xx = new Queue<double>();   // values of x^2
            _indices = new Queue<int>(); // indices

            _sumXY = 0.0;  // sum of x * y
            _sumX = 0.0;   // sum of x
            _sumY = 0.0;   // sum of y
            _sumXX = 0.0;  // sum of x^2

            Slope = 0.0;
            EndIndex = 0;
            EndY = double.NaN;
        }

        public void AddPoint(double x, double y, int index)
        {
            var xy = x * y;
            var xx = x * x;

            _xy.Enqueue(xy);
            _x.Enqueue(x);
            _y.Enqueue(y);
            _xx.Enqueue(xx);
            _indices.Enqueue(index);

            _sumXY += xy;
            _sumX += x;
            _sumY += y;
            _sumXX += xx;

            // At most one point is dropped per call, so the window never holds more than
            // WindowSize points. A WindowSize below 1 empties the queues here, and the Peek calls
            // below then throw.
            if (_x.Count > WindowSize)
            {
                _sumXY -= _xy.Dequeue();
                _sumX -= _x.Dequeue();
                _sumY -= _y.Dequeue();
                _sumXX -= _xx.Dequeue();
                _indices.Dequeue();
            }

            // Peek reads the head of each queue, so EndIndex and EndY describe the oldest point
            // still in the window.
            EndIndex = _indices.Peek();
            EndY = _y.Peek();

            // note: we do not clamp the bounds

            var n = _x.Count;

            // Slope = (n*Σxy - Σx*Σy) / (n*Σxx - (Σx)²). For (0,1) and (1,3): (2*3 - 1*4) / (2*1 -
            // 1) = 2. With a single point, or with all x equal, numerator and denominator are both
            // zero, so the slope is not a finite number.
            Slope = (_sumXY * n - _sumX * _sumY) / (_sumXX * n - _sumX * _sumX);
        }

        #region Member Variables - Private

        // points in the queue
        private Queue<double> _xy;
        private Queue<double> _x;
        private Queue<double> _y;
        private Queue<double> _xx;
        private Queue<int> _indices;

        // sums
        private double _sumXY;
        private double _sumX;
        private double _sumY;
        private double _sumXX;

        #endregion // Member Variables - Private
    }
}
