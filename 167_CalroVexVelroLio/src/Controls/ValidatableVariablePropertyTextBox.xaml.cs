/*
 * Wraps an entry for an IValidatableVariableProperty. The focus handlers switch its FormatValue
 * off while the user edits and back on when this control loses focus. HasError mirrors the
 * property's HasErrors, and ToString prints the value with its units.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.VelroLio.Controls
{
	public partial class ValidatableVariablePropertyTextBox : UserControl, IValidatablePropertyTextBox
	{
		public ValidatableVariablePropertyTextBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The static field name differs from the registered name "ValidatableVariable", which is
		/// the name bindings use; with no default metadata, the value starts null.
		/// </summary>
		public static readonly DependencyProperty ValidatableVariableInternalProperty =
			DependencyProperty.Register("ValidatableVariable", typeof(IValidatableVariableProperty), typeof(ValidatableVariablePropertyTextBox));
		public bool HasError
		{
			get
			{
				return ValidatableVariable != null && ValidatableVariable.HasErrors;
			}
		}

		public IValidatableVariableProperty ValidatableVariable
		{
			get { return (IValidatableVariableProperty)GetValue(ValidatableVariableInternalProperty); }
			set { SetValue(ValidatableVariableInternalProperty, value); }
		}

		private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			if (ValidatableVariable != null)
			{
				ValidatableVariable.FormatValue = false;
			}
		}

		private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			if (!IsFocused && !IsKeyboardFocused && ValidatableVariable != null)
			{
				ValidatableVariable.FormatValue = true;
			}
		}

		private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (ValidatableVariable != null)
			{
				ValidatableVariable.FormatValue = false;
			}
		}

		private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!IsFocused && !IsKeyboardFocused && ValidatableVariable != null)
			{
				ValidatableVariable.FormatValue = true;
			}
		}

		public override string ToString()
		{
			if (ValidatableVariable == null)
			{
				// Returned as it stands, leading space included, when no property is set.
				return " Uknown";
			}
			// For example, a Value of "12" with Units "V" gives "12 V".
			return ValidatableVariable.Value + " " + ValidatableVariable.Units;
		}
	}
}
