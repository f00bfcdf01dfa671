using System;
using System.Globalization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// DoubleRange is a simple range of doubles, from Min to Max. It also holds the tolerant
    /// comparisons of doubles that the rest of the code uses instead of plain == , &lt; and &gt;.
    /// </summary>
    public struct DoubleRange : IEquatable<DoubleRange>
    {
        #region Constants

        /// <summary>
        /// The tolerance used by the comparisons when none is given. It is absolute for values
        /// up to 1 in magnitude and relative to the larger magnitude above that.
        /// </summary>
        public const double DefaultTolerance = 1e-12;

        /// <summary>
        /// A range with no values in it: both ends are NaN, so it is not Valid, and the first
        /// Update sets both ends.
        /// </summary>
        public static readonly DoubleRange Undefined = new DoubleRange(double.NaN, double.NaN);

        #endregion

        #region Private Fields

        private double _min;
        private double _max;

        #endregion

        #region Constructors

        public DoubleRange(double min, double max)
        {
            _min = min;
            _max = max;
        }

        #endregion

        #region Public Properties Exposed

        /// <summary>
        /// Gets or sets the lower end of the range.
        /// </summary>
        public double Min
        {
            get { return _min; }
            set { _min = value; }
        }

        /// <summary>
        /// Gets or sets the upper end of the range.
        /// </summary>
        public double Max
        {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Gets the span of the range, Max less Min.
        /// </summary>
        public double Range
        {
            get { return _max - _min; }
        }

        /// <summary>
        /// True when both ends are numbers, so the range holds at least one value.
        /// </summary>
        public bool Valid
        {
            get { return !double.IsNaN(_min) && !double.IsNaN(_max); }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Widens the range so that it includes the value. A NaN value is ignored.
        /// </summary>
        public void Update(double value)
        {
            if (double.IsNaN(value))
            {
                return;
            }

            if (double.IsNaN(_min) || value < _min)
            {
                _min = value;
            }

            if (double.IsNaN(_max) || value > _max)
            {
                _max = value;
            }
        }

        /// <summary>
        /// Widens the range so that it includes both ends of the given range.
        /// </summary>
        public void Update(DoubleRange range)
        {
            Update(range._min);
            Update(range._max);
        }

        /// <summary>
        /// Swaps the ends when Min is above Max.
        /// </summary>
        public void Order()
        {
            if (_min > _max)
            {
                double min = _min;
                _min = _max;
                _max = min;
            }
        }

        /// <summary>
        /// True when the value lies within the range, ends included (within the default tolerance).
        /// </summary>
        public bool InRange(double value)
        {
            return ValueGreaterThanOrEqual(value, _min) && ValueLessThanOrEqual(value, _max);
        }

        /// <summary>
        /// Returns the value moved inside the range: below Min gives Min and above Max gives Max.
        /// An end that is NaN sets no limit.
        /// </summary>
        public double LimitValue(double value)
        {
            if (!double.IsNaN(_min) && value < _min)
            {
                return _min;
            }

            if (!double.IsNaN(_max) && value > _max)
            {
                return _max;
            }

            return value;
        }

        /// <summary>
        /// Returns the ends of the range as text.
        /// </summary>
        public override string ToString()
        {
            return "{Min=" + _min.ToString(CultureInfo.CurrentCulture) +
                ", Max=" + _max.ToString(CultureInfo.CurrentCulture) + "}";
        }

        #endregion

        #region Equality

        public bool Equals(DoubleRange other)
        {
            return _min.Equals(other._min) && _max.Equals(other._max);
        }

        public override bool Equals(object obj)
        {
            return obj is DoubleRange other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (_min.GetHashCode() * 397) ^ _max.GetHashCode();
        }

        public static bool operator ==(DoubleRange left, DoubleRange right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DoubleRange left, DoubleRange right)
        {
            return !left.Equals(right);
        }

        #endregion

        #region Tolerant Comparisons

        /// <summary>
        /// True when the two values differ by no more than the tolerance. NaN equals nothing.
        /// </summary>
        public static bool AreValuesEqual(double value1, double value2, double tolerance = DefaultTolerance)
        {
            if (value1 == value2)
            {
                return true;
            }

            if (double.IsInfinity(value1) || double.IsInfinity(value2))
            {
                return false;
            }

            return Math.Abs(value1 - value2) <= Allowance(value1, value2, tolerance);
        }

        /// <summary>
        /// True when the value is zero within the tolerance.
        /// </summary>
        public static bool IsValueZero(double value, double tolerance = DefaultTolerance)
        {
            return Math.Abs(value) <= tolerance;
        }

        /// <summary>
        /// True when value1 is below value2 by more than the tolerance.
        /// </summary>
        public static bool ValueLessThan(double value1, double value2, double tolerance = DefaultTolerance)
        {
            return value1 < value2 && !AreValuesEqual(value1, value2, tolerance);
        }

        /// <summary>
        /// True when value1 is below value2 or equal to it within the tolerance.
        /// </summary>
        public static bool ValueLessThanOrEqual(double value1, double value2, double tolerance = DefaultTolerance)
        {
            return value1 < value2 || AreValuesEqual(value1, value2, tolerance);
        }

        /// <summary>
        /// True when value1 is above value2 by more than the tolerance.
        /// </summary>
        public static bool ValueGreaterThan(double value1, double value2, double tolerance = DefaultTolerance)
        {
            return value1 > value2 && !AreValuesEqual(value1, value2, tolerance);
        }

        /// <summary>
        /// True when value1 is above value2 or equal to it within the tolerance.
        /// </summary>
        public static bool ValueGreaterThanOrEqual(double value1, double value2, double tolerance = DefaultTolerance)
        {
            return value1 > value2 || AreValuesEqual(value1, value2, tolerance);
        }

        private static double Allowance(double value1, double value2, double tolerance)
        {
            double magnitude = Math.Max(Math.Abs(value1), Math.Abs(value2));
            return magnitude > 1.0 ? tolerance * magnitude : tolerance;
        }

        #endregion
    }
}
