using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.TmaViews.Converters
{
    /// <summary>
    /// Converts an sample shape integer to a string
    /// </summary>
    internal class SampleShapeIntToText : IValueConverter
    {
        #region IValueConverter implementation
        /// <summary>
        /// Converts an sample shape integer to a string
        /// </summary>
        /// <param name="value">sample shape</param>
        /// <param name="targetType">string</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>the Name for the sample shape value</returns>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Only a boxed Int32 is accepted; a long, a string or a SampleShapesEnum value falls
            // through to the empty string.
            if( value != null && value is Int32 )
            {
                // The indices 0 to 8 follow the same order as the cases in
                // SampleShapeToLocalizedText, so both converters give the same label for the same
                // shape.
                int chanIndex = (int)value;
                switch( chanIndex )
                {
                    case 0:
                        return Resources.kTmaSampleShapeCyclindrical;                    
                    // Index 1 and index 2 both show the generic shape label, so the text cannot
                    // tell them apart.
                    case 1:
                        return Resources.kTmaSampleShapeGeneric;
                    case 2:
                        return Resources.kTmaSampleShapeGeneric;
                    case 3:
                        return Resources.kTmaSampleShapeRectangular;
                    case 4:
                        return Resources.kTmaSampleShapeRing;
                    case 5:
                        return Resources.kTmaSampleShapeRoundDisk;
                    case 6:
                        return Resources.kTmaSampleShapeSquareDisk;
                    case 7:
                        return Resources.kTmaSampleShapeTubular;
                    // Index 8 shows the localized Unknown text, but negative values and values
                    // above 8 show an empty string instead.
                    case 8:
                        return Resources.Unknown;
                }
            }
            return "";
        }

        /// <summary>
        /// Converts the text back to the resource object (ResourceObject)
        /// </summary>
        /// <param name="value">the Name for the channel resource</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>null</returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // One-way only; the label cannot be turned back into an index.
            return null;
        }
        #endregion
    }
}
