using System;
using System.Globalization;
using System.Windows.Controls;

namespace CalroVex.MercuryCommonViews.Converters
{
	/// <summary>
	/// Validation for the interjectable views
	/// to verify the range value since the textbox
	/// may change any character in its textbox
	/// and we are updating the view model with
	/// every character
	/// </summary>
	public class MultiBindingValidation : ValidationRule
	{
		/// <summary>
		/// Validation rule to set validation error for the
		/// updown control when the value is not valid
		/// </summary>
		/// <param name="value"></param>
		/// <param name="cultureInfo"></param>
		/// <returns></returns>
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			// Any failure, including null from a non-string value or text that won't parse, counts
			// as invalid.
			try
			{
				// Only an upper bound is enforced: 750 passes, 750.1 fails, and negatives pass.
				return new ValidationResult((double.Parse(value as string) <= 750),
					null);
			}
			catch (Exception)
			{
				return new ValidationResult(false,
					null);
			}
		}
	}
}
