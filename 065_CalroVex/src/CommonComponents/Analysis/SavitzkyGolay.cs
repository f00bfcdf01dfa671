/*
 * Computes a first or second derivative of one column of a TAMatrix by convolving it with fixed
 * integer coefficient tables. The constructor registers each table under a key built from
 * derivative type, polynomial order and the number of points either side of the centre (m). Each
 * coefficient list and its normalizer go into two dictionaries that share that key. Process looks
 * both up and scales the normalizer by the x step size, taken from column 0. It then writes a
 * weighted sum for every row whose full window of 2m+1 rows fits inside the matrix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.CommonComponents.Analysis
{
    class SavitzkyGolay
    {
        /// <summary>
        /// Source data, read in place: column 0 gives the x spacing, and the column passed to
        /// Process gives the values being differentiated.
        /// </summary>
        private TAMatrix _matrix;
        /// <summary>
        /// Weights keyed by GenerateKey; a list for m points either side holds 2m+1 entries, with
        /// the centre weight at index m.
        /// </summary>
        private Dictionary<int, List<double>> _coefficients = new Dictionary<int, List<double>>();
        /// <summary>
        /// Divisor for the same key as in _coefficients; AddEntry fills both dictionaries together,
        /// so a key present in one is present in the other.
        /// </summary>
        private Dictionary<int, double> _normalizers = new Dictionary<int, double>();

        /// <summary>
        /// Registered ranges are first-derivative quadratic for m 2 to 14, first-derivative cubic
        /// for m 2 to 13, and second derivative of either order for m 1 to 12. Any other
        /// combination has no entry, so Process throws on it.
        /// </summary>
        public SavitzkyGolay(TAMatrix matrix)
        {
            _matrix = matrix;
            // For these quadratic first-derivative rows the normalizer is the sum of squared
            // weights, e.g. 4+1+0+1+4 = 10 here and 9+4+1+0+1+4+9 = 28 for m = 3.
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 2, 10, new List<double> { -2, -1, 0, 1, 2 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 3, 28, new List<double> { -3, -2, -1, 0, 1, 2, 3 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 4, 60, new List<double> { -4, -3, -2, -1, 0, 1, 2, 3, 4 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 5, 110, new List<double> { -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 6, 182, new List<double> { -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 7, 280, new List<double> { -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 8, 408, new List<double> { -8, -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7, 8 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 9, 570, new List<double> { -9, -8, -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 10, 770, new List<double> { -10, -9, -8, -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 11, 1012, new List<double> { -11, -10, -9, -8, -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 12, 1300, new List<double> { -12, -11, -10, -9, -8, -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 13, 1638, new List<double> { -13, -12, -11, -10, -9, -8, -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Quadratic, 14, 2030, new List<double> { -14, -13, -12, -11, -10, -9, -8, -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 });

            // With m = 1 and a normalizer of 1, the sum is y[r-1] - 2*y[r] + y[r+1], before the
            // step-size scaling in Process.
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 1, 1, new List<double> { 1, -2, 1 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 2, 7, new List<double> { 2, -1, -2, -1, 2 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 3, 42, new List<double> { 5, 0, -3, -4, -3, 0, 5 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 4, 462, new List<double> { 28, 7, -8, -17, -20, -17, -8, 7, 28 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 5, 429, new List<double> { 15, 6, -1, -6, -9, -10, -9, -6, -1, 6, 15 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 6, 1001, new List<double> { 22, 11, 2, -5, -10, -13, -14, -13, -10, -5, 2, 11, 22 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 7, 6188, new List<double> { 91, 52, 19, -8, -29, -44, -53, -56, -53, -44, -29, -8, 19, 52, 91 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 8, 3876, new List<double> { 40, 25, 12, 1, -8, -15, -20, -23, -24, -23, -20, -15, -8, 1, 12, 25, 40 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 9, 6783, new List<double> { 51, 34, 19, 6, -5, -14, -21, -26, -29, -30, -29, -26, -21, -14, -5, 6, 19, 34, 51 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 10, 33649, new List<double> { 190, 133, 82, 37, -2, -35, -62, -83, -98, -107, -110, -107, -98, -83, -62, -35, -2, 37, 82, 133, 190 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 11, 17710, new List<double> { 77, 56, 37, 20, 5, -8, -19, -28, -35, -40, -43, -44, -43, -40, -35, -28, -19, -8, 5, 20, 37, 56, 77 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Quadratic, 12, 26910, new List<double> { 92, 69, 48, 29, 12, -3, -16, -27, -36, -43, -48, -51, -52, -51, -48, -43, -36, -27, -16, -3, 12, 29, 48, 69, 92 });

            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 2, 12, new List<double> { 1, -8, 0, 8, -1 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 3, 252, new List<double> { 22, -67, -58, 0, 58, 67, -22 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 4, 1188, new List<double> { 86, -142, -193, -126, 0, 126, 193, 142, -86 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 5, 5148, new List<double> { 300, -294, -532, -503, -296, 0, 296, 503, 532, 294, -300 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 6, 24024, new List<double> { 1133, -660, -1578, -1796, -1489, -832, 0, 832, 1489, 1796, 1578, 660, -1133 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 7, 334152, new List<double> { 12922, -4121, -14150, -18334, -17842, -13843, -7506, 0, 7506, 13843, 17842, 18334, 14150, 4121, -12922 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 8, 23256, new List<double> { 748, -98, -643, -930, -1002, -902, -673, -358, 0, 358, 673, 902, 1002, 930, 643, 98, -748 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 9, 255816, new List<double> { 6936, 68, -4648, -7481, -8700, -8574, -7372, -5363, -2816, 0, 2816, 5363, 7372, 8574, 8700, 7481, 4648, -68, -6936});
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 10, 3634092, new List<double> { 84075, 10032, -43284, -78176, -96947, -101900, -95338, -79564, -56881, -29592, 0, 29592, 56881, 79564, 95338, 101900, 96947, 78176, 43284, -10032,-84075});
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 11, 197340, new List<double> { 3938, 815, -1518, -3140, -4130, -4567, -4530, -4098, -3350, -2365, -1222, 0, 1222, 2365, 3350, 4098, 4530, 4567, 4130, 3140, 1518, -815, -3938 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 12, 1776060, new List<double> { 30866, 8602, -8525, -20982, -29236, -33754, -35003, -33450, -29562, -23806, -16649, -8558, 0, 8558, 16649, 23806, 29562, 33450, 35003, 33754, 29236, 20982, 8525, -8602, -30866 });
            AddEntry(SavitzkyGolayType.FirstDerivative, SavitzkyGolayOrder.Cubic, 13, 4275180, new List<double> { 65260, 22090, -11924, -37545, -55536, -66660, -71680, -71359, -66460, -57746, -45980, -31925, -16344, 0, 16344, 31925, 45980, 57746, 66460, 71359, 71680, 66660, 55536, 37545, 11924, -22090, -65260 });

            // These cubic second-derivative lists repeat the quadratic ones, but they are stored
            // under their own keys, so a lookup with the Cubic order finds an entry.
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 1, 1, new List<double> { 1, -2, 1 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 2, 7, new List<double> { 2, -1, -2, -1, 2 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 3, 42, new List<double> { 5, 0, -3, -4, -3, 0, 5 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 4, 462, new List<double> { 28, 7, -8, -17, -20, -17, -8, 7, 28 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 5, 429, new List<double> { 15, 6, -1, -6, -9, -10, -9, -6, -1, 6, 15 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 6, 1001, new List<double> { 22, 11, 2, -5, -10, -13, -14, -13, -10, -5, 2, 11, 22 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 7, 6188, new List<double> { 91, 52, 19, -8, -29, -44, -53, -56, -53, -44, -29, -8, 19, 52, 91 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 8, 3876, new List<double> { 40, 25, 12, 1, -8, -15, -20, -23, -24, -23, -20, -15, -8, 1, 12, 25, 40 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 9, 6783, new List<double> { 51, 34, 19, 6, -5, -14, -21, -26, -29, -30, -29, -26, -21, -14, -5, 6, 19, 34, 51 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 10, 33649, new List<double> { 190, 133, 82, 37, -2, -35, -62, -83, -98, -107, -110, -107, -98, -83, -62, -35, -2, 37, 82, 133, 190 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 11, 17710, new List<double> { 77, 56, 37, 20, 5, -8, -19, -28, -35, -40, -43, -44, -43, -40, -35, -28, -19, -8, 5, 20, 37, 56, 77 });
            AddEntry(SavitzkyGolayType.SecondDerivative, SavitzkyGolayOrder.Cubic, 12, 26910, new List<double> { 92, 69, 48, 29, 12, -3, -16, -27, -36, -43, -48, -51, -52, -51, -48, -43, -36, -27, -16, -3, 12, 29, 48, 69, 92 });
        }

        /// <summary>
        /// Stores one table under its combined key. A second call with the same type, order and m
        /// makes Dictionary.Add throw, which would fail the constructor.
        /// </summary>
        private void AddEntry(
            SavitzkyGolayType type,
            SavitzkyGolayOrder order,
            int pointsEitherSide,
            double normalizer,
            List<double> coefficients)
        {
            int key = GenerateKey(type, order, pointsEitherSide);
            _coefficients.Add(key, coefficients);
            _normalizers.Add(key, normalizer);
        }

        /// <summary>
        /// Packs the three values into one int, e.g. type 1, order 2 and m = 3 give 1000 + 200 + 3
        /// = 1203. Keys stay distinct only while m stays below 100 and the order value below 10.
        /// </summary>
        private int GenerateKey(
            SavitzkyGolayType type,
            SavitzkyGolayOrder order,
            int pointsEitherSide)
        {
            return (int)type * 1000
                 + (int)order * 100
                 + pointsEitherSide;
        }

        /// <summary>
        /// Returns a vector with one slot per matrix row. Only rows m through RowCount-m-1 are
        /// written, and if RowCount is 2m or less, no row is written.
        /// </summary>
        public TAVector Process(
            int axis,
            SavitzkyGolayType type,
            SavitzkyGolayOrder order,
            int pointsEitherSide)
        {
            TAVector result = new TAVector(_matrix.RowCount);

            int key = GenerateKey(type, order, pointsEitherSide);
            // Throws KeyNotFoundException for a type, order and m combination that the constructor
            // did not register.
            double normalizer = _normalizers[key];
            List<double> coefficients = _coefficients[key];

            double dd = 1;
            // Needs at least two rows and assumes column 0 is evenly spaced, because only its
            // first two values set the step. If those two values are equal, dd becomes infinity,
            // the normalizer becomes 0 and every result is Infinity or NaN.
            double stepsize = _matrix[1, 0] - _matrix[0, 0];
            if (type == SavitzkyGolayType.FirstDerivative)
            {
                dd = 1.0 / stepsize;
            }
            else if (type == SavitzkyGolayType.SecondDerivative)
            {
                dd = 1.0 / (stepsize * stepsize);
            }

            // Dividing by dd is the same as multiplying by the step (or its square), so the final
            // division applies both the table divisor and the x scale. Example: first derivative,
            // quadratic, m = 2, step 0.5 gives dd = 2, normalizer 10 / 2 = 5, and result = sum /
            // 5.
            normalizer /= dd;

            // Starting at m and stopping m rows before the end keeps rowindex + step inside the
            // matrix for every step in the window.
            for (int rowindex = pointsEitherSide; rowindex < _matrix.RowCount - pointsEitherSide; rowindex++)
            {
                // Since rowindex is never below m in this loop, range equals m, and i walks all
                // 2m+1 weights from index 0 in order.
                int range = Math.Min(rowindex, pointsEitherSide);
                double value = 0;
                int i = 0;
                for (int step = -range; step <= range ; step++)
                {
                    double coefficient = coefficients[i++];
                    value += _matrix[rowindex + step, axis] * coefficient;
                }

                // The result at rowindex is the window's weighted sum divided by the scaled
                // normalizer.
                result[rowindex] = value / normalizer;
            }

            return result;
        }
    }

}
