using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.TmaViews.Converters
{
    /// <summary>
    /// Converts an sample shape integer to a string for the sample dimension parameter
    /// </summary>
    internal class SampleShapeToDimensionUnits : IValueConverter
    {
        #region IValueConverter implementation
        /// <summary>
        /// Converts an sample shape integer to a string for the sample dimension parameter
        /// </summary>
        /// <param name="value">sample shape</param>
        /// <param name="targetType">string</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>the Name for the sample shape value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If the value is not a shape, or the slot parameter is not recognized, the unit label
            // shows an empty string.
            if (value is SampleShapesEnum shapeUnits)
            {
                if (TrySlot(parameter, out int slot))
                {
                    // The units come from the same table as the display name and the visibility,
                    // so they stay in step for the same shape and slot.
                    return TmaSampleDimensionLabels.GetUnits(shapeUnits, slot);   
                }                                
            }
            return "";
        }        

        /// <summary>
        /// Parses the <see cref="TmaSampleInfo"/> parameter to determine which parameter value was requested (Param1, Param2, Param3)
        /// </summary>
        /// <param name="parameter">The string that equates to which parameter grid is being discussed, Param1, Param2, Param3 </param>
        /// <param name="slot">Layout slot 1.. 3 </param>
        /// <returns>
        ///  A bool indicating true if the slot value matches basically Param1, Param2, Param3
        /// </returns>
        private static bool TrySlot(object parameter, out int slot)
        {
            // This is identical to the slot parser in the visibility and text converters, so an
            // accepted parameter name has to be changed in all three.
            slot = 0;
            if (!(parameter is string s))
            {
                return false;
            }

            // Only the exact strings Param1, Param2 and Param3 are accepted, and the match is
            // case-sensitive.
            switch (s)
            {
                case "Param1":
                    slot = 1;
                    return true;
                case "Param2":
                    slot = 2;
                    return true;
                case "Param3":
                    slot = 3;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Converts the text back to the resource object (ResourceObject)
        /// </summary>
        /// <param name="value">the Name for the channel resource</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>null</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Units are display only and are never converted back.
            return null;
        }
        #endregion
    }
}
