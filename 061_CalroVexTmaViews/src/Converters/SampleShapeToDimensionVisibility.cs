using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViews.Converters
{
    /// <summary>
    /// Maps sample shape and parameter slot (Param1 / Param2 / Param3) to Visible/Collapsed
    /// based on <see cref="TmaSampleDimensionLabels"/>.
    /// </summary>
    internal class SampleShapeToDimensionVisibility : IValueConverter
    {
        /// <summary>
        /// Whether the parameter label and entry should be visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-enum value, null included, collapses the row, so the label, entry and unit are
            // all hidden until a shape is set.
            if (value is SampleShapesEnum shapeVisibility)
            {
                // A ConverterParameter other than the exact strings Param1 to Param3, with
                // matching case, also collapses the row.
                if (TrySlot(parameter, out int slot))
                {
                    // The shared label table decides visibility, so the label, entry and unit for
                    // a slot appear or hide together with the other two converters that read it.
                    bool vis = TmaSampleDimensionLabels.IsParamVisible(shapeVisibility, slot);
                    return vis ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Parses the <see cref="TmaSampleInfo"/> parameter to determine which parameter which which (Param1, Param2, Param3)
        /// we should return a visibility of visible or collapsed.
        /// </summary>
        /// <param name="parameter">The string that equates to which parameter grid is being discussed, Param1, Param2, Param3 </param>
        /// <param name="slot">Layout slot 1.. 3 </param>
        /// <returns>
        ///  A bool indicating true if the slot value matches basically Param1, Param2, Param3
        /// </returns>
        private static bool TrySlot(object parameter, out int slot)
        {
            // The slot is 0 on every failure path, and the callers only use it when the method
            // returns true.
            slot = 0;
            if (!(parameter is string s))
            {
                return false;
            }

            // The comparison is ordinal and case-sensitive; "param1" is rejected.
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
            // Visibility is one-way and is never converted back.
            return null;
        }
    }
}
