using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.TmaViews.Converters
{
    /// <summary>
    /// Converts an sample shape integer to a string for the sample dimension parameter
    /// </summary>
    internal class SampleShapeToDimensionText : IValueConverter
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
            // For a non-shape value or an unknown slot, the label is left empty instead of being
            // hidden; hiding it is the visibility converter's job.
            if (value is SampleShapesEnum shape)
            {
                if (TrySlot(parameter, out int slot))
                {
                    // The XAML shown only binds Param1, but slots 2 and 3 are also resolved here.
                    return TmaSampleDimensionLabels.GetDisplayName(shape, slot);                   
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
            // This parse must stay the same as the copies in the units and visibility converters.
            slot = 0;
            if (!(parameter is string s))
            {
                return false;
            }

            // Matching is exact and case-sensitive; any other string yields false with slot 0.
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
            // The dimension name is display only and is never converted back.
            return null;
        }
        #endregion
    }
}
