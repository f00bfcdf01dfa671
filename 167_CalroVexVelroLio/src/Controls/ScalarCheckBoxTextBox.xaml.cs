/*
 * Pairs a check box with a scalar value entry that is validated through the
 * IValidatableScalarProperty held in ScalarTextBox. The focus handlers turn that scalar's
 * FormatValue off while the user edits and back on once this control no longer holds focus. Error
 * state comes from the scalar's HasErrors, optionally gated on visibility. ToString reports the
 * check state, and adds the entered value and units only when checked.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.VelroLio.Controls
{
	/// <summary>
	/// Interaction logic for ScalarCheckBoxTextBox.xaml
	/// </summary>
	public partial class ScalarCheckBoxTextBox : UserControl, IScalarTextBox
	{
		public ScalarCheckBoxTextBox()
		{
			InitializeComponent();
		}


		public bool CheckBoxIsChecked
		{
			get { return (bool)GetValue(CheckBoxIsCheckedProperty); }
			set { SetValue(CheckBoxIsCheckedProperty, value); }
		}


		public IValidatableScalarProperty ScalarTextBox
		{
			get { return (IValidatableScalarProperty)GetValue(ScalarTextBoxProperty); }
			set { SetValue(ScalarTextBoxProperty, value); }
		}


		public string TextBoxLabelText
		{
			get { return (string)GetValue(TextBoxLabelTextProperty); }
			set { SetValue(TextBoxLabelTextProperty, value); }
		}


		/// <summary>
		/// Backed by CheckBoxTextProperty, which is registered under the name "Text", so bindings
		/// and styles refer to it as Text.
		/// </summary>
		public string Text
		{
			get { return (string)GetValue(CheckBoxTextProperty); }
			set { SetValue(CheckBoxTextProperty, value); }
		}


		public bool HasError
		{
			get
			{
				// A hidden control reports no error even when its scalar has errors, and
				// HasErrorIgnoreVisibility below drops that condition; a null scalar also counts
				// as no error.
				return ScalarTextBox != null && ScalarTextBox.HasErrors && IsVisible;
			}
		}

		public bool HasErrorIgnoreVisibility
		{
			get
			{
				return ScalarTextBox != null && ScalarTextBox.HasErrors;
			}
		}


		public static readonly DependencyProperty TextBoxLabelTextProperty = DependencyProperty.Register("TextBoxLabelText", typeof(string), typeof(ScalarCheckBoxTextBox), new PropertyMetadata(string.Empty));
		public static readonly DependencyProperty CheckBoxTextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ScalarCheckBoxTextBox), new PropertyMetadata(string.Empty));
		public static readonly DependencyProperty CheckBoxIsCheckedProperty = DependencyProperty.Register("CheckBoxIsChecked", typeof(bool), typeof(ScalarCheckBoxTextBox), new PropertyMetadata(false));
		/// <summary>
		/// With no default metadata, ScalarTextBox is null until set, which is why each handler and
		/// error check tests it for null first.
		/// </summary>
		public static readonly DependencyProperty ScalarTextBoxProperty = DependencyProperty.Register("ScalarTextBox", typeof(IValidatableScalarProperty), typeof(ScalarCheckBoxTextBox));


		#region Event Handlers

		/// <summary>
		/// User has entered field, so show the value text devoid of unit symbols.
		/// </summary>
		private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			if (ScalarTextBox != null)
			{
				ScalarTextBox.FormatValue = false;
			}
		}


		/// <summary>
		/// User has left field, so show the value text with unit symbols.
		/// </summary>
		private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// The test is on this control rather than the sender, so formatting is restored only
			// when this control itself holds neither focus nor keyboard focus.
			if (!IsFocused && !IsKeyboardFocused && ScalarTextBox != null)
			{
				ScalarTextBox.FormatValue = true;
			}
		}


		/// <summary>
		/// User has entered field by keyboard, so show the value text devoid of unit symbols.
		/// </summary>
		private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (ScalarTextBox != null)
			{
				ScalarTextBox.FormatValue = false;
			}
		}


		/// <summary>
		/// User has left field, so show the value text with unit symbols.
		/// </summary>
		private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!IsFocused && !IsKeyboardFocused && ScalarTextBox != null)
			{
				ScalarTextBox.FormatValue = true;
			}
		}


		#endregion


		#region Overrides


		public override string ToString()
		{
			var sb = new StringBuilder();
			if (CheckBoxIsChecked)
			{
				// For example, Text "Limit", entry "5" and units "mm" give "Limit: True: 5 mm";
				// when unchecked the result is "Limit: False" and the entry is not read.
				sb.Append(Text + ": True: " + CheckTrueTextBox.Text + " " + UnitsLabel.Content);
			}
			else
			{
				sb.Append(Text + ": False");
			}
			return sb.ToString();
		}


		#endregion
	}
}
