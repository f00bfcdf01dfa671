using CalroVex.CommonComponents.General;
using CalroVex.ThermalCommon;
using System;
using System.Windows.Forms;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalCommonUI
{
    /// <summary>
    /// This class wraps a bunch of common code regarding how to pull data out of the
    /// scalar bank and put it into controls on a form.
    /// </summary>
    public class ScalarFormHelper
    {
        #region Private members

        /// <summary>
        /// Defaults used by the overload that takes only a scale factor: scientific notation, width
        /// 10, 6 digits of precision.
        /// </summary>
        private const int dblWidth = 10;
        private const int dblPrecision = 6;

        /// <summary>
        /// This method formats a double in scientific notation with the given width and precision.
        /// </summary>
        public static string DoubleFmt(double d, int iWidth, int iPrecision)
        {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.FormatScientificCPlusPrecisionMode, iWidth, iPrecision);
        }

        /// <summary>
        /// This method extracts the double value out of a scalar bank and puts it in the control c.
        /// It uses the given format, width and precision.
        /// </summary>
        /// <param name="sb">The scalar bank</param>
        /// <param name="id">The scalar id</param>
        /// <param name="c">The form control</param>
        public static void FromScalarDbl(ScalarBucket sb, Guid id, Control c, DoubleFormatter.DoubleFormat fmt, int width, int precision)
        {
            // Uses a scale factor of 1, so the value is shown unchanged.
            FromScalarDbl(sb, id, c, fmt, width, precision, 1.0);
        }

        /// <summary>
        /// This method extracts the double value out of a scalar bank and APPLYING A SCALE_FACTOR! 
        /// (the scale factor is applied at the last minute)
        /// and returns it formatted with the given format, width and precision.
        /// </summary>
        /// <param name="sb">The scalar bank</param>
        /// <param name="id">The scalar id</param>
        /// <param name="scaleFac">The scale factor</param>
        public static string FromScalarDbl(ScalarBucket sb, Guid id, DoubleFormatter.DoubleFormat fmt, int width, int precision, double scaleFac = 1)
        {
            if (!sb.Contains(id))
            {
                // A missing id gives the localized unknown text, never an exception.
                return Resources.Unknown;
            }

            // The scale is applied to the raw value before formatting. Example: 0.002 with
            // scaleFac 1000 is formatted as 2.
            return DoubleFormatter.Format(scaleFac * sb[id].GetNumericValue(), fmt, width, precision);
        }

        /// <summary>
        /// This method extracts the double value out of a scalar bank and APPLYING A SCALE_FACTOR! 
        /// (the scale factor is applied at the last minute)
        /// and puts it in the control c.
        /// The formatting uses the given format, width and precision.
        /// </summary>
        /// <param name="sb">The scalar bank</param>
        /// <param name="id">The scalar id</param>
        /// <param name="c">The form control</param>
        /// <param name="scaleFac">The scale factor</param>
        public static void FromScalarDbl(ScalarBucket sb, Guid id, Control c, DoubleFormatter.DoubleFormat fmt, int width, int precision, double scaleFac)
        {
            // Same lookup and scaling as the string-returning overload, but the result goes
            // straight into the control's text.
            c.Text = sb.Contains(id) ? DoubleFormatter.Format(scaleFac * sb[id].GetNumericValue(), fmt, width, precision) : Resources.Unknown;
        }

        /// <summary>
        /// This method extracts double from the scalar bank and puts it in the form control c
        /// formatting with dblFmt, dblWidth, dblPrecision. The scale factor is applied.
        /// </summary>
        /// <param name="sb">The scalar bank</param>
        /// <param name="id">The scalar id</param>
        /// <param name="c">The control</param>
        /// <param name="scaleFac">The scale factor</param>
        public static void FromScalarDbl(ScalarBucket sb, Guid id, Control c, double scaleFac)
        {
            FromScalarDbl(sb, id, c, DoubleFormatter.DoubleFormat.FormatScientificCPlusPrecisionMode, dblWidth, dblPrecision, scaleFac);
        }

        /// <summary>
        /// This method extracts the scalar string from the scalar bank and puts it into the form
        /// control c.
        /// </summary>
        /// <param name="sb">The scalar bank</param>
        /// <param name="id">The scalar id</param>
        /// <param name="c">The control</param>
        public static void FromScalarStr(ScalarBucket sb, Guid id, Control c)
        {
            // A missing id shows the localized unknown text in the control.
            c.Text = sb.Contains(id) ? sb[id].GetString() : Resources.Unknown;
        }

        /// <summary>
        /// This method extracts the scalar string from the scalar bank and returns it. if the string
        /// is not found "UNKNOWN" is returned.
        /// </summary>
        /// <param name="sb">The scalar bank</param>
        /// <param name="id">The scalar id</param>
        /// <returns>The scalar string</returns>
        public static string FromScalarStr(ScalarBucket sb, Guid id)
        {
            return !sb.Contains(id) ? Resources.Unknown : sb[id].GetString();
        }

        #endregion
    }
}
