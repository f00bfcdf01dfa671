using System;
using System.Windows.Forms;
using System.ComponentModel;

using CalroVex.CommonComponents.General;
using Res = CalroVex.CommonComponents.Graph.Properties.Resources;
using CalroVex.CommonComponents.Variables;
using System.Globalization;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Validates values for text boxes.
	/// </summary>
	internal abstract class ControlValidator
	{
		/// <summary>
		/// The private constructor on an abstract class means no instance or subclass can be made
		/// outside this type. It is only a holder for static helpers.
		/// </summary>
		private ControlValidator()
		{
		}

		/// <summary>
		/// Validates a text box.
		/// </summary>
		/// <param name="control">Text Box.</param>
		/// <param name="e">event.</param>
		/// <param name="initializing">Skips validation if true.</param>
		/// <param name="errorProvider">Error provider.</param>
		public static void ValidateDouble(TextBox control, CancelEventArgs e, bool initializing, ErrorProvider errorProvider)
		{
			// While the dialog is still being filled in, nothing is checked and any error icon
			// already set is left unchanged.
			if(initializing)
			{
			}
			else
			{
				// A null error text clears the icon, so a valid entry removes an earlier error.
				string errorText = null;
				double result;

				// Parsing uses the current culture, so the decimal separator follows the user's
				// regional settings. Empty text fails.
				if(!double.TryParse(control.Text, out result))
				{
					errorText = Res.EnterNumber;
					// Cancelling the Validating event keeps focus in the box until the entry is
					// corrected.
					e.Cancel = true;
				}
				errorProvider.SetError(control, errorText);
			}
		}

		/// <summary>
		/// When initializing, this returns true but leaves value as NaN, so true does not always
		/// mean a number was read. On a parse failure value is 0.
		/// </summary>
		public static bool ReadDouble(TextBox control, bool initializing, out double value)
		{
			value = double.NaN;

			if(initializing)
			{
				return true;
			}
			if(!double.TryParse(control.Text, out value))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Validates a text box.
		/// </summary>
		/// <param name="control">Text Box.</param>
		/// <param name="minValue">Minimum Value.</param>
		/// <param name="maxValue">Maximum Value.</param>
		/// <param name="e">event.</param>
		/// <param name="initializing">Skips validation if true.</param>
		/// <param name="errorProvider">Error provider.</param>
		public static void ValidateDouble(TextBox control, double minValue, double maxValue, CancelEventArgs e, bool initializing, ErrorProvider errorProvider)
		{
			if(initializing)
			{
			}
			else
			{
				string errorText = null;
				double result;

				if(!double.TryParse(control.Text, out result))
				{
					errorText = Res.EnterNumber;
					e.Cancel = true;
				}
				else if(result < minValue || result > maxValue)
				{
					// Both bounds are inclusive: with 0 and 100, both 0 and 100 pass and 100.5
					// fails.
					errorText = string.Format(CultureInfo.CurrentCulture, Res.EnterNumberInRange, DoubleFormatter.Format(minValue, DoubleFormatter.DoubleFormat.NormalNotation, 0, 6, true), DoubleFormatter.Format(maxValue, DoubleFormatter.DoubleFormat.NormalNotation, 0, 6, true));
					e.Cancel = true;
				}
				errorProvider.SetError(control, errorText);
			}
		}

		/// <summary>
		/// Validates a text box.
		/// </summary>
		/// <param name="control">Text Box.</param>
		/// <param name="e">event.</param>
		/// <param name="initializing">Skips validation if true.</param>
		/// <param name="errorProvider">Error provider.</param>
		public static void ValidateInt32(TextBox control, CancelEventArgs e, bool initializing, ErrorProvider errorProvider)
		{
			if(initializing)
			{
			}
			else
			{
				string errorText = null;
				int result;

				if(!int.TryParse(control.Text, out result))
				{
					errorText = Res.EnterNumber;
					e.Cancel = true;
				}
				errorProvider.SetError(control, errorText);
			}
		}

		/// <summary>
		/// Validates a numeric up-down control.
		/// </summary>
		/// <param name="control">Numeric up-down control.</param>
		/// <param name="e">event.</param>
		/// <param name="initializing">Skips validation if true.</param>
		/// <param name="errorProvider">Error provider.</param>
		public static void ValidateInt32(NumericUpDown control, CancelEventArgs e, bool initializing, ErrorProvider errorProvider)
		{
			if(initializing)
			{
			}
			else
			{
				string errorText = null;
				int result;

				if(!int.TryParse(control.Text, out result))
				{
					errorText = Res.EnterNumber;
					e.Cancel = true;
				}
				else if(result < control.Minimum || result > control.Maximum)
				{
					// The bounds come from the control itself, so changing Minimum or Maximum also
					// changes what is accepted.
					errorText = string.Format(CultureInfo.CurrentCulture, Res.EnterNumberInRange, control.Minimum, control.Maximum);
					e.Cancel = true;
				}
				errorProvider.SetError(control, errorText);
			}
		}

		/// <summary>
		/// Validates a text box.
		/// </summary>
		/// <param name="control">Text Box.</param>
		/// <param name="e">event.</param>
		/// <param name="initializing">Skips validation if true.</param>
		/// <param name="errorProvider">Error provider.</param>
		/// <param name="outputStyle">Output style that selects the error text.</param>
		/// <param name="variable">Variable used to parse the text.</param>
		/// <param name="preferences">Variable preferences.</param>
		public static void ValidateDateTime(TextBox control, CancelEventArgs e, bool initializing, ErrorProvider errorProvider, DoubleFormatter.DoubleFormat outputStyle, IVariableParse variable, IVariablePreferences preferences)
		{
			double result;
			NumberParseErrorCode numberParseResultCode;

			// With no variable to parse against, validation is skipped just as during
			// initialization.
			if(initializing || (variable == null))
			{
			}
			else
			{
				string errorText = null;

				if(!variable.TryParse(control.Text, preferences, null, CultureInfo.CurrentCulture, out result, out numberParseResultCode))
				{
					switch(outputStyle)
					{
						// TimeMs is Time and shares its message.
						case DoubleFormatter.DoubleFormat.Time:
							errorText = Res.EnterTime;
							break;
						case DoubleFormatter.DoubleFormat.Date:
							errorText = Res.EnterDate;
							break;
						case DoubleFormatter.DoubleFormat.DateTime:
							errorText = Res.EnterDateAndTime;
							break;
						case DoubleFormatter.DoubleFormat.MonthYear:
							errorText = Res.EnterMonthYear;
							break;
						case DoubleFormatter.DoubleFormat.Year:
							errorText = Res.EnterYear;
							break;
					}
					e.Cancel = true;
				}
				errorProvider.SetError(control, errorText);
			}
		}
	}
}
