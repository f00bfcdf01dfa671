/*
 * WPF value converter that turns a byte count into a short display string in decimal units:
 * megabytes up to 100,000,000 bytes and gigabytes above that, rounded to three decimals.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Converters
{
    public class FileSizeFormattingConverter : IValueConverter
    {
        private const long ONE_HUNDRED_MB = 100_000_000;

        private long _lastValue = 412547612654L;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed long; an int or a null throws at this cast.
            long dataSource = (long)value;

            // 100,000,000 gives "100 MB", 1,234,567 gives "1.235 MB", and 250,000,000 gives "0.25
            // GB".
            if (dataSource <= ONE_HUNDRED_MB)
            {
                double sizeInMb = Math.Round(dataSource / 1000000.0, 3);
                return $"{sizeInMb} MB";
            }
            else
            {
                double sizeInGb = Math.Round(dataSource / 1000000000.0, 3);
                return $"{sizeInGb} GB";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _lastValue;
        }
    }
}
