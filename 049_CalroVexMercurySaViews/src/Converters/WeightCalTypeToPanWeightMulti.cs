/*
 * Multi-value converter that chooses a pan weight from four bindings in a fixed order: nominal
 * weight 2, real weight 2, real weight 3 and the calibration mode. Manual mode gives real weight 2
 * minus nominal weight 2, and direct mode gives real weight 3. Any other mode, a wrong count or a
 * wrong type gives the Unknown resource string, so the binding target must accept either a double
 * or that text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercurySaViews.Converters {
	public class WeightCalTypeToPanWeightMulti : IMultiValueConverter {
		public object Convert( object[]  values , Type targetType , object parameter , CultureInfo culture ) {
			if ( values.Count() != 4 ) {
				return Resources.Unknown;
			}

			double realWeight2, realWeight3, nominalWeight2;
			WeightCalibrationModes calMode;

			switch ( values[0] ){
				case double obj: nominalWeight2 = obj;
					break;
				default:return Resources.Unknown;
			}

			switch ( values[1] ){
				// The pattern matches only a boxed double, so a value boxed as an int or a decimal
				// falls to Unknown.
				case double obj: realWeight2 = obj;
					break;
				default: return Resources.Unknown;
			}

			switch ( values[2] ){
				case double obj: realWeight3 = obj;
					break;
				default: return Resources.Unknown;
			}

			switch ( values[3] ){
				case WeightCalibrationModes obj: calMode = obj;
					break;
				default: return Resources.Unknown;
			}
			switch ( calMode ){
				// Example: nominal weight 2 = 10.0 and real weight 2 = 10.5 give 0.5 in Manual
				// mode.
				case WeightCalibrationModes.Manual : return (realWeight2 -nominalWeight2);
				case WeightCalibrationModes.direct:  return realWeight3;
				default: return Resources.Unknown;
			}
		}

		public object[] ConvertBack( object value , Type[] targetTypes , object parameter , CultureInfo culture ) { return null; }
	}
}
