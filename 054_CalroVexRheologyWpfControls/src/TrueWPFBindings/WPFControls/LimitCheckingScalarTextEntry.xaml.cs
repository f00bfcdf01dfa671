/*
 * Shows a bound scalar value as editable text, formatting it through the selected scalar of a
 * second bound property and the application's variable preferences. When a binding pushes a new
 * value, the text box is refilled with the formatted value. While the text box has focus the
 * scalar's formatting is switched off. When focus leaves, formatting is switched back on and text
 * that does not parse as a number is replaced by the formatted value. ScalarValueOnDisplay turns
 * display text into the scalar's stored double and back, and HasError, Units and ToString report
 * the current state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Serialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using static CalroVex.Utils.MainApp;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
	/// <summary>
	/// Interaction logic for LimitCheckingScalarTextEntry.xaml
	/// </summary>
	public partial class LimitCheckingScalarTextEntry : UserControl
	{
		#region members
		/// <summary>
		/// Both dependency properties default to null, so each member checks Scalar and LimitScalar
		/// before using them.
		/// </summary>
		public static readonly
			DependencyProperty ScalarProperty =
				DependencyProperty.Register("Scalar", typeof(IValidatableScalarProperty), typeof(LimitCheckingScalarTextEntry), new PropertyMetadata(null));

		public static readonly
			DependencyProperty LimitScalarProperty = DependencyProperty.Register("LimitScalar", typeof(IScalarScalarListProperty),
			typeof(LimitCheckingScalarTextEntry), new PropertyMetadata(null));
		#endregion members

		public LimitCheckingScalarTextEntry()
		{
			this.InitializeComponent();

      this.Measure(new Size());
			this.TextBoxControl.Measure(new Size());
		}

    /// <summary>
    /// Runs when a binding updates the target and rewrites the text only when both bound properties
    /// are set; otherwise the text box keeps its old text.
    /// </summary>
    private void OnTargetUpdated(object sender, DataTransferEventArgs args)
		{
			if (this.LimitScalar != null && this.Scalar != null)
			{
				TextBoxControl.Text = LimitScalar.SelectedScalar.Format(Scalar.DoubleValue, this.Preference, null, false);
			}
		}

		#region properties
		public bool HasError
		{
			get
			{
				// A hidden control never reports an error, even when its scalar is invalid.
				return this.Scalar != null && this.Scalar.HasErrors && this.IsVisible;
			}
		}

		public IValidatableScalarProperty Scalar
		{
			get
			{
				return (IValidatableScalarProperty)this.GetValue(ScalarProperty);
			}

			set
			{
				this.SetValue(ScalarProperty, value);
			}
		}

		public IScalarScalarListProperty LimitScalar
		{
			get
			{
				return (IScalarScalarListProperty)this.GetValue(LimitScalarProperty);
			}

			set
			{
				this.SetValue(LimitScalarProperty, value);
			}
		}

		public string Units
		{
			get
			{
				// Returns an empty string instead of null when no limit scalar is bound.
				return this.LimitScalar == null ? string.Empty : this.LimitScalar.SelectedVariableCurrentUnit;
			}
		}

		public string TextBoxValue
		{
			get
			{
				return this.TextBoxControl.Text.ToString();
			}
		}

		private double _indent = 0;
		public double Indent
		{
			get
			{
				return _indent;
			}
			set
			{
				// The getter returns this stored field and does not read the margin back, so
				// setting Indent = 20 gives a Margin of (20, 0, 0, 0).
				_indent = value;
				this.TextBoxControl.Margin = new Thickness(_indent, 0, 0, 0);
			}
		}
		#endregion

		#region text box event handlers
		private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			if (this.Scalar != null)
			{
				// Formatting is switched off while the user edits; both focus-gained handlers do
				// the same.
				this.Scalar.FormatValue = false;
			}
		}

		private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// Formatting is restored only when the user control itself holds neither logical nor
			// keyboard focus.
			if (!this.IsFocused && !this.IsKeyboardFocused)
			{
				if (this.Scalar != null)
				{
					this.Scalar.FormatValue = true;
					double dblTest;

					// NumberStyles.Number accepts a sign, a decimal point, thousands separators
					// and surrounding spaces, but not an exponent, so "1e3" or "abc" is replaced
					// by the formatted scalar value.
					if (!Double.TryParse(this.TextBoxControl.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out dblTest))
					{
						// revert back to previous value if user set anything that was not a double value
						this.TextBoxControl.Text = this.ScalarValueOnDisplay;
					}
				}
			}
		}

		private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (this.Scalar != null)
			{
				this.Scalar.FormatValue = false;
			}
		}

		private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!this.IsFocused && !this.IsKeyboardFocused)
			{
				if (this.Scalar != null)
				{
					this.Scalar.FormatValue = true;
          }
			}
		}
		#endregion

        public override string ToString()
        {
            if (this.Scalar == null)
            {
                // With no bound scalar the summary text is the fixed word "Unknown".
                return "Unknown";
            }
            return this.Scalar.Value + " " + this.Scalar.Units;
        }

		#region display value property
		public string ScalarValueOnDisplay
		{
			get
			{
				// Returns "0" when no scalar is bound; otherwise it returns the value formatted
				// with the same call that OnTargetUpdated uses.
				return this.Scalar != null ? this.LimitScalar.SelectedScalar.Format(this.Scalar.DoubleValue, this.Preference, null, false) : "0";
			}

			set
			{
				double dblTest;

				// Text that does not parse, or input arriving with no bound scalar, is dropped
				// without any change; a valid number is converted from display units before it is
				// stored.
				if (this.Scalar != null && Double.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out dblTest))
				{
					this.Scalar.DoubleValue = this.LimitScalar.SelectedScalar.ConvertFromDisplay(dblTest, this.Preference, null);
				}
			}
		}
		#endregion

		#region private properties
		private IVariablePreferences Preference
		{
			get
			{
				// Preferences are looked up again on each access, so formatting follows the
				// current application settings.
				return (App as IVariablesApp).VariablesHandler.VariablePreferences;
			}
		}
		#endregion
	}
}
