/*
 * Reads value, min, max, precision and units fields by name from a data-set object through
 * reflection and turns them into display strings: the value text, a "min - max units" range used
 * as tooltip and, when validation is requested, an out-of-range message. The static ToString
 * overloads do the numeric formatting from a "significant.decimals" format string and are used for
 * all three numbers.
 */
using System;
using CalroVex.Utils;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using System.Globalization;

namespace CalroVex.ThermalGeneral
{
    class GenericTADataSet <T> where T : IComparable<T>
    {
        #region "data member"
        private T      value;       //value in the structures
        private T      min;         //min of data structure
        private T      max;         //max
        private string precision;   //precision
        private string engUnit;     //engin unit
        private readonly string orgTooltip;  //tooltip or format string
        private string tooltipText;   //tooltip
        private string errorPrompt;   //this check if value is out of bounds
        private string valueText;     //value text not unit
        private Type   valueType;
        private string setType;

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

        public System.Type ValueType
        {
            get { return valueType; }
        }

        public string SetType
        {
            get { return setType; }
        }

        #endregion

        /// <summary>
        /// Also merges the range into the control's tooltip: text from " [" on is cut first so
        /// ranges do not stack, e.g. "Rate [0.0 - 10.0 K]" becomes "Rate [new range]"; a tooltip
        /// equal to the range alone is dropped.
        /// </summary>
        public GenericTADataSet(Control ctrl, object dataSet, bool validate, ToolTip toolTip)
        {
            InitialObject(dataSet, validate);

            if (toolTip != null)
            {
                //composite this and orgTooltip together 
                orgTooltip = toolTip.GetToolTip(ctrl);
                if (orgTooltip.Length > 0)
                {
                    int i = orgTooltip.IndexOf(" [", StringComparison.CurrentCulture);
                    if (i > 0)
                        orgTooltip = orgTooltip.Substring(0, i);
                    else if (orgTooltip == tooltipText)
                        orgTooltip = "";
                }

                tooltipText = (orgTooltip.Length > 0) ? string.Format(CultureInfo.CurrentCulture,"{0} [{1}]", orgTooltip, tooltipText) : tooltipText;
            }
        }

        public GenericTADataSet (object dataSet, bool validate)
        {
            InitialObject(dataSet, validate);
        }

        /// <summary>
        /// Missing fields keep their default values; an exception, such as a failed cast when a
        /// field is not of type T, is reported as a note without a dialog and leaves later members
        /// unset.
        /// </summary>
        private void InitialObject(object dataSet, bool validate)
        {
            CalroVex.XmlRpc.CheckArgument.EnsureNotNull(dataSet);

            try
            {
                //get values of our struct
                System.Reflection.FieldInfo fi = dataSet.GetType().GetField("value"); if (null != fi) { value = (T)fi.GetValue(dataSet); }
                fi = dataSet.GetType().GetField("min"); if (null != fi) { min = (T)fi.GetValue(dataSet); }
                fi = dataSet.GetType().GetField("max"); if (null != fi) { max = (T)fi.GetValue(dataSet); }
                fi = dataSet.GetType().GetField("precision"); if (null != fi) { precision = (string)fi.GetValue(dataSet); }
                fi = dataSet.GetType().GetField("units"); if (null != fi) { engUnit = (string)fi.GetValue(dataSet); }

                setType = dataSet.GetType().Name;
                // When value equals default(T), the type is taken from the declared value field,
                // or T if there is none.
                valueType = (value.CompareTo(default(T)) != 0) ? value.GetType() : (dataSet.GetType().GetField("value") != null ? dataSet.GetType().GetField("value").FieldType : typeof(T));
                valueText = ToString(value, precision);
                // The range text is reused in the error message, e.g. "12.000 is out of the range
                // [0.000 - 10.000 K]. ".
                tooltipText = string.Format(CultureInfo.CurrentCulture,"{0} - {1} {2}", ToString(min, precision), ToString(max, precision), engUnit);

                //now validate it with custom attr "DataSetAttribute"
                if (!validate) errorPrompt = "";
                else errorPrompt = ((value.CompareTo(max) > 0) || (value.CompareTo(min) < 0)) ? string.Format(CultureInfo.CurrentCulture, "{0} is out of the range [{1}]. ", valueText, tooltipText) : "";
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Note, 1046, ThermalResources.Properties.Resources.GenericTADataSet_InitialObject_Initialize_object_ + ex.Message, ex, false); 
            }
        }

        /// <summary>
        /// Parses fmt as "significant.decimals": the default "9.3" gives 9 and 3, "6" gives 6 and
        /// 0, and a format starting with '.' leaves both at 0.
        /// </summary>
        public static string ToString(T valueIn, string fmt)
        {
            if (string.IsNullOrEmpty(fmt))
            {
                fmt = "9.3"; // set default format
            }

            int significant = 0, decimalPoint = 0;
            int n = fmt.IndexOf('.');
            if (n > 0)
            {
                significant = Convert.ToInt32(fmt.Substring(0, n), CultureInfo.CurrentCulture);
                decimalPoint = Convert.ToInt32(fmt.Substring(n + 1), CultureInfo.CurrentCulture);
            }
            else if (n < 0) significant = Convert.ToInt32(fmt, CultureInfo.CurrentCulture);

            return ToString(valueIn, significant, decimalPoint);
        }

        /// <summary>
        /// range is the largest magnitude that fits in significant digits with decimalPoint
        /// decimals, e.g. 9 and 3 give 999999.999; larger values use exponent format with
        /// significant-1 decimals, others fixed-point, so 1234.5678 becomes "1234.568".
        /// </summary>
        public static string ToString(T valueIn, int significant, int decimalPoint)
        {
            string fmt;

            double dbl = Convert.ToDouble(valueIn, CultureInfo.CurrentCulture);
            double range = (System.Math.Pow(10.0, significant) - 1) * System.Math.Pow(10.0, -decimalPoint);
            
            // A negative decimalPoint rounds left of the point, e.g. -2 gives factor 0.01 and 1234
            // becomes 1200, and general format with significant digits follows; Math.Round sends
            // midpoints to even.
            if (decimalPoint < 0)
            {
                double factor = System.Math.Pow(10.0, decimalPoint); //example 0.001
                dbl = System.Math.Round(dbl * factor) / factor;
            }

            if (decimalPoint < 0) fmt = "{0:g" + significant + "}";
            else if (dbl > range || dbl < -range) fmt = "{0:e" + (significant > 0 ? significant - 1 : significant) + "}";
            else fmt = "{0:F" + decimalPoint + "}";
            return string.Format(CultureInfo.CurrentCulture, fmt, dbl);
        }
    }
}
