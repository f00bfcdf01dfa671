/*
 * Converts enum values to and from localized display strings for the property grid. ConvertTo and
 * ConvertFrom both go through GetLocalizedName, so the text the grid shows parses back to the same
 * value. Anything not matched falls back to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// Shows the values of an enum in the property grid by their localized names, read from a
    /// resource manager under the key "EnumTypeName_ValueName"; a value without a resource shows
    /// its own name.
    /// </summary>
    public class LocalizedEnumConverter : EnumConverter
    {
        private readonly ResourceManager _resourceManager;
        private readonly CultureInfo _resourceCulture;

        public LocalizedEnumConverter(Type type, ResourceManager resourceManager, CultureInfo resourceCulture)
            : base(type)
        {
            _resourceManager = resourceManager;
            _resourceCulture = resourceCulture;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
            {
                return GetLocalizedName(value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                // Each value's localized name is compared case-sensitively under current-culture
                // rules, and the first match wins, so two values sharing a text both parse to the
                // first. Text matching none goes to the base converter, which accepts member
                // names.
                foreach (object enumValue in Enum.GetValues(EnumType))
                {
                    if (string.Equals(GetLocalizedName(enumValue), text, StringComparison.CurrentCulture))
                    {
                        return enumValue;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        private string GetLocalizedName(object value)
        {
            string name = Enum.GetName(EnumType, value);
            // A value without a named member, such as a combination of flags or an undefined
            // number, shows its ToString text.
            if (name == null)
            {
                return value.ToString();
            }
            // The key is the enum's short type name plus the member name, for example Color_Red.
            string localized = _resourceManager != null
                ? _resourceManager.GetString(EnumType.Name + "_" + name, _resourceCulture)
                : null;
            return localized ?? name;
        }
    }
}
