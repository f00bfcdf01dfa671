using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;

namespace CalroVex.MercuryCommonViews.Converters
{
	#region Public Classes

	/// <summary>
	/// Converter for double
	/// This converter allows for decimal points for doubles
	/// </summary>
	internal class DoubleConverter : IValueConverter
	{
		/// <summary>
		/// ValueToString
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return Binding.DoNothing;
			}

			return value.ToString();
		}

		/// <summary>
		/// StringToValue
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			//
			// In order to bind the value, it will need to get the value.  Set the value for animations
			// will cause a binding exception.  This will set the value
			//
			if (!(value is string stringValue))
			{
				// Non-string values are passed straight through so the source property can still
				// be set.
				return value;
			}

			// Only plain spaces are removed before the empty check; the original string is still
			// what gets parsed below.
			string theStringValueTrimmed = stringValue.Replace(" ", "");
			//Check empty cases
			if (theStringValueTrimmed.Equals(string.Empty))
			{
				return Binding.DoNothing;
			}

			if (string.IsNullOrEmpty(theStringValueTrimmed))
			{
				return Binding.DoNothing;
			}

			// Uses the thread culture rather than the culture argument, so the separator follows
			// the current thread setting.
			string decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			//Check decimal cases
			if (stringValue.EndsWith(decimalSeparator) &&
				stringValue.Split(new[] { decimalSeparator }, StringSplitOptions.None).Length == 2)
			{
				return Binding.DoNothing;
			}

			// A trailing lone exponent marker, as in "1.5e", is likewise incomplete, so the source
			// is left alone.
			if (stringValue.ToLower().EndsWith("e"))
			{
				if (stringValue.ToLower().Count(c => c == 'e') == 1)
				{
					return Binding.DoNothing;
				}
			}

			// A bare minus sign is the start of a negative number and would not parse.
			if (stringValue.Equals("-"))
			{
				return Binding.DoNothing;
			}

			if (double.TryParse(stringValue, out double testValue))
			{
				// Values such as "-0" or "-0.0" parse to zero; skipping them stops the binding
				// from rewriting the text to "0" and losing the sign mid-entry.
				if (testValue.Equals(0) && stringValue.Contains("-"))
				{
					return Binding.DoNothing;
				}
			}

			return stringValue;
		}
	}

	#endregion
}
