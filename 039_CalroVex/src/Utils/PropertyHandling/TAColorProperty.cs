using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// A colour as shown and edited in a property grid. The grid shows the colour by name (or
    /// its components) and turns typed text back into a colour.
    /// </summary>
    [TypeConverter(typeof(TAColorPropertyConverter))]
    public class TAColorProperty
    {
        public TAColorProperty(Color color)
        {
            Color = color;
        }

        public TAColorProperty(CalroVex.CommonComponents.General.TAColor color)
            : this(color.Color)
        {
        }

        public Color Color { get; private set; }

        public override string ToString()
        {
            return TAColorPropertyConverter.ColorText(Color, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Converts an TAColorProperty to and from its text with the standard colour converter.
    /// </summary>
    public class TAColorPropertyConverter : TypeConverter
    {
        private static readonly ColorConverter s_colorConverter = new ColorConverter();

        internal static string ColorText(Color color, CultureInfo culture)
        {
            return s_colorConverter.ConvertToString(null, culture, color);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                return new TAColorProperty((Color)s_colorConverter.ConvertFromString(context, culture, text));
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            TAColorProperty property = value as TAColorProperty;
            if (property != null && destinationType == typeof(string))
            {
                return ColorText(property.Color, culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The named colours, offered in the grid's drop-down list.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var values = new System.Collections.ArrayList();
            foreach (object color in s_colorConverter.GetStandardValues(context))
            {
                values.Add(new TAColorProperty((Color)color));
            }
            return new StandardValuesCollection(values);
        }
    }
}
