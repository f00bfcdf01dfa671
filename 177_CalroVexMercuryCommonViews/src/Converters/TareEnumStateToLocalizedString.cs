/*
 * Maps the tare state enum to localized status text for display, and maps that text back to the
 * enum. Both directions compare against the same resource strings, so a round trip only works
 * while the displayed text matches a resource exactly.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class TareEnumStateToLocalizedString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MercuryTareState)
            {
                MercuryTareState si = (MercuryTareState)value;
                // Each listed state returns its own resource string; the culture argument is not
                // used here.
                switch(si)
                {
                    case MercuryTareState.Used:

                        return Resources.Used;

                    case MercuryTareState.FailedTare:

                        return Resources.FailedTare;

                    case MercuryTareState.Taring:

                        return Resources.Taring;

                    case MercuryTareState.Tared:

                        return Resources.Tared;

                    case MercuryTareState.NotTared:

                        return Resources.NotTared;
                   
                }

            }
            // Values that are not a known tare state, including states with no case above such as
            // Undefined, show their plain ToString text, or empty text when null.
            return value == null ? string.Empty : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a string, including null, skips the matching and ends as
            // Undefined.
            string strValue = value as string;
            if (strValue != null)
            {
                // The comparison is exact and case-sensitive: text equal to Resources.Taring
                // yields Taring, while the same word in different casing falls through to
                // Undefined.
                if (strValue == Resources.Used)
                {
                    return MercuryTareState.Used;
                }
                else if (strValue == Resources.FailedTare)
                {
                    return MercuryTareState.FailedTare;
                }
                else if (strValue == Resources.Taring)
                {
                    return MercuryTareState.Taring;
                }
                else if (strValue == Resources.Tared)
                {
                    return MercuryTareState.Tared;
                }
                else if(strValue == Resources.NotTared)
                {
                    return MercuryTareState.NotTared;
                }
            }

            // Unlike Convert, which falls back to text, this direction always falls back to the
            // Undefined state.
            return MercuryTareState.Undefined;
        }
    }
}
