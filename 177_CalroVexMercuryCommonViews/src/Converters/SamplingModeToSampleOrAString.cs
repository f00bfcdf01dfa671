/*
 * Converts a sampling mode to the short localized label for the sample pan or sample A, and
 * converts that label back. Convert gives the sample pan label for Normal and the SampleA label
 * for any other mode. ConvertBack recognises only those two strings.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class SamplingModeToSampleOrAString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SampleModeEnum)
            {
                // SampleB also takes this branch, so it displays as the SampleA label.
                if ((SampleModeEnum)value != SampleModeEnum.Normal)
                {
                    return Resources.SampleA;
                }
                else
                {
                    return Resources.SamplePan;
                }
            }
            else
            {
                // Input that is not a mode, such as a string, is returned as its text. Null input
                // would make ToString throw.
                return value.ToString();
            }
        }

        /// <summary>
        /// Null, non-string input and any other text all give Normal. Only the SampleA label gives
        /// SampleA.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string? stringValue = value as string;

            // Just put in default
            if(stringValue == null) 
            {
                return SampleModeEnum.Normal;
            }

            else if (stringValue == Resources.SamplePan )
            {
                return SampleModeEnum.Normal;
            }
            else if (stringValue == Resources.SampleA)
            {
                return SampleModeEnum.SampleA;
            }
            else
            {
                return SampleModeEnum.Normal;
            }
        }
    }
}
