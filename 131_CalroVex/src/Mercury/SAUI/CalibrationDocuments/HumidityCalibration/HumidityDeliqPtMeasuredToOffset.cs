/*
 * Formats the difference between two float bindings as measured minus user, to three decimals,
 * using the thread's current culture rather than the culture argument. For example, values[0]=75.0
 * and values[1]=75.3 give "0.300". It returns null unless exactly two float values arrive.
 * ConvertBack returns null, so the converter is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.Mercury.SAUI.CalibrationDocuments.HumidityCalibration
{
    class HumidityDeliqPtMeasuredToOffset : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return null;
            }
            if ((values[0] is float) == false  || (values[1] is float) == false )
            {
                return null;
            }
            var measured = (float)values[1];
            var user = (float)values[0];
            return (measured - user).ToString("0.000");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
