using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.Validators;
using System.Windows.Input;

namespace CalroVex.VelroLio.Controls
{
	/// <summary>
	/// Interaction logic for ValidatablePropertyTextBox.xaml
	/// </summary>
	public partial class ValidatablePropertyTextBox : UserControl, IValidatablePropertyTextBox
	{

		/// <summary>
		/// False while no property is bound, so an unbound control never reports an error.
		/// </summary>
		public bool HasError 
		{
			get
			{
				return ValidatableProperty != null && ValidatableProperty.HasErrors;
			}
		}
		public IValidatableProperty ValidatableProperty
		{
			get { return (IValidatableProperty)GetValue(ValidatablePropertyProperty); }
			set { SetValue(ValidatablePropertyProperty, value); }
		}
		
		/// <summary>
		/// The registered name must match the CLR property name for XAML bindings to resolve.
		/// </summary>
		public static readonly DependencyProperty ValidatablePropertyProperty 	= DependencyProperty.Register("ValidatableProperty", typeof(IValidatableProperty), typeof(ValidatablePropertyTextBox));

		
		public ValidatablePropertyTextBox()
		{
			InitializeComponent();
		}
		
		
		#region Event Handlers
		
		
		/// <summary>
		/// User has entered field, so show the value text devoid of unit symbols.
		/// </summary>
		private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			if (ValidatableProperty != null)
			{
				ValidatableProperty.FormatValue = false;
			}
		}
		
		
		/// <summary>
		/// User has left field, so show the value text with unit symbols.
		/// </summary>
		private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// Formatting is restored only when neither this control nor its keyboard target still
			// holds focus.
			if (!IsFocused && !IsKeyboardFocused && ValidatableProperty != null)
			{
				ValidatableProperty.FormatValue = true;
			}
		}
		
		
		/// <summary>
		/// User has entered field by keyboard, so show the value text devoid of unit symbols.
		/// </summary>
		private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (ValidatableProperty != null)
			{
				ValidatableProperty.FormatValue = false;
			}
		}
		
		
		/// <summary>
		/// User has left field, so show the value text with unit symbols.
		/// </summary>
		private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!IsFocused && !IsKeyboardFocused && ValidatableProperty != null)
			{
				ValidatableProperty.FormatValue = true;
			}
		}
		
		
		#endregion
		
		
		#region Overrides
		
		
		public override string ToString()
		{
			if (ValidatableProperty == null)
			{
				return " Uknown";
			}
			// Unlike the variable version, no units are appended here; Value is returned as it
			// stands.
			return ValidatableProperty.Value;
		}
		
		
		#endregion
	}
}
