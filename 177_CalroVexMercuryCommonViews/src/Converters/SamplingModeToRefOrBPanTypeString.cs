/*
 * Converts a sampling mode to a localized pan-type label for the reference or sample-B side, and
 * converts that text back to a mode. Convert gives the reference label for Normal and the sample-B
 * label for every other mode. ConvertBack reads the text and returns Normal or SampleB.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class SamplingModeToRefOrBPanTypeString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SampleModeEnum)
            {
                // Any mode that is not Normal, SampleA included, gets the sample-B label, so a
                // round trip turns SampleA into SampleB.
                if ((SampleModeEnum)value != SampleModeEnum.Normal)
                {
                    return Resources.SampleBPanType;
                }
                else
                {
                    return Resources.ReferencePanType;
                }
            }
            else
            {
                // A value that is not a mode is passed on as its text, so it must not be null.
                return value.ToString();
            }
        }

        /// <summary>
        /// Only an exact match with the SampleB or SampleB pan-type resource string gives SampleB. Null, non-string and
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

            else if (stringValue == Resources.ReferencePan)
            {
                // Convert emits ReferencePanType, not ReferencePan, but that text still reaches
                // the final else and gives Normal, so the round trip holds.
                return SampleModeEnum.Normal;
            }
            else if (stringValue == Resources.SampleB || stringValue == Resources.SampleBPanType)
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
