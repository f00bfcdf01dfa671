/*
 * Converts a float for display by multiplying it by 145.03773 and rounding to a whole number, and
 * converts edited text back by multiplying by 0.0068948, so each direction roughly undoes the
 * other.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.MercuryDscViews.Converters
{
    class FloatPsiToFloatMpaConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Mega Pascal to Psi (145.03773).
        /// </summary>
        private const float PSI_TO_MPA_DIVIDER = 145.03773f;

        /// <summary>
        /// Psi to Mega Pascal (pounds per square inch = .0068948 megapascals).
        /// </summary>
        private const float PSI_TO_MPA = .0068948f;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is float)
            {
                // Rounds through double with banker's rounding, e.g. 2.0 gives 290.07546, shown as
                // 290.
                return (float)Math.Round((float)value * PSI_TO_MPA_DIVIDER, MidpointRounding.ToEven);
            }
            // Any non-float input, including null, yields NaN.
            return float.NaN;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!float.TryParse((string)value, out var newValue))
            {
                // Parsing uses the current culture, and null or unparsable text gives NaN.
                return float.NaN;
            }
            // E.g. "290" gives about 1.9995, close to the original 2.0.
            return newValue * PSI_TO_MPA;
        }

        #endregion // IValueConverter
    }
}
