using System;
using System.Reflection;
using System.Globalization;

namespace CalroVex.ThermalDMCComponents
{
    /// <summary>
    /// Fields named value, min, max, precision and units are read by reflection from any object, so
    /// a field missing on the data object keeps its default.
    /// </summary>
    internal class GenericTADataSet<T> where T:IComparable<T>
    {
        private T value = default(T);
        private T min = default(T);
        private T max = default(T);
        private string precision;
        private string engUnit;

        private readonly string orgTooltip;
        private string tooltipText;
        private string errorPrompt;
        private string valueText;
        private Type valueType;

        private string setType; // object type name in C#

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ctrl">controls such as NumericTexBox</param> 
        /// <param name="dataSet">The data set in c# code</param> 
        /// <param name="validate">True, validate the value. False, not validate.</param> 
        /// <param name="toolTip">TooTip for controls</param> 
        public GenericTADataSet(System.Windows.Forms.Control ctrl, object dataSet, bool validate, System.Windows.Forms.ToolTip toolTip)
        {
            InitialObject(dataSet, validate);

            if (toolTip != null)
            {
                orgTooltip = toolTip.GetToolTip(ctrl);

                // Cut any earlier " [range]" suffix so that building this object again for the
                // same control does not stack range hints.
                if (orgTooltip.Length > 0)
                {
                    int idx = orgTooltip.IndexOf(" [", StringComparison.CurrentCulture);
                    if (idx > 0) orgTooltip = orgTooltip.Substring(0, idx);
                    else if (orgTooltip == tooltipText) orgTooltip = "";
                }

                // With no base tooltip the hint is just the range, as in "0.000 - 10.000 V".
                tooltipText = orgTooltip.Length > 0 ? string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", orgTooltip, tooltipText) : tooltipText;
            }
        }

        public GenericTADataSet(object dataSet, bool validate)
        {
            InitialObject(dataSet, validate);
        }

        private void InitialObject(object dataSet, bool validate)
        {
            try
            {
                //set value, min and max
                FieldInfo fi;

                if ((fi = dataSet.GetType().GetField("value")) != null)
                    value = (T)fi.GetValue(dataSet);

                if ((fi = dataSet.GetType().GetField("min")) != null)
                    min = (T)fi.GetValue(dataSet);

                if ((fi = dataSet.GetType().GetField("max")) != null)
                    max = (T)fi.GetValue(dataSet);

                if ((fi = dataSet.GetType().GetField("precision")) != null)
                    precision = (string)fi.GetValue(dataSet);

                if ((fi = dataSet.GetType().GetField("units")) != null)
                    engUnit = (string)fi.GetValue(dataSet);

                setType = dataSet.GetType().Name;

                // A null value leaves ValueType null; the CompareTo calls below then throw and are
                // caught further down.
                if (value != null)
                    valueType = value.GetType();

                valueText = ToString(value, precision);
                tooltipText = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}", ToString(min, precision), ToString(max, precision), engUnit);

                // validate the value only when requested; an empty message means the value is valid
                errorPrompt = validate == false ? "" : (max.CompareTo(value) < 0 || value.CompareTo(min) < 0) ? string.Format(CultureInfo.CurrentCulture, "{0} is out of the range [{1}]. ", valueText, tooltipText) : "";
            }
            catch (ArgumentNullException exp)
            {
                // Only null-argument failures reach the caller; every other failure is written to
                // the console and, when validating, reported through the error prompt.
                throw new ArgumentNullException("Failed in cosntructor [CalroVex.XmlRpc.TAComponent.GenericTADataSet:Initial", exp);
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message);
                if (validate) errorPrompt = exp.Message;
            }
        }

        public string TooltipText
        {
            get { return tooltipText; }
        }

        public string ErrorPrompt
        {
            get { return errorPrompt; }
        }

        public string ValueText
        {
            get { return valueText; }
        }

        public Type ValueType
        {
            get { return valueType; }
        }

        public string SetType
        {
            get { return setType; }
        }

        /// <summary>
        /// Convert value to a fixed format string, FD1 will convert 111.123 to 111.1; FD0 will convert 111.123 to 111
        /// </summary>
        /// <param name="valueIn">value which convert to string</param> 
        /// <param name="fmt">Format string.  The syntax of format s: INT.DECIMAL POINT. such as 9.3; 3.0; 2.1; 2 and 0 </param>
        /// <returns>converted string value</returns> 
        public static string ToString(T valueIn, string fmt)
        {
            // An empty or null format falls back to "9.3".
            if (string.IsNullOrEmpty(fmt))
                fmt = "9.3";

            int significant = 0;
            int decimalPoint = 0;

            int idx = fmt.IndexOf('.');

            // The digits before the point are the integer width and the digits after it are
            // decimals; a format without a point, or starting with one, leaves decimals at zero.
            if (idx > 0)
            {
                significant = Convert.ToInt32(fmt.Substring(0, idx), CultureInfo.CurrentCulture);
                decimalPoint = Convert.ToInt32(fmt.Substring(idx + 1), CultureInfo.CurrentCulture);
            }
            else if (idx < 0)
                significant = Convert.ToInt32(fmt, CultureInfo.CurrentCulture);

            return ToString(valueIn, significant, decimalPoint);
        }
        /// <summary>
        /// Convert value to a fixed format string, such as, 9.3 will convert 1.1 to 0001.100 ( 4 integers and 3 decimal), 1st paramter is intergration parts, 2nd decimal point
        /// </summary>
        /// <param name="valueIn">value which convert to string</param>
        /// <param name="significant">integer numbers</param>
        /// <param name="decimalPoint">decimal parts </param>
        /// <returns>converted string value</returns>
        public static string ToString(T valueIn, int significant, int decimalPoint)
        {
            string strFormat;

            //define precision
            double valueTmp = Convert.ToDouble(valueIn, CultureInfo.CurrentCulture);
            // Largest magnitude that fits the fixed layout: (10^significant - 1) *
            // 10^-decimalPoint. For "9.3" this is 999999999 * 0.001 = 999999.999; anything beyond
            // it switches to exponent notation.
            double precision = (Math.Pow(10, significant) - 1) * Math.Pow(10, -decimalPoint);

            // Rounding before convert
            if (decimalPoint < 0)
            {
                double power = Math.Pow(10, decimalPoint);
                valueTmp = Math.Round(valueTmp * power) / power;
            }

            // Integer types and a negative decimal count use general format with significant
            // digits; otherwise fixed-point, or exponent form with significant - 1 digits after
            // the point when the value exceeds the limit.
            if (decimalPoint < 0 || valueIn is int || valueIn is long || valueIn is short)
                strFormat = string.Format(CultureInfo.CurrentCulture, "{{0:g{0}}}", significant);
            else if (valueTmp > precision || valueTmp < -precision)
                strFormat = string.Format(CultureInfo.CurrentCulture, "{{0:e{0}}}", significant > 0 ? significant - 1 : significant);
            else
                strFormat = string.Format(CultureInfo.CurrentCulture, "{{0:F{0}}}", decimalPoint);

            return string.Format(CultureInfo.CurrentCulture, strFormat, valueTmp);
        }
    }
}
