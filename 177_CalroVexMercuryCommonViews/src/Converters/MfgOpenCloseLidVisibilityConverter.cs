using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalroVex.MercuryCommonViews.Converters
{
    /// <summary>
    /// Converter for the Manufacturing supports toolbar.
    /// Hide OpenCloseLid option for Mercury Coin Cell Version.
    /// </summary>
    public class MfgOpenCloseLidVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Optional ConverterParameter that holds the autosampler-online flag.
        /// Used by drawers that expose OpenCloseLid but only when the AS-3 is online.
        /// </summary>
        public const string RequireAutosamplerOnlineParameter = "RequireAutosamplerOnline";

        /// <summary>
        /// The first value is the coin-cell flag. An optional second value is the
        /// autosampler-online flag, which is read only when the parameter asks for it.
        /// </summary>
        public object Convert(object[] values, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A missing or non-bool first value hides the item, so it stays collapsed until the
            // flag is known.
            if (values == null || values.Length < 1 || !(values[0] is bool isCoinCell))
            {
                return Visibility.Collapsed;
            }

            var isVisible = IsLidOptionVisible(isCoinCell, values, parameter);

            return isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// One-way converter; nothing is written back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Decides whether the OpenCloseLid menu item should be visible.
        /// The option is hidden on Coin Cell instruments and, when requested, is shown only when the
        /// Autosampler (AS-3) is reported online.
        /// </summary>
        internal static bool IsLidOptionVisible(bool isCoinCell, object[] values, object parameter)
        {
            if (isCoinCell)
            {
                return false;
            }

            if (!RequiresAutosamplerOnline(parameter))
            {
                return true;
            }

            // A missing or non-bool second value counts as offline, so the item stays hidden until
            // the autosampler is reported online.
            var isAutosamplerOnline = false;
            if (values.Length >= 2 && values[1] is bool autosamplerOnline)
            {
                isAutosamplerOnline = autosamplerOnline;
            }

            return isAutosamplerOnline;
        }

        /// <summary>
        /// Matching ignores case, so "requireautosampleronline" in XAML also turns the check on.
        /// </summary>
        private static bool RequiresAutosamplerOnline(object parameter)
        {
            return string.Equals(
                parameter as string,
                RequireAutosamplerOnlineParameter,
                StringComparison.OrdinalIgnoreCase);
        }
    }
}
