using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.TmaViews.Converters
{
    /// <summary>
    /// Converts an sample shape integer to a string
    /// </summary>
    internal class SampleShapeToLocalizedText : IValueConverter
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
            // Null or any other type, including a plain int, skips the switch and returns an empty
            // string.
            if( value is SampleShapesEnum )
            {
                switch( (SampleShapesEnum)value )
                {
                    case SampleShapesEnum.Cylindrical:
                        return Resources.kTmaSampleShapeCyclindrical;                    
                    // Conical and Polygonal share the generic label, so two different combo box
                    // items can show the same text.
                    case SampleShapesEnum.Conical:
                        return Resources.kTmaSampleShapeGeneric;
                    case SampleShapesEnum.Polygonal:
                        return Resources.kTmaSampleShapeGeneric;
                    case SampleShapesEnum.Rectangular:
                        return Resources.kTmaSampleShapeRectangular;
                    case SampleShapesEnum.CenterPunchRing:
                        return Resources.kTmaSampleShapeRing;
                    case SampleShapesEnum.RoundDisk:
                        return Resources.kTmaSampleShapeRoundDisk;
                    case SampleShapesEnum.SquareDisk:
                        return Resources.kTmaSampleShapeSquareDisk;
                    case SampleShapesEnum.Tubular:
                        return Resources.kTmaSampleShapeTubular;
                    // An explicit Unknown member gets the Unknown text, while an undefined enum
                    // value returns an empty string instead.
                    case SampleShapesEnum.Unknown:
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
            // The combo box binds SelectedItem to the enum itself, so no text ever needs to be
            // converted back.
            return null;
        }
        #endregion
    }
}
