/*
 * Converts a sampling mode to a localized pan-type label for the sample or sample-A side, and
 * converts that text back to a mode. Convert gives the sample pan-type label for Normal and the
 * sample-A pan-type label for every other mode. ConvertBack returns Normal or SampleA.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class SamplingModeToSampleOrAPanTypeString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SampleModeEnum)
            {
                // Every mode other than Normal, SampleB included, maps to the sample-A label, so a
                // round trip turns SampleB into SampleA.
                if ((SampleModeEnum)value != SampleModeEnum.Normal)
                {
                    return Resources.SampleAPanType;
                }
                else
                {
                    return Resources.SamplePanType;
                }
            }
            else
            {
                // Input that is not a mode is returned as its text and must not be null.
                return value.ToString();
            }
        }

        /// <summary>
        /// Only an exact match with the SampleA or SampleA pan-type resource string gives SampleA. Null, non-string and
        /// unmatched text all give Normal.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string? stringValue = value as string;

            // Just put in default
            if(stringValue == null) 
            {
                return SampleModeEnum.Normal;
            }

            else if (stringValue == Resources.SamplePan)
            {
                // Convert emits SamplePanType, not SamplePan, but that text falls to the final
                // else and still gives Normal.
                return SampleModeEnum.Normal;
            }
            else if (stringValue == Resources.SampleA || stringValue == Resources.SampleAPanType)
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
