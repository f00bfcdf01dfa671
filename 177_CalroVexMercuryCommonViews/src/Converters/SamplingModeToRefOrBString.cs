/*
 * Converts a sampling mode to the short localized label for the reference pan or sample B, and
 * converts that label back. Convert picks the reference label for Normal and the SampleB label for
 * any other mode. ConvertBack accepts only those two strings.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class SamplingModeToRefOrBString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SampleModeEnum)
            {
                // SampleA also takes this branch, so it displays as the SampleB label.
                if ((SampleModeEnum)value != SampleModeEnum.Normal)
                {
                    return Resources.SampleB;
                }
                else
                {
                    return Resources.ReferencePan;
                }
            }
            else
            {
                // A value that is not a mode, for example a string, is returned as its text. A
                // null value would make ToString throw.
                return value.ToString();
            }
        }

        /// <summary>
        /// Null, non-string input and any other text, including the pan-type labels used by the
        /// sibling converter, all give Normal. Only the SampleB label gives SampleB.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string? stringValue = value as string;

            // Just put in default
            if(stringValue == null) 
            {
                return SampleModeEnum.Normal;
            }

            else if (stringValue == Resources.ReferencePan)
            {
                return SampleModeEnum.Normal;
            }
            else if (stringValue == Resources.SampleB)
            {
                return SampleModeEnum.SampleB;
            }
            else
            {
                return SampleModeEnum.Normal;
            }
        }
    }
}
