using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.VelroLio.Controls {
    /// <summary>
    /// Interaction logic for ScalarEntryGridEditNoIndices.xaml
    /// </summary>
    public partial class ScalarEntryGridEditNoIndices : UserControl, IScalarTextBox {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarEntryGridEditNoIndices"/> class.
        /// </summary>
        public ScalarEntryGridEditNoIndices () {
            InitializeComponent();
        }

        #region --------- Dependency Properties ------------

        /// <summary>
        /// Gets or sets the list scalar.
        /// </summary>
        public IScalarDoubleListProperty ListScalar {
            get { return (IScalarDoubleListProperty) GetValue(ListScalarProperty); }
            set { SetValue(ListScalarProperty, value); }
        }
        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty ListScalarProperty =
            DependencyProperty.Register("ListScalar", typeof (IScalarDoubleListProperty), typeof (ScalarEntryGridEditNoIndices), new PropertyMetadata());


        #endregion
        #region ------------ Event Handlers ---------------

        /// <summary>
        /// Handles the GotFocus event of the NumericTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void NumericTextBox_GotFocus (object sender, RoutedEventArgs e) {
            TextBox textbox = sender as TextBox;
            if ( textbox == null || textbox.DataContext == null || !( textbox.DataContext is IValidatableScalarProperty ) ) { return; }
            (textbox.DataContext as IValidatableScalarProperty).FormatValue = false;
        }


        /// <summary>
        /// Handles the LostFocus event of the NumericTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void NumericTextBox_LostFocus (object sender, RoutedEventArgs e) {
            // Formatting is turned back on only when neither this control nor a child keeps focus.
            if ( IsFocused || IsKeyboardFocused ) { return; }
            TextBox textbox = sender as TextBox;
            if ( textbox == null || textbox.DataContext == null || !( textbox.DataContext is IValidatableScalarProperty ) ) { return; }
            (textbox.DataContext as IValidatableScalarProperty).FormatValue = true;
        }


        /// <summary>
        /// Handles the GotKeyboardFocus event of the NumericTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        private void NumericTextBox_GotKeyboardFocus (object sender, KeyboardFocusChangedEventArgs e) {
            TextBox textbox = sender as TextBox;
            if ( textbox == null || textbox.DataContext == null || !( textbox.DataContext is IValidatableScalarProperty ) ) { return; }
            (textbox.DataContext as IValidatableScalarProperty).FormatValue = false;
        }

        /// <summary>
        /// Handles the LostKeyboardFocus event of the NumericTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        private void NumericTextBox_LostKeyboardFocus (object sender, KeyboardFocusChangedEventArgs e) {
            // Mirrors the LostFocus check, since the two focus events are raised separately.
            if ( IsFocused || IsKeyboardFocused ) { return; }
            TextBox textbox = sender as TextBox;
            if ( textbox == null || textbox.DataContext == null || !( textbox.DataContext is IValidatableScalarProperty ) ) { return; }
            (textbox.DataContext as IValidatableScalarProperty).FormatValue = true;
        }

        #endregion

        #region IScalarTextBox Members

        /// <summary>
        /// Gets a value indicating whether this instance has error.
        /// </summary>
        public bool HasError {
            get {
                return IsVisible && HasErrorIgnoreVisibility;
            }
        }

        /// <summary>
        /// Gets the has error ignore visibility.
        /// </summary>
        /// <returns></returns>
        public bool HasErrorIgnoreVisibility {
            get {
                // OfType skips rows that are not validatable, so these rows can neither raise nor
                // hide an error.
                foreach ( IValidatableScalarProperty item in DataGrid.ItemsSource.OfType<IValidatableScalarProperty>() ) {
                    if ( item.HasErrors ) { return true; }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public  string  Text {
            get {
                // The stored Text wins once it holds something other than the empty default; until
                // then the name of the first validatable row is used.
                if ( (string) GetValue(TextProperty) == String.Empty ) {
                    // The loop returns on its first item, so only the first row's name is ever
                    // used; with no such rows the empty stored value is returned.
                    foreach ( IValidatableScalarProperty item in DataGrid.ItemsSource.OfType<IValidatableScalarProperty>() ) {
                        return((item as IValidatableScalarProperty).Variable.Name);
                    }
                }
                return (string) GetValue(TextProperty);
            }
            set { SetValue(TextProperty, value); }
        }


        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof (string), typeof (ScalarEntryGridEditNoIndices), new PropertyMetadata(String.Empty));


        #endregion
    }
}
