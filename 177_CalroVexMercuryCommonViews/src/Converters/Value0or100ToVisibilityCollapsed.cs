using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalroVex.MercuryCommonViews.Converters
{
	/// <summary>
	/// This converter will check the value right before
	/// being set on the DC range value, if this is 0 or 100
	/// it will be set to visibility.collapsed.
	/// </summary>
	internal class Value0or100ToVisibilityCollapsed : IValueConverter
	{
		/// <summary>
		/// Implementation of the IValueConvert interface's member Convert
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Each numeric type is tested separately because a boxed value only matches its exact
			// type; a boxed decimal or long falls through to Visible.
			if (value is float floatValue)
			{
				// Boundaries are inclusive, so 0 and 100 collapse and, for example, 0.5 or 99.9
				// stay visible.
				return floatValue <= 0 ||
					floatValue >= 100 ?
					Visibility.Collapsed :
					Visibility.Visible;
			}

			if (value is int intValue)
			{
				return intValue <= 0 ||
					intValue >= 100 ?
					Visibility.Collapsed :
					Visibility.Visible;
			}

			if (value is double doubleValue)
			{
				return doubleValue <= 0 ||
					doubleValue >= 100 ?
					Visibility.Collapsed :
					Visibility.Visible;
			}

			if (value is string stringValue)
			{
				// Parses with the thread culture, not the culture argument.
				if (double.TryParse(stringValue, out double stringDoubleValue))
				{
					return stringDoubleValue <= 0 ||
						stringDoubleValue >= 100 ?
						Visibility.Collapsed :
						Visibility.Visible;
				}
				// Text that does not parse stays visible so half-typed input is not hidden.
				return Visibility.Visible;
			}
			return Visibility.Visible;
		}

		/// <summary>
		/// Implementation of the IValueConvert interface's member ConvertBack
		/// (Not used)
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The cast throws if anything but a Visibility arrives; Hidden maps to false.
			Visibility convertedValue = (Visibility)value;
			return
				convertedValue == Visibility.Collapsed ? 0 :
				convertedValue == Visibility.Visible ? 1 :
				(object)false;
		}
	}
}
