using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CalroVex.VelroLio;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using System.Windows.Input;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls {
    /// <summary>
    /// Interaction logic for LimitCheckingScalarTextEntry.xaml
    /// Modified from ScalarTextEntry.xaml
    /// </summary>
    public partial class LimitCheckingScalarTextEntry : UserControl {
        /// <summary>
        /// Both properties default to null, and every member below checks Scalar or LimitScalar
        /// before use.
        /// </summary>
        public static readonly DependencyProperty ScalarProperty =
            DependencyProperty.Register("Scalar", typeof(IValidatableScalarProperty),
            typeof(LimitCheckingScalarTextEntry), new PropertyMetadata(null));
        public static readonly DependencyProperty LimitScalarProperty =
            DependencyProperty.Register("LimitScalar", typeof(IScalarScalarListProperty),
            typeof(LimitCheckingScalarTextEntry), new PropertyMetadata(null));

        private double _indent = 0d;
        public LimitCheckingScalarTextEntry() {
            InitializeComponent();
            // Measuring with an empty size at construction makes the control and its text box lay
            // out once before they are shown.
            Measure(new Size());
            TextBoxControl.Measure(new Size());
        }

        #region Event Handling

        /// <summary>
        /// Runs when the units label picks up a new unit; the text is formatted again from the
        /// scalar so that it matches.
        /// </summary>
        private void OnTargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs args) {
            
            // The text is refreshed only when both LimitScalar and Scalar are set.
            if (LimitScalar != null && Scalar != null) {
                TextBoxControl.Text = FormatDouble(Scalar.DoubleValue);
            }
        }

        #endregion


        #region  Dependency Properties

        //
        // Handles general validation in a nice way for usability, will indicate
        // to the container that there is a validation error if this data field is visible
        //
        public bool HasError {
            // A hidden field never reports an error, so collapsed entries cannot block their
            // container.
            get {
                return ((Scalar != null) &&
                    (Scalar.HasErrors) &&
                    (this.IsVisible));
            }
        }

        //
        // Scalar
        //
        public IValidatableScalarProperty Scalar {
            get { return (IValidatableScalarProperty)GetValue(ScalarProperty); }
            set { this.SetValue(ScalarProperty, value); }
        }
        public IScalarScalarListProperty LimitScalar {
            get { return (IScalarScalarListProperty)GetValue(LimitScalarProperty); }
            set { this.SetValue(LimitScalarProperty, value); }
        }

        //
        // Units, used for display
        // This should be the display of LimitScalar.SelectedVariableCurrentUnit
        // given that we will strip the name from the limit scalar (to conform with
        // how current code is structured
        //
        public string Units {
            get {
                return (this.LimitScalar == null) ? string.Empty : this.LimitScalar.SelectedVariableCurrentUnit;
            }
        }

        public string TextBoxValue {
            get {
                return TextBoxControl.Text.ToString();
            }
        }
        #endregion

        //This is used to add indentation.  Setting the value of this property will increase
        //the left margin of the textbox that is passed in
        public double Indent {
            get {
                return _indent;
            }

            set {
                _indent = value;
                TextBoxControl.Margin = new Thickness(_indent, 0, 0, 0);
            }
        }


        //
        // PROCESS FORMAT TOGGLING BASED ON FOCUS, SEE COMMENT ON 
        // THIS PROCESS IN THE FUNCTION BELOW

        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e) {
            if (Scalar != null) {
                //turn off format while we are in the box
                Scalar.FormatValue = false;
            }
        }

        private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e) {
            // Focus may move to another part of this control; formatting is restored only once
            // focus has left the whole control.
            if ((!IsFocused) && (!IsKeyboardFocused)) {	// Only update source when focus has left the entire control, or changed location for sure
                if (Scalar != null) {
                    Scalar.FormatValue = true;
                    double value;
                    // Reset to properly formatted values if text should be allowed
                    if (!Double.TryParse(TextBoxControl.Text, System.Globalization.NumberStyles.Number,
                        System.Globalization.CultureInfo.CurrentCulture, out value)) {
                        // Text that does not parse in the current culture is replaced with the
                        // scalar's formatted value, and the scalar stays unchanged.
                        TextBoxControl.Text = ScalarValueOnDisplay;
                    }
                }
            }
        }

        private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            if (Scalar != null) {
                //turn off format while we are in the box
                Scalar.FormatValue = false;
            }
        }

        private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            if ((!IsFocused) && (!IsKeyboardFocused)) {	// Only update source when focus has left the entire control, or changed location for sure
                if (Scalar != null) {
                    Scalar.FormatValue = true;
                }
            }
        }

        public override string ToString() {
            if (Scalar == null) {
                return ("Unknown");
            }

            // Gives the raw scalar value and its units, not the text in the box.
            return Scalar.Value + " " + Scalar.Units;
        }

        public string ScalarValueOnDisplay {
            get {
                // Shows "0" when no scalar is bound.
                return (Scalar != null) ? FormatDouble(Scalar.DoubleValue) : "0";
            }
            set {
                Double parsedDoubleValue;
                // Text that does not parse, and text given while Scalar is null, is dropped
                // without an error.
                if ((null != Scalar) && (Double.TryParse(value, System.Globalization.NumberStyles.Number,
                    System.Globalization.CultureInfo.CurrentCulture, out parsedDoubleValue))) {
                    Scalar.DoubleValue = parsedDoubleValue;
                }
            }
        }


        /// <summary>
        /// Gets the preferences service for the platform
        /// </summary>
        private IVariablePreferences Preference {
            get {
                return (CalroVex.Utils.MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            }

        }

        //This formats the double value
        private string FormatDouble(double value) {
            // Whole numbers keep one decimal place, so 5 shows as "5.0"; any other value uses
            // general format, so 2.5 shows as "2.5".
            if (value == Math.Truncate(value)) {	// Is number an integer
                return value.ToString("0.0");
            }

            return value.ToString("G");
        }
    }
}
