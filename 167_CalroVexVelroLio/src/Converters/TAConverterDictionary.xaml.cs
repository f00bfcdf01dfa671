/*
 * A resource dictionary whose converters come from its XAML. PropertyValue, defined alongside it,
 * turns any object into a list of GenericPropertyWrapper items, one for each property found by
 * GetProperties, so a view can list and edit them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Reflection;

namespace CalroVex.VelroLio.Converters
{
    public partial class TAConverterDictionary : ResourceDictionary
    {
        #region Constructor

        public TAConverterDictionary()
        {
            this.InitializeComponent();
        }

        #endregion
    }

    class PropertyValue : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns a lazy query. Each enumeration by the binding creates new wrappers over the
        /// object's public properties.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;
            return from p in value.GetType().GetProperties()
                   select new GenericPropertyWrapper(p, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // DoNothing leaves the source value unchanged.
            return Binding.DoNothing;
        }

        #endregion
    }
}
