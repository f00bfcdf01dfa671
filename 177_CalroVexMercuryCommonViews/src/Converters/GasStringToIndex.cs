using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
	#region Public Classes
	/// <summary>
	/// Convert the gas stream string into an index for columns
	/// </summary>
	internal class GasStringToIndex : IValueConverter
	{
		/// <summary>
		/// This is the implementation of the convert
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Matches by exact string equality against the localized resource text, so the bound
			// value must come from the same resources; anything else, including an unrecognized
			// name, falls through to column 0.
			if (value.ToString() == Resources.Gas1)
			{
				return 0;
			}
			if (value.ToString() == Resources.Gas2)
			{
				return 1;
			}
			if (value.ToString() == Resources.AuxiliaryGas)
			{
				return 2;
			}
			// Unknown gas names map to the first column rather than failing the binding.
			return 0;
		}

		/// <summary>
		/// This is the implementation of the convert back
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The cast assumes the target always pushes back a boxed int; any other type throws
			// here.
			if ((int)value == 0) //PurgeGas1
			{
				return Resources.Gas1;
			}
			if ((int)value == 1) //PurgeGas2
			{
				return Resources.Gas2;
			}
			if ((int)value == 2) //Auxiliary
			{
				return Resources.AuxiliaryGas;
			}
			// Indices outside 0 to 2 fall back to the first gas, mirroring the default in Convert.
			return Resources.Gas1;
		}
	}

	#endregion
}
