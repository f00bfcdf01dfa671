using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.CommonComponents.General
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Each element is cloned and cast back to T, so the result shares no items with the
        /// source; a null element throws.
        /// </summary>
        public static IList<T> Clone<T>(this IList<T> listToClone) where T : ICloneable
        {
            return listToClone.Select(item => (T)item.Clone()).ToList();
        }

        /// <summary>
        /// Relative tolerance of 1e-7 scaled by this value, so 1000000 and 1000000.05 match but 0
        /// only equals exactly 0, since dividing by zero gives infinity or NaN.
        /// </summary>
        public static bool EqualishTo(this double value, double compareWith)
        {
            return value.Equals(compareWith) || Math.Abs((value - compareWith) / value) < 0.0000001;
        }

        /// <summary>
        /// Same relative test as the double overload; float carries only about 7 digits, so the
        /// 1e-7 bound sits near its resolution.
        /// </summary>
        public static bool EqualishTo(this float value, float compareWith)
        {
            return value.Equals(compareWith) || Math.Abs((value - compareWith) / value) < 0.0000001F;
        }

        /// <summary>
        /// Returns true if double is close to zero
        /// 
        /// Coarse accuracy is used here for 
        /// faster performance and proven to
        /// work for mechanical measurements
        /// </summary>
        public static bool IsZeroish(this double value)
        {
            // Absolute threshold of 1e-10, independent of the value's magnitude.
            return Math.Abs(value) < 0.0000000001;
        }

        /// <summary>
        /// The float overload uses the same 1e-10 absolute bound as the double one.
        /// </summary>
        public static bool IsZeroish(this float value)
        {
            return Math.Abs(value) < 0.0000000001F;
        }

        /// <summary>
        /// Tests if the value is not withing a certain delta of zero.  This is useful
        /// for floating point numbers that won't always be exactly zero.  Returns
        /// true if value is not close to zero
        /// 
        /// Coarse accuracy is used here for 
        /// faster performance and proven to
        /// work for mechanical measurements
        /// </summary>
        public static bool NotZeroish(this double value)
        {
            // Exact complement of IsZeroish for the same 1e-10 threshold.
            return Math.Abs(value) >= 0.0000000001;
        }

        public static bool NotZeroish(this float value)
        {
            return Math.Abs(value) >= 0.0000000001F;
        }

        /// <summary>
        /// Tests if a value is between two numbers.  Use the sortLimits argument to sort the two numbers before comparison.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <param name="sortLimits"></param>
        /// <returns></returns>
        public static bool IsInRange(this double value, double x1, double x2, bool sortLimits = false)
        {
            return sortLimits ? value >= Math.Min(x1, x2) && value <= Math.Max(x1, x2) : value >= x1 && value <= x2;
        }
    }
}
