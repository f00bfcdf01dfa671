/*
 * Turns a value into a grid row span given as an invariant-culture string, computed as header rows
 * plus repetitions times rows per repetition. The repetitions come from the value, or from the
 * parameter when the value is missing or not an integer. The parameter supplies the other counts,
 * with defaults of 1 header row, 2 rows per repetition and 8 repetitions. Only one-way binding is
 * supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CalroVex.Asphalt.Reports
{
    public class RowSpanFromCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int rowSpan;

            int headerRowCount = 1;
            int valueRowCount = 2;
            int defaultRepetitionCount = 8;

            // The parameter encodes repetitions * 1000 + header rows * 100 + rows per repetition;
            // an empty or non-numeric value falls back to the default repetition count.

            var stringValue = value != null ? value.ToString() : string.Empty;
            if (!string.IsNullOrEmpty(stringValue))
            {
                if (parameter != null)
                {
                    int paramValue;
                    if (int.TryParse(parameter.ToString(), System.Globalization.NumberStyles.Integer, culture, out paramValue))
                    {
                        if (paramValue > 100)
                        {
                            // Example: parameter 1203 gives act 12, so 1 default repetition and 2
                            // header rows, plus 3 rows per repetition. A value of "5" then yields
                            // 2 + 5 × 3 = 17, and a non-numeric value yields 2 + 1 × 3 = 5.
                            int act = (int)(paramValue / 100.0); 

                            if (act >= 10)
                            {
                                defaultRepetitionCount = (int)(act / 10.0);
                                headerRowCount = act % 10; 
                            }
                            else
                            {
                                headerRowCount = act; 
                            }
                        }
                        // A parameter of exactly 100 sets 0 rows per repetition; zero or negative
                        // parameters keep every default.
                        if (paramValue > 0)
                        {
                            valueRowCount = paramValue % 100;
                        }
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("RowSpanFromCountConverter - parameter is not an integer "+ (parameter != null ? parameter.ToString() : null));
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("RowSpanFromCountConverter - parameter is null or empty " + stringValue);
                }
                int valueRowCountInt;
                if (int.TryParse(stringValue, System.Globalization.NumberStyles.Integer, culture, out valueRowCountInt ))
                {
                    rowSpan = headerRowCount + valueRowCountInt*valueRowCount;
                }
                else
                {
                    rowSpan = headerRowCount + (defaultRepetitionCount*valueRowCount);
                }
            }
            else
            {
                rowSpan = headerRowCount + (defaultRepetitionCount*valueRowCount);
            }

            return rowSpan.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
