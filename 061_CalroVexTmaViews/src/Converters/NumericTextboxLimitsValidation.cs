/*
 * Checks that a textbox's text parses as a float within the inclusive range Min to Max, and
 * returns a failed result with a message when parsing fails or the value is out of range.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace CalroVex.TmaViews.Converters
{
    /// <summary>Numeric filter for numeric textboxes.</summary>
    public class NumericTextboxLimitsValidation : ValidationRule
    {
        /// <summary>Minimum value.</summary>
        public float Min { get; set; }
        /// <summary>Maximum value.</summary>
        public float Max { get; set; }

        /// <inheritdoc />
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            float val = 0;
            try
            {
                // Empty text skips parsing and leaves val at 0, so it passes only when 0 lies
                // between Min and Max.
                if (((string)value).Length > 0)
                    val = Single.Parse((String)value);
            }
            catch (Exception e)
            {
                // Any exception ends up here, including a failed cast of a non-string value or a
                // null value.
                return new ValidationResult(false, "Illegal characters or " + e.Message);
            }
            // Both bounds are inclusive. With Min 0 and Max 100, "100" passes and "100.5" fails.
            if ((val < Min) || (val > Max))
            {
                return new ValidationResult(false, "Value must range from " + Min + " and " + Max + ".");
            }
            return new ValidationResult(true, null);
        }
    }
}
