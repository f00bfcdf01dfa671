/*
 * Multi-value converter that returns false only while the weight calibration is at the Upper step
 * and is not WaitingForUser. Any other step, or any waiting state, gives true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySaViews.Converters {
		public class WeightCalPoint3AndBusyToFalseMulti : IMultiValueConverter {
		public object Convert( object[]  values , Type targetType , object parameter , CultureInfo culture ) {
			// A wrong count or wrong value types give false.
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

			// Only Upper counts here, so Lower with a non-waiting state gives !false, which is
			// true, where the point-2 converter gives false.
			var visibleStep =  ( step == WeightCalStep.Upper);
			var visibleWaiting = ( state == WeightCalibrationStates.WaitingForUser );
			return !visibleStep || visibleWaiting;
		}

		public object[] ConvertBack( object value , Type[] targetTypes , object parameter , CultureInfo culture ) { return null; }
	}
}
