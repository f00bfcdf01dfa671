using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.VelroLio.Controls {
    /// <summary>
    /// Interaction logic for ScalarEntryGridEdit.xaml
    /// </summary>
    public partial class ScalarEntryGridEdit : UserControl, IScalarTextBox {
        private string _scalar = String.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarEntryGridEdit"/> class.
        /// </summary>
        public ScalarEntryGridEdit () {
            InitializeComponent();
        }

        #region --------- Properties ------------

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
            DependencyProperty.Register("ListScalar", typeof (IScalarDoubleListProperty), typeof (ScalarEntryGridEdit),
                new PropertyMetadata(null, OnListScalarChanged));

        /// <summary>
        /// Gets or sets the grid's scalar settings; a list scalar given here is handed on to ListScalar.
        /// </summary>
        public object Settings {
            get { return GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register("Settings", typeof (object), typeof (ScalarEntryGridEdit),
                new PropertyMetadata(null, OnSettingsChanged));

        private static void OnSettingsChanged (DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if ( e.NewValue is IScalarDoubleListProperty listScalar ) {
                (d as ScalarEntryGridEdit).ListScalar = listScalar;
            }
        }

        /// <summary>
        /// Called when [list scalar changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnListScalarChanged (DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as ScalarEntryGridEdit).OnListScalarChanged(e);
        }

        /// <summary>
        /// Called when [list scalar changed].
        /// </summary>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnListScalarChanged (DependencyPropertyChangedEventArgs e) {
            var newScalarList = (IScalarDoubleListProperty) e.NewValue;

            // Clearing ListScalar raises this callback with a null new value; there is nothing to
            // limit then.
            if ( newScalarList == null ) {
                return;
            }
            // Int32.MaxValue is the registered default and means no limit, so a new list is left
            // alone until MaxValues is set to something smaller.
            if ( MaxValues == Int32.MaxValue ) {
                return;
            }

            // The list is told one less than MaxValues, so a MaxValues of 5 passes 4 to
            // SetMaxValues; the shown code does not say what that argument means to the list.
            newScalarList.SetMaxValues(MaxValues - 1);
        }

        /// <summary>
        /// Gets or sets the units.
        /// </summary>
        public string Units {
            get { return (string) GetValue(UnitsProperty); }
            set { SetValue(UnitsProperty, value); }
        }

        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty UnitsProperty =
            DependencyProperty.Register("Units", typeof (string), typeof (ScalarEntryGridEdit), new PropertyMetadata(String.Empty));

        /// <summary>
        /// Gets the maximum number of values allowed to be in the list.
        /// </summary>
        public int MaxValues {
            get { return (int) GetValue(MaxValuesProperty); }
            set { SetValue(MaxValuesProperty, value); }
        }
        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxValuesProperty =
            DependencyProperty.Register("MaxValues", typeof (int), typeof (ScalarEntryGridEdit), new PropertyMetadata(Int32.MaxValue, OnMaxValuesChanged));

        /// <summary>
        /// Called when [maximum values changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnMaxValuesChanged (DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as ScalarEntryGridEdit).OnMaxValuesChanged(e);
        }

        /// <summary>
        /// Called when [maximum values changed].
        /// </summary>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnMaxValuesChanged (DependencyPropertyChangedEventArgs e) {
            // MaxValues can be set from XAML before ListScalar is bound; the limit is then applied
            // later by OnListScalarChanged.
            if ( ListScalar == null ) { return; }

            var maxValue = (int) e.NewValue;
            // Same one-less rule as OnListScalarChanged, so both paths give the list the same
            // number, for example 10 becomes 9.
            ListScalar.SetMaxValues(maxValue - 1);
        }

        /// <summary>
        /// Gets or sets the index offset.
        /// </summary>
        public int IndexOffset {
            get { return (int) GetValue(IndexOffsetProperty); }
            set { SetValue(IndexOffsetProperty, value); }
        }
        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty IndexOffsetProperty =
            DependencyProperty.Register("IndexOffset", typeof (int), typeof (ScalarEntryGridEdit), new PropertyMetadata(0));

        #endregion

        #region ------------ Event Handlers ---------------

        /// <summary>
        /// Handles the GotFocus event of the NumericTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void NumericTextBox_GotFocus (object sender, RoutedEventArgs e) {
            TextBox textbox = sender as TextBox;
            // Only items that implement IValidatableScalarProperty have a FormatValue switch;
            // other data contexts are ignored.
            if ( textbox == null || textbox.DataContext == null || !( textbox.DataContext is IValidatableScalarProperty ) ) { return; }
            (textbox.DataContext as IValidatableScalarProperty).FormatValue = false;
        }


        /// <summary>
        /// Handles the LostFocus event of the NumericTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void NumericTextBox_LostFocus (object sender, RoutedEventArgs e) {
            // When focus moves to this control itself the value stays unformatted; formatting is
            // restored only once focus has left the control.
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
            // Same check as the LostFocus handler, because keyboard focus and logical focus are
            // raised as separate events and either may arrive last.
            if ( IsFocused || IsKeyboardFocused ) { return; }

            TextBox textbox = sender as TextBox;
            if ( textbox == null || textbox.DataContext == null || !( textbox.DataContext is IValidatableScalarProperty ) ) { return; }

            (textbox.DataContext as IValidatableScalarProperty).FormatValue = true;
        }

        #endregion


        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>    A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString () {
            StringBuilder sb = new StringBuilder();

            // ListScalar must be set before this is called, or this line throws.
            sb.Append("Discrete (" + ListScalar.Units + ")");
            foreach ( IValidatableScalarProperty scalarValue in ListScalar.DoubleValues ) {
                sb.AppendLine();
                // The positions are 1-based, so the first value is written as "1: value".
                sb.Append(string.Format("\t{0}: {1}",
                    ( ListScalar.DoubleValues.IndexOf(scalarValue) + 1 ),
                    scalarValue.Value));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow add remove].
        /// </summary>
        /// <value><c>true</c> if [allow add remove]; otherwise, <c>false</c>.</value>
        public bool AllowAddRemove {
            get { return (bool) GetValue(AllowAddRemoveProperty); }
            set { SetValue(AllowAddRemoveProperty, value); }
        }
        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowAddRemoveProperty =
            DependencyProperty.Register("AllowAddRemove", typeof (bool), typeof (ScalarEntryGridEdit), new PropertyMetadata(true));


        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text {
            get {
                // The name of the first validatable row is returned whenever one exists, so a
                // value set through the Text property shows only while the grid has no such rows.
                foreach ( object item in DataGrid.ItemsSource ) {
                    if ( item is IValidatableScalarProperty ) {
                        return ( ( item as IValidatableScalarProperty ) ) .Variable.Name;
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
            DependencyProperty.Register("Text", typeof (string), typeof (ScalarEntryGridEdit), new PropertyMetadata(String.Empty));

        #region IScalarTextBox Members

        /// <summary>
        /// Gets a value indicating whether this instance has error.
        /// </summary>
        public bool HasError {
            get {
                // A hidden control never reports an error, so an invalid value in a collapsed grid
                // does not block the caller.
                return IsVisible && HasErrorIgnoreVisibility;
            }
        }

        /// <summary>
        /// Gets the has error ignore visibility.
        /// </summary>
        /// <returns></returns>
        public bool HasErrorIgnoreVisibility {
            get {
                // True as soon as any one row has errors; an empty grid reports no error.
                foreach ( object item in DataGrid.ItemsSource ) {
                    if ( item is IValidatableScalarProperty ) {
                        if ( ( item as IValidatableScalarProperty ).HasErrors ) { return true; }
                    }
                }
                return false;
            }
        }
        #endregion
    }
}
