using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Provides an extension of the Textbox control in wpf where if the string for the tooltip of the textbox
    /// is not empty, it will use this tool as an override and instead of just having the value of the entry shortened
    /// it will append the tooltip text.  If no override has been defined, it will provide the same sort of behavior as
    /// the normal textbox.  This solution was used in favor of changing default textbox behavior and assuming we never
    /// wish to have the tooltip appear on the textbox.  Agrevation of events would overoccur for this scenario.
    /// </summary>
    public class TextBoxWithToolTipOverride : TextBox
    {
        public string AppendTip { get; set; }
        public string OverrideTip { get; set; }
    }

    /// <summary>
    /// Returns the visibilty of the of the control based on the logic table of the Bool Input
    /// XOR (Assume Return visibility) where: T/T => Visible;  F/F => Visible; T/F => Collapsed;  F/T => Collapsed
    /// </summary>
    public class CVisiblityFromBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string visiblityState = "Collapsed";
            // If value is true and parameter doesn't exist
            // Or value is false and paramter does ext
            // The visibility will be visible
            if ((bool)value ^ parameter != null) visiblityState = "Visible";
            return visiblityState;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string visiblityState = "Collapsed";
            if ((bool)value) visiblityState = "Visible";

            return visiblityState;
        }
    }

    /// <summary>
    /// Returns the enabled state of the control based on the the string of objects passed in the parameter
    /// thats seperated by the 'a' seperator. 
    /// </summary>
    public class CEnabledFromListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string visiblityState = "true";
            if (parameter is string)
            {
                // Entries are split on the letter 'a', so an entry that itself contains 'a' is
                // split into parts.
                string[] enabledStates = (parameter as string).Split('a');
                foreach (string enabledState in enabledStates)
                {
                    // If there is a dash translate dash to a negative sign
                    if ((enabledState.Contains("-") && 
                        value.ToString() != enabledState.Replace('-', ' ').Trim()) || value.ToString() == enabledState)
                    {
                        visiblityState = "false";
                        break;
                    }
                }
            }
            return visiblityState;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Gives back the string "false" when the value equals the parameter, and "true"
            // otherwise.
            string visibilityState = value.ToString() == parameter.ToString() ? "false" : "true";
            return visibilityState;
        }
    }

    /// <summary>
    /// Returns the enabled state of the control based on the logic table of the Bool Input
    /// XOR (Assume Return visibility) where: T/T => Enabled;  F/F => Enabled; T/F => Disabled;  F/T => Disabled
    /// </summary>
    public class CEnabledFromBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string enabledState = "false";
            // If value is true and parameter doesn't exist
            // Or value is false and paramter does exist
            // The state will be enabled
            if ((bool)value ^ parameter != null) enabledState = "true";

            return enabledState;

        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string enabledState = "false";

            if ((bool)value) enabledState = "true";

            return enabledState;
        }
    }


    /// <summary>
    /// Calculates visibility from a chosen subitem in a list that needs to be collapsed due to the 
    /// user need to overriddn extraneous list items.  It accepts the text value of the list position
    /// determines if it can be parsed as an int and compares it against the input value.  In all
    /// invalid cases, everything is shown.  itemListVisibilityFromTextConverter
    /// </summary>
    public class CVisiblityFromListPositionConverter : IValueConverter
    {
        /// <summary>
        /// This is callled when you want to collapse based upon the value is greater then and this
        /// position is specified.  You may "or" this with assigntlists but lines will probably be collapsed
        /// themselves from the routine.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string visiblityState = "Collapsed";
            int valueData;
            if (int.TryParse(value.ToString().Trim(), out valueData))
            {
                // Assume the first test is the default case
                int parameterData;
                // A dash means show values below the number; with no dash, show values above it.
                // Example: parameter "-3" shows 2, while "3" shows 4. Anything that fails to parse
                // stays collapsed.
                if (parameter.ToString().Contains("-"))
                {
                    if (int.TryParse(parameter.ToString().Replace('-', ' ').Trim(), out parameterData))
                    {
                        if (valueData < parameterData) visiblityState = "Visible";
                    }
                }
                else
                {
                    if (int.TryParse(parameter.ToString().Trim(), out parameterData))
                    {
                        if (valueData > parameterData) visiblityState = "Visible";
                    }
                }
            }
            return visiblityState;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return 0;
        }
    }

}
