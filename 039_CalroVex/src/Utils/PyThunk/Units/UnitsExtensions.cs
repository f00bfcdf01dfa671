/*
 * Lets a double be converted to the internal unit by writing value.ToInternal(units). Each
 * overload, one per unit enum, passes the value and unit unchanged to the matching
 * UnitsHandlerBase.ToInternal, so the result and its rules are that method's.
 */
using CalroVex.Common.RenmeDor.PyThunk.Units;

namespace CalroVex.Utils.PyThunk.Units
{
    /// <summary>
    /// Extension forms of the UnitsHandlerBase.ToInternal conversions, for callers that write
    /// value.ToInternal(units).
    /// </summary>
    public static class UnitsExtensions
    {
        /// <summary>
        /// The overload is chosen by the static enum type of units, so each unit enum reaches its
        /// own UnitsHandlerBase conversion.
        /// </summary>
        public static double ToInternal(this double x, TemperatureUnits units)
        {
            return UnitsHandlerBase.ToInternal(x, units);
        }

        public static double ToInternal(this double x, TimeUnits units)
        {
            return UnitsHandlerBase.ToInternal(x, units);
        }

        public static double ToInternal(this double x, GapUnits units)
        {
            return UnitsHandlerBase.ToInternal(x, units);
        }

        public static double ToInternal(this double x, ForceUnits units)
        {
            return UnitsHandlerBase.ToInternal(x, units);
        }

        public static double ToInternal(this double x, TorqueUnits units)
        {
            return UnitsHandlerBase.ToInternal(x, units);
        }

        public static double ToInternal(this double x, GeneralUnits units)
        {
            return UnitsHandlerBase.ToInternal(x, units);
        }

        public static double ToInternal(this double x, FrequencyUnits units)
        {
            return UnitsHandlerBase.ToInternal(x, units);
        }
    }
}
