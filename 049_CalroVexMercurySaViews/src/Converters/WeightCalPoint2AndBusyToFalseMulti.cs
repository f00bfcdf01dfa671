/*
 * Multi-value converter that returns false only while the weight calibration is at the Lower or
 * Upper step and its state is not WaitingForUser; every other step gives true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySaViews.Converters {
	public class WeightCalPoint2AndBusyToFalseMulti : IMultiValueConverter {
		public object Convert( object[]  values , Type targetType , object parameter , CultureInfo culture ) {
			// Any count other than two, a null, or a value of the wrong type (such as an
			// unresolved binding) gives false instead of throwing.
			if ( values.Count() != 2 ){
				return false;
			}

			WeightCalStep step;
			WeightCalibrationStates state;

			switch ( values[0] ){
				case WeightCalStep obj: step = obj;
					break;
				default:return false;
			}

			switch ( values[1] ){
				case WeightCalibrationStates obj: state = obj;
					break;
				default: return false;
			}

			// Example: Lower with any state other than WaitingForUser gives !true || false, which
			// is false; Upper with WaitingForUser gives true.
			var visibleStep =  ( step == WeightCalStep.Lower ) || ( step == WeightCalStep.Upper );
			var visibleWaiting = ( state == WeightCalibrationStates.WaitingForUser );
			return !visibleStep || visibleWaiting;
		}

		public object[] ConvertBack( object value , Type[] targetTypes , object parameter , CultureInfo culture ) { return null; }
	}
}
