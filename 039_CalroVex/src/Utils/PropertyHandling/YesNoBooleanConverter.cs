/*
 * Shows and parses a bool as Yes or No: ConvertTo turns a bool into one of the two words when the
 * target is a string, and ConvertFrom accepts either word in any letter case after trimming. All
 * other input goes to BooleanConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// Shows a bool property in the property grid as Yes or No instead of True or False.
    /// </summary>
    public class YesNoBooleanConverter : BooleanConverter
    {
        private const string YesText = "Yes";
        private const string NoText = "No";

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
            {
                return (bool)value ? YesText : NoText;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                // Trimming first lets text such as " yes " parse as true; text that is neither
                // word, such as "True", falls through to the base converter below.
                if (string.Equals(text, YesText, StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(text, NoText, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
