/*
 * Maps a procedure type to the height of the standard row for WPF binding: seven listed types size
 * the row to its content, while any other type or a null value gives zero height, so the row is
 * hidden. Converting back always yields null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViews.Converters
{
	/// <summary>
	/// Converts the test type into the height of the standard row
	/// </summary>
	internal class TestTypeToStandardHeight : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				MercuryProcedureType testType = (MercuryProcedureType)value;
				switch (testType)
				{
					case MercuryProcedureType.UniversalAnalysis:
					case MercuryProcedureType.DeltaAnalysis:
					case MercuryProcedureType.Modulated:
					case MercuryProcedureType.Isothermal:
					case MercuryProcedureType.Sample:
					case MercuryProcedureType.ModulatedCooling:
					case MercuryProcedureType.Unmodulated:
						// Auto lets the row take the height its content needs.
						return GridLength.Auto;
					default:
						return new GridLength(0);
				}
			}

			return new GridLength(0);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
