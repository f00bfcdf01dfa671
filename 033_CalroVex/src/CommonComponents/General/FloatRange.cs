using System;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// FloatRange is a simple range of floats, from Min to Max, with the tolerant comparisons of
    /// floats, as <see cref="DoubleRange"/> is for doubles.
    /// </summary>
    public struct FloatRange
    {
        #region Constants

        /// <summary>
        /// The tolerance used by the comparisons when none is given. It is absolute for values
        /// up to 1 in magnitude and relative to the larger magnitude above that.
        /// </summary>
        public const float DefaultTolerance = 1e-6f;

        /// <summary>
        /// A range with no values in it: both ends are NaN, and the first Update sets both ends.
        /// </summary>
        public static readonly FloatRange Undefined = new FloatRange(float.NaN, float.NaN);

        #endregion

        #region Private Fields

        private float _min;
        private float _max;

        #endregion

        #region Constructors

        public FloatRange(float min, float max)
        {
            _min = min;
            _max = max;
        }

        #endregion

        #region Public Properties Exposed

        /// <summary>
        /// Gets or sets the lower end of the range.
        /// </summary>
        public float Min
        {
            get { return _min; }
            set { _min = value; }
        }

        /// <summary>
        /// Gets or sets the upper end of the range.
        /// </summary>
        public float Max
        {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Gets the span of the range, Max less Min.
        /// </summary>
        public float Range
        {
            get { return _max - _min; }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Widens the range so that it includes the value. A NaN value is ignored.
        /// </summary>
        public void Update(float value)
        {
            if (float.IsNaN(value))
            {
                return;
            }

            if (float.IsNaN(_min) || value < _min)
            {
                _min = value;
            }

            if (float.IsNaN(_max) || value > _max)
            {
                _max = value;
            }
        }

        /// <summary>
        /// Swaps the ends when Min is above Max.
        /// </summary>
        public void Order()
        {
            if (_min > _max)
            {
                float min = _min;
                _min = _max;
                _max = min;
            }
        }

        #endregion

        #region Tolerant Comparisons

        /// <summary>
        /// True when the two values differ by no more than the tolerance. NaN equals nothing.
        /// </summary>
        public static bool AreValuesEqual(float value1, float value2, float tolerance = DefaultTolerance)
        {
            if (value1 == value2)
            {
                return true;
            }

            if (float.IsInfinity(value1) || float.IsInfinity(value2))
            {
                return false;
            }

            float magnitude = Math.Max(Math.Abs(value1), Math.Abs(value2));
            float allowance = magnitude > 1.0f ? tolerance * magnitude : tolerance;
            return Math.Abs(value1 - value2) <= allowance;
        }

        /// <summary>
        /// True when the value is zero within the tolerance.
        /// </summary>
        public static bool IsValueZero(float value, float tolerance = DefaultTolerance)
        {
            return Math.Abs(value) <= tolerance;
        }

        /// <summary>
        /// True when value1 is below value2 by more than the tolerance.
        /// </summary>
        public static bool ValueLessThan(float value1, float value2, float tolerance = DefaultTolerance)
        {
            return value1 < value2 && !AreValuesEqual(value1, value2, tolerance);
        }

        /// <summary>
        /// True when value1 is below value2 or equal to it within the tolerance.
        /// </summary>
        public static bool ValueLessThanOrEqual(float value1, float value2, float tolerance = DefaultTolerance)
        {
            return value1 < value2 || AreValuesEqual(value1, value2, tolerance);
        }

        /// <summary>
        /// True when value1 is above value2 by more than the tolerance.
        /// </summary>
        public static bool ValueGreaterThan(float value1, float value2, float tolerance = DefaultTolerance)
        {
            return value1 > value2 && !AreValuesEqual(value1, value2, tolerance);
        }

        /// <summary>
        /// True when value1 is above value2 or equal to it within the tolerance.
        /// </summary>
        public static bool ValueGreaterThanOrEqual(float value1, float value2, float tolerance = DefaultTolerance)
        {
            return value1 > value2 || AreValuesEqual(value1, value2, tolerance);
        }

        #endregion
    }
}
